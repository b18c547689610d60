using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Util;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class UtilTests
    {
        [Fact]
        public void GetMoveFilesFiltersAndSorts()
        {
            string dir = CardBuilder.NewDir();
            foreach (string name in new[] { "m2024010110000000.MP4", "m2024010109000000.mp4", "m2024010108000000.DAT", "x.MP4", "m123.MP4" })
            {
                File.WriteAllText(Path.Combine(dir, name), "");
            }

            Assert.Equal(new[] { "m2024010109000000.mp4", "m2024010110000000.MP4" }, FileUtil.GetMoveFiles(dir).ConvertAll(Path.GetFileName));
            Assert.Empty(FileUtil.GetMoveFiles(Path.Combine(dir, "none")));
        }

        [Fact]
        public void CreatesThumbnailFromVideo()
        {
            string dir = CardBuilder.NewDir();
            string movie = Path.Combine(dir, "movie.mp4");
            using (Process p = Process.Start(new ProcessStartInfo("ffmpeg", "-v error -f lavfi -i testsrc=size=320x240:rate=10 -t 2 -pix_fmt yuv420p \"" + movie + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
            }
            string thumb = Path.Combine(dir, "thumb.jpg");

            Assert.True(new FfmpegUtil().CreateThumbnail(movie, thumb, 1000));
            using (Image image = FileUtil.CreateImage(thumb))
            {
                Assert.Equal(new Size(160, 120), image.Size);
            }
            File.Delete(thumb);
            Assert.False(File.Exists(thumb));
            Assert.False(new FfmpegUtil().CreateThumbnail(movie, thumb, 5000));
        }

        [Theory]
        [InlineData(-1, true)]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public void VersionCheckComparesPublishedVersion(int majorDelta, bool expected)
        {
            FileVersionInfo running = FileVersionInfo.GetVersionInfo(typeof(frmMain).Assembly.Location);
            string published = string.Format(" {0}.{1}.{2}.{3}\r\n", running.FileMajorPart + majorDelta,
                running.FileMinorPart, running.FileBuildPart, running.FilePrivatePart);
            string file = Path.Combine(CardBuilder.NewDir(), "ver.txt");
            File.WriteAllText(file, published);
            FieldInfo url = typeof(CommonConst).GetField("URL_VER_CHECK");
            object original = url.GetValue(null);
            var done = new ManualResetEvent(false);
            var check = new VersionCheck();
            check.DownloadFileCompleted += sender => done.Set();
            try
            {
                url.SetValue(null, new Uri(file).AbsoluteUri);
                check.Start();
                Assert.True(done.WaitOne(10000));
            }
            finally
            {
                url.SetValue(null, original);
            }
            Assert.Equal(expected, check.IsNewVersion(running));
        }
    }
}
