// Replacement for the maker's DataLibrary: reads DINF.DAT (36-byte records) and counts each day's entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DataLibrary.Device.Beacon.Midao.Event;
using DataLibrary.DrivingReport.Types;
using DataLibrary.Pictures.Types;

namespace DataLibrary
{
    /// <summary>
    /// 運転情報(DINF.DAT)の読み込み
    /// </summary>
    public class DriveInfoReader
    {
        /// <summary>
        /// 1件のバイト数
        /// </summary>
        private const int RECORD_SIZE = 36;

        /// <summary>
        /// 前回までに集計した最終時刻(これより後の記録を読む)
        /// </summary>
        public DateTime lastDate;

        /// <summary>
        /// 今回読んだ最終時刻(読んだ記録がなければ MinValue)
        /// </summary>
        public DateTime lastDateThisTime = DateTime.MinValue;

        /// <summary>
        /// 日付(yyyy/MM/dd) → その日の集計
        /// </summary>
        public Dictionary<string, DailyDrivingReport> count = new Dictionary<string, DailyDrivingReport>();

        /// <summary>
        /// 読んだ記録(時刻順)
        /// </summary>
        private List<DriveInfo> infoList = new List<DriveInfo>();

        /// <summary>
        /// カードの DINF.DAT から lastDate より後の記録を読み、日ごとに種別を数える
        /// </summary>
        public void ReadDInf(string dir)
        {
            string path = Path.Combine(dir, "DINF.DAT");
            if (!File.Exists(path))
            {
                return;
            }
            byte[] data = File.ReadAllBytes(path);
            for (int i = 0; i + RECORD_SIZE <= data.Length; i += RECORD_SIZE)
            {
                DateTime time = PictureData.ParseTime(Encoding.ASCII.GetString(data, i, 16));
                if (time > this.lastDate)
                {
                    this.infoList.Add(new DriveInfo { Time = time, Kind = (DInfKind)data[i + 28] });
                }
            }
            this.infoList = this.infoList.OrderBy(info => info.Time).ToList();
            if (this.infoList.Count == 0)
            {
                return;
            }

            this.lastDateThisTime = this.infoList.Last().Time;
            for (DateTime day = this.infoList[0].Time.Date; day <= this.lastDateThisTime; day = day.AddDays(1))
            {
                string key = day.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                this.count[key] = new DailyDrivingReport { Date = key };
            }
            foreach (DriveInfo info in this.infoList)
            {
                DailyDrivingReport report = this.count[info.Time.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture)];
                switch (info.Kind)
                {
                    case DInfKind.Accel:
                        report.AccelCount++;
                        break;
                    case DInfKind.Brake:
                        report.BrakeCount++;
                        break;
                    case DInfKind.Handle:
                        report.HandleCount++;
                        break;
                    case DInfKind.Distance:
                        report.DistanceCount++;
                        break;
                    case DInfKind.Stable:
                        report.StableCount++;
                        break;
                }
            }
        }

        /// <summary>
        /// 時刻順の記録に、各時点の ACC 状態を付けて返す
        /// </summary>
        public List<DriveInfo> GetAccCorrectedResult()
        {
            // 最初の ACC 記録より前はその記録と逆の状態(ACC 記録がなければオン)
            DriveInfo first = this.infoList.FirstOrDefault(info => info.Kind == DInfKind.AccOn || info.Kind == DInfKind.AccOff);
            bool acc = first == null || first.Kind == DInfKind.AccOff;
            foreach (DriveInfo info in this.infoList)
            {
                if (info.Kind == DInfKind.AccOn || info.Kind == DInfKind.AccOff)
                {
                    acc = info.Kind == DInfKind.AccOn;
                }
                info.ACC = acc;
            }
            return this.infoList;
        }
    }
}
