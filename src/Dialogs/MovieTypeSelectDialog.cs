/*
 * Lets the user choose where to open recordings from: a file on the PC, a card folder, or one of
 * the listed backups. Load fills the backup list and sets control states, and every radio or list
 * change re-runs UpdateControls. On OK, the first two choices ask for a file or folder. After an
 * OK result the caller reads SelectMovieType together with DirPathPC, DirPathCard or
 * SelectBackupPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SportsDriveRecorder.Const;

namespace SportsDriveRecorder.Dialogs
{
    /// <summary>
    /// 動画の種類(パソコン/カード/バックアップ)の選択画面
    /// </summary>
    public partial class MovieTypeSelectDialog : Form
    {
        /// <summary>
        /// 動画の種類
        /// </summary>
        public enum MovieType
        {
            PC
            , Card
            , Backup
        }

        #region プロパティ

        /// <summary>
        /// カードのルートフォルダ
        /// </summary>
        public string DirPathCard { get; set; }

        /// <summary>
        /// パソコンのファイル(フォルダの場合もある)
        /// </summary>
        public string DirPathPC { get; set; }

        /// <summary>
        /// バックアップフォルダ
        /// </summary>
        public string DirPathBackup { get; set; }

        /// <summary>
        /// 呼び出し元の画面
        /// </summary>
        public Form MainForm { get; set; }

        /// <summary>
        /// 選択された動画の種類
        /// </summary>
        public MovieType SelectMovieType { get; private set; }

        /// <summary>
        /// 選択されたバックアップの動画フォルダ
        /// </summary>
        public string SelectBackupPath { get; private set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MovieTypeSelectDialog()
        {
            InitializeComponent();
        }

        #region イベント

        private void MovieTypeSelectDialog_Load(object sender, EventArgs e)
        {
            this.UpdateBackupList();
            this.UpdateControls();
        }

        private void Selection_Changed(object sender, EventArgs e)
        {
            this.UpdateControls();
        }

        private void lstBackup_Format(object sender, ListControlConvertEventArgs e)
        {
            // フォルダ名(yyyyMMddHHmmss)を日時で表示
            DateTime time;
            // A name that does not parse keeps its plain folder name as the shown text.
            if (DateTime.TryParseExact((string)e.ListItem, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out time))
            {
                e.Value = time.ToString("yyyy/MM/dd HH:mm:ss");
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.rdoPC.Checked)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Filter = "動画ファイル (*.MP4;*.DAT)|*.MP4;*.DAT|すべてのファイル (*.*)|*.*";
                    dialog.InitialDirectory = this.GetDirPC();
                    // Cancelling the picker returns without setting DialogResult, so this dialog
                    // stays open.
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    this.DirPathPC = dialog.FileName;
                }
                this.SelectMovieType = MovieType.PC;
            }
            else if (this.rdoCard.Checked)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.Description = "カードのドライブを選択してください。";
                    // The browser starts at the current card folder. The chosen folder then
                    // replaces DirPathCard, which the caller reads.
                    dialog.SelectedPath = this.DirPathCard;
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    this.DirPathCard = dialog.SelectedPath;
                }
                this.SelectMovieType = MovieType.Card;
            }
            else
            {
                // This branch is reached only with Backup checked and an item selected, because
                // UpdateControls disables OK otherwise. The path points into the backup's
                // subfolder, not its root.
                this.SelectMovieType = MovieType.Backup;
                this.SelectBackupPath = Path.Combine(this.DirPathBackup, (string)this.lstBackup.SelectedItem, CommonConst.DIR_PATH_CARD_SUBDIR);
            }
            // Setting DialogResult on a modal form closes it with OK.
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region private関数

        /// <summary>
        /// バックアップ一覧を作る(動画フォルダのあるフォルダを新しい順に)
        /// </summary>
        private void UpdateBackupList()
        {
            // The list is cleared first, so an unset or missing backup folder leaves it empty.
            this.lstBackup.Items.Clear();
            if (string.IsNullOrEmpty(this.DirPathBackup) || !Directory.Exists(this.DirPathBackup))
            {
                return;
            }
            // Only folders that hold the card subfolder are listed. Ordinal descending order puts
            // the newest first for fixed-width yyyyMMddHHmmss names, because later timestamps of
            // equal length compare higher digit by digit.
            this.lstBackup.Items.AddRange(Directory.GetDirectories(this.DirPathBackup)
                .Where(dir => Directory.Exists(Path.Combine(dir, CommonConst.DIR_PATH_CARD_SUBDIR)))
                .Select(dir => Path.GetFileName(dir))
                .OrderByDescending(name => name, StringComparer.Ordinal)
                .ToArray());
        }

        /// <summary>
        /// 選択状態に合わせてボタンを更新する
        /// </summary>
        private void UpdateControls()
        {
            this.lstBackup.Enabled = this.rdoBackup.Checked;
            // With no radio button checked, OK stays disabled.
            this.btnOK.Enabled = this.rdoPC.Checked || this.rdoCard.Checked
                || (this.rdoBackup.Checked && this.lstBackup.SelectedIndex >= 0);
        }

        /// <summary>
        /// パソコンのファイル選択の初期フォルダ
        /// </summary>
        private string GetDirPC()
        {
            // An empty value or an existing folder is returned unchanged. A file path yields its
            // folder, so a previously chosen file opens the dialog in that file's folder.
            if (string.IsNullOrEmpty(this.DirPathPC) || Directory.Exists(this.DirPathPC))
            {
                return this.DirPathPC;
            }
            return Path.GetDirectoryName(this.DirPathPC);
        }

        #endregion
    }
}
