/*
 * Groups the marker images a control draws (cut start, detection type, stopwatch start, stop and
 * laps) into one object that a property grid shows as an expandable node through
 * ExpandableObjectConverter. The lap images live in a fixed nine-slot array that the Lap setter
 * fills in place.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// マーカー クラス
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Marker
    {
        /// <summary>
        /// マーカー「開始」プロパティ
        /// </summary>
        [Browsable(true), Description("映像切り取りマーカー「開始」を示します。")]
        [DefaultValue(null)]
        public Image CutStart { get; set; }

        /// <summary>
        /// マーカー「オート記録(G検知)」プロパティ
        /// </summary>
        [Browsable(true), Description("検知種別マーカー「オート記録(G検知)」を示します。")]
        [DefaultValue(null)]
        public Image GSensor { get; set; }

        /// <summary>
        /// マーカー「マニュアル記録(スイッチ)」プロパティ
        /// </summary>
        [Browsable(true), Description("検知種別マーカー「マニュアル記録(スイッチ)」を示します。")]
        [DefaultValue(null)]
        public Image ExtSW { get; set; }

        /// <summary>
        /// マーカー「Start」プロパティ
        /// </summary>
        [Browsable(true), Description("ストップウォッチマーカー「Start」を示します。")]
        [DefaultValue(null)]
        public Image LapStart { get; set; }

        /// <summary>
        /// マーカー「Stop」プロパティ
        /// </summary>
        [Browsable(true), Description("ストップウォッチマーカー「Stop」を示します。")]
        [DefaultValue(null)]
        public Image LapStop { get; set; }

        /// <summary>
        /// マーカー「Lap1」～「Lap9」プロパティ
        /// </summary>
        [Browsable(true), Description("ストップウォッチマーカー「Lap1」～「Lap9」を示します。")]
        public Image[] Lap
        {
            // Returns the backing array itself, so callers can change single lap images through
            // it.
            get { return lap; }
            set
            {
                // Copies into the existing nine slots instead of replacing the array, so its
                // length stays nine.
                for (int i = 0; i < lap.Length; i++)
                {
                    // A shorter input, such as three images, overwrites slots 0 to 2 and leaves
                    // slots 3 to 8 as they were; images past the ninth are ignored.
                    if (i >= value.Length) break;
                    lap[i] = value[i];
                }
            }
        }
        /// <summary>
        /// マーカー「Lap1」～「Lap9」コレクション
        /// </summary>
        private Image[] lap = new Image[9];
    }
}
