using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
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
    }
}
