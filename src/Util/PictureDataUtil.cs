/*
 * Maps a time counted across a whole chapter list onto one chapter and an offset inside it,
 * fetches the camera frame there, and packs a run of such frames into a "frms" record appended to
 * a file. GetChapterIndex does the mapping for both GetCameraFrame and AppendFrames, and
 * ToBigEndian writes every numeric field most significant byte first.
 */
using DataLibrary.Pictures.Frame;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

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
            if (chapterDataList.Count == 0)
            {
                return null;
            }
            // Passed by ref so sumFrameTimeSpan becomes the offset inside the chosen chapter
            // before it is used.
            int index = GetChapterIndex(chapterDataList, ref sumFrameTimeSpan);
            return chapterDataList[index].GetPictureData(true).Video.GetCameraFrames(0, sumFrameTimeSpan, true);
        }

        /// <summary>
        /// 通し時間(ms)のチャプター番号を取得し、時間をチャプター内の時間(ms)にする(終端より後は最終チャプター)
        /// </summary>
        /// <param name="chapterDataList">チャプター一覧</param>
        /// <param name="time">通し時間(ms) → チャプター内の時間(ms)</param>
        /// <returns>チャプター番号</returns>
        public static int GetChapterIndex(List<ChapterData> chapterDataList, ref int time)
        {
            int index = 0;
            // Subtracts whole chapter lengths while the time lies past the current chapter, but
            // stops at the last index, so a time past the end keeps an offset beyond that
            // chapter's length. Lengths 1000, 2000, 1500 with time 2500 give index 1, time 1500;
            // time 5000 gives index 2, time 2000.
            while (index < chapterDataList.Count - 1 && time >= chapterDataList[index].Length)
            {
                time -= chapterDataList[index].Length;
                index++;
            }
            return index;
        }

        /// <summary>
        /// 通し時間 start～end(ms) のフレームを frms ボックスにして動画ファイルの末尾に追加する
        /// </summary>
        /// <param name="path">動画ファイルパス</param>
        /// <param name="chapterDataList">チャプター一覧</param>
        /// <param name="start">開始(ms)</param>
        /// <param name="end">終了(ms)</param>
        public static void AppendFrames(string path, List<ChapterData> chapterDataList, int start, int end)
        {
            // フレーム間隔は開始位置のチャプターのもの
            int time = start;
            PictureData pic = chapterDataList[GetChapterIndex(chapterDataList, ref time)].GetPictureData(true);
            // Integer division of the starting chapter's span by its frame count, e.g. 60000 over
            // 600 frames gives 100, and this one step is kept for samples in later chapters too.
            int interval = pic.GetFrameTimeSpan / pic.Video.GetCameraFrames(0).Count;

            List<VideoFrame> frames = new List<VideoFrame>();
            // Samples from start up to but not including end, so start 0, end 1000 and step 100
            // give 10 frames.
            for (time = start; time < end; time += interval)
            {
                frames.Add(GetCameraFrame(chapterDataList, time));
            }

            List<byte> box = new List<byte>(Encoding.ASCII.GetBytes("frms" + frames[0].Time.ToString("yyyyMMddHHmmssff")));
            box.AddRange(ToBigEndian(interval, 2));
            box.AddRange(ToBigEndian(frames.Count, 4));
            foreach (VideoFrame frame in frames)
            {
                // Bit 0 marks GPS and bit 1 marks IsFrameEnable; each frame adds 20 bytes.
                box.Add((byte)((frame.GPS ? 1 : 0) | (frame.Ex.IsFrameEnable ? 2 : 0)));
                box.Add((byte)frame.Ex.Direction);
                box.AddRange(ToBigEndian(frame.PosWest, 2));
                box.AddRange(ToBigEndian(frame.Longitude, 4));
                box.AddRange(ToBigEndian(frame.PosSouth, 2));
                box.AddRange(ToBigEndian(frame.Latitude, 4));
                box.AddRange(ToBigEndian((long)Math.Round(frame.Sensor.Speed * 10), 2));
                box.AddRange(ToBigEndian((long)Math.Round(frame.Sensor.GForward * 100), 2));
                box.AddRange(ToBigEndian((long)Math.Round(frame.Sensor.GSide * 100), 2));
            }
            // Inserted last because the size is only known now, and the added 4 counts this prefix
            // itself: one frame gives 4+16+2+4+20 = 46 bytes, stored as 50.
            box.InsertRange(0, ToBigEndian(box.Count + 4, 4));

            using (FileStream stream = new FileStream(path, FileMode.Append))
            {
                stream.Write(box.ToArray(), 0, box.Count);
            }
        }

        /// <summary>
        /// ビッグエンディアンのバイト列にする
        /// </summary>
        private static byte[] ToBigEndian(long value, int length)
        {
            byte[] bytes = new byte[length];
            // Fills from the last byte backwards, shifting 8 bits per step; 0x1234 with length 2
            // gives 0x12, 0x34, and higher bits are dropped.
            for (int i = length - 1; i >= 0; i--, value >>= 8)
            {
                bytes[i] = (byte)value;
            }
            return bytes;
        }
    }
}
