// Replacement for the maker's DataLibrary: one entry of DINF.DAT.
using System;
using DataLibrary.Device.Beacon.Midao.Event;

namespace DataLibrary
{
    /// <summary>
    /// 運転情報(DINF.DAT の1件)
    /// </summary>
    public class DriveInfo
    {
        /// <summary>
        /// 記録時刻
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// その時点の ACC(エンジン)状態
        /// </summary>
        public bool ACC { get; set; }

        /// <summary>
        /// 記録種別
        /// </summary>
        public DInfKind Kind { get; set; }
    }
}
