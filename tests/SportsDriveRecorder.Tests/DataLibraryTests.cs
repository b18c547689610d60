/*
 * Exercises the DataLibrary readers against small files that CardBuilder writes on the fly. It
 * covers three areas: picture frames parsed from a box-structured video file, datum conversion of
 * card coordinates, and the DINF.DAT drive-record reader whose per-day counts feed daily scoring
 * and the XML report store. The drive-info tests share one flow: WriteDInf puts Rec-encoded
 * records into a fresh directory, a DriveInfoReader with a preset lastDate reads them, and then
 * the sorted result, ACC states and count dictionary are checked. The report test points the
 * static report folder at a temp directory and restores it in finally, even when an assertion
 * fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DataLibrary;
using DataLibrary.Device.Beacon.Midao.Event;
using DataLibrary.Device.Beacon.Types;
using DataLibrary.DrivingReport;
using DataLibrary.DrivingReport.Types;
using DataLibrary.MemoryCard;
using DataLibrary.MemoryCard.Types;
using DataLibrary.Pictures.Types;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class DataLibraryTests
    {
        /// <summary>
        /// The non-zero milliseconds make the equality checks require both the frms box and the
        /// file-name digits to keep sub-second time.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2003, 5, 3, 7, 0, 0, 500);

        [Fact]
        public void ReadsFrmsBoxAfterLargeBox()
        {
            string dir = CardBuilder.NewDir();
            // The three frames cover the flag cases the asserts expect: 0 sets neither GPS nor
            // IsFrameEnable, 1 sets GPS only, and 2 sets IsFrameEnable only. Frame 1 leaves
            // Longitude and Latitude at the builder's defaults LNG and LAT.
            var frames = new List<CardBuilder.Frame>
            {
                new CardBuilder.Frame { Flags = 0, Longitude = 0, Latitude = 0 },
                new CardBuilder.Frame { Flags = 1, Direction = 3, PosWest = 1, Speed = 605, GForward = -25, GSide = 130 },
                new CardBuilder.Frame { Flags = 2, PosSouth = 1, Longitude = 1, Latitude = 2 }
            };
            string path = Path.Combine(dir, "m" + CardBuilder.Digits(Start) + ".MP4");
            using (var fs = File.Create(path))
            {
                // size 1: 64ビットのサイズ(24)が続く
                byte[] big = { 0, 0, 0, 1, (byte)'m', (byte)'d', (byte)'a', (byte)'t', 0, 0, 0, 0, 0, 0, 0, 24, 1, 2, 3, 4, 5, 6, 7, 8 };
                // The leading box is 24 bytes in all (4 size, 4 type, 8-byte size, 8 payload), so
                // the reader must honor the 64-bit size to land on the frms box that follows.
                fs.Write(big, 0, big.Length);
                // Frames are 500 ms apart, so frame i is at Start + i × 500: frame 2 is at Start +
                // 1000, and three frames span 1500.
                byte[] box = CardBuilder.FrmsBox(Start, 500, frames);
                fs.Write(box, 0, box.Length);
            }

            var pic = new PictureData(path);
            Assert.Equal(Start, pic.StartTime);
            Assert.Equal(1500, pic.GetFrameTimeSpan);
            var all = pic.Video.GetCameraFrames(0);
            Assert.Equal(new[] { 0, 1, 2 }, all.Keys);
            Assert.Equal(Start.AddMilliseconds(1000), all[2].Time);
            Assert.Equal(new[] { false, true, false }, all.Values.Select(f => f.GPS));
            Assert.Equal(new[] { false, false, true }, all.Values.Select(f => f.Ex.IsFrameEnable));
            var f1 = all[1];
            Assert.Equal(IconId.E, f1.Ex.Direction);
            Assert.Equal(new object[] { (ushort)1, CardBuilder.LNG, (ushort)0, CardBuilder.LAT }, new object[] { f1.PosWest, f1.Longitude, f1.PosSouth, f1.Latitude });
            // Raw 605, -25 and 130 come back as 60.5, -0.25 and 1.3, so speed is scaled by 1/10
            // and both G values by 1/100.
            Assert.Equal(new[] { 60.5, -0.25, 1.3 }, new[] { f1.Sensor.Speed, f1.Sensor.GForward, f1.Sensor.GSide });
            Assert.Equal(new object[] { (ushort)1, 1, 2 }, new object[] { all[2].PosSouth, all[2].Longitude, all[2].Latitude });
            // Only camera 0 holds frames, and another camera index yields an empty collection
            // rather than null.
            Assert.Empty(pic.Video.GetCameraFrames(1));

            // 時刻でのフレーム(fm3 の2つの呼び方を含む)
            Assert.Same(all[2], pic.Video.GetCameraFrames(0, pic.GetFrameTimeSpan, true));
            Assert.Same(all[0], pic.Video.GetCameraFrames(0, 0, false));
            // With true, 999 ms still maps to frame 1 (which starts at 500) and 1500 maps to the
            // last frame. With false, 501 goes forward to frame 2 and 0 stays on frame 0.
            Assert.Same(all[1], pic.Video.GetCameraFrames(0, 999, true));
            Assert.Same(all[2], pic.Video.GetCameraFrames(0, 501, false));

            // frms ボックスのないファイル: フレームなし、開始はファイル名の16桁
            string plain = Path.Combine(dir, "m" + CardBuilder.Digits(Start) + ".DAT");
            // The file holds a single free box with size 0, which in the box format runs to the
            // end of the file, so the scan finds no frms box.
            File.WriteAllBytes(plain, new byte[] { 0, 0, 0, 0, (byte)'f', (byte)'r', (byte)'e', (byte)'e', 1, 2 });
            var none = new PictureData(plain);
            Assert.Equal(Start, none.StartTime);
            Assert.Equal(0, none.GetFrameTimeSpan);
            Assert.Empty(none.Video.GetCameraFrames(0));
            // With no frames, the time lookup returns null instead of a frame.
            Assert.Null(none.Video.GetCameraFrames(0, 0, false));
            // The temp directory is removed only when every assertion above has passed.
            Directory.Delete(dir, true);
        }

        [Theory]
        [InlineData((ushort)0, (ushort)0, 354101.62, 1394518.45)]
        [InlineData((ushort)1, (ushort)1, -354028.48, -1394406.16)]
        public void ConvertsTokyoDatumToWgs84(ushort west, ushort south, double lat, double lng)
        {
            // The inputs are LNG and LAT divided by 100. West and south flags of 1 turn both
            // results negative.
            Location loc = MemoryCardUtil.ConvStringCoordJ2W(west, CardBuilder.LNG / 100.0, south, CardBuilder.LAT / 100.0);
            Assert.Equal(lat, loc.Latitude, 6);
            Assert.Equal(lng, loc.Longitude, 6);

            // Zero coordinates stay zero under either flag rather than being shifted by the
            // conversion.
            Location zero = MemoryCardUtil.ConvStringCoordJ2W(west, 0, south, 0);
            Assert.Equal(new[] { 0.0, 0.0 }, new[] { zero.Latitude, zero.Longitude });
        }

        [Fact]
        public void ReadsDriveInfoAfterLastDate()
        {
            DateTime d1 = new DateTime(2003, 5, 1), d3 = new DateTime(2003, 5, 3);
            // The records are written out of time order (the d3 Accel comes before the d1 AccOff),
            // so the reader must sort what it keeps.
            string root = WriteDInf(
                Rec(d1.AddHours(9), DInfKind.AccOn),
                Rec(d1.AddHours(9.5), DInfKind.Accel),
                Rec(d1.AddHours(12), DInfKind.Brake),
                Rec(d3.AddHours(8), DInfKind.Accel),
                Rec(d1.AddHours(12.5), DInfKind.AccOff),
                Rec(d3.AddHours(6.5), DInfKind.Distance),
                Rec(d3.AddHours(7), DInfKind.AccOn),
                Rec(d3.AddHours(9), DInfKind.Stable));

            // Only records after d1 + 10h are kept, so the AccOn and Accel at 9h and 9.5h are
            // dropped.
            var reader = new DriveInfoReader { lastDate = d1.AddHours(10) };
            reader.ReadDInf(root);
            var result = reader.GetAccCorrectedResult();
            // Hours are counted from d1: 12 and 12.5 fall on d1, then 54.5 to 57 are 6.5h to 9h on
            // d3 (48 hours later), so the result comes out sorted by time.
            Assert.Equal(new[] { 12, 12.5, 54.5, 55, 56, 57 }, result.Select(i => (i.Time - d1).TotalHours));
            // 最初の ACC 記録がオフなので、それより前はオン
            Assert.Equal(new[] { true, false, false, true, true, true }, result.Select(i => i.ACC));
            // lastDateThisTime is the newest record time read, not the time of the last record in
            // the file.
            Assert.Equal(d3.AddHours(9), reader.lastDateThisTime);
            // d2 has no records but still gets a zeroed entry between the two days that have them.
            Assert.Equal(new[] { "2003/05/01", "2003/05/02", "2003/05/03" }, reader.count.Keys.ToArray());
            // Counts follow the Counts order: Accel, Brake, Handle, Distance, Stable. AccOn and
            // AccOff add to none of them.
            Assert.Equal(new[] { 0, 1, 0, 0, 0 }, Counts(reader.count["2003/05/01"]));
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Counts(reader.count["2003/05/02"]));
            Assert.Equal(new[] { 1, 0, 0, 1, 1 }, Counts(reader.count["2003/05/03"]));

            // lastDate ちょうどの記録は読まない。最初の ACC 記録がオンなので、それより前はオフ
            reader = new DriveInfoReader { lastDate = d1.AddHours(12.5) };
            reader.ReadDInf(root);
            Assert.Equal(new[] { false, true, true, true }, reader.GetAccCorrectedResult().Select(i => i.ACC));
            // Keys start at the day of the first kept record, so d1 and d2 no longer appear.
            Assert.Equal(new[] { "2003/05/03" }, reader.count.Keys.ToArray());

            // DINF.DAT がない
            reader = new DriveInfoReader { lastDate = d1 };
            // An empty new directory has no DINF.DAT, so the reader yields empty results and
            // leaves lastDateThisTime at MinValue.
            reader.ReadDInf(CardBuilder.NewDir());
            Assert.Empty(reader.GetAccCorrectedResult());
            Assert.Equal(DateTime.MinValue, reader.lastDateThisTime);
            Assert.Empty(reader.count);
        }

        [Fact]
        public void WritesDayReportsAndResumesAfterLastDate()
        {
            // The report folder is a private static field, so it is swapped by reflection and put
            // back in finally to give later tests the original path.
            FieldInfo field = typeof(DrivingReportUtil).GetField("folderPath", BindingFlags.Static | BindingFlags.NonPublic);
            object saved = field.GetValue(null);
            string folder = Path.Combine(CardBuilder.NewDir(), "DrivingReport");
            field.SetValue(null, folder);
            try
            {
                DateTime d3 = new DateTime(2003, 5, 3);
                string root = WriteDInf(Rec(d3.AddHours(7), DInfKind.AccOn), Rec(d3.AddHours(7.5), DInfKind.Accel), Rec(d3.AddHours(8), DInfKind.Brake),
                    Rec(d3.AddHours(8.5), DInfKind.Accel), Rec(d3.AddHours(9), DInfKind.AccOff), Rec(d3.AddDays(1), DInfKind.Stable));
                // The folder path lies under a brand-new directory, so it cannot exist yet.
                Assert.False(DrivingReportUtil.DrivingReportFolderExists());
                DrivingReportUtil.CreateDrivingReportFolder();

                // This last date is long before every record, so the whole file is read.
                var reader = new DriveInfoReader { lastDate = new DateTime(2001, 1, 1) };
                reader.ReadDInf(root);
                DailyDrivingReport day = reader.count["2003/05/03"];
                // TotalTime is set by hand to 7200, the two hours used as the divisor in the
                // score.
                day.TotalTime = 7200;
                // The 3 in the deduction is the day's two Accel records plus its one Brake record.
                DrivingReportUtil.CalcDailyScore(day);
                DrivingReportUtil.MakeComment(day, 20030503);
                // (10 × 3 件 - 0) / 2 時間 = 15 点減点
                Assert.Equal(85, day.Score);
                Assert.Equal("2003年5月3日 運転度85点。急加速に注意しましょう。", day.Comment);
                foreach (string key in reader.count.Keys)
                {
                    // Every day report is written with the same lastDateThisTime, which
                    // GetLastDate later returns.
                    DrivingReportUtil.WriteDrivingReportXML(reader.count[key], reader.lastDateThisTime);
                }

                DailyDrivingReport back = DrivingReportUtil.GetDailyDrivingReportXML("2003/05/03");
                Assert.Equal(new object[] { "2003/05/03", 7200, 85, day.Comment }, new object[] { back.Date, back.TotalTime, back.Score, back.Comment });
                Assert.Equal(new[] { 2, 1, 0, 0, 0 }, Counts(back));
                // The Stable record one day later lands in its own day report.
                Assert.Equal(1, DrivingReportUtil.GetDailyDrivingReportXML("2003/05/04").StableCount);
                // A day with no stored report comes back as an object with an empty Date, not
                // null.
                Assert.Equal("", DrivingReportUtil.GetDailyDrivingReportXML("2003/05/05").Date);

                // 同じカードをもう一度読んでも何も数えない
                Assert.Equal(d3.AddDays(1), DrivingReportUtil.GetLastDate());
                reader = new DriveInfoReader { lastDate = DrivingReportUtil.GetLastDate() };
                reader.ReadDInf(root);
                // All records are at or before the stored last date, so nothing is read and
                // lastDateThisTime stays MinValue.
                Assert.Equal(DateTime.MinValue, reader.lastDateThisTime);
                Assert.Empty(reader.count);
            }
            finally
            {
                field.SetValue(null, saved);
            }
        }

        /// <summary>
        /// The fixed order here is the one every Counts comparison in this class relies on.
        /// </summary>
        private static int[] Counts(DailyDrivingReport r)
        {
            return new[] { r.AccelCount, r.BrakeCount, r.HandleCount, r.DistanceCount, r.StableCount };
        }

        /// <summary>
        /// Encodes one DINF record, passing the DInfKind value as its kind byte.
        /// </summary>
        private static byte[] Rec(DateTime time, DInfKind kind)
        {
            return CardBuilder.Record(time, (byte)kind);
        }

        /// <summary>
        /// Writes the records to DINF.DAT in a new directory and returns that directory as the card
        /// root.
        /// </summary>
        private static string WriteDInf(params byte[][] records)
        {
            string root = CardBuilder.NewDir();
            CardBuilder.WriteRecords(Path.Combine(root, "DINF.DAT"), records);
            return root;
        }
    }
}
