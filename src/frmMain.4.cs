// 仮宣言(issue 11 で置き換える)
using System;

namespace SportsDriveRecorder
{
    public partial class frmMain
    {
        private void EditSetting() { throw new NotImplementedException(); }
    }
}
