using DataLibrary.Pictures.Frame;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Types;
using System.Collections.Generic;

namespace SportsDriveRecorder.Util
{
    /// <summary>
    /// 映像データの操作
    /// </summary>
    public static class PictureDataUtil
    {
        /// <summary>
        /// チャプター一覧の通し時間(ms)のフレームを取得する(終端より後は最終フレーム)
        /// </summary>
        /// <param name="chapterDataList">チャプター一覧</param>
        /// <param name="sumFrameTimeSpan">通し時間(ms)</param>
        /// <returns></returns>
        public static VideoFrame GetCameraFrame(List<ChapterData> chapterDataList, int sumFrameTimeSpan)
        {
            int offset = 0;
            for (int i = 0; i < chapterDataList.Count; i++)
            {
                PictureData pic = chapterDataList[i].GetPictureData(true);
                if (sumFrameTimeSpan < offset + pic.GetFrameTimeSpan || i == chapterDataList.Count - 1)
                {
                    return pic.Video.GetCameraFrames(0, sumFrameTimeSpan - offset, true);
                }
                offset += pic.GetFrameTimeSpan;
            }
            return null;
        }
    }
}
