using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace SportsDriveRecorder.Util
{
    /// <summary>
    /// ffmpeg による動画処理
    /// </summary>
    public class FfmpegUtil
    {
        /// <summary>
        /// ffmpeg の実行ファイル名
        /// </summary>
        private static readonly string FFMPEG = "ffmpeg";

        /// <summary>
        /// 動画の time(ms) の画像をサムネイルとして保存する
        /// </summary>
        /// <param name="pathMovie">動画ファイルパス</param>
        /// <param name="pathThumbnail">サムネイル画像パス</param>
        /// <param name="time">時間(ms)</param>
        /// <returns>画像ができたか</returns>
        public bool CreateThumbnail(string pathMovie, string pathThumbnail, int time)
        {
            string args = string.Format(CultureInfo.InvariantCulture,
                "-v error -y -ss {0:0.###} -i \"{1}\" -frames:v 1 -vf scale=160:-1 \"{2}\"",
                time / 1000.0, pathMovie, pathThumbnail);
            ProcessStartInfo info = new ProcessStartInfo(FFMPEG, args)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
            }
            return File.Exists(pathThumbnail);
        }
    }
}
