/*
 * Drives the main window through its private members, read and invoked via Priv, against cards
 * built by CardBuilder.MakeCard. Each test shows the form and pumps messages with
 * Application.DoEvents so load-time handlers run. It then opens a card through ReadFile on its
 * MOVE folder and checks the four DataTables, the display mode and the player after selecting
 * rows, map markers or tabs. Tests that open a card end with CloseFile before closing the form.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Controls;
using WebMapControl;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Returns the row count of the form's DataTable member named by table.
        /// </summary>
        private static int Rows(frmMain form, string table)
        {
            return Priv.Get<DataTable>(form, table).Rows.Count;
        }

        [Fact]
        public void StartsInInitialMode()
        {
            using (var form = new frmMain())
            {
                form.Show();
                // DoEvents lets the messages queued by Show run before the form's state is
                // checked.
                Application.DoEvents();

                Assert.Equal(new Size(950, 730), form.Size);
                Assert.Equal(CommonConst.APP_TITLE, form.Text);
                Assert.Equal(CommonConst.DispMode.Init, Priv.Get<CommonConst.DispMode>(form, "dispMode"));
                Assert.False(Priv.Get<Panel>(form, "pnlCenter").Visible);
                Assert.False(Priv.Get<Panel>(form, "pnlRight").Visible);
                form.Close();
            }
        }

        [Fact]
        public void OpensACardSelectsAndCloses()
        {
            DateTime t0 = new DateTime(2026, 5, 1, 10, 0, 0);
            // The chapters at t0 and t0+10s form one trip and the one ten minutes later forms
            // another. The two records yield one event row and one surveillance row. The last
            // argument, 1, leads to Separate mode, while AnAllInOneCardHasNoSurveillance passes 0
            // and gets AllInOne.
            string root = CardBuilder.MakeCard(new[] { t0, t0.AddSeconds(10), t0.AddMinutes(10) }, 10, 1000, 1,
                CardBuilder.Record(t0.AddSeconds(15), 1), CardBuilder.Record(t0.AddMinutes(10).AddSeconds(2), 3));
            using (var form = new frmMain())
            {
                form.Show();
                Application.DoEvents();
                var player = Priv.Get<PlayMoviePanel>(form, "playMoviePanel");

                // カードを開く(ジョブ3): 4つの一覧、表示モード、最初のトリップの再生
                Assert.True((bool)Priv.Call(form, "ReadFile", Path.Combine(root, "MOVE")));
                // The tables hold, in order, the trips, the first trip's chapters, the events and
                // the surveillance records.
                Assert.Equal(new[] { 2, 2, 1, 1 }, new[] { Rows(form, "tblRec"), Rows(form, "tblChapter"), Rows(form, "tblEvent"), Rows(form, "tblSurveillance") });
                Assert.Equal(CommonConst.DispMode.Separate, Priv.Get<CommonConst.DispMode>(form, "dispMode"));
                Assert.Equal(CommonConst.PlayType.Movie, player.PlayType);
                Assert.Equal(CommonConst.PlayStatus.Play, player.PlayStatus);

                // イベントの行(ジョブ7): クリップは 15s - 12s = 3s から
                Assert.True((bool)Priv.Call(form, "ChangeEventSelectRow", 0));
                Assert.Equal(CommonConst.PlayType.Event, player.PlayType);
                Assert.Equal(3000, player.MinValue);
                // The clip start of 3000 ms lies in the first 10 s chapter, so the player begins
                // at chapter index 0.
                Assert.Equal(0, player.CurrentIndex);

                // 地図のチャプターマーカー(ジョブ7): 2つ目のトリップを選ぶ
                Priv.Call(form, "webMapControl_MarkerClick", null, new MapEventArgs { Marker = MarkerType.CHAPTER, TripIndex = 1, ChapterIndex = 0 });
                Assert.Equal(CommonConst.PlayType.Movie, player.PlayType);
                Assert.True(Priv.Get<SportsDriveRecorder.Controls.DataGridView>(form, "dgvRec").Rows[1].Selected);
                Assert.Equal(1, Rows(form, "tblChapter"));

                // 閉じる: 初期モードに戻る
                Priv.Call(form, "CloseFile");
                Assert.Equal(CommonConst.DispMode.Init, Priv.Get<CommonConst.DispMode>(form, "dispMode"));
                // The two counts are summed, so a row left in either table fails the check.
                Assert.Equal(0, Rows(form, "tblRec") + Rows(form, "tblEvent"));
                Assert.Null(Priv.Get<object>(form, "cardData"));
                Assert.False(Priv.Get<Panel>(form, "pnlCenter").Visible);
                form.Close();
            }
        }

        [Fact]
        public void MaxGButtonCyclesTheScale()
        {
            using (var form = new frmMain())
            {
                form.Show();
                var chart = Priv.Get<CircleChart>(form, "circleChart");
                // Starting from 2.5, one click steps to 3.0 and the next wraps around to 0.5.
                chart.MaxG = 2.5;
                Priv.Call(form, "btnMaxG_Click", null, EventArgs.Empty);
                Assert.Equal(3.0, chart.MaxG);
                Priv.Call(form, "btnMaxG_Click", null, EventArgs.Empty);
                Assert.Equal(0.5, chart.MaxG);
                // A value that is not one of the scale steps, here 1.2, makes GetMaxGImage throw
                // ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => Priv.Call(form, "GetMaxGImage", 1.2, null, null));
                form.Close();
            }
        }

        [Fact]
        public void ShowingATabLeavesThePlayerAlone()
        {
            DateTime t0 = new DateTime(2026, 5, 1, 10, 0, 0);
            string root = CardBuilder.MakeCard(new[] { t0, t0.AddSeconds(10) }, 10, 1000, 1,
                CardBuilder.Record(t0.AddSeconds(15), 1), CardBuilder.Record(t0.AddSeconds(17), 3));
            using (var form = new frmMain())
            {
                form.Show();
                Application.DoEvents();
                var player = Priv.Get<PlayMoviePanel>(form, "playMoviePanel");
                var tabs = Priv.Get<System.Windows.Forms.TabControl>(form, "tabControl");
                Assert.True((bool)Priv.Call(form, "ReadFile", Path.Combine(root, "MOVE")));
                // Pausing and moving to 7000 ms makes any reload or seek caused by the tabs show
                // up in PlayType or Value.
                player.Pause();
                player.Value = 7000;

                // 初めて表示する一覧が先頭行を選んでも、読み込みも移動もしない
                foreach (string tab in new[] { "tabChapter", "tabEvent", "tabSurveillance" })
                {
                    // DoEvents lets the newly shown grid run its binding and selection events
                    // before the player is checked.
                    tabs.SelectedTab = Priv.Get<TabPage>(form, tab);
                    Application.DoEvents();
                    Assert.Equal(CommonConst.PlayType.Movie, player.PlayType);
                    Assert.Equal(7000, player.Value);
                }
                // The event grid's first-row selection does not stay; it ends with no selected
                // rows.
                Assert.Empty(Priv.Get<SportsDriveRecorder.Controls.DataGridView>(form, "dgvEvent").SelectedRows);
                Priv.Call(form, "CloseFile");
                form.Close();
            }
        }

        [Fact]
        public void ARowLeftHighlightedCanBeChosenAgain()
        {
            DateTime t0 = new DateTime(2026, 5, 1, 10, 0, 0);
            string root = CardBuilder.MakeCard(new[] { t0 }, 10, 1000, 1, CardBuilder.Record(t0.AddSeconds(5), 2));
            using (var form = new frmMain())
            {
                form.Show();
                Application.DoEvents();
                var player = Priv.Get<PlayMoviePanel>(form, "playMoviePanel");
                var dgvRec = Priv.Get<SportsDriveRecorder.Controls.DataGridView>(form, "dgvRec");
                Assert.True((bool)Priv.Call(form, "ReadFile", Path.Combine(root, "MOVE")));
                Assert.True((bool)Priv.Call(form, "ChangeEventSelectRow", 0));
                // Opening the event clip removes the highlight from the trip row.
                Assert.False(dgvRec.Rows[0].Selected);

                // 利用者がトリップの行を選ぶ
                dgvRec.Rows[0].Selected = true;
                Assert.Equal(CommonConst.PlayType.Movie, player.PlayType);
                Assert.Empty(Priv.Get<SportsDriveRecorder.Controls.DataGridView>(form, "dgvEvent").SelectedRows);
                Priv.Call(form, "CloseFile");
                form.Close();
            }
        }

        [Fact]
        public void AnAllInOneCardHasNoSurveillance()
        {
            DateTime t0 = new DateTime(2026, 5, 1, 10, 0, 0);
            // The last argument is 0 here, so the form uses AllInOne mode and builds no
            // surveillance rows or markers from the same two record kinds.
            string root = CardBuilder.MakeCard(new[] { t0 }, 10, 1000, 0,
                CardBuilder.Record(t0.AddSeconds(3), 1), CardBuilder.Record(t0.AddSeconds(5), 3));
            using (var form = new frmMain())
            {
                form.Show();
                Assert.True((bool)Priv.Call(form, "ReadFile", Path.Combine(root, "MOVE")));
                Assert.Equal(CommonConst.DispMode.AllInOne, Priv.Get<CommonConst.DispMode>(form, "dispMode"));
                Assert.Equal(new[] { 1, 0 }, new[] { Rows(form, "tblEvent"), Rows(form, "tblSurveillance") });
                // Reads the map's private marker list and inspects each marker's Args by type.
                var markers = Priv.Get<System.Collections.IList>(Priv.Get<WebMapControl.WebMapControl>(form, "webMapControl"), "markers");
                Assert.DoesNotContain(markers.Cast<object>(), m => Priv.Get<MapEventArgs>(m, "Args").Marker == MarkerType.SURVEILLANCE);
                Assert.Contains(markers.Cast<object>(), m => Priv.Get<MapEventArgs>(m, "Args").Marker == MarkerType.EVENT);
                Priv.Call(form, "CloseFile");
                form.Close();
            }
        }
    }
}
