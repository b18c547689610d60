// Replacement for the maker's DataLibrary: coordinate conversion (Tokyo datum to WGS84).
using System;
using DataLibrary.MemoryCard.Types;

namespace DataLibrary.MemoryCard
{
    /// <summary>
    /// メモリカードのデータ変換
    /// </summary>
    public static class MemoryCardUtil
    {
        /// <summary>
        /// 日本測地系の DDDMMSS.ss 座標に東西南北の符号を付け、世界測地系の DDDMMSS.ss 座標にする。(0, 0) は (0, 0) のまま
        /// </summary>
        public static Location ConvStringCoordJ2W(ushort posWest, double longitude, ushort posSouth, double latitude)
        {
            if (longitude == 0 && latitude == 0)
            {
                return new Location(0, 0);
            }
            double lng = ToDegree(longitude) * (posWest == 1 ? -1 : 1);
            double lat = ToDegree(latitude) * (posSouth == 1 ? -1 : 1);
            double latW = lat - 0.00010695 * lat + 0.000017464 * lng + 0.0046017;
            double lngW = lng - 0.000046038 * lat - 0.000083043 * lng + 0.010040;
            return new Location(ToSexagesimal(latW), ToSexagesimal(lngW));
        }

        /// <summary>
        /// DDDMMSS.ss → 度
        /// </summary>
        private static double ToDegree(double value)
        {
            double deg = Math.Floor(value / 10000);
            double min = Math.Floor(value / 100) % 100;
            return deg + min / 60 + (value % 100) / 3600;
        }

        /// <summary>
        /// 度 → DDDMMSS.ss(秒は 0.01 単位に丸める)
        /// </summary>
        private static double ToSexagesimal(double degree)
        {
            long hundredths = (long)Math.Round(Math.Abs(degree) * 360000);
            long sec = hundredths % 6000;
            long min = hundredths / 6000 % 60;
            long deg = hundredths / 360000;
            return Math.Sign(degree) * (deg * 10000 + min * 100 + sec / 100.0);
        }
    }
}
