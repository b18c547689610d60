// 仮宣言(issue 8 で置き換える): replacement for the maker's map control, declarations only.
using System;
using System.Windows.Forms;
using DataLibrary.Device.Beacon.Types;

namespace WebMapControl
{
    public enum MarkerType { CHAPTER, EVENT, SURVEILLANCE, C = CHAPTER, E = EVENT, S = SURVEILLANCE }

    public enum MapState { None, WebMapControl }

    public class MapEventArgs : EventArgs
    {
        public MarkerType Marker { get; set; }
        public int TripIndex { get; set; }
        public int ChapterIndex { get; set; }
        public int EventIndex { get; set; }
    }

    public static class MapConst
    {
        public static readonly string DEFAULT_ZOOM = "15";
    }

    public class WebMapControl : UserControl
    {
        public event EventHandler<MapEventArgs> MarkerClick;
        public MapState CurrentMapState { get { return MapState.None; } }
        public decimal? GetCenterLat() { return null; }
        public decimal? GetCenterLng() { return null; }
        public int? GetZoom() { return null; }
        public bool? GetDispBalloon() { return null; }
        public void SetDispBalloon(bool value) { }
        public void ChangeActiveMarker(string key) { }
        public void Reload() { }
        public void AddPolyPoint(double lat, double lng) { }
        public void DrawPolyline() { }
        public void RemoveMarker(MarkerType type) { }
        public void AddMarker(string id, double lat, double lng, string info, MarkerType type, int index) { }
        public void AddMarker(string id, double lat, double lng, string info, MarkerType type, int tripIndex, int chapterIndex) { }
        public void DrawMarker() { }
        public void SetCenter(decimal lat, decimal lng) { }
        public void SetZoom(string zoom) { }
        public void DrawMyCar(double lat, double lng, IconId direction, bool isGps) { }
        protected void OnMarkerClick(MapEventArgs e) { MarkerClick?.Invoke(this, e); }
    }
}
