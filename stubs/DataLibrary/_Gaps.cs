// 仮宣言(issue 3 で置き換える): replacement for the maker's DataLibrary, declarations only.
using System;
using System.Collections.Generic;
using DataLibrary.Device.Beacon.Midao.GPS;
using DataLibrary.Device.Beacon.Midao.Sensor;
using DataLibrary.Device.Beacon.Types;
using DataLibrary.DrivingReport.Types;
using DataLibrary.Pictures.Frame;

namespace DataLibrary
{
    public class DriveInfo
    {
        public DateTime Time { get; set; }
        public bool ACC { get; set; }
        public DataLibrary.Device.Beacon.Midao.Event.DInfKind Kind { get; set; }
    }

    public class DriveInfoReader
    {
        public DateTime lastDate;
        public DateTime lastDateThisTime;
        public Dictionary<string, DailyDrivingReport> count = new Dictionary<string, DailyDrivingReport>();
        public void ReadDInf(string dir) { throw new NotImplementedException(); }
        public List<DriveInfo> GetAccCorrectedResult() { throw new NotImplementedException(); }
    }
}

namespace DataLibrary.Util
{
    public class Loggers
    {
        public void Warn(string message) { }
        public void Debug(Exception ex) { }
        public void Debug(string message) { }
        public static string GetMethodName() { return string.Empty; }
    }
}

namespace DataLibrary.Device
{
    public static class CheckDriveSmart
    {
        public static bool Check_Drive_SMART(char drive) { return true; }
    }
}

namespace DataLibrary.Device.Beacon.Types
{
    /// 進行方向アイコン: CarMove = 0, then the eight directions N, NE, E, SE, S, SW, W, NW = 1..8
    public enum IconId : byte { CarMove = 0 }
}

namespace DataLibrary.Device.Beacon.Midao.Event
{
    /// DINF.DAT の記録種別 (byte 28)
    public enum DInfKind : byte { AccOn = 1, AccOff = 2, Accel = 3, Brake = 4, Handle = 5, Distance = 6, Stable = 7 }
}

namespace DataLibrary.Device.Beacon.Midao.GPS
{
    public class GpsEx
    {
        public bool IsFrameEnable { get; set; }
        public IconId Direction { get; set; }
    }
}

namespace DataLibrary.Device.Beacon.Midao.Sensor
{
    public class SensorData
    {
        /// km/h
        public double Speed { get; set; }
        /// G (forward +)
        public double GForward { get; set; }
        /// G (sideways)
        public double GSide { get; set; }
    }
}

namespace DataLibrary.Pictures.Frame
{
    public class VideoFrame
    {
        public DateTime Time { get; set; }
        public bool GPS { get; set; }
        public ushort PosWest { get; set; }
        public int Longitude { get; set; }
        public ushort PosSouth { get; set; }
        public int Latitude { get; set; }
        public GpsEx Ex { get; set; }
        public SensorData Sensor { get; set; }
    }
}

namespace DataLibrary.Pictures.Types
{
    public class PictureVideo
    {
        public SortedList<int, VideoFrame> GetCameraFrames(int layer) { throw new NotImplementedException(); }
        /// before = true: the last frame at or before time; false: the first frame at or after time
        public VideoFrame GetCameraFrames(int layer, int time, bool before) { throw new NotImplementedException(); }
    }

    public class PictureData
    {
        public PictureData(string path) { throw new NotImplementedException(); }
        public DateTime StartTime { get; }
        public int GetFrameTimeSpan { get; }
        public PictureVideo Video { get; }
    }
}

namespace DataLibrary.MemoryCard.Types
{
    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}

namespace DataLibrary.MemoryCard
{
    public static class MemoryCardUtil
    {
        public static DataLibrary.MemoryCard.Types.Location ConvStringCoordJ2W(ushort posWest, double longitude, ushort posSouth, double latitude) { throw new NotImplementedException(); }
    }
}

namespace DataLibrary.DrivingReport.Types
{
    public class DailyDrivingReport
    {
        public string Date { get; set; }
        public int TotalTime { get; set; }
        public int AccelCount { get; set; }
        public int BrakeCount { get; set; }
        public int HandleCount { get; set; }
        public int DistanceCount { get; set; }
        public int StableCount { get; set; }
        public int Score { get; set; }
        public string Comment { get; set; }
    }
}

namespace DataLibrary.DrivingReport
{
    public static class DrivingReportUtil
    {
        public static bool DrivingReportFolderExists() { throw new NotImplementedException(); }
        public static DateTime GetLastDate() { throw new NotImplementedException(); }
        public static void CreateDrivingReportFolder() { throw new NotImplementedException(); }
        public static DailyDrivingReport GetDailyDrivingReportXML(string date) { throw new NotImplementedException(); }
        public static void CalcDailyScore(DailyDrivingReport report) { throw new NotImplementedException(); }
        public static void MakeComment(DailyDrivingReport report, int date) { throw new NotImplementedException(); }
        public static void WriteDrivingReportXML(DailyDrivingReport report, DateTime lastDate) { throw new NotImplementedException(); }
    }
}
