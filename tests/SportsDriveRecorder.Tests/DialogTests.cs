/*
 * Drives three dialogs in process: MovieTypeSelectDialog's backup list and OK rules, BackupDialog
 * copying a generated card, and StopWatchDialog's timing. Private controls and handlers are
 * reached by name through Priv, and Application.DoEvents pumps the message loop so shown forms
 * handle their events. The backup test installs ControlSynchronizationContext first, so work that
 * completes elsewhere is posted back to the dialog's thread and runs while the test pumps
 * messages.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SportsDriveRecorder.Dialogs;
using SportsDriveRecorder.Types;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// 作業の完了をコントロールのスレッドで受ける同期コンテキスト
        /// (Mono の WindowsFormsSynchronizationContext は最初に作られたスレッドへ渡すので、テストのスレッドが変わると届かない)
        /// </summary>
        private class ControlSynchronizationContext : SynchronizationContext
        {
            /// <summary>
            /// The control whose thread receives every posted callback.
            /// </summary>
            private readonly Control control;

            public ControlSynchronizationContext(Control control)
            {
                this.control = control;
            }

            /// <summary>
            /// BeginInvoke queues the callback on the control's thread, so it only runs while that
            /// thread pumps messages; Send is not overridden and keeps the base behaviour.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                this.control.BeginInvoke(d, state);
            }
        }

        [Fact]
        public void BackupListNewestFirstAndOkRules()
        {
            string dir = CardBuilder.NewDir();
            foreach (string name in new[] { "20240101090000", "20240301090000", "20240201090000" })
            {
                Directory.CreateDirectory(Path.Combine(dir, name, "MOVE"));
            }
            // A folder with no MOVE subfolder; the expected list below leaves it out.
            Directory.CreateDirectory(Path.Combine(dir, "20240401090000"));     // MOVE なし

            using (var dialog = new MovieTypeSelectDialog { DirPathBackup = dir })
            {
                dialog.Show();
                Application.DoEvents();
                var list = Priv.Get<ListBox>(dialog, "lstBackup");
                var ok = Priv.Get<Button>(dialog, "btnOK");

                // Folder names are timestamps, so newest first is descending name order.
                Assert.Equal(new[] { "20240301090000", "20240201090000", "20240101090000" }, list.Items.Cast<string>());
                // OK stays disabled until a movie type is chosen, and with backup chosen, also
                // until a list item is selected.
                Assert.False(ok.Enabled);
                Priv.Get<RadioButton>(dialog, "rdoBackup").Checked = true;
                Assert.False(ok.Enabled);
                // Index 1 is the middle folder of the newest-first list, which is the folder
                // SelectBackupPath must point at.
                list.SelectedIndex = 1;
                Assert.True(ok.Enabled);

                Priv.Call(dialog, "btnOK_Click", ok, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(MovieTypeSelectDialog.MovieType.Backup, dialog.SelectMovieType);
                // The selected path is the chosen backup folder's MOVE subfolder, not the folder
                // itself.
                Assert.Equal(Path.Combine(dir, "20240201090000", "MOVE"), dialog.SelectBackupPath);

                // Choosing PC enables OK with no selection and disables the backup list.
                Priv.Get<RadioButton>(dialog, "rdoPC").Checked = true;
                Assert.True(ok.Enabled);
                Assert.False(list.Enabled);

                // PC の初期フォルダ: フォルダはそのまま、ファイルはその親
                dialog.DirPathPC = dir;
                // A folder path is returned unchanged.
                Assert.Equal(dir, Priv.Call(dialog, "GetDirPC"));
                dialog.DirPathPC = Path.Combine(dir, "a.MP4");
                // A file path gives its parent folder.
                Assert.Equal(dir, Priv.Call(dialog, "GetDirPC"));
                dialog.Close();
            }
        }

        [Fact]
        public void BackupCopiesCardThatLoadsAsCard()
        {
            DateTime t = new DateTime(2024, 5, 1, 10, 0, 0);
            // Two recordings one minute apart, 10 frames at 1000 ms each, device type 1, and one
            // protect record 30 seconds into the first.
            string root = CardBuilder.MakeCard(new[] { t, t.AddMinutes(1) }, 10, 1000, 1, CardBuilder.Record(t.AddSeconds(30), 1));
            var card = new CardData(Path.Combine(root, "MOVE"));
            string pathBackup = CardBuilder.NewDir();

            using (var dialog = new BackupDialog { CardData = card, PathBackup = pathBackup, FolderName = "20240501120000" })
            {
                // プログラムと同じく、作業の完了を画面のスレッドで受ける(xunit の同期コンテキストではスレッドプールに渡る)
                SynchronizationContext.SetSynchronizationContext(new ControlSynchronizationContext(dialog));
                // Showing the dialog starts the copy; the loop pumps messages until the dialog
                // closes itself or 10 seconds pass.
                dialog.Show();
                var watch = Stopwatch.StartNew();
                while (!dialog.IsDisposed && watch.ElapsedMilliseconds < 10000)
                {
                    Application.DoEvents();
                }
                // The dialog disposing itself is the only sign that the copy finished.
                Assert.True(dialog.IsDisposed);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }

            string dest = Path.Combine(pathBackup, "20240501120000");
            // The backup root holds only the two management files beside the copied MOVE folder.
            Assert.Equal(new[] { "MOV_PRCT.DAT", "VREC_MOV_MNG.DAT" }, Directory.GetFiles(dest).Select(Path.GetFileName).OrderBy(s => s));
            var backup = new CardData(Path.Combine(dest, "MOVE"));
            // Loading the backup's MOVE folder resolves the card root to the backup folder, so the
            // copy reads back as a card.
            Assert.Equal(dest, backup.DirPathCard);
            Assert.Equal(card.DeviceType, backup.DeviceType);
            // Both recordings are expected in a single trip with two chapters.
            Assert.Equal(2, backup.TripList.Single().ChapterDataList.Count);
            Assert.Single(backup.MoveProtectInfoList);
        }

        [Fact]
        public void StopWatchMeasuresFromStartToStop()
        {
            using (var stopWatch = new StopWatchDialog())
            {
                var label = Priv.Get<Label>(stopWatch, "lblTime");
                Assert.Equal(StopWatchStatus.Ready, stopWatch.Status);

                // Values are milliseconds on the summed frame timeline; the start point is taken
                // from the value current when Start is clicked.
                stopWatch.CurrentSumFrameTimeSpan = 1000;
                Priv.Call(stopWatch, "btnStart_Click", null, EventArgs.Empty);
                Assert.Equal(StopWatchStatus.Start, stopWatch.Status);
                stopWatch.CurrentSumFrameTimeSpan = 2500;
                // Elapsed is 2500 - 1000 = 1500 ms, shown as H:mm:ss.ff.
                Assert.Equal("0:00:01.50", label.Text);

                // Stop fixes the elapsed time at 63000 - 1000 = 62000 ms.
                stopWatch.Stop(63000);
                Assert.Equal(StopWatchStatus.Stop, stopWatch.Status);
                Assert.Equal("0:01:02.00", label.Text);
                stopWatch.CurrentSumFrameTimeSpan = 90000;
                // After Stop, later timeline updates no longer change the label.
                Assert.Equal("0:01:02.00", label.Text);
            }
        }
    }
}
