// 仮宣言(issue 10 で置き換える): dialogs, declarations only.
using System;
using System.Windows.Forms;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder.Dialogs
{
    public class MovieTypeSelectDialog : Form
    {
        public enum MovieType { PC, Card, Backup }
        public string DirPathCard { get; set; }
        public string DirPathPC { get; set; }
        public string DirPathBackup { get; set; }
        public Form MainForm { get; set; }
        public MovieType SelectMovieType { get; }
        public string SelectBackupPath { get; }
    }

    public class BackupDialog : Form
    {
        public CardData CardData { get; set; }
        public string PathBackup { get; set; }
        public string FolderName { get; set; }
        public ChapterData PlayChapter { get; set; }
    }

    public class FullscreenDialog : Form
    {
        public ToolTip toolTip = new ToolTip();
    }

    public class CustomDialog : Form { }

    public class StopWatchDialog : UserControl
    {
        public StopWatchStatus Status { get; }
        public int CurrentSumFrameTimeSpan { get; set; }
        public void Stop(int value) { }
        public CommonConst.DispMode DispMode { get; set; }
    }
}
