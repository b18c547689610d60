// 仮宣言(issue 6 / 7 で置き換える): controls, declarations only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DataLibrary.Pictures.Frame;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder.Controls
{
    public class PictureButton : Control
    {
        public Image Image { get; set; }
        public Image ImagePushed { get; set; }
    }

    public class PictureToggleButton : Control, IButtonControl
    {
        public bool Checked { get; set; }
        public DialogResult DialogResult { get; set; }
        public void NotifyDefault(bool value) { }
        public void PerformClick() { OnClick(EventArgs.Empty); }
    }

    public class CustomPanel : Panel { }
    public class CustomLabel : Label { }
    public class CustomTabPage : TabPage { }
    public class TabControl : System.Windows.Forms.TabControl { }
    public class DataGridView : System.Windows.Forms.DataGridView
    {
        public int BeforeRowIndex { get; set; }
    }
    public class CustomDataGridViewTextBoxColumn : DataGridViewTextBoxColumn { }
    public class CustomDataGridViewImageColumn : DataGridViewImageColumn { }

    public class SMeterAnalog : Control
    {
        public void ClearContents() { }
        public void SetContents(VideoFrame frame, bool isAnimation) { }
    }

    public class SMeterDigital : Control
    {
        public void ClearContents() { }
        public void SetContents(VideoFrame frame, bool isAnimation) { }
        public void SetContents(VideoFrame frame) { }
    }

    public class CircleChart : Control
    {
        public double MaxG { get; set; }
        public void SetContents(List<ChapterData> chapterDataList) { }
        public void SetMarkerValue(int value, CommonConst.PlayStatus playStatus) { }
    }

    public class LineChart : Control
    {
        public int Value { get; set; }
        public void SetContents(List<ChapterData> chapterDataList) { }
        public int GetLocationToX(Point point) { return -1; }
    }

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
