/*
 * Edits the SettingInfo held in the property in place. On Load, SetValues copies each getter's
 * value into the text boxes and combo boxes. On OK, CheckValues validates every enabled, non-blank
 * number box against the ranges in numberItems, and only when all pass does StoreValues write the
 * controls back and set DialogResult to OK. Cancel closes without calling StoreValues, so the
 * object is left as it was. The property must be set before the form loads, because Load reads it
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SportsDriveRecorder.Types;

namespace SportsDriveRecorder.Dialogs
{
    /// <summary>
    /// 本体設定ダイアログ
    /// </summary>
    public partial class SettingDialog : Form
    {
        #region 定義
        /// <summary>
        /// レベルの選択肢(SettingInfoのレベル値 低/標準/高/なし の順)
        /// </summary>
        private static readonly object[] LEVEL_ITEMS = new object[] { "低", "標準", "高", "なし" };

        /// <summary>
        /// 数値項目と入力範囲
        /// </summary>
        private readonly List<(TextBox TextBox, Label Label, int Min, int Max)> numberItems;
        #endregion

        #region プロパティ
        /// <summary>
        /// 編集する設定情報
        /// </summary>
        public SettingInfo SettingInfo { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingDialog()
        {
            // Must run first: the combo boxes and text boxes filled below are created inside
            // InitializeComponent.
            InitializeComponent();

            this.cmbNoticeWobble.Items.AddRange(LEVEL_ITEMS);
            this.cmbNoticeProtrude.Items.AddRange(LEVEL_ITEMS);
            this.cmbNoticeDistance.Items.AddRange(LEVEL_ITEMS);
            this.cmbNoticeDeparture.Items.AddRange(LEVEL_ITEMS);
            // Index 0 is しない and 1 is する, matching the two-entry table that SetValues passes to
            // LevelIndex for this combo.
            this.cmbNoticeNoEntry.Items.AddRange(new object[] { "しない", "する" });

            // The ranges are what the BCD records hold: one byte 0-99, two bytes 0-9999; the
            // angle keeps its sign in a flag byte.
            this.numberItems = new List<(TextBox, Label, int, int)>
            {
                (this.txtBuzzAction, this.lblBuzzAction, 0, 99),
                (this.txtBuzzOperation, this.lblBuzzOperation, 0, 99),
                (this.txtBuzzNoCard, this.lblBuzzNoCard, 0, 99),
                (this.txtGuidanceVolume, this.lblGuidanceVolume, 0, 99),
                (this.txtGTrgLevel, this.lblGTrgLevel, 0, 9999),
                (this.txtGTrgCross, this.lblGTrgCross, 0, 9999),
                (this.txtModAngle, this.lblModAngle, -99, 99),
                (this.txtPowerOff, this.lblPowerOff, 0, 9999),
                (this.txtNoticeWobbleSpeed, this.lblNoticeWobbleSpeed, 0, 9999),
                (this.txtGuidanceLevel, this.lblGuidanceLevel, 0, 9999),
                (this.txtSurveillanceLevel, this.lblSurveillanceLevel, 0, 9999),
                (this.txtQualityMode, this.lblQualityMode, 0, 99),
            };
        }
        #endregion

        #region イベント
        /// <summary>
        /// 画面表示時の処理
        /// </summary>
        private void SettingDialog_Load(object sender, EventArgs e)
        {
            // SettingInfo is read with no null check, so showing the dialog without assigning it
            // throws inside SetValues.
            SetValues(this.SettingInfo);
        }

        /// <summary>
        /// 撮影開始角度の自動を切り替えた時の処理
        /// </summary>
        private void chkModAngleAuto_CheckedChanged(object sender, EventArgs e)
        {
            // A disabled box is skipped by CheckValues, so leftover text in it is not validated
            // while auto is checked; StoreValues then writes auto with angle 0 and ignores the
            // box.
            this.txtModAngle.Enabled = !this.chkModAngleAuto.Checked;
        }

        /// <summary>
        /// OKボタンクリック時の処理
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string message = CheckValues();
            if (message != null)
            {
                // btnOK has no DialogResult of its own, so returning here without setting one
                // keeps the dialog open for the user to correct the field named in the message.
                MessageBox.Show(message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // The caller reads the result from the same SettingInfo instance it assigned, since
            // the values are written into it directly.
            StoreValues(this.SettingInfo);
            // Assigning DialogResult on a modally shown form closes it, and the caller sees OK.
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 設定情報の値を画面に表示する(ファイルにない値は空欄)
        /// </summary>
        /// <param name="info">設定情報</param>
        private void SetValues(SettingInfo info)
        {
            // If a getter's value is a null nullable, ToString yields an empty string; the blank
            // box is then skipped by both CheckValues and StoreValues, so a missing value stays
            // missing.
            this.txtBuzzAction.Text = info.GetBuzzAction().ToString();
            this.txtBuzzOperation.Text = info.GetBuzzOperation().ToString();
            this.txtBuzzNoCard.Text = info.GetBuzzNoCard().ToString();
            this.txtGuidanceVolume.Text = info.GetGuidanceVolume().ToString();
            this.txtGTrgLevel.Text = info.GetGTrgLevel().ToString();
            this.txtGTrgCross.Text = info.GetGTrgCross().ToString();

            bool? isAuto;
            int? angle;
            info.GetModAngle(out isAuto, out angle);
            // A null isAuto leaves the box unchecked with an empty, enabled text box. Setting
            // Checked to true raises CheckedChanged, which disables txtModAngle.
            this.chkModAngleAuto.Checked = (isAuto == true);
            // The angle is shown only when auto is explicitly off; for example isAuto false with
            // angle -5 shows "-5".
            this.txtModAngle.Text = (isAuto == false) ? angle.ToString() : string.Empty;

            this.txtPowerOff.Text = info.GetPowerOff().ToString();

            // The getters give the raw bytes of each level; the tables list them as low,
            // standard, high, none, so the index is the level the setters take.
            this.cmbNoticeWobble.SelectedIndex = LevelIndex(info.GetNoticeWobble(), 2, 3, 5, 0);
            this.txtNoticeWobbleSpeed.Text = info.GetNoticeWobbleSpeed().ToString();
            this.txtGuidanceLevel.Text = info.GetGuidanceLevel().ToString();
            // This table descends: a raw value of 5 is found at index 1 and selects 標準.
            this.cmbNoticeProtrude.SelectedIndex = LevelIndex(info.GetNoticeProtrude(), 7, 5, 3, 0);
            // A raw value missing from the table, such as 17, gives index -1 and no selection, so
            // StoreValues leaves the stored value untouched.
            this.cmbNoticeDistance.SelectedIndex = LevelIndex(info.GetNoticeDistance(), 15, 20, 25, 0);
            this.cmbNoticeDeparture.SelectedIndex = LevelIndex(info.GetNoticeDeparture(), 1, 2, 3, 0);
            // Only raw 0 and 1 map to a choice; any other byte leaves the combo unselected.
            this.cmbNoticeNoEntry.SelectedIndex = LevelIndex(info.GetNoticeNoEntry(), 0, 1);

            this.txtSurveillanceLevel.Text = info.GetSurveillanceLevel().ToString();
            this.txtQualityMode.Text = info.GetQualityMode().ToString();
        }

        /// <summary>
        /// 数値項目の範囲を確認する
        /// </summary>
        /// <returns>範囲外の項目のメッセージ(全て範囲内ならnull)</returns>
        private string CheckValues()
        {
            // Items are checked in list order and the first failure returns at once, so only one
            // field is reported per OK press.
            foreach (var item in this.numberItems)
            {
                int value;
                // A field fails when its text does not parse as an int or does not pass
                // SettingInfo.checkRange with the item's Min and Max. For example, "1.5" in
                // txtBuzzAction fails to parse and gives "動作音は0～99の数値で入力してください。".
                if (item.TextBox.Enabled && (item.TextBox.Text.Length > 0)
                    && !(int.TryParse(item.TextBox.Text, out value) && SettingInfo.checkRange(value, item.Min, item.Max, true)))
                {
                    // The label's own text is used, so the message names the field as the user
                    // sees it.
                    return string.Format("{0}は{1}～{2}の数値で入力してください。", item.Label.Text, item.Min, item.Max);
                }
            }

            // btnOK_Click treats null as success.
            return null;
        }

        /// <summary>
        /// 画面の値を設定情報に戻す(空欄の値は書き込まない)
        /// </summary>
        /// <param name="info">設定情報</param>
        private void StoreValues(SettingInfo info)
        {
            // Each value is written only when its text parses. CheckValues has already rejected
            // unparsable non-blank text in enabled boxes, so in practice only blank boxes are
            // skipped and keep their stored value.
            int value;
            if (int.TryParse(this.txtBuzzAction.Text, out value)) info.SetBuzzAction(value);
            if (int.TryParse(this.txtBuzzOperation.Text, out value)) info.SetBuzzOperation(value);
            if (int.TryParse(this.txtBuzzNoCard.Text, out value)) info.SetBuzzNoCard(value);
            if (int.TryParse(this.txtGuidanceVolume.Text, out value)) info.SetGuidanceVolume(value);
            if (int.TryParse(this.txtGTrgLevel.Text, out value)) info.SetGTrgLevel(value);
            if (int.TryParse(this.txtGTrgCross.Text, out value)) info.SetGTrgCross(value);

            // Auto always stores angle 0; unchecked with a blank box writes nothing, so neither
            // the auto flag nor the angle changes.
            if (this.chkModAngleAuto.Checked)
            {
                info.SetModAngle(true, 0);
            }
            else if (int.TryParse(this.txtModAngle.Text, out value))
            {
                info.SetModAngle(false, value);
            }

            if (int.TryParse(this.txtPowerOff.Text, out value)) info.SetPowerOff(value);

            // SelectedIndex -1 means the loaded value matched no table entry; skipping it keeps
            // that raw value rather than forcing a level.
            if (this.cmbNoticeWobble.SelectedIndex >= 0) info.SetNoticeWobble(this.cmbNoticeWobble.SelectedIndex);
            if (int.TryParse(this.txtNoticeWobbleSpeed.Text, out value)) info.SetNoticeWobbleSpeed(value);
            if (int.TryParse(this.txtGuidanceLevel.Text, out value)) info.SetGuidanceLevel(value);
            if (this.cmbNoticeProtrude.SelectedIndex >= 0) info.SetNoticeProtrude(this.cmbNoticeProtrude.SelectedIndex);
            if (this.cmbNoticeDistance.SelectedIndex >= 0) info.SetNoticeDistance(this.cmbNoticeDistance.SelectedIndex);
            // The raw byte is passed so its tens digits survive the change of level.
            if (this.cmbNoticeDeparture.SelectedIndex >= 0) info.SetNoticeDeparture(this.cmbNoticeDeparture.SelectedIndex, info.GetNoticeDepartureRaw());
            if (this.cmbNoticeNoEntry.SelectedIndex >= 0) info.SetNoticeNoEntry(this.cmbNoticeNoEntry.SelectedIndex);

            if (int.TryParse(this.txtSurveillanceLevel.Text, out value)) info.SetSurveillanceLevel(true, value);
            if (int.TryParse(this.txtQualityMode.Text, out value)) info.SetQualityMode(value);
        }

        /// <summary>
        /// 値の表(低/標準/高/なし の順)から選択肢の位置を求める(表にない値は-1)
        /// </summary>
        private static int LevelIndex(int? value, params int[] table)
        {
            // For example, value 5 with the table (2, 3, 5, 0) returns 2 (高); a null value returns
            // -1 without a search, and a value such as 4 is not found and also gives -1.
            return (value == null) ? -1 : Array.IndexOf(table, value.Value);
        }
        #endregion
    }
}
