// Replacement for the maker's DataLibrary: the frames of a recording.
using System;
using System.Collections.Generic;
using DataLibrary.Pictures.Frame;

namespace DataLibrary.Pictures.Types
{
    /// <summary>
    /// 録画のフレーム情報(カメラはレイヤー0のみ)
    /// </summary>
    public class PictureVideo
    {
        /// <summary>
        /// フレーム番号 → フレーム
        /// </summary>
        private readonly SortedList<int, VideoFrame> frames;

        /// <summary>
        /// フレーム間隔(ms)
        /// </summary>
        private readonly int interval;

        internal PictureVideo(SortedList<int, VideoFrame> frames, int interval)
        {
            this.frames = frames;
            this.interval = interval;
        }

        /// <summary>
        /// レイヤーの全フレームを取得する
        /// </summary>
        public SortedList<int, VideoFrame> GetCameraFrames(int layer)
        {
            return layer == 0 ? this.frames : new SortedList<int, VideoFrame>();
        }

        /// <summary>
        /// 時刻(ms)のフレームを取得する。before = true: 時刻以前の最後、false: 時刻以後の最初(範囲外は端のフレーム)
        /// </summary>
        public VideoFrame GetCameraFrames(int layer, int time, bool before)
        {
            SortedList<int, VideoFrame> list = this.GetCameraFrames(layer);
            if (list.Count == 0)
            {
                return null;
            }
            int index = before ? time / this.interval : (time + this.interval - 1) / this.interval;
            return list.Values[Math.Max(0, Math.Min(list.Count - 1, index))];
        }
    }
}
