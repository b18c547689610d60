/*
 * Owner-draws the tabs of a standard tab control in dark colours, with the selected tab in blue
 * and each caption centred in white.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// タブコントロール(タブを暗色で描く)
    /// </summary>
    public class TabControl : System.Windows.Forms.TabControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TabControl()
        {
            // OwnerDrawFixed is what makes OnDrawItem run. Fixed size mode gives every tab the
            // same width.
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.SizeMode = TabSizeMode.Fixed;
            this.BackColor = Color.FromArgb(30, 34, 40);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // e.Index is the tab being drawn; comparing it with SelectedIndex picks the highlight
            // colour.
            using (var brush = new SolidBrush(e.Index == this.SelectedIndex ? Color.FromArgb(38, 96, 150) : Color.FromArgb(52, 58, 68)))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, this.TabPages[e.Index].Text, this.Font, e.Bounds, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            base.OnDrawItem(e);
        }
    }
}
