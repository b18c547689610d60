// Stand-in for DirectShow (DirectShowLib): the VMR9 renderer; it keeps its mode, window and rectangles and draws nothing.
// With no decoder here the video's native size is not known: it reports 0×0.
using System;

namespace DirectShowLib
{
    /// <summary>
    /// ビデオレンダラ(VMR9)
    /// </summary>
    public class VideoMixingRenderer9 : IBaseFilter, IVMRFilterConfig9, IVMRWindowlessControl9
    {
        /// <summary>
        /// 描画方式
        /// </summary>
        private VMR9Mode mode;

        /// <summary>
        /// 描画先のウィンドウ
        /// </summary>
        private IntPtr clippingWindow;

        /// <summary>
        /// 映像の切り出し元と描画先
        /// </summary>
        private DsRect source, destination;

        public int SetRenderingMode(VMR9Mode mode)
        {
            this.mode = mode;
            return 0;
        }

        public int GetNativeVideoSize(out int lpWidth, out int lpHeight, out int lpARWidth, out int lpARHeight)
        {
            lpWidth = lpHeight = lpARWidth = lpARHeight = 0;
            return 0;
        }

        public int SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect)
        {
            this.source = lpSRCRect;
            this.destination = lpDSTRect;
            return 0;
        }

        public int SetVideoClippingWindow(IntPtr hwnd)
        {
            this.clippingWindow = hwnd;
            return 0;
        }

        public int RepaintVideo(IntPtr hwnd, IntPtr hdc)
        {
            return 0;
        }
    }
}
