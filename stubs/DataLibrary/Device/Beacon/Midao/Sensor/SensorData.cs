// Replacement for the maker's DataLibrary: a frame's speed and G values.
namespace DataLibrary.Device.Beacon.Midao.Sensor
{
    /// <summary>
    /// フレームのセンサー値
    /// </summary>
    public class SensorData
    {
        /// <summary>
        /// 速度(km/h)
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// 前後 G(前が正)
        /// </summary>
        public double GForward { get; set; }

        /// <summary>
        /// 左右 G
        /// </summary>
        public double GSide { get; set; }
    }
}
