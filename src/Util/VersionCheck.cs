/*
 * Fetches a published version string in the background and compares it with the running file
 * version. Start begins the download; the completion handler disposes the client, parses the
 * trimmed text into the version field and raises DownloadFileCompleted only when the download
 * succeeded and parsed. IsNewVersion reads that field, so it belongs after the event has fired.
 */
using SportsDriveRecorder.Const;
using System;
using System.Diagnostics;
using System.Net;

namespace SportsDriveRecorder.Util
{
    /// <summary>
    /// 公開バージョンの確認
    /// </summary>
    public class VersionCheck
    {
        #region イベント

        /// <summary>
        /// バージョン取得完了
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        public delegate void DownloadFileCompletedHandler(VersionCheck sender);

        /// <summary>
        /// バージョン取得完了(取得失敗時は発生しない)
        /// </summary>
        public event DownloadFileCompletedHandler DownloadFileCompleted;

        #endregion

        #region フィールド

        /// <summary>
        /// ダウンロード
        /// </summary>
        private WebClient webClient = null;

        /// <summary>
        /// 公開バージョン
        /// </summary>
        private Version version = null;

        #endregion

        #region メソッド

        /// <summary>
        /// バックグラウンドでバージョン確認を開始する
        /// </summary>
        public void Start()
        {
            this.webClient = new WebClient();
            this.webClient.DownloadStringCompleted += this.webClient_DownloadStringCompleted;
            this.webClient.DownloadStringAsync(new Uri(CommonConst.URL_VER_CHECK));
        }

        /// <summary>
        /// 実行中のバージョンが公開バージョン以上か
        /// </summary>
        /// <param name="fileVersionInfo">実行中のファイルバージョン</param>
        /// <returns></returns>
        public bool IsNewVersion(FileVersionInfo fileVersionInfo)
        {
            Version current = new Version(fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart,
                fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart);
            return current >= this.version;
        }

        /// <summary>
        /// ダウンロード完了時の処理
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void webClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // Disposed on every completion, whether the download failed, was cancelled or
            // succeeded.
            this.webClient.Dispose();
            // The checks short-circuit, so Result is read only without error or cancellation; a
            // failed TryParse leaves version null and raises no event.
            if (e.Error == null && !e.Cancelled && Version.TryParse(e.Result.Trim(), out this.version))
            {
                this.DownloadFileCompleted?.Invoke(this);
            }
        }

        #endregion
    }
}
