/*
 * Builds on-disk test data and gives access to non-public members. CardBuilder creates temporary
 * folders and a card layout: a MOVE folder of m<16 digits>.MP4 recordings, plus management and
 * protect files made of 36-byte records at the card root. Each recording is a free box followed by
 * a frms box holding per-frame GPS, speed and G data. Every multi-byte number is written
 * big-endian through BigEndian. Priv looks up fields, properties and methods by name through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace SportsDriveRecorder.Tests
{
    /// <summary>
    /// テスト用のカード(README のファイル配置)と録画ファイルを作る
    /// </summary>
    public static class CardBuilder
    {
        /// <summary>東京付近の経度(DDDMMSS.ss × 100)</summary>
        public const int LNG = 139453000;
        /// <summary>東京付近の緯度(DDMMSS.ss × 100)</summary>
        public const int LAT = 35405000;

        /// <summary>1フレーム分のデータ</summary>
        public class Frame
        {
            /// <summary>
            /// The default 3 sets both the GPS bit and the valid bit.
            /// </summary>
            public byte Flags = 3;          // bit0 GPS, bit1 有効
            public byte Direction;
            public ushort PosWest;
            public int Longitude = LNG;
            public ushort PosSouth;
            public int Latitude = LAT;
            /// <summary>
            /// Units of the speed and G fields follow the frame layout read by the program.
            /// </summary>
            public ushort Speed;            // 0.1 km/h
            public short GForward;          // 0.01 G
            public short GSide;             // 0.01 G
        }

        public static string NewDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets a new folder;
            // nothing here deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "sdr_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Digits(DateTime time)
        {
            // 16 digits, ending in hundredths of a second, matching the digits in recording file
            // names.
            return time.ToString("yyyyMMddHHmmssff");
        }

        /// <summary>36バイトの記録(VREC_MOV_MNG.DAT / MOV_PRCT.DAT / DINF.DAT)</summary>
        public static byte[] Record(DateTime time, byte kind, int longitude = LNG, int latitude = LAT, ushort posWest = 0, ushort posSouth = 0)
        {
            // The fields before padding take 16 + 2 + 4 + 2 + 4 + 1 = 29 bytes, and the loop pads
            // with 0xFF up to 36.
            var buf = new List<byte>(Encoding.ASCII.GetBytes(Digits(time)));
            buf.AddRange(BigEndian(posWest, 2));
            buf.AddRange(BigEndian(longitude, 4));
            buf.AddRange(BigEndian(posSouth, 2));
            buf.AddRange(BigEndian(latitude, 4));
            buf.Add(kind);
            while (buf.Count < 36) buf.Add(0xFF);
            return buf.ToArray();
        }

        /// <summary>記録ファイルを書く</summary>
        public static void WriteRecords(string path, params byte[][] records)
        {
            using (var fs = File.Create(path))
            {
                // Records are written back to back with no header; with no records the file is
                // empty.
                foreach (byte[] r in records) fs.Write(r, 0, r.Length);
            }
        }

        /// <summary>frms ボックスのバイト列</summary>
        public static byte[] FrmsBox(DateTime start, int intervalMs, IList<Frame> frames)
        {
            // Box body: type "frms", 16 start digits, a 2-byte interval, a 4-byte frame count,
            // then 20 bytes per frame.
            var body = new List<byte>(Encoding.ASCII.GetBytes("frms"));
            body.AddRange(Encoding.ASCII.GetBytes(Digits(start)));
            body.AddRange(BigEndian(intervalMs, 2));
            body.AddRange(BigEndian(frames.Count, 4));
            foreach (Frame f in frames)
            {
                body.Add(f.Flags);
                body.Add(f.Direction);
                body.AddRange(BigEndian(f.PosWest, 2));
                body.AddRange(BigEndian(f.Longitude, 4));
                body.AddRange(BigEndian(f.PosSouth, 2));
                body.AddRange(BigEndian(f.Latitude, 4));
                body.AddRange(BigEndian(f.Speed, 2));
                body.AddRange(BigEndian(f.GForward, 2));
                body.AddRange(BigEndian(f.GSide, 2));
            }
            // The size prefix counts itself: 10 frames give 4 + 16 + 2 + 4 + 200 = 226 body bytes,
            // so the size is 230.
            body.InsertRange(0, BigEndian(body.Count + 4, 4));
            return body.ToArray();
        }

        /// <summary>
        /// 録画ファイルを書く(8バイトの free ボックス + frms ボックス)。frames が null なら count 個の既定フレーム
        /// </summary>
        public static string WriteRecording(string path, DateTime start, int count = 10, int intervalMs = 1000, IList<Frame> frames = null)
        {
            if (frames == null)
            {
                frames = new List<Frame>();
                // Default frames step the speed by 100 and the longitude by 100 per frame.
                for (int i = 0; i < count; i++) frames.Add(new Frame { Speed = (ushort)(100 * i), Longitude = LNG + i * 100 });
            }
            using (var fs = File.Create(path))
            {
                // A box holding only its 8-byte header (size 8, type "free").
                byte[] free = { 0, 0, 0, 8, (byte)'f', (byte)'r', (byte)'e', (byte)'e' };
                fs.Write(free, 0, free.Length);
                byte[] box = FrmsBox(start, intervalMs, frames);
                fs.Write(box, 0, box.Length);
            }
            return path;
        }

        /// <summary>
        /// カードを作る: MOVE/m&lt;16桁&gt;.MP4 を starts の時刻で、VREC_MOV_MNG.DAT(取付方法 deviceType)と MOV_PRCT.DAT(protects)
        /// </summary>
        public static string MakeCard(IList<DateTime> starts, int count = 10, int intervalMs = 1000, byte deviceType = 1, params byte[][] protects)
        {
            string root = NewDir();
            string move = Path.Combine(root, "MOVE");
            Directory.CreateDirectory(move);
            var managers = new List<byte[]>();
            foreach (DateTime start in starts)
            {
                // The file name uses the same 16 digits as the start time, the pattern
                // GetMoveFiles accepts.
                WriteRecording(Path.Combine(move, "m" + Digits(start) + ".MP4"), start, count, intervalMs);
                managers.Add(Record(start, deviceType));
            }
            // Management files sit in the card root, the parent of MOVE.
            WriteRecords(Path.Combine(root, "VREC_MOV_MNG.DAT"), managers.ToArray());
            // With no protects this writes an empty protect file.
            WriteRecords(Path.Combine(root, "MOV_PRCT.DAT"), protects);
            return root;
        }

        private static byte[] BigEndian(long value, int length)
        {
            byte[] b = new byte[length];
            // Fills from the last byte while shifting right, keeping only the low length bytes;
            // negative values give their two's complement bytes, so -1 with length 2 becomes FF
            // FF.
            for (int i = length - 1; i >= 0; i--, value >>= 8) b[i] = (byte)value;
            return b;
        }
    }

    /// <summary>
    /// 非公開メンバーへのアクセス(frmMain の内部状態を見る)
    /// </summary>
    public static class Priv
    {
        /// <summary>
        /// Includes static and public members, so one lookup finds any of them.
        /// </summary>
        private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        public static T Get<T>(object obj, string name)
        {
            Type t = obj.GetType();
            // A field of that name is tried first, then a property.
            FieldInfo f = t.GetField(name, FLAGS);
            if (f != null) return (T)f.GetValue(obj);
            return (T)t.GetProperty(name, FLAGS).GetValue(obj);
        }

        public static void Set(object obj, string name, object value)
        {
            obj.GetType().GetField(name, FLAGS).SetValue(obj, value);
        }

        public static object Call(object obj, string name, params object[] args)
        {
            try
            {
                // The method is found by name alone, so args must fit its single signature.
                return obj.GetType().GetMethod(name, FLAGS).Invoke(obj, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the exception raised inside the method, so callers see its own type
                // instead of the reflection wrapper.
                throw ex.InnerException;
            }
        }
    }
}
