// 仮宣言(issue 6 で置き換える): controls, declarations only.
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
}
