/*
 * Tests the main form's file toolbar against a generated card: snapshot, cut and save. WithCard
 * builds a card with two recordings 10 s apart and splices a real ffmpeg-made clip onto each one.
 * It then opens the card, pauses playback and runs the test body. After that it resets the output
 * folders and closes the form. Click presses a button and catches the message box it raises, so
 * each test can read the result from the dialog caption and from the files written under the card
 * root.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Controls;
using SportsDriveRecorder.Properties;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class ToolbarFileTests
    {
        /// <summary>
        /// Start time of the first chapter; chapter start times and the expected output file names
        /// below all follow from it.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2026, 5, 1, 10, 0, 0);

        /// <summary>2チャプター(本物の映像 10s + 10フレーム)のトリップのカードを開き、一時停止して test を実行する</summary>
        private static void WithCard(Action<frmMain, PlayMoviePanel, string> test)
        {
            // Two chapters start at T0 and T0+10 s, so a position of 10000 ms is the boundary
            // between them.
            string root = CardBuilder.MakeCard(new[] { T0, T0.AddSeconds(10) });
            string video = Path.Combine(root, "v.mp4");
            // The clip is 10 s at 5 fps, which is 50 frames of 64x48; the snapshot test checks
            // that 64-pixel width.
            Process.Start(new ProcessStartInfo("ffmpeg", "-v error -f lavfi -i testsrc=size=64x48:rate=5 -t 10 -pix_fmt yuv420p \"" + video + "\"") { UseShellExecute = false }).WaitForExit();
            foreach (string file in Directory.GetFiles(Path.Combine(root, "MOVE")))
            {
                // The clip's bytes go in front of each recording's own bytes, so the file plays as
                // real video and still carries what CardBuilder wrote after it.
                File.WriteAllBytes(file, File.ReadAllBytes(video).Concat(File.ReadAllBytes(file)).ToArray());
            }
            using (var form = new frmMain())
            {
                form.Show();
                Application.DoEvents();
                // Pointing the output folders under the card root keeps every result beside the
                // card; they are set before ReadFile opens the card.
                Settings.Default.pathDirSnapShot = Path.Combine(root, "snap");
                Settings.Default.pathDirCut = Path.Combine(root, "cut");
                Assert.True((bool)Priv.Call(form, "ReadFile", Path.Combine(root, "MOVE")));
                var player = Priv.Get<PlayMoviePanel>(form, "playMoviePanel");
                // Pausing stops playback from moving the position that each test sets through
                // Value.
                player.Pause();
                test(form, player, root);
                // Clearing both paths keeps a later test from writing into this card's folders.
                Settings.Default.pathDirSnapShot = Settings.Default.pathDirCut = string.Empty;
                Priv.Call(form, "CloseFile");
                form.Close();
            }
        }

        /// <summary>click を実行し、出たメッセージボックスを閉じてその題名を返す</summary>
        private static string Click(Action click)
        {
            // Stays null when no modal form appears while click runs.
            string caption = null;
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // A message box runs its own modal loop, which still pumps this Windows Forms
                    // timer, so the tick can find and close the box while click() is blocked
                    // inside it.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (box != null) { caption = box.Text; box.Close(); timer.Stop(); }
                };
                timer.Start();
                click();
            }
            return caption;
        }

        [Fact]
        public void SnapShotWritesTheFrameAtThePosition()
        {
            WithCard((form, player, root) =>
            {
                // 12500 ms falls 2.5 s into the second chapter, and the expected file name carries
                // the time 10:00:12.
                player.Value = 12500;
                Assert.Equal(CommonConst.APP_TITLE, Click(() => Priv.Call(form, "btnSnapShot_Click", null, EventArgs.Empty)));
                using (Image image = Image.FromFile(Path.Combine(root, "snap", "2026050110001200.jpg")))
                {
                    Assert.Equal(64, image.Width);
                }
            });
        }

        [Fact]
        public void CutAcrossTwoChaptersOpensAgainAsAPcFile()
        {
            WithCard((form, player, root) =>
            {
                var btnCut = Priv.Get<PictureToggleButton>(form, "btnCut");
                // The start is marked at 15 s and the end at 5 s, so the selection runs backward
                // over the 10 s boundary. The label still shows the earlier time of day second,
                // and the cut is named after 10:00:05 and spans 10000 ms.
                player.Value = 15000;
                btnCut.PerformClick();
                Assert.True(player.SelectFrame && btnCut.Checked);
                player.Value = 5000;
                Assert.Contains("10:00:15 ～ 2026.05.01 10:00:05", Priv.Get<Label>(form, "lblDateTime").Text);
                Assert.Equal(CommonConst.APP_TITLE, Click(btnCut.PerformClick));
                Assert.False(player.SelectFrame || btnCut.Checked);

                string path = Path.Combine(root, "cut", "m2026050110000500.MP4");
                var picture = new PictureData(path);
                Assert.Equal(10000, picture.GetFrameTimeSpan);
                var frames = picture.Video.GetCameraFrames(0).Values;
                Assert.Equal(new[] { 50.0, 0.0 }, new[] { frames[0].Sensor.Speed, frames[5].Sensor.Speed });
                // Opening the cut file again checks that it loads as a trip of its own, starting
                // at T0+5 s.
                Assert.True((bool)Priv.Call(form, "ReadFile", path));
                Assert.Equal(T0.AddSeconds(5), player.CurrentChapterData.StartTime);
            });
        }

        [Fact]
        public void CutOfNoLengthIsRefused()
        {
            WithCard((form, player, root) =>
            {
                var btnCut = Priv.Get<PictureToggleButton>(form, "btnCut");
                // Start and end are marked at the same position, so the cut has no length. It is
                // refused with a warning, and no cut folder is created.
                btnCut.PerformClick();
                Assert.Equal("警告", Click(btnCut.PerformClick));
                Assert.False(player.SelectFrame || btnCut.Checked);
                Assert.False(Directory.Exists(Path.Combine(root, "cut")));
            });
        }

        [Fact]
        public void SaveCopiesTheTripsRecordings()
        {
            WithCard((form, player, root) =>
            {
                string dir = CardBuilder.NewDir();
                // Each recording must appear in the target folder byte for byte, and only the two
                // chapter files may be there.
                Priv.Call(form, "SaveFile", dir);
                foreach (string file in Directory.GetFiles(Path.Combine(root, "MOVE")))
                {
                    Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(dir, Path.GetFileName(file))));
                }
                Assert.Equal(2, Directory.GetFiles(dir).Length);
            });
        }
    }
}
