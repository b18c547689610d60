namespace SportsDriveRecorder.Dialogs
{
    partial class MovieTypeSelectDialog
    {
        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.rdoPC = new System.Windows.Forms.RadioButton();
            this.rdoCard = new System.Windows.Forms.RadioButton();
            this.rdoBackup = new System.Windows.Forms.RadioButton();
            this.lstBackup = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rdoPC
            // 
            this.rdoPC.Location = new System.Drawing.Point(16, 12);
            this.rdoPC.Size = new System.Drawing.Size(260, 24);
            this.rdoPC.TabIndex = 2;
            this.rdoPC.Text = "パソコン上のファイル";
            this.rdoPC.CheckedChanged += new System.EventHandler(this.Selection_Changed);
            // 
            // rdoCard
            // 
            this.rdoCard.Location = new System.Drawing.Point(16, 40);
            this.rdoCard.Size = new System.Drawing.Size(260, 24);
            this.rdoCard.TabIndex = 3;
            this.rdoCard.Text = "microSDカード";
            this.rdoCard.CheckedChanged += new System.EventHandler(this.Selection_Changed);
            // 
            // rdoBackup
            // 
            this.rdoBackup.Location = new System.Drawing.Point(16, 68);
            this.rdoBackup.Size = new System.Drawing.Size(260, 24);
            this.rdoBackup.TabIndex = 4;
            this.rdoBackup.Text = "バックアップ";
            this.rdoBackup.CheckedChanged += new System.EventHandler(this.Selection_Changed);
            // 
            // lstBackup
            // 
            this.lstBackup.FormattingEnabled = true;
            this.lstBackup.Location = new System.Drawing.Point(32, 96);
            this.lstBackup.Size = new System.Drawing.Size(244, 108);
            this.lstBackup.TabIndex = 5;
            this.lstBackup.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.lstBackup_Format);
            this.lstBackup.SelectedIndexChanged += new System.EventHandler(this.Selection_Changed);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(104, 216);
            this.btnOK.Size = new System.Drawing.Size(84, 28);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(192, 216);
            this.btnCancel.Size = new System.Drawing.Size(84, 28);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "キャンセル";
            // 
            // MovieTypeSelectDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 256);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.rdoPC, this.rdoCard, this.rdoBackup, this.lstBackup, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ファイルを開く";
            this.Load += new System.EventHandler(this.MovieTypeSelectDialog_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton rdoPC;
        private System.Windows.Forms.RadioButton rdoCard;
        private System.Windows.Forms.RadioButton rdoBackup;
        private System.Windows.Forms.ListBox lstBackup;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
