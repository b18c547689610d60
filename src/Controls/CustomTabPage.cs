using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// タブページ
    /// </summary>
    public class CustomTabPage : TabPage
    {
    }
}
