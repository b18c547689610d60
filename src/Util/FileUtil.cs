/*
 * Static helpers for paths and files. They test extensions without regard to case, list recorded
 * movie files by extension and name pattern, create random temp folders, and split paths without
 * throwing on empty input. They also open files with their associated program and load images into
 * memory so the file on disk is not kept locked.
 */
using SportsDriveRecorder.Const;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SportsDriveRecorder.Util
{
    /// <summary>
    /// ファイル操作
    /// </summary>
    public static class FileUtil
    {
        #region 定数

        /// <summary>
        /// 拡張子(MP4)
        /// </summary>
        public static readonly string EXTENSION_MP4 = ".MP4";

        /// <summary>
        /// 拡張子(DAT)
        /// </summary>
        public static readonly string EXTENSION_DAT = ".DAT";

        #endregion

        #region メソッド

        /// <summary>
        /// 拡張子が一致するか(大文字小文字を区別しない)
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="extension">拡張子</param>
        /// <returns></returns>
        public static bool ExtensionEquals(string path, string extension)
        {
            // Path.GetExtension returns the extension with its dot, so the argument must include
            // the dot, as in ".MP4". Case is ignored, so "a.mp4" also matches.
            return string.Equals(Path.GetExtension(path), extension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// パスを結合する
        /// </summary>
        public static string CombinePath(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        /// <summary>
        /// 一時フォルダを作成する
        /// </summary>
        /// <returns>作成したフォルダのパス</returns>
        public static string CreateTempFolder()
        {
            // A random file name under the user temp folder keeps concurrent calls from sharing a
            // folder; CreateDirectory does not fail if the folder already exists.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// フォルダ内の動画ファイル一覧を取得する(名前順)
        /// </summary>
        /// <param name="dir">フォルダ</param>
        /// <returns></returns>
        public static List<string> GetMoveFiles(string dir)
        {
            if (!Directory.Exists(dir))
            {
                // A missing folder yields an empty list instead of an exception.
                return new List<string>();
            }
            Regex regex = new Regex(CommonConst.PATTERN_MOVE_REGEX_FILE, RegexOptions.IgnoreCase);
            // A file is kept only when both its extension and its name pattern match. Sorting uses
            // the file name alone, compared ordinally without regard to case, so the order does
            // not depend on the current culture.
            return Directory.GetFiles(dir)
                .Where(path => ExtensionEquals(path, EXTENSION_MP4) && regex.IsMatch(Path.GetFileName(path)))
                .OrderBy(path => Path.GetFileName(path), StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// パスをフォルダとファイル名に分ける
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="dir">フォルダ</param>
        /// <param name="file">ファイル名</param>
        public static void GetFileName(string path, out string dir, out string file)
        {
            // Null or empty input gives two empty strings instead of passing it to the Path
            // methods.
            if (string.IsNullOrEmpty(path))
            {
                dir = string.Empty;
                file = string.Empty;
                return;
            }
            dir = Path.GetDirectoryName(path);
            file = Path.GetFileName(path);
        }

        /// <summary>
        /// ファイルを関連付けられたプログラムで開く
        /// </summary>
        /// <param name="path">ファイルパス</param>
        public static void CreateProcess(string path)
        {
            // UseShellExecute must be true for the operating system to pick the associated
            // program; without it, a document path would be run as an executable.
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        /// <summary>
        /// ファイルをロックしない画像を作成する
        /// </summary>
        /// <param name="path">画像ファイルパス</param>
        /// <returns></returns>
        public static Image CreateImage(string path)
        {
            // Image.FromFile keeps the file locked while the image is alive. Copying into a new
            // Bitmap and disposing the original frees the file, so it can be deleted or
            // overwritten. The caller owns the returned image and must dispose it.
            using (Image image = Image.FromFile(path))
            {
                return new Bitmap(image);
            }
        }

        #endregion
    }
}
