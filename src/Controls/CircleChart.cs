/*
 * Draws a circular plot of lateral and forward/back G for the frame at the playback position.
 * SetContents stores the chapter list and clears the marker and trail. SetMarkerValue looks up the
 * frame at a timeline millisecond through PictureDataUtil and moves the marker there; while
 * playing, it also appends to a trail capped at TRAIL_COUNT points. OnPaint draws rings every
 * SCALE_STEP up to MaxG, the cross axes, the MaxG label, the trail and the marker. GetRadius and
 * ToClient map G values to pixels. Every state change invalidates, so the next paint shows it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DataLibrary.Pictures.Frame;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;
using SportsDriveRecorder.Util;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 環状グラフ(前後・左右のG)
    /// </summary>
    public class CircleChart : Control
    {
        #region private定数

        /// <summary>
        /// 再生中に残す軌跡の点数
        /// </summary>
        private const int TRAIL_COUNT = 10;

        /// <summary>
        /// 目盛の間隔(G)
        /// </summary>
        private const double SCALE_STEP = 0.5d;

        #endregion

        #region private変数

        /// <summary>
        /// 表示する最大G
        /// </summary>
        private double maxG = 1.0d;

        /// <summary>
        /// 対象チャプター
        /// </summary>
        private List<ChapterData> chapterDataList = null;

        /// <summary>
        /// マーカー(X:左右G、Y:前後G、null は表示なし)
        /// </summary>
        private PointF? marker = null;

        /// <summary>
        /// 再生中のマーカーの軌跡
        /// </summary>
        private List<PointF> trail = new List<PointF>();

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CircleChart()
        {
            // Double buffering avoids flicker from the frequent invalidations during playback, and
            // ResizeRedraw repaints on resize because the radius depends on the control size.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        #region プロパティ

        /// <summary>
        /// 表示する最大G(外周の値、0.5～3.0)
        /// </summary>
        public double MaxG
        {
            get { return this.maxG; }
            // Invalidating makes the next paint rescale the rings, the trail and the marker
            // against the new outer value.
            set { this.maxG = value; this.Invalidate(); }
        }

        #endregion

        #region publicメソッド

        /// <summary>
        /// 対象チャプターを設定する(null で消去)
        /// </summary>
        /// <param name="chapterDataList">チャプター一覧</param>
        public void SetContents(List<ChapterData> chapterDataList)
        {
            this.chapterDataList = chapterDataList;
            // The marker and trail refer to the previous chapters, so both are dropped along with
            // the old list.
            this.marker = null;
            this.trail.Clear();
            this.Invalidate();
        }

        /// <summary>
        /// 再生位置のフレームのGをマーカーで表示する
        /// </summary>
        /// <param name="value">再生位置(ms、チャプター通し)</param>
        /// <param name="playStatus">再生状態(再生中は軌跡を残す)</param>
        public void SetMarkerValue(int value, CommonConst.PlayStatus playStatus)
        {
            if (this.chapterDataList == null)
            {
                // Nothing is loaded, so the current marker and trail are left as they are.
                return;
            }
            VideoFrame frame = PictureDataUtil.GetCameraFrame(this.chapterDataList, value);
            // X carries lateral G and Y carries forward G; ToClient flips Y on screen, so forward
            // points up.
            var point = new PointF((float)frame.Sensor.GSide, (float)frame.Sensor.GForward);
            if (playStatus == CommonConst.PlayStatus.Play)
            {
                this.trail.Add(point);
                // The oldest point sits at index 0, so the 11th point added during play removes
                // the first and leaves the latest 10.
                if (this.trail.Count > TRAIL_COUNT)
                {
                    this.trail.RemoveAt(0);
                }
            }
            else
            {
                // When paused or stopped, only the single marker is shown; the trail starts again
                // from empty when playback resumes.
                this.trail.Clear();
            }
            this.marker = point;
            this.Invalidate();
        }

        #endregion

        #region イベント

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            float r = this.GetRadius();
            // The radius is half the shorter side minus 8, so a control 36 px or less on its short
            // side draws nothing at all.
            if (r <= 10)
            {
                return;
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var c = new PointF(this.Width / 2f, this.Height / 2f);
            // The 0.001 tolerance keeps the outer ring despite floating-point accumulation, e.g.
            // MaxG 1.5 gives rings at 0.5, 1.0 and 1.5; MaxG 1.2 gives only 0.5 and 1.0.
            for (double v = SCALE_STEP; v <= this.maxG + 0.001; v += SCALE_STEP)
            {
                // The ring radius is proportional to its G value, e.g. r 100 px and MaxG 1.0 put
                // the 0.5 G ring at 50 px.
                float rr = (float)(r * v / this.maxG);
                g.DrawEllipse(Pens.DimGray, c.X - rr, c.Y - rr, 2 * rr, 2 * rr);
            }
            g.DrawLine(Pens.DimGray, c.X - r, c.Y, c.X + r, c.Y);
            g.DrawLine(Pens.DimGray, c.X, c.Y - r, c.X, c.Y + r);
            TextRenderer.DrawText(g, this.maxG.ToString("0.0") + "G", this.Font, new Point(2, 2), this.ForeColor);
            // Trail dots use alpha 110, so they appear lighter than the opaque, larger marker
            // drawn after them.
            using (var brush = new SolidBrush(Color.FromArgb(110, Color.OrangeRed)))
            {
                foreach (PointF p in this.trail)
                {
                    PointF q = this.ToClient(p);
                    g.FillEllipse(brush, q.X - 3, q.Y - 3, 6, 6);
                }
            }
            if (this.marker.HasValue)
            {
                PointF q = this.ToClient(this.marker.Value);
                g.FillEllipse(Brushes.OrangeRed, q.X - 5, q.Y - 5, 10, 10);
            }
        }

        #endregion

        #region privateメソッド

        /// <summary>
        /// 外周(最大G)の半径
        /// </summary>
        private float GetRadius()
        {
            // The 8 px margin keeps the outer ring and the 10 px marker dot inside the control.
            return Math.Min(this.Width, this.Height) / 2f - 8;
        }

        /// <summary>
        /// Gをクライアント座標にする(前が上、最大Gを超える値は外周上)
        /// </summary>
        private PointF ToClient(PointF gValue)
        {
            // Pixels per G, so that a value equal to MaxG lands on the outer ring.
            double scale = this.GetRadius() / this.maxG;
            double length = Math.Sqrt(gValue.X * gValue.X + gValue.Y * gValue.Y);
            if (length > this.maxG)
            {
                // Values beyond MaxG are pulled back along the same direction onto the rim, e.g.
                // MaxG 1.0 and (1.2, 1.6) of length 2 halve the scale, placing the dot where (0.6,
                // 0.8) would be.
                scale *= this.maxG / length;
            }
            // Y is subtracted because screen Y grows downward while forward G should point up.
            return new PointF((float)(this.Width / 2f + gValue.X * scale), (float)(this.Height / 2f - gValue.Y * scale));
        }

        #endregion
    }
}
