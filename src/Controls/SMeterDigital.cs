/*
 * Shows the eased speed as a rounded whole number in a bold 18-point font, with a small km/h unit
 * beside it, or "---" when no speed is set. The overridden ShowSpeed writes the number into Text
 * before the base class requests a repaint, and OnPaint draws Text and the unit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataLibrary.Pictures.Frame;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// デジタル速度計(表示中の数字を Text に持つ)
    /// </summary>
    public class SMeterDigital : SMeterBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SMeterDigital()
        {
            this.Font = new Font(FontFamily.GenericSansSerif, 18f, FontStyle.Bold);
            // Starts blank, so Text reads "---" before any frame arrives.
            this.ShowSpeed(null);
        }

        #region publicメソッド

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

        protected override void OnPaint(PaintEventArgs e)
        {
            var rect = new Rectangle(0, 0, this.Width - 40, this.Height);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, rect, this.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            // The unit gets the last 38 pixels, after a 2-pixel gap from the right-aligned number.
            rect = new Rectangle(rect.Right + 2, 0, 38, this.Height);
            TextRenderer.DrawText(e.Graphics, "km/h", Control.DefaultFont, rect, this.ForeColor, TextFormatFlags.VerticalCenter);
            base.OnPaint(e);
        }

        #endregion

        /// <summary>
        /// 速度を表示する(null は "---")
        /// </summary>
        protected override void ShowSpeed(double? value)
        {
            // Math.Round rounds halves to even, so 2.5 shows as 2 and 3.5 as 4.
            this.Text = value.HasValue ? Math.Round(value.Value).ToString("0") : "---";
            base.ShowSpeed(value);
        }
    }
}
