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

    public static class PictureDataUtil
    {
        public static VideoFrame GetCameraFrame(List<ChapterData> chapterDataList, int sumFrameTimeSpan) { throw new NotImplementedException(); }
    }

}
