/*
 * Writes KMZ files: zip archives holding a single doc.kml with a track line built from the GPS
 * data of video frames. One export covers a time window around an event or surveillance record and
 * adds a point for that record; the other covers every frame of a chapter list. Time within the
 * window is measured as a running millisecond offset from the start of the first chapter, found by
 * adding up the GetFrameTimeSpan of each chapter before it.
 */
using DataLibrary.MemoryCard;
using DataLibrary.MemoryCard.Types;
using DataLibrary.Pictures.Frame;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;

namespace SportsDriveRecorder.Util
{
    /// <summary>
    /// GoogleEarth用ファイル(KMZ)の出力
    /// </summary>
    public static class KmlUtil
    {
        #region 定数

        /// <summary>
        /// KMLの名前空間
        /// </summary>
        private static readonly string KML_NAMESPACE = "http://www.opengis.net/kml/2.2";

        /// <summary>
        /// KMZ内のKMLファイル名
        /// </summary>
        private static readonly string KML_ENTRY_NAME = "doc.kml";

        /// <summary>
        /// 座標の小数桁数
        /// </summary>
        private static readonly int COORD_DIGITS = 6;

        #endregion

        #region メソッド

        /// <summary>
        /// イベント・防犯記録の軌跡と記録位置をKMZに出力する
        /// </summary>
        /// <param name="chapterDataList">チャプター一覧</param>
        /// <param name="startChapterIndex">開始チャプター</param>
        /// <param name="startTime">開始チャプター内の開始位置(ms)</param>
        /// <param name="mpi">記録情報</param>
        /// <param name="path">出力先</param>
        public static void ExportKmz(List<ChapterData> chapterDataList, int startChapterIndex, int startTime, MoveProtectInfo mpi, string path)
        {
            // Turns a chapter index plus a position into running time. Example: with chapters of
            // 60000 ms each, index 2 and startTime 5000 give 125000.
            int startSTS = startTime;
            for (int i = 0; i < startChapterIndex; i++)
            {
                startSTS += chapterDataList[i].GetPictureData(true).GetFrameTimeSpan;
            }
            // A surveillance record uses only the back span; any other detection type uses the
            // front span plus the back span.
            int span = (mpi.Detect == MoveProtectInfo.DetectStatus.SURV)
                ? CommonConst.SURV_TIME_SPAN_BACK
                : CommonConst.EVENT_TIME_SPAN_FRONT + CommonConst.EVENT_TIME_SPAN_BACK;
            // The range is inclusive at both ends, so frames at exactly startSTS or startSTS +
            // span are kept.
            WriteKmz(path, getVideoFrames(chapterDataList, startSTS, startSTS + span), mpi);
        }

        /// <summary>
        /// チャプター一覧の軌跡をKMZに出力する
        /// </summary>
        /// <param name="chapterDataList">チャプター一覧</param>
        /// <param name="path">出力先</param>
        public static void ExportKmz(List<ChapterData> chapterDataList, string path)
        {
            List<VideoFrame> frames = new List<VideoFrame>();
            foreach (ChapterData chapter in chapterDataList)
            {
                // Loads the picture data of every chapter, and a chapter with no frames adds
                // nothing.
                frames.AddRange(getVideoFrames(chapter.GetPictureData(true)) ?? new VideoFrame[0]);
            }
            WriteKmz(path, frames.ToArray(), null);
        }

        /// <summary>
        /// 60進(DDDMMSS.ss)を10進の度に変換する
        /// </summary>
        /// <param name="value">60進の座標</param>
        /// <param name="digits">小数桁数</param>
        /// <returns></returns>
        public static double ConvS2D(double value, int digits)
        {
            // Works on the absolute value and restores the sign at the end. Example: 1394530.25
            // gives 139 degrees, 45 minutes and 30.25 seconds, so 139 + 0.75 + 0.0084028 rounds to
            // 139.758403.
            double abs = Math.Abs(value);
            double deg = Math.Floor(abs / 10000);
            double min = Math.Floor(abs / 100) % 100;
            double sec = abs % 100;
            return Math.Sign(value) * Math.Round(deg + min / 60 + sec / 3600, digits);
        }

        /// <summary>
        /// 録画のフレーム一覧を取得する(無い場合はnull)
        /// </summary>
        /// <param name="pictureData">映像データ</param>
        /// <returns></returns>
        public static VideoFrame[] getVideoFrames(PictureData pictureData)
        {
            // Only camera 0 is read; an empty result becomes null so callers can tell that there
            // are no frames.
            VideoFrame[] frames = pictureData.Video.GetCameraFrames(0).Values.ToArray();
            return (frames.Length > 0) ? frames : null;
        }

        /// <summary>
        /// チャプター一覧の通し時間(ms)の範囲のフレーム一覧を取得する(無い場合はnull)
        /// </summary>
        /// <param name="chapterDataList">チャプター一覧</param>
        /// <param name="startSTS">開始位置(ms)</param>
        /// <param name="endSTS">終了位置(ms)</param>
        /// <returns></returns>
        public static VideoFrame[] getVideoFrames(List<ChapterData> chapterDataList, int startSTS, int endSTS)
        {
            List<VideoFrame> frames = new List<VideoFrame>();
            int offset = 0;
            foreach (ChapterData chapter in chapterDataList)
            {
                // Chapters that start after the end of the range are skipped, so their picture
                // data is never loaded.
                if (offset > endSTS)
                {
                    break;
                }
                PictureData pic = chapter.GetPictureData(true);
                foreach (VideoFrame frame in pic.Video.GetCameraFrames(0).Values)
                {
                    // Frame time relative to the chapter's own StartTime, plus the running offset.
                    // The cast truncates fractional milliseconds.
                    int sts = offset + (int)(frame.Time - pic.StartTime).TotalMilliseconds;
                    if (startSTS <= sts && sts <= endSTS)
                    {
                        frames.Add(frame);
                    }
                }
                // Uses the same GetFrameTimeSpan as the offset sum in ExportKmz, so both sides use
                // the same time base.
                offset += pic.GetFrameTimeSpan;
            }
            return (frames.Count > 0) ? frames.ToArray() : null;
        }

        /// <summary>
        /// KMZ(KMLのzip)を書き出す
        /// </summary>
        /// <param name="path">出力先</param>
        /// <param name="frames">軌跡のフレーム</param>
        /// <param name="mpi">記録情報(無い場合はnull)</param>
        private static void WriteKmz(string path, VideoFrame[] frames, MoveProtectInfo mpi)
        {
            // 有効かつ座標ありのフレームのみ
            IEnumerable<string> coordinates = (frames ?? new VideoFrame[0])
                .Where(frame => frame.Ex.IsFrameEnable && (frame.Longitude != 0 || frame.Latitude != 0))
                .Select(frame => ToCoordinate(frame.PosWest, frame.Longitude, frame.PosSouth, frame.Latitude));

            // File.Create overwrites any existing file. The writer is disposed before the archive,
            // so the XML is flushed, and CloseOutput closes the entry stream, before the zip is
            // finalized.
            using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            using (XmlWriter writer = XmlWriter.Create(zip.CreateEntry(KML_ENTRY_NAME).Open(), new XmlWriterSettings { Indent = true, CloseOutput = true, Encoding = new UTF8Encoding(false) }))
            {
                // Writes kml as the root element with the KML namespace as its default namespace.
                writer.WriteStartElement("kml", KML_NAMESPACE);
                writer.WriteStartElement("Document");
                writer.WriteElementString("name", Path.GetFileNameWithoutExtension(path));

                writer.WriteStartElement("Placemark");
                writer.WriteStartElement("LineString");
                writer.WriteElementString("tessellate", "1");
                // The coordinate query runs here, when it is joined. Frames that are disabled, or
                // whose longitude and latitude are both zero, are left out. With no frames left,
                // the element is empty.
                writer.WriteElementString("coordinates", string.Join(" ", coordinates));
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Only the record export passes a record, so only that export gets the point
                // placemark.
                if (mpi != null)
                {
                    writer.WriteStartElement("Placemark");
                    writer.WriteElementString("name", mpi.DateTime.ToString("yyyy.MM.dd HH:mm:ss"));
                    writer.WriteStartElement("Point");
                    writer.WriteElementString("coordinates", ToCoordinate(mpi.PosWest, mpi.Longitude, mpi.PosSouth, mpi.Latitude));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// カードの座標をKMLの座標(経度,緯度,高度)にする
        /// </summary>
        private static string ToCoordinate(ushort posWest, int longitude, ushort posSouth, int latitude)
        {
            // The record classes hold coordinates multiplied by 100, so dividing by 100 restores
            // the DDDMMSS.ss form before the library conversion. ConvS2D then turns each result
            // into decimal degrees. The output order is longitude, latitude and altitude, with
            // altitude fixed at 0 and a '.' decimal point from the invariant culture.
            Location loc = MemoryCardUtil.ConvStringCoordJ2W(posWest, (double)longitude / 100, posSouth, (double)latitude / 100);
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},0",
                ConvS2D(loc.Longitude, COORD_DIGITS), ConvS2D(loc.Latitude, COORD_DIGITS));
        }

        #endregion
    }
}
