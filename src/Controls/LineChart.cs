/*
 * Plots cumulative acceleration over all chapters on one time axis, with a cursor at Value.
 * SetContents walks each chapter's camera frames and adds each frame's G magnitude to a running
 * sum. It stores the frame times, offset by the lengths of earlier chapters, in times and the
 * running totals in the parallel sums list. OnPaint samples that step series once per pixel
 * column, scales the final sum to the full height and draws the cursor. GetLocationToX maps a
 * client point back to milliseconds with the same column-to-time scaling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DataLibrary.Pictures.Frame;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 累積加速度グラフ(チャプター通しの時間軸)
    /// </summary>
    public class LineChart : Control
    {
        #region private定数

        /// <summary>
        /// グラフ領域の余白(左右下と上)
        /// </summary>
        private const int MARGIN = 8, MARGIN_TOP = 20;

        #endregion

        #region private変数

        /// <summary>
        /// 現在位置(ms、チャプター通し)
        /// </summary>
        private int value = 0;

        /// <summary>
        /// 全体の時間(ms、0 は表示なし)
        /// </summary>
        private int totalTime = 0;

        /// <summary>
        /// フレームの時刻(ms、チャプター通し)
        /// </summary>
        private List<int> times = new List<int>();

        /// <summary>
        /// フレームまでの累積加速度(各フレームの|G|の和)
        /// </summary>
        private List<double> sums = new List<double>();

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LineChart()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        #region プロパティ

        /// <summary>
        /// カーソルの位置(ms、チャプター通し)
        /// </summary>
        public int Value
        {
            get { return this.value; }
            set { this.value = value; this.Invalidate(); }
        }

        #endregion

        #region publicメソッド

        /// <summary>
        /// チャプターのフレームから累積加速度を作る(null で消去)
        /// </summary>
        /// <param name="chapterDataList">チャプター一覧</param>
        public void SetContents(List<ChapterData> chapterDataList)
        {
            this.times.Clear();
            this.sums.Clear();
            this.totalTime = 0;
            if (chapterDataList != null)
            {
                double sum = 0;
                foreach (ChapterData chapter in chapterDataList)
                {
                    PictureData picture = chapter.GetPictureData(true);
                    foreach (KeyValuePair<int, VideoFrame> pair in picture.Video.GetCameraFrames(0))
                    {
                        double gf = pair.Value.Sensor.GForward, gs = pair.Value.Sensor.GSide;
                        sum += Math.Sqrt(gf * gf + gs * gs);
                        // A frame's time is measured from its chapter's StartTime and shifted by
                        // the earlier chapters, e.g. 1500 ms into the second chapter after a 60000
                        // ms first chapter gives 61500.
                        this.times.Add(this.totalTime + (int)(pair.Value.Time - picture.StartTime).TotalMilliseconds);
                        this.sums.Add(sum);
                    }
                    // Chapter length comes from GetFrameTimeSpan rather than the last frame time,
                    // which matches how PlayMoviePanel builds its chapter start offsets.
                    this.totalTime += picture.GetFrameTimeSpan;
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// クライアント座標の位置に当たる時間を返す
        /// </summary>
        /// <param name="point">クライアント座標</param>
        /// <returns>ms(チャプター通し)、グラフ領域外は -1</returns>
        public int GetLocationToX(Point point)
        {
            Rectangle area = this.GetPlotArea();
            // Returns -1 when nothing is loaded or the point lies outside the plot area, including
            // the title row and margins.
            if (this.totalTime <= 0 || !area.Contains(point))
            {
                return -1;
            }
            // The long cast avoids int overflow, and the left column maps to 0 while the rightmost
            // column maps to totalTime, e.g. width 201, total 60000 and an offset of 100 give
            // 30000.
            return (int)((long)(point.X - area.Left) * this.totalTime / (area.Width - 1));
        }

        #endregion

        #region イベント

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = this.GetPlotArea();
            TextRenderer.DrawText(g, "累積加速度", this.Font, new Point(area.Left, 3), this.ForeColor);
            // The title is still drawn when the control is too small to hold a plot.
            if (area.Width < 2 || area.Height < 2)
            {
                return;
            }
            g.DrawRectangle(Pens.DimGray, area.Left, area.Top, area.Width - 1, area.Height - 1);
            if (this.totalTime <= 0)
            {
                return;
            }
            string end = TimeSpan.FromMilliseconds(this.totalTime).ToString(@"m\:ss");
            TextRenderer.DrawText(g, end, this.Font, new Rectangle(area.Left, 3, area.Width, MARGIN_TOP), this.ForeColor, TextFormatFlags.Right);

            // X 座標ごとにその時間までの累積値を取り、最終値を高さいっぱいにして描く
            double max = Math.Max(this.sums.Count == 0 ? 0 : this.sums[this.sums.Count - 1], 0.01);
            var points = new PointF[area.Width];
            int index = 0;
            double sum = 0;
            for (int x = 0; x < area.Width; x++)
            {
                // This uses the same column-to-time mapping as GetLocationToX, so clicks and the
                // drawn line agree.
                long time = (long)x * this.totalTime / (area.Width - 1);
                // The index only moves forward across columns, so the whole pass is linear. sum
                // keeps the last total whose time is at or before the column, and stays 0 before
                // the first frame.
                for (; index < this.times.Count && this.times[index] <= time; index++)
                {
                    sum = this.sums[index];
                }
                // Y counts up from the bottom row, so a sum equal to max reaches the top row of
                // the area.
                points[x] = new PointF(area.Left + x, (float)(area.Bottom - 1 - (area.Height - 1) * sum / max));
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(Color.FromArgb(80, 170, 230), 2))
            {
                g.DrawLines(pen, points);
            }
            using (var pen = new Pen(Color.OrangeRed, 2))
            {
                // The cursor column is the inverse of GetLocationToX, e.g. Value 30000 with total
                // 60000 and width 201 lands 100 px in.
                int x = area.Left + (int)((long)this.value * (area.Width - 1) / this.totalTime);
                g.DrawLine(pen, x, area.Top, x, area.Bottom);
            }
        }

        #endregion

        /// <summary>
        /// グラフ領域
        /// </summary>
        private Rectangle GetPlotArea()
        {
            return new Rectangle(MARGIN, MARGIN_TOP, this.Width - 2 * MARGIN, this.Height - MARGIN_TOP - MARGIN);
        }
    }
}
