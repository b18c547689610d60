using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 一覧のサムネイル列
    /// </summary>
    public class CustomDataGridViewImageColumn : DataGridViewImageColumn
    {
    }
}
