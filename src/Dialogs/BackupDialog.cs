/*
 * Copies a card's recording files into a new folder under the backup location while showing
 * progress. Showing the dialog starts a BackgroundWorker. DoWork builds the full list of source
 * and destination paths, then copies each file and reports a percentage after it.
 * RunWorkerCompleted sets OK or Cancel and closes the dialog. CardData, PathBackup and FolderName
 * must be set before the dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder.Dialogs
{
    /// <summary>
    /// カードのバックアップ画面
    /// </summary>
    public partial class BackupDialog : Form
    {
        #region プロパティ

        /// <summary>
        /// バックアップするカード
        /// </summary>
        public CardData CardData { get; set; }

        /// <summary>
        /// バックアップ先のフォルダ
        /// </summary>
        public string PathBackup { get; set; }

        /// <summary>
        /// バックアップ先に作るフォルダの名前
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// 再生中のチャプター
        /// </summary>
        public ChapterData PlayChapter { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BackupDialog()
        {
            InitializeComponent();
        }

        #region イベント

        private void BackupDialog_Shown(object sender, EventArgs e)
        {
            // Starting the work in Shown lets the dialog appear before copying begins.
            this.backgroundWorker.RunWorkerAsync();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string dirCard = this.CardData.DirPathCard;
            string dirDest = Path.Combine(this.PathBackup, this.FolderName);
            string dirMove = Path.Combine(dirCard, CommonConst.DIR_PATH_CARD_SUBDIR);

            // コピーするファイル(元, 先)
            List<string[]> files = new List<string[]>();
            // .DAT files in the card root go to the destination root. Files directly inside the
            // subfolder go to a subfolder of the same name; deeper folders are not read.
            foreach (string path in Directory.GetFiles(dirCard, "*.DAT"))
            {
                files.Add(new string[] { path, Path.Combine(dirDest, Path.GetFileName(path)) });
            }
            foreach (string path in Directory.GetFiles(dirMove))
            {
                files.Add(new string[] { path, Path.Combine(dirDest, CommonConst.DIR_PATH_CARD_SUBDIR, Path.GetFileName(path)) });
            }

            // This also creates the destination folder itself, so every copy target has a folder.
            Directory.CreateDirectory(Path.Combine(dirDest, CommonConst.DIR_PATH_CARD_SUBDIR));
            for (int i = 0; i < files.Count; i++)
            {
                File.Copy(files[i][0], files[i][1], true);
                // Counting the files first makes the last report exactly 100; for example, 3 files
                // give 33, 66 and 100. With no files the loop never runs.
                this.backgroundWorker.ReportProgress((i + 1) * 100 / files.Count);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressBar.Value = e.ProgressPercentage;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any exception thrown in DoWork, such as a missing folder, arrives here as e.Error.
            if (e.Error != null)
            {
                MessageBox.Show("バックアップに失敗しました。\r\n" + e.Error.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }

        #endregion
    }
}
