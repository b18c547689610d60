// Replacement for the maker's DataLibrary: appends log lines to a file in the user's local application data.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace DataLibrary.Util
{
    /// <summary>
    /// ログ出力
    /// </summary>
    public class Loggers
    {
        /// <summary>
        /// アプリケーションのデータフォルダ(LocalApplicationData\&lt;タイトル&gt;)
        /// </summary>
        internal static readonly string AppDataPath = GetAppDataPath();

        /// <summary>
        /// 警告を出力する
        /// </summary>
        public void Warn(string message)
        {
            this.Write("WARN", message);
        }

        /// <summary>
        /// 例外を出力する
        /// </summary>
        public void Debug(Exception ex)
        {
            this.Write("DEBUG", ex.ToString());
        }

        /// <summary>
        /// デバッグ情報を出力する
        /// </summary>
        public void Debug(string message)
        {
            this.Write("DEBUG", message);
        }

        /// <summary>
        /// 呼び出し元のメソッド名を取得する
        /// </summary>
        public static string GetMethodName()
        {
            return new StackFrame(1).GetMethod().Name;
        }

        /// <summary>
        /// 日ごとのログファイルに1行追記する
        /// </summary>
        private void Write(string level, string message)
        {
            DateTime now = DateTime.Now;
            string dir = Path.Combine(AppDataPath, "Log");
            try
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, now.ToString("yyyyMMdd") + ".log"), string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] {2}{3}", now, level, message, Environment.NewLine));
            }
            catch (IOException)
            {
                // ログが書けなくても呼び出し元は止めない
            }
        }

        private static string GetAppDataPath()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? typeof(Loggers).Assembly;
            AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(entry, typeof(AssemblyTitleAttribute));
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), title != null ? title.Title : entry.GetName().Name);
        }
    }
}
