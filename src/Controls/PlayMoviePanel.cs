/*
 * Plays a list of chapter MP4 files as one timeline in milliseconds, using a DirectShow graph
 * whose windowless VMR9 renderer draws into pnlVideo. Open renders the start chapter, builds
 * cumulative chapterStarts and sets the range minValue..maxValue: the whole trip for Movie, a span
 * from startTime otherwise. Seek clamps into that range, picks the chapter, rebuilds the graph
 * when the chapter changes and sets the position inside the file. While playing, the timer polls
 * the graph position and seeks forward, crossing chapters and stopping at maxValue. Close returns
 * to the unloaded state, and IsFilter gates the public operations.
 */
using DataLibrary.Pictures.Frame;
using DataLibrary.Pictures.Types;
using DirectShowLib;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;
using SportsDriveRecorder.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 動画再生パネル
    /// </summary>
    public partial class PlayMoviePanel : UserControl
    {
        #region イベント

        /// <summary>
        /// 拡大状態の変化
        /// </summary>
        public event EventHandler ChangeZoomState;

        /// <summary>
        /// 再生状態の変化
        /// </summary>
        public event EventHandler ChangePlayState;

        /// <summary>
        /// 再生位置の変化
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// ユーザー操作による再生位置の変化
        /// </summary>
        public event EventHandler UserValueChanged;

        /// <summary>
        /// チャプターの変化
        /// </summary>
        public event EventHandler IndexChanged;

        /// <summary>
        /// 最後のチャプターより次へ
        /// </summary>
        public event EventHandler NextTrip;

        /// <summary>
        /// 最初のチャプターより前へ
        /// </summary>
        public event EventHandler PrevTrip;

        /// <summary>
        /// 読み込み後の最初の再生
        /// </summary>
        public event EventHandler ValuePlayFirstChanged;

        /// <summary>
        /// 動画ファイルが読み込めない
        /// </summary>
        public event EventHandler PlayMoveNotFound;

        #endregion

        #region 変数

        /// <summary>
        /// 読み込んだチャプター一覧
        /// </summary>
        private List<ChapterData> chapterDataList = new List<ChapterData>();

        /// <summary>
        /// 各チャプターの開始位置(ms、末尾は全体の長さ)
        /// </summary>
        private int[] chapterStarts = new int[1];

        /// <summary>
        /// 再生位置(ms)
        /// </summary>
        private int value;

        /// <summary>
        /// 読み込んだ範囲の開始(ms)
        /// </summary>
        private int minValue;

        /// <summary>
        /// 読み込んだ範囲の終了(ms)
        /// </summary>
        private int maxValue;

        /// <summary>
        /// 現在のチャプター
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// 再生状態
        /// </summary>
        private CommonConst.PlayStatus playStatus = CommonConst.PlayStatus.Stop;

        /// <summary>
        /// 読み込み後に再生したか
        /// </summary>
        private bool isPlayed;

        /// <summary>
        /// 範囲指定中
        /// </summary>
        private bool selectFrame;

        /// <summary>
        /// フィルタグラフ
        /// </summary>
        private IGraphBuilder graphBuilder;

        /// <summary>
        /// 再生制御
        /// </summary>
        private IMediaControl mediaControl;

        /// <summary>
        /// 再生位置
        /// </summary>
        private IMediaPosition mediaPosition;

        /// <summary>
        /// 映像の描画(VMR9 のウィンドウレス制御)
        /// </summary>
        private IVMRWindowlessControl9 windowlessControl;

        /// <summary>
        /// 拡大倍率(1 は拡大なし)
        /// </summary>
        private double scale = 1;

        /// <summary>
        /// 全画面表示中のツールチップ
        /// </summary>
        private ToolTip otherTooltip;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PlayMoviePanel()
        {
            InitializeComponent();
            // Tooltips go on the panel's own ToolTip until OtherTooltip supplies another.
            this.SetToolTips(this.toolTip);
            // Nothing is loaded yet, so this disables the buttons and the track bar.
            this.UpdateControls();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 再生状態(未読み込みは Stop)
        /// </summary>
        public CommonConst.PlayStatus PlayStatus
        {
            get { return this.playStatus; }
        }

        /// <summary>
        /// 再生種別
        /// </summary>
        public CommonConst.PlayType PlayType { get; private set; }

        /// <summary>
        /// 読み込んだチャプター一覧
        /// </summary>
        public List<ChapterData> ChapterDataList
        {
            get { return this.chapterDataList; }
        }

        /// <summary>
        /// 現在のチャプター(未読み込みは null)
        /// </summary>
        public ChapterData CurrentChapterData
        {
            // A non-null graph only exists after a successful Render, which has set currentIndex
            // to a valid chapter.
            get { return this.IsFilter ? this.chapterDataList[this.currentIndex] : null; }
        }

        /// <summary>
        /// 現在のチャプターの映像データ(未読み込みは null)
        /// </summary>
        public PictureData CurrentPictureData
        {
            get { return this.IsFilter ? this.CurrentChapterData.GetPictureData(true) : null; }
        }

        /// <summary>
        /// 全画面表示中にボタンが使うツールチップ
        /// </summary>
        public ToolTip OtherTooltip
        {
            get { return this.otherTooltip; }
            set
            {
                this.otherTooltip = value;
                // Setting null puts the tooltips back on the panel's own ToolTip.
                this.SetToolTips(value ?? this.toolTip);
            }
        }

        /// <summary>
        /// 再生位置(チャプター一覧の通算 ms)
        /// </summary>
        public int Value
        {
            get { return this.value; }
            // Setting goes through Seek as a non-user change, so the value is clamped to the
            // loaded range and raises ValueChanged rather than UserValueChanged; it is ignored
            // when nothing is loaded.
            set { this.Seek(value, false); }
        }

        /// <summary>
        /// 読み込んだ範囲の開始(ms)
        /// </summary>
        public int MinValue
        {
            get { return this.minValue; }
        }

        /// <summary>
        /// 現在のチャプター番号
        /// </summary>
        public int CurrentIndex
        {
            get { return this.currentIndex; }
        }

        /// <summary>
        /// 現在のチャプター内のフレーム番号
        /// </summary>
        public int CurrentFrame
        {
            get
            {
                PictureData picture = this.CurrentPictureData;
                if (picture == null)
                {
                    return 0;
                }
                // The frame spacing is taken from the first two frames; with fewer than two frames
                // the result is 0.
                IList<VideoFrame> frames = picture.Video.GetCameraFrames(0).Values;
                if (frames.Count < 2)
                {
                    return 0;
                }
                double interval = (frames[1].Time - frames[0].Time).TotalMilliseconds;
                // E.g. frames 33.3 ms apart and 1000 ms into the chapter give frame 30; the result
                // is capped at the last frame index.
                int frame = (int)((this.value - this.chapterStarts[this.currentIndex]) / interval);
                return Math.Min(frame, frames.Count - 1);
            }
        }

        /// <summary>
        /// 範囲指定中
        /// </summary>
        public bool SelectFrame
        {
            get { return this.selectFrame; }
            set
            {
                this.selectFrame = value;
                if (value)
                {
                    // Turning selection on records the current position as the start; turning it
                    // off keeps the last recorded start.
                    this.SelectStartSumFrameTS = this.value;
                }
            }
        }

        /// <summary>
        /// 範囲指定の開始位置(ms)
        /// </summary>
        public int SelectStartSumFrameTS { get; private set; }

        /// <summary>
        /// フィルタグラフを構築済み(読み込み済み)
        /// </summary>
        public bool IsFilter
        {
            get { return this.graphBuilder != null; }
        }

        /// <summary>
        /// 通常速度で再生
        /// </summary>
        public bool IsSettingRatePlay
        {
            get { return true; }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 読み込む: Movie はトリップを startChapterIndex の先頭から、Event/Surveillance はクリップ(startChapterIndex の startTime ms から)
        /// </summary>
        public void Open(CommonConst.PlayType playType, List<ChapterData> chapterDataList, int startChapterIndex, int startTime)
        {
            // Close comes first so the previous graph and state are discarded; it also replaces
            // chapterDataList, so the argument is assigned afterwards.
            this.Close();
            this.PlayType = playType;
            this.chapterDataList = chapterDataList;
            // On failure, Render has already closed the panel and raised PlayMoveNotFound, leaving
            // nothing loaded.
            if (!this.Render(startChapterIndex))
            {
                return;
            }

            // chapterStarts[i] is the timeline start of chapter i, and the extra last entry is the
            // total length, e.g. spans 60000 and 45000 give {0, 60000, 105000}.
            this.chapterStarts = new int[chapterDataList.Count + 1];
            for (int i = 0; i < chapterDataList.Count; i++)
            {
                this.chapterStarts[i + 1] = this.chapterStarts[i] + chapterDataList[i].GetPictureData(true).GetFrameTimeSpan;
            }
            int total = this.chapterStarts[chapterDataList.Count];
            if (playType == CommonConst.PlayType.Movie)
            {
                this.minValue = 0;
                this.maxValue = total;
                this.value = this.chapterStarts[startChapterIndex];
            }
            else
            {
                // Event clips cover the front and back spans together, while other clip types use
                // only the back span.
                int span = (playType == CommonConst.PlayType.Event)
                    ? CommonConst.EVENT_TIME_SPAN_FRONT + CommonConst.EVENT_TIME_SPAN_BACK
                    : CommonConst.SURV_TIME_SPAN_BACK;
                this.minValue = this.chapterStarts[startChapterIndex] + startTime;
                // The end of the range is clipped to the total, so it never runs past the last
                // chapter.
                this.maxValue = Math.Min(this.minValue + span, total);
                this.value = this.minValue;
            }
            // The graph position is in seconds within the chapter file, so Movie starts at 0 and a
            // clip starts at startTime / 1000.
            this.mediaPosition.put_CurrentPosition((this.value - this.chapterStarts[startChapterIndex]) / 1000.0);
            // The range is set before Value, which must lie within the track bar's Minimum and
            // Maximum.
            this.trackBar.Minimum = this.minValue;
            this.trackBar.Maximum = this.maxValue;
            this.trackBar.Value = this.value;
            this.UpdateControls();

            // IndexChanged fires before ValueChanged, so listeners know the new chapter when they
            // handle the position.
            IndexChanged?.Invoke(this, EventArgs.Empty);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 閉じる(フィルタグラフを解放し未読み込みに戻す)
        /// </summary>
        public void Close()
        {
            this.timer.Stop();
            if (this.mediaControl != null)
            {
                // The old graph is stopped before its references are dropped.
                this.mediaControl.Stop();
            }
            this.graphBuilder = null;
            this.mediaControl = null;
            this.mediaPosition = null;
            this.windowlessControl = null;
            this.chapterDataList = new List<ChapterData>();
            this.chapterStarts = new int[1];
            // This returns to the unloaded layout, where chapterStarts holds a single 0 entry.
            this.value = this.minValue = this.maxValue = this.currentIndex = 0;
            this.playStatus = CommonConst.PlayStatus.Stop;
            this.isPlayed = false;
            this.selectFrame = false;
            // windowlessControl is already null here, so ResetScale only resets the factor and
            // raises ChangeZoomState if the panel was zoomed.
            this.ResetScale();
            // Both bounds at 0 also force the track bar's value to 0.
            this.trackBar.Minimum = this.trackBar.Maximum = 0;
            this.UpdateControls();
        }

        /// <summary>
        /// 再生する
        /// </summary>
        public void Play()
        {
            if (!this.IsFilter || this.playStatus == CommonConst.PlayStatus.Play)
            {
                return;
            }
            // 終端からは先頭に戻して再生
            if (this.value >= this.maxValue)
            {
                // Seeking back may rebuild the graph for an earlier chapter, and a failed Render
                // closes the panel, hence the second IsFilter check.
                this.Seek(this.minValue, false);
                if (!this.IsFilter)
                {
                    return;
                }
            }
            this.mediaControl.Run();
            // Play status also starts the position-polling timer.
            this.SetPlayStatus(CommonConst.PlayStatus.Play);
            if (!this.isPlayed)
            {
                this.isPlayed = true;
                // This fires once per Open, because Close resets isPlayed.
                ValuePlayFirstChanged?.Invoke(this, EventArgs.Empty);
            }
            ChangePlayState?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 一時停止する
        /// </summary>
        public void Pause()
        {
            // Pause is accepted from Stop as well as Play; only a repeated Pause is ignored.
            if (!this.IsFilter || this.playStatus == CommonConst.PlayStatus.Pause)
            {
                return;
            }
            this.mediaControl.Pause();
            this.SetPlayStatus(CommonConst.PlayStatus.Pause);
            ChangePlayState?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 拡大中か
        /// </summary>
        public bool IsZoom()
        {
            return this.scale > 1;
        }

        /// <summary>
        /// 拡大を解除する
        /// </summary>
        public void ResetScale()
        {
            if (this.IsZoom())
            {
                this.scale = 1;
                this.UpdateVideoPosition();
                // The event is raised only when the zoom was actually on, whereas SetScale raises
                // it on every call above 1.
                ChangeZoomState?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 拡大する(1 以下は拡大を解除する)
        /// </summary>
        public void SetScale(double scale)
        {
            if (scale <= 1)
            {
                // Factors of 1 or less are never stored; they turn the zoom off instead.
                this.ResetScale();
                return;
            }
            this.scale = scale;
            this.UpdateVideoPosition();
            ChangeZoomState?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 再生位置のフレームの時刻(未読み込みは DATETIME_LABEL_NODATA)
        /// </summary>
        public override string ToString()
        {
            if (!this.IsFilter)
            {
                return CommonConst.DATETIME_LABEL_NODATA;
            }
            // The frame is looked up by whole-timeline milliseconds, not by the position within
            // the current chapter.
            return PictureDataUtil.GetCameraFrame(this.chapterDataList, this.value).Time.ToString("yyyy.MM.dd HH:mm:ss");
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// チャプターのフィルタグラフを構築する(読めない時は閉じて PlayMoveNotFound)
        /// </summary>
        private bool Render(int index)
        {
            // The new graph is built alongside the current one, which keeps playing until the new
            // file has rendered.
            IGraphBuilder graph = (IGraphBuilder)new FilterGraph();
            IBaseFilter vmr = (IBaseFilter)new VideoMixingRenderer9();
            // Adding VMR9 before RenderFile lets the graph connect the video stream to it, and
            // windowless mode is configured before any pins connect.
            DsError.ThrowExceptionForHR(graph.AddFilter(vmr, "VMR9"));
            // 映像パネルに描画させる
            DsError.ThrowExceptionForHR(((IVMRFilterConfig9)vmr).SetRenderingMode(VMR9Mode.Windowless));
            IVMRWindowlessControl9 windowless = (IVMRWindowlessControl9)vmr;
            // Video is clipped to pnlVideo, and reading Handle creates that panel's window if it
            // does not exist yet.
            DsError.ThrowExceptionForHR(windowless.SetVideoClippingWindow(this.pnlVideo.Handle));
            // RenderFile reports failure as a negative HRESULT, while the earlier setup calls
            // throw on failure instead.
            if (graph.RenderFile(this.chapterDataList[index].PathMp4, null) < 0)
            {
                // Close also discards the current graph, so a failed chapter change during
                // playback leaves the panel unloaded.
                this.Close();
                PlayMoveNotFound?.Invoke(this, EventArgs.Empty);
                return false;
            }
            if (this.mediaControl != null)
            {
                // The old graph is stopped only after the new file has rendered successfully.
                this.mediaControl.Stop();
            }
            this.graphBuilder = graph;
            this.mediaControl = (IMediaControl)graph;
            this.mediaPosition = (IMediaPosition)graph;
            this.windowlessControl = windowless;
            this.UpdateVideoPosition();
            this.currentIndex = index;
            // The current play or pause state carries over to the new graph, so a chapter change
            // during playback keeps running.
            if (this.playStatus == CommonConst.PlayStatus.Play)
            {
                this.mediaControl.Run();
            }
            else if (this.playStatus == CommonConst.PlayStatus.Pause)
            {
                this.mediaControl.Pause();
            }
            return true;
        }

        /// <summary>
        /// 再生位置を移動する(チャプターが変われば構築し直す)
        /// </summary>
        private void Seek(int position, bool isUser)
        {
            if (!this.IsFilter)
            {
                return;
            }
            // The position is clamped into the loaded range, e.g. a request past maxValue lands
            // exactly on maxValue.
            position = Math.Max(this.minValue, Math.Min(this.maxValue, position));
            // 範囲の終端以降に始まるチャプターには入らない
            int index = 0;
            // The index advances while the position reaches the next chapter start, but never into
            // a chapter starting at or after maxValue. E.g. starts {0, 60000, 105000} with
            // maxValue 60000 keep position 60000 in chapter 0 at 60 s.
            while (index < this.chapterDataList.Count - 1 && position >= this.chapterStarts[index + 1]
                && this.chapterStarts[index + 1] < this.maxValue)
            {
                index++;
            }
            bool isIndexChanged = (index != this.currentIndex);
            // If Render fails, the panel is already closed and there is nothing left to update.
            if (isIndexChanged && !this.Render(index))
            {
                return;
            }
            this.value = position;
            // The position within the file is timeline milliseconds minus the chapter start,
            // converted to seconds.
            this.mediaPosition.put_CurrentPosition((position - this.chapterStarts[index]) / 1000.0);
            // Setting the track bar value from code does not raise its Scroll event, so this does
            // not loop back into a user seek.
            this.trackBar.Value = position;
            // Repaints so the time overlay follows the new position even while paused.
            this.pnlVideo.Invalidate();
            if (isIndexChanged)
            {
                IndexChanged?.Invoke(this, EventArgs.Empty);
            }
            (isUser ? UserValueChanged : ValueChanged)?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 映像の切り出し元(拡大中は中央の 1/倍率)と描画先(映像パネル全体)を設定する
        /// </summary>
        private void UpdateVideoPosition()
        {
            if (this.windowlessControl == null)
            {
                return;
            }
            int width, height, arWidth, arHeight;
            this.windowlessControl.GetNativeVideoSize(out width, out height, out arWidth, out arHeight);
            // The source is the centred 1/scale of the native frame, e.g. 1280x720 at scale 2
            // gives a 640x360 region starting at (320, 180).
            int w = (int)(width / this.scale);
            int h = (int)(height / this.scale);
            Rectangle dst = this.pnlVideo.ClientRectangle;
            // DsRect takes left, top, right and bottom, hence the offset plus w and h.
            this.windowlessControl.SetVideoPosition(new DsRect((width - w) / 2, (height - h) / 2, (width - w) / 2 + w, (height - h) / 2 + h),
                new DsRect(dst.Left, dst.Top, dst.Right, dst.Bottom));
        }

        /// <summary>
        /// 再生状態を設定する
        /// </summary>
        private void SetPlayStatus(CommonConst.PlayStatus status)
        {
            this.playStatus = status;
            if (status == CommonConst.PlayStatus.Play)
            {
                // The timer runs only while playing, so position polling stops on pause and stop.
                this.timer.Start();
            }
            else
            {
                this.timer.Stop();
            }
            this.UpdateControls();
        }

        /// <summary>
        /// ボタン、シークバー、映像の表示を更新する
        /// </summary>
        private void UpdateControls()
        {
            this.btnPlay.Text = (this.playStatus == CommonConst.PlayStatus.Play) ? "||" : "▶";
            // Every playback control is usable only while a graph is loaded.
            this.btnPrev.Enabled = this.btnPlay.Enabled = this.btnNext.Enabled = this.trackBar.Enabled = this.IsFilter;
            this.pnlVideo.Invalidate();
        }

        /// <summary>
        /// ボタンのツールチップを設定する
        /// </summary>
        private void SetToolTips(ToolTip tip)
        {
            tip.SetToolTip(this.btnPrev, "前のチャプター");
            tip.SetToolTip(this.btnPlay, "再生/一時停止");
            tip.SetToolTip(this.btnNext, "次のチャプター");
        }

        #endregion

        #region イベントハンドラ

        private void timer_Tick(object sender, EventArgs e)
        {
            FilterState state;
            // A timeout of 0 reads the state without waiting; ticks are skipped while the graph is
            // not Running.
            this.mediaControl.GetState(0, out state);
            if (state != FilterState.Running)
            {
                return;
            }
            double seconds;
            this.mediaPosition.get_CurrentPosition(out seconds);
            // Converts the file position to timeline ms. A position past the chapter end is
            // clamped to the next chapter start below, e.g. 60040 with starts {0, 60000} seeks to
            // 60000 and so moves to chapter 1.
            int position = this.chapterStarts[this.currentIndex] + (int)(seconds * 1000);
            if (position >= this.maxValue)
            {
                // 読み込んだ範囲の終端で停止
                this.mediaControl.Stop();
                // The status is set to Stop before seeking, so a Render triggered by the seek
                // leaves the new graph stopped instead of running it.
                this.SetPlayStatus(CommonConst.PlayStatus.Stop);
                // Snaps the position and track bar to the exact end of the range.
                this.Seek(this.maxValue, false);
                ChangePlayState?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // チャプターの終端を越えたら次のチャプターの先頭から
                this.Seek(Math.Min(position, this.chapterStarts[this.currentIndex + 1]), false);
            }
        }

        private void trackBar_Scroll(object sender, EventArgs e)
        {
            // Track bar scrolling is the user-initiated path, so it raises UserValueChanged.
            this.Seek(this.trackBar.Value, true);
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            if (this.playStatus == CommonConst.PlayStatus.Play)
            {
                this.Pause();
            }
            else
            {
                this.Play();
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // If the current chapter starts at or before the range start, there is no earlier
            // chapter in range. Otherwise the seek goes to the previous chapter's start, which
            // Seek raises to minValue if it lies below the range.
            if (this.chapterStarts[this.currentIndex] <= this.minValue)
            {
                PrevTrip?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                this.Seek(this.chapterStarts[this.currentIndex - 1], false);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // A next chapter starting at or beyond the range end counts as leaving the range, so
            // the event is raised instead of seeking.
            if (this.chapterStarts[this.currentIndex + 1] >= this.maxValue)
            {
                NextTrip?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                this.Seek(this.chapterStarts[this.currentIndex + 1], false);
            }
        }

        private void pnlVideo_Paint(object sender, PaintEventArgs e)
        {
            if (this.IsFilter)
            {
                // The windowless renderer repaints through the panel's device context, which is
                // released before Graphics is used again for the text.
                IntPtr hdc = e.Graphics.GetHdc();
                this.windowlessControl.RepaintVideo(this.pnlVideo.Handle, hdc);
                e.Graphics.ReleaseHdc(hdc);
                // Overlays the chapter file name and the timestamp of the current frame on the
                // video.
                TextRenderer.DrawText(e.Graphics, Path.GetFileName(this.CurrentChapterData.PathMp4) + "\n" + this.ToString(),
                    this.Font, this.pnlVideo.ClientRectangle, Color.Gray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        private void pnlVideo_Resize(object sender, EventArgs e)
        {
            // Keeps the destination rectangle matched to the panel's new size.
            this.UpdateVideoPosition();
        }

        #endregion
    }
}
