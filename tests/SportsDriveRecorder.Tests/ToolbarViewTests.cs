/*
 * Tests the main form's view toolbar on a card with one recording: the stopwatch dialog, the zoom
 * list and the meter panel buttons. OpenCard shows the form, reads the card and pauses the player,
 * reaching non-public members by name through Priv. Close must run before the form is disposed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SportsDriveRecorder.Controls;
using SportsDriveRecorder.Dialogs;
using SportsDriveRecorder.Properties;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class ToolbarViewTests
    {
        /// <summary>カードを読み込んだ画面(一時停止)</summary>
        private static frmMain OpenCard(out PlayMoviePanel player)
        {
            // Only one chapter is needed here, since none of these tests moves across a chapter
            // boundary.
            string root = CardBuilder.MakeCard(new[] { new DateTime(2026, 5, 1, 10, 0, 0) });
            var form = new frmMain();
            form.Show();
            Application.DoEvents();
            Assert.True((bool)Priv.Call(form, "ReadFile", Path.Combine(root, "MOVE")));
            player = Priv.Get<PlayMoviePanel>(form, "playMoviePanel");
            // Pausing keeps the positions set through Value fixed while the stopwatch reads them.
            player.Pause();
            return form;
        }

        /// <summary>
        /// The file is closed first, then the form, in the same order as WithCard in the file
        /// tests.
        /// </summary>
        private static void Close(frmMain form)
        {
            Priv.Call(form, "CloseFile");
            form.Close();
        }

        [Fact]
        public void StopWatchMeasuresBetweenTwoPositions()
        {
            PlayMoviePanel player;
            using (frmMain form = OpenCard(out player))
            {
                var button = Priv.Get<PictureToggleButton>(form, "btnStopWatch");
                var dialog = Priv.Get<StopWatchDialog>(form, "stopWatchDialog");
                button.PerformClick();
                Assert.True(dialog.Visible);

                // The start is marked at 2000 ms and the position then moves to 5500 ms, so the
                // dialog shows 3500 ms as 0:00:03.50.
                player.Value = 2000;
                Priv.Call(dialog, "btnStart_Click", null, EventArgs.Empty);
                player.Value = 5500;
                Assert.Equal("0:00:03.50", Priv.Get<Label>(dialog, "lblTime").Text);

                button.PerformClick();
                Assert.False(dialog.Visible);
                Close(form);
            }
        }

        [Fact]
        public void ZoomListZoomsAndUnzooms()
        {
            PlayMoviePanel player;
            using (frmMain form = OpenCard(out player))
            {
                var zoom = Priv.Get<PictureToggleButton>(form, "btnZoom");
                var list = Priv.Get<ComboBox>(form, "cmbZoom");
                var cut = Priv.Get<PictureToggleButton>(form, "btnCut");
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
                // handler is called directly after choosing. The list must hide once a choice is
                // made.
                Action<int> choose = index =>
                {
                    zoom.PerformClick();
                    Assert.True(list.Visible);
                    list.SelectedIndex = index;
                    Priv.Call(form, "cmbZoom_SelectionChangeCommitted", list, EventArgs.Empty);
                    Assert.False(list.Visible);
                };

                // Index 2 zooms the player and holds the zoom button down; cutting is disabled
                // while the view is zoomed.
                choose(2);      // x3.0
                Assert.True(player.IsZoom());
                Assert.True(zoom.Checked);
                Assert.False(cut.Enabled);

                // Index 0 returns to no zoom and enables cutting again.
                choose(0);      // x1.0
                Assert.False(player.IsZoom());
                Assert.False(zoom.Checked);
                Assert.True(cut.Enabled);
                Close(form);
            }
        }

        [Fact]
        public void MeterButtonsToggleThePanelsAndTheSettings()
        {
            PlayMoviePanel player;
            using (frmMain form = OpenCard(out player))
            {
                foreach (string name in new[] { "CircleChart", "Speed" })
                {
                    var button = Priv.Get<PictureToggleButton>(form, "btn" + name);
                    var panel = Priv.Get<Panel>(form, "pnl" + name);
                    bool shown = panel.Visible;
                    // Two clicks bring the panel and its setting back to where they started. After
                    // each click the panel's visibility and the setting named "disp" plus the
                    // button name must both match the flipped value.
                    for (int i = 0; i < 2; i++)
                    {
                        button.PerformClick();
                        shown = !shown;
                        Assert.Equal(shown, panel.Visible);
                        Assert.Equal(shown, (bool)Settings.Default["disp" + name]);
                    }
                }
                Close(form);
            }
        }
    }
}
