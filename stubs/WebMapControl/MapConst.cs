// Replacement for the maker's map control: its constants.
namespace WebMapControl
{
    /// <summary>
    /// 地図の定数
    /// </summary>
    public static class MapConst
    {
        /// <summary>
        /// 既定のズーム値
        /// </summary>
        public static readonly string DEFAULT_ZOOM = "15";
    }
}
