/*
 * Checks WebMapControl hit testing, marker removal and view state, hosting the control in a
 * 200×200 form and sending synthetic left clicks at pixel offsets from its centre. Click clears
 * the shared list and returns the MarkerClick events that the click raised, so each call sees only
 * its own results. The markers sit STEP degrees east or west of the centre, so whether a click
 * hits depends on the zoom, which turns the same degree gap into a different pixel distance.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DataLibrary.Device.Beacon.Types;
using WebMapControl;
using Xunit;
using Map = WebMapControl.WebMapControl;

namespace SportsDriveRecorder.Tests
{
    public class MapTests
    {
        // ズーム15で 0.002 度 ≒ 46.6px、ズーム12で ≒ 5.8px
        private const double STEP = 0.002;

        /// <summary>
        /// Calls OnMouseClick directly at (centre + dx, centre + dy). The got list is filled by the
        /// MarkerClick handler that the caller attached.
        /// </summary>
        private static List<MapEventArgs> Click(Map map, List<MapEventArgs> got, double dx, double dy)
        {
            got.Clear();
            Priv.Call(map, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, (int)(map.Width / 2 + dx), (int)(map.Height / 2 + dy), 0));
            return got;
        }

        private static Form NewForm(Map map)
        {
            // A 200×200 client area with Dock Fill gives the map a fixed size, so the centre pixel
            // and the offsets are repeatable.
            var form = new Form { ClientSize = new System.Drawing.Size(200, 200) };
            map.Dock = DockStyle.Fill;
            form.Controls.Add(map);
            return form;
        }

        [Fact]
        public void ClickOnMarkerRaisesItsTypeAndIndicesOnly()
        {
            var map = new Map();
            var got = new List<MapEventArgs>();
            map.MarkerClick += (s, e) => got.Add(e);
            using (Form form = NewForm(map))
            {
                // The map reports None until the form is shown and its messages are pumped.
                Assert.Equal(MapState.None, map.CurrentMapState);
                form.Show();
                Application.DoEvents();
                Assert.Equal(MapState.WebMapControl, map.CurrentMapState);

                map.SetCenter(35m, 139m);
                map.SetZoom("15");
                // C markers carry trip and chapter indices, while E and S markers carry an event
                // index. They are raised as CHAPTER, EVENT and SURVEILLANCE.
                map.AddMarker("C1_2", 35, 139, "c", MarkerType.C, 1, 2);
                map.AddMarker("E3", 35, 139 + STEP, "e", MarkerType.E, 3);
                map.AddMarker("S4", 35, 139 - STEP, "s", MarkerType.S, 4);
                map.DrawMarker();
                Application.DoEvents();

                // A click 2 px off the centre marker still hits it. Clicks at 46 and -47 px hit
                // the east and west markers about 46.6 px away, and the last marker hit becomes
                // activeId.
                MapEventArgs c = Assert.Single(Click(map, got, 2, -2));
                Assert.Equal(MarkerType.CHAPTER, c.Marker);
                Assert.Equal(1, c.TripIndex);
                Assert.Equal(2, c.ChapterIndex);
                MapEventArgs ev = Assert.Single(Click(map, got, 46, 0));
                Assert.Equal(MarkerType.EVENT, ev.Marker);
                Assert.Equal(3, ev.EventIndex);
                MapEventArgs sv = Assert.Single(Click(map, got, -47, 1));
                Assert.Equal(MarkerType.SURVEILLANCE, sv.Marker);
                Assert.Equal(4, sv.EventIndex);
                Assert.Equal("S4", Priv.Get<string>(map, "activeId"));
                // Clicks 30 px below the centre and 23 px east, about midway to the event marker,
                // hit nothing.
                Assert.Empty(Click(map, got, 0, 30));
                Assert.Empty(Click(map, got, 23, 0));

                // 種別ごとの削除: イベントだけ消える
                map.RemoveMarker(MarkerType.E);
                // Only the event click misses now; the chapter and surveillance markers still
                // answer.
                Assert.Empty(Click(map, got, 46, 0));
                Assert.Single(Click(map, got, 0, 0));
                Assert.Single(Click(map, got, -47, 0));
                form.Close();
            }
        }

        [Fact]
        public void CentreAndZoomComeBackAndScaleTheMap()
        {
            var map = new Map();
            var got = new List<MapEventArgs>();
            map.MarkerClick += (s, e) => got.Add(e);
            using (Form form = NewForm(map))
            {
                // Before the form is shown, no centre is available and the getter returns null.
                Assert.Null(map.GetCenterLat());
                form.Show();
                map.SetCenter(35.123456m, 139.654321m);
                map.SetZoom("12");
                map.SetDispBalloon(false);
                // The centre comes back as the same decimals that were set, and the balloon flag
                // comes back the same way.
                Assert.Equal(35.123456m, map.GetCenterLat().Value);
                Assert.Equal(139.654321m, map.GetCenterLng().Value);
                Assert.Equal(12, map.GetZoom());
                Assert.False(map.GetDispBalloon().Value);

                map.AddMarker("E0", 35.123456, 139.654321 + STEP, "e", MarkerType.E, 0);
                // At zoom 12 the marker STEP east is about 5.8 px away, so a click 4 px east hits
                // it. At zoom 15 it is about 46.6 px away and the same click misses.
                Assert.Single(Click(map, got, 4, 0));
                map.SetZoom("15");
                Assert.Empty(Click(map, got, 4, 0));

                // 自車が表示範囲内なら中心はそのまま、範囲外なら自車へ移る
                map.DrawMyCar(35.123456, 139.654321 + STEP, (IconId)3, true);
                Assert.Equal(139.654321m, map.GetCenterLng().Value);
                // This position is far outside the 200 px view, so the centre moves to the car.
                map.DrawMyCar(36.5, 140.25, IconId.CarMove, false);
                Assert.Equal(36.5m, map.GetCenterLat().Value);
                Assert.Equal(140.25m, map.GetCenterLng().Value);
                Application.DoEvents();
                form.Close();
            }
        }
    }
}
