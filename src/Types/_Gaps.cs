// 仮宣言(issue 4 で置き換える): the card model, declarations only.
using System;
using System.Collections.Generic;
using DataLibrary.Pictures.Types;

namespace SportsDriveRecorder.Types
{
    public class CardData
    {
        public delegate void CreatedProtectThumbnailHandler(MoveProtectInfo sender, EventArgs e);
        public delegate void CreatedSurveillanceThumbnailHandler(MoveProtectInfo sender, EventArgs e);
        public event CreatedProtectThumbnailHandler CreatedProtectThumbnail;
        public event CreatedSurveillanceThumbnailHandler CreatedSurveillanceThumbnail;

        /// <param name="path">a folder of recordings (a card's or a backup's MOVE) or one recording file</param>
        public CardData(string path) { throw new NotImplementedException(); }
        /// カードのルート(MOVE の親フォルダ、PC のファイルでは null)
        public string DirPathCard { get; }
        public List<TripData> TripList { get; }
        /// MOV_PRCT.DAT の記録 (時刻順)
        public List<MoveProtectInfo> MoveProtectInfoList { get; }
        /// 取付方法: CommonConst.DEVICETYPE_ALLINONE (also without a manager file) or DEVICETYPE_SEPARATE
        public int DeviceType { get; }
        /// サムネイル作成をバックグラウンドで開始する
        public void StartCreateThumbnail() { throw new NotImplementedException(); }
        public void GetEventChapter(MoveProtectInfo mpi, out List<ChapterData> chapterDataList, out int tripIndex, out int startChapterIndex, out int startTime) { throw new NotImplementedException(); }
        public void GetSurveillanceChapter(MoveProtectInfo mpi, out List<ChapterData> chapterDataList, out int tripIndex, out int startChapterIndex, out int startTime) { throw new NotImplementedException(); }
        public ChapterData GetEventChapterData(MoveProtectInfo mpi) { throw new NotImplementedException(); }
        public void Dispose() { }
    }

    public class TripData
    {
        public List<ChapterData> ChapterDataList { get; }
    }

    public class ChapterData
    {
        public delegate void CreatedThumbnailHandler(ChapterData sender, EventArgs e);
        public event CreatedThumbnailHandler CreatedThumbnail;
        public TripData Parent { get; }
        public ChapterData PrevChapterData { get; }
        public DateTime StartTime { get; }
        public string PathMp4 { get; }
        public VrecMoveManagerInfo VrecMoveManagerInfo { get; }
        public PictureData GetPictureData(bool isLoad) { throw new NotImplementedException(); }
        public string GetPathThumbnail(bool isCreate) { throw new NotImplementedException(); }
    }

    public class MoveProtectInfo
    {
        /// byte 28 of a MOV_PRCT.DAT record
        public enum DetectStatus : byte { NON = 0, GSENSOR = 1, EXTSW = 2, SURV = 3 }
        public DateTime DateTime { get; }
        public DetectStatus Detect { get; }
        public ushort PosWest { get; }
        public int Longitude { get; }
        public ushort PosSouth { get; }
        public int Latitude { get; }
        public string PathThumbnail { get; }
    }

    public class VrecMoveManagerInfo
    {
        public DateTime DateTime { get; }
        public ushort PosWest { get; }
        public int Longitude { get; }
        public ushort PosSouth { get; }
        public int Latitude { get; }
    }
}
