namespace SportsDriveRecorder.Dialogs
{
    partial class BackupDialog
    {
        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(16, 16);
            this.lblMessage.Size = new System.Drawing.Size(320, 24);
            this.lblMessage.Text = "バックアップしています。しばらくお待ちください。";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(16, 48);
            this.progressBar.Size = new System.Drawing.Size(320, 24);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // BackupDialog
            // 
            this.ClientSize = new System.Drawing.Size(352, 88);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblMessage, this.progressBar });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.Text = "バックアップ";
            this.Shown += new System.EventHandler(this.BackupDialog_Shown);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
    }
}
