using System;
using System.IO;
using System.Text.RegularExpressions;
using DataLibrary.Pictures.Types;
using SportsDriveRecorder.Const;

namespace SportsDriveRecorder.Types
{
    /// <summary>
    /// チャプター(録画ファイル1つ分)
    /// </summary>
    public class ChapterData
    {
        #region 定義

        /// <summary>
        /// サムネイル作成完了時のイベントハンドラ
        /// </summary>
        public delegate void CreatedThumbnailHandler(ChapterData sender, EventArgs e);

        /// <summary>
        /// サムネイル作成完了
        /// </summary>
        public event CreatedThumbnailHandler CreatedThumbnail;

        #endregion

        #region 変数

        /// <summary>
        /// 読み込んだ映像データ
        /// </summary>
        private PictureData pictureData;

        /// <summary>
        /// サムネイルのパス
        /// </summary>
        private string pathThumbnail;

        /// <summary>
        /// 映像データ読み込みの排他
        /// </summary>
        private readonly object lockPicture = new object();

        /// <summary>
        /// サムネイル作成の排他
        /// </summary>
        private readonly object lockThumbnail = new object();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pathMp4">録画ファイルのパス</param>
        internal ChapterData(string pathMp4)
        {
            this.PathMp4 = pathMp4;

            // ファイル名(m + 16桁)の時刻、なければ映像データの開始時刻
            DateTime time;
            Match match = Regex.Match(Path.GetFileName(pathMp4), CommonConst.PATTERN_MOVE_REGEX_FILE, RegexOptions.IgnoreCase);
            if (match.Success && CardData.ParseTime(match.Value.Substring(1, 16), out time))
            {
                this.StartTime = time;
            }
            else
            {
                this.StartTime = this.GetPictureData(true).StartTime;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 所属するトリップ
        /// </summary>
        public TripData Parent { get; internal set; }

        /// <summary>
        /// トリップ内の前のチャプター(先頭なら null)
        /// </summary>
        public ChapterData PrevChapterData { get; internal set; }

        /// <summary>
        /// 録画開始時刻
        /// </summary>
        public DateTime StartTime { get; }

        /// <summary>
        /// 録画ファイルのパス
        /// </summary>
        public string PathMp4 { get; }

        /// <summary>
        /// この録画の VREC_MOV_MNG.DAT の情報(なければ null)
        /// </summary>
        public VrecMoveManagerInfo VrecMoveManagerInfo { get; internal set; }

        /// <summary>
        /// 録画の長さ(ms)
        /// </summary>
        internal int Length
        {
            get { return this.GetPictureData(true).GetFrameTimeSpan; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 映像データを取得する
        /// </summary>
        /// <param name="isLoad">true: 未読み込みなら読み込む / false: 読み込み済みのもののみ(なければ null)</param>
        public PictureData GetPictureData(bool isLoad)
        {
            lock (this.lockPicture)
            {
                if (this.pictureData == null && isLoad)
                {
                    this.pictureData = new PictureData(this.PathMp4);
                }
                return this.pictureData;
            }
        }

        /// <summary>
        /// サムネイルのパスを取得する
        /// </summary>
        /// <param name="isCreate">true: なければ作成する / false: 作成済みのパスのみ(なければ空文字)</param>
        public string GetPathThumbnail(bool isCreate)
        {
            bool isCreated = false;
            if (isCreate)
            {
                lock (this.lockThumbnail)
                {
                    if (string.IsNullOrEmpty(this.pathThumbnail))
                    {
                        this.pathThumbnail = CardData.CreateThumbnail(this.PathMp4, 0);
                        isCreated = !string.IsNullOrEmpty(this.pathThumbnail);
                    }
                }
            }
            // ハンドラがUIスレッドを待つことがあるため、ロック外で通知する
            if (isCreated)
            {
                this.CreatedThumbnail?.Invoke(this, EventArgs.Empty);
            }
            return this.pathThumbnail ?? string.Empty;
        }

        /// <summary>
        /// 読み込んだ映像データを解放する
        /// </summary>
        internal void Release()
        {
            lock (this.lockPicture)
            {
                this.pictureData = null;
            }
        }

        #endregion
    }
}
