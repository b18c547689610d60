/*
 * Draws a round speed dial from the displayed speed held by the base class. The dial has a grey
 * 270-degree arc, ticks and labels every 20 km/h from 0 to 180, and an orange-red needle with a
 * centre hub. OnPaint rebuilds the whole picture from Speed on each paint. GetPoint turns a speed
 * into a point on a circle, so ticks, labels and needle all use the same angle scale.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DataLibrary.Pictures.Frame;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// アナログ速度計
    /// </summary>
    public class SMeterAnalog : SMeterBase
    {
        #region private定数

        /// <summary>
        /// 目盛の最大速度(km/h)
        /// </summary>
        private const int MAX_SPEED = 180;

        /// <summary>
        /// 0km/h の角度(度、右から時計回り)と目盛の角度幅
        /// </summary>
        private const float START_ANGLE = 135f, SWEEP_ANGLE = 270f;

        #endregion

        #region イベント

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // The radius fits the smaller side with a 6-pixel margin for the 3-pixel arc. At 10
            // pixels or less, nothing is painted.
            float r = Math.Min(this.Width, this.Height) / 2f - 6;
            if (r <= 10)
            {
                return;
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var c = new PointF(this.Width / 2f, this.Height / 2f);
            using (var pen = new Pen(Color.DimGray, 3))
            {
                g.DrawArc(pen, c.X - r, c.Y - r, 2 * r, 2 * r, START_ANGLE, SWEEP_ANGLE);
            }
            using (var pen = new Pen(this.ForeColor))
            using (var font = new Font(this.Font.FontFamily, 7f))
            {
                for (int v = 0; v <= MAX_SPEED; v += 20)
                {
                    g.DrawLine(pen, this.GetPoint(c, r - 8, v), this.GetPoint(c, r, v));
                    // Labels sit 20 pixels inside the rim and are shifted up-left by 10x6 so the
                    // text roughly centres on that point.
                    TextRenderer.DrawText(g, v.ToString(), font, Point.Round(this.GetPoint(c, r - 20, v)) - new Size(10, 6), this.ForeColor);
                }
                TextRenderer.DrawText(g, "km/h", font, new Point((int)c.X - 12, (int)(c.Y + r / 2)), this.ForeColor);
            }
            if (this.Speed.HasValue)
            {
                using (var pen = new Pen(Color.OrangeRed, 3))
                {
                    // The needle is clamped to 180, so faster speeds rest at the end of the scale.
                    g.DrawLine(pen, c, this.GetPoint(c, r - 10, Math.Min(this.Speed.Value, MAX_SPEED)));
                }
                g.FillEllipse(Brushes.OrangeRed, c.X - 5, c.Y - 5, 10, 10);
            }
        }

        #endregion

        /// <summary>
        /// 中心 c から半径 r の、速度 value の目盛の点
        /// </summary>
        private PointF GetPoint(PointF c, float r, double value)
        {
            // Angles grow clockwise because screen y points down. 0 km/h gives 135 degrees (lower
            // left), 90 gives 270 (straight up), and 180 gives 405, which is 45 degrees (lower
            // right).
            double a = (START_ANGLE + SWEEP_ANGLE * value / MAX_SPEED) * Math.PI / 180;
            return new PointF(c.X + r * (float)Math.Cos(a), c.Y + r * (float)Math.Sin(a));
        }
    }
}
