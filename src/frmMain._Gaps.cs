// 仮宣言(issue 9 で置き換える)
using System;
using System.Drawing;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder
{
    public partial class frmMain
    {
        private void CloseFile() { }
        private bool ReadFile(string path) { throw new NotImplementedException(); }
        private bool ChangeRecSelectRow(int tripIndex, int chapterIndex) { throw new NotImplementedException(); }
        private bool ChangeEventSelectRow(int index) { throw new NotImplementedException(); }
        private bool ChangeSurveillanceSelectRow(int index) { throw new NotImplementedException(); }
        private void notifyTabInfo(string tabId, int index) { throw new NotImplementedException(); }
        private void GetMaxGImage(double maxG, out Image image, out Image pushedImage) { image = null; pushedImage = null; }
        private void CreateMapSurveillancePoint() { }
        private void Chapter_CreatedRecThumbnail(ChapterData sender, EventArgs e) { }
        private void Chapter_CreatedChapterThumbnail(ChapterData sender, EventArgs e) { }
        private void cardData_CreatedProtectThumbnail(MoveProtectInfo sender, EventArgs e) { }
        private void cardData_CreatedSurveillanceThumbnail(MoveProtectInfo sender, EventArgs e) { }
    }
}
