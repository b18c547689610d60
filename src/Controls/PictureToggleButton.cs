/*
 * A toggle version of the picture button. Every click, including one from PerformClick, flips
 * Checked before Click is raised. IsPushed reports pushed while checked or while the mouse is
 * held, so the checked state draws with the pushed image or face. Implementing IButtonControl lets
 * a form use it as its accept or cancel button; DialogResult is only stored here.
 */
using System;
using System.Windows.Forms;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 画像トグルボタン(チェック中は押下状態で描画する)
    /// </summary>
    public class PictureToggleButton : PictureButton, IButtonControl
    {
        /// <summary>
        /// チェック状態
        /// </summary>
        private bool isChecked = false;

        #region プロパティ

        /// <summary>
        /// チェック状態
        /// </summary>
        public bool Checked
        {
            get { return this.isChecked; }
            set
            {
                // Paint ハンドラからも設定されるため、変化した時だけ再描画する
                if (this.isChecked != value)
                {
                    this.isChecked = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// ダイアログの結果
        /// </summary>
        public DialogResult DialogResult { get; set; }

        protected override bool IsPushed
        {
            // The control looks pushed while the left button is down or while it is checked.
            get { return base.IsPushed || this.isChecked; }
        }

        #endregion

        #region publicメソッド

        public void NotifyDefault(bool value) { }

        /// <summary>
        /// クリックを発生させる(フォームの CancelButton として Esc で呼ばれる)
        /// </summary>
        public void PerformClick()
        {
            this.OnClick(EventArgs.Empty);
        }

        #endregion

        #region イベント

        /// <summary>
        /// チェックを反転してから Click を発生させる
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            // Checked is flipped before the base raises Click, so Click handlers already read the
            // new state.
            this.Checked = !this.isChecked;
            base.OnClick(e);
        }

        #endregion
    }
}
