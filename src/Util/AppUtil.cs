/*
 * Exposes small helpers for the application: a lazily cached FileVersionInfo for
 * SportsDriveRecorder.exe, integer parts parsed from a dotted version string, lookup of string
 * resources by numeric id, and a check that the DirectShow VMR9 renderer can be created.
 */
using DirectShowLib;
using SportsDriveRecorder.Const;
using System;
using System.Diagnostics;

namespace SportsDriveRecorder.Util
{
    public class AppUtil
    {
        /// <summary>
        /// ファイルバージョン
        /// </summary>
        private static FileVersionInfo fileVerInfo = null;

        /// <summary>
        /// ファイルバージョン
        /// </summary>
        public static FileVersionInfo FileVerInfo
        {
            get
            {
                // The exe's version info is read on the first access only and then reused for
                // later reads, including the setup and update checks in frmMain.
                if (fileVerInfo == null)
                {
                    fileVerInfo = FileVersionInfo.GetVersionInfo(System.AppDomain.CurrentDomain.BaseDirectory + "\\" +
                        "SportsDriveRecorder.exe");
                }
                return fileVerInfo;
            }
        }

        /// <summary>
        /// ファイルバージョン(AllInOne)のメジャー番号
        /// </summary>
        public static int FileVersionMajorAll
        {
            get { return GetFileVersionPart(CommonConst.FILEVERSION_ALL, 0); }
        }

        /// <summary>
        /// ファイルバージョン(AllInOne)のマイナー番号
        /// </summary>
        public static int FileVersionMinorAll
        {
            get { return GetFileVersionPart(CommonConst.FILEVERSION_ALL, 1); }
        }

        /// <summary>
        /// 文字列リソースを取得する(無い場合はnull)
        /// </summary>
        /// <param name="id">リソースID</param>
        /// <returns></returns>
        public static string GetStringResource(uint id)
        {
            // The id is used as its decimal text, so 101 looks up the resource named "101";
            // ResourceManager.GetString returns null when no resource has that name.
            return Properties.Resources.ResourceManager.GetString(id.ToString());
        }

        /// <summary>
        /// バージョン文字列("a.b")の指定番目の番号を取得する(無い場合は0)
        /// </summary>
        private static int GetFileVersionPart(string version, int index)
        {
            string[] parts = (version ?? string.Empty).Split('.');
            int value;
            // Trace: "2.15" with index 1 gives 15, with index 2 gives 0; a null version becomes
            // one empty part, which fails TryParse and gives 0.
            return (parts.Length > index && int.TryParse(parts[index], out value)) ? value : 0;
        }

        /// <summary>
        /// コーデック利用可能かを判定する
        /// </summary>
        /// <returns></returns>
        public static bool CheckVMR9Supported()
        {
            // The test is whether the VMR9 COM object can be created and cast to the DirectShow
            // IBaseFilter interface.
            IBaseFilter vmr9 = (IBaseFilter)new VideoMixingRenderer9();

            return vmr9 != null;
        }
    }
}
