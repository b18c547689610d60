// Replacement for the maker's map control: the map's display state.
namespace WebMapControl
{
    /// <summary>
    /// 地図の状態
    /// </summary>
    public enum MapState
    {
        /// <summary>
        /// 未表示
        /// </summary>
        None,
        /// <summary>
        /// 地図表示中
        /// </summary>
        WebMapControl
    }
}
