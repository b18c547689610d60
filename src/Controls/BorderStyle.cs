/*
 * Line styles for control borders, with None as 0 and the others numbered upward from 1.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    public enum BorderStyle
    {
        None = 0,
        Solid = 1,
        Dash = 2,
        Dot = 3,
        DashDot = 4,
        DashDotDot = 5,
    }
}
