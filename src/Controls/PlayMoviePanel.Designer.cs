namespace SportsDriveRecorder.Controls
{
    partial class PlayMoviePanel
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
            if (disposing)
            {
                this.Close();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlVideo = new System.Windows.Forms.Panel();
            this.pnlControl = new System.Windows.Forms.Panel();
            this.trackBar = new System.Windows.Forms.TrackBar();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            // 
            // pnlVideo
            // 
            this.pnlVideo.BackColor = System.Drawing.Color.Black;
            this.pnlVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlVideo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlVideo_Paint);
            this.pnlVideo.Resize += new System.EventHandler(this.pnlVideo_Resize);
            // 
            // pnlControl
            // 
            this.pnlControl.Controls.AddRange(new System.Windows.Forms.Control[] { this.trackBar, this.btnNext, this.btnPlay, this.btnPrev });
            this.pnlControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlControl.Height = 32;
            // 
            // trackBar
            // 
            this.trackBar.AutoSize = false;
            this.trackBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar.SmallChange = 1000;
            this.trackBar.LargeChange = 10000;
            this.trackBar.Scroll += new System.EventHandler(this.trackBar_Scroll);
            // 
            // btnPrev, btnPlay, btnNext
            // 
            this.btnPrev.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPrev.Width = 40;
            this.btnPrev.Text = "|◀";
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            this.btnPlay.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPlay.Width = 40;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            this.btnNext.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnNext.Width = 40;
            this.btnNext.Text = "▶|";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // timer
            // 
            this.timer.Interval = 200;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // PlayMoviePanel
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.pnlVideo, this.pnlControl });
            this.Size = new System.Drawing.Size(480, 360);
        }

        #endregion

        private System.Windows.Forms.Panel pnlVideo;
        private System.Windows.Forms.Panel pnlControl;
        private System.Windows.Forms.TrackBar trackBar;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Timer timer;
    }
}
