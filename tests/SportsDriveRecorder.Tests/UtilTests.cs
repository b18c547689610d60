/*
 * Checks utility code against generated files: recording-file filtering, ffmpeg thumbnails, the
 * version check, KMZ export of whole trips and event clips, sexagesimal-to-degree conversion, and
 * frame lookup by time. The version test points the static check URL at a local file and restores
 * it afterwards. MakeCard rewrites the card's recordings so longitude grows by one second of arc
 * per frame across the trip, with one invalid frame and one frame without coordinates. Exported
 * KMZ files are read back to compare their coordinates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;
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
            // Only "m" plus 16 digits with an .MP4 extension in any letter case qualifies; the
            // other names differ in extension, digit count, prefix or suffix.
            foreach (string name in new[] { "m2024010110000000.MP4", "m2024010109000000.mp4", "m2024010108000000.DAT", "x.MP4", "m123.MP4", "xm2024010111000000.MP4", "m2024010112000000p.MP4" })
            {
                File.WriteAllText(Path.Combine(dir, name), "");
            }

            // Results are in time order, so the 09 file comes before the 10 file.
            Assert.Equal(new[] { "m2024010109000000.mp4", "m2024010110000000.MP4" }, FileUtil.GetMoveFiles(dir).ConvertAll(Path.GetFileName));
            // A missing folder gives an empty list.
            Assert.Empty(FileUtil.GetMoveFiles(Path.Combine(dir, "none")));
        }

        [Fact]
        public void CreatesThumbnailFromVideo()
        {
            string dir = CardBuilder.NewDir();
            string movie = Path.Combine(dir, "movie.mp4");
            // Makes a 2-second 320x240 test video; ffmpeg must be on the path.
            using (Process p = Process.Start(new ProcessStartInfo("ffmpeg", "-v error -f lavfi -i testsrc=size=320x240:rate=10 -t 2 -pix_fmt yuv420p \"" + movie + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
            }
            string thumb = Path.Combine(dir, "thumb.jpg");

            // A frame at 1000 ms gives a 160x120 thumbnail, half the video's size.
            Assert.True(new FfmpegUtil().CreateThumbnail(movie, thumb, 1000));
            using (Image image = FileUtil.CreateImage(thumb))
            {
                Assert.Equal(new Size(160, 120), image.Size);
            }
            // 動画の終わりより後は画像ができない
            File.Delete(thumb);
            // A time past the end of the video produces no image and returns false.
            Assert.False(new FfmpegUtil().CreateThumbnail(movie, thumb, 5000));
        }

        [Theory]
        [InlineData(-1, true)]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public void VersionCheckComparesPublishedVersion(int majorDelta, bool expected)
        {
            FileVersionInfo running = FileVersionInfo.GetVersionInfo(typeof(frmMain).Assembly.Location);
            // The version line is padded with a space and CRLF, so the check must trim it before
            // comparing.
            string published = string.Format(" {0}.{1}.{2}.{3}\r\n", running.FileMajorPart + majorDelta,
                running.FileMinorPart, running.FileBuildPart, running.FilePrivatePart);
            string file = Path.Combine(CardBuilder.NewDir(), "ver.txt");
            File.WriteAllText(file, published);
            // URL_VER_CHECK is a static field, so reflection can replace it; the finally block
            // restores it for later tests.
            FieldInfo url = typeof(CommonConst).GetField("URL_VER_CHECK");
            object original = url.GetValue(null);
            var done = new ManualResetEvent(false);
            var check = new VersionCheck();
            check.DownloadFileCompleted += sender => done.Set();
            try
            {
                url.SetValue(null, new Uri(file).AbsoluteUri);
                check.Start();
                // Waits up to 10 seconds for the download-completed event.
                Assert.True(done.WaitOne(10000));
            }
            finally
            {
                url.SetValue(null, original);
            }
            // True when the published major is lower or equal, false when it is higher.
            Assert.Equal(expected, check.IsNewVersion(running));
        }

        private static readonly DateTime T0 = new DateTime(2024, 1, 1, 10, 0, 0);

        /// <summary>10秒ずつの録画3本(経度は1フレーム1秒ずつ増える、2本目の4番目が無効、5番目が座標なし)のカード</summary>
        private static CardData MakeCard(params byte[][] protects)
        {
            // Three starts 10 seconds apart, each with 10 one-second frames, so the recordings run
            // on without gaps.
            DateTime[] starts = { T0, T0.AddSeconds(10), T0.AddSeconds(20) };
            string root = CardBuilder.MakeCard(starts, 10, 1000, 1, protects);
            for (int k = 0; k < 3; k++)
            {
                var frames = new List<CardBuilder.Frame>();
                // Longitude grows by 100 per frame over all 30 frames, so in time order the
                // track's longitudes strictly increase.
                for (int i = 0; i < 10; i++) frames.Add(new CardBuilder.Frame { Longitude = CardBuilder.LNG + (10 * k + i) * 100 });
                if (k == 1)
                {
                    // GPS bit set but valid bit cleared.
                    frames[3].Flags = 1;
                    frames[4].Longitude = frames[4].Latitude = 0;
                }
                CardBuilder.WriteRecording(Path.Combine(root, "MOVE", "m" + CardBuilder.Digits(starts[k]) + ".MP4"), starts[k], frames: frames);
            }
            // Loaded after the recordings are rewritten, so the card sees the new frames.
            return new CardData(Path.Combine(root, "MOVE"));
        }

        /// <summary>KMZ の軌跡の経度と地点(無ければ null)</summary>
        private static double[] ReadKmz(string path, out string point)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                XDocument doc = XDocument.Load(zip.GetEntry("doc.kml").Open());
                XNamespace ns = "http://www.opengis.net/kml/2.2";
                // Null when the document has no Point.
                point = doc.Descendants(ns + "Point").Select(p => p.Element(ns + "coordinates").Value).SingleOrDefault();
                return doc.Descendants(ns + "LineString").Single().Element(ns + "coordinates").Value
                    .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(c => double.Parse(c.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            }
        }

        [Theory]
        [InlineData(1394530.00, 6, 139.758333)]
        [InlineData(-353959.5, 4, -35.6665)]
        public void ConvS2DConvertsSexagesimal(double value, int digits, double expected)
        {
            Assert.Equal(expected, KmlUtil.ConvS2D(value, digits));
        }

        [Fact]
        public void ExportsTripTrack()
        {
            CardData card = MakeCard();
            string path = Path.Combine(CardBuilder.NewDir(), "trip.kmz");

            KmlUtil.ExportKmz(card.TripList[0].ChapterDataList, path);

            string point;
            double[] lng = ReadKmz(path, out point);
            // 30フレームのうち無効と座標なしを除く、時刻順(経度が1秒ずつ増える)
            Assert.Equal(28, lng.Length);
            Assert.InRange(lng[0], 139.75, 139.76);
            // One second of arc is about 0.000278 degrees; skipping the two bad frames leaves a
            // gap of 3 seconds, about 0.000833, so all steps fall inside these bounds.
            Assert.True(lng.Zip(lng.Skip(1), (a, b) => b - a).All(d => d > 0.0002 && d < 0.0011));
            Assert.Null(point);
        }

        [Theory]
        [InlineData(15, MoveProtectInfo.DetectStatus.GSENSOR, 3, 19)]   // 3s～23s: 21フレーム - 2
        [InlineData(2, MoveProtectInfo.DetectStatus.SURV, 2, 26)]       // 2s～: 28フレーム - 2
        public void ExportsClipTrackAndPoint(int eventSec, MoveProtectInfo.DetectStatus detect, int first, int count)
        {
            // The protect record's longitude, LNG + 500, equals the longitude of frame 5 of the
            // first recording.
            CardData card = MakeCard(CardBuilder.Record(T0.AddSeconds(eventSec), (byte)detect, CardBuilder.LNG + 500, CardBuilder.LAT));
            MoveProtectInfo mpi = card.MoveProtectInfoList[0];
            List<ChapterData> chapters;
            int tripIndex, startChapterIndex, startTime;
            // Surveillance records use the surveillance chapter lookup, all others the event
            // lookup.
            if (detect == MoveProtectInfo.DetectStatus.SURV)
                card.GetSurveillanceChapter(mpi, out chapters, out tripIndex, out startChapterIndex, out startTime);
            else
                card.GetEventChapter(mpi, out chapters, out tripIndex, out startChapterIndex, out startTime);
            string path = Path.Combine(CardBuilder.NewDir(), "clip.kmz");

            KmlUtil.ExportKmz(chapters, startChapterIndex, startTime, mpi, path);

            string point;
            double[] lng = ReadKmz(path, out point);
            Assert.Equal(count, lng.Length);
            // 先頭はクリップ開始のフレーム、地点は記録の座標(5秒目のフレームと同じ)
            string tripPath = Path.Combine(CardBuilder.NewDir(), "trip.kmz");
            KmlUtil.ExportKmz(card.TripList[0].ChapterDataList, tripPath);
            double[] trip = ReadKmz(tripPath, out tripPath);
            // The clip's first point equals the trip point at the clip's first frame index.
            Assert.Equal(trip[first], lng[0]);
            // The placemark uses the record's own coordinates, the same as trip frame 5.
            Assert.Equal(trip[5], double.Parse(point.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void GetCameraFrameUsesSummedTimeline()
        {
            // Two recordings 30 seconds apart; the summed timeline joins their 10-second durations
            // with no gap.
            string root = CardBuilder.MakeCard(new[] { T0, T0.AddSeconds(30) });
            List<ChapterData> chapters = new CardData(Path.Combine(root, "MOVE")).TripList[0].ChapterDataList;

            // 9999 ms is still inside the first recording, at frame 9.
            Assert.Equal(T0.AddSeconds(9), PictureDataUtil.GetCameraFrame(chapters, 9999).Time);
            // 10000 ms is the first frame of the second recording, 30 seconds after T0 in real
            // time.
            Assert.Equal(T0.AddSeconds(30), PictureDataUtil.GetCameraFrame(chapters, 10000).Time);
            // 1500 ms into the second recording gives its frame at 1 second.
            Assert.Equal(T0.AddSeconds(31), PictureDataUtil.GetCameraFrame(chapters, 11500).Time);
            // A time beyond the end returns the last frame.
            Assert.Equal(T0.AddSeconds(39), PictureDataUtil.GetCameraFrame(chapters, 99999).Time);
        }
    }
}
