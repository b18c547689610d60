/*
 * Loads synthetic card folders and single MP4 files into CardData and checks four things: how
 * recordings are grouped into trips and chapters, how event records are read and sorted, how
 * records map to clip start points, and how thumbnails are made in the background. Each test
 * builds its files through CardBuilder with times offset from T0, then opens CardData and asserts
 * on TripList, MoveProtectInfoList and the lookup methods. The thumbnail test also runs the
 * external ffmpeg program to make decodable video, so it needs ffmpeg on the path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class CardDataTests
    {
        /// <summary>
        /// Fixed base time; every card time is an offset from it, so expected start times and
        /// lookups compare exactly.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 5, 1, 9, 0, 0);

        /// <summary>
        /// 10秒の録画: トリップ0 = 0s, 10s, 30s(20-30s は切れ目)、トリップ1 = 10分後。記録は時刻順でなく書く
        /// </summary>
        private static string MakeCard(byte deviceType)
        {
            // Detect codes 1, 2 and 3 come back as GSENSOR, EXTSW and SURV (see LoadsCard). The 25
            // s record sits in the 20–30 s gap and the one-hour record comes after every
            // recording, so FindsClips can test lookups that hit no chapter.
            return CardBuilder.MakeCard(new[] { T0, T0.AddSeconds(10), T0.AddSeconds(30), T0.AddMinutes(10) }, 10, 1000, deviceType,
                CardBuilder.Record(T0.AddSeconds(35), 2),
                CardBuilder.Record(T0.AddSeconds(15), 1, 1390000, 350000, 1, 1),
                CardBuilder.Record(T0.AddMinutes(10).AddSeconds(3), 3),
                CardBuilder.Record(T0.AddSeconds(5), 1),
                CardBuilder.Record(T0.AddSeconds(25), 1),
                CardBuilder.Record(T0.AddHours(1), 2));
        }

        /// <summary>
        /// Single throws when no record or more than one has that time, so every use also asserts
        /// that the time is unique.
        /// </summary>
        private static MoveProtectInfo At(CardData card, DateTime time)
        {
            return card.MoveProtectInfoList.Single(m => m.DateTime == time);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void LoadsCard(byte deviceType)
        {
            string root = MakeCard(deviceType);
            // The path given is the MOVE subfolder; the card root expected in DirPathCard is its
            // parent.
            var card = new CardData(Path.Combine(root, "MOVE"));

            Assert.Equal(root, card.DirPathCard);
            // The byte passed to MakeCard picks the device type: 0 gives ALLINONE and 1 gives
            // SEPARATE.
            Assert.Equal(deviceType == 0 ? CommonConst.DEVICETYPE_ALLINONE : CommonConst.DEVICETYPE_SEPARATE, card.DeviceType);
            // The 10-minute gap before the fourth start puts it in a trip of its own, giving 3
            // chapters and then 1.
            Assert.Equal(new[] { 3, 1 }, card.TripList.Select(t => t.ChapterDataList.Count));
            List<ChapterData> trip = card.TripList[0].ChapterDataList;
            Assert.Equal(new[] { T0, T0.AddSeconds(10), T0.AddSeconds(30) }, trip.Select(c => c.StartTime));
            Assert.Null(trip[0].PrevChapterData);
            // Chapters are chained only within a trip, so the first chapter of each trip has no
            // predecessor.
            Assert.Same(trip[1], trip[2].PrevChapterData);
            Assert.Null(card.TripList[1].ChapterDataList[0].PrevChapterData);
            Assert.All(trip, c => Assert.Same(card.TripList[0], c.Parent));
            // The VREC_MOV_MNG entry attached to the second chapter carries that chapter's start
            // time and the builder's longitude.
            Assert.Equal(T0.AddSeconds(10), trip[1].VrecMoveManagerInfo.DateTime);
            Assert.Equal(CardBuilder.LNG, trip[1].VrecMoveManagerInfo.Longitude);
            Assert.Equal(Path.Combine(root, "MOVE", "m" + CardBuilder.Digits(T0) + ".MP4"), trip[0].PathMp4);

            Assert.Equal(6, card.MoveProtectInfoList.Count);
            // The records were written out of time order, so this proves the list is sorted after
            // loading.
            Assert.Equal(card.MoveProtectInfoList.OrderBy(m => m.DateTime), card.MoveProtectInfoList);
            MoveProtectInfo g = At(card, T0.AddSeconds(15));
            // Boxed values are compared with Equals, so the ushort casts are needed: a boxed int 1
            // does not equal a boxed ushort 1.
            Assert.Equal(new object[] { MoveProtectInfo.DetectStatus.GSENSOR, (ushort)1, 1390000, (ushort)1, 350000 },
                new object[] { g.Detect, g.PosWest, g.Longitude, g.PosSouth, g.Latitude });
            Assert.Equal(MoveProtectInfo.DetectStatus.EXTSW, At(card, T0.AddSeconds(35)).Detect);
            Assert.Equal(MoveProtectInfo.DetectStatus.SURV, At(card, T0.AddMinutes(10).AddSeconds(3)).Detect);
        }

        [Fact]
        public void SplitsTripsByRecSpan()
        {
            // 開始間隔がちょうど REC_SPAN なら同じトリップ、それを超えると新しいトリップ
            string root = CardBuilder.MakeCard(new[] { T0, T0.AddMilliseconds(CommonConst.REC_SPAN), T0.AddMilliseconds(2 * CommonConst.REC_SPAN + 10) });
            // Without the management file, chapters get no VrecMoveManagerInfo and the device type
            // falls back to ALLINONE.
            File.Delete(Path.Combine(root, "VREC_MOV_MNG.DAT"));
            var card = new CardData(Path.Combine(root, "MOVE"));

            // The gaps are exactly REC_SPAN (same trip) and REC_SPAN + 10 ms (new trip), giving 2
            // chapters and then 1.
            Assert.Equal(new[] { 2, 1 }, card.TripList.Select(t => t.ChapterDataList.Count));
            Assert.Null(card.TripList[0].ChapterDataList[0].VrecMoveManagerInfo);
            Assert.Equal(CommonConst.DEVICETYPE_ALLINONE, card.DeviceType);
        }

        [Fact]
        public void FindsClips()
        {
            var card = new CardData(Path.Combine(MakeCard(1), "MOVE"));
            List<ChapterData> chapters;
            int trip, index, start;

            // 2チャプターにまたがる: 15s のイベントは 3s(チャプター0)から
            card.GetEventChapter(At(card, T0.AddSeconds(15)), out chapters, out trip, out index, out start);
            Assert.Same(card.TripList[0].ChapterDataList, chapters);
            // The expected offsets fit a clip that starts 12 s before the record. For the 15 s
            // record, 15 − 12 = 3 s, which is 3000 ms into chapter 0. For the 5 s record, 5 − 12
            // falls before the trip, so the clip starts at 0. For the 35 s record, 35 − 12 = 23 s
            // falls in the gap, so the clip starts at chapter 2, offset 0.
            Assert.Equal(new[] { 0, 0, 3000 }, new[] { trip, index, start });
            // トリップ先頭より前から始まるクリップは先頭から
            card.GetEventChapter(At(card, T0.AddSeconds(5)), out chapters, out trip, out index, out start);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { trip, index, start });
            // 切れ目(20-30s)から始まるクリップは次のチャプターの先頭から
            card.GetEventChapter(At(card, T0.AddSeconds(35)), out chapters, out trip, out index, out start);
            Assert.Equal(new[] { 0, 2, 0 }, new[] { trip, index, start });
            // 防犯は記録時刻から
            MoveProtectInfo surv = At(card, T0.AddMinutes(10).AddSeconds(3));
            // Surveillance clips start at the record itself: 10 min 3 s is 3000 ms into the only
            // chapter of trip 1.
            card.GetSurveillanceChapter(surv, out chapters, out trip, out index, out start);
            Assert.Same(card.TripList[1].ChapterDataList, chapters);
            Assert.Equal(new[] { 1, 0, 3000 }, new[] { trip, index, start });

            // GetEventChapterData returns the chapter that contains the record time itself: 15 s
            // lies in chapter 1 (10–20 s), while 25 s is in the gap and one hour is past every
            // chapter, so both of those give null.
            Assert.Same(card.TripList[0].ChapterDataList[1], card.GetEventChapterData(At(card, T0.AddSeconds(15))));
            Assert.Null(card.GetEventChapterData(At(card, T0.AddSeconds(25))));
            Assert.Null(card.GetEventChapterData(At(card, T0.AddHours(1))));
        }

        [Fact]
        public void OpensPcFileAsOneTrip()
        {
            string path = CardBuilder.WriteRecording(Path.Combine(CardBuilder.NewDir(), "drive.MP4"), T0);
            // A single MP4 outside a card folder becomes one trip of one chapter, with no card
            // root and no event records.
            var card = new CardData(path);

            Assert.Null(card.DirPathCard);
            Assert.Empty(card.MoveProtectInfoList);
            Assert.Equal(CommonConst.DEVICETYPE_ALLINONE, card.DeviceType);
            ChapterData chapter = card.TripList.Single().ChapterDataList.Single();
            Assert.Equal(path, chapter.PathMp4);
            // drive.MP4 has no time in its name, so the T0 start comes from the recording that
            // WriteRecording produced.
            Assert.Equal(T0, chapter.StartTime);
            Assert.NotNull(chapter.GetPictureData(false));
        }

        [Fact]
        public void CreatesThumbnailsInBackground()
        {
            // Three trips 10 minutes apart. The records at 2 s (GSENSOR) and 10 min 2 s (SURV)
            // fall in the first two chapters, and the one-hour record falls in none.
            string root = CardBuilder.MakeCard(new[] { T0, T0.AddMinutes(10), T0.AddMinutes(20) }, 10, 1000, 1,
                CardBuilder.Record(T0.AddSeconds(2), 1), CardBuilder.Record(T0.AddMinutes(10).AddSeconds(2), 3), CardBuilder.Record(T0.AddHours(1), 1));
            // 先の2つは本物の映像の後ろに frms ボックスを付ける(3つ目は ffmpeg が読めない)
            string video = Path.Combine(root, "v.mp4");
            // Makes a 10 s, 64×48, 5 fps test pattern; the test waits for ffmpeg to exit before
            // joining the files.
            Process.Start(new ProcessStartInfo("ffmpeg", "-v error -f lavfi -i testsrc=size=64x48:rate=5 -t 10 -pix_fmt yuv420p \"" + video + "\"") { UseShellExecute = false }).WaitForExit();
            foreach (DateTime t in new[] { T0, T0.AddMinutes(10) })
            {
                string file = Path.Combine(root, "MOVE", "m" + CardBuilder.Digits(t) + ".MP4");
                // Puts the decodable video in front of the bytes CardBuilder wrote, so the first
                // two chapters can be decoded while the third stays unreadable.
                File.WriteAllBytes(file, File.ReadAllBytes(video).Concat(File.ReadAllBytes(file)).ToArray());
            }
            var card = new CardData(Path.Combine(root, "MOVE"));
            var raised = new List<string>();
            var done = new ManualResetEvent(false);
            // Every handler locks the list because the events may arrive off the test thread; the
            // surveillance handler also releases the wait, so the asserts assume it is raised
            // last.
            card.CreatedProtectThumbnail += (s, e) => { lock (raised) raised.Add("P" + s.Detect); };
            card.CreatedSurveillanceThumbnail += (s, e) => { lock (raised) raised.Add("S" + s.Detect); done.Set(); };
            card.TripList[1].ChapterDataList[0].CreatedThumbnail += (s, e) => { lock (raised) raised.Add("C"); };

            card.StartCreateThumbnail();
            // The 60 s limit makes a stalled worker fail the test instead of hanging it.
            Assert.True(done.WaitOne(60000));
            // Only the chapter of trip 1 has a handler, so exactly one C is expected, ahead of the
            // protect and surveillance events.
            Assert.Equal(new[] { "C", "PGSENSOR", "SSURV" }, raised);
            Assert.True(File.Exists(card.TripList[0].ChapterDataList[0].GetPathThumbnail(false)));
            // Sorted by time, index 1 is the SURV record at 10 min 2 s, and index 2 is the
            // one-hour record, which has no chapter and so no thumbnail.
            Assert.True(File.Exists(card.MoveProtectInfoList[1].PathThumbnail));
            Assert.Null(card.MoveProtectInfoList[2].PathThumbnail);
            ChapterData bad = card.TripList[2].ChapterDataList[0];
            // A chapter whose video cannot be decoded reports an empty path for both argument
            // values, not null.
            Assert.Equal(string.Empty, bad.GetPathThumbnail(false));
            Assert.Equal(string.Empty, bad.GetPathThumbnail(true));
            card.Dispose();
        }
    }
}
