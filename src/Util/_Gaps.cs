// 仮宣言(issue 5 で置き換える): utilities, declarations only.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using DataLibrary.Pictures.Frame;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder.Util
{
    public static class KmlUtil
    {
        public static void ExportKmz(List<ChapterData> chapterDataList, int startChapterIndex, int startTime, MoveProtectInfo mpi, string path) { throw new NotImplementedException(); }
        public static void ExportKmz(List<ChapterData> chapterDataList, string path) { throw new NotImplementedException(); }
        public static double ConvS2D(double value, int digits) { throw new NotImplementedException(); }
        public static VideoFrame[] getVideoFrames(PictureData pictureData) { throw new NotImplementedException(); }
        public static VideoFrame[] getVideoFrames(List<ChapterData> chapterDataList, int startSTS, int endSTS) { throw new NotImplementedException(); }
    }

    public static class FontUtil
    {
        public static Font GetFontEurostile(float size) { return new Font(FontFamily.GenericSansSerif, size); }
        public static Font GetFontEurostileBold(float size, FontStyle style) { return new Font(FontFamily.GenericSansSerif, size, style); }
        public static Font GetFontEurostileBoldItalic(float size) { return new Font(FontFamily.GenericSansSerif, size, FontStyle.Bold | FontStyle.Italic); }
    }

    public static class PictureDataUtil
    {
        public static VideoFrame GetCameraFrame(List<ChapterData> chapterDataList, int sumFrameTimeSpan) { throw new NotImplementedException(); }
    }

    public class VersionCheck
    {
        public delegate void DownloadFileCompletedHandler(VersionCheck sender);
        public event DownloadFileCompletedHandler DownloadFileCompleted;
        public void Start() { }
        public bool IsNewVersion(FileVersionInfo fileVersionInfo) { return true; }
    }
}
