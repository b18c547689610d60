/*
 * Declares three image properties that a grid column implements to supply a header image, an image
 * for its cells, and an image for cells that are selected or focused. The attributes carry
 * designer metadata: each property is browsable, grouped under one custom category, described, and
 * has a default of null.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace SportsDriveRecorder.Interface
{
    /// <summary>
    /// QTENカスタムDataGridViewの新機能を使用する場合は、列オブジェクトに
    /// このインターフェイスを実装してください。
    /// </summary>
    public interface IDataGridViewColumn
    {
        #region 列ヘッダー画像プロパティ
        /// <summary>
        /// 列ヘッダーに表示される画像を取得もしくは設定します。
        /// </summary>
        [
        Browsable(true),
        Category("QTENカスタム"),
        Description("列ヘッダーに表示されるイメージです。"),
        DefaultValue(null)
        ]
        Image ImageHeader
        {
            // Every property declares both accessors, so each implementer must provide a setter as
            // well as a getter.
            get;
            set;
        }
        #endregion

        #region セル表示画像プロパティ
        /// <summary>
        /// 列に属するセルに表示する画像を取得もしくは設定します。
        /// </summary>
        [
        Browsable(true),
        Category("QTENカスタム"),
        Description("セルに表示されるイメージです。"),
        DefaultValue(null)
        ]
        Image ImageCell
        {
            get;
            set;
        }
        #endregion

        #region セル(選択中)表示画像プロパティ
        /// <summary>
        /// 列に属するセルに選択、フォーカスされた際に表示する画像を取得もしくは設定します。
        /// </summary>
        [
        Browsable(true),
        Category("QTENカスタム"),
        Description("選択された状態でセルに表示されるイメージです。"),
        DefaultValue(null)
        ]
        Image ImageCellSelected
        {
            get;
            set;
        }
        #endregion
    }
}
