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
        }
    }
}
