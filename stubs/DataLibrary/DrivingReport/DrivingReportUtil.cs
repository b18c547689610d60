// Replacement for the maker's DataLibrary: the driving report's day files (XML) in the user's local application data.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DataLibrary.DrivingReport.Types;
using DataLibrary.Util;

namespace DataLibrary.DrivingReport
{
    /// <summary>
    /// 運転レポートの計算と保存
    /// </summary>
    public static class DrivingReportUtil
    {
        /// <summary>
        /// 日ごとのファイル名の頭
        /// </summary>
        private const string FILE_PREFIX = "DrivingReport_";

        /// <summary>
        /// 運転レポートのフォルダ
        /// </summary>
        private static string folderPath = Path.Combine(Loggers.AppDataPath, "DrivingReport");

        /// <summary>
        /// 注意する項目(急加速、急ブレーキ、急ハンドル、車間距離の順)
        /// </summary>
        private static readonly string[] ADVICE = { "急加速", "急ブレーキ", "急ハンドル", "車間距離" };

        /// <summary>
        /// レポートフォルダがあるか
        /// </summary>
        public static bool DrivingReportFolderExists()
        {
            return Directory.Exists(folderPath);
        }

        /// <summary>
        /// レポートフォルダを作る
        /// </summary>
        public static void CreateDrivingReportFolder()
        {
            Directory.CreateDirectory(folderPath);
        }

        /// <summary>
        /// 集計済みの最終時刻(どの日のファイルもなければ MinValue)
        /// </summary>
        public static DateTime GetLastDate()
        {
            DateTime last = DateTime.MinValue;
            foreach (string file in Directory.GetFiles(folderPath, FILE_PREFIX + "*.xml"))
            {
                DateTime date = (DateTime)XElement.Load(file).Attribute("LastDate");
                if (date > last)
                {
                    last = date;
                }
            }
            return last;
        }

        /// <summary>
        /// 日付(yyyy/MM/dd)のレポートを読む。ファイルがなければ Date が空のレポート
        /// </summary>
        public static DailyDrivingReport GetDailyDrivingReportXML(string date)
        {
            DailyDrivingReport report = new DailyDrivingReport { Date = string.Empty };
            string path = GetFilePath(date);
            if (File.Exists(path))
            {
                XElement root = XElement.Load(path);
                foreach (PropertyInfo property in typeof(DailyDrivingReport).GetProperties())
                {
                    property.SetValue(report, Convert.ChangeType((string)root.Element(property.Name), property.PropertyType, CultureInfo.InvariantCulture));
                }
            }
            return report;
        }

        /// <summary>
        /// 運転度(0～100点)を計算する: 1時間あたりの急操作・車間距離で減点、安定走行で加点
        /// </summary>
        public static void CalcDailyScore(DailyDrivingReport report)
        {
            double hours = Math.Max(1.0, report.TotalTime / 3600.0);
            int bad = report.AccelCount + report.BrakeCount + report.HandleCount + report.DistanceCount;
            report.Score = Math.Max(0, Math.Min(100, 100 - (int)Math.Round((10 * bad - 2 * report.StableCount) / hours)));
        }

        /// <summary>
        /// 日付(yyyyMMdd)・運転度と一番多い注意項目からコメントを作る
        /// </summary>
        public static void MakeComment(DailyDrivingReport report, int date)
        {
            int[] counts = { report.AccelCount, report.BrakeCount, report.HandleCount, report.DistanceCount };
            string advice;
            if (counts.Max() > 0)
            {
                advice = ADVICE[Array.IndexOf(counts, counts.Max())] + "に注意しましょう。";
            }
            else
            {
                advice = report.TotalTime > 0 ? "安定した運転でした。" : "走行はありません。";
            }
            report.Comment = string.Format("{0}年{1}月{2}日 運転度{3}点。{4}", date / 10000, date / 100 % 100, date % 100, report.Score, advice);
        }

        /// <summary>
        /// その日のレポートを集計済みの最終時刻とともに XML に書く
        /// </summary>
        public static void WriteDrivingReportXML(DailyDrivingReport report, DateTime lastDate)
        {
            new XElement("DailyDrivingReport", new XAttribute("LastDate", lastDate),
                typeof(DailyDrivingReport).GetProperties().Select(property => new XElement(property.Name, property.GetValue(report)))).Save(GetFilePath(report.Date));
        }

        /// <summary>
        /// 日付(yyyy/MM/dd)のファイルのパス
        /// </summary>
        private static string GetFilePath(string date)
        {
            return Path.Combine(folderPath, FILE_PREFIX + date.Replace("/", string.Empty) + ".xml");
        }
    }
}
