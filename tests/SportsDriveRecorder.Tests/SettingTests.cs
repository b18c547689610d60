/*
 * Checks SettingInfo's 8-byte setting records and SettingDialog's validation, using records built
 * by hand with the same layout and checksum. The main test traces the full editing path: read the
 * device file, show the values in the dialog, edit, store and save the write file, then reload and
 * check which file wins. Other tests drive the folder prompt with a timer and cover range checks,
 * BCD truncation, the mod angle's sign and auto flag, the notice level tables, and equality based
 * on the written bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SportsDriveRecorder.Const;
using SportsDriveRecorder.Dialogs;
using SportsDriveRecorder.Types;
using Xunit;

namespace SportsDriveRecorder.Tests
{
    public class SettingTests
    {
        /// <summary>8バイトの設定レコード(グループ/コード、値、0xFF、XORチェックサム)</summary>
        private static byte[] Rec(byte group, byte code, params byte[] payload)
        {
            // Unused payload bytes stay 0xFF; a payload longer than 5 bytes does not fit and
            // CopyTo throws.
            byte[] r = { group, code, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 };
            payload.CopyTo(r, 2);
            // Byte 7 starts at 0 and becomes the XOR of bytes 0 to 6; for Rec(0x03, 0x01, 0x05)
            // the four 0xFF pad bytes cancel out, giving 0x03 ^ 0x01 ^ 0x05 = 0x07.
            for (int i = 0; i < 7; i++) r[7] ^= r[i];
            return r;
        }

        /// <summary>SETINF.DAT: 24バイトのヘッダ(8バイト目が件数)とレコード</summary>
        private static void WriteSetInf(string path, params byte[][] records)
        {
            // 24 zero bytes of header; the record count goes at index 8 as a byte, so at most 255
            // records fit.
            var buf = new List<byte>(new byte[24]);
            buf[8] = (byte)records.Length;
            foreach (byte[] r in records) buf.AddRange(r);
            File.WriteAllBytes(path, buf.ToArray());
        }

        private static bool HasRecord(byte[] data, byte[] rec)
        {
            // Compares only blocks aligned on 8-byte boundaries; a trailing partial block is
            // ignored.
            for (int i = 0; i + 8 <= data.Length; i += 8)
            {
                if (data.Skip(i).Take(8).SequenceEqual(rec)) return true;
            }
            return false;
        }

        [Fact]
        public void EditSettingReadsSetinfAndWritesGroupDat()
        {
            string dir = CardBuilder.NewDir();
            string setinf = Path.Combine(dir, CommonConst.FILE_NAME_SETTING_READ);
            string group = Path.Combine(dir, CommonConst.FILE_NAME_SETTING_WRITE);
            byte[] badSum = Rec(0x03, 0x06, 0x01);
            // Flipping one bit of the checksum makes the record rejected, so BuzzOperation must
            // show empty.
            badSum[7] ^= 0x01;
            WriteSetInf(setinf,
                Rec(0x00, 0x01, 0x01, 0x02),                    // FileInfo
                Rec(0x03, 0x01, 0x05),                          // BuzzAction 5
                badSum,                                         // BuzzOperation (チェックサム誤り)
                Rec(0x55, 0x55, 0x01),                          // 未知の種類
                Rec(0x08, 0x01, 0x01, 0x25),                    // GTrgLevel 125
                Rec(0x08, 0x12, 0x01, 0x15),                    // ModAngle -15
                Rec(0x07, 0x38, 0x03), Rec(0x07, 0x44, 0x03),   // NoticeWobble 標準
                Rec(0x07, 0x39, 22),                            // NoticeDeparture 20 + 標準
                Rec(0x01, 0x59, 0x3F, 0xC0, 0x00, 0x00));       // CamHeight 1.5 (ビッグエンディアン)

            using (var form = new frmMain())
            using (var dialog = new SettingDialog())
            {
                // Only the device file exists here, so loading takes the device-file branch.
                var info = (SettingInfo)Priv.Call(form, "LoadSettingInfo", dir);
                Priv.Call(dialog, "SetValues", info);
                Assert.Equal("5", Priv.Get<TextBox>(dialog, "txtBuzzAction").Text);
                Assert.Equal("", Priv.Get<TextBox>(dialog, "txtBuzzOperation").Text);
                // The payload bytes 0x01 0x25 read as BCD digits 1, 2, 5, giving 125.
                Assert.Equal("125", Priv.Get<TextBox>(dialog, "txtGTrgLevel").Text);
                Assert.Equal("-15", Priv.Get<TextBox>(dialog, "txtModAngle").Text);
                Assert.False(Priv.Get<CheckBox>(dialog, "chkModAngleAuto").Checked);
                // Raw value 0x03 in both wobble records maps to combo index 1, as in the level
                // table test.
                Assert.Equal(1, Priv.Get<ComboBox>(dialog, "cmbNoticeWobble").SelectedIndex);
                // NoticeDeparture uses the units digit of the raw value: 22 % 10 = 2, which is
                // level 1.
                Assert.Equal(1, Priv.Get<ComboBox>(dialog, "cmbNoticeDeparture").SelectedIndex);
                // No record for these values, so the combo has no selection and the text box stays
                // empty.
                Assert.Equal(-1, Priv.Get<ComboBox>(dialog, "cmbNoticeDistance").SelectedIndex);
                Assert.Equal("", Priv.Get<TextBox>(dialog, "txtPowerOff").Text);

                Priv.Get<TextBox>(dialog, "txtBuzzAction").Text = "7";
                // The stored departure keeps the raw tens part (20) and takes the new level's
                // digit, giving the 23 checked below.
                Priv.Get<ComboBox>(dialog, "cmbNoticeDeparture").SelectedIndex = 2;
                // CheckValues returns null when every field passes, otherwise an error message.
                Assert.Null(Priv.Call(dialog, "CheckValues"));
                Priv.Call(dialog, "StoreValues", info);
                Priv.Call(form, "SaveSettingInfo", dir, info);

                byte[] data = File.ReadAllBytes(group);
                // The write file always has a fixed size, whatever number of records it holds.
                Assert.Equal(CommonConst.FILE_SIZE_SETTING_GROUP_WRITE, data.Length);
                Assert.True(HasRecord(data, Rec(0x03, 0x01, 0x07)));
                Assert.True(HasRecord(data, Rec(0x07, 0x39, 23)));
                // Values not edited in the dialog are written back byte for byte.
                Assert.True(HasRecord(data, Rec(0x08, 0x12, 0x01, 0x15)));
                Assert.Equal(1.5f, info.GetCamHeight());
                // CamHeight is a big-endian IEEE 754 single; 0x3FC00000 is 1.5.
                Assert.True(HasRecord(data, Rec(0x01, 0x59, 0x3F, 0xC0, 0x00, 0x00)));
                // Records of an unknown kind are dropped on save.
                Assert.False(HasRecord(data, Rec(0x55, 0x55, 0x01)));
                // FileInfo, CarType(固定値), 8件の値, その後は 0xFF
                int count = 0;
                while (!data.Skip(count * 8).Take(8).All(b => b == 0xFF)) count++;
                Assert.Equal(10, count);
                Assert.True(data.Skip(count * 8).All(b => b == 0xFF));
                // Starts after FileInfo and CarType and checks that every value record carries a
                // correct XOR checksum.
                for (int i = 2; i < count; i++)
                {
                    byte[] r = data.Skip(i * 8).Take(8).ToArray();
                    Assert.Equal(Rec(r[0], r[1], r.Skip(2).Take(5).ToArray()), r);
                }

                // 二度目の編集は保存した GROUP.DAT の値、なければ SETINF.DAT、どちらもなければ新規
                var back = (SettingInfo)Priv.Call(form, "LoadSettingInfo", dir);
                // Equality and hash compare the bytes that would be written, so the reloaded copy
                // matches the saved instance.
                Assert.Equal(info, back);
                Assert.Equal(info.GetHashCode(), back.GetHashCode());
                Assert.Equal(7, back.GetBuzzAction());
                // A value rejected on load is never written, so it stays null after the round
                // trip.
                Assert.Null(back.GetBuzzOperation());
                Assert.Null(back.GetPowerOff());
                File.Delete(group);
                // With the write file gone, loading falls back to the device file's original 5,
                // not the edited 7.
                Assert.Equal(5, ((SettingInfo)Priv.Call(form, "LoadSettingInfo", dir)).GetBuzzAction());
                File.Delete(setinf);
                // With neither file present, the result equals a new SettingInfo.
                Assert.Equal(new SettingInfo(), Priv.Call(form, "LoadSettingInfo", dir));
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TheFolderIsAskedEachTime()
        {
            string first = CardBuilder.NewDir(), second = CardBuilder.NewDir();
            using (var form = new frmMain())
            {
                form.Show();
                var dialog = Priv.Get<FolderBrowserDialog>(form, "folderBrowserDialog");
                Properties.Settings.Default.pathDirSetting = first;
                // フォルダ選択画面は毎回出る: 前回のフォルダを初期選択し、second を選んで OK、次はキャンセル
                foreach (string choice in new[] { second, null })
                {
                    string before = Properties.Settings.Default.pathDirSetting, preselected = null;
                    // A WinForms Timer ticks on the UI thread, and the modal folder chooser runs
                    // its own message loop, so the tick can act on the chooser while
                    // GetSettingDirectory is still waiting.
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        // Stopped first so the tick acts only once per prompt.
                        timer.Stop();
                        preselected = dialog.SelectedPath;
                        // The most recently opened form is taken to be the folder chooser.
                        Form shown = Application.OpenForms[Application.OpenForms.Count - 1];
                        // On cancel a different path is set, showing that a cancelled choice is
                        // not remembered.
                        dialog.SelectedPath = choice ?? first;
                        (choice == null ? shown.CancelButton : shown.AcceptButton).PerformClick();
                    };
                    timer.Start();
                    // Returns the chosen folder on OK and null on cancel.
                    Assert.Equal(choice, Priv.Call(form, "GetSettingDirectory"));
                    // The chooser opened preselected on the previously remembered folder.
                    Assert.Equal(before, preselected);
                    // Both times the remembered folder ends up as second: set on OK and left
                    // unchanged on cancel.
                    Assert.Equal(second, Properties.Settings.Default.pathDirSetting);
                }
                form.Close();
            }
        }

        [Theory]
        [InlineData("txtGTrgLevel", "10000", "衝撃検出レベル")]
        [InlineData("txtModAngle", "-100", "撮影開始角度")]
        [InlineData("txtBuzzAction", "abc", "動作音")]
        [InlineData("txtModAngle", "-99", null)]
        [InlineData("txtQualityMode", "", null)]
        public void DialogRefusesNumbersOutOfRange(string field, string text, string named)
        {
            using (var dialog = new SettingDialog())
            {
                Priv.Get<TextBox>(dialog, field).Text = text;
                var message = (string)Priv.Call(dialog, "CheckValues");
                if (named == null) Assert.Null(message);
                else Assert.StartsWith(named + "は", message);
            }
        }

        [Fact]
        public void BcdTruncatesAndModAngleKeepsSignAndAuto()
        {
            var info = new SettingInfo();
            // Two-digit BCD values keep only the low digits: 123 becomes 23.
            info.SetBuzzAction(123);
            // Four-digit BCD: 12345 becomes 2345.
            info.SetGTrgLevel(12345);
            info.SetGTrgCross(125);
            Assert.Equal(23, info.GetBuzzAction());
            Assert.Equal(2345, info.GetGTrgLevel());
            Assert.Equal(125, info.GetGTrgCross());
            // 125 is written as BCD bytes 0x01 0x25 under code 0x11.
            Assert.True(HasRecord((byte[])Priv.Call(info, "GetOutputData"), Rec(0x08, 0x11, 0x01, 0x25)));

            bool? isAuto;
            int? value;
            // Negative and positive angles both round-trip with auto off.
            foreach (int angle in new[] { -15, 15 })
            {
                info.SetModAngle(false, angle);
                info.GetModAngle(out isAuto, out value);
                Assert.Equal(false, isAuto);
                Assert.Equal(angle, value);
            }
            // With auto on, the given angle is dropped and read back as 0.
            info.SetModAngle(true, 40);
            info.GetModAngle(out isAuto, out value);
            Assert.Equal(true, isAuto);
            Assert.Equal(0, value);
            // SetByteData returns true for a record it accepts; this payload leaves both auto and
            // value unset.
            Assert.True((bool)Priv.Call(info, "SetByteData", Rec(0x08, 0x12, 0x02, 0x10)));
            info.GetModAngle(out isAuto, out value);
            Assert.Null(isAuto);
            Assert.Null(value);
        }

        [Theory]
        [InlineData(0, 2, 15, 41)]
        [InlineData(1, 3, 20, 42)]
        [InlineData(2, 5, 25, 43)]
        [InlineData(3, 0, null, 40)]
        public void LevelTablesAndTheDialogsChoice(int level, int wobble, int? distance, int departureRaw)
        {
            var info = new SettingInfo();
            info.SetNoticeWobble(level);
            info.SetNoticeProtrude(level);
            info.SetNoticeDistance(level);
            // The departure raw value keeps the tens part of 47 (40) and gets a units digit per
            // level: 1, 2, 3, then 0 for level 3.
            info.SetNoticeDeparture(level, 47);
            Assert.Equal(wobble, info.GetNoticeWobble());
            Assert.Equal(distance, info.GetNoticeDistance());
            Assert.Equal(departureRaw, info.GetNoticeDepartureRaw());
            Assert.Equal(departureRaw % 10, info.GetNoticeDeparture());

            using (var dialog = new SettingDialog())
            {
                Priv.Call(dialog, "SetValues", info);
                Assert.Equal(level, Priv.Get<ComboBox>(dialog, "cmbNoticeWobble").SelectedIndex);
                Assert.Equal(level, Priv.Get<ComboBox>(dialog, "cmbNoticeProtrude").SelectedIndex);
                // A null distance leaves that combo with no selection.
                Assert.Equal(distance == null ? -1 : level, Priv.Get<ComboBox>(dialog, "cmbNoticeDistance").SelectedIndex);
                Assert.Equal(level, Priv.Get<ComboBox>(dialog, "cmbNoticeDeparture").SelectedIndex);
            }
            // Setting the distance speed to 0 makes the distance read back as 0.
            info.SetNoticeDistanceSpeed(0);
            Assert.Equal(0, info.GetNoticeDistance());
        }

        [Fact]
        public void EqualsAndHashFollowTheWrittenBytes()
        {
            var a = new SettingInfo();
            var b = new SettingInfo();
            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // Setting any value changes the written bytes, so the two instances are no longer
            // equal.
            b.SetBuzzAction(0);
            Assert.False(a.Equals(b));
            Assert.NotEqual(a.GetHashCode(), b.GetHashCode());
            // Null and objects of other types are never equal to a SettingInfo.
            Assert.False(a.Equals(null));
            Assert.False(a.Equals("GROUP.DAT"));
        }

        [Theory]
        [InlineData(5, true, true)]
        [InlineData(5, false, false)]
        [InlineData(10, true, true)]
        [InlineData(10, false, false)]
        [InlineData(7, false, true)]
        [InlineData(4, true, false)]
        [InlineData(11, true, false)]
        public void CheckRangeInclusiveAndExclusive(int target, bool inclusive, bool expected)
        {
            // Inclusive accepts both bounds; exclusive rejects 5 and 10 but still accepts 7 inside
            // the range.
            Assert.Equal(expected, SettingInfo.checkRange(target, 5, 10, inclusive));
        }
    }
}
