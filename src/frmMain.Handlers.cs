/*
 * Event handlers for the main window. They tie the video player panel to four grids (trips,
 * chapters, events and surveillance), the web map, the G and speed charts and the toolbar buttons.
 * A grid selection or a map marker click goes through ChangeRecSelectRow, ChangeEventSelectRow or
 * ChangeSurveillanceSelectRow and highlights the matching map marker. Player events such as
 * chapter index change, next or previous trip and position change flow back into the grids,
 * graphs, time label and stopwatch. The shared isLoading flag stops re-entry: handlers that change
 * grid selection in code save it, set it true and restore the saved value, so SelectionChanged
 * handlers fired meanwhile return early. Full screen moves pnlPlayMoviePanel into a modal dialog
 * and back on close, and the export handlers write KMZ, JPEG, cut MP4 and copied chapter files to
 * folders kept in application settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WebMapControl;
using static DataLibrary.Util.Loggers;

namespace SportsDriveRecorder
{
    /// <summary>
    /// メイン画面
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        ///  GoogleEarthボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGoogleEarth_Click(object sender, EventArgs e)
        {
            try
            {
                // Playback is paused before the modal save dialog opens, so the position does not
                // keep advancing while the user picks a file.
                playMoviePanel.Pause();
                // While PlayStatus still holds the enum's default value, the handler does nothing.
                // Full screen and chapter index handling use the same test.
                if (playMoviePanel.PlayStatus != default(Const.CommonConst.PlayStatus))
                {
                    string dir, file;
                    // The setting holds the full path of the last exported file, as stored after
                    // the dialog below. Only the directory part is used here, as the dialog's
                    // starting folder.
                    Util.FileUtil.GetFileName(Properties.Settings.Default.pathDirGoogleEarth, out dir, out file);

                    // If the remembered folder no longer exists, the dialog falls back to the
                    // fixed default directory instead of failing.
                    saveFileDialog.InitialDirectory
                        = Directory.Exists(dir) ? dir : Const.CommonConst.DIR_PATH_GOOGLEEARTH;
                    // Clearing the name means the previous export's file name is not offered
                    // again.
                    saveFileDialog.FileName = string.Empty;

                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // Stores the whole chosen file path, not just its folder. The next export
                        // splits it back into a directory.
                        Properties.Settings.Default.pathDirGoogleEarth = saveFileDialog.FileName;

                        string kmlFilePath = saveFileDialog.FileName;

                        // Event and surveillance playback export only the chapters tied to the
                        // selected row's record. Any other play type exports the whole loaded
                        // chapter list.
                        if (playMoviePanel.PlayType == Const.CommonConst.PlayType.Event)
                        {
                            // The record object sits in a column of the DataRow behind the current
                            // event row. If no row is current, the resulting exception ends in the
                            // warning box below.
                            Types.MoveProtectInfo moveProtectInfo = (Types.MoveProtectInfo)((DataRowView)dgvEvent.Rows[dgvEvent.CurrentRow.Index].DataBoundItem).Row[colEventMoveProtectInfo];
                            List<Types.ChapterData> chapterDataList;
                            int tripIndex, startChapterIndex, startTime;
                            // Resolves the event record into its chapter list, the chapter index
                            // to start from and a start time. These are then handed to the
                            // exporter together with the record.
                            cardData.GetEventChapter(moveProtectInfo, out chapterDataList, out tripIndex, out startChapterIndex, out startTime);
                            Util.KmlUtil.ExportKmz(chapterDataList, startChapterIndex, startTime, moveProtectInfo, kmlFilePath);
                        }
                        else if (playMoviePanel.PlayType == Const.CommonConst.PlayType.Surveillance)
                        {
                            // Same lookup as for events, but from the surveillance grid and its
                            // own record column.
                            Types.MoveProtectInfo moveProtectInfo = (Types.MoveProtectInfo)((DataRowView)dgvSurveillance.Rows[dgvSurveillance.CurrentRow.Index].DataBoundItem).Row[colSurveillanceMoveProtectInfo];
                            List<Types.ChapterData> chapterDataList;
                            int tripIndex, startChapterIndex, startTime;
                            cardData.GetSurveillanceChapter(moveProtectInfo, out chapterDataList, out tripIndex, out startChapterIndex, out startTime);
                            Util.KmlUtil.ExportKmz(chapterDataList, startChapterIndex, startTime, moveProtectInfo, kmlFilePath);
                        }
                        else
                        {
                            // Without a selected record, the exporter receives only the player's
                            // chapter list and the target path.
                            Util.KmlUtil.ExportKmz(playMoviePanel.ChapterDataList, kmlFilePath);
                        }
                        // Button2 (No) is the default, so pressing Enter after saving does not
                        // launch anything.
                        if (MessageBox.Show("GoogleEarthを起動しますか？", "GoogleEarth起動確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                            == DialogResult.Yes)
                        {
                            // Only on Yes is the saved file passed to FileUtil.CreateProcess.
                            Util.FileUtil.CreateProcess(kmlFilePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Shared error pattern used by almost every handler here: a new logger per
                // failure, a warning line with the method name and message, the full exception at
                // debug level, and then a warning box with the message.
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void webMapControl_MarkerClick(object sender, MapEventArgs e)
        {
            // The flag is raised so that grid SelectionChanged handlers fired by the selection
            // changes below return at once instead of reselecting. The finally block restores the
            // saved value even after the early return inside the CHAPTER case.
            var oldIsLoading = isLoading;
            isLoading = true;
            try
            {
                // The indices come from the map, so each case checks them against the target
                // grid's row count before using them.
                switch (e.Marker)
                {
                    case MarkerType.CHAPTER:
                        if (e.TripIndex >= 0 && e.TripIndex < dgvRec.Rows.Count)
                        {
                            // When a movie with chapters is playing and the clicked marker's trip
                            // is already selected, only the chapter is passed on and the trip is
                            // not reloaded.
                            if (playMoviePanel.PlayType == Const.CommonConst.PlayType.Movie
                                && playMoviePanel.ChapterDataList.Count > 0
                                && dgvRec.Rows[e.TripIndex].Selected)
                            {
                                if (e.ChapterIndex >= 0 && e.ChapterIndex < dgvChapter.Rows.Count)
                                {
                                    // Passes the chapter index to notifyTabInfo under
                                    // TABID_CHAPTER instead of going through ChangeRecSelectRow.
                                    notifyTabInfo(TABID_CHAPTER, e.ChapterIndex);
                                }
                            }
                            else
                            {
                                // If switching trip fails, the handler returns without changing
                                // tab. The finally block still restores isLoading.
                                if (!ChangeRecSelectRow(e.TripIndex, e.ChapterIndex)) return;
                            }
                            tabControl.SelectedTab = tabChapter;
                        }
                        break;
                    case MarkerType.EVENT:
                        if (e.EventIndex >= 0 && e.EventIndex < dgvEvent.Rows.Count)
                        {
                            // The Event tab is shown only when the row change reports success.
                            // Surveillance below follows the same rule.
                            if (ChangeEventSelectRow(e.EventIndex))
                            {
                                tabControl.SelectedTab = tabEvent;
                            }
                        }
                        break;
                    case MarkerType.SURVEILLANCE:
                        if (e.EventIndex >= 0 && e.EventIndex < dgvSurveillance.Rows.Count)
                        {
                            if (ChangeSurveillanceSelectRow(e.EventIndex))
                            {
                                tabControl.SelectedTab = tabSurveillance;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Restoring the saved value instead of writing false keeps the flag raised when
                // this handler runs inside another one that set it.
                isLoading = oldIsLoading;
            }
        }

        private void playMoviePanel_ChangeZoomState(object sender, EventArgs e)
        {
            // The toggle mirrors the player's actual zoom state. When zoom is off, the
            // magnification list goes back to its first entry, so the next zoom starts from there.
            btnZoom.Checked = playMoviePanel.IsZoom();
            if (!playMoviePanel.IsZoom()) cmbZoom.SelectedIndex = 0;
            // Refreshes the top button row after a zoom change.
            UpdateTopButtons();
        }

        /// <summary>
        /// 再生状態が変化した場合呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playMoviePanel_ChangePlayState(object sender, EventArgs e)
        {
            try
            {
                // The buttons are refreshed first. The graphs are then redrawn, with true passed
                // only when the new status is Play.
                UpdateTopButtons();
                if (playMoviePanel.PlayStatus == Const.CommonConst.PlayStatus.Play)
                {
                    UpdateGraphs(true);
                }
                else
                {
                    UpdateGraphs(false);
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnFullScreen_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing while the player still has the default PlayStatus.
                if (playMoviePanel.PlayStatus != default(Const.CommonConst.PlayStatus))
                {
                    // The zoom scale is reset before the player moves to or from the dialog.
                    playMoviePanel.ResetScale();
                    // A null dialog means full screen is off, so the click opens it. Otherwise the
                    // same button, also the dialog's CancelButton, asks it to close.
                    if (dialogFullscreen == null)
                    {
                        dialogFullscreen = new Dialogs.FullscreenDialog();
                        // The handlers are attached before ShowDialog, so Load and Shown run for
                        // this dialog instance.
                        dialogFullscreen.Load += new EventHandler(dialogFullscreen_Load);
                        dialogFullscreen.Shown += new EventHandler(dialogFullscreen_Shown);
                        dialogFullscreen.FormClosing += new FormClosingEventHandler(dialogFullscreen_FormClosing);
                        dialogFullscreen.FormClosed += new FormClosedEventHandler(dialogFullscreen_FormClosed);
                        // ShowDialog is modal and returns only after the dialog has closed, by
                        // which time FormClosed has restored the layout and set the field back to
                        // null.
                        dialogFullscreen.ShowDialog(this);
                    }
                    else
                    {
                        // This close request is cancelled by dialogFullscreen_FormClosing while
                        // isFullscreenClosing is false.
                        dialogFullscreen.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// ボタン再描画イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFullScreen_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // On every repaint, the toggle is forced back to unchecked whenever no full-screen
                // dialog exists. This keeps its look in step with the real state.
                if (dialogFullscreen == null)
                {
                    btnFullScreen.Checked = false;
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 有効無効状態の変化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFullScreen_EnabledChanged(object sender, EventArgs e)
        {
            // While full screen is open, any attempt to disable the button is undone, so the user
            // can always leave full screen. Setting true raises this event once more, but nothing
            // changes then, so it does not loop.
            if (dialogFullscreen != null)
            {
                btnFullScreen.Enabled = true;
            }
        }

        private void dialogFullscreen_Load(object sender, EventArgs e)
        {
            // The dialog takes the main form's colours before it is shown.
            dialogFullscreen.BackColor = this.BackColor;
            dialogFullscreen.ForeColor = this.ForeColor;
        }

        private void dialogFullscreen_Shown(object sender, EventArgs e)
        {
            // Reparenting happens in Shown, once the dialog is on screen. It moves the player
            // panel out of the main form's pnlCenter into the dialog.
            pnlPlayMoviePanel.Parent = dialogFullscreen;
            // Escape now triggers btnFullScreen's click, which takes the close branch of
            // btnFullScreen_Click.
            dialogFullscreen.CancelButton = btnFullScreen;
            btnFullScreen.Select();
            // While in full screen, the button's tooltip comes from the dialog's own ToolTip with
            // the close text, and the player is given that ToolTip too.
            dialogFullscreen.toolTip.SetToolTip(btnFullScreen, TOOLTIP_FULLSCREEN_CLOSE);
            playMoviePanel.OtherTooltip = dialogFullscreen.toolTip;
        }

        private void dialogFullscreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close attempt, whether Escape, the button or the window frame, is refused unless
            // isFullscreenClosing is true.
            if (!isFullscreenClosing)
            {
                e.Cancel = true;
            }
        }

        private void dialogFullscreen_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Puts the player panel and the bottom bar back under pnlCenter once the dialog is
            // gone.
            pnlCenter.Controls.Add(pnlPlayMoviePanel);
            pnlCenter.Controls.Add(pnlBottom);
            // Mono's Controls.Add leaves a child that is already there in place, so the bottom bar is
            // sent to the back explicitly to be docked before the player.
            pnlBottom.SendToBack();
            // The player's reference to the dialog's tooltip is dropped before the dialog is
            // disposed.
            playMoviePanel.OtherTooltip = null;
            btnFullScreen.Select();
            dialogFullscreen.Dispose();
            // Null is the state btnFullScreen_Click, btnFullScreen_Paint and
            // btnFullScreen_EnabledChanged read as "not in full screen", so it must be reset here.
            dialogFullscreen = null;
            UpdateTopButtons();
            // Calls Show on the main form after the player is back in place.
            this.Show();
        }

        private void playMoviePanel_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on every position change, including during playback. It passes whether the
                // player is playing to UpdateGraphs, then updates the time label and gives the new
                // position to the stopwatch.
                if (playMoviePanel.PlayStatus == Const.CommonConst.PlayStatus.Play)
                {
                    UpdateGraphs(true);
                }
                else
                {
                    UpdateGraphs(false);
                }
                UpdateDateTimeLabel();
                stopWatchDialog.CurrentSumFrameTimeSpan = playMoviePanel.Value;
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void playMoviePanel_UserValueChanged(object sender, EventArgs e)
        {
            try
            {
                // A user seek always redraws the graphs with false, whatever the play status. The
                // label and stopwatch are updated as in playMoviePanel_ValueChanged.
                UpdateGraphs(false);
                UpdateDateTimeLabel();
                stopWatchDialog.CurrentSumFrameTimeSpan = playMoviePanel.Value;

            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void playMoviePanel_IndexChanged(object sender, EventArgs e)
        {
            // Raised so that selecting the chapter row below does not trigger the full
            // chapter-selection logic in dgvChapter_SelectionChanged.
            var oldIsLoading = isLoading;
            isLoading = true;
            playMoviePanel.ResetScale();
            try
            {
                UpdateFormTitle();

                // The map is reloaded only while it is in the WebMapControl state.
                if (webMapControl.CurrentMapState == MapState.WebMapControl)
                {
                    webMapControl.Reload();
                }

                if (playMoviePanel.PlayStatus != default(Const.CommonConst.PlayStatus))
                {
                    UpdateDispMode();
                    int index = playMoviePanel.CurrentIndex;
                    // Highlights the chapter row matching the player's current chapter. This is
                    // skipped if the grid has fewer rows than that index or the row is already
                    // selected. Setting CurrentCell also moves the grid's current row.
                    if (dgvChapter.Rows.Count > index && !dgvChapter.Rows[index].Selected)
                    {
                        dgvChapter.CurrentCell = dgvChapter.Rows[index].Cells[0];
                        dgvChapter.Rows[index].Selected = true;
                        dgvChapter.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                // Logs both counts, so a player index past the chapter grid's rows can be seen in
                // the debug log.
                log.Debug("dgvChapter.Rows.Count=" + dgvChapter.Rows.Count + ", playMoviePanel.CurrentIndex" + playMoviePanel.CurrentIndex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                isLoading = oldIsLoading;
            }
        }

        private void playMoviePanel_NextTrip(object sender, EventArgs e)
        {
            // Raised while the row in the matching grid is changed in code, so its
            // SelectionChanged handler returns early. The finally block restores the saved value.
            var oldIsLoading = isLoading;
            isLoading = true;
            try
            {
                // Moves to the next row of whichever list matches the play type. On the last row,
                // nothing happens.
                if (playMoviePanel.PlayType == Const.CommonConst.PlayType.Event)
                {
                    if (dgvEvent.CurrentRow.Index < dgvEvent.Rows.Count - 1)
                    {
                        // The row being left is recorded in the grid's BeforeRowIndex before the
                        // selection changes.
                        dgvEvent.BeforeRowIndex = dgvEvent.CurrentRow.Index;
                        ChangeEventSelectRow(dgvEvent.CurrentRow.Index + 1);
                    }
                }
                else if (playMoviePanel.PlayType == Const.CommonConst.PlayType.Surveillance)
                {
                    if (dgvSurveillance.CurrentRow.Index < dgvSurveillance.Rows.Count - 1)
                    {
                        dgvSurveillance.BeforeRowIndex = dgvSurveillance.CurrentRow.Index;
                        ChangeSurveillanceSelectRow(dgvSurveillance.CurrentRow.Index + 1);
                    }
                }
                else
                {
                    if (dgvRec.CurrentRow.Index < dgvRec.Rows.Count - 1)
                    {
                        dgvRec.BeforeRowIndex = dgvRec.CurrentRow.Index;
                        // A new trip always starts from its first chapter (index 0).
                        ChangeRecSelectRow(dgvRec.CurrentRow.Index + 1, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                isLoading = oldIsLoading;
            }
        }

        private void playMoviePanel_PrevTrip(object sender, EventArgs e)
        {
            var oldIsLoading = isLoading;
            isLoading = true;
            try
            {
                // Mirror of playMoviePanel_NextTrip. On the first row of a list, nothing happens.
                if (playMoviePanel.PlayType == Const.CommonConst.PlayType.Event)
                {
                    if (dgvEvent.CurrentRow.Index > 0)
                    {
                        dgvEvent.BeforeRowIndex = dgvEvent.CurrentRow.Index;
                        ChangeEventSelectRow(dgvEvent.CurrentRow.Index - 1);
                    }
                }
                else if (playMoviePanel.PlayType == Const.CommonConst.PlayType.Surveillance)
                {
                    if (dgvSurveillance.CurrentRow.Index > 0)
                    {
                        dgvSurveillance.BeforeRowIndex = dgvSurveillance.CurrentRow.Index;
                        ChangeSurveillanceSelectRow(dgvSurveillance.CurrentRow.Index - 1);
                    }
                }
                else
                {
                    if (dgvRec.CurrentRow.Index > 0)
                    {
                        dgvRec.BeforeRowIndex = dgvRec.CurrentRow.Index;
                        // As with the next trip, the previous trip opens at chapter 0, not at its
                        // last chapter.
                        ChangeRecSelectRow(dgvRec.CurrentRow.Index - 1, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                isLoading = oldIsLoading;
            }
        }

        /// <summary>
        /// 一度でも再生をすると呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playMoviePanel_ValuePlayFirstChanged(object sender, EventArgs e)
        {
            try
            {
                // A running stopwatch is stopped at the current player position.
                if (stopWatchDialog.Status == Dialogs.StopWatchStatus.Start)
                {
                    stopWatchDialog.Stop(playMoviePanel.Value);
                }

                //コマ撮り動画の再生？
                if (playMoviePanel.SelectFrame)
                {
                    playMoviePanel.SelectFrame = false;
                    btnCut.Checked = playMoviePanel.SelectFrame;
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 動画ファイルが見つからない時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playMoviePanel_PlayMoveNotFound(object sender, EventArgs e)
        {
            try
            {
                // The loaded files are closed before the message, so the window is left without
                // the missing movie.
                CloseFile();
                MessageBox.Show("ファイルを読み込めません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 累積加速度グラフクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lineChart_Click(object sender, EventArgs e)
        {
            try
            {
                // The cursor's screen position is turned into chart client coordinates, then into
                // a player position. A negative result means the click missed the plot, and it is
                // ignored.
                int x = lineChart.GetLocationToX(lineChart.PointToClient(Cursor.Position));
                if (x >= 0)
                {
                    // From the Stop state, the player is switched to Pause before seeking, but
                    // only when the click lies after MinValue. A click at or before MinValue seeks
                    // without leaving Stop.
                    if (playMoviePanel.PlayStatus == Const.CommonConst.PlayStatus.Stop && playMoviePanel.MinValue < x)
                    {
                        playMoviePanel.Pause();
                    }
                    playMoviePanel.Value = x;
                    UpdateGraphs(false);
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnMaxG_Click(object sender, EventArgs e)
        {
            try
            {
                // Each click raises the G meter's full scale by 0.5. A value equal to CIRCLE_MAX_G
                // is still kept, and the first step beyond it wraps back to CIRCLE_MIN_G.
                double newValue = circleChart.MaxG;
                newValue += 0.5;
                if (newValue > CIRCLE_MAX_G) newValue = CIRCLE_MIN_G;

                Image image, pushedImage;
                // The images are fetched before anything is assigned. If GetMaxGImage throws, the
                // chart, the button and the setting all keep their old values.
                GetMaxGImage(newValue, out image, out pushedImage);
                circleChart.MaxG = newValue;
                btnMaxG.Image = image;
                btnMaxG.ImagePushed = pushedImage;
                // The new scale is saved in the settings (dispMaxG).
                Properties.Settings.Default.dispMaxG = newValue;
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 計測ボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStopWatch_Click(object sender, EventArgs e)
        {
            try
            {
                // 押下中だけストップウォッチを表示する
                stopWatchDialog.Visible = btnStopWatch.Checked;
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// ズームボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnZoom_Click(object sender, EventArgs e)
        {
            try
            {
                // 押下状態は拡大中かどうかのまま、倍率の一覧を表示/非表示にする
                btnZoom.Checked = playMoviePanel.IsZoom();
                // Each click shows or hides the magnification list. The Checked reset above keeps
                // the button showing the zoom state instead of its own toggle.
                cmbZoom.Visible = !cmbZoom.Visible;
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// ズーム倍率を選んだ時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbZoom_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                cmbZoom.Visible = false;
                // The list closes first. SelectedValue must hold a double, because any other type
                // throws on the cast and ends in the warning box.
                playMoviePanel.SetScale((double)cmbZoom.SelectedValue);
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// ズーム倍率の一覧の描画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbZoom_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // An index of -1 means there is no item to draw, so nothing is painted.
                if (e.Index < 0) return;
                e.DrawBackground();
                // Draws the zoom icon at the item's top-left corner. The row's NAME text is then
                // centred over the whole item rectangle.
                e.Graphics.DrawImage(Properties.Resources.button_zoom_10, e.Bounds.Location);
                TextRenderer.DrawText(e.Graphics, (string)((DataRowView)cmbZoom.Items[e.Index])["NAME"], e.Font, e.Bounds, e.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Gボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCircleChart_Click(object sender, EventArgs e)
        {
            try
            {
                // 押下状態を設定に保存し、Gメーターを表示/非表示にする
                Properties.Settings.Default.dispCircleChart = btnCircleChart.Checked;
                // The setting is written before the panel's visibility is changed. btnSpeed_Click
                // does the same for the speed meter.
                pnlCircleChart.Visible = btnCircleChart.Checked;
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 速度ボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSpeed_Click(object sender, EventArgs e)
        {
            try
            {
                // 押下状態を設定に保存し、スピードメーターを表示/非表示にする
                Properties.Settings.Default.dispSpeed = btnSpeed.Checked;
                pnlSpeed.Visible = btnSpeed.Checked;
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// テーブル行表示時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvRec_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Selection events also fire while the grid is rebinding or empty, so missing or
                // out-of-range current rows are ignored.
                if (dgvRec.CurrentRow == null || dgvRec.CurrentCell == null)
                    return;

                int index = dgvRec.CurrentRow.Index;
                if (index < 0 || dgvRec.RowCount <= index)
                    return;

                // Changes made in code while isLoading is set are not treated as user selections.
                if (isLoading)
                    return;

                // The thumbnail is created only after a successful row change and only once. The
                // image is cached in the row's thumbnail column, and later selections find it
                // already set.
                if (ChangeRecSelectRow(index, 0))
                {
                    var rowView = (DataRowView)dgvRec.CurrentRow.DataBoundItem;
                    if (rowView.Row[colRecThumb] == DBNull.Value)
                    {
                        try
                        {
                            // Relies on the grid row index equalling the trip's index in
                            // cardData.TripList. First() throws for a trip with no chapters, and
                            // that failure is only debug-logged.
                            string path = cardData.TripList[index].ChapterDataList.First().GetPathThumbnail(true);
                            rowView.Row[colRecThumb] = Util.FileUtil.CreateImage(path);
                        }
                        catch (Exception ex)
                        {
                            // A failed thumbnail is logged at debug level only, with no warning
                            // box, and the cell stays empty.
                            new DataLibrary.Util.Loggers().Debug(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void dgvChapter_SelectionChanged(object sender, EventArgs e)
        {
            // isLoading is restored after the catch block. The early returns come before it is
            // set, so they leave it unchanged.
            var oldIsLoading = isLoading;
            try
            {
                if (dgvChapter.CurrentRow == null || dgvChapter.CurrentCell == null)
                    return;

                int chapterIndex = dgvChapter.CurrentRow.Index;
                // The current trip row's index is part of the map marker key built below.
                int recIndex = dgvRec.CurrentRow.Index;
                if (chapterIndex < 0 || dgvChapter.RowCount <= chapterIndex)
                    return;

                if (isLoading)
                    return;

                // 描画抑止
                isLoading = true;

                //地図上のチャプターマーカーを選択
                string key = string.Format("{0}{1}_{2}", TABID_CHAPTER, recIndex, chapterIndex);
                webMapControl.ChangeActiveMarker(key);

                var rowView = (DataRowView)dgvChapter.CurrentRow.DataBoundItem;
                // The ChapterData object is read from its column in the row and is used both for
                // the thumbnail and to find its trip.
                Types.ChapterData chapterData = (Types.ChapterData)rowView.Row[colChapterChapterData];

                // サムネイル作成
                if (rowView.Row[colChapterThumb] == DBNull.Value)
                {
                    try
                    {
                        string path = chapterData.GetPathThumbnail(true);
                        rowView.Row[colChapterThumb] = Util.FileUtil.CreateImage(path);
                    }
                    catch (Exception ex)
                    {
                        new DataLibrary.Util.Loggers().Debug(ex);
                    }
                }

                // With a movie loaded, the chapter index is passed on through notifyTabInfo.
                // Otherwise the chapter's trip is opened through ChangeRecSelectRow.
                if (playMoviePanel.PlayType == Const.CommonConst.PlayType.Movie
                    && playMoviePanel.ChapterDataList.Count > 0)
                {
                    notifyTabInfo(TABID_CHAPTER, chapterIndex);
                    // While the stopwatch runs or a cut range is being chosen, the grid selection
                    // is put back on the player's current chapter. Because isLoading is already
                    // true, that reselection does not re-run this logic.
                    if ((stopWatchDialog.Status == Dialogs.StopWatchStatus.Start)
                        || playMoviePanel.SelectFrame)
                    {
                        int index = playMoviePanel.CurrentIndex;
                        if (dgvChapter.Rows.Count > index && !dgvChapter.Rows[index].Selected)
                        {
                            dgvChapter.CurrentCell = dgvChapter.Rows[index].Cells[0];
                            dgvChapter.Rows[index].Selected = true;
                            dgvChapter.Refresh();
                        }
                    }
                }
                else
                {
                    //TRIPの切替えが必要か
                    int tripIndex = cardData.TripList.IndexOf(chapterData.Parent);
                    ChangeRecSelectRow(tripIndex, chapterIndex);
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            isLoading = oldIsLoading;
        }

        private void dgvEvent_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (dgvEvent.CurrentRow == null || dgvEvent.CurrentCell == null)
                    return;

                int index = dgvEvent.CurrentRow.Index;
                if (index < 0 || dgvEvent.RowCount <= index)
                    return;

                // 描画抑止
                if (isLoading)
                    return;

                if (ChangeEventSelectRow(index))
                {
                    //地図上のイベントマーカーを選択
                    string key = string.Format("{0}{1}", TABID_EVENT, index);
                    webMapControl.ChangeActiveMarker(key);

                    object value = ((DataRowView)dgvEvent.CurrentRow.DataBoundItem).Row[colEventThumb];
                    if (value == DBNull.Value) return;
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// イベント一覧の日時の欄に検知種別のラベルを描く
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvEvent_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only data rows of the date column are custom-painted. Header cells (row index -1)
            // and other columns keep default painting.
            if (e.RowIndex < 0 || e.ColumnIndex != colDgvEventDateString.Index)
                return;

            Types.MoveProtectInfo mpi = (Types.MoveProtectInfo)((DataRowView)dgvEvent.Rows[e.RowIndex].DataBoundItem).Row[colEventMoveProtectInfo];
            // GSENSOR gets TXT_EVENT_G and EXTSW gets TXT_EVENT_SW. Every other detect status gets
            // TXT_EVENT_NON.
            string text = TXT_EVENT_NON;
            if (mpi.Detect == Types.MoveProtectInfo.DetectStatus.GSENSOR)
                text = TXT_EVENT_G;
            else if (mpi.Detect == Types.MoveProtectInfo.DetectStatus.EXTSW)
                text = TXT_EVENT_SW;

            // The normal cell is painted first, then the label is drawn top-right inside a 4-pixel
            // inset. Handled stops the grid from painting over it again.
            e.Paint(e.CellBounds, DataGridViewPaintParts.All);
            TextRenderer.DrawText(e.Graphics, text, fontEventDetectType, Rectangle.Inflate(e.CellBounds, -4, -4), e.CellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.Top);
            e.Handled = true;
        }

        private void dgvSurveillance_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (dgvSurveillance.CurrentRow == null || dgvSurveillance.CurrentCell == null)
                    return;

                int index = dgvSurveillance.CurrentRow.Index;
                if (index < 0 || dgvSurveillance.RowCount <= index)
                    return;

                // 描画抑止
                if (isLoading)
                    return;

                if (ChangeSurveillanceSelectRow(index))
                {
                    //地図上のイベントマーカーを選択
                    string key = string.Format("{0}{1}", TABID_SURVEILLANCE, index);
                    webMapControl.ChangeActiveMarker(key);

                    object value = ((DataRowView)dgvSurveillance.CurrentRow.DataBoundItem).Row[colSurveillanceThumb];
                    if (value == DBNull.Value) return;
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 地図表示ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMap_Click(object sender, EventArgs e)
        {
            try
            {
                // When the map panel is hosted in webMapForm, that window is shown. Otherwise the
                // inline map is revealed, isMapVisible is set, and the show-map button is hidden.
                if (pnlMapMain.Parent == webMapForm)
                {
                    webMapForm.Show();
                }
                else
                {
                    isMapVisible = true;
                    pnlMapButton.Visible = false;
                    pnlMap.Visible = true;
                    webMapControl.Visible = true;

                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 地図非表示ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMapHide_Click(object sender, EventArgs e)
        {
            try
            {
                // Hiding applies only to the inline map. When the map lives in webMapForm, this
                // button does nothing.
                if (pnlMapMain.Parent != webMapForm)
                {
                    webMapControl.Visible = false;
                    pnlMap.Visible = false;
                    isMapVisible = false;
                    pnlMapButton.Visible = true;
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 静止画ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSnapShot_Click(object sender, EventArgs e)
        {
            try
            {
                // SaveSnapShot runs while the message text is built. If it throws, no information
                // box appears, only the warning from the catch.
                MessageBox.Show("静止画を保存しました。\r\n" + SaveSnapShot(), Const.CommonConst.APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 再生位置の画像を静止画フォルダに保存する
        /// </summary>
        /// <returns>保存したファイルのパス</returns>
        private string SaveSnapShot()
        {
            // 再生位置のチャプターとチャプター内の時間
            int time = playMoviePanel.Value;
            // By the method's own comment, GetChapterIndex returns the chapter at the overall
            // position and rewrites time by ref into the offset inside that chapter. With 60000 ms
            // chapters, position 150000 would give chapter 2 and time 30000.
            Types.ChapterData chapterData = playMoviePanel.ChapterDataList[Util.PictureDataUtil.GetChapterIndex(playMoviePanel.ChapterDataList, ref time)];

            // フレームの時刻をファイル名にする
            string dirPath = Properties.Settings.Default.pathDirSnapShot;
            // CreateDirectory does nothing when the folder already exists, so the snapshot folder
            // is created on first use.
            Directory.CreateDirectory(dirPath);
            // The file name is the camera frame time at the overall position, not the in-chapter
            // offset. The ff format part is hundredths of a second, so frames less than 10 ms
            // apart get the same name.
            string path = Path.Combine(dirPath, Util.PictureDataUtil.GetCameraFrame(playMoviePanel.ChapterDataList, playMoviePanel.Value).Time.ToString("yyyyMMddHHmmssff") + ".jpg");
            // The JPEG is cut from the chapter's MP4 at the in-chapter time. A false result
            // becomes an IOException, which the caller shows as a warning.
            if (!new Util.FfmpegUtil().CreateSnapShot(chapterData.PathMp4, path, time))
            {
                throw new IOException("静止画を保存できません。");
            }
            return path;
        }

        /// <summary>
        /// 切出しボタン押下時の処理(1回目で範囲の開始、2回目で切り出し)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCut_Click(object sender, EventArgs e)
        {
            try
            {
                // The first click only enters range-selection mode and refreshes the buttons and
                // label. The second click, with the mode on, does the cut.
                if (!playMoviePanel.SelectFrame)
                {
                    playMoviePanel.SelectFrame = true;
                    UpdateTopButtons();
                    UpdateDateTimeLabel();
                    return;
                }

                // 範囲指定を終えてから切り出す
                int start = Math.Min(playMoviePanel.SelectStartSumFrameTS, playMoviePanel.Value);
                int end = Math.Max(playMoviePanel.SelectStartSumFrameTS, playMoviePanel.Value);
                // Selection mode ends before the length is checked. A rejected range has to be
                // marked again from the first click.
                playMoviePanel.SelectFrame = false;
                UpdateTopButtons();
                UpdateDateTimeLabel();

                // The limits are in milliseconds. The message divides MIN_CUTMOVIE by 1000 to show
                // seconds and MAX_CUTMOVIE by 60000 to show minutes.
                if (end - start < Const.CommonConst.MIN_CUTMOVIE || end - start > Const.CommonConst.MAX_CUTMOVIE)
                {
                    MessageBox.Show(string.Format("切り出す範囲は{0}秒以上{1}分以下にしてください。", Const.CommonConst.MIN_CUTMOVIE / 1000, Const.CommonConst.MAX_CUTMOVIE / 60000),
                        "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                MessageBox.Show("動画を切り出しました。\r\n" + CutMovie(start, end), Const.CommonConst.APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 読み込んだ録画の通し時間 start～end(ms) を1つの MP4 にして切出しフォルダに保存する
        /// </summary>
        /// <returns>保存したファイルのパス</returns>
        private string CutMovie(int start, int end)
        {
            // 範囲がかかるチャプター
            List<Types.ChapterData> list = playMoviePanel.ChapterDataList;
            // offset becomes the start position inside the first chapter. last is end-1, so a
            // range that ends exactly on a chapter boundary does not pull in the next chapter.
            int offset = start, last = end - 1;
            int first = Util.PictureDataUtil.GetChapterIndex(list, ref offset);
            // With 60000 ms chapters, start 30000 and end 120000 give first 0, offset 30000 and
            // last 119999 in chapter 1, so count is 2.
            int count = Util.PictureDataUtil.GetChapterIndex(list, ref last) - first + 1;

            // 録画と同じく開始時刻をファイル名にし、パソコン上のファイルとして開けるようにフレームを付ける
            string dirPath = Properties.Settings.Default.pathDirCut;
            Directory.CreateDirectory(dirPath);
            // The name is "m", then the frame time at the range start (hundredths of a second),
            // then the MP4 extension.
            string path = Path.Combine(dirPath, "m" + Util.PictureDataUtil.GetCameraFrame(list, start).Time.ToString("yyyyMMddHHmmssff") + Util.FileUtil.EXTENSION_MP4);
            // The MP4 paths of the covered chapters are passed in order, with the offset into the
            // first one and the length end-start. A false result becomes an IOException shown by
            // the caller.
            if (!ffmpegMovieCut.CutMovie(list.GetRange(first, count).Select(chapterData => chapterData.PathMp4), path, offset, end - start))
            {
                throw new IOException("動画を切り出せません。");
            }
            // Frames for the overall range start to end are appended to the finished MP4.
            Util.PictureDataUtil.AppendFrames(path, list, start, end);
            return path;
        }

        /// <summary>
        /// 保存ボタン・メニュー押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFileSave_Click(object sender, EventArgs e)
        {
            try
            {
                // 前回のフォルダ(ファイルの場合はそのフォルダ)から選ぶ
                string path = Properties.Settings.Default.pathFilePC;
                // If the remembered path is not an existing folder, its parent directory is
                // offered instead.
                folderBrowserDialog.SelectedPath = Directory.Exists(path) ? path : Path.GetDirectoryName(path);
                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The folder is saved to the settings before copying starts, so it is
                    // remembered even if a copy then fails.
                    Properties.Settings.Default.pathFilePC = folderBrowserDialog.SelectedPath;
                    SaveFile(folderBrowserDialog.SelectedPath);
                    MessageBox.Show("保存しました。\r\n" + folderBrowserDialog.SelectedPath, Const.CommonConst.APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                var log = new DataLibrary.Util.Loggers();
                log.Warn($"{GetMethodName()} 警告内容:{ex.Message}");
                log.Debug(ex);
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 読み込んだ録画をフォルダにコピーする
        /// </summary>
        /// <param name="dirPath">コピー先フォルダ</param>
        private void SaveFile(string dirPath)
        {
            foreach (Types.ChapterData chapterData in playMoviePanel.ChapterDataList)
            {
                // Each chapter's MP4 is copied under its own file name into the chosen folder, and
                // existing files of the same name there are overwritten. A failed copy stops the
                // loop, leaving the earlier copies in place.
                File.Copy(chapterData.PathMp4, Path.Combine(dirPath, Path.GetFileName(chapterData.PathMp4)), true);
            }
        }
    }
}
