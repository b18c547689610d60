/*
 * A clickable surface that draws Image stretched over the control, or ImagePushed while pushed.
 * With no image to draw, it shows a flat face, a border and centred Text, shifted one pixel when
 * pushed. The mouse handlers track the left button to drive IsPushed, which subclasses can
 * override to add their own pushed state. The disabled state is shown by overlaying translucent
 * BackColor on whatever was drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 画像ボタン(画像が無ければボタン面と Text を描く)
    /// </summary>
    public class PictureButton : Control
    {
        #region private変数

        /// <summary>
        /// 通常時の画像
        /// </summary>
        private Image image = null;

        /// <summary>
        /// 押下時の画像
        /// </summary>
        private Image imagePushed = null;

        /// <summary>
        /// マウス押下中
        /// </summary>
        private bool isMouseDown = false;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PictureButton()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        #region プロパティ

        /// <summary>
        /// 通常時の画像
        /// </summary>
        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.Invalidate(); }
        }

        /// <summary>
        /// 押下時の画像
        /// </summary>
        public Image ImagePushed
        {
            get { return this.imagePushed; }
            set { this.imagePushed = value; this.Invalidate(); }
        }

        /// <summary>
        /// 押下状態で描くか
        /// </summary>
        protected virtual bool IsPushed
        {
            // This is virtual so PictureToggleButton can report pushed while checked as well as
            // while pressed.
            get { return this.isMouseDown; }
        }

        #endregion

        #region イベント

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button gives the pushed look; pressing any other button clears it.
            this.isMouseDown = e.Button == MouseButtons.Left;
            this.Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing any button clears the pushed look, even if the pointer has left the
            // control.
            this.isMouseDown = false;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Repaints so the darkening overlay appears or disappears with the enabled state.
            this.Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = this.ClientRectangle;
            bool pushed = this.IsPushed;
            // When pushed with no ImagePushed, Image is used; when the chosen image is null, the
            // drawn face below is used instead.
            Image img = (pushed && this.imagePushed != null) ? this.imagePushed : this.image;
            if (img != null)
            {
                // The image is stretched to the client rectangle whatever its own size.
                g.DrawImage(img, rect);
            }
            else
            {
                using (var brush = new SolidBrush(pushed ? Color.FromArgb(38, 96, 150) : Color.FromArgb(52, 58, 68)))
                {
                    g.FillRectangle(brush, rect);
                }
                // Width and height are reduced by one because DrawRectangle also paints the right
                // and bottom edge pixels.
                g.DrawRectangle(Pens.DimGray, 0, 0, rect.Width - 1, rect.Height - 1);
                if (pushed)
                {
                    // The text moves one pixel down and right while pushed to give a pressed look.
                    rect.Offset(1, 1);
                }
                TextRenderer.DrawText(g, this.Text, this.Font, rect, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            if (!this.Enabled)
            {
                // 無効時は背景色を重ねて暗くする
                using (var brush = new SolidBrush(Color.FromArgb(150, this.BackColor)))
                {
                    // Alpha 150 of BackColor covers the whole control, including images.
                    g.FillRectangle(brush, this.ClientRectangle);
                }
            }
            base.OnPaint(e);
        }

        #endregion
    }
}
