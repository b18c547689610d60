// Replacement for the maker's DataLibrary: one day's driving report.
namespace DataLibrary.DrivingReport.Types
{
    /// <summary>
    /// 1日分の運転レポート
    /// </summary>
    public class DailyDrivingReport
    {
        /// <summary>
        /// 日付(yyyy/MM/dd、未保存の日は空)
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// 走行時間(秒)
        /// </summary>
        public int TotalTime { get; set; }

        /// <summary>
        /// 急加速の回数
        /// </summary>
        public int AccelCount { get; set; }

        /// <summary>
        /// 急ブレーキの回数
        /// </summary>
        public int BrakeCount { get; set; }

        /// <summary>
        /// 急ハンドルの回数
        /// </summary>
        public int HandleCount { get; set; }

        /// <summary>
        /// 車間距離の警告回数
        /// </summary>
        public int DistanceCount { get; set; }

        /// <summary>
        /// 安定走行の回数
        /// </summary>
        public int StableCount { get; set; }

        /// <summary>
        /// 運転度(0～100点)
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// コメント
        /// </summary>
        public string Comment { get; set; }
    }
}
