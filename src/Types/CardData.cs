/*
 * Loads a recording folder or a single recording file and groups its chapters into trips. For a
 * folder, the constructor reads two fixed-size record files from the folder's parent: the manager
 * records and the event records. It then lists and sorts the movie chapters and splits trips by
 * start-time gaps, linking each chapter to its trip, its previous chapter and its matching manager
 * record. GetEventChapter and GetSurveillanceChapter locate where a clip around a record begins.
 * StartCreateThumbnail runs a background thread that writes thumbnails and raises events from that
 * thread. Dispose sets a volatile flag that this thread checks between items, then releases each
 * chapter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Util;

namespace SportsDriveRecorder.Types
{
    /// <summary>
    /// カード(またはバックアップ、PCの録画ファイル)の録画・イベント情報
    /// </summary>
    public class CardData
    {
        #region 定義

        /// <summary>
        /// イベントのサムネイル作成完了時のイベントハンドラ
        /// </summary>
        public delegate void CreatedProtectThumbnailHandler(MoveProtectInfo sender, EventArgs e);

        /// <summary>
        /// 防犯記録のサムネイル作成完了時のイベントハンドラ
        /// </summary>
        public delegate void CreatedSurveillanceThumbnailHandler(MoveProtectInfo sender, EventArgs e);

        /// <summary>
        /// イベントのサムネイル作成完了
        /// </summary>
        public event CreatedProtectThumbnailHandler CreatedProtectThumbnail;

        /// <summary>
        /// 防犯記録のサムネイル作成完了
        /// </summary>
        public event CreatedSurveillanceThumbnailHandler CreatedSurveillanceThumbnail;

        #endregion

        #region 変数

        /// <summary>
        /// 全チャプター(開始時刻順)
        /// </summary>
        private readonly List<ChapterData> chapterList = new List<ChapterData>();

        /// <summary>
        /// 破棄済み(サムネイル作成を止める)
        /// </summary>
        private volatile bool isDisposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="path">録画フォルダ(カード・バックアップの MOVE)または録画ファイル1つ</param>
        public CardData(string path)
        {
            this.TripList = new List<TripData>();
            this.MoveProtectInfoList = new List<MoveProtectInfo>();
            // Default device type, replaced in the folder case by the first valid manager record.
            this.DeviceType = CommonConst.DEVICETYPE_ALLINONE;

            var managers = new List<VrecMoveManagerInfo>();
            // For a single file, DirPathCard stays null and no record files are read, so there are
            // no managers or events, and the lone chapter forms one trip.
            if (File.Exists(path))
            {
                // PCのファイル: 1トリップ1チャプター
                this.chapterList.Add(new ChapterData(path));
            }
            else
            {
                // Trimming first stops a trailing separator from making GetDirectoryName return
                // the folder itself: "E:\MOVE\" becomes "E:\MOVE", whose parent is "E:\".
                this.DirPathCard = Path.GetDirectoryName(path.TrimEnd('\\', '/'));

                // A missing file reads as an empty array, so the loop runs zero times.
                byte[] buf = ReadFile(FileUtil.CombinePath(this.DirPathCard, CommonConst.FILE_NAME_VREC));
                foreach (int offset in GetRecordOffsets(buf))
                {
                    if (managers.Count == 0)
                    {
                        // Only the first record with a readable time sets the device type, from
                        // byte 28 of that record.
                        this.DeviceType = buf[offset + 28];
                    }
                    managers.Add(new VrecMoveManagerInfo(buf, offset));
                }

                buf = ReadFile(FileUtil.CombinePath(this.DirPathCard, CommonConst.FILE_NAME_PRCT));
                foreach (int offset in GetRecordOffsets(buf))
                {
                    this.MoveProtectInfoList.Add(new MoveProtectInfo(buf, offset));
                }
                this.MoveProtectInfoList = this.MoveProtectInfoList.OrderBy(mpi => mpi.DateTime).ToList();

                foreach (string file in FileUtil.GetMoveFiles(path))
                {
                    this.chapterList.Add(new ChapterData(file));
                }
                // Sorting is required because trip splitting compares each chapter with the one
                // before it.
                this.chapterList.Sort((a, b) => a.StartTime.CompareTo(b.StartTime));
            }

            // 前の録画開始から REC_SPAN を超えて始まる録画は新しいトリップ
            TripData trip = null;
            ChapterData prev = null;
            foreach (ChapterData chapter in this.chapterList)
            {
                // The gap is measured between consecutive chapter starts, not from the trip's
                // first chapter. A chapter starting exactly REC_SPAN ms after the previous one
                // stays in the same trip; one ms later starts a new trip.
                if (prev == null || (chapter.StartTime - prev.StartTime).TotalMilliseconds > CommonConst.REC_SPAN)
                {
                    trip = new TripData();
                    this.TripList.Add(trip);
                    // Resetting prev means the first chapter of each trip has no PrevChapterData,
                    // so links never cross trips.
                    prev = null;
                }
                chapter.Parent = trip;
                chapter.PrevChapterData = prev;
                // Matching requires exactly equal times; with no match the chapter gets null.
                chapter.VrecMoveManagerInfo = managers.FirstOrDefault(m => m.DateTime == chapter.StartTime);
                trip.ChapterDataList.Add(chapter);
                prev = chapter;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// カードのルート(MOVE の親フォルダ、PCのファイルでは null)
        /// </summary>
        public string DirPathCard { get; }

        /// <summary>
        /// トリップ(時刻順)
        /// </summary>
        public List<TripData> TripList { get; }

        /// <summary>
        /// MOV_PRCT.DAT の記録(時刻順)
        /// </summary>
        public List<MoveProtectInfo> MoveProtectInfoList { get; }

        /// <summary>
        /// 取付方法(CommonConst.DEVICETYPE_ALLINONE / DEVICETYPE_SEPARATE)
        /// </summary>
        public int DeviceType { get; }

        #endregion

        #region メソッド

        /// <summary>
        /// サムネイル作成をバックグラウンドで開始する
        /// </summary>
        public void StartCreateThumbnail()
        {
            // As a background thread it does not keep the process alive at exit. The events it
            // raises run on this thread, not the UI thread.
            var thread = new Thread(this.CreateThumbnails);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// イベントのクリップを取得する
        /// </summary>
        /// <param name="mpi">イベント</param>
        /// <param name="chapterDataList">イベントを含むトリップのチャプター</param>
        /// <param name="tripIndex">トリップの番号</param>
        /// <param name="startChapterIndex">クリップが始まるチャプターの番号</param>
        /// <param name="startTime">そのチャプター内のクリップ開始位置(ms)</param>
        public void GetEventChapter(MoveProtectInfo mpi, out List<ChapterData> chapterDataList, out int tripIndex, out int startChapterIndex, out int startTime)
        {
            // The clip begins EVENT_TIME_SPAN_FRONT ms before the record time; the surveillance
            // variant uses 0.
            this.GetClip(mpi, CommonConst.EVENT_TIME_SPAN_FRONT, out chapterDataList, out tripIndex, out startChapterIndex, out startTime);
        }

        /// <summary>
        /// 防犯記録のクリップを取得する(引数は GetEventChapter と同じ)
        /// </summary>
        public void GetSurveillanceChapter(MoveProtectInfo mpi, out List<ChapterData> chapterDataList, out int tripIndex, out int startChapterIndex, out int startTime)
        {
            this.GetClip(mpi, 0, out chapterDataList, out tripIndex, out startChapterIndex, out startTime);
        }

        /// <summary>
        /// 記録の時刻を含むチャプターを取得する
        /// </summary>
        /// <returns>なければ null</returns>
        public ChapterData GetEventChapterData(MoveProtectInfo mpi)
        {
            // Because chapterList is sorted by start, this finds the latest chapter starting at or
            // before the record time. The time must also fall before that chapter's end. For
            // example, with a start of 10:00:00 and Length 60000, 10:00:59.999 is found but
            // 10:01:00 returns null.
            ChapterData chapter = this.chapterList.LastOrDefault(c => c.StartTime <= mpi.DateTime);
            if (chapter != null && mpi.DateTime < chapter.StartTime.AddMilliseconds(chapter.Length))
            {
                return chapter;
            }
            return null;
        }

        /// <summary>
        /// サムネイル作成を止め、読み込んだデータを解放する
        /// </summary>
        public void Dispose()
        {
            // The worker checks the flag only between items, so an item already in progress still
            // finishes.
            this.isDisposed = true;
            this.CreatedProtectThumbnail = null;
            this.CreatedSurveillanceThumbnail = null;
            foreach (ChapterData chapter in this.chapterList)
            {
                chapter.Release();
            }
        }

        /// <summary>
        /// クリップ開始位置を求める
        /// </summary>
        /// <param name="front">記録時刻からクリップ開始までの時間(ms)</param>
        private void GetClip(MoveProtectInfo mpi, int front, out List<ChapterData> chapterDataList, out int tripIndex, out int startChapterIndex, out int startTime)
        {
            // These defaults are the not-found result: a null list, index -1 and time 0.
            chapterDataList = null;
            tripIndex = -1;
            startChapterIndex = -1;
            startTime = 0;

            ChapterData chapter = this.GetEventChapterData(mpi);
            if (chapter == null)
            {
                return;
            }
            chapterDataList = chapter.Parent.ChapterDataList;
            tripIndex = this.TripList.IndexOf(chapter.Parent);

            // クリップ開始を含むチャプターまでさかのぼる(トリップ先頭より前なら先頭から)
            DateTime start = mpi.DateTime.AddMilliseconds(-front);
            int index = chapterDataList.IndexOf(chapter);
            // The loop walks back while the clip start precedes the chapter start, stopping at the
            // trip's first chapter. For example, with chapters at 10:00:00 and 10:01:00, each
            // 60000 ms long, a record at 10:01:05 and front 10000, the clip starts at 10:00:55:
            // index 1 steps back to 0 and startTime becomes 55000.
            while (index > 0 && start < chapterDataList[index].StartTime)
            {
                index--;
            }
            // A start earlier than the trip's first chapter is clamped to 0, so the clip begins at
            // the top of the recording.
            startTime = Math.Max(0, (int)(start - chapterDataList[index].StartTime).TotalMilliseconds);
            // 録画の切れ目に始まる場合は次のチャプターの先頭から
            if (startTime >= chapterDataList[index].Length)
            {
                // If the first chapter in that example were only 50000 ms long, 55000 would lie in
                // the gap after it, so the clip starts at 0 in chapter 1 instead.
                index++;
                startTime = 0;
            }
            startChapterIndex = index;
        }

        /// <summary>
        /// 各トリップ先頭チャプターと各記録のサムネイルを作る(バックグラウンド)
        /// </summary>
        private void CreateThumbnails()
        {
            foreach (TripData trip in this.TripList)
            {
                if (this.isDisposed)
                {
                    return;
                }
                try
                {
                    // Only each trip's first chapter is processed; a failure is swallowed so the
                    // remaining trips still get thumbnails.
                    trip.ChapterDataList[0].GetPathThumbnail(true);
                }
                catch (Exception)
                {
                    // 作れなければサムネイルなし
                }
            }
            foreach (MoveProtectInfo mpi in this.MoveProtectInfoList)
            {
                if (this.isDisposed)
                {
                    return;
                }
                try
                {
                    ChapterData chapter = this.GetEventChapterData(mpi);
                    if (chapter == null)
                    {
                        continue;
                    }
                    // The frame time is the record's offset in ms from the start of its chapter.
                    mpi.PathThumbnail = CreateThumbnail(chapter.PathMp4, (int)(mpi.DateTime - chapter.StartTime).TotalMilliseconds);
                    if (mpi.PathThumbnail == null)
                    {
                        continue;
                    }
                    // Surveillance records and other events go to separate events; handlers run on
                    // this background thread.
                    if (mpi.Detect == MoveProtectInfo.DetectStatus.SURV)
                    {
                        this.CreatedSurveillanceThumbnail?.Invoke(mpi, EventArgs.Empty);
                    }
                    else
                    {
                        this.CreatedProtectThumbnail?.Invoke(mpi, EventArgs.Empty);
                    }
                }
                catch (Exception)
                {
                    // 作れなければサムネイルなし
                }
            }
        }

        /// <summary>
        /// 録画の time(ms) の画像をサムネイルにする
        /// </summary>
        /// <returns>サムネイルのパス(失敗時 null)</returns>
        internal static string CreateThumbnail(string pathMovie, int time)
        {
            Directory.CreateDirectory(CommonConst.DIR_PATH_THUMB);
            // A new GUID in "N" form (32 hex digits) gives each thumbnail its own file name, so
            // repeated runs do not overwrite earlier files.
            string path = FileUtil.CombinePath(CommonConst.DIR_PATH_THUMB, Guid.NewGuid().ToString("N") + ".jpg");
            return new FfmpegUtil().CreateThumbnail(pathMovie, path, time) ? path : null;
        }

        /// <summary>
        /// 16桁(yyyyMMddHHmmssff)の時刻を読む
        /// </summary>
        internal static bool ParseTime(string digits, out DateTime time)
        {
            // "ff" reads hundredths of a second. Text that is not exactly this pattern returns
            // false and leaves time as DateTime.MinValue.
            return DateTime.TryParseExact(digits, "yyyyMMddHHmmssff", CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }

        /// <summary>
        /// ビッグエンディアンの整数を読む
        /// </summary>
        internal static int ReadInt(byte[] buf, int offset, int length)
        {
            int value = 0;
            for (int i = 0; i < length; i++)
            {
                // Each byte shifts the previous bytes up by one; for example, bytes 0x01 0x02 give
                // 0x0102 = 258.
                value = (value << 8) | buf[offset + i];
            }
            return value;
        }

        /// <summary>
        /// ファイルを読む(なければ空)
        /// </summary>
        private static byte[] ReadFile(string path)
        {
            return File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        /// <summary>
        /// 時刻の読める36バイト記録の位置
        /// </summary>
        private static IEnumerable<int> GetRecordOffsets(byte[] buf)
        {
            // The loop steps in MOVE_FILE_SIZE-byte records, so a trailing partial record is
            // ignored, and it skips records whose time does not parse.
            for (int offset = 0; offset + CommonConst.MOVE_FILE_SIZE <= buf.Length; offset += CommonConst.MOVE_FILE_SIZE)
            {
                if (ReadTime(buf, offset) != DateTime.MinValue)
                {
                    yield return offset;
                }
            }
        }

        /// <summary>
        /// 記録の時刻
        /// </summary>
        internal static DateTime ReadTime(byte[] buf, int offset)
        {
            DateTime time;
            // The first 16 bytes are decoded as ASCII. A failed parse leaves DateTime.MinValue,
            // which GetRecordOffsets treats as an unreadable record.
            ParseTime(Encoding.ASCII.GetString(buf, offset, 16), out time);
            return time;
        }

        #endregion
    }
}
