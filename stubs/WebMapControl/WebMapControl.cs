// Replacement for the maker's map control: draws markers, the line and the car on a plain projection (no map server).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DataLibrary.Device.Beacon.Types;

namespace WebMapControl
{
    /// <summary>
    /// 地図コントロール
    /// </summary>
    public class WebMapControl : UserControl
    {
        #region 定数

        /// <summary>
        /// マーカーの半径・クリック判定の幅(px)
        /// </summary>
        private const int MARKER_RADIUS = 5;

        /// <summary>
        /// 種別ごとのマーカー色
        /// </summary>
        private static readonly Color[] MARKER_COLORS = { Color.RoyalBlue, Color.Red, Color.DarkOrange };

        #endregion

        #region フィールド

        /// <summary>
        /// マーカー(描画順)
        /// </summary>
        private List<Marker> markers = new List<Marker>();

        /// <summary>
        /// 作成中のポリライン座標
        /// </summary>
        private List<double[]> polyPoints = new List<double[]>();

        /// <summary>
        /// 描画するポリライン座標
        /// </summary>
        private List<double[]> polyline = new List<double[]>();

        /// <summary>
        /// 自車位置
        /// </summary>
        private double[] carPoint = null;

        /// <summary>
        /// 自車の向き
        /// </summary>
        private IconId carDirection = IconId.CarMove;

        /// <summary>
        /// 自車のGPS受信状態
        /// </summary>
        private bool carGps = false;

        /// <summary>
        /// 中心緯度
        /// </summary>
        private decimal? centerLat = null;

        /// <summary>
        /// 中心経度
        /// </summary>
        private decimal? centerLng = null;

        /// <summary>
        /// ズーム値
        /// </summary>
        private int zoom = int.Parse(MapConst.DEFAULT_ZOOM);

        /// <summary>
        /// 風船表示
        /// </summary>
        private bool dispBalloon = true;

        /// <summary>
        /// アクティブなマーカーID
        /// </summary>
        private string activeId = null;

        /// <summary>
        /// 地図の状態
        /// </summary>
        private MapState mapState = MapState.None;

        #endregion

        #region イベント

        /// <summary>
        /// マーカークリック
        /// </summary>
        public event EventHandler<MapEventArgs> MarkerClick;

        #endregion

        #region コンストラクタ

        public WebMapControl()
        {
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.BackColor = Color.FromArgb(234, 236, 228);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 地図の状態
        /// </summary>
        public MapState CurrentMapState
        {
            get { return this.mapState; }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 中心緯度を取得する
        /// </summary>
        public decimal? GetCenterLat()
        {
            return this.centerLat;
        }

        /// <summary>
        /// 中心経度を取得する
        /// </summary>
        public decimal? GetCenterLng()
        {
            return this.centerLng;
        }

        /// <summary>
        /// ズーム値を取得する
        /// </summary>
        public int? GetZoom()
        {
            return this.zoom;
        }

        /// <summary>
        /// 風船表示を取得する
        /// </summary>
        public bool? GetDispBalloon()
        {
            return this.dispBalloon;
        }

        /// <summary>
        /// 風船表示を設定する
        /// </summary>
        public void SetDispBalloon(bool value)
        {
            this.dispBalloon = value;
            this.Invalidate();
        }

        /// <summary>
        /// アクティブなマーカーを変更する
        /// </summary>
        public void ChangeActiveMarker(string key)
        {
            this.activeId = key;
            this.Invalidate();
        }

        /// <summary>
        /// 再描画する
        /// </summary>
        public void Reload()
        {
            this.Invalidate();
        }

        /// <summary>
        /// ポリラインの座標を追加する
        /// </summary>
        public void AddPolyPoint(double lat, double lng)
        {
            this.polyPoints.Add(new double[] { lat, lng });
        }

        /// <summary>
        /// 追加した座標でポリラインを描画する
        /// </summary>
        public void DrawPolyline()
        {
            this.polyline = this.polyPoints;
            this.polyPoints = new List<double[]>();
            this.Invalidate();
        }

        /// <summary>
        /// 種別のマーカーを削除する
        /// </summary>
        public void RemoveMarker(MarkerType type)
        {
            this.markers.RemoveAll(m => m.Args.Marker == type);
            this.Invalidate();
        }

        /// <summary>
        /// イベント・防犯マーカーを追加する
        /// </summary>
        public void AddMarker(string id, double lat, double lng, string info, MarkerType type, int index)
        {
            this.AddMarker(id, lat, lng, info, new MapEventArgs { Marker = type, EventIndex = index });
        }

        /// <summary>
        /// チャプターマーカーを追加する
        /// </summary>
        public void AddMarker(string id, double lat, double lng, string info, MarkerType type, int tripIndex, int chapterIndex)
        {
            this.AddMarker(id, lat, lng, info, new MapEventArgs { Marker = type, TripIndex = tripIndex, ChapterIndex = chapterIndex });
        }

        /// <summary>
        /// マーカーを描画する
        /// </summary>
        public void DrawMarker()
        {
            this.Invalidate();
        }

        /// <summary>
        /// 中心を設定する
        /// </summary>
        public void SetCenter(decimal lat, decimal lng)
        {
            this.centerLat = lat;
            this.centerLng = lng;
            this.Invalidate();
        }

        /// <summary>
        /// ズーム値を設定する
        /// </summary>
        public void SetZoom(string zoom)
        {
            this.zoom = int.Parse(zoom);
            this.Invalidate();
        }

        /// <summary>
        /// 自車を描画する(表示範囲外なら中心を移す)
        /// </summary>
        public void DrawMyCar(double lat, double lng, IconId direction, bool isGps)
        {
            this.carPoint = new double[] { lat, lng };
            this.carDirection = direction;
            this.carGps = isGps;
            if (this.centerLat == null || !this.ClientRectangle.Contains(Point.Round(this.ToPoint(this.carPoint))))
            {
                this.SetCenter((decimal)lat, (decimal)lng);
            }
            this.Invalidate();
        }

        #endregion

        #region 内部処理

        protected void OnMarkerClick(MapEventArgs e)
        {
            MarkerClick?.Invoke(this, e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.mapState = MapState.WebMapControl;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (this.centerLat == null) return;
            // 上に描いたマーカーから判定する
            for (int i = this.markers.Count - 1; i >= 0; i--)
            {
                PointF p = this.ToPoint(this.markers[i].Point);
                if (Math.Abs(p.X - e.X) <= MARKER_RADIUS && Math.Abs(p.Y - e.Y) <= MARKER_RADIUS)
                {
                    this.ChangeActiveMarker(this.markers[i].Id);
                    this.OnMarkerClick(this.markers[i].Args);
                    return;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.centerLat == null) return;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            if (this.polyline.Count > 1)
            {
                using (Pen pen = new Pen(Color.MediumBlue, 3))
                {
                    g.DrawLines(pen, this.polyline.ConvertAll(this.ToPoint).ToArray());
                }
            }

            Marker active = null;
            foreach (Marker m in this.markers)
            {
                if (m.Id == this.activeId) active = m;
                this.DrawPoint(g, m, MARKER_RADIUS);
            }
            if (active != null)
            {
                // アクティブなマーカーは大きく前面に
                PointF p = this.DrawPoint(g, active, MARKER_RADIUS + 3);
                if (this.dispBalloon)
                {
                    SizeF size = g.MeasureString(active.Info, this.Font);
                    RectangleF box = new RectangleF(p.X - size.Width / 2, p.Y - MARKER_RADIUS * 2 - size.Height, size.Width, size.Height);
                    g.FillRectangle(Brushes.White, box);
                    g.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width, box.Height);
                    g.DrawString(active.Info, this.Font, Brushes.Black, box.Location);
                }
            }

            if (this.carPoint != null)
            {
                this.DrawCar(g);
            }
        }

        /// <summary>
        /// マーカーを追加する(同じIDは置き換える)
        /// </summary>
        private void AddMarker(string id, double lat, double lng, string info, MapEventArgs args)
        {
            this.markers.RemoveAll(m => m.Id == id);
            this.markers.Add(new Marker { Id = id, Point = new double[] { lat, lng }, Info = info, Args = args });
        }

        /// <summary>
        /// 緯度経度を画面座標にする(中心から、ズーム1段で2倍)
        /// </summary>
        private PointF ToPoint(double[] latLng)
        {
            double lat = (double)this.centerLat.Value;
            double pixPerDeg = 256 * Math.Pow(2, this.zoom) / 360;
            return new PointF(
                (float)(this.Width / 2.0 + (latLng[1] - (double)this.centerLng.Value) * pixPerDeg),
                (float)(this.Height / 2.0 - (latLng[0] - lat) * pixPerDeg / Math.Cos(lat * Math.PI / 180)));
        }

        /// <summary>
        /// マーカーの点を描く
        /// </summary>
        private PointF DrawPoint(Graphics g, Marker m, int r)
        {
            PointF p = this.ToPoint(m.Point);
            using (Brush brush = new SolidBrush(MARKER_COLORS[(int)m.Args.Marker]))
            {
                g.FillEllipse(brush, p.X - r, p.Y - r, r * 2, r * 2);
            }
            g.DrawEllipse(Pens.White, p.X - r, p.Y - r, r * 2, r * 2);
            return p;
        }

        /// <summary>
        /// 自車を描く(向き1～8は北から45度ずつの三角、それ以外は円)
        /// </summary>
        private void DrawCar(Graphics g)
        {
            PointF p = this.ToPoint(this.carPoint);
            Brush brush = this.carGps ? Brushes.LimeGreen : Brushes.Gray;
            int dir = (int)this.carDirection;
            if (dir < 1 || dir > 8)
            {
                g.FillEllipse(brush, p.X - 7, p.Y - 7, 14, 14);
                g.DrawEllipse(Pens.Black, p.X - 7, p.Y - 7, 14, 14);
                return;
            }
            PointF[] tri = new PointF[3];
            int[] angles = { 0, 140, 220 };
            for (int i = 0; i < 3; i++)
            {
                double a = ((dir - 1) * 45 + angles[i]) * Math.PI / 180;
                double r = i == 0 ? 11 : 8;
                tri[i] = new PointF((float)(p.X + r * Math.Sin(a)), (float)(p.Y - r * Math.Cos(a)));
            }
            g.FillPolygon(brush, tri);
            g.DrawPolygon(Pens.Black, tri);
        }

        #endregion

        #region 内部クラス

        /// <summary>
        /// マーカー
        /// </summary>
        private class Marker
        {
            public string Id { get; set; }
            public double[] Point { get; set; }
            public string Info { get; set; }
            public MapEventArgs Args { get; set; }
        }

        #endregion
    }
}
