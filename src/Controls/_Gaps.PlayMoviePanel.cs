// 仮宣言(issue 7 で置き換える): the player, declarations only.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder.Controls
{
    public class PlayMoviePanel : UserControl
    {
        public event EventHandler ChangeZoomState;
        public event EventHandler ChangePlayState;
        public event EventHandler ValueChanged;
        public event EventHandler UserValueChanged;
        public event EventHandler IndexChanged;
        public event EventHandler NextTrip;
        public event EventHandler PrevTrip;
        public event EventHandler ValuePlayFirstChanged;
        public event EventHandler PlayMoveNotFound;

        /// 読み込み: Movie はトリップを startChapterIndex の先頭から、Event/Surveillance はクリップ(startChapterIndex の startTime ms から)
        public void Open(CommonConst.PlayType playType, List<ChapterData> chapterDataList, int startChapterIndex, int startTime) { throw new NotImplementedException(); }
        public void Close() { }
        public CommonConst.PlayStatus PlayStatus { get { return CommonConst.PlayStatus.Stop; } }
        public CommonConst.PlayType PlayType { get; }
        public void Play() { }
        public void Pause() { }
        public ChapterData CurrentChapterData { get; }
        public List<ChapterData> ChapterDataList { get; } = new List<ChapterData>();
        public bool IsZoom() { return false; }
        public void ResetScale() { }
        public ToolTip OtherTooltip { get; set; }
        public int Value { get; set; }
        public int MinValue { get; }
        public int CurrentIndex { get; }
        public int CurrentFrame { get; }
        public bool SelectFrame { get; set; }
        public bool IsFilter { get; }
        public bool IsSettingRatePlay { get; }
        public PictureData CurrentPictureData { get; }
        public int SelectStartSumFrameTS { get; }
    }
}
