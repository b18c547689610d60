// Stand-in for DirectShow (DirectShowLib): a filter graph that checks the file, keeps its state and a clock, and decodes and draws nothing.
using System.Diagnostics;
using System.IO;

namespace DirectShowLib
{
    /// <summary>
    /// フィルタグラフ
    /// </summary>
    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaPosition
    {
        /// <summary>
        /// S_OK
        /// </summary>
        private const int S_OK = 0;

        /// <summary>
        /// ファイルが見つからない(HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND))
        /// </summary>
        private const int E_FILE_NOT_FOUND = unchecked((int)0x80070002);

        /// <summary>
        /// 再生中の経過時間
        /// </summary>
        private readonly Stopwatch clock = new Stopwatch();

        /// <summary>
        /// 最後に止めた(シークした)位置(秒)
        /// </summary>
        private double position;

        /// <summary>
        /// 状態
        /// </summary>
        private FilterState state = FilterState.Stopped;

        /// <summary>
        /// Ignores the filter; in DirectShow, AddFilter puts it into the graph.
        /// </summary>
        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            return S_OK;
        }

        /// <summary>
        /// Any existing file succeeds and no filters are built, whereas DirectShow connects decoder
        /// and renderer filters and fails on media it cannot play.
        /// </summary>
        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            return File.Exists(lpcwstrFile) ? S_OK : E_FILE_NOT_FOUND;
        }

        public int Run()
        {
            this.clock.Start();
            this.state = FilterState.Running;
            return S_OK;
        }

        public int Pause()
        {
            this.Hold();
            this.state = FilterState.Paused;
            return S_OK;
        }

        public int Stop()
        {
            this.Hold();
            this.state = FilterState.Stopped;
            return S_OK;
        }

        public int GetState(int msTimeout, out FilterState pfs)
        {
            pfs = this.state;
            return S_OK;
        }

        public int get_CurrentPosition(out double pllTime)
        {
            pllTime = this.position + this.clock.Elapsed.TotalSeconds;
            return S_OK;
        }

        public int put_CurrentPosition(double llTime)
        {
            this.position = llTime;
            if (this.clock.IsRunning)
            {
                this.clock.Restart();
            }
            else
            {
                this.clock.Reset();
            }
            return S_OK;
        }

        /// <summary>
        /// 時計を止めて位置を確定する
        /// </summary>
        private void Hold()
        {
            this.position += this.clock.Elapsed.TotalSeconds;
            this.clock.Reset();
        }
    }
}
