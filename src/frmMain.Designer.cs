namespace SportsDriveRecorder
{
    partial class frmMain
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // 一覧を先に空にして、コントロール破棄中の行選択イベントで閉じたカードを参照しない
                this.dataSet.Clear();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tssFile1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSettingGthreshold = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSettingBackupDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiBackupBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btnOpenFile = new SportsDriveRecorder.Controls.PictureButton();
            this.btnFileSave = new SportsDriveRecorder.Controls.PictureButton();
            this.btnSetting = new SportsDriveRecorder.Controls.PictureButton();
            this.btnSnapShot = new SportsDriveRecorder.Controls.PictureButton();
            this.btnZoom = new SportsDriveRecorder.Controls.PictureToggleButton();
            this.cmbZoom = new System.Windows.Forms.ComboBox();
            this.btnCut = new SportsDriveRecorder.Controls.PictureToggleButton();
            this.btnStopWatch = new SportsDriveRecorder.Controls.PictureToggleButton();
            this.btnGoogleEarth = new SportsDriveRecorder.Controls.PictureButton();
            this.btnFullScreen = new SportsDriveRecorder.Controls.PictureToggleButton();
            this.pnlDateTime = new SportsDriveRecorder.Controls.CustomPanel();
            this.lblDateTime = new SportsDriveRecorder.Controls.CustomLabel();
            this.pctGps = new System.Windows.Forms.PictureBox();
            this.pnlCenter = new System.Windows.Forms.Panel();
            this.pnlPlayMoviePanel = new System.Windows.Forms.Panel();
            this.playMoviePanel = new SportsDriveRecorder.Controls.PlayMoviePanel();
            this.stopWatchDialog = new SportsDriveRecorder.Dialogs.StopWatchDialog();
            this.pnlBottom = new SportsDriveRecorder.Controls.CustomPanel();
            this.pnlLineChart = new SportsDriveRecorder.Controls.CustomPanel();
            this.lineChart = new SportsDriveRecorder.Controls.LineChart();
            this.pnlSpeed = new SportsDriveRecorder.Controls.CustomPanel();
            this.sMeterAnalog = new SportsDriveRecorder.Controls.SMeterAnalog();
            this.sMeterDigital = new SportsDriveRecorder.Controls.SMeterDigital();
            this.pnlCircleChart = new SportsDriveRecorder.Controls.CustomPanel();
            this.circleChart = new SportsDriveRecorder.Controls.CircleChart();
            this.btnMaxG = new SportsDriveRecorder.Controls.PictureButton();
            this.pnlGraphBottom = new System.Windows.Forms.Panel();
            this.pnlGraphButton = new System.Windows.Forms.Panel();
            this.btnSpeed = new SportsDriveRecorder.Controls.PictureToggleButton();
            this.btnCircleChart = new SportsDriveRecorder.Controls.PictureToggleButton();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.tabControl = new SportsDriveRecorder.Controls.TabControl();
            this.tabRec = new SportsDriveRecorder.Controls.CustomTabPage();
            this.tabChapter = new SportsDriveRecorder.Controls.CustomTabPage();
            this.tabEvent = new SportsDriveRecorder.Controls.CustomTabPage();
            this.tabSurveillance = new SportsDriveRecorder.Controls.CustomTabPage();
            this.dgvRec = new SportsDriveRecorder.Controls.DataGridView();
            this.dgvChapter = new SportsDriveRecorder.Controls.DataGridView();
            this.dgvEvent = new SportsDriveRecorder.Controls.DataGridView();
            this.dgvSurveillance = new SportsDriveRecorder.Controls.DataGridView();
            this.colDgvRecDateString = new SportsDriveRecorder.Controls.CustomDataGridViewTextBoxColumn();
            this.colDgvRecThumb = new SportsDriveRecorder.Controls.CustomDataGridViewImageColumn();
            this.colDgvChapterDateString = new SportsDriveRecorder.Controls.CustomDataGridViewTextBoxColumn();
            this.colDgvChapterThumb = new SportsDriveRecorder.Controls.CustomDataGridViewImageColumn();
            this.colDgvEventDateString = new SportsDriveRecorder.Controls.CustomDataGridViewTextBoxColumn();
            this.colDgvEventThumb = new SportsDriveRecorder.Controls.CustomDataGridViewImageColumn();
            this.colDgvSurveillanceDateString = new SportsDriveRecorder.Controls.CustomDataGridViewTextBoxColumn();
            this.colDgvSurveillanceThumb = new SportsDriveRecorder.Controls.CustomDataGridViewImageColumn();
            this.pnlMap = new System.Windows.Forms.Panel();
            this.pnlMapMain = new System.Windows.Forms.Panel();
            this.pnlMapBar = new SportsDriveRecorder.Controls.CustomPanel();
            this.lblMapTitle = new System.Windows.Forms.Label();
            this.btnMapHide = new SportsDriveRecorder.Controls.PictureButton();
            this.webMapControl = new WebMapControl.WebMapControl();
            this.pnlMapButton = new System.Windows.Forms.Panel();
            this.btnMap = new SportsDriveRecorder.Controls.PictureButton();
            this.dataSet = new System.Data.DataSet();
            this.tblRec = new System.Data.DataTable();
            this.colRecDateString = new System.Data.DataColumn();
            this.colRecThumb = new System.Data.DataColumn();
            this.tblChapter = new System.Data.DataTable();
            this.colChapterDateString = new System.Data.DataColumn();
            this.colChapterThumb = new System.Data.DataColumn();
            this.colChapterChapterData = new System.Data.DataColumn();
            this.tblEvent = new System.Data.DataTable();
            this.colEventDateString = new System.Data.DataColumn();
            this.colEventThumb = new System.Data.DataColumn();
            this.colEventMoveProtectInfo = new System.Data.DataColumn();
            this.tblSurveillance = new System.Data.DataTable();
            this.colSurveillanceDateString = new System.Data.DataColumn();
            this.colSurveillanceThumb = new System.Data.DataColumn();
            this.colSurveillanceMoveProtectInfo = new System.Data.DataColumn();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiFile, this.tsmiSetting, this.tsmiBackup });
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiFileOpen, this.tsmiFileSave, this.tssFile1, this.tsmiFileExit });
            this.tsmiFile.Text = "ファイル(&F)";
            // 
            // tsmiFileOpen
            // 
            this.tsmiFileOpen.Text = "開く(&O)...";
            this.tsmiFileOpen.Click += new System.EventHandler(this.tsmiOpenFile_Click);
            // 
            // tsmiFileSave
            // 
            this.tsmiFileSave.Text = "保存(&S)";
            this.tsmiFileSave.Enabled = false;
            this.tsmiFileSave.Click += new System.EventHandler(this.btnFileSave_Click);
            // 
            // tsmiFileExit
            // 
            this.tsmiFileExit.Text = "終了(&X)";
            this.tsmiFileExit.Click += new System.EventHandler(this.tsmiFileExit_Click);
            // 
            // tsmiSetting
            // 
            this.tsmiSetting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiSettingGthreshold, this.tsmiSettingBackupDirectory });
            this.tsmiSetting.Text = "設定(&S)";
            // 
            // tsmiSettingGthreshold
            // 
            this.tsmiSettingGthreshold.Text = "本体設定(&G)...";
            this.tsmiSettingGthreshold.Click += new System.EventHandler(this.tsmiSetting_Click);
            // 
            // tsmiSettingBackupDirectory
            // 
            this.tsmiSettingBackupDirectory.Text = "バックアップフォルダ(&B)...";
            this.tsmiSettingBackupDirectory.Click += new System.EventHandler(this.tsmiSettingBackupDirectory_Click);
            // 
            // tsmiBackup
            // 
            this.tsmiBackup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsmiBackupBackup });
            this.tsmiBackup.Text = "バックアップ(&B)";
            // 
            // tsmiBackupBackup
            // 
            this.tsmiBackupBackup.Text = "バックアップ(&B)...";
            this.tsmiBackupBackup.Enabled = false;
            this.tsmiBackupBackup.Click += new System.EventHandler(this.tsmiBackupBackup_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.AddRange(new System.Windows.Forms.Control[] { this.pnlDateTime, this.pctGps, this.btnFullScreen, this.btnGoogleEarth, this.btnStopWatch, this.btnCut, this.cmbZoom, this.btnZoom, this.btnSnapShot, this.btnSetting, this.btnFileSave, this.btnOpenFile });
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Size = new System.Drawing.Size(934, 50);
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnOpenFile.Size = new System.Drawing.Size(60, 50);
            this.btnOpenFile.Text = "開く";
            this.btnOpenFile.Click += new System.EventHandler(this.tsmiOpenFile_Click);
            // 
            // btnFileSave
            // 
            this.btnFileSave.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnFileSave.Size = new System.Drawing.Size(60, 50);
            this.btnFileSave.Text = "保存";
            this.btnFileSave.Enabled = false;
            this.btnFileSave.Click += new System.EventHandler(this.btnFileSave_Click);
            // 
            // btnSetting
            // 
            this.btnSetting.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSetting.Size = new System.Drawing.Size(60, 50);
            this.btnSetting.Text = "設定";
            this.btnSetting.Click += new System.EventHandler(this.tsmiSetting_Click);
            // 
            // btnSnapShot
            // 
            this.btnSnapShot.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSnapShot.Size = new System.Drawing.Size(60, 50);
            this.btnSnapShot.Text = "静止画";
            this.btnSnapShot.Click += new System.EventHandler(this.btnSnapShot_Click);
            // 
            // btnZoom
            // 
            this.btnZoom.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnZoom.Size = new System.Drawing.Size(60, 50);
            this.btnZoom.Text = "ズーム";
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // btnCut
            // 
            this.btnCut.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnCut.Size = new System.Drawing.Size(60, 50);
            this.btnCut.Text = "切出し";
            this.btnCut.Click += new System.EventHandler(this.btnCut_Click);
            // 
            // btnStopWatch
            // 
            this.btnStopWatch.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnStopWatch.Size = new System.Drawing.Size(60, 50);
            this.btnStopWatch.Text = "計測";
            this.btnStopWatch.Click += new System.EventHandler(this.btnStopWatch_Click);
            // 
            // btnGoogleEarth
            // 
            this.btnGoogleEarth.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnGoogleEarth.Size = new System.Drawing.Size(90, 50);
            this.btnGoogleEarth.Text = "GoogleEarth";
            this.btnGoogleEarth.Click += new System.EventHandler(this.btnGoogleEarth_Click);
            // 
            // btnFullScreen
            // 
            this.btnFullScreen.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnFullScreen.Size = new System.Drawing.Size(60, 50);
            this.btnFullScreen.Text = "全画面";
            this.btnFullScreen.Click += new System.EventHandler(this.btnFullScreen_Click);
            this.btnFullScreen.Paint += new System.Windows.Forms.PaintEventHandler(this.btnFullScreen_Paint);
            this.btnFullScreen.EnabledChanged += new System.EventHandler(this.btnFullScreen_EnabledChanged);
            // 
            // cmbZoom
            // 
            this.cmbZoom.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmbZoom.Size = new System.Drawing.Size(90, 24);
            this.cmbZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZoom.Visible = false;
            this.cmbZoom.SelectionChangeCommitted += new System.EventHandler(this.cmbZoom_SelectionChangeCommitted);
            this.cmbZoom.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbZoom_DrawItem);
            // 
            // pctGps
            // 
            this.pctGps.Dock = System.Windows.Forms.DockStyle.Right;
            this.pctGps.Size = new System.Drawing.Size(40, 50);
            this.pctGps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pnlDateTime
            // 
            this.pnlDateTime.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblDateTime });
            this.pnlDateTime.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlDateTime.Size = new System.Drawing.Size(260, 50);
            // 
            // lblDateTime
            // 
            this.lblDateTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDateTime.Text = "----/--/-- --:--";
            this.lblDateTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlCenter
            // 
            this.pnlCenter.Controls.AddRange(new System.Windows.Forms.Control[] { this.pnlPlayMoviePanel, this.stopWatchDialog, this.pnlBottom });
            this.pnlCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // pnlPlayMoviePanel
            // 
            this.pnlPlayMoviePanel.Controls.AddRange(new System.Windows.Forms.Control[] { this.playMoviePanel });
            this.pnlPlayMoviePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // playMoviePanel
            // 
            this.playMoviePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.playMoviePanel.ChangeZoomState += new System.EventHandler(this.playMoviePanel_ChangeZoomState);
            this.playMoviePanel.ChangePlayState += new System.EventHandler(this.playMoviePanel_ChangePlayState);
            this.playMoviePanel.ValueChanged += new System.EventHandler(this.playMoviePanel_ValueChanged);
            this.playMoviePanel.UserValueChanged += new System.EventHandler(this.playMoviePanel_UserValueChanged);
            this.playMoviePanel.IndexChanged += new System.EventHandler(this.playMoviePanel_IndexChanged);
            this.playMoviePanel.NextTrip += new System.EventHandler(this.playMoviePanel_NextTrip);
            this.playMoviePanel.PrevTrip += new System.EventHandler(this.playMoviePanel_PrevTrip);
            this.playMoviePanel.ValuePlayFirstChanged += new System.EventHandler(this.playMoviePanel_ValuePlayFirstChanged);
            this.playMoviePanel.PlayMoveNotFound += new System.EventHandler(this.playMoviePanel_PlayMoveNotFound);
            // 
            // stopWatchDialog
            // 
            this.stopWatchDialog.Dock = System.Windows.Forms.DockStyle.Top;
            this.stopWatchDialog.Size = new System.Drawing.Size(600, 40);
            this.stopWatchDialog.Visible = false;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.AddRange(new System.Windows.Forms.Control[] { this.pnlLineChart, this.pnlSpeed, this.pnlCircleChart, this.pnlGraphBottom });
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Size = new System.Drawing.Size(600, 200);
            // 
            // pnlLineChart
            // 
            this.pnlLineChart.Controls.AddRange(new System.Windows.Forms.Control[] { this.lineChart });
            this.pnlLineChart.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // lineChart
            // 
            this.lineChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lineChart.Click += new System.EventHandler(this.lineChart_Click);
            // 
            // pnlSpeed
            // 
            this.pnlSpeed.Controls.AddRange(new System.Windows.Forms.Control[] { this.sMeterAnalog, this.sMeterDigital });
            this.pnlSpeed.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlSpeed.Size = new System.Drawing.Size(170, 170);
            // 
            // sMeterAnalog
            // 
            this.sMeterAnalog.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // sMeterDigital
            // 
            this.sMeterDigital.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sMeterDigital.Size = new System.Drawing.Size(170, 40);
            // 
            // pnlCircleChart
            // 
            this.pnlCircleChart.Controls.AddRange(new System.Windows.Forms.Control[] { this.circleChart, this.btnMaxG });
            this.pnlCircleChart.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlCircleChart.Size = new System.Drawing.Size(170, 170);
            // 
            // circleChart
            // 
            this.circleChart.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // btnMaxG
            // 
            this.btnMaxG.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnMaxG.Size = new System.Drawing.Size(170, 30);
            this.btnMaxG.Text = "MaxG";
            this.btnMaxG.Click += new System.EventHandler(this.btnMaxG_Click);
            // 
            // pnlGraphBottom
            // 
            this.pnlGraphBottom.Controls.AddRange(new System.Windows.Forms.Control[] { this.pnlGraphButton });
            this.pnlGraphBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlGraphBottom.Size = new System.Drawing.Size(600, 30);
            // 
            // pnlGraphButton
            // 
            this.pnlGraphButton.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnCircleChart, this.btnSpeed });
            this.pnlGraphButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlGraphButton.Size = new System.Drawing.Size(200, 30);
            // 
            // btnSpeed
            // 
            this.btnSpeed.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSpeed.Size = new System.Drawing.Size(100, 30);
            this.btnSpeed.Text = "速度";
            this.btnSpeed.Click += new System.EventHandler(this.btnSpeed_Click);
            // 
            // btnCircleChart
            // 
            this.btnCircleChart.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCircleChart.Size = new System.Drawing.Size(100, 30);
            this.btnCircleChart.Text = "G";
            this.btnCircleChart.Click += new System.EventHandler(this.btnCircleChart_Click);
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabControl, this.pnlMap, this.pnlMapButton });
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRight.Size = new System.Drawing.Size(350, 600);
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabRec, this.tabChapter, this.tabEvent, this.tabSurveillance });
            // 
            // tabRec
            // 
            this.tabRec.Controls.AddRange(new System.Windows.Forms.Control[] { this.dgvRec });
            this.tabRec.Text = "トリップ";
            // 
            // tabChapter
            // 
            this.tabChapter.Controls.AddRange(new System.Windows.Forms.Control[] { this.dgvChapter });
            this.tabChapter.Text = "チャプター";
            // 
            // tabEvent
            // 
            this.tabEvent.Controls.AddRange(new System.Windows.Forms.Control[] { this.dgvEvent });
            this.tabEvent.Text = "イベント";
            // 
            // tabSurveillance
            // 
            this.tabSurveillance.Controls.AddRange(new System.Windows.Forms.Control[] { this.dgvSurveillance });
            this.tabSurveillance.Text = "防犯";
            // 
            // dgvRec
            // 
            this.dgvRec.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvRec.AutoGenerateColumns = false;
            this.dgvRec.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colDgvRecThumb, this.colDgvRecDateString });
            this.dgvRec.DataSource = this.tblRec;
            this.dgvRec.AllowUserToAddRows = false;
            this.dgvRec.AllowUserToDeleteRows = false;
            this.dgvRec.ReadOnly = true;
            this.dgvRec.ColumnHeadersVisible = false;
            this.dgvRec.RowHeadersVisible = false;
            this.dgvRec.MultiSelect = false;
            this.dgvRec.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRec.RowTemplate.Height = 60;
            this.dgvRec.SelectionChanged += new System.EventHandler(this.dgvRec_SelectionChanged);
            // 
            // colDgvRecThumb
            // 
            this.colDgvRecThumb.DataPropertyName = "colRecThumb";
            this.colDgvRecThumb.Width = 100;
            this.colDgvRecThumb.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colDgvRecThumb.DefaultCellStyle.NullValue = null;
            // 
            // colDgvRecDateString
            // 
            this.colDgvRecDateString.DataPropertyName = "colRecDateString";
            this.colDgvRecDateString.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            // 
            // dgvChapter
            // 
            this.dgvChapter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvChapter.AutoGenerateColumns = false;
            this.dgvChapter.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colDgvChapterThumb, this.colDgvChapterDateString });
            this.dgvChapter.DataSource = this.tblChapter;
            this.dgvChapter.AllowUserToAddRows = false;
            this.dgvChapter.AllowUserToDeleteRows = false;
            this.dgvChapter.ReadOnly = true;
            this.dgvChapter.ColumnHeadersVisible = false;
            this.dgvChapter.RowHeadersVisible = false;
            this.dgvChapter.MultiSelect = false;
            this.dgvChapter.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvChapter.RowTemplate.Height = 60;
            this.dgvChapter.SelectionChanged += new System.EventHandler(this.dgvChapter_SelectionChanged);
            // 
            // colDgvChapterThumb
            // 
            this.colDgvChapterThumb.DataPropertyName = "colChapterThumb";
            this.colDgvChapterThumb.Width = 100;
            this.colDgvChapterThumb.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colDgvChapterThumb.DefaultCellStyle.NullValue = null;
            // 
            // colDgvChapterDateString
            // 
            this.colDgvChapterDateString.DataPropertyName = "colChapterDateString";
            this.colDgvChapterDateString.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            // 
            // dgvEvent
            // 
            this.dgvEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvEvent.AutoGenerateColumns = false;
            this.dgvEvent.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colDgvEventThumb, this.colDgvEventDateString });
            this.dgvEvent.DataSource = this.tblEvent;
            this.dgvEvent.AllowUserToAddRows = false;
            this.dgvEvent.AllowUserToDeleteRows = false;
            this.dgvEvent.ReadOnly = true;
            this.dgvEvent.ColumnHeadersVisible = false;
            this.dgvEvent.RowHeadersVisible = false;
            this.dgvEvent.MultiSelect = false;
            this.dgvEvent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEvent.RowTemplate.Height = 60;
            this.dgvEvent.SelectionChanged += new System.EventHandler(this.dgvEvent_SelectionChanged);
            this.dgvEvent.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvEvent_CellPainting);
            // 
            // colDgvEventThumb
            // 
            this.colDgvEventThumb.DataPropertyName = "colEventThumb";
            this.colDgvEventThumb.Width = 100;
            this.colDgvEventThumb.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colDgvEventThumb.DefaultCellStyle.NullValue = null;
            // 
            // colDgvEventDateString
            // 
            this.colDgvEventDateString.DataPropertyName = "colEventDateString";
            this.colDgvEventDateString.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            // 
            // dgvSurveillance
            // 
            this.dgvSurveillance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSurveillance.AutoGenerateColumns = false;
            this.dgvSurveillance.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colDgvSurveillanceThumb, this.colDgvSurveillanceDateString });
            this.dgvSurveillance.DataSource = this.tblSurveillance;
            this.dgvSurveillance.AllowUserToAddRows = false;
            this.dgvSurveillance.AllowUserToDeleteRows = false;
            this.dgvSurveillance.ReadOnly = true;
            this.dgvSurveillance.ColumnHeadersVisible = false;
            this.dgvSurveillance.RowHeadersVisible = false;
            this.dgvSurveillance.MultiSelect = false;
            this.dgvSurveillance.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSurveillance.RowTemplate.Height = 60;
            this.dgvSurveillance.SelectionChanged += new System.EventHandler(this.dgvSurveillance_SelectionChanged);
            // 
            // colDgvSurveillanceThumb
            // 
            this.colDgvSurveillanceThumb.DataPropertyName = "colSurveillanceThumb";
            this.colDgvSurveillanceThumb.Width = 100;
            this.colDgvSurveillanceThumb.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.colDgvSurveillanceThumb.DefaultCellStyle.NullValue = null;
            // 
            // colDgvSurveillanceDateString
            // 
            this.colDgvSurveillanceDateString.DataPropertyName = "colSurveillanceDateString";
            this.colDgvSurveillanceDateString.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            // 
            // pnlMap
            // 
            this.pnlMap.Controls.AddRange(new System.Windows.Forms.Control[] { this.pnlMapMain });
            this.pnlMap.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlMap.Size = new System.Drawing.Size(330, 300);
            // 
            // pnlMapMain
            // 
            this.pnlMapMain.Controls.AddRange(new System.Windows.Forms.Control[] { this.webMapControl, this.pnlMapBar });
            this.pnlMapMain.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // pnlMapBar
            // 
            this.pnlMapBar.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblMapTitle, this.btnMapHide });
            this.pnlMapBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMapBar.Size = new System.Drawing.Size(330, 26);
            // 
            // lblMapTitle
            // 
            this.lblMapTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMapTitle.Text = "地図";
            // 
            // btnMapHide
            // 
            this.btnMapHide.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnMapHide.Size = new System.Drawing.Size(60, 26);
            this.btnMapHide.Text = "隠す";
            this.btnMapHide.Click += new System.EventHandler(this.btnMapHide_Click);
            // 
            // webMapControl
            // 
            this.webMapControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webMapControl.MarkerClick += new System.EventHandler<WebMapControl.MapEventArgs>(this.webMapControl_MarkerClick);
            // 
            // pnlMapButton
            // 
            this.pnlMapButton.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnMap });
            this.pnlMapButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlMapButton.Size = new System.Drawing.Size(330, 30);
            this.pnlMapButton.Visible = false;
            // 
            // btnMap
            // 
            this.btnMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMap.Text = "地図";
            this.btnMap.Click += new System.EventHandler(this.btnMap_Click);
            // 
            // dataSet
            // 
            this.dataSet.Tables.AddRange(new System.Data.DataTable[] { this.tblRec, this.tblChapter, this.tblEvent, this.tblSurveillance });
            // 
            // tblRec
            // 
            this.tblRec.Columns.AddRange(new System.Data.DataColumn[] { this.colRecDateString, this.colRecThumb });
            this.tblRec.TableName = "tblRec";
            this.colRecDateString.ColumnName = "colRecDateString";
            this.colRecDateString.DataType = typeof(string);
            this.colRecThumb.ColumnName = "colRecThumb";
            this.colRecThumb.DataType = typeof(object);
            // 
            // tblChapter
            // 
            this.tblChapter.Columns.AddRange(new System.Data.DataColumn[] { this.colChapterDateString, this.colChapterThumb, this.colChapterChapterData });
            this.tblChapter.TableName = "tblChapter";
            this.colChapterDateString.ColumnName = "colChapterDateString";
            this.colChapterDateString.DataType = typeof(string);
            this.colChapterThumb.ColumnName = "colChapterThumb";
            this.colChapterThumb.DataType = typeof(object);
            this.colChapterChapterData.ColumnName = "colChapterChapterData";
            this.colChapterChapterData.DataType = typeof(object);
            // 
            // tblEvent
            // 
            this.tblEvent.Columns.AddRange(new System.Data.DataColumn[] { this.colEventDateString, this.colEventThumb, this.colEventMoveProtectInfo });
            this.tblEvent.TableName = "tblEvent";
            this.colEventDateString.ColumnName = "colEventDateString";
            this.colEventDateString.DataType = typeof(string);
            this.colEventThumb.ColumnName = "colEventThumb";
            this.colEventThumb.DataType = typeof(object);
            this.colEventMoveProtectInfo.ColumnName = "colEventMoveProtectInfo";
            this.colEventMoveProtectInfo.DataType = typeof(object);
            // 
            // tblSurveillance
            // 
            this.tblSurveillance.Columns.AddRange(new System.Data.DataColumn[] { this.colSurveillanceDateString, this.colSurveillanceThumb, this.colSurveillanceMoveProtectInfo });
            this.tblSurveillance.TableName = "tblSurveillance";
            this.colSurveillanceDateString.ColumnName = "colSurveillanceDateString";
            this.colSurveillanceDateString.DataType = typeof(string);
            this.colSurveillanceThumb.ColumnName = "colSurveillanceThumb";
            this.colSurveillanceThumb.DataType = typeof(object);
            this.colSurveillanceMoveProtectInfo.ColumnName = "colSurveillanceMoveProtectInfo";
            this.colSurveillanceMoveProtectInfo.DataType = typeof(object);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "kmz";
            this.saveFileDialog.Filter = "Google Earth (*.kmz)|*.kmz";
            // 
            // frmMain
            // 
            this.BackColor = System.Drawing.Color.FromArgb(30, 34, 40);
            this.ForeColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(934, 691);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.pnlCenter, this.pnlRight, this.pnlTop, this.menuStrip });
            this.MainMenuStrip = this.menuStrip;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmMain_Paint);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
