using DirectShowLib;
using System;
using System.Diagnostics;

namespace SportsDriveRecorder.Util
{
    /// <summary>
    /// Static helpers shared by the viewer for the running build's version and a video renderer
    /// availability check.
    /// </summary>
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
                // Cached after the first read, so the version file is read only once per process.
                if (fileVerInfo == null)
                {
                    fileVerInfo = FileVersionInfo.GetVersionInfo(System.AppDomain.CurrentDomain.BaseDirectory + "\\" +
                        "SportsDriveRecorder.exe");
                }
                return fileVerInfo;
            }
        }

        /// <summary>
        /// コーデック利用可能かを判定する
        /// </summary>
        /// <returns></returns>
        public static bool CheckVMR9Supported()
        {
            IBaseFilter g_vmr9 = null;
            // Creating the VMR9 COM object throws if the renderer is unavailable, so this check
            // reports failure by throwing, not by returning false.
            g_vmr9 = (IBaseFilter)new VideoMixingRenderer9();

            return g_vmr9 != null;
        }
    }
}
