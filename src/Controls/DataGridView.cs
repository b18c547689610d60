/*
 * A dark-themed grid that mutes SelectionChanged while its window handle is being created, so the
 * rebinding done on first display is not reported as a selection. If no row was selected before,
 * none stays selected afterwards. Image cells holding DBNull are shown with a shared blank 1x1
 * bitmap. BeforeRowIndex is only stored here for callers to use.
 */
using System.Drawing;

namespace SportsDriveRecorder.Controls
{
    /// <summary>
    /// 一覧(暗色の DataGridView)
    /// </summary>
    public class DataGridView : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataGridView()
        {
            this.BackgroundColor = Color.FromArgb(30, 34, 40);
            this.GridColor = Color.FromArgb(60, 66, 76);
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Cells use the grid background colour, so rows and the empty area below them blend
            // together.
            this.DefaultCellStyle.BackColor = this.BackgroundColor;
            this.DefaultCellStyle.ForeColor = Color.White;
            this.DefaultCellStyle.SelectionBackColor = Color.FromArgb(38, 96, 150);
            this.DefaultCellStyle.SelectionForeColor = Color.White;
        }

        /// <summary>
        /// 前後の項目へ移る前に選択していた行
        /// </summary>
        public int BeforeRowIndex { get; set; }

        /// <summary>
        /// 画像が無いセルに表示する空の画像
        /// </summary>
        private static readonly Image EMPTY_IMAGE = new Bitmap(1, 1);

        /// <summary>
        /// ハンドル作成中(表示時の結び付け直しによる選択は利用者の選択ではない)
        /// </summary>
        private bool isCreatingHandle;

        /// <summary>
        /// 初めて表示する時に結び付け直して行を選ぶが、その選択は知らせず、選択が無かったなら外したままにする
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            // The selection state is recorded before the base call, because handle creation can
            // rebind and select a row.
            bool isSelected = (this.SelectedRows.Count > 0);
            this.isCreatingHandle = true;
            try
            {
                base.OnHandleCreated(e);
                if (!isSelected)
                {
                    this.ClearSelection();
                }
            }
            finally
            {
                // Clearing the flag in finally keeps a throw from handle creation from muting
                // selection notifications for good.
                this.isCreatingHandle = false;
            }
        }

        /// <summary>
        /// ハンドル作成中の選択の変化は知らせない
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnSelectionChanged(System.EventArgs e)
        {
            if (!this.isCreatingHandle)
            {
                base.OnSelectionChanged(e);
            }
        }

        /// <summary>
        /// 画像列の未設定(DBNull)のセルは画像なしで表示する
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnCellFormatting(System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            // Only image columns are substituted; DBNull in other columns keeps the grid's default
            // formatting.
            if (e.Value == System.DBNull.Value && this.Columns[e.ColumnIndex] is System.Windows.Forms.DataGridViewImageColumn)
            {
                e.Value = EMPTY_IMAGE;
                // FormattingApplied marks the value as final, so the grid does not try to convert
                // it any further.
                e.FormattingApplied = true;
            }
            base.OnCellFormatting(e);
        }
    }
}
