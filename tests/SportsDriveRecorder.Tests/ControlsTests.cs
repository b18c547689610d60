/*
 * Exercises the viewer's WinForms controls against a trip of two recordings: the line chart's
 * mapping from pixels to milliseconds, the circle chart's G marker, a toggle button used as a
 * dialog's cancel button, and the analog and digital speed meters. Each test builds chapters
 * through CardBuilder and CardData, then checks results from public methods, from members read
 * through Priv, or from pixels rendered by DrawToBitmap. The pixel checks depend on the exact
 * layout numbers given in the comments, so they must change whenever a control's drawing geometry
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DataLibrary.Device.Beacon.Midao.Sensor;
using DataLibrary.Pictures.Frame;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Controls;
using SportsDriveRecorder.Types;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class ControlsTests
    {
        private static readonly DateTime T0 = new DateTime(2024, 5, 1, 9, 0, 0);

        /// <summary>
        /// 録画 2 本(10 フレーム × 1 秒)のトリップ。2 本目の 3 秒目だけ G を持つ
        /// </summary>
        private static List<ChapterData> MakeChapters()
        {
            string dir = CardBuilder.NewDir();
            for (int n = 0; n < 2; n++)
            {
                var frames = new List<CardBuilder.Frame>();
                for (int i = 0; i < 10; i++)
                {
                    // GForward 100 and GSide −50 are read as 1.0 G and −0.5 G in the circle chart
                    // test, so the values are hundredths of a G.
                    frames.Add(n == 1 && i == 3 ? new CardBuilder.Frame { GForward = 100, GSide = -50 } : new CardBuilder.Frame());
                }
                // The recordings start 10 s apart and each lasts 10 s, so both files fall in one
                // trip with no gap between them.
                DateTime start = T0.AddSeconds(10 * n);
                CardBuilder.WriteRecording(Path.Combine(dir, "m" + CardBuilder.Digits(start) + ".MP4"), start, 10, 1000, frames);
            }
            // CardData is opened on a folder of bare MP4 files, and TripList[0] holds both
            // chapters in time order.
            return new CardData(dir).TripList[0].ChapterDataList;
        }

        private static Color PixelAt(Control control, int x, int y)
        {
            using (var bmp = new Bitmap(control.Width, control.Height))
            {
                // DrawToBitmap renders the control's own painting, so the checks read what the
                // control draws rather than what is on screen.
                control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
                return bmp.GetPixel(x, y);
            }
        }

        [Fact]
        public void LineChartMapsPointsToTheSummedTimeline()
        {
            // グラフ領域は x 8..208(幅 201)、y 20..91
            using (var chart = new LineChart { Size = new Size(217, 100) })
            {
                // Before SetContents there is no timeline, so every point maps to a negative
                // value.
                Assert.True(chart.GetLocationToX(new Point(100, 50)) < 0);
                chart.SetContents(MakeChapters());

                Assert.Equal(0, chart.GetLocationToX(new Point(8, 50)));
                // Two 10 s chapters give 20000 ms over 200 px, which is 100 ms per pixel: x 108
                // maps to (108 − 8) × 100 = 10000.
                Assert.Equal(10000, chart.GetLocationToX(new Point(108, 50)));
                Assert.Equal(20000, chart.GetLocationToX(new Point(208, 91)));
                // One pixel outside each edge of the plot area gives a negative result.
                Assert.True(chart.GetLocationToX(new Point(7, 50)) < 0);
                Assert.True(chart.GetLocationToX(new Point(209, 50)) < 0);
                Assert.True(chart.GetLocationToX(new Point(100, 19)) < 0);
                Assert.True(chart.GetLocationToX(new Point(100, 92)) < 0);

                chart.SetContents(null);
                Assert.True(chart.GetLocationToX(new Point(108, 50)) < 0);
            }
        }

        [Fact]
        public void CircleChartMarksTheFrameGOnItsScale()
        {
            using (var form = new Form())
            {
                // 中心 (58, 58)、外周の半径 50
                var chart = new CircleChart { Size = new Size(116, 116), MaxG = 2.0 };
                form.Controls.Add(chart);
                form.Show();
                chart.SetContents(MakeChapters());
                // GetPixel returns an unnamed colour and Color equality also compares names, so
                // the expected value is rebuilt with FromArgb instead of using Color.OrangeRed
                // directly.
                Color red = Color.FromArgb(255, Color.OrangeRed);

                // 13 秒目(2 本目の 3 秒目)は前 1.0G、左右 -0.5G
                chart.SetMarkerValue(13000, CommonConst.PlayStatus.Pause);
                // At 2.0 G full scale, the 50 px radius gives 25 px per G: x = 58 − 0.5 × 25 =
                // 45.5 and y = 58 − 1.0 × 25 = 33, so negative side G moves the marker left and
                // forward G moves it up.
                Assert.Equal(red, PixelAt(chart, 45, 33));
                Assert.NotEqual(red, PixelAt(chart, 58, 58));

                // 最大G 0.5 では外周上(長さ 1.118G を 0.5G に縮める)
                chart.MaxG = 0.5;
                // The 1.118 G vector is scaled to the 50 px radius: (−0.5, 1.0) / 1.118 × 50 ≈
                // (−22.4, 44.7), which puts the marker at about (35.6, 13.3).
                Assert.Equal(red, PixelAt(chart, 35, 13));
                Assert.NotEqual(red, PixelAt(chart, 45, 33));

                chart.SetMarkerValue(12000, CommonConst.PlayStatus.Pause);
                // At 12 s the frame has zero G, so the marker sits at the centre.
                Assert.Equal(red, PixelAt(chart, 58, 58));
                chart.SetContents(null);
                // Clearing the contents removes the marker entirely.
                Assert.NotEqual(red, PixelAt(chart, 58, 58));
                form.Close();
            }
        }

        [Fact]
        public void ToggleButtonAsCancelButtonClosesTheDialog()
        {
            using (var main = new Form())
            using (var dialog = new Form())
            {
                var button = new PictureToggleButton { Size = new Size(60, 40), Text = "全画面" };
                main.Controls.Add(button);
                int clicks = 0;
                button.Click += (s, e) => { clicks++; dialog.Close(); };
                main.Show();
                // Colour of the unchecked face, kept for comparison after the toggle.
                Color face = PixelAt(button, 2, 2);
                // The button is the dialog's CancelButton even though it is a child of the main
                // form.
                dialog.CancelButton = button;
                dialog.Show();
                Application.DoEvents();

                // Esc は CancelButton.PerformClick になる
                Assert.True((bool)Priv.Call(dialog, "ProcessDialogKey", Keys.Escape));
                Application.DoEvents();
                Assert.Equal(1, clicks);
                // Closing a form that was shown with Show disposes it.
                Assert.True(dialog.IsDisposed);
                // PerformClick toggled the button, and its face repaints in the checked look.
                Assert.True(button.Checked);
                Assert.NotEqual(face, PixelAt(button, 2, 2));

                // Setting Checked directly restores the original face.
                button.Checked = false;
                Assert.Equal(face, PixelAt(button, 2, 2));
                main.Close();
            }
        }

        [Fact]
        public void MetersShowTheFrameSpeedAndClear()
        {
            var frame = new VideoFrame { Sensor = new SensorData { Speed = 57.4 } };
            using (var form = new Form())
            {
                var analog = new SMeterAnalog();
                var digital = new SMeterDigital();
                form.Controls.AddRange(new Control[] { analog, digital });
                form.Show();
                // Speed is null while nothing is shown, and the digital meter reads ---.
                Assert.Null(Priv.Get<double?>(analog, "Speed"));
                Assert.Equal("---", digital.Text);

                // 表示なしからはアニメーションせずにすぐ出す
                analog.SetContents(frame, true);
                digital.SetContents(frame, true);
                Assert.Equal(57.4, Priv.Get<double?>(analog, "Speed"));
                Assert.Equal("57", digital.Text);

                // 表示中はアニメーションで近づく
                frame.Sensor.Speed = 100;
                analog.SetContents(frame, true);
                digital.SetContents(frame, true);
                // With animation on, a value already on display is not replaced at once.
                Assert.Equal(57.4, Priv.Get<double?>(analog, "Speed"));
                Assert.Equal("57", digital.Text);
                // Waits up to 100 × 20 ms = 2 s, pumping messages so that the meters' animation
                // can advance.
                for (int i = 0; i < 100 && Priv.Get<double?>(analog, "Speed") != 100; i++)
                {
                    Thread.Sleep(20);
                    Application.DoEvents();
                }
                Assert.Equal(100, Priv.Get<double?>(analog, "Speed"));
                Assert.Equal("100", digital.Text);

                frame.Sensor.Speed = 30;
                // The one-argument overload updates the text immediately, with no animation.
                digital.SetContents(frame);
                Assert.Equal("30", digital.Text);

                analog.ClearContents();
                digital.ClearContents();
                // ClearContents returns both meters to the empty state they started in.
                Assert.Null(Priv.Get<double?>(analog, "Speed"));
                Assert.Equal("---", digital.Text);
                form.Close();
            }
        }
    }
}
