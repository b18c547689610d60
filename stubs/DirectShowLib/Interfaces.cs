// Stand-in for DirectShow (DirectShowLib): the interfaces the viewer calls, named as the library names them.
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
    /// フィルタグラフの状態
    /// </summary>
    public enum FilterState
    {
        Stopped,
        Paused,
        Running
    }
}
