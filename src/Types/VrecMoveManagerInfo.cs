using System;

namespace SportsDriveRecorder.Types
{
    /// <summary>
    /// VREC_MOV_MNG.DAT の1録画分の情報
    /// </summary>
    public class VrecMoveManagerInfo
    {
        /// <summary>
        /// 記録の読み込み
        /// </summary>
        /// <param name="buf">ファイルの内容</param>
        /// <param name="offset">記録の先頭</param>
        internal VrecMoveManagerInfo(byte[] buf, int offset)
        {
            this.DateTime = CardData.ReadTime(buf, offset);
            this.PosWest = (ushort)CardData.ReadInt(buf, offset + 16, 2);
            this.Longitude = CardData.ReadInt(buf, offset + 18, 4);
            this.PosSouth = (ushort)CardData.ReadInt(buf, offset + 22, 2);
            this.Latitude = CardData.ReadInt(buf, offset + 24, 4);
        }

        /// <summary>
        /// 録画開始時刻
        /// </summary>
        public DateTime DateTime { get; }

        /// <summary>
        /// 西経なら1
        /// </summary>
        public ushort PosWest { get; }

        /// <summary>
        /// 経度(DDDMMSS.ss × 100)
        /// </summary>
        public int Longitude { get; }

        /// <summary>
        /// 南緯なら1
        /// </summary>
        public ushort PosSouth { get; }

        /// <summary>
        /// 緯度(DDMMSS.ss × 100)
        /// </summary>
        public int Latitude { get; }
    }
}
