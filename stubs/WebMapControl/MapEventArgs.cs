// Replacement for the maker's map control: the arguments of a marker click.
using System;

namespace WebMapControl
{
    /// <summary>
    /// マーカークリックのイベント引数
    /// </summary>
    public class MapEventArgs : EventArgs
    {
        /// <summary>
        /// マーカー種別
        /// </summary>
        public MarkerType Marker { get; set; }

        /// <summary>
        /// トリップ番号(チャプターのみ)
        /// </summary>
        public int TripIndex { get; set; } = -1;

        /// <summary>
        /// チャプター番号(チャプターのみ)
        /// </summary>
        public int ChapterIndex { get; set; } = -1;

        /// <summary>
        /// イベント行番号(イベント・防犯のみ)
        /// </summary>
        public int EventIndex { get; set; } = -1;
    }
}
