/*
 * Draws its Text centred both ways before the base paint, and repaints whenever Text changes so
 * the caption shown always follows the property.
 */
using System;
using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// パネル(Text を中央に描く)
    /// </summary>
    public class CustomPanel : Panel
    {
        protected override void OnTextChanged(EventArgs e)
        {
            this.Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            base.OnPaint(e);
        }
    }
}
