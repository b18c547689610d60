using System.Drawing;
using System.Windows.Forms;

namespace SportsDriveRecorder.Dialogs
{
    partial class SettingDialog
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.tlpMain = new TableLayoutPanel();
            this.pnlButton = new FlowLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblBuzzAction = new Label();
            this.txtBuzzAction = new TextBox();
            this.lblBuzzOperation = new Label();
            this.txtBuzzOperation = new TextBox();
            this.lblBuzzNoCard = new Label();
            this.txtBuzzNoCard = new TextBox();
            this.lblGuidanceVolume = new Label();
            this.txtGuidanceVolume = new TextBox();
            this.lblGTrgLevel = new Label();
            this.txtGTrgLevel = new TextBox();
            this.lblGTrgCross = new Label();
            this.txtGTrgCross = new TextBox();
            this.lblModAngle = new Label();
            this.pnlModAngle = new FlowLayoutPanel();
            this.chkModAngleAuto = new CheckBox();
            this.txtModAngle = new TextBox();
            this.lblPowerOff = new Label();
            this.txtPowerOff = new TextBox();
            this.lblNoticeWobble = new Label();
            this.cmbNoticeWobble = new ComboBox();
            this.lblNoticeWobbleSpeed = new Label();
            this.txtNoticeWobbleSpeed = new TextBox();
            this.lblGuidanceLevel = new Label();
            this.txtGuidanceLevel = new TextBox();
            this.lblNoticeProtrude = new Label();
            this.cmbNoticeProtrude = new ComboBox();
            this.lblNoticeDistance = new Label();
            this.cmbNoticeDistance = new ComboBox();
            this.lblNoticeDeparture = new Label();
            this.cmbNoticeDeparture = new ComboBox();
            this.lblNoticeNoEntry = new Label();
            this.cmbNoticeNoEntry = new ComboBox();
            this.lblSurveillanceLevel = new Label();
            this.txtSurveillanceLevel = new TextBox();
            this.lblQualityMode = new Label();
            this.txtQualityMode = new TextBox();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.Dock = DockStyle.Top;
            this.tlpMain.Padding = new Padding(8);
            this.tlpMain.Controls.Add(this.lblBuzzAction, 0, 0);
            this.tlpMain.Controls.Add(this.txtBuzzAction, 1, 0);
            this.tlpMain.Controls.Add(this.lblBuzzOperation, 0, 1);
            this.tlpMain.Controls.Add(this.txtBuzzOperation, 1, 1);
            this.tlpMain.Controls.Add(this.lblBuzzNoCard, 0, 2);
            this.tlpMain.Controls.Add(this.txtBuzzNoCard, 1, 2);
            this.tlpMain.Controls.Add(this.lblGuidanceVolume, 0, 3);
            this.tlpMain.Controls.Add(this.txtGuidanceVolume, 1, 3);
            this.tlpMain.Controls.Add(this.lblGTrgLevel, 0, 4);
            this.tlpMain.Controls.Add(this.txtGTrgLevel, 1, 4);
            this.tlpMain.Controls.Add(this.lblGTrgCross, 0, 5);
            this.tlpMain.Controls.Add(this.txtGTrgCross, 1, 5);
            this.tlpMain.Controls.Add(this.lblModAngle, 0, 6);
            this.tlpMain.Controls.Add(this.pnlModAngle, 1, 6);
            this.tlpMain.Controls.Add(this.lblPowerOff, 0, 7);
            this.tlpMain.Controls.Add(this.txtPowerOff, 1, 7);
            this.tlpMain.Controls.Add(this.lblNoticeWobble, 0, 8);
            this.tlpMain.Controls.Add(this.cmbNoticeWobble, 1, 8);
            this.tlpMain.Controls.Add(this.lblNoticeWobbleSpeed, 0, 9);
            this.tlpMain.Controls.Add(this.txtNoticeWobbleSpeed, 1, 9);
            this.tlpMain.Controls.Add(this.lblGuidanceLevel, 0, 10);
            this.tlpMain.Controls.Add(this.txtGuidanceLevel, 1, 10);
            this.tlpMain.Controls.Add(this.lblNoticeProtrude, 0, 11);
            this.tlpMain.Controls.Add(this.cmbNoticeProtrude, 1, 11);
            this.tlpMain.Controls.Add(this.lblNoticeDistance, 0, 12);
            this.tlpMain.Controls.Add(this.cmbNoticeDistance, 1, 12);
            this.tlpMain.Controls.Add(this.lblNoticeDeparture, 0, 13);
            this.tlpMain.Controls.Add(this.cmbNoticeDeparture, 1, 13);
            this.tlpMain.Controls.Add(this.lblNoticeNoEntry, 0, 14);
            this.tlpMain.Controls.Add(this.cmbNoticeNoEntry, 1, 14);
            this.tlpMain.Controls.Add(this.lblSurveillanceLevel, 0, 15);
            this.tlpMain.Controls.Add(this.txtSurveillanceLevel, 1, 15);
            this.tlpMain.Controls.Add(this.lblQualityMode, 0, 16);
            this.tlpMain.Controls.Add(this.txtQualityMode, 1, 16);
            this.lblBuzzAction.Anchor = AnchorStyles.Left;
            this.lblBuzzAction.AutoSize = true;
            this.lblBuzzAction.Text = "動作音";
            this.lblBuzzOperation.Anchor = AnchorStyles.Left;
            this.lblBuzzOperation.AutoSize = true;
            this.lblBuzzOperation.Text = "操作音";
            this.lblBuzzNoCard.Anchor = AnchorStyles.Left;
            this.lblBuzzNoCard.AutoSize = true;
            this.lblBuzzNoCard.Text = "カード未挿入警告音";
            this.lblGuidanceVolume.Anchor = AnchorStyles.Left;
            this.lblGuidanceVolume.AutoSize = true;
            this.lblGuidanceVolume.Text = "音声案内音量";
            this.lblGTrgLevel.Anchor = AnchorStyles.Left;
            this.lblGTrgLevel.AutoSize = true;
            this.lblGTrgLevel.Text = "衝撃検出レベル";
            this.lblGTrgCross.Anchor = AnchorStyles.Left;
            this.lblGTrgCross.AutoSize = true;
            this.lblGTrgCross.Text = "衝撃検出クロス";
            this.lblModAngle.Anchor = AnchorStyles.Left;
            this.lblModAngle.AutoSize = true;
            this.lblModAngle.Text = "撮影開始角度";
            this.lblPowerOff.Anchor = AnchorStyles.Left;
            this.lblPowerOff.AutoSize = true;
            this.lblPowerOff.Text = "自動電源OFF";
            this.lblNoticeWobble.Anchor = AnchorStyles.Left;
            this.lblNoticeWobble.AutoSize = true;
            this.lblNoticeWobble.Text = "蛇行検知";
            this.cmbNoticeWobble.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lblNoticeWobbleSpeed.Anchor = AnchorStyles.Left;
            this.lblNoticeWobbleSpeed.AutoSize = true;
            this.lblNoticeWobbleSpeed.Text = "蛇行検知速度";
            this.lblGuidanceLevel.Anchor = AnchorStyles.Left;
            this.lblGuidanceLevel.AutoSize = true;
            this.lblGuidanceLevel.Text = "蛇行・急加減速・急旋回";
            this.lblNoticeProtrude.Anchor = AnchorStyles.Left;
            this.lblNoticeProtrude.AutoSize = true;
            this.lblNoticeProtrude.Text = "前車追越リスク";
            this.cmbNoticeProtrude.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lblNoticeDistance.Anchor = AnchorStyles.Left;
            this.lblNoticeDistance.AutoSize = true;
            this.lblNoticeDistance.Text = "車間距離不足";
            this.cmbNoticeDistance.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lblNoticeDeparture.Anchor = AnchorStyles.Left;
            this.lblNoticeDeparture.AutoSize = true;
            this.lblNoticeDeparture.Text = "走行位置";
            this.cmbNoticeDeparture.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lblNoticeNoEntry.Anchor = AnchorStyles.Left;
            this.lblNoticeNoEntry.AutoSize = true;
            this.lblNoticeNoEntry.Text = "進入禁止";
            this.cmbNoticeNoEntry.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lblSurveillanceLevel.Anchor = AnchorStyles.Left;
            this.lblSurveillanceLevel.AutoSize = true;
            this.lblSurveillanceLevel.Text = "走行傾向の監視";
            this.lblQualityMode.Anchor = AnchorStyles.Left;
            this.lblQualityMode.AutoSize = true;
            this.lblQualityMode.Text = "画質モード";
            this.pnlModAngle.AutoSize = true;
            this.pnlModAngle.Controls.Add(this.chkModAngleAuto);
            this.pnlModAngle.Controls.Add(this.txtModAngle);
            this.chkModAngleAuto.AutoSize = true;
            this.chkModAngleAuto.Text = "自動";
            this.chkModAngleAuto.CheckedChanged += new System.EventHandler(this.chkModAngleAuto_CheckedChanged);
            this.pnlButton.Dock = DockStyle.Bottom;
            this.pnlButton.FlowDirection = FlowDirection.RightToLeft;
            this.pnlButton.Size = new Size(340, 36);
            this.pnlButton.Controls.Add(this.btnCancel);
            this.pnlButton.Controls.Add(this.btnOK);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Text = "キャンセル";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(340, 510);
            this.Controls.Add(this.tlpMain);
            this.Controls.Add(this.pnlButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "本体設定";
            this.Load += new System.EventHandler(this.SettingDialog_Load);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tlpMain;
        private FlowLayoutPanel pnlButton;
        private Button btnOK;
        private Button btnCancel;
        private Label lblBuzzAction;
        private TextBox txtBuzzAction;
        private Label lblBuzzOperation;
        private TextBox txtBuzzOperation;
        private Label lblBuzzNoCard;
        private TextBox txtBuzzNoCard;
        private Label lblGuidanceVolume;
        private TextBox txtGuidanceVolume;
        private Label lblGTrgLevel;
        private TextBox txtGTrgLevel;
        private Label lblGTrgCross;
        private TextBox txtGTrgCross;
        private Label lblModAngle;
        private FlowLayoutPanel pnlModAngle;
        private CheckBox chkModAngleAuto;
        private TextBox txtModAngle;
        private Label lblPowerOff;
        private TextBox txtPowerOff;
        private Label lblNoticeWobble;
        private ComboBox cmbNoticeWobble;
        private Label lblNoticeWobbleSpeed;
        private TextBox txtNoticeWobbleSpeed;
        private Label lblGuidanceLevel;
        private TextBox txtGuidanceLevel;
        private Label lblNoticeProtrude;
        private ComboBox cmbNoticeProtrude;
        private Label lblNoticeDistance;
        private ComboBox cmbNoticeDistance;
        private Label lblNoticeDeparture;
        private ComboBox cmbNoticeDeparture;
        private Label lblNoticeNoEntry;
        private ComboBox cmbNoticeNoEntry;
        private Label lblSurveillanceLevel;
        private TextBox txtSurveillanceLevel;
        private Label lblQualityMode;
        private TextBox txtQualityMode;
    }
}
