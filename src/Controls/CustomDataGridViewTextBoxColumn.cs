using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 一覧の日時列
    /// </summary>
    public class CustomDataGridViewTextBoxColumn : DataGridViewTextBoxColumn
    {
    }
}
