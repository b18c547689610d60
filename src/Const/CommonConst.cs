/*
 * Holds the application's shared constants: resource ids, web addresses, playback enums, recording
 * and clip time limits, window title formats, folder paths, file names, file sizes and file name
 * patterns. Most values are literals, the file version strings come from
 * AppUtil.GetStringResource, and the folder paths are built from the executable location, the
 * user's special folders and the path returned by FileUtil.CreateTempFolder. Static field
 * initializers run in the order written, so each field reads only fields declared above it, as the
 * title formats, temp subfolders and driving report path do.
 */
using SportsDriveRecorder.Util;
using System;
using System.Windows.Forms;
using System.IO;

namespace SportsDriveRecorder.Const
{
    /// <summary>
    /// Numeric ids handed to AppUtil.GetStringResource for the file version strings below: 104 for
    /// the all-in-one and default versions, 105 for the separate type.
    /// </summary>
    class ResTemplId
    {
        // ファイルVer
        public static readonly uint ID_FILE_VERSION_ALL = 104;   // 88key
        public static readonly uint ID_FILE_VERSION_SEP = 105;   // 124key
                        
    }

    public class CommonConst
    {
        public static readonly string URL_VER_CHECK = "https://www.drive-viewer.example/top/driverecorder/DRT-AN1/ver.txt";
        public static readonly string URL_DOWNLOAD_SITE = "https://www.drive-viewer.example/top/driverecorder/DRT-AN1/";
        public static readonly string URL_EULA = "https://www.drive-viewer.example/top/driverecorder/DRT-AN1/DRT-AN1.html";
        /// <summary>
        /// Reads the same resource id as FILEVERSION_ALL, so both fields hold the same string.
        /// </summary>
        public static readonly string DEFAULT_FILE_VERSION = AppUtil.GetStringResource(ResTemplId.ID_FILE_VERSION_ALL);

        // 再生モード
        public enum DispMode
        {
            /// <summary>
            /// Init is the first member, with value 0, so a DispMode field that is never assigned
            /// reads as Init.
            /// </summary>
            Init,
            Separate,
            AllInOne
        }

        // 再生状態

        public enum PlayStatus
        {
            NotReady,
            Play,
            Pause,
            Stop,
            Invert
        }

        // 再生動画種別

        public enum PlayType
        {
            Event,
            Movie,
            Surveillance
        }

        // 取付方法(AllInOne/Separate)
        public static readonly int DEVICETYPE_ALLINONE = 0;
        public static readonly int DEVICETYPE_SEPARATE = 1;

        // ファイルVer(AllInOne機種)
        public static readonly string FILEVERSION_ALL = AppUtil.GetStringResource(ResTemplId.ID_FILE_VERSION_ALL);
        // ファイルVer(Separateタイプ)
        public static readonly string FILEVERSION_SEP = AppUtil.GetStringResource(ResTemplId.ID_FILE_VERSION_SEP);

        // ファイル移動仕様
        public static readonly int MOVE_FILE_SIZE = 36; // byte

        // 記録制限APPアプリ側
        public static readonly int REC_SPAN = 120000;                  // ms
        /// <summary>
        /// Recording span for each quality: 60000 ms is 60 s, 90000 ms is 90 s, and 120000 ms is 2
        /// minutes, the same as REC_SPAN.
        /// </summary>
        public static readonly int REC_SPAN_HIGH_QUALITY = 60000;     // ms 
        public static readonly int REC_SPAN_NOMAL = 90000;            // ms 
        public static readonly int REC_SPAN_LONG = 120000;            // ms 

        // 動画切り出し時間制限
        public static readonly int MIN_CUTMOVIE = 2000;               // ms  2秒から切り出し可能
        /// <summary>
        /// Allowed clip length runs from 2000 ms up to 1800000 ms, which is 30 minutes.
        /// </summary>
        public static readonly int MAX_CUTMOVIE = 1800000;            // ms

        // フォームタイトル書式アプリ
        public static readonly string APP_TITLE = "DRT-AN1 Viewer";
        public static readonly string FMT_FORM_TITLE_DEFAULT = APP_TITLE;
        /// <summary>
        /// {0} is a composite-format placeholder, and each title ends with " - " and APP_TITLE,
        /// which is declared above and so is already set.
        /// </summary>
        public static readonly string FMT_FORM_TITLE_MOVIE = "常時記録 {0} - " + FMT_FORM_TITLE_DEFAULT;
        public static readonly string FMT_FORM_TITLE_EVENT = "イベント記録 {0} - " + FMT_FORM_TITLE_DEFAULT;

        // パス
        public static readonly string DIR_PATH_APP = Path.GetDirectoryName(Application.ExecutablePath);
        /// <summary>
        /// Takes the Pictures folder path and swaps every "Pictures" in it for "Videos", so
        /// C:\Users\a\Pictures becomes C:\Users\a\Videos, while a Pictures folder whose path lacks
        /// that word comes back unchanged.
        /// </summary>
        public static readonly string DIR_PATH_FILEPC = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures).Replace("Pictures", "Videos");
        public static readonly string DIR_PATH_TMP = FileUtil.CreateTempFolder();
        /// <summary>
        /// Each GetRandomFileName call returns a new random name, so thumbnails, fonts and maps get
        /// separate paths under DIR_PATH_TMP, which must stay declared above these lines.
        /// </summary>
        public static readonly string DIR_PATH_THUMB = FileUtil.CombinePath(DIR_PATH_TMP, Path.GetRandomFileName());
        public static readonly string DIR_PATH_FONT = FileUtil.CombinePath(DIR_PATH_TMP, Path.GetRandomFileName());
        public static readonly string DIR_PATH_MAP = FileUtil.CombinePath(DIR_PATH_TMP, Path.GetRandomFileName());
        /// <summary>
        /// Built the same way as DIR_PATH_FILEPC, so backup and cut output start in the same Videos
        /// path, snapshots stay in Pictures, and DIR_PATH_GOOGLEEARTH points to Documents.
        /// </summary>
        public static readonly string DIR_PATH_BACKUP = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures).Replace("Pictures", "Videos");
        public static readonly string DIR_PATH_SNAPSHOT = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        public static readonly string DIR_PATH_CUT = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures).Replace("Pictures", "Videos");
        public static readonly string DIR_PATH_GOOGLEEARTH = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public static readonly string DIR_PATH_CARD_SUBDIR = "MOVE";
        public static readonly string DIR_PATH_COMPANY_NAME = "Ten";

        // 走行中データの一時ファイル保存先(日付にASIを付け足してフルパスにして設定して使用する)
        public static System.Reflection.AssemblyTitleAttribute assemblyTitle = (System.Reflection.AssemblyTitleAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyTitleAttribute));
        /// <summary>
        /// The path ends in "DrivingReport_" with no separator, so the date and "ASI" are appended
        /// straight to the file name. assemblyTitle is declared above, so it is set before this
        /// line runs. An assembly without an AssemblyTitle attribute would make type
        /// initialization fail here.
        /// </summary>
        public static readonly string DIR_PATH_DRIVING_REPORT = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + assemblyTitle.Title + "\\DrivingReport\\DrivingReport_";

        // 表示用ラベル
        public static readonly string DATETIME_LABEL_NODATA = "----/--/-- --:--";    // 日付

        // SDドライブ直下のファイル名
        public static readonly string FILE_NAME_VREC = "VREC_MOV_MNG.DAT";

        // 時刻ファイル名
        public static readonly string FILE_NAME_PRCT = "MOV_PRCT.DAT";

        // 書き込み用ファイル名
        public static readonly string FILE_NAME_SETTING_WRITE = "GROUP.DAT";
        public static readonly string FILE_NAME_CARNUM = "CARNUM.DAT";
        public static readonly string FILE_NAME_CARGROUP = "CARGROUP.DAT";

        // ファイルサイズ　
        public static readonly int FILE_SIZE_SETTING_WRITE = 32768;      // byte
        public static readonly int FILE_SIZE_SETTING_GROUP_WRITE = 98304;// byte

        // 読み込み用ファイル名
        public static readonly string FILE_NAME_SETTING_READ = "SETINF.DAT";

        // 動画ファイル一覧取得用のパターン
        public static readonly string PATTERN_MOVE = "*.MP4";
        /// <summary>
        /// Matches a relative path made of optional leading backslashes, "move" plus digits, one
        /// backslash, and a word-character name ending in .mp4, as in \move01\abc.mp4; the letters
        /// are lowercase, so uppercase names match only when the caller ignores case.
        /// </summary>
        public static readonly string PATTERN_MOVE_REGEX_DIR = @"^[\\]*move[0-9]+\\\w+\.mp4$";
        /// <summary>
        /// "m", then exactly 16 digits and .mp4, as in m0000000000000001.mp4.
        /// </summary>
        public static readonly string PATTERN_MOVE_REGEX_FILE = @"^m[0-9]{16}\.mp4$";
        /// <summary>
        /// 12 digits, an underscore, one M or S, then 4 digits and .mp4, as in
        /// 000000000000_S0001.mp4.
        /// </summary>
        public static readonly string PATTERN_MOVE_REGEX_FILE2 = @"^[0-9]{12}_[MS]{1}[0-9]{4}\.mp4$";
        /// <summary>
        /// Unanchored, so it finds the first run of 16 digits anywhere in a name, such as the
        /// digits in a name matched by PATTERN_MOVE_REGEX_FILE.
        /// </summary>
        public static readonly string PATTERN_MOVE_REGEX_INFO = @"[0-9]{16}";

        // イベント動画の再生時間(Eventフォルダ自作時にのみ使用)
        public static readonly int EVENT_TIME_SPAN_FRONT = 12000;       // event.movは-12sec _MOV_F
        public static readonly int EVENT_TIME_SPAN_BACK = 8000;         // event.movは12+8=20sec _MOV_R

        // サーベイランス動画の再生時間(Eventフォルダ自作時にのみ使用)
        public static readonly int SURV_TIME_SPAN_BACK = 60000;         // surv.movは60sec _MOV_S

        // 行車参考情報

        public static readonly string FILE_NAME_CAR_PARAM_CSV = "cardata.csv";

        /// <summary>
        /// Display digits and calculation digits are separate constants, so changing one leaves the
        /// other alone; both are 4.
        /// </summary>
        public static readonly int CAR_PARAM_ANGLE_DIGITS_DISP = 4;     // 行車参考情報の表示桁数は4桁
        public static readonly int CAR_PARAM_ANGLE_DIGITS = 4;     // 行車参考情報の計算には4桁を用いる
    }
}
