namespace SportsDriveRecorder.Dialogs
{
    partial class CustomDialog
    {
        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CustomDialog
            // 
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
