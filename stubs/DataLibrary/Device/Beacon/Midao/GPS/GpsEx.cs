// Replacement for the maker's DataLibrary: a frame's extra GPS data.
using DataLibrary.Device.Beacon.Types;

namespace DataLibrary.Device.Beacon.Midao.GPS
{
    /// <summary>
    /// フレームの GPS 付加情報
    /// </summary>
    public class GpsEx
    {
        /// <summary>
        /// フレーム有効
        /// </summary>
        public bool IsFrameEnable { get; set; }

        /// <summary>
        /// 進行方向
        /// </summary>
        public IconId Direction { get; set; }
    }
}
