using System.Drawing;
using System.Windows.Forms;
using SportsDriveRecorder.Const;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void StartsInInitialMode()
        {
            using (var form = new frmMain())
            {
                form.Show();
                Application.DoEvents();

                Assert.Equal(new Size(950, 730), form.Size);
                Assert.Equal(CommonConst.APP_TITLE, form.Text);
                Assert.Equal(CommonConst.DispMode.Init, Priv.Get<CommonConst.DispMode>(form, "dispMode"));
                Assert.False(Priv.Get<Panel>(form, "pnlCenter").Visible);
                Assert.False(Priv.Get<Panel>(form, "pnlRight").Visible);
                form.Close();
            }
        }
    }
}
