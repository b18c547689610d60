/*
 * A borderless black form, maximized and also sized to the primary screen, so it covers the whole
 * display.
 */
using System.Windows.Forms;

namespace SportsDriveRecorder.Dialogs
{
    /// <summary>
    /// 全画面表示画面
    /// </summary>
    public partial class FullscreenDialog : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FullscreenDialog()
        {
            InitializeComponent();
            // ウィンドウマネージャーが最大化しない環境でも画面全体を覆う
            this.Bounds = Screen.PrimaryScreen.Bounds;
        }
    }
}
