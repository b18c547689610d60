/*
 * Lap timer driven by playback position rather than by the clock. The host pushes each position
 * into CurrentSumFrameTimeSpan, and while running the label shows that position minus the one
 * captured at start. The button toggles between starting and stopping. Stop can also be called
 * directly with a position, which freezes the shown lap at that point.
 */
using System;
using System.Windows.Forms;
using SportsDriveRecorder.Const;

namespace SportsDriveRecorder.Dialogs
{
    /// <summary>
    /// ストップウォッチ(再生位置でラップタイムを計る)
    /// </summary>
    public partial class StopWatchDialog : UserControl
    {
        #region private変数

        /// <summary>
        /// 開始時の再生位置(ms)
        /// </summary>
        private int startSumFrameTimeSpan = 0;

        /// <summary>
        /// 現在の再生位置(ms)
        /// </summary>
        private int currentSumFrameTimeSpan = 0;

        #endregion

        #region プロパティ

        /// <summary>
        /// 状態
        /// </summary>
        public StopWatchStatus Status { get; private set; }

        /// <summary>
        /// 現在の再生位置(ms)
        /// </summary>
        public int CurrentSumFrameTimeSpan
        {
            get { return this.currentSumFrameTimeSpan; }
            set
            {
                this.currentSumFrameTimeSpan = value;
                if (this.Status == StopWatchStatus.Start)
                {
                    // The label is redrawn only while running, so after Stop it keeps the frozen
                    // lap even as positions keep arriving.
                    this.DispTime(value - this.startSumFrameTimeSpan);
                }
            }
        }

        /// <summary>
        /// 画面モード
        /// </summary>
        public CommonConst.DispMode DispMode { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StopWatchDialog()
        {
            InitializeComponent();
            // Shows 0:00:00.00 before the first start.
            this.DispTime(0);
        }

        #region public関数

        /// <summary>
        /// 指定の再生位置で止める
        /// </summary>
        public void Stop(int value)
        {
            this.Status = StopWatchStatus.Stop;
            this.btnStart.Text = "スタート";
            // If the position has moved back before the start point, the difference is negative
            // and DispTime prefixes a minus sign.
            this.DispTime(value - this.startSumFrameTimeSpan);
        }

        #endregion

        #region イベント

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (this.Status == StopWatchStatus.Start)
            {
                this.Stop(this.currentSumFrameTimeSpan);
            }
            else
            {
                this.Status = StopWatchStatus.Start;
                this.btnStart.Text = "ストップ";
                // The last pushed position becomes the zero point of the new lap.
                this.startSumFrameTimeSpan = this.currentSumFrameTimeSpan;
                this.DispTime(0);
            }
        }

        #endregion

        #region private関数

        /// <summary>
        /// 経過時間を表示する
        /// </summary>
        private void DispTime(int time)
        {
            // Formatting uses the absolute value plus a sign. For example, 3723450 gives
            // "1:02:03.45", and -61500 gives "-0:01:01.50".
            this.lblTime.Text = (time < 0 ? "-" : string.Empty) + TimeSpan.FromMilliseconds(Math.Abs(time)).ToString(@"h\:mm\:ss\.ff");
        }

        #endregion
    }
}
