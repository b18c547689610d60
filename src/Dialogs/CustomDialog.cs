/*
 * Defines a form whose constructor only builds its designer-made layout.
 */
using System.Windows.Forms;

namespace SportsDriveRecorder.Dialogs
{
    /// <summary>
    /// 地図を別に表示する画面
    /// </summary>
    public partial class CustomDialog : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomDialog()
        {
            // The form's controls exist only after this call returns.
            InitializeComponent();
        }
    }
}
