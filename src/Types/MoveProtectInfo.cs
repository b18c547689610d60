using System;

namespace SportsDriveRecorder.Types
{
    /// <summary>
    /// MOV_PRCT.DAT の1件分の情報(イベント・防犯記録)
    /// </summary>
    public class MoveProtectInfo
    {
        /// <summary>
        /// 検知種別(記録の28バイト目)
        /// </summary>
        public enum DetectStatus : byte
        {
            NON = 0,
            GSENSOR = 1,    // 自動(Gセンサー)
            EXTSW = 2,      // 手動(スイッチ)
            SURV = 3,       // 防犯
        }

        /// <summary>
        /// 記録の読み込み
        /// </summary>
        /// <param name="buf">ファイルの内容</param>
        /// <param name="offset">記録の先頭</param>
        internal MoveProtectInfo(byte[] buf, int offset)
        {
            this.DateTime = CardData.ReadTime(buf, offset);
            this.PosWest = (ushort)CardData.ReadInt(buf, offset + 16, 2);
            this.Longitude = CardData.ReadInt(buf, offset + 18, 4);
            this.PosSouth = (ushort)CardData.ReadInt(buf, offset + 22, 2);
            this.Latitude = CardData.ReadInt(buf, offset + 24, 4);
            this.Detect = (DetectStatus)buf[offset + 28];
        }

        /// <summary>
        /// 検知時刻
        /// </summary>
        public DateTime DateTime { get; }

        /// <summary>
        /// 検知種別
        /// </summary>
        public DetectStatus Detect { get; }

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

        /// <summary>
        /// サムネイルのパス(未作成なら null)
        /// </summary>
        public string PathThumbnail { get; internal set; }
    }
}
