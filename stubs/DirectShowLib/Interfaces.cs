// Stand-in for DirectShow (DirectShowLib): the interfaces the viewer calls, named as the library names them.
using System;

namespace DirectShowLib
{
    /// <summary>
    /// フィルタ
    /// </summary>
    public interface IBaseFilter
    {
    }

    /// <summary>
    /// フィルタグラフの構築
    /// </summary>
    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter pFilter, string pName);

        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
    }

    /// <summary>
    /// 再生制御
    /// </summary>
    public interface IMediaControl
    {
        int Run();

        int Pause();

        int Stop();

        int GetState(int msTimeout, out FilterState pfs);
    }

    /// <summary>
    /// 再生位置(秒)
    /// </summary>
    public interface IMediaPosition
    {
        int get_CurrentPosition(out double pllTime);

        int put_CurrentPosition(double llTime);
    }

    /// <summary>
    /// VMR9 の設定
    /// </summary>
    public interface IVMRFilterConfig9
    {
        int SetRenderingMode(VMR9Mode mode);
    }

    /// <summary>
    /// VMR9 のウィンドウレス描画
    /// </summary>
    public interface IVMRWindowlessControl9
    {
        int GetNativeVideoSize(out int lpWidth, out int lpHeight, out int lpARWidth, out int lpARHeight);

        int SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect);

        int SetVideoClippingWindow(IntPtr hwnd);

        int RepaintVideo(IntPtr hwnd, IntPtr hdc);
    }

    /// <summary>
    /// VMR9 の描画方式
    /// </summary>
    public enum VMR9Mode
    {
        Windowless = 2
    }

    /// <summary>
    /// 矩形
    /// </summary>
    public class DsRect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public DsRect(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    /// <summary>
    /// フィルタグラフの状態
    /// </summary>
    public enum FilterState
    {
        Stopped,
        Paused,
        Running
    }
}
