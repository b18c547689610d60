/*
 * Holds the displayed speed for the meter controls and eases it toward a target speed. SetContents
 * stores the frame's speed as the target. It then either shows the target at once or starts a 30
 * ms timer, and each tick closes a third of the gap until the value snaps to the target and the
 * timer stops. ShowSpeed is the one place the displayed value changes and a repaint is requested;
 * subclasses override it to add their own output.
 */
using System;
using System.Windows.Forms;
using DataLibrary.Pictures.Frame;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 速度計の共通部分(表示速度を目標速度へ徐々に近づける)
    /// </summary>
    public abstract class SMeterBase : Control
    {
        #region private変数

        /// <summary>
        /// 目標の速度
        /// </summary>
        private double targetSpeed = 0;

        /// <summary>
        /// アニメーション用タイマー
        /// </summary>
        private Timer timer = new Timer();

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected SMeterBase()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.timer.Interval = 30;
            this.timer.Tick += new EventHandler(this.timer_Tick);
        }

        #region プロパティ

        /// <summary>
        /// 表示中の速度(null は表示なし)
        /// </summary>
        protected double? Speed { get; private set; }

        #endregion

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
        /// <param name="isAnimation">徐々に変えるか</param>
        public void SetContents(VideoFrame frame, bool isAnimation)
        {
            this.targetSpeed = frame.Sensor.Speed;
            // Animation needs a starting value. From the blank state (Speed null) the target is
            // shown directly, which timer_Tick relies on when it reads Speed.Value.
            if (isAnimation && this.Speed.HasValue)
            {
                this.timer.Start();
                return;
            }
            this.timer.Stop();
            this.ShowSpeed(this.targetSpeed);
        }

        #endregion

        #region イベント

        /// <summary>
        /// 表示を目標へ近づける
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            double diff = this.targetSpeed - this.Speed.Value;
            // Each tick keeps two thirds of the gap, so going from 0 to 60 shows 20, 33.3, 42.2
            // and so on. Once the gap is under 0.5 the target is set exactly, on the 13th tick
            // here (about 390 ms), which lets the equality test below stop the timer.
            this.ShowSpeed(Math.Abs(diff) < 0.5 ? this.targetSpeed : this.Speed + diff / 3);
            if (this.Speed == this.targetSpeed)
            {
                this.timer.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is owned by this control and is released with it.
                this.timer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// 速度を表示する
        /// </summary>
        /// <param name="value">速度(null は表示なし)</param>
        protected virtual void ShowSpeed(double? value)
        {
            this.Speed = value;
            this.Invalidate();
        }
    }
}
