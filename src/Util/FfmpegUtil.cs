/*
 * Runs an external ffmpeg process to save single frames as images, and to join clips and cut a
 * range out of them. Each public method builds an argument string with the invariant culture, so
 * times in milliseconds become seconds with a '.' decimal point. Run starts the process, waits for
 * it to exit and reports whether the exit code was zero.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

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
            // The exit code is ignored here; success depends only on whether the file exists
            // afterwards. Example: time 1500 gives "-ss 1.5" and 2000 gives "-ss 2". The
            // scale=160:-1 option sets the width to 160 pixels and keeps the aspect ratio.
            Run(string.Format(CultureInfo.InvariantCulture,
                "-v error -y -ss {0:0.###} -i \"{1}\" -frames:v 1 -vf scale=160:-1 \"{2}\"",
                time / 1000.0, pathMovie, pathThumbnail));
            return File.Exists(pathThumbnail);
        }

        /// <summary>
        /// 動画の time(ms) の画像を元の大きさで保存する
        /// </summary>
        /// <param name="pathMovie">動画ファイルパス</param>
        /// <param name="pathImage">画像パス</param>
        /// <param name="time">時間(ms)</param>
        /// <returns>画像ができたか</returns>
        public bool CreateSnapShot(string pathMovie, string pathImage, int time)
        {
            // Both a zero exit code and an existing output file are required. Because of -y, an
            // existing image at the path is overwritten.
            return Run(string.Format(CultureInfo.InvariantCulture, "-v error -y -ss {0:0.###} -i \"{1}\" -frames:v 1 -q:v 2 \"{2}\"",
                time / 1000.0, pathMovie, pathImage)) && File.Exists(pathImage);
        }

        /// <summary>
        /// 動画を連結し、先頭から start(ms) の length(ms) を切り出して保存する
        /// </summary>
        /// <param name="pathMovies">動画ファイルパス(連結順)</param>
        /// <param name="pathCut">保存先パス</param>
        /// <param name="start">開始(ms)</param>
        /// <param name="length">長さ(ms)</param>
        /// <returns>動画ができたか</returns>
        public bool CutMovie(IEnumerable<string> pathMovies, string pathCut, int start, int length)
        {
            // concat の一覧ファイル
            string pathList = Path.GetTempFileName();
            // The finally block deletes the list file even when writing it or running ffmpeg
            // throws.
            try
            {
                // Paths are made absolute, and each single quote becomes '\'' to fit the concat
                // list quoting. Example: a'b.MP4 is written as file '...a'\''b.MP4'.
                File.WriteAllLines(pathList, pathMovies.Select(path => "file '" + Path.GetFullPath(path).Replace("'", "'\\''") + "'"));
                // -safe 0 allows the absolute paths in the list. -ss and -t are measured on the
                // joined stream from the start of the first file. Example: start 65000 and length
                // 20000 give -ss 65 -t 20.
                return Run(string.Format(CultureInfo.InvariantCulture, "-v error -y -f concat -safe 0 -i \"{0}\" -ss {1:0.###} -t {2:0.###} \"{3}\"",
                    pathList, start / 1000.0, length / 1000.0, pathCut)) && File.Exists(pathCut);
            }
            finally
            {
                File.Delete(pathList);
            }
        }

        /// <summary>
        /// ffmpeg を実行して終了を待つ
        /// </summary>
        /// <returns>正常終了したか</returns>
        private static bool Run(string args)
        {
            // The bare executable name must be resolvable by Process.Start, for example through
            // the search path, or Start throws.
            ProcessStartInfo info = new ProcessStartInfo(FFMPEG, args)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            {
                // Blocks the calling thread with no timeout until ffmpeg exits; output is not
                // redirected, so no pipe can fill up and stall it.
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }
    }
}
