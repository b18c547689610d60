// Replacement for the maker's DataLibrary: one frame of a recording's frms box.
using System;
using DataLibrary.Device.Beacon.Midao.GPS;
using DataLibrary.Device.Beacon.Midao.Sensor;

namespace DataLibrary.Pictures.Frame
{
    /// <summary>
    /// 1フレーム分の情報
    /// </summary>
    public class VideoFrame
    {
        /// <summary>
        /// フレームの時刻
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// GPS 測位あり
        /// </summary>
        public bool GPS { get; set; }

        /// <summary>
        /// 1 = 西経
        /// </summary>
        public ushort PosWest { get; set; }

        /// <summary>
        /// 経度(DDDMMSS.ss × 100、日本測地系)
        /// </summary>
        public int Longitude { get; set; }

        /// <summary>
        /// 1 = 南緯
        /// </summary>
        public ushort PosSouth { get; set; }

        /// <summary>
        /// 緯度(DDMMSS.ss × 100、日本測地系)
        /// </summary>
        public int Latitude { get; set; }

        /// <summary>
        /// GPS 付加情報
        /// </summary>
        public GpsEx Ex { get; set; }

        /// <summary>
        /// 速度と G
        /// </summary>
        public SensorData Sensor { get; set; }
    }
}
