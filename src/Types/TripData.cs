using System.Collections.Generic;

namespace SportsDriveRecorder.Types
{
    /// <summary>
    /// トリップ(REC_SPAN 以内の間隔で続く録画のまとまり)
    /// </summary>
    public class TripData
    {
        /// <summary>
        /// チャプター(開始時刻順)
        /// </summary>
        public List<ChapterData> ChapterDataList { get; } = new List<ChapterData>();
    }
}
