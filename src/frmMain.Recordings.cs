/*
 * Loads drive-recorder data from a memory card, a single PC file or a backup folder into the main
 * form, and keeps the form's lists, map, meters and buttons in step with playback. OpenFile asks
 * for a source. For card sources it first adds up daily driving time from drive-info records and
 * writes per-day report XML. It then hands the path to ReadFile, which builds CardData, picks the
 * display mode, fills the trip, event and surveillance tables and map markers, and starts the
 * first chapter through ChangeRecSelectRow. The selection methods reopen playMoviePanel on a
 * chapter list, rebuild the chapter table and polyline, and highlight the matching grid row and
 * map marker. Thumbnail callbacks can arrive on other threads and are marshalled to the UI thread
 * before SetThumbnail writes images into table rows.
 */
namespace SportsDriveRecorder
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DataLibrary;
    using DataLibrary.Device;
    using DataLibrary.Device.Beacon;
    using DataLibrary.Device.Beacon.Midao;
    using DataLibrary.Device.Beacon.Midao.Event;
    using DataLibrary.Device.Beacon.Midao.GPS;
    using DataLibrary.Device.Beacon.Midao.Sensor;
    using DataLibrary.Device.Beacon.Types;
    using DataLibrary.DrivingReport;
    using DataLibrary.DrivingReport.Types;
    using DataLibrary.MemoryCard;
    using DataLibrary.MemoryCard.Types;
    using DataLibrary.Pictures.Frame;
    using DataLibrary.Pictures.Types;
    using DataLibrary.Util;
    using SportsDriveRecorder.Const;
    using SportsDriveRecorder.Dialogs;
    using SportsDriveRecorder.Types;
    using SportsDriveRecorder.Util;
    using WebMapControl;

    /// <summary>
    /// メイン画面
    /// </summary>
    public partial class frmMain : Form
    {
        #region イベント

        #region 自前

        #region Load

        /// <summary>
        /// ファイルを開く
        /// </summary>
        private void OpenFile()
        {
            // The caller's isLoading value is saved rather than assumed false, because CloseFile
            // and ReadFile also raise the flag; the finally block puts back exactly what was there
            // on entry.
            bool oldIsLoading = this.isLoading;

            this.isLoading = true;
            try
            {
                // The using block disposes the dialog on every exit path, including the early
                // returns inside it.
                using (MovieTypeSelectDialog dialog = new MovieTypeSelectDialog())
                {
                    // パスを初期化
                    dialog.DirPathCard = Properties.Settings.Default.pathDirCard;
                    // The PC entry is seeded from a setting that holds a file path, not a folder;
                    // in PC mode the dialog's DirPathPC is treated as one file and checked by
                    // extension.
                    dialog.DirPathPC = Properties.Settings.Default.pathFilePC;
                    dialog.DirPathBackup = Properties.Settings.Default.pathBackup;

                    // The dialog opens with its top-left corner on the open button's top-left
                    // corner, converted to screen coordinates.
                    dialog.Location = this.btnOpenFile.PointToScreen(new Point(0, 0));
                    dialog.MainForm = this;

                    // Only OK continues; any other result skips straight to the return and the
                    // finally block, leaving the currently open file untouched.
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // 開いていたファイルがあったら閉じる
                        this.CloseFile();

                        // The path stays empty only when the selected type matches none of the
                        // three branches, and that case returns before the path is used.
                        string path = string.Empty;
                        if (dialog.SelectMovieType == MovieTypeSelectDialog.MovieType.PC)        // パソコンが選択された
                        {
                            // The setting is assigned before the extension check, so a rejected
                            // file is still remembered as the last PC path; only the assignment is
                            // made here, nothing is saved to disk.
                            path = dialog.DirPathPC;

                            // パスを保存
                            Properties.Settings.Default.pathFilePC = dialog.DirPathPC;

                            // ファイルの存在チェック
                            if (!FileUtil.ExtensionEquals(path, FileUtil.EXTENSION_MP4) && !FileUtil.ExtensionEquals(path, FileUtil.EXTENSION_DAT))
                            {
                                // CloseFile has already run, so rejecting the file leaves the form
                                // in its empty initial state.
                                MessageBox.Show("未対応のファイル形式のため開くことができません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                        else if ((dialog.SelectMovieType == MovieTypeSelectDialog.MovieType.Card)||(dialog.SelectMovieType==MovieTypeSelectDialog.MovieType.Backup))    // カードリーダーが選択された
                        {
                            // SDカード上のパスを求める
                            if (dialog.SelectMovieType == MovieTypeSelectDialog.MovieType.Card)
                            {
                                // The card root chosen in the dialog gets a fixed subfolder
                                // appended; the setting keeps the root, not the combined path.
                                path = FileUtil.CombinePath(dialog.DirPathCard, CommonConst.DIR_PATH_CARD_SUBDIR);

                                // パスを保存
                                Properties.Settings.Default.pathDirCard = dialog.DirPathCard;
                            }
                            else if(dialog.SelectMovieType==MovieTypeSelectDialog.MovieType.Backup)
                            {
                                // A backup folder is used exactly as selected and is not written
                                // back to any setting.
                                path = dialog.SelectBackupPath;
                            }

                            // 存在チェック
                            if (!Directory.Exists(path))
                            {
                                // A missing folder and a folder without movie files show the same
                                // message and both stop the open.
                                MessageBox.Show("ファイルが見つかりません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            // FileUtil.GetMoveFiles must return at least one entry, otherwise
                            // CardData would have nothing to load.
                            if (FileUtil.GetMoveFiles(path).Count == 0)
                            {
                                MessageBox.Show("ファイルが見つかりません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }

                        // The card-life check runs only for card sources. path[0] is the first
                        // character of the combined card path.
                        if (dialog.SelectMovieType == MovieTypeSelectDialog.MovieType.Card)
                        {
                            // microSDカードの寿命を計算
                            try
                            {
                                // A false result only shows a warning; loading continues either
                                // way.
                                if (!CheckDriveSmart.Check_Drive_SMART(path[0]))
                                {
                                    MessageBox.Show("microSDメモリカードの寿命が近づいて\r\nいます。映像の記録ができなくなる恐れ\r\nがありますので、microSDカード\r\nを交換してください。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            catch (Exception exception)
                            {
                                // An exception from the check is shown as its message text and
                                // does not stop the open.
                                MessageBox.Show(exception.Message);
                            }
                        }

                        // Driving reports are updated only when reading straight from the card,
                        // never from a PC file or backup.
                        if (dialog.SelectMovieType== MovieTypeSelectDialog.MovieType.Card)
                        {
                            // A fixed default cutoff is used when no report folder exists yet;
                            // otherwise it is replaced by the last date already stored in the
                            // reports. The cutoff is passed to the reader as lastDate before
                            // ReadDInf runs.
                            DateTime endtime = new DateTime(2011, 1, 1, 0, 0, 0);

                            // レポートフォルダチェック
                            if (DrivingReportUtil.DrivingReportFolderExists())
                            {
                                endtime = DrivingReportUtil.GetLastDate(); // 取得した終了時刻を代入
                            }

                            // DINF読み込み
                            DriveInfoReader reader = new DriveInfoReader();

                            // 終了時刻
                            reader.lastDate = endtime;

                            // DINF読み込み開始
                            reader.ReadDInf(dialog.DirPathCard);

                            // The corrected drive-info list is kept in the driveInfo field and is
                            // also the sequence walked by the timing loop below.
                            this.driveInfo = reader.GetAccCorrectedResult();

                            // startTime holds the start of the span currently being timed;
                            // DateTime.MinValue means nothing is being timed.
                            DateTime startTime;
                            // DateTime.MinValue serves as the "not currently timing a drive"
                            // marker in the loop below.
                            startTime = DateTime.MinValue;

                            // 今回分の終了時刻が最小値の場合は運転レポートを作らない
                            if (reader.lastDateThisTime > DateTime.MinValue)
                            {
                                // oldInfo is the previous record, used to measure gaps and detect
                                // a change of day; it is null only for the first record.
                                DataLibrary.DriveInfo oldInfo = null;

                                // Any exception thrown while tallying ends the loop silently.
                                // Report writing below still runs with whatever seconds were
                                // already added to reader.count.
                                try
                                {
                                    // The loop is a small state machine over ACC on/off records,
                                    // crediting seconds to reader.count under "yyyy/MM/dd" keys.
                                    // On a day change with a gap of at most 360 s while timing,
                                    // the part up to 23:59:59 goes to the previous day and timing
                                    // restarts at 00:00:00. Example: start 23:50:00, previous
                                    // record 23:58:00, next record 00:02:00 gives 599 s to the
                                    // previous day, and timing continues from midnight.
                                    foreach (DataLibrary.DriveInfo information in this.driveInfo)
                                    {

                                        // 秒数計算（日付変更時）
                                        if (oldInfo != null)
                                        {
                                            // 日付をまたがったら
                                            if (!information.Time.ToString("yyyyMMdd").Equals(oldInfo.Time.ToString("yyyyMMdd")))
                                            {
                                                // 同期補正で同じ日のまま（エンジンを切った→日付変更）の場合、計算してから日付が変わるため、前日分にも計算させない
                                                if ((information.Time - oldInfo.Time).TotalSeconds <= 360 && !startTime.Equals(DateTime.MinValue))
                                                {

                                                    // 日付が変わる0:00 - 開始時間
                                                    int middleNight = (int)(new DateTime(oldInfo.Time.Year, oldInfo.Time.Month, oldInfo.Time.Day, 23, 59, 59) - startTime).TotalSeconds;

                                                    // 日付が変わった時刻から
                                                    startTime = new DateTime(information.Time.Year, information.Time.Month, information.Time.Day, 0, 0, 0);

                                                    // 前日分を加算
                                                    reader.count[oldInfo.Time.ToString("yyyy/MM/dd")].TotalTime += middleNight;
                                                }
                                            }
                                        }

                                        // 秒数計算（長時間アイドリングしている場合の取扱い）
                                        if (oldInfo != null)
                                        {
                                            // 前のイベントから今回のイベントまでに6分以上経過していた場合
                                            if ((information.Time - oldInfo.Time).TotalSeconds > 360 && !startTime.Equals(DateTime.MinValue))
                                            {
                                                // 前の区間を集計
                                                int beforeIdleTime = (int)(oldInfo.Time - startTime).TotalSeconds;
                                                // A gap longer than 360 s while timing credits only
                                                // the time up to the previous record and restarts
                                                // timing at the current record, so idle stretches
                                                // are not counted. Example: start 9:00:00, previous
                                                // record 9:20:00, current record 9:40:00 adds 1200 s
                                                // and startTime becomes 9:40:00.
                                                reader.count[oldInfo.Time.ToString("yyyy/MM/dd")].TotalTime += beforeIdleTime;

                                                // 計測開始
                                                startTime = information.Time;
                                            }
                                        }

                                        // 秒数計算
                                        if (information.ACC)
                                        {
                                            // 運転開始
                                            if (startTime.Equals(DateTime.MinValue))
                                            {
                                                // Only the first ACC-on record after a reset starts
                                                // timing; later ACC-on records leave startTime
                                                // unchanged.
                                                startTime = information.Time;
                                            }
                                        }
                                        else
                                        {
                                            // 終了時間がｾｯﾄされていない場合は処理しない
                                            if (!startTime.Equals(DateTime.MinValue))
                                            {
                                                // An ACC-off record ends the span, and its seconds
                                                // go to the day of this record. Example: start
                                                // 10:00:00, off at 10:30:00 adds 1800 s. An ACC-off
                                                // record while nothing is being timed adds nothing.
                                                int seconds = (int)(information.Time - startTime).TotalSeconds;

                                                // 走行時間
                                                reader.count[information.Time.ToString("yyyy/MM/dd")].TotalTime += seconds;

                                                // 時間を初期化
                                                startTime = DateTime.MinValue;
                                            }
                                        }

                                        // oldInfo advances on every record, whether or not timing
                                        // changed, so the gap checks always compare neighbouring
                                        // records.
                                        oldInfo = information;
                                    }

                                    // DINFの最終行までACONだった場合は最後の脚程を計算して集計
                                    if (!startTime.Equals(DateTime.MinValue))
                                    {
                                        // If the last record still left ACC on, the open span is
                                        // closed at reader.lastDateThisTime and credited to that
                                        // date.
                                        int seconds = (int)(reader.lastDateThisTime - startTime).TotalSeconds;
                                        reader.count[reader.lastDateThisTime.ToString("yyyy/MM/dd")].TotalTime += seconds;
                                    }

                                }
                                catch (Exception)
                                {
                                    // DINFが取れない場合は集計を打ち切る
                                }

                                // レポートフォルダがなかったら作る
                                if (!DrivingReportUtil.DrivingReportFolderExists())
                                {
                                    // The folder must exist before the per-day XML below is read
                                    // and written.
                                    DrivingReportUtil.CreateDrivingReportFolder();
                                }

                                // 日毎にXMLを読み込んで加算
                                foreach (string key in reader.count.Keys)
                                {
                                    // XML読み込みクラスの初期化
                                    DailyDrivingReport day = DrivingReportUtil.GetDailyDrivingReportXML(key);

                                    // A report whose Date is empty is treated as not yet existing
                                    // for that day, and nothing is merged into this session's
                                    // counts.
                                    if (!string.IsNullOrEmpty(day.Date))
                                    {
                                        // Stored totals are added onto this session's counts, so
                                        // the XML written below carries the combined figures for
                                        // the day.
                                        reader.count[key].TotalTime += day.TotalTime;
                                        reader.count[key].AccelCount += day.AccelCount;
                                        reader.count[key].BrakeCount += day.BrakeCount;
                                        reader.count[key].HandleCount += day.HandleCount;
                                        reader.count[key].DistanceCount += day.DistanceCount;
                                        reader.count[key].StableCount += day.StableCount;
                                    }

                                    // 運転度（得点）の計算
                                    DrivingReportUtil.CalcDailyScore(reader.count[key]);

                                    // コメントの作成
                                    DrivingReportUtil.MakeComment(reader.count[key], int.Parse(key.Replace("/", "")));

                                    // 1日ごとにXMLを出力
                                    DrivingReportUtil.WriteDrivingReportXML(reader.count[key], reader.lastDateThisTime);
                                }
                            }
                        }
                        // ファイル読み込み
                        if (!this.ReadFile(path))
                        {
                            // ReadFile has already logged the problem, closed the file and shown
                            // its warning when it fails by exception, so this path just stops.
                            return;
                        }

                        // SDカードから読み込んだ場合のみバックアップを選択できる
                        this.tsmiBackupBackup.Enabled = (dialog.SelectMovieType==MovieTypeSelectDialog.MovieType.Card);

                        // SDカードから読み込んだ場合は保存を選択できるようにする
                        this.tsmiFileSave.Enabled = (dialog.SelectMovieType== MovieTypeSelectDialog.MovieType.Card);
                        // Backup and save depend on card data, so the menu item and the button are
                        // enabled for card sources only; UpdateTopButtons later copies the menu
                        // item's state to the button.
                        this.btnFileSave.Enabled = (dialog.SelectMovieType==MovieTypeSelectDialog.MovieType.Card);
                        

                        // フィルタありの場合は、読み込みをしたら自動的に再生させる
                        if (this.playMoviePanel.IsFilter)
                        {
                            // IsFilter is true only when a movie opened, and in that case Play is
                            // called once more.
                            this.playMoviePanel.Play();
                        }
                    }
                    // Reached after a successful open and after a cancelled dialog; the finally
                    // block still runs.
                    return;
                }
            }
            finally
            {
                // The flag is restored before the stopwatch check so later UI events are handled
                // normally.
                this.isLoading = oldIsLoading;

                // When nothing ended up playing (cancel, rejected file or failed read), the
                // stopwatch window is hidden and its toggle button unchecked.
                if (this.playMoviePanel.PlayStatus == CommonConst.PlayStatus.Stop)
                {
                    this.stopWatchDialog.Hide();
                    this.btnStopWatch.Checked = false;
                }
            }
            

        }


        #endregion

        #region 表示

        /// <summary>
        /// 表示モード(動画一覧/運転レポート/運転マップ)を切り替えるタブページの情報を更新する
        /// </summary>
        private void UpdateDispMode()
        {
            // Layout is suspended so the many visibility and tab changes below cause one layout
            // pass at ResumeLayout.
            this.SuspendLayout();

            // Init hides the three main panels. Separate and AllInOne show the same panels and
            // differ only in whether the surveillance tab exists and in tab item size.
            switch (this.dispMode)
            {
                case CommonConst.DispMode.Init:     // 初期化モード
                    this.pnlBottom.Visible = false;
                    this.pnlCenter.Visible = false;
                    this.pnlRight.Visible = false;
                    break;
                case CommonConst.DispMode.Separate: // 分割モード
                    this.pnlRight.Visible = true;
                    this.pnlBottom.Visible = true;
                    this.pnlCenter.Visible = true;
                    this.pnlLineChart.Visible = true;
                    // The speed and circle-chart panels follow the user's settings rather than
                    // being forced visible.
                    this.pnlSpeed.Visible = Properties.Settings.Default.dispSpeed;
                    this.pnlCircleChart.Visible = Properties.Settings.Default.dispCircleChart;
                    this.pnlGraphBottom.Visible = true;
                    this.pnlBottom.Text = string.Empty;

                    // When the map panel has been moved into the separate web-map window, the
                    // inline map controls are left alone; otherwise either the map or its show-map
                    // button is visible, never both.
                    if (this.pnlMapMain.Parent != this.webMapForm)
                    {
                        this.pnlMap.Visible = this.isMapVisible;
                        this.webMapControl.Visible = this.isMapVisible;
                        this.pnlMapButton.Visible = !this.isMapVisible;
                    }

                    // 運転情報、防犯情報が無い場合は追加しておく
                    if (!this.tabControl.Contains(this.tabEvent))
                    {
                        // Tabs may have been removed by an earlier AllInOne pass, so they are
                        // re-added; the Contains check stops the same page being added twice.
                        this.tabControl.TabPages.Add(this.tabEvent);
                    }
                    if (!this.tabControl.Contains(this.tabSurveillance))
                    {
                        this.tabControl.TabPages.Add(this.tabSurveillance);
                    }

                    // Tab item size is set per mode together with the tab set shown in that mode.
                    this.tabControl.ItemSize = new Size(85, 35);
                    this.tabControl.Multiline = false;
                    break;
                case CommonConst.DispMode.AllInOne: // まとめモード
                    this.pnlRight.Visible = true;
                    this.pnlBottom.Visible = true;
                    this.pnlCenter.Visible = true;
                    this.pnlLineChart.Visible = true;
                    this.pnlSpeed.Visible = Properties.Settings.Default.dispSpeed;
                    this.pnlCircleChart.Visible = Properties.Settings.Default.dispCircleChart;
                    this.pnlGraphBottom.Visible = true;
                    this.pnlBottom.Text = string.Empty;

                    if (this.pnlMapMain.Parent != this.webMapForm)
                    {
                        this.pnlMap.Visible = this.isMapVisible;
                        this.webMapControl.Visible = this.isMapVisible;
                        this.pnlMapButton.Visible = !this.isMapVisible;
                    }

                    // 運転情報はあり
                    if (!this.tabControl.Contains(this.tabEvent))
                    {
                        this.tabControl.TabPages.Add(this.tabEvent);
                    }

                    // 防犯情報は無し
                    if (this.tabControl.Contains(this.tabSurveillance))
                    {
                        // AllInOne has no surveillance list, and ReadFile passes null to
                        // UpdateSurveillanceList in that mode, so the tab is taken away.
                        this.tabControl.TabPages.Remove(this.tabSurveillance);
                    }

                    this.tabControl.ItemSize = new Size(112, 34);
                    this.tabControl.Multiline = false;
                    break;
            }

            // ストップウォッチに表示モードを設定
            this.stopWatchDialog.DispMode = this.dispMode;

            // TopPanel再描画リセット
            DockStyle dockStyle = this.pnlTop.Dock;
            // Switching Dock to None and back makes the top panel recompute its docking and
            // redraw.
            this.pnlTop.Dock = DockStyle.None;
            this.pnlTop.Dock = dockStyle;

            this.ResumeLayout();

            // Refresh repaints straight away instead of waiting for the next paint message.
            this.Refresh();
        }

        /// <summary>
        /// メーター、マップポイントの更新
        /// </summary>
        /// <param name="isSpeedMeterAnimation"></param>
        private void UpdateGraphs(bool isSpeedMeterAnimation)
        {
            // グラフ用初期化バー表示
            if (this.playMoviePanel.CurrentPictureData == null)
            {
                // With no picture data the charts and meters are cleared and the GPS icon shows
                // off, then the method returns before any frame lookup.
                this.lineChart.SetContents(null);
                this.circleChart.SetContents(null);

                this.sMeterAnalog.ClearContents();
                this.sMeterDigital.ClearContents();

                this.pctGps.Image = Properties.Resources.parts_gps_off;
                return;
            }
            // This frame, at the current playback value across the whole chapter list, drives the
            // meters and the GPS icon; the map position comes from the search below.
            VideoFrame frame = PictureDataUtil.GetCameraFrame(this.playMoviePanel.ChapterDataList, this.playMoviePanel.Value);

            // カーソルの第1レイヤー情報の最終にGPSありで取得
            VideoFrame gpsFrame = null;
            // gpsFrame is the latest layer-0 frame at or before CurrentFrame whose
            // Ex.IsFrameEnable is set. Example: enabled frames keyed 0 and 30 with CurrentFrame 45
            // picks 30. Any exception leaves it null.
            try
            {
                List<int> intList = this.playMoviePanel.CurrentPictureData.Video.GetCameraFrames(0).Where(info => info.Key <= playMoviePanel.CurrentFrame && info.Value.Ex.IsFrameEnable).Select(info => info.Key).ToList();
                if (intList.Count > 0)
                {
                    gpsFrame = this.playMoviePanel.CurrentPictureData.Video.GetCameraFrames(0)[intList.Max()];
                }
            }
            catch (Exception)
            {
                // 見つからない時は無視する
            }
            // A location of (0, 0) means no position; every later check treats both coordinates
            // being zero as missing.
            Location loc = new Location(0, 0);

            // The car icon and GPS state keep these defaults unless gpsFrame supplies real values;
            // the fallback searches below change only the location.
            IconId direction = IconId.CarMove;
            bool isGpsWork = false;

            // フレームごとの情報の中にGPS座標を持っているか
            if ((gpsFrame != null) && ((gpsFrame.Longitude != 0) || (gpsFrame.Latitude != 0)))
            {
                //地図上に自車の座標を表示
                loc = MemoryCardUtil.ConvStringCoordJ2W(gpsFrame.PosWest, (double)gpsFrame.Longitude / 100, gpsFrame.PosSouth, (double)gpsFrame.Latitude / 100);
                direction = gpsFrame.Ex.Direction;
                isGpsWork = gpsFrame.GPS;
            }
            else
            {
                // キュー部分にさかのぼってGPS取得
                for (ChapterData chp = this.playMoviePanel.CurrentChapterData.PrevChapterData; chp != null; chp = chp.PrevChapterData)
                {
                    // Walking back through earlier chapters, each chapter whose picture data is
                    // already loaded is checked at its GetFrameTimeSpan frame; the first non-zero
                    // position wins. Chapters returning null are skipped.
                    PictureData pic = chp.GetPictureData(false);
                    if (pic != null)
                    {
                        VideoFrame cardFrame = pic.Video.GetCameraFrames(0, pic.GetFrameTimeSpan, true);
                        if (cardFrame.Longitude != 0 || cardFrame.Latitude != 0)
                        {
                            loc = MemoryCardUtil.ConvStringCoordJ2W(cardFrame.PosWest, (double)cardFrame.Longitude / 100, cardFrame.PosSouth, (double)cardFrame.Latitude / 100);
                            break;
                        }
                    }
                }
                // アイドリングの場合
                if (loc.Longitude == 0 && loc.Latitude == 0)
                {
                    foreach (ChapterData chp in this.playMoviePanel.ChapterDataList)
                    {
                        int longitude = 0;
                        int latitude = 0;
                        ushort posWest = 0;
                        ushort posSouth = 0;

                        VrecMoveManagerInfo mmInfo = chp.VrecMoveManagerInfo;
                        if (mmInfo == null)
                        {
                            VideoFrame cardFrame = chp.GetPictureData(true).Video.GetCameraFrames(0, 0, false);
                            posWest = cardFrame.PosWest;
                            longitude = cardFrame.Longitude;
                            posSouth = cardFrame.PosSouth;
                            latitude = cardFrame.Latitude;
                        }
                        else
                        {
                            posWest = mmInfo.PosWest;
                            longitude = mmInfo.Longitude;
                            posSouth = mmInfo.PosSouth;
                            latitude = mmInfo.Latitude;
                        }

                        if (longitude != 0 || latitude != 0)
                        {
                            loc = MemoryCardUtil.ConvStringCoordJ2W(posWest, (double)longitude / 100, posSouth, (double)latitude / 100);
                            break;
                        }
                    }
                }
            }

            // The car is drawn only when some position was found; stored coordinates are divided
            // by 100 and then converted with ConvS2D at 6 digits before reaching the map.
            if ((loc.Longitude != 0) || (loc.Latitude != 0))
            {
                double cirLati = KmlUtil.ConvS2D(loc.Latitude, 6);
                double cirLont = KmlUtil.ConvS2D(loc.Longitude, 6);
                webMapControl.DrawMyCar(cirLati, cirLont, direction,isGpsWork);

                // 起動時に拡大、地図センタリング

                if (!this.isMapZoomAndCenter)
                {
                    this.webMapControl.SetZoom(Properties.Settings.Default.iniMapZoom);
                    this.isMapZoomAndCenter = true;
                }
            }

            // メーター
            if (this.playMoviePanel.IsSettingRatePlay)
            {
                this.sMeterAnalog.SetContents(frame, isSpeedMeterAnimation);
                this.sMeterDigital.SetContents(frame, isSpeedMeterAnimation);
            }
            else
            {
                this.sMeterAnalog.SetContents(frame, false);
                this.sMeterDigital.SetContents(frame);
            }

            // グラフ
            this.lineChart.Value = this.playMoviePanel.Value;

            // 環状グラフにマーカー表示
            this.circleChart.SetMarkerValue(this.playMoviePanel.Value, this.playMoviePanel.PlayStatus);

            // The GPS icon reflects the frame at the playback position, which may differ from the
            // frame used for the map.
            if (frame.GPS)
            {
                this.pctGps.Image = Properties.Resources.parts_gps_on;

            }
            else
            {
                this.pctGps.Image = Properties.Resources.parts_gps_off;
            }
        }

        /// <summary>
        /// 表示情報更新
        /// </summary>
        private void UpdateTopButtons()
        {
            // With no movie loaded, only settings and open-file stay usable.
            if (!this.playMoviePanel.IsFilter)   // フィルタありでも再生していない時は、基本的に何もできなくする
            {
                this.btnFileSave.Enabled = false;
                this.btnSetting.Enabled = true;
                this.btnCut.Enabled = false;
                this.btnSnapShot.Enabled = false;
                this.btnOpenFile.Enabled = true;
                this.btnZoom.Enabled = false;
                this.btnStopWatch.Enabled = false;
                this.btnGoogleEarth.Enabled = false;
                this.btnFullScreen.Enabled = false;


            }
            else
            {
                // Stop gets the same button set as having no movie loaded.
                switch (this.playMoviePanel.PlayStatus)
                {
                    case CommonConst.PlayStatus.Stop:   // どちらも再生していない
                        this.btnFileSave.Enabled = false;
                        this.btnSetting.Enabled = true;
                        this.btnCut.Enabled = false;
                        this.btnSnapShot.Enabled = false;
                        this.btnOpenFile.Enabled = true;
                        this.btnZoom.Enabled = false;
                        this.btnStopWatch.Enabled = false;
                        this.btnGoogleEarth.Enabled = false;
                        this.btnFullScreen.Enabled = false;

                        break;

                    // During Play, Pause and Invert, cut and snapshot are disabled while zoom is
                    // checked, and zoom is disabled while cut is checked, so the two modes exclude
                    // each other. Save mirrors the menu item, which OpenFile enables only for card
                    // sources. Zoom reads btnCut.Checked as it stands before the closing step
                    // syncs it to SelectFrame.
                    case CommonConst.PlayStatus.Play:
                    case CommonConst.PlayStatus.Pause:
                    case CommonConst.PlayStatus.Invert:
                        this.btnSetting.Enabled = true;
                        if (this.btnZoom.Checked)
                        {
                            this.btnCut.Enabled = false;
                            this.btnSnapShot.Enabled = false;
                        }
                        else
                        {
                            this.btnCut.Enabled = true;
                            this.btnSnapShot.Enabled = true;
                        }
                        this.btnFileSave.Enabled = this.tsmiFileSave.Enabled;

                        this.btnOpenFile.Enabled = true;
                        this.btnZoom.Enabled = !this.btnCut.Checked;
                        this.btnStopWatch.Enabled = true;
                        this.btnGoogleEarth.Enabled = true;
                        this.btnFullScreen.Enabled = true;
                        break;
                }
            }

            // 選択状態かどうかが正しく表示されていない場合は補正する
            this.btnCut.Checked = this.playMoviePanel.SelectFrame;

        }

        /// <summary>
        /// 現在時刻記入部分の更新
        /// </summary>
        private void UpdateDateTimeLabel()
        {
            // Stopped playback shows the no-data placeholder.
            if (this.playMoviePanel.PlayStatus == CommonConst.PlayStatus.Stop)
            {
                this.lblDateTime.Text = CommonConst.DATETIME_LABEL_NODATA;
            }
            else
            {
                // 範囲指定中は開始時刻を表示
                if (this.playMoviePanel.SelectFrame)
                {
                    // While a range is being selected, the label shows the selection start time, a
                    // tilde separator, then the panel's current position text.
                    string selectStart = PictureDataUtil.GetCameraFrame(this.playMoviePanel.ChapterDataList, this.playMoviePanel.SelectStartSumFrameTS).Time.ToString("yyyy.MM.dd HH:mm:ss");

                    selectStart += " ～ ";

                    selectStart += playMoviePanel.ToString();

                    this.lblDateTime.Text = selectStart;
                }
                else
                {
                    this.lblDateTime.Text = this.playMoviePanel.ToString();
                }
            }
        }

        /// <summary>
        /// フォームのタイトルを動画一覧の動画名に更新する
        /// </summary>
        private void UpdateFormTitle()
        {
            // With nothing playing the default title is shown. Movie playback uses the movie
            // format, any other play type uses the event format, and each is filled with the
            // current chapter's MP4 path.
            if (this.playMoviePanel.PlayStatus == CommonConst.PlayStatus.Stop)
            {
                this.Text = CommonConst.FMT_FORM_TITLE_DEFAULT;
            }
            else
            {
                string strFormat;
                if (this.playMoviePanel.PlayType == CommonConst.PlayType.Movie)
                {
                    strFormat = CommonConst.FMT_FORM_TITLE_MOVIE;
                }
                else
                {
                    strFormat = CommonConst.FMT_FORM_TITLE_EVENT;
                }
                this.Text = string.Format(strFormat, this.playMoviePanel.CurrentChapterData.PathMp4);
            }
        }

        #endregion

        #region Tab

        /// <summary>
        /// マップに線を書く
        /// </summary>
        /// <param name="trip"></param>
        private void DrawPolyline(TripData trip)
        {
            // Points from every enabled frame with a non-zero position are added across the trip's
            // chapters, and the line is drawn once at the end.
            VideoFrame[] frames;
            foreach (ChapterData chap in trip.ChapterDataList)
            {
                PictureData pic = chap.GetPictureData(false);
                if (pic == null)
                {
                    // The loop stops at the first chapter whose picture data is not loaded; later
                    // chapters add no points, but the polyline is still drawn with what was
                    // gathered.
                    break;
                }
                //チャプター内のフレーム解析
                frames = KmlUtil.getVideoFrames(pic);
                // 解析成功
                if (frames != null)
                {
                    //フレーム数分ループ
                    foreach (VideoFrame frame in frames)
                    {
                        //キューデータ(GPSありのみ)以外は処理しない
                        if (frame.Ex.IsFrameEnable)
                        {
                            // Only frames with Ex.IsFrameEnable set and a non-zero position become
                            // points; they collect in the map control until DrawPolyline.
                            Location loc;
                            if ((frame.Longitude != 0) || (frame.Latitude != 0))
                            {
                                // フレーム座標取得
                                loc = MemoryCardUtil.ConvStringCoordJ2W(frame.PosWest, (double)frame.Longitude / 100, frame.PosSouth, (double)frame.Latitude / 100);
                                double cirLati = KmlUtil.ConvS2D(loc.Latitude, 6);
                                double cirLont = KmlUtil.ConvS2D(loc.Longitude, 6);
                                webMapControl.AddPolyPoint(cirLati, cirLont);
                            }
                        }
                    }
                }
            }
            webMapControl.DrawPolyline();
        }

        /// <summary>
        /// マップにイベント分のポリラインを書く
        /// </summary>
        /// <param name="chpList"></param>
        /// <param name="startSTS"></param>
        /// <param name="endSTS"></param>
        private void DrawPolylineEvent(List<ChapterData> chpList, int startSTS, int endSTS)
        {
            // Frames are taken from startSTS to endSTS across the chapter list. Unlike
            // DrawPolyline, there is no IsFrameEnable filter, only the non-zero position check.
            VideoFrame[] frames = KmlUtil.getVideoFrames(chpList, startSTS, endSTS);
            // 解析成功
            if (frames != null)
            {
                //フレーム数分ループ
                foreach (VideoFrame frame in frames)
                {
                    Location loc;
                    if ((frame.Longitude != 0) || (frame.Latitude != 0))
                    {
                        // フレーム座標取得
                        loc = MemoryCardUtil.ConvStringCoordJ2W(frame.PosWest, (double)frame.Longitude / 100, frame.PosSouth, (double)frame.Latitude / 100);
                        double cirLati = KmlUtil.ConvS2D(loc.Latitude, 6);
                        double cirLont = KmlUtil.ConvS2D(loc.Longitude, 6);
                        webMapControl.AddPolyPoint(cirLati, cirLont);
                    }
                }
            }
            webMapControl.DrawPolyline();
        }


        /// <summary>
        /// 動画一覧の情報を更新する
        /// </summary>
        /// <param name="tripList"></param>
        private void UpdateRecList(List<TripData> tripList)
        {
            // One row is added per trip, labelled with its first chapter's start time. Rows are
            // appended in TripList order, and Chapter_CreatedRecThumbnail relies on that order to
            // find a row by trip index.
            this.tblRec.Rows.Clear();
            if (tripList != null)
            {
                foreach (TripData trip in tripList)
                {
                    // First throws when a trip has no chapters; that exception reaches ReadFile's
                    // catch.
                    ChapterData chapter = trip.ChapterDataList.First();

                    //ドライブ名         
                    DateTime dt = chapter.StartTime;
                    DataRow row = this.tblRec.NewRow();
                    row[this.colRecDateString] = dt.ToString(TAB_DATE_FORMAT);
                    this.tblRec.Rows.Add(row);
                    // The first chapter carries the trip's thumbnail. If its file already exists,
                    // the handler is called directly so the image does not wait for the event.
                    chapter.CreatedThumbnail += new ChapterData.CreatedThumbnailHandler(this.Chapter_CreatedRecThumbnail);
                    if (!string.IsNullOrEmpty(chapter.GetPathThumbnail(false)))
                    {
                        this.Chapter_CreatedRecThumbnail(chapter, new EventArgs());
                    }

                }
            }
        }

        /// <summary>
        /// トリップ情報を更新する
        /// </summary>
        /// <param name="trip"></param>
        /// <param name="selectIndex"></param>
        private void UpdateChapterList(TripData trip, int selectIndex)
        {
            // The chapter table is not cleared here, so callers clear it first. Each row stores
            // its ChapterData, which SetThumbnail uses as the key.
            if (trip != null)
            {
                foreach (ChapterData chapter in trip.ChapterDataList)
                {
                    DateTime dt = chapter.StartTime;
                    DataRow row = this.tblChapter.NewRow();
                    row[this.colChapterDateString] = dt.ToString(TAB_DATE_FORMAT);
                    row[this.colChapterChapterData] = chapter;
                    this.tblChapter.Rows.Add(row);
                    chapter.CreatedThumbnail += new ChapterData.CreatedThumbnailHandler(this.Chapter_CreatedChapterThumbnail);
                    if (!string.IsNullOrEmpty(chapter.GetPathThumbnail(false)))
                    {
                        this.Chapter_CreatedChapterThumbnail(chapter, new EventArgs());
                    }
                }

                // selectIndex must be a valid row of dgvChapter; the row is selected only when it
                // is not already, which avoids needless CurrentCell changes.
                if (!this.dgvChapter.Rows[selectIndex].Selected)
                {
                    this.dgvChapter.CurrentCell = this.dgvChapter.Rows[selectIndex].Cells[0];
                    this.dgvChapter.Rows[selectIndex].Selected = true;
                    this.dgvChapter.Invalidate();
                }
            }
        }

        /// <summary>
        /// 運転情報の情報を更新する
        /// </summary>
        /// <param name="mpiList"></param>
        private void UpdateEventList(List<MoveProtectInfo> mpiList)
        {
            // マップからイベントマーカーを削除
            webMapControl.RemoveMarker(MarkerType.E);

            // Event markers are removed first so the map matches the rebuilt table.
            this.tblEvent.Rows.Clear();
            if (mpiList != null)
            {
                foreach (MoveProtectInfo mpi in mpiList)
                {
                    // 防犯検知と動画が存在しないファイルは表示しない
                    if (mpi.Detect != MoveProtectInfo.DetectStatus.SURV && this.cardData.GetEventChapterData(mpi) != null)
                    {
                        // Surveillance detections and records with no matching chapter are left
                        // out, so table row numbers can differ from positions in mpiList.
                        DataRow row = this.tblEvent.NewRow();
                        row[this.colEventDateString] = mpi.DateTime.ToString(TAB_DATE_FORMAT);
                        row[this.colEventMoveProtectInfo] = mpi;
                        this.tblEvent.Rows.Add(row);
                        // Removing the handler before adding it keeps a single subscription no
                        // matter how many rows or rebuilds occur.
                        this.cardData.CreatedProtectThumbnail -= new CardData.CreatedProtectThumbnailHandler(this.cardData_CreatedProtectThumbnail);
                        this.cardData.CreatedProtectThumbnail += new CardData.CreatedProtectThumbnailHandler(this.cardData_CreatedProtectThumbnail);
                        if (!string.IsNullOrEmpty(mpi.PathThumbnail))
                        {
                            this.cardData_CreatedProtectThumbnail(mpi, new EventArgs());
                        }
                    }
                }
            }
            // マップにイベントの座標をセット
            CreateMapEventPoint();
        }

        /// <summary>
        /// 防犯情報の情報を更新する
        /// </summary>
        /// <param name="mpiList"></param>
        private void UpdateSurveillanceList(List<MoveProtectInfo> mpiList)
        {
            // マップから防犯マーカーを削除
            this.webMapControl.RemoveMarker(MarkerType.S);

            // This mirrors UpdateEventList but keeps only surveillance detections; a null list
            // just clears the table and its markers.
            this.tblSurveillance.Rows.Clear();
            if (mpiList != null)
            {
                foreach (MoveProtectInfo mpi in mpiList)
                {
                    // 防犯検知以外と動画が存在しないファイルは表示しない
                    if (mpi.Detect == MoveProtectInfo.DetectStatus.SURV && this.cardData.GetEventChapterData(mpi) != null)
                    {
                        DataRow row = this.tblSurveillance.NewRow();
                        row[this.colSurveillanceDateString] = mpi.DateTime.ToString(TAB_DATE_FORMAT);
                        row[this.colSurveillanceMoveProtectInfo] = mpi;
                        this.tblSurveillance.Rows.Add(row);
                        // Unsubscribe then subscribe keeps exactly one handler on the card data.
                        this.cardData.CreatedSurveillanceThumbnail -= new CardData.CreatedSurveillanceThumbnailHandler(this.cardData_CreatedSurveillanceThumbnail);
                        this.cardData.CreatedSurveillanceThumbnail += new CardData.CreatedSurveillanceThumbnailHandler(this.cardData_CreatedSurveillanceThumbnail);
                        if (!string.IsNullOrEmpty(mpi.PathThumbnail))
                        {
                            this.cardData_CreatedSurveillanceThumbnail(mpi, new EventArgs());
                        }
                    }
                }
            }
            // マップに防犯の座標をセット
            CreateMapSurveillancePoint();
        }

        /// <summary>
        /// マップにカード挿入時分の位置情報を立てる
        /// </summary>
        private void CreateMapChapterPoint()
        {
            // 撮影日時
            DateTime? chpDt = null;

            // 座標（緯度経度）
            double cirLati = 0;
            // cirLati and cirLont are reset for each chapter; only the center values carry across
            // iterations.
            double cirLont = 0;

            // センタリングに使う最初の座標
            double centerLati = 0;
            // The first non-zero chapter position becomes the map center; zero means none found
            // yet.
            double centerLont = 0;

            // Each chapter becomes a marker whose id is TABID_CHAPTER, the trip index, an
            // underscore and the chapter index. Example: trip 1, chapter 2 gives TABID_CHAPTER +
            // "1_2", the same id ChangeRecSelectRow activates.
            for (int i = 0; i < cardData.TripList.Count; i++)
            {
                TripData trip = cardData.TripList[i];
                for (int j = 0; j < trip.ChapterDataList.Count; j++)
                {
                    ChapterData chp = trip.ChapterDataList[j];

                    // チャプターの座標および時刻取得
                    int lng;
                    int lat;
                    ushort posWest = 0;
                    ushort posSouth = 0;

                    VrecMoveManagerInfo mmInfo = chp.VrecMoveManagerInfo;
                    // Without move-manager info, the chapter's picture is loaded and its frame 0
                    // supplies both time and position.
                    if (mmInfo == null)
                    {
                        PictureData cardPic = chp.GetPictureData(true);
                        VideoFrame cardFrame = cardPic.Video.GetCameraFrames(0, 0, false);
                        chpDt = cardPic.StartTime;
                        posWest = cardFrame.PosWest;
                        lat = cardFrame.Latitude;
                        posSouth = cardFrame.PosSouth;
                        lng = cardFrame.Longitude;
                    }
                    else
                    {
                        chpDt = mmInfo.DateTime;
                        posWest = mmInfo.PosWest;
                        lat = mmInfo.Latitude;
                        posSouth = mmInfo.PosSouth;
                        lng = mmInfo.Longitude;
                    }

                    // 地図上に反映
                    Location loc = MemoryCardUtil.ConvStringCoordJ2W(posWest, (double)lng / 100, posSouth, (double)lat / 100);
                    cirLati = KmlUtil.ConvS2D(loc.Latitude, 6);
                    cirLont = KmlUtil.ConvS2D(loc.Longitude, 6);
                    // Chapters whose converted position is zero get no marker.
                    if ((cirLati != 0) || (cirLont != 0))
                    {
                        string info = chpDt.Value.ToString("yyyy.MM.dd HH:mm:ss");
                        string id = string.Format("{0}{1}_{2}", TABID_CHAPTER, i, j);
                        webMapControl.AddMarker(id, cirLati, cirLont, info, MarkerType.C, i, j);

                        if ((centerLati == 0) && (centerLont == 0))
                        {
                            centerLati = cirLati;
                            centerLont = cirLont;
                        }
                    }
                }
            }
            // Markers are added first and drawn in one call.
            webMapControl.DrawMarker();
            // Centering and zoom happen only if UpdateGraphs has not already done the initial
            // zoom, and only when a non-zero position was found.
            if (!this.isMapZoomAndCenter)
            {
                if ((centerLati != 0) || (centerLont != 0))
                {
                    webMapControl.SetCenter(decimal.Parse(centerLati.ToString()), decimal.Parse(centerLont.ToString()));
                    webMapControl.SetZoom(Properties.Settings.Default.iniMapZoom);
                    isMapZoomAndCenter = true;
                }
            }
        }

        /// <summary>
        ///  マップに運転情報の位置情報を立てる
        /// </summary>
        private void CreateMapEventPoint()
        {
            // Markers are built from the grid rows rather than the source list, so marker id
            // TABID_EVENT + i and index i match the row numbers ChangeEventSelectRow uses.
            for (int i = 0; i < this.dgvEvent.Rows.Count; i++)
            {
                // Each row's MoveProtectInfo is read through the bound DataRowView from the hidden
                // column set in UpdateEventList.
                MoveProtectInfo mpi = (MoveProtectInfo)((DataRowView)this.dgvEvent.Rows[i].DataBoundItem).Row[this.colEventMoveProtectInfo];
                Location loc = MemoryCardUtil.ConvStringCoordJ2W(mpi.PosWest, (double)mpi.Longitude / 100, mpi.PosSouth, (double)mpi.Latitude / 100);
                double cirLati = KmlUtil.ConvS2D(loc.Latitude, 6);
                double cirLont = KmlUtil.ConvS2D(loc.Longitude, 6);
                if ((cirLati != 0) || (cirLont != 0))
                {
                    string info = mpi.DateTime.ToString("yyyy.MM.dd HH:mm:ss");
                    string id = string.Format("{0}{1}", TABID_EVENT, i);
                    webMapControl.AddMarker(id, cirLati, cirLont, info, MarkerType.E, i);
                }
            }
            webMapControl.DrawMarker();
        }

       
        #endregion

        #region 読み込み

        /// <summary>
        /// ファイルを読み込む
        /// </summary>
        /// <param name="path">MOVEフォルダまたは動画ファイルのパス</param>
        /// <returns>読み込めたかどうか</returns>
        private bool ReadFile(string path)
        {
            // Same save-and-restore of isLoading as OpenFile, so nested calls keep the caller's
            // flag.
            bool oldIsLoading = this.isLoading;
            this.isLoading = true;
            try
            {
                // A card with no trips is turned into an exception so it takes the same log, close
                // and warn path as any other read failure.
                this.cardData = new CardData(path);
                if (this.cardData.TripList.Count == 0)
                {
                    throw new FileNotFoundException("ファイルが見つかりません。", path);
                }

                // 取付方法から表示モードを決める(DEVICETYPEとDispModeの番号は位置でしか一致しないため明示的に変換する)
                this.dispMode = (this.cardData.DeviceType == CommonConst.DEVICETYPE_SEPARATE) ? CommonConst.DispMode.Separate : CommonConst.DispMode.AllInOne;
                this.UpdateDispMode();

                this.UpdateRecList(this.cardData.TripList);
                this.UpdateEventList(this.cardData.MoveProtectInfoList);
                // 防犯の一覧と地図のマーカーは防犯タブを表示する分割モードだけ
                this.UpdateSurveillanceList((this.dispMode == CommonConst.DispMode.Separate) ? this.cardData.MoveProtectInfoList : null);
                this.CreateMapChapterPoint();
                // Thumbnail creation starts only after every table is filled and every handler is
                // subscribed, so no completion event finds a missing row.
                this.cardData.StartCreateThumbnail();

                // The result of opening trip 0, chapter 0 is returned. A false result here passes
                // through without the warning; only exceptions reach the catch.
                return this.ChangeRecSelectRow(0, 0);
            }
            catch (Exception ex)
            {
                // Failures are logged as a warning with the method name and message, and also at
                // debug level with the exception.
                Loggers loggers = new Loggers();
                loggers.Warn(string.Format("{0} 警告内容:{1}", Loggers.GetMethodName(), ex.Message));
                loggers.Debug(ex);

                // CloseFile resets the partly built state before the user is warned.
                this.CloseFile();
                MessageBox.Show("ファイルを読み込めません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            finally
            {
                this.isLoading = oldIsLoading;
            }
        }

        /// <summary>
        /// 開いているファイルを閉じて初期画面に戻す
        /// </summary>
        private void CloseFile()
        {
            bool oldIsLoading = this.isLoading;
            this.isLoading = true;
            try
            {
                // The player is closed first so nothing keeps drawing from data that is about to
                // be disposed.
                this.playMoviePanel.Close();

                this.tblRec.Rows.Clear();
                this.tblChapter.Rows.Clear();
                this.tblEvent.Rows.Clear();
                this.tblSurveillance.Rows.Clear();

                // 地図のマーカーと線を消す
                this.webMapControl.RemoveMarker(MarkerType.C);
                this.webMapControl.RemoveMarker(MarkerType.E);
                this.webMapControl.RemoveMarker(MarkerType.S);
                // After removing all three marker types, the map is redrawn so the removals show.
                this.webMapControl.DrawMarker();
                this.webMapControl.DrawPolyline();

                // CardData is disposed and set to null; late thumbnail callbacks check for null
                // and do nothing.
                if (this.cardData != null)
                {
                    this.cardData.Dispose();
                    this.cardData = null;
                }

                // Card-only actions are disabled again until the next card open.
                this.tsmiBackupBackup.Enabled = false;
                this.tsmiFileSave.Enabled = false;
                this.btnFileSave.Enabled = false;

                // Init mode is set before the refresh calls. With the player closed, UpdateGraphs
                // takes its cleared path when CurrentPictureData is null.
                this.dispMode = CommonConst.DispMode.Init;
                this.UpdateGraphs(false);
                this.UpdateDispMode();
                this.UpdateTopButtons();
                this.UpdateFormTitle();
                this.UpdateDateTimeLabel();
            }
            finally
            {
                this.isLoading = oldIsLoading;
            }
        }

        #endregion

        #region 選択

        /// <summary>
        /// トリップを選択して再生する
        /// </summary>
        /// <param name="tripIndex">トリップの番号</param>
        /// <param name="chapterIndex">再生を始めるチャプターの番号</param>
        /// <returns>読み込めたかどうか</returns>
        private bool ChangeRecSelectRow(int tripIndex, int chapterIndex)
        {
            // Invalid indexes or no card data return false before the player is touched.
            if (this.cardData == null || tripIndex < 0 || tripIndex >= this.cardData.TripList.Count)
            {
                return false;
            }
            TripData trip = this.cardData.TripList[tripIndex];
            if (chapterIndex < 0 || chapterIndex >= trip.ChapterDataList.Count)
            {
                return false;
            }

            bool oldIsLoading = this.isLoading;
            this.isLoading = true;
            try
            {
                this.playMoviePanel.Close();
                // Movie play opens the trip's chapter list at the requested chapter from offset 0.
                this.playMoviePanel.Open(CommonConst.PlayType.Movie, trip.ChapterDataList, chapterIndex, 0);
                // IsFilter false after Open means the movie could not be loaded, and the method
                // reports failure without touching lists or map.
                if (!this.playMoviePanel.IsFilter)
                {
                    // 動画ファイルが読み込めない(PlayMoveNotFound で閉じられている)
                    return false;
                }

                // チャプター一覧の選択処理がトリップの行を参照するため先に選択する
                this.SelectGridRow(this.dgvRec, tripIndex);
                // UpdateChapterList appends rows, so the table is cleared first.
                this.tblChapter.Rows.Clear();
                this.UpdateChapterList(trip, chapterIndex);
                this.DrawPolyline(trip);
                this.lineChart.SetContents(trip.ChapterDataList);
                this.circleChart.SetContents(trip.ChapterDataList);

                // This id uses the same trip_chapter form that CreateMapChapterPoint gave the
                // chapter's marker.
                this.webMapControl.ChangeActiveMarker(string.Format("{0}{1}_{2}", TABID_CHAPTER, tripIndex, chapterIndex));

                // Play comes after lists, charts and map are set, so the first update sees
                // consistent data.
                this.playMoviePanel.Play();
                this.UpdateFormTitle();
                return true;
            }
            finally
            {
                this.isLoading = oldIsLoading;
            }
        }

        /// <summary>
        /// イベントを選択して再生する
        /// </summary>
        /// <param name="index">イベント一覧の行番号</param>
        /// <returns>読み込めたかどうか</returns>
        private bool ChangeEventSelectRow(int index)
        {
            if (index < 0 || index >= this.dgvEvent.Rows.Count)
            {
                return false;
            }
            // The MoveProtectInfo comes from the bound grid row, so index is a grid row number and
            // not a position in the card's full list.
            MoveProtectInfo mpi = (MoveProtectInfo)((DataRowView)this.dgvEvent.Rows[index].DataBoundItem).Row[this.colEventMoveProtectInfo];
            List<ChapterData> chapterDataList;
            int tripIndex, startChapterIndex, startTime;
            this.cardData.GetEventChapter(mpi, out chapterDataList, out tripIndex, out startChapterIndex, out startTime);

            // An event clip spans the front and back event spans together, and that total bounds
            // the polyline drawn for it.
            return this.ChangeProtectSelectRow(CommonConst.PlayType.Event, chapterDataList, tripIndex, startChapterIndex, startTime,
                CommonConst.EVENT_TIME_SPAN_FRONT + CommonConst.EVENT_TIME_SPAN_BACK, this.dgvEvent, index, TABID_EVENT);
        }

        /// <summary>
        /// 防犯記録を選択して再生する
        /// </summary>
        /// <param name="index">防犯一覧の行番号</param>
        /// <returns>読み込めたかどうか</returns>
        private bool ChangeSurveillanceSelectRow(int index)
        {
            if (index < 0 || index >= this.dgvSurveillance.Rows.Count)
            {
                return false;
            }
            // Same lookup as for events, but through the surveillance grid and its hidden column.
            MoveProtectInfo mpi = (MoveProtectInfo)((DataRowView)this.dgvSurveillance.Rows[index].DataBoundItem).Row[this.colSurveillanceMoveProtectInfo];
            List<ChapterData> chapterDataList;
            int tripIndex, startChapterIndex, startTime;
            this.cardData.GetSurveillanceChapter(mpi, out chapterDataList, out tripIndex, out startChapterIndex, out startTime);

            // A surveillance clip uses only the back span as its polyline length.
            return this.ChangeProtectSelectRow(CommonConst.PlayType.Surveillance, chapterDataList, tripIndex, startChapterIndex, startTime,
                CommonConst.SURV_TIME_SPAN_BACK, this.dgvSurveillance, index, TABID_SURVEILLANCE);
        }

        /// <summary>
        /// イベント・防犯記録のクリップを読み込んで再生する
        /// </summary>
        private bool ChangeProtectSelectRow(CommonConst.PlayType playType, List<ChapterData> chapterDataList, int tripIndex, int startChapterIndex, int startTime,
            int timeSpan, SportsDriveRecorder.Controls.DataGridView dgv, int index, string tabId)
        {
            // An empty or null clip returns false before the current playback is closed.
            if (chapterDataList == null || chapterDataList.Count == 0)
            {
                return false;
            }

            bool oldIsLoading = this.isLoading;
            this.isLoading = true;
            try
            {
                this.playMoviePanel.Close();
                // The clip opens at the chapter and time offset chosen by CardData for the record.
                this.playMoviePanel.Open(playType, chapterDataList, startChapterIndex, startTime);
                if (!this.playMoviePanel.IsFilter)
                {
                    // 動画ファイルが読み込めない(PlayMoveNotFound で閉じられている)
                    return false;
                }

                // チャプター一覧はクリップのトリップにする
                this.tblChapter.Rows.Clear();
                // The chapter list shows the whole trip containing the clip, with the clip's
                // starting chapter selected.
                this.UpdateChapterList(this.cardData.TripList[tripIndex], startChapterIndex);
                // The route covers the clip only, from the player's MinValue to MinValue plus
                // timeSpan.
                this.DrawPolylineEvent(chapterDataList, this.playMoviePanel.MinValue, this.playMoviePanel.MinValue + timeSpan);
                this.lineChart.SetContents(chapterDataList);
                this.circleChart.SetContents(chapterDataList);

                this.SelectGridRow(dgv, index);
                // tabId + index gives the same id that CreateMapEventPoint or
                // CreateMapSurveillancePoint gave the row's marker.
                this.webMapControl.ChangeActiveMarker(tabId + index);

                this.playMoviePanel.Play();
                this.UpdateFormTitle();
                return true;
            }
            finally
            {
                this.isLoading = oldIsLoading;
            }
        }

        /// <summary>
        /// 一覧の行を選択し、他の一覧の選択を外す(選択の残った行も選び直せるように)
        /// </summary>
        private void SelectGridRow(SportsDriveRecorder.Controls.DataGridView dgv, int index)
        {
            // Selections in the other two grids are cleared, so a row left selected there can be
            // chosen again later.
            foreach (SportsDriveRecorder.Controls.DataGridView other in new[] { this.dgvRec, this.dgvEvent, this.dgvSurveillance })
            {
                if (other != dgv)
                {
                    other.ClearSelection();
                }
            }
            // The row is selected only when it is not already, which avoids resetting CurrentCell
            // and raising selection events again.
            if (!dgv.Rows[index].Selected)
            {
                dgv.CurrentCell = dgv.Rows[index].Cells[0];
                dgv.Rows[index].Selected = true;
                dgv.Invalidate();
            }
        }

        /// <summary>
        /// タブの選択を再生中の動画に通知する
        /// </summary>
        /// <param name="tabId">タブID</param>
        /// <param name="index">選択された行</param>
        private void notifyTabInfo(string tabId, int index)
        {
            // Only the chapter tab acts, and only for an index within the current chapter list;
            // other tabs and out-of-range rows are ignored.
            if (tabId == TABID_CHAPTER && index < this.playMoviePanel.ChapterDataList.Count)
            {
                // チャプターの先頭へ移動する
                int sumFrameTimeSpan = 0;
                // The start position is the sum of every earlier chapter's GetFrameTimeSpan,
                // loading each picture if needed. Example: two earlier chapters of 1800 each give
                // 3600.
                for (int i = 0; i < index; i++)
                {
                    sumFrameTimeSpan += this.playMoviePanel.ChapterDataList[i].GetPictureData(true).GetFrameTimeSpan;
                }
                this.playMoviePanel.Value = sumFrameTimeSpan;
            }
        }

        /// <summary>
        /// Gメーターの目盛に合うボタン画像を取得する
        /// </summary>
        /// <param name="maxG">目盛(0.5～3.0、0.5刻み)</param>
        /// <param name="image">ボタン画像</param>
        /// <param name="pushedImage">押下時のボタン画像</param>
        private void GetMaxGImage(double maxG, out Image image, out Image pushedImage)
        {
            // The resource name comes from maxG times ten as two digits: 0.5 gives
            // "button_maxg_05" and 2.5 gives "button_maxg_25", with "_push" added for the pressed
            // image.
            string name = string.Format("button_maxg_{0:00}", maxG * 10);
            image = (Image)Properties.Resources.ResourceManager.GetObject(name);
            pushedImage = (Image)Properties.Resources.ResourceManager.GetObject(name + "_push");
            // Only a missing normal image throws; a missing pressed image is returned as null.
            if (image == null)
            {
                throw new ArgumentOutOfRangeException("maxG", maxG, "未対応のG値です。");
            }
        }

        /// <summary>
        ///  マップに防犯情報の位置情報を立てる
        /// </summary>
        private void CreateMapSurveillancePoint()
        {
            // As with events, markers follow the grid rows, so id TABID_SURVEILLANCE + i matches
            // the row number used when selecting.
            for (int i = 0; i < this.dgvSurveillance.Rows.Count; i++)
            {
                MoveProtectInfo mpi = (MoveProtectInfo)((DataRowView)this.dgvSurveillance.Rows[i].DataBoundItem).Row[this.colSurveillanceMoveProtectInfo];
                Location loc = MemoryCardUtil.ConvStringCoordJ2W(mpi.PosWest, (double)mpi.Longitude / 100, mpi.PosSouth, (double)mpi.Latitude / 100);
                double cirLati = KmlUtil.ConvS2D(loc.Latitude, 6);
                double cirLont = KmlUtil.ConvS2D(loc.Longitude, 6);
                if ((cirLati != 0) || (cirLont != 0))
                {
                    string info = mpi.DateTime.ToString("yyyy.MM.dd HH:mm:ss");
                    webMapControl.AddMarker(TABID_SURVEILLANCE + i, cirLati, cirLont, info, MarkerType.S, i);
                }
            }
            webMapControl.DrawMarker();
        }

        #endregion

        #region サムネイル

        /// <summary>
        /// トリップのサムネイル作成後
        /// </summary>
        private void Chapter_CreatedRecThumbnail(ChapterData sender, EventArgs e)
        {
            // Called from other threads, the handler queues itself on the UI thread with
            // BeginInvoke and returns; the queued call then runs the body below.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ChapterData.CreatedThumbnailHandler(this.Chapter_CreatedRecThumbnail), sender, e);
                return;
            }
            // After CloseFile, cardData is null and a late callback does nothing.
            if (this.cardData != null)
            {
                // 一覧の行はトリップの順
                int index = this.cardData.TripList.IndexOf(sender.Parent);
                this.SetThumbnail(this.tblRec, null, index, this.colRecThumb, sender.GetPathThumbnail(false));
            }
        }

        /// <summary>
        /// チャプターのサムネイル作成後
        /// </summary>
        private void Chapter_CreatedChapterThumbnail(ChapterData sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ChapterData.CreatedThumbnailHandler(this.Chapter_CreatedChapterThumbnail), sender, e);
                return;
            }
            // Chapter rows are matched by the ChapterData stored in their hidden column.
            this.SetThumbnail(this.tblChapter, this.colChapterChapterData, sender, this.colChapterThumb, sender.GetPathThumbnail(false));
        }

        /// <summary>
        /// イベントのサムネイル作成後
        /// </summary>
        private void cardData_CreatedProtectThumbnail(MoveProtectInfo sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new CardData.CreatedProtectThumbnailHandler(this.cardData_CreatedProtectThumbnail), sender, e);
                return;
            }
            // Event rows are matched by the MoveProtectInfo stored in the row.
            this.SetThumbnail(this.tblEvent, this.colEventMoveProtectInfo, sender, this.colEventThumb, sender.PathThumbnail);
        }

        /// <summary>
        /// 防犯記録のサムネイル作成後
        /// </summary>
        private void cardData_CreatedSurveillanceThumbnail(MoveProtectInfo sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new CardData.CreatedSurveillanceThumbnailHandler(this.cardData_CreatedSurveillanceThumbnail), sender, e);
                return;
            }
            // Surveillance rows are matched the same way in their own table.
            this.SetThumbnail(this.tblSurveillance, this.colSurveillanceMoveProtectInfo, sender, this.colSurveillanceThumb, sender.PathThumbnail);
        }

        /// <summary>
        /// 一覧の行にサムネイルを設定する(keyColumn が null の時は key を行番号とする)
        /// </summary>
        private void SetThumbnail(DataTable table, DataColumn keyColumn, object key, DataColumn thumbColumn, string path)
        {
            // Every matching row is checked, not just the first.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // With no key column, the boxed int key is compared to the row number with Equals;
                // otherwise == on object compares the stored reference, so only the same instance
                // matches.
                if ((keyColumn == null) ? key.Equals(i) : table.Rows[i][keyColumn] == key)
                {
                    // An image is set only when a path is given and the cell is still empty, so
                    // the first image stays and repeated callbacks do not load the file again.
                    if (!string.IsNullOrEmpty(path) && table.Rows[i][thumbColumn] == DBNull.Value)
                    {
                        table.Rows[i][thumbColumn] = FileUtil.CreateImage(path);
                    }
                }
            }
        }

        #endregion

        #endregion
        #endregion
    }
}
