namespace SportsDriveRecorder.Dialogs
{
    partial class StopWatchDialog
    {
        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.btnStart = new System.Windows.Forms.Button();
            this.lblTime = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            this.btnStart.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnStart.Size = new System.Drawing.Size(96, 40);
            this.btnStart.Text = "スタート";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // lblTime
            // 
            this.lblTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTime.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 16F);
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StopWatchDialog
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblTime, this.btnStart });
            this.Size = new System.Drawing.Size(600, 40);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Label lblTime;
    }
}
