/*
 * Lets the user pick a folder and edit the recorder's setting file in it. EditSetting runs the
 * steps in order: ask for the folder, load a SettingInfo from it, show SettingDialog on that
 * instance, and save only after OK. Loading prefers the file this program writes
 * (FILE_NAME_SETTING_WRITE) over the device's own file (FILE_NAME_SETTING_READ), and starts from a
 * new SettingInfo when neither exists. The chosen folder is kept in
 * Settings.Default.pathDirSetting and preselected on the next call.
 */
using System.IO;
using System.Windows.Forms;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Dialogs;
using SportsDriveRecorder.Properties;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder
{
    /// <summary>
    /// メイン画面
    /// </summary>
    public partial class frmMain : Form
    {
        #region 本体設定
        /// <summary>
        /// 本体設定を編集する
        /// </summary>
        private void EditSetting()
        {
            string dirPath = GetSettingDirectory();
            // Null means the folder chooser was cancelled, so nothing is loaded, shown or written.
            if (dirPath == null)
            {
                return;
            }

            // Never null: with no file in the folder this is a fresh SettingInfo, so the dialog
            // still opens with empty values.
            SettingInfo settingInfo = LoadSettingInfo(dirPath);

            using (SettingDialog dialog = new SettingDialog())
            {
                dialog.SettingInfo = settingInfo;
                // The dialog writes the edited values into settingInfo only when OK is accepted.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Always writes the program's own file and never the device file, so a later
                    // LoadSettingInfo on this folder finds this copy first.
                    SaveSettingInfo(dirPath, settingInfo);
                }
            }
        }

        /// <summary>
        /// 設定ファイルのフォルダを選択させる(前回のフォルダを初期選択)
        /// </summary>
        /// <returns>フォルダ(選択しなかった場合null)</returns>
        private string GetSettingDirectory()
        {
            this.folderBrowserDialog.Description = "本体設定のフォルダを選択してください。";
            // Preselects the folder remembered from the last accepted choice.
            this.folderBrowserDialog.SelectedPath = Settings.Default.pathDirSetting;
            DialogResult result = this.folderBrowserDialog.ShowDialog(this);
            // バックアップ先の選択と共用のため説明を戻す
            this.folderBrowserDialog.Description = string.Empty;
            // On cancel the remembered folder is left as it was.
            if (result != DialogResult.OK)
            {
                return null;
            }
            Settings.Default.pathDirSetting = this.folderBrowserDialog.SelectedPath;

            return Settings.Default.pathDirSetting;
        }

        /// <summary>
        /// フォルダの設定ファイルを読み込む
        /// </summary>
        /// <param name="dirPath">フォルダ</param>
        /// <returns>設定情報</returns>
        private SettingInfo LoadSettingInfo(string dirPath)
        {
            SettingInfo settingInfo = new SettingInfo();

            // GROUP.DAT (本体に渡すためにこのプログラムが書いた設定)が先、なければ本体の SETINF.DAT
            string readPath = Path.Combine(dirPath, CommonConst.FILE_NAME_SETTING_READ);
            string writePath = Path.Combine(dirPath, CommonConst.FILE_NAME_SETTING_WRITE);
            // The write file wins whenever it exists, so edits saved earlier are what the next
            // edit starts from.
            if (File.Exists(writePath))
            {
                settingInfo.Load(writePath);
            }
            else if (File.Exists(readPath))
            {
                settingInfo.Load_SETINF(readPath);
            }

            return settingInfo;
        }

        /// <summary>
        /// 設定ファイル(GROUP.DAT)をフォルダに保存する
        /// </summary>
        /// <param name="dirPath">フォルダ</param>
        /// <param name="settingInfo">設定情報</param>
        private void SaveSettingInfo(string dirPath, SettingInfo settingInfo)
        {
            // Overwrites any earlier write file in the folder.
            settingInfo.Save(Path.Combine(dirPath, CommonConst.FILE_NAME_SETTING_WRITE));
        }
        #endregion
    }
}
