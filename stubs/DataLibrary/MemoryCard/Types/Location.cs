// Replacement for the maker's DataLibrary: a position in sexagesimal form.
namespace DataLibrary.MemoryCard.Types
{
    /// <summary>
    /// 座標(DDDMMSS.ss 形式)
    /// </summary>
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

        /// <summary>
        /// 緯度
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// 経度
        /// </summary>
        public double Longitude { get; set; }
    }
}
