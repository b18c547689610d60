// Replacement for the maker's DataLibrary: reads the frms box of a recording file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DataLibrary.Device.Beacon.Midao.GPS;
using DataLibrary.Device.Beacon.Midao.Sensor;
using DataLibrary.Device.Beacon.Types;
using DataLibrary.Pictures.Frame;

namespace DataLibrary.Pictures.Types
{
    /// <summary>
    /// 録画ファイルの情報(最上位ボックス frms から読む)
    /// </summary>
    public class PictureData
    {
        /// <summary>
        /// 16桁の時刻の書式
        /// </summary>
        internal const string TIME_FORMAT = "yyyyMMddHHmmssff";

        public PictureData(string path)
        {
            SortedList<int, VideoFrame> frames = new SortedList<int, VideoFrame>();
            int interval = 0;
            DateTime? start = null;

            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                Stream stream = reader.BaseStream;
                long offset = 0;
                while (start == null && offset + 8 <= stream.Length)
                {
                    stream.Position = offset;
                    long size = ReadBig(reader, 4);
                    string type = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    if (size == 1)
                    {
                        size = ReadBig(reader, 8);
                    }
                    else if (size == 0)
                    {
                        size = stream.Length - offset;
                    }
                    offset += size;

                    if (type == "frms")
                    {
                        start = ParseTime(Encoding.ASCII.GetString(reader.ReadBytes(16)));
                        interval = (int)ReadBig(reader, 2);
                        long count = ReadBig(reader, 4);
                        for (int i = 0; i < count; i++)
                        {
                            byte flags = reader.ReadByte();
                            frames.Add(i, new VideoFrame
                            {
                                Time = start.Value.AddMilliseconds((double)i * interval),
                                GPS = (flags & 1) != 0,
                                Ex = new GpsEx { IsFrameEnable = (flags & 2) != 0, Direction = (IconId)reader.ReadByte() },
                                PosWest = (ushort)ReadBig(reader, 2),
                                Longitude = (int)ReadBig(reader, 4),
                                PosSouth = (ushort)ReadBig(reader, 2),
                                Latitude = (int)ReadBig(reader, 4),
                                Sensor = new SensorData
                                {
                                    Speed = ReadBig(reader, 2) / 10.0,
                                    GForward = (short)ReadBig(reader, 2) / 100.0,
                                    GSide = (short)ReadBig(reader, 2) / 100.0
                                }
                            });
                        }
                    }
                }
            }

            if (start == null)
            {
                Match match = Regex.Match(Path.GetFileName(path), @"\d{16}");
                start = match.Success ? ParseTime(match.Value) : File.GetLastWriteTime(path);
            }
            this.StartTime = start.Value;
            this.GetFrameTimeSpan = frames.Count * interval;
            this.Video = new PictureVideo(frames, interval);
        }

        /// <summary>
        /// 録画開始時刻
        /// </summary>
        public DateTime StartTime { get; }

        /// <summary>
        /// 録画の長さ(ms)
        /// </summary>
        public int GetFrameTimeSpan { get; }

        /// <summary>
        /// フレーム情報
        /// </summary>
        public PictureVideo Video { get; }

        /// <summary>
        /// 16桁の時刻を読む
        /// </summary>
        internal static DateTime ParseTime(string digits)
        {
            return DateTime.ParseExact(digits, TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// ビッグエンディアンの符号なし整数を読む
        /// </summary>
        internal static long ReadBig(BinaryReader reader, int length)
        {
            long value = 0;
            foreach (byte b in reader.ReadBytes(length))
            {
                value = (value << 8) | b;
            }
            return value;
        }
    }
}
