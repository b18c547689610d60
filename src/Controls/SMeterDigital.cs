using System;
using System.Drawing;
using System.Windows.Forms;
using DataLibrary.Pictures.Frame;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// デジタル速度計(表示中の数字を Text に持つ)
    /// </summary>
    public class SMeterDigital : Control
    {
        #region private変数

        /// <summary>
        /// 表示中の速度(null は表示なし)
        /// </summary>
        private double? speed = null;

        /// <summary>
        /// 目標の速度
        /// </summary>
        private double targetSpeed = 0;

        /// <summary>
        /// 数字のアニメーション用タイマー
        /// </summary>
        private Timer timer = new Timer();

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SMeterDigital()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.Font = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            this.timer.Interval = 30;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            this.ShowSpeed(null);
        }

        #region publicメソッド

        /// <summary>
        /// 表示を消す
        /// </summary>
        public void ClearContents()
        {
            this.timer.Stop();
            this.ShowSpeed(null);
        }

        /// <summary>
        /// フレームの速度を表示する
        /// </summary>
        /// <param name="frame">フレーム</param>
        /// <param name="isAnimation">数字を徐々に変えるか</param>
        public void SetContents(VideoFrame frame, bool isAnimation)
        {
            this.targetSpeed = frame.Sensor.Speed;
            if (isAnimation && this.speed.HasValue)
            {
                this.timer.Start();
                return;
            }
            this.timer.Stop();
            this.ShowSpeed(this.targetSpeed);
        }

        /// <summary>
        /// フレームの速度をすぐに表示する
        /// </summary>
        /// <param name="frame">フレーム</param>
        public void SetContents(VideoFrame frame)
        {
            this.SetContents(frame, false);
        }

        #endregion

        #region イベント

        /// <summary>
        /// 数字を目標へ近づける
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            double diff = this.targetSpeed - this.speed.Value;
            this.ShowSpeed(Math.Abs(diff) < 0.5 ? this.targetSpeed : this.speed + diff / 3);
            if (this.speed == this.targetSpeed)
            {
                this.timer.Stop();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var rect = new Rectangle(0, 0, this.Width - 40, this.Height);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, rect, this.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            rect = new Rectangle(rect.Right + 2, 0, 38, this.Height);
            TextRenderer.DrawText(e.Graphics, "km/h", Control.DefaultFont, rect, this.ForeColor, TextFormatFlags.VerticalCenter);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.timer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// 速度を表示する(null は "---")
        /// </summary>
        private void ShowSpeed(double? value)
        {
            this.speed = value;
            this.Text = value.HasValue ? Math.Round(value.Value).ToString("0") : "---";
            this.Invalidate();
        }
    }
}
