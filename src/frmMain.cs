/*
 * This main window of the recorder viewer prepares its controls and default settings on load. When
 * first shown, it decides whether the bundled setup.bat must run. It does this by comparing the
 * registered decoder's file version with the bundled LAVVideo.ax and the version stored in
 * settings with the exe's own. It then checks the runtime version, starts a version check, and
 * confirms the VMR9 renderer exists. The settings and backup menus run only while holding a mutex
 * named after the entry assembly, so only one process can use them at a time. Closing asks for
 * confirmation during playback, then saves path and map settings; the loaded card data is disposed
 * after the window closes.
 */
using DataLibrary;
using DataLibrary.Util;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Controls;
using SportsDriveRecorder.Dialogs;
using SportsDriveRecorder.Properties;
using SportsDriveRecorder.Types;
using SportsDriveRecorder.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WebMapControl;

namespace SportsDriveRecorder
{
    /// <summary>
    /// メイン画面
    /// </summary>
    public partial class frmMain : Form
    {
        #region private定数

        /// <summary>
        /// NOTIFY_FOR_THIS_SESSION
        /// </summary>
        private const int NOTIFY_FOR_THIS_SESSION = 0;

        /// <summary>
        /// セッション がロックまたはロック解除されたとき
        /// </summary>
        private const int WM_WTSSESSION_CHANGE = 0x02B1;

        /// <summary>
        /// WTS_SESSION_LOCK
        /// </summary>
        private const int WTS_SESSION_LOCK = 0x7;

        /// <summary>
        /// WTS_SESSION_UNLOCK
        /// </summary>
        private const int WTS_SESSION_UNLOCK = 0x8;

        /// <summary>
        /// WTS_SESSION_REMOTE_CONTROL
        /// </summary>
        private const int WTS_SESSION_REMOTE_CONTROL = 0x9;

        /// <summary>
        /// TABID_CHAPTER
        /// </summary>
        private const string TABID_CHAPTER = "C";

        /// <summary>
        /// TABID_EVENT
        /// </summary>
        private const string TABID_EVENT = "E";

        /// <summary>
        /// TABID_SURVEILLANCE
        /// </summary>
        private const string TABID_SURVEILLANCE = "S";

        /// <summary>
        /// CIRCLE_MIN_G
        /// </summary>
        private const double CIRCLE_MIN_G = 0.5d;

        /// <summary>
        /// CIRCLE_MAX_G
        /// </summary>
        private const double CIRCLE_MAX_G = 3.0d;

        /// <summary>
        /// LONG_MODE_IMAGE_WIDTH
        /// </summary>
        private const int LONG_MODE_IMAGE_WIDTH = 640;

        /// <summary>
        /// TAB_DATE_FORMAT
        /// </summary>
        private const string TAB_DATE_FORMAT = "yyyy.MM.dd         \r\nHH:mm:ss         ";

        /// <summary>
        /// フルスクリーン解除のボタンツールチップ
        /// </summary>
        private const string TOOLTIP_FULLSCREEN_CLOSE = "フルスクリーン解除";

        /// <summary>
        /// TXT_EVENT_NON
        /// </summary>
        private const string TXT_EVENT_NON = "不明";

        /// <summary>
        /// TXT_EVENT_G
        /// </summary>
        private const string TXT_EVENT_G = "オート";

        /// <summary>
        /// TXT_EVENT_SW
        /// </summary>
        private const string TXT_EVENT_SW = "マニュアル";


        #endregion

        #region Win32 API

        /// <summary>
        /// セッション通知を登録する
        /// </summary>
        [DllImport("WtsApi32.dll", EntryPoint = "WTSRegisterSessionNotification")]
        private static extern bool WTSRegisterSessionNotification(IntPtr hWnd, [MarshalAs(UnmanagedType.U4)] int dwFlags);

        /// <summary>
        /// セッション通知の登録を解除する
        /// </summary>
        [DllImport("WtsApi32.dll", EntryPoint = "WTSUnRegisterSessionNotification")]
        private static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);

        #endregion

        #region private変数

        /// <summary>
        /// ドライブのカードデータ
        /// </summary>
        private CardData cardData = null;

        /// <summary>
        /// 画面を読み込んでいるかどうか
        /// </summary>
        private bool isLoading = false;

        /// <summary>
        /// 現在画面モード
        /// </summary>
        private CommonConst.DispMode dispMode = CommonConst.DispMode.Init;

        /// <summary>
        /// 地図
        /// </summary>
        private CustomDialog webMapForm = null;

        /// <summary>
        /// 現在の位置とズームを記憶するかどうか
        /// </summary>
        private bool isMapZoomAndCenter = false;

        /// <summary>
        /// 地図を表示しているかどうか
        /// </summary>
        private bool isMapVisible = true;

        /// <summary>
        /// フルスクリーン
        /// </summary>
        private FullscreenDialog dialogFullscreen = null;

        /// <summary>
        /// フルスクリーン閉じる処理中かどうか
        /// </summary>
        private bool isFullscreenClosing = true;

        /// <summary>
        /// アプリ重複起動防止のためのmutex
        /// </summary>
        private Mutex mutex;

        /// <summary>
        /// 加速度に使用するフォント
        /// </summary>
        private Font fontEventDetectType = null;

        /// <summary>
        /// 一時保存画面表示位置
        /// </summary>
        private bool tabTmpIsLoading = false;

        /// <summary>
        /// テーブルの行選択中かどうか
        /// </summary>
        private bool isSelectRowChanging = false;

        /// <summary>
        /// ドライブ情報
        /// </summary>
        private List<DataLibrary.DriveInfo> driveInfo = new List<DataLibrary.DriveInfo>();

        /// <summary>
        /// FFmpegUtil
        /// </summary>
        private FfmpegUtil ffmpegMovieCut = new FfmpegUtil();

        #endregion

        #region コントロール

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.Panel pnlCenter;
        private SportsDriveRecorder.Controls.PictureButton btnOpenFile;
        private SportsDriveRecorder.Controls.PictureButton btnSnapShot;
        private SportsDriveRecorder.Controls.CircleChart circleChart;
        private SportsDriveRecorder.Controls.SMeterAnalog sMeterAnalog;
        private SportsDriveRecorder.Controls.CustomPanel pnlBottom;
        private SportsDriveRecorder.Controls.DataGridView dgvEvent;
        private SportsDriveRecorder.Controls.LineChart lineChart;
        private WebMapControl.WebMapControl webMapControl;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiFile;
        private System.Windows.Forms.ToolStripMenuItem tsmiFileOpen;
        private System.Windows.Forms.ToolStripSeparator tssFile1;
        private System.Windows.Forms.ToolStripMenuItem tsmiFileExit;
        private System.Windows.Forms.ToolStripMenuItem tsmiSetting;
        private System.Windows.Forms.ToolStripMenuItem tsmiHelp;
        private System.Windows.Forms.ToolStripMenuItem tsmiSettingGthreshold;
        private System.Windows.Forms.ToolStripMenuItem tsmiSettingBackupDirectory;
        private System.Windows.Forms.ToolStripMenuItem tsmiHelpHelp;
        private System.Windows.Forms.ToolStripSeparator tssHelp1;
        private System.Windows.Forms.ToolStripMenuItem tsmiHelpAbout;
        private SportsDriveRecorder.Controls.TabControl tabControl;
        private SportsDriveRecorder.Controls.CustomTabPage tabRec;
        private SportsDriveRecorder.Controls.CustomTabPage tabChapter;
        private SportsDriveRecorder.Controls.CustomTabPage tabEvent;
        private SportsDriveRecorder.Controls.CustomTabPage tabSurveillance;
        private SportsDriveRecorder.Controls.PictureToggleButton btnZoom;
        private SportsDriveRecorder.Controls.PictureToggleButton btnCut;
        private SportsDriveRecorder.Controls.PictureToggleButton btnStopWatch;
        private SportsDriveRecorder.Controls.PictureButton btnSetting;
        private SportsDriveRecorder.Controls.PictureButton btnGoogleEarth;
        private System.Windows.Forms.Panel pnlMap;
        private System.Windows.Forms.Panel pnlMapButton;
        private System.Windows.Forms.Panel pnlGraphBottom;
        private SportsDriveRecorder.Controls.CustomPanel pnlSpeed;
        private SportsDriveRecorder.Controls.CustomPanel pnlCircleChart;
        private SportsDriveRecorder.Controls.PictureToggleButton btnCircleChart;
        private SportsDriveRecorder.Controls.PictureToggleButton btnSpeed;
        private SportsDriveRecorder.Controls.PictureButton btnMap;
        private SportsDriveRecorder.Controls.CustomPanel pnlDateTime;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private SportsDriveRecorder.Controls.DataGridView dgvChapter;
        private SportsDriveRecorder.Controls.DataGridView dgvRec;
        private SportsDriveRecorder.Controls.CustomLabel lblDateTime;
        /// <summary>
        /// Filled in frmMain_Load with zoom factors 1 to 5 and hidden again on every resize of the
        /// form.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbZoom;
        private SportsDriveRecorder.Controls.CustomPanel pnlMapBar;
        private System.Windows.Forms.Panel pnlMapMain;
        private System.Data.DataSet dataSet;
        private System.Data.DataTable tblEvent;
        private System.Data.DataColumn colEventThumb;
        private SportsDriveRecorder.Controls.PictureButton btnMaxG;
        private System.Data.DataTable tblRec;
        private System.Data.DataColumn colRecThumb;
        private System.Data.DataTable tblChapter;
        private System.Data.DataColumn colChapterDateString;
        private System.Data.DataColumn colChapterThumb;
        private System.Data.DataColumn colEventDateString;
        private System.Data.DataColumn colRecDateString;
        private SportsDriveRecorder.Controls.PictureButton btnMapHide;
        private SportsDriveRecorder.Controls.PictureButton btnPopup;
        private System.Windows.Forms.Label lblMapTitle;
        private System.Data.DataColumn colChapterChapterData;
        private System.Data.DataColumn colEventMoveProtectInfo;
        /// <summary>
        /// Its PlayStatus decides whether closing needs confirmation and whether a resize repaints
        /// the form; Pause is called before each modal dialog in this class.
        /// </summary>
        private SportsDriveRecorder.Controls.PlayMoviePanel playMoviePanel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox pctGps;
        private System.Windows.Forms.Panel pnlGraphButton;
        private System.Windows.Forms.Panel pnlGps;
        private System.Windows.Forms.PictureBox pctKmh;
        private SportsDriveRecorder.Controls.SMeterDigital sMeterDigital;
        private System.Windows.Forms.ToolStripMenuItem tsmiBackup;
        private System.Windows.Forms.ToolStripMenuItem tsmiBackupBackup;
        private System.Windows.Forms.ToolStripMenuItem tsmiBackupCleanup;
        private SportsDriveRecorder.Controls.CustomDataGridViewTextBoxColumn colDgvRecDateString;
        private SportsDriveRecorder.Controls.CustomDataGridViewImageColumn colDgvRecThumb;
        private SportsDriveRecorder.Controls.CustomDataGridViewTextBoxColumn colDgvChapterDateString;
        private SportsDriveRecorder.Controls.CustomDataGridViewImageColumn colDgvChapterThumb;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private SportsDriveRecorder.Controls.CustomPanel pnlLineChart;
        private SportsDriveRecorder.Dialogs.StopWatchDialog stopWatchDialog;
        private SportsDriveRecorder.Controls.PictureToggleButton btnFullScreen;
        private System.Windows.Forms.Panel pnlPlayMoviePanel;
        private System.Data.DataTable tblSurveillance;
        private System.Data.DataColumn colSurveillanceDateString;
        private System.Data.DataColumn colSurveillanceThumb;
        private System.Data.DataColumn colSurveillanceMoveProtectInfo;
        private SportsDriveRecorder.Controls.DataGridView dgvSurveillance;
        private SportsDriveRecorder.Controls.CustomDataGridViewTextBoxColumn colDgvSurveillanceDateString;
        private SportsDriveRecorder.Controls.CustomDataGridViewImageColumn colDgvSurveillanceThumb;
        private SportsDriveRecorder.Controls.CustomDataGridViewTextBoxColumn colDgvEventDateString;
        private SportsDriveRecorder.Controls.CustomDataGridViewImageColumn colDgvEventThumb;
        private SportsDriveRecorder.Controls.PictureButton btnDrivingReport;
        private SportsDriveRecorder.Controls.PictureButton btnFileSave;
        private SportsDriveRecorder.Controls.CustomDataGridViewImageColumn customDataGridViewImageColumn1;
        private SportsDriveRecorder.Controls.CustomDataGridViewImageColumn customDataGridViewImageColumn2;
        private SportsDriveRecorder.Controls.CustomDataGridViewImageColumn customDataGridViewImageColumn3;
        private SportsDriveRecorder.Controls.CustomDataGridViewImageColumn customDataGridViewImageColumn4;
        private System.Windows.Forms.ToolStripMenuItem tsmiFileSave;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public frmMain()
        {
            // Controls must exist first. The session-notification registration that follows reads
            // this.Handle, which creates the window handle here, so session change messages can
            // reach this window from construction on.
            this.InitializeComponent();

            //スリープ判定をフックする
            WTSRegisterSessionNotification(this.Handle, NOTIFY_FOR_THIS_SESSION);

            // ダブルバッファ
            SetStyle(ControlStyles.DoubleBuffer, true);
            // UserPaint with AllPaintingInWmPaint makes the form do all its painting in WM_PAINT,
            // and with DoubleBuffer the splash drawn in frmMain_Paint is rendered off screen
            // before it is shown.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            //アプリ多重起動チェック用のMutexを作成
            mutex = new Mutex(false, Assembly.GetEntryAssembly().FullName);
        }

        #region フォームイベント

        /// <summary>
        /// フォームロード
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // フォームの最小サイズ
            MinimumSize = new Size(950, 730);
            // フォームのサイズ
            Size = new Size(950, 730);

            // ズーム倍率
            DataTable tbl = new DataTable();
            // The ID column is typed double, so the float values 1f to 5f added below are stored
            // as doubles; with ValueMember "ID", SelectedValue is the factor itself, for example
            // 2.0 for "x2.0".
            tbl.Columns.Add("ID", typeof(double));
            tbl.Columns.Add("NAME", typeof(string));
            tbl.Rows.Add(1f, "x1.0(標準)");
            tbl.Rows.Add(2f, "x2.0");
            tbl.Rows.Add(3f, "x3.0");
            tbl.Rows.Add(4f, "x4.0");
            tbl.Rows.Add(5f, "x5.0");
            tbl.AcceptChanges();
            cmbZoom.DataSource = tbl;
            cmbZoom.DisplayMember = "NAME";
            cmbZoom.ValueMember = "ID";
            // Index 0 selects "x1.0(標準)", so playback starts at the standard zoom.
            cmbZoom.SelectedIndex = 0;
            // With OwnerDrawFixed the items are drawn by a DrawItem handler, and each item is
            // sized to the zoom button image, which gives both the item height and the drop-down
            // width.
            cmbZoom.DrawMode = DrawMode.OwnerDrawFixed;
            cmbZoom.ItemHeight = Resources.button_zoom_10.Height;
            cmbZoom.DropDownWidth = Resources.button_zoom_10.Width;

            // GPSの状態表示を変更する
            UpdateTopButtons();

            // ファイルを開くフォルダ
            if (string.IsNullOrEmpty(Settings.Default.pathFilePC))
            {
                // Each empty path setting below gets its default folder constant, so later code
                // can combine these paths without checking for empty.
                Settings.Default.pathFilePC = CommonConst.DIR_PATH_FILEPC;
            }
            // カードのフォルダ
            if (string.IsNullOrEmpty(Settings.Default.pathDirCard))
            {
                // A null value becomes string.Empty here, so the card and setting folders are
                // never null afterwards; an empty string stays empty.
                Settings.Default.pathDirCard = string.Empty;
            }
            // 設定を保存するフォルダ
            if (string.IsNullOrEmpty(Settings.Default.pathDirSetting))
            {
                Settings.Default.pathDirSetting = string.Empty;
            }
            // スナップショットを保存するフォルダ
            if (string.IsNullOrEmpty(Settings.Default.pathDirSnapShot))
            {
                Settings.Default.pathDirSnapShot = CommonConst.DIR_PATH_SNAPSHOT;
            }
            // クリップ保存フォルダ
            if (string.IsNullOrEmpty(Settings.Default.pathDirCut))
            {
                Settings.Default.pathDirCut = CommonConst.DIR_PATH_CUT;
            }
            // GoogleEarth保存フォルダ
            if (string.IsNullOrEmpty(Settings.Default.pathDirGoogleEarth))
            {
                Settings.Default.pathDirGoogleEarth = CommonConst.DIR_PATH_GOOGLEEARTH;
            }
            // The backup folder gets the same default treatment; tsmiSettingBackupDirectory_Click
            // later seeds the folder browser with this value.
            if (string.IsNullOrEmpty(Settings.Default.pathBackup))
            {
                Settings.Default.pathBackup = CommonConst.DIR_PATH_BACKUP;
            }

            // 表示するGは0.5から3までとする
            Settings.Default.dispMaxG = Math.Max(Math.Min(Settings.Default.dispMaxG, CIRCLE_MAX_G), CIRCLE_MIN_G);

            //日時表示のフォント
            lblDateTime.Font = FontUtil.GetFontEurostile(15f);

            //一覧のフォント
            dgvRec.DefaultCellStyle.Font = FontUtil.GetFontEurostile(15f);
            dgvChapter.DefaultCellStyle.Font = FontUtil.GetFontEurostile(15f);
            dgvEvent.DefaultCellStyle.Font = FontUtil.GetFontEurostile(15f);
            dgvSurveillance.DefaultCellStyle.Font = FontUtil.GetFontEurostile(15f);

            // Kept in a field so the bold font is created once per load instead of on every use.
            fontEventDetectType = FontUtil.GetFontEurostileBold(9f, FontStyle.Bold);

            //マップの初期ズームを指定
            if (string.IsNullOrEmpty(Settings.Default.iniMapZoom))
            {
                // Without a stored zoom the map uses MapConst.DEFAULT_ZOOM; frmMain_FormClosing
                // may overwrite this value on exit.
                Settings.Default.iniMapZoom = MapConst.DEFAULT_ZOOM;
            }
            // The balloon display saved by frmMain_FormClosing is restored here.
            webMapControl.SetDispBalloon(Settings.Default.iniMapDispBalloon);


            //画面タイトル更新
            UpdateFormTitle();

            //画面上部
            btnSpeed.Checked = Settings.Default.dispSpeed;          //スピードメータ
            btnCircleChart.Checked = Settings.Default.dispCircleChart;  //Gメーター

            Image maxG;
            Image maxGPushed;
            // GetMaxGImage returns both the normal and the pushed button image for the current max
            // G, so the button shows the active scale.
            this.GetMaxGImage(Settings.Default.dispMaxG, out maxG, out maxGPushed);
            // The value was clamped to the 0.5 to 3.0 range above: a stored 5.0 gives Min(5.0,
            // 3.0) = 3.0 and then Max(3.0, 0.5) = 3.0, while 0.2 gives Min = 0.2 and then Max =
            // 0.5.
            circleChart.MaxG = Settings.Default.dispMaxG;
            btnMaxG.Image = maxG;
            btnMaxG.ImagePushed = maxGPushed;
        }

        /// <summary>
        /// フォームシェーン後処理
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            // 表示状態を更新する
            this.UpdateDispMode();

            // Any exception in this block is logged as a warning and startup continues. This
            // covers a missing bundled file, an unparsable stored version or a declined elevation
            // prompt. In that case setup is not run on this launch, or its result is not recorded.
            try
            {
                string appPath = Path.GetDirectoryName(Application.ExecutablePath);

                // The class key's InprocServer32 is opened read only; no key means the decoder is
                // not registered, so setup is marked as needed.
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(
                        @"CLSID\{EE30215D-164F-4A92-A4EB-9D4C13390F9F}\InprocServer32", false);
                if (regKey == null)
                {
                    //インストールされていない
                    Settings.Default.axInstalled = false;
                }
                else
                {
                    //同梱のLAVVideoのバージョン
                    FileVersionInfo instaInfo = FileVersionInfo.GetVersionInfo(Path.Combine(Directory.GetParent(appPath).ToString(),
                            Path.Combine("Codec", Path.Combine(@"x86\LAVFilters", "LAVVideo.ax"))));
                    // The bundled decoder sits beside the exe's folder. For an exe in X\bin the
                    // file is X\Codec\x86\LAVFilters\LAVVideo.ax. If that file is absent,
                    // GetVersionInfo throws and control goes to the catch.
                    int instaFileMajorPart = instaInfo.FileMajorPart;
                    int instaFileMinorPart = instaInfo.FileMinorPart;
                    int instaFilePrivatePart = instaInfo.FilePrivatePart;
                    int instaFileBuildPart = instaInfo.FileBuildPart;

                    //インストール以下のフォルダを参照している？
                    string regPath = (string)regKey.GetValue("");
                    // The key's default value holds the registered DLL path; if that file no
                    // longer exists, setup is needed.
                    if (!File.Exists(regPath))
                    {
                        //インストールされていない
                        Settings.Default.axInstalled = false;
                    }
                    else
                    {
                        FileVersionInfo regInfo = FileVersionInfo.GetVersionInfo(regPath);
                        int regFileMajorPart = regInfo.FileMajorPart;
                        int regFileMinorPart = regInfo.FileMinorPart;
                        int regFilePrivatePart = regInfo.FilePrivatePart;
                        int regFileBuildPart = regInfo.FileBuildPart;

                        if (regFileMajorPart == instaFileMajorPart)
                        {
                            if (regFileMinorPart == instaFileMinorPart)
                            {
                                if (regFileBuildPart == instaFileBuildPart)
                                {
                                    if (regFilePrivatePart < instaFilePrivatePart)
                                    {
                                        Settings.Default.axInstalled = false;
                                    }
                                }
                                else if (regFileBuildPart < instaFileBuildPart)
                                {
                                    Settings.Default.axInstalled = false;
                                }
                            }
                            else if (regFileMinorPart < instaFileMinorPart)
                            {
                                Settings.Default.axInstalled = false;
                            }
                        }
                        else if (regFileMajorPart < instaFileMajorPart)
                        {
                            Settings.Default.axInstalled = false;
                        }
                    }
                }

                //既にセットアップ済み？
                appPath = Path.Combine(appPath, "setup.bat");
                // appPath now points to setup.bat in the exe's folder. The version last recorded
                // after a successful setup is split into up to four parts, and any missing part
                // counts as 0.
                int vMajor = 0;
                int vMinor = 0;
                int vBuild = 0;
                int vPrivate = 0;
                string verstr = Settings.Default.version;
                if (!string.IsNullOrEmpty(verstr))
                {
                    string[] parts = verstr.Split(new char[] { '.' });
                    // Trace: "1.2.3" gives 1, 2, 3 and 0; a part that is not a number makes
                    // int.Parse throw, and the catch below logs it.
                    vMajor = parts.Length > 0 ? int.Parse(parts[0]) : 0;
                    vMinor = parts.Length > 1 ? int.Parse(parts[1]) : 0;
                    vBuild = parts.Length > 2 ? int.Parse(parts[2]) : 0;
                    vPrivate = parts.Length > 3 ? int.Parse(parts[3]) : 0;
                }
                // If any part differs from the running exe's version, setup is marked as needed
                // even when the decoder check passed. This makes setup run once after the
                // application version changes.
                if (AppUtil.FileVerInfo.FileMajorPart != vMajor
                    || AppUtil.FileVerInfo.FileMinorPart != vMinor
                    || AppUtil.FileVerInfo.FileBuildPart != vBuild
                    || AppUtil.FileVerInfo.FilePrivatePart != vPrivate)
                {
                    Settings.Default.axInstalled = false;
                }

                //インストールが必要
                if (!Settings.Default.axInstalled)
                {
                    //セットアップ画面表示
                    Process p = Process.Start(
                        new ProcessStartInfo
                        {
                            CreateNoWindow = false,
                            UseShellExecute = true,
                            WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath),
                            FileName = appPath,
                            Verb = "runas",
                        });
                    // Blocks the UI thread until setup.bat ends; the "runas" verb asks for
                    // elevation, and declining it throws and lands in the catch, which logs it.
                    p.WaitForExit();
                    // Only exit code 0 marks setup done and stores the exe's four-part version;
                    // any other code leaves axInstalled false, so the next launch tries again.
                    // frmMain_FormClosing persists both values through Settings.Default.Save.
                    if (p.ExitCode == 0)
                    {
                        Settings.Default.axInstalled = true;
                        Settings.Default.version = string.Format("{0}.{1}.{2}.{3}",
                            AppUtil.FileVerInfo.FileMajorPart,
                            AppUtil.FileVerInfo.FileMinorPart,
                            AppUtil.FileVerInfo.FileBuildPart,
                            AppUtil.FileVerInfo.FilePrivatePart);
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers loggers = new Loggers();
                loggers.Warn(string.Format("{0} 警告内容:{1}", Loggers.GetMethodName(), ex.Message));
                loggers.Debug(ex);
            }

            //Frameworkのバージョンチェック
            Version ver = Environment.Version;
            try
            {
                // Environment.Version is the running CLR version. Below major 4 a warning is shown
                // and the form closes after OK. The empty catch lets startup continue if this
                // check itself throws.
                if (ver == null || ver.Major < 4)
                {
                    StringBuilder buf = new StringBuilder();
                    buf.AppendFormat(Resources.MessageBoxOldFramework, CommonConst.APP_TITLE);
                    buf.AppendLine();

                    if (MessageBox.Show(buf.ToString(),
                        Resources.MessageBoxWarning,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        this.Close();
                    }
                }
            }
            catch (Exception)
            {
            }

            //バージョンチェック
            VersionCheck verCheck = new VersionCheck();
            // The handler is attached before Start so the completion event cannot be raised before
            // anyone listens.
            verCheck.DownloadFileCompleted += this.verCheck_DownloadFileCompleted;
            verCheck.Start();


            //コーデックが利用可能かを確認
            if (!AppUtil.CheckVMR9Supported())
            {
                // When CheckVMR9Supported returns false, recordings cannot be played, so the user
                // is warned and the main window closes from within Shown.
                MessageBox.Show(this, "お使いのパソコンで記録データが再生できません。\r\n" +
                    "ディスプレイドライバーがインストールされていない可能性があります。\r\n" +
                    "最新のディスプレイドライバーをインストール後、ビューアーを起動してください。",
                    "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                this.Close();
            }
        }

        /// <summary>
        /// バージョンチェック
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        private void verCheck_DownloadFileCompleted(VersionCheck sender)
        {
            // The prompt appears when IsNewVersion returns false for this exe's version info.
            // Playback is paused first because the message box is modal, and a Yes answer opens
            // the download URL through the shell.
            if (!sender.IsNewVersion(AppUtil.FileVerInfo))
            {
                playMoviePanel.Pause();
                if (MessageBox.Show("最新バージョンのビューアーソフトがあります。\r\nソフトのダウンロードサイトを表示しますか？",
                    "お知らせ",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1)
                    == DialogResult.Yes)
                {
                    Process.Start(CommonConst.URL_DOWNLOAD_SITE);
                }
            }
        }

        /// <summary>
        /// フォームクロース前処理
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            //動画ファイルを再生中の場合は警告を表示する
            if (playMoviePanel.PlayStatus != CommonConst.PlayStatus.Stop)
            {
                // Playback is paused while the question is open; Cancel sets e.Cancel, which keeps
                // the window open with playback paused and skips the saving below.
                playMoviePanel.Pause();
                DialogResult result = MessageBox.Show(CommonConst.APP_TITLE + "を終了しますか？",
                        "確認",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);
                if(DialogResult.OK != result)
                {
                    e.Cancel = true;
                }
            }
            // ×で閉じる時だけ行う処理
            if (!e.Cancel)
            {
                // Everything from here on runs only when the close was not cancelled; these two
                // values are reset so the next launch starts from the temporary folder with no
                // report selected.
                Settings.Default.pathPrevTmp = CommonConst.DIR_PATH_TMP;
                Settings.Default.dispSelectReport = "";

                //マップ関連
                if (this.cardData != null)
                {
                    // The map center and zoom are stored only when isMapZoomAndCenter is set and a
                    // card is loaded. A null from the map control stores null, and frmMain_Load
                    // then falls back to the default zoom.
                    if (isMapZoomAndCenter)
                    {
                        // 地図の移動先を記憶する
                        decimal? centerLat = webMapControl.GetCenterLat();
                        Settings.Default.iniMapCenterLat = (centerLat == null ? null : centerLat.ToString());
                        decimal? centerLng = webMapControl.GetCenterLng();
                        Settings.Default.iniMapCenterLng = (centerLng == null ? null : centerLng.ToString());
                        // 地図のズーム値を記憶する
                        int? zoom = webMapControl.GetZoom();
                        Settings.Default.iniMapZoom = (zoom == null ? null : zoom.ToString());
                    }

                    // 風船再生設定
                    bool? dispBalloon = webMapControl.GetDispBalloon();
                    // If the map cannot report the balloon setting, true is saved.
                    Settings.Default.iniMapDispBalloon = dispBalloon == null ? true : (bool)dispBalloon;
                }

                //その他
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// フォームクローズ後
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnClosed(EventArgs e)
        {
            // base.OnClosed raises the Closed event first; the card data is then disposed and the
            // field nulled so no later handler reuses a disposed object.
            base.OnClosed(e);

            if (this.cardData != null)
            {
                this.cardData.Dispose();
                this.cardData = null;
            }
        }

        /// <summary>
        /// ペイントイベント
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void frmMain_Paint(object sender, PaintEventArgs e)
        {
            // 初期モードの時だけ表示する
            if (dispMode == CommonConst.DispMode.Init)
            {
                // アンチエリアシング
                e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                string drawString = CommonConst.APP_TITLE;

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                // The splash background is stretched from the image's pixel rectangle (one pixel
                // smaller than the image on each axis) onto the client area below pnlTop, and the
                // title is centered within that same rectangle.
                Image img = Resources.parts_init_back;
                Rectangle srcRect = new Rectangle(0, 0, img.Width - 1, img.Height - 1);
                Rectangle dstRect = new Rectangle(
                    ClientRectangle.X,
                    ClientRectangle.Y + pnlTop.Height,
                    ClientRectangle.Width,
                    ClientRectangle.Height - pnlTop.Height);
                e.Graphics.DrawImage(img, dstRect, srcRect, GraphicsUnit.Pixel);
                // The font, image and StringFormat are created on each paint and disposed at its
                // end, so repeated repaints hold no GDI objects.
                Font font = FontUtil.GetFontEurostileBoldItalic(50f);
                e.Graphics.DrawString(drawString, font,
                    Brushes.White,
                    dstRect,
                    sf);
                font.Dispose();
                img.Dispose();
                sf.Dispose();
            }
        }

        /// <summary>
        /// リサイズイベント
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            // 初期か再生停止中の場合は再描画する
            if (dispMode == CommonConst.DispMode.Init || playMoviePanel.PlayStatus == CommonConst.PlayStatus.Pause
                    || playMoviePanel.PlayStatus == CommonConst.PlayStatus.Stop)
            {
                // Invalidate makes the form repaint at the new size while the splash is shown or
                // playback is paused or stopped.
                this.Invalidate();
            }

            // The zoom drop-down is hidden on every resize.
            cmbZoom.Visible = false;
        }
        #endregion

        #region メニューのイベント

        /// <summary>
        /// ファイルを開く
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void tsmiOpenFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Playback is paused before the open-file dialog; any exception from OpenFile is
                // logged and shown in a warning box instead of ending the program.
                playMoviePanel.Pause();
                OpenFile();
            }
            catch (Exception ex)
            {
                Loggers loggers = new Loggers();
                loggers.Warn(string.Format("{0} 警告内容:{1}", Loggers.GetMethodName(), ex.Message));
                loggers.Debug(ex);

                MessageBox.Show(ex.Message, "警告",
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Warning,
                   MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// ファイル-終了
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void tsmiFileExit_Click(object sender, EventArgs e)
        {
            // メインフォームのクロース
            Close();
        }

        /// <summary>
        /// 設定
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void tsmiSetting_Click(object sender, EventArgs e)
        {
            try
            {
                playMoviePanel.Pause();

                // WaitOne(0, false) tries to take the shared mutex without waiting. It returns
                // false when another process holds it for settings or backup, and then only a
                // warning is shown.
                if (!mutex.WaitOne(0, false))
                {
                    MessageBox.Show(@"別の" + CommonConst.APP_TITLE + @"で設定またはバックアップを開いています。",
                        "警告",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
                else
                {
                    try
                    {
                        // 設定を編集する
                        EditSetting();
                    }
                    finally
                    {
                        // The mutex is released in finally only on the branch that acquired it, so
                        // an exception from EditSetting still frees it before the outer catch
                        // reports the error.
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers loggers = new Loggers();
                loggers.Warn(string.Format("{0} 警告内容:{1}", Loggers.GetMethodName(), ex.Message));
                loggers.Debug(ex);

                MessageBox.Show(ex.Message, "警告",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// 設定-バックアップフォルダ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void tsmiSettingBackupDirectory_Click(object sender, EventArgs e)
        {
            try
            {
                playMoviePanel.Pause();

                // This uses the same non-blocking acquire as the settings menu, so choosing the
                // backup folder cannot overlap settings or backup in another instance.
                if (!mutex.WaitOne(0, false))
                {
                    MessageBox.Show(@"別の" + CommonConst.APP_TITLE + @"で設定またはバックアップを開いています。",
                        "警告",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
                else
                {
                    try
                    {
                        // 保存先を指定する
                        this.folderBrowserDialog.SelectedPath = Settings.Default.pathBackup;
                        // Only an OK result changes pathBackup; the new value is written to disk
                        // by the Save in frmMain_FormClosing.
                        if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            Settings.Default.pathBackup = this.folderBrowserDialog.SelectedPath;
                        }
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers loggers = new Loggers();
                loggers.Warn(string.Format("{0} 警告内容:{1}", Loggers.GetMethodName(), ex.Message));
                loggers.Debug(ex);

                MessageBox.Show(ex.Message, "警告",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// バックアップ-バックアップ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void tsmiBackupBackup_Click(object sender, EventArgs e)
        {
            try
            {
                playMoviePanel.Pause();

                if (!mutex.WaitOne(0, false))
                {
                    MessageBox.Show(@"別の" + CommonConst.APP_TITLE + @"で設定またはバックアップを開いています。",
                        "警告",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                    return;
                }
                else
                {
                    try
                    {
                        // ドライブが見つからない場合はバックアップできない
                        if (this.cardData != null)
                        {
                            // バックアップ
                            using (BackupDialog dialog = new BackupDialog())
                            {
                                //以下を引き渡す
                                dialog.CardData = this.cardData;
                                // Backup needs a loaded card. The dialog receives the card, the
                                // backup root from settings, a new folder name and the chapter
                                // currently in the player.
                                dialog.PathBackup = Settings.Default.pathBackup;
                                // The format yyyyMMddHHmmss gives a 14-digit local-time folder
                                // name, created under pathBackup.
                                dialog.FolderName = DateTime.Now.ToString("yyyyMMddHHmmss");
                                dialog.PlayChapter = playMoviePanel.CurrentChapterData;

                                dialog.StartPosition = FormStartPosition.CenterScreen;
                                // ShowDialog blocks until the backup dialog closes while the mutex
                                // is still held, so other instances refuse settings and backup for
                                // the whole operation.
                                dialog.ShowDialog(this);
                            }
                        }
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers loggers = new Loggers();
                loggers.Warn(string.Format("{0} 警告内容:{1}", Loggers.GetMethodName(), ex.Message));
                loggers.Debug(ex);

                MessageBox.Show(ex.Message, "警告",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1);
            }
        }
        #endregion
    }
}
