// Replacement for the maker's map control: the kinds of map marker.
namespace WebMapControl
{
    /// <summary>
    /// マーカー種別
    /// </summary>
    public enum MarkerType
    {
        /// <summary>
        /// チャプター
        /// </summary>
        CHAPTER,
        /// <summary>
        /// イベント
        /// </summary>
        EVENT,
        /// <summary>
        /// 防犯
        /// </summary>
        SURVEILLANCE,
        C = CHAPTER,
        E = EVENT,
        S = SURVEILLANCE
    }
}
