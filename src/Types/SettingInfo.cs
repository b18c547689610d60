/*
 * Holds recorder settings as raw byte fields and converts them to and from a binary file made of
 * 8-byte items: a two-byte group/code, the value bytes, 0xFF padding and an XOR checksum in the
 * last byte. Load and Load_SETINF first clear every field through InitSetting, then cut the file
 * into items and pass each one to SetByteData, which checks the checksum and copies the value
 * bytes into the field whose group/code matches. The public Get/Set pairs turn those raw bytes
 * into numbers, mostly by reading each byte as two decimal digits (BCD) and writing them back
 * through NumToBcd. Some level setters instead write fixed byte patterns into several fields at
 * once. GetOutputData walks the DataType enum in declaration order and turns each non-null field
 * into an item through GetDataToBcd and CreateItemBytes. Its bytes feed Save, Equals and
 * GetHashCode.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SportsDriveRecorder.Types
{
    /// <summary>
    /// "SET.INF"で管理しているファイルの情報を管理するクラス
    /// </summary>
    public class SettingInfo
    {
        #region 定義
        /// <summary>
        /// Every item in the file and in the output is exactly this long. Byte 0 is the group, byte
        /// 1 the code, bytes 2 to 6 hold the value followed by padding, and byte 7 holds the XOR of
        /// bytes 0 to 6.
        /// </summary>
        private const int ITEM_BYTE_COUNT = 8;                                                  // 1パラメータ辺りのデータサイズ
        /// <summary>
        /// Fills unused value bytes inside an item and the tail that Save writes after the last
        /// item. A padding item of eight 0xFF bytes passes the checksum, because the XOR of seven
        /// 0xFF bytes is 0xFF, but group/code FF FF matches no branch in SetByteData, so it is
        /// skipped on reload.
        /// </summary>
        private const byte NODATA = 0xFF;                                                       // 未使用領域を埋める値
        private const byte NUL = 0x00;                                                          // ヌル

        /// <summary>
        /// Two value bytes written under GRP_CD_FILE_INFO; when null, no file-info item is produced
        /// and FileInfoData returns null.
        /// </summary>
        private byte[] fileInfo;

        /// <summary>
        /// Each GRP_CD_ array is the two bytes at the start of an item. SetByteData compares them
        /// with SequenceEqual to choose the target field, and GetDataToBcd writes the same pair
        /// back, so a code must stay identical in both places and unique across the class.
        /// </summary>
        private readonly byte[] GRP_CD_FILE_INFO = new byte[] { 0x00, 0x01 };

        /// <summary>
        /// GetOutputData emits items in the declaration order of these members, so reordering them
        /// changes the saved file layout and the bytes that Equals and GetHashCode see.
        /// </summary>
        private enum DataType
        {
            FileInfo,
            CarType,

            CamHeight,
            CamPosition,
            CamYaw,
            CamPitch,
            CamRoll,
            CamCalibration,

            BuzzAction,
            GuidanceVolume,
            BuzzOperation,
            BuzzNoCard,

            NoticeSwerve,           //蛇行
            NoticeAceg,             //急加減速
            NoticeDeeg,             //急旋回

            NoticeWobbleTime,
            NoticeWobbleCount,
            NoticeWobbleSpeed,
            NoticeWobbleAccessSpeed,

            NoticeProtrudeLDWDistance,
            NoticeProtrudeLDWSpeed,
            NoticeProtrudeTime,
            NoticeProtrudeLDWAccessSpeed,

            NoticeDeparture,

            NoticeNoEntry,
            NoticeNoEntrySpeed,

            NoticeDistanceSetTime,
            NoticeDistanceSpeed,
            NoticeDistanceDecTime,

            GTrgLevel,
            GTrgTime,
            PTrgLevel,
            PTrgTime,
            GtrgCross,
            ModAngle,
            SurveillanceLevel,
            QualityMode,
            PowerOff,
        }

        //レベルの定義
        private enum NoticeValue : int
        {
            /// <summary>
            /// The level setters switch on these numbers; any value other than Low, High or None,
            /// including Standard, falls into their default branch.
            /// </summary>
            Low = 0,
            Standard,
            High,
            None
        }

        //警報を発する側する速度の定義
        private enum Speed : int
        {
            HSP_0 = 0,
            HSP_30 = 30,
            HSP_50 = 50
        }

        //"はい"と"いいえ"の定義
        private enum YesNoValue : int
        {
            /// <summary>
            /// SetNoticeNoEntry treats only 1 (Yes) as on; every other number writes 0x00.
            /// </summary>
            No = 0,
            Yes,
        }

        //各パラメータのグループ/コード(2バイト)
        //P-2-1
        private readonly byte[] GRP_CD_BUZZ_ACTION = new byte[] { 0x03, 0x01 };
        private readonly byte[] GRP_CD_GUIDANCE_VOLUME = new byte[] { 0x03, 0x03 };
        private readonly byte[] GRP_CD_BUZZ_OPERATION = new byte[] { 0x03, 0x06 };
        private readonly byte[] GRP_CD_BUZZ_NOCARD = new byte[] { 0x03, 0x07 };

        private readonly byte[] GRP_CD_SWERVE = new byte[] { 0x07, 0x09 };
        private readonly byte[] GRP_CD_ACEG = new byte[] { 0x07, 0x18 };
        private readonly byte[] GRP_CD_DEEG = new byte[] { 0x07, 0x19 };

        private readonly byte[] GRP_CD_GTRG_LEVEL = new byte[] { 0x08, 0x01 };
        private readonly byte[] GRP_CD_GTRG_TIME = new byte[] { 0x08, 0x02 };
        private readonly byte[] GRP_CD_PTRG_LEVEL = new byte[] { 0x08, 0x03 };
        private readonly byte[] GRP_CD_PTRG_TIME = new byte[] { 0x08, 0x04 };
        private readonly byte[] GRP_CD_GTRG_CROSS = new byte[] { 0x08, 0x11 };

        private readonly byte[] GRP_CD_MOD_ANGL = new byte[] { 0x08, 0x12 };

        //P-2-2
        private readonly byte[] GRP_CD_NOTICE_WOBBLE_TIME = new byte[] { 0x07, 0x37 };
        private readonly byte[] GRP_CD_NOTICE_WOBBLE_COUNT = new byte[] { 0x07, 0x38 };
        private readonly byte[] GRP_CD_NOTICE_WOBBLE_SPEED = new byte[] { 0x07, 0x43 };
        private readonly byte[] GRP_CD_NOTICE_WOBBLE_ACCESS_SPEED = new byte[] { 0x07, 0x44 };

        private readonly byte[] GRP_CD_NOTICE_PROTRUDE_LDW_DISTANCE = new byte[] { 0x07, 0x26 };
        private readonly byte[] GRP_CD_NOTICE_PROTRUDE_LDW_SPEED = new byte[] { 0x07, 0x27 };
        private readonly byte[] GRP_CD_NOTICE_PROTRUDE_LDW_ACCESS_SPEED = new byte[] { 0x07, 0x28 };
        private readonly byte[] GRP_CD_NOTICE_PROTRUDE_TIME = new byte[] { 0x07, 0x45 };

        private readonly byte[] GRP_CD_NOTICE_DISTANCE_SET_TIME = new byte[] { 0x07, 0x34 };
        private readonly byte[] GRP_CD_NOTICE_DISTANCE_SPEED = new byte[] { 0x07, 0x35 };
        private readonly byte[] GRP_CD_NOTICE_DISTANCE_DEC_TIME = new byte[] { 0x07, 0x36 };

        private readonly byte[] GRP_CD_NOTICE_DEPARTURE = new byte[] { 0x07, 0x39 };

        private readonly byte[] GRP_CD_NOTICE_NOENTRY = new byte[] { 0x07, 0x46 };
        private readonly byte[] GRP_CD_NOTICE_NOENTRY_SPEED = new byte[] { 0x07, 0x47 };

        //P-2-3
        private readonly byte[] GRP_CD_SURVEILLANCE_LEVEL = new byte[] { 0x08, 0x16 };

        //P-2-4
        private readonly byte[] GRP_CD_QUALITY_MODE = new byte[] { 0x10, 0x03 };

        //T-13-3
        private readonly byte[] GRP_CD_POWEROFF = new byte[] { 0x17, 0x01 };

        /// <summary>
        /// The camera items carry a 4-byte float (height, position, yaw, pitch, roll) or a single
        /// byte (calibration) after the group/code.
        /// </summary>
        private readonly byte[] GRP_CD_CAM_HEIGHT= new byte[] { 0x01, 0x59 };
        private readonly byte[] GRP_CD_CAM_POSITION = new byte[] { 0x01, 0x60 };
        private readonly byte[] GRP_CD_CAM_YAW = new byte[] { 0x01, 0x61 };
        private readonly byte[] GRP_CD_CAM_PITCH = new byte[] { 0x01, 0x62 };
        private readonly byte[] GRP_CD_CAM_ROLL = new byte[] { 0x01, 0x63 };
        private readonly byte[] GRP_CD_CAM_CALIBRATION = new byte[] { 0x01, 0x69 };

        /// <summary>
        /// Each field holds the value bytes exactly as they sit in item bytes 2 onward, with no
        /// group, padding or checksum. Null means the setting is absent, and GetDataToBcd then
        /// produces no item for it.
        /// </summary>
        private byte[] buzzAction;
        private byte[] buzzOperation;
        private byte[] buzzNoCard;

        private byte[] guidanceVolume;

        private byte[] gTrgLevel;
        private byte[] gTrgTime;
        private byte[] pTrgLevel;
        private byte[] pTrgTime;

        private byte[] gTrgCross;

        private byte[] modAngle;

        private byte[] noticeSwerve;    //蛇行
        private byte[] noticeAceg;      //急加減速
        private byte[] noticeDeeg;      //急旋回

        private byte[] noticeWobbleTime;
        private byte[] noticeWobbleCount;
        private byte[] noticeWobbleSpeed;
        private byte[] noticeWobbleAccessSpeed;

        private byte[] noticeProtrudeLDWDistance;
        private byte[] noticeProtrudeLDWSpeed;
        private byte[] noticeProtrudeLDWAccessSpeed;
        private byte[] noticeProtrudeTime;

        private byte[] noticeDistanceSetTime;
        private byte[] noticeDistanceSpeed;
        private byte[] noticeDistanceDecTime;

        private byte[] noticeDeparture;

        private byte[] noticeNoEntry;
        private byte[] noticeNoEntrySpeed;
        
        private byte[] surveillanceLevel;

        private byte[] qualityMode;

        private byte[] powerOff;

        /// <summary>
        /// The four bytes are kept in the reverse of their file order, so BitConverter in the Get
        /// methods reads them directly and GetDataToBcd reverses them again when writing.
        /// </summary>
        private byte[] camHeight = null;
        private byte[] camPosition = null;
        private byte[] camYaw = null;
        private byte[] camPitch = null;
        private byte[] camRoll = null;
        private byte[] camCalibration = null;

        /// <summary>
        /// Each entry is appended after all the known items by GetOutputData and must be at least
        /// ITEM_BYTE_COUNT bytes long, because that many bytes are copied from it.
        /// </summary>
        private System.Collections.Generic.List<byte[]> unknownData = new System.Collections.Generic.List<byte[]>();  // 未知のデータ
        #endregion 定義

        #region プロパティ
        /// <summary>
        /// SDレコーダーに転送するためのファイル情報
        /// </summary>
        public byte[] FileInfoData
        {
            // Returns the complete 8-byte file-info item, including group/code, padding and
            // checksum, or null when fileInfo is null.
            get { return GetDataToBcd(DataType.FileInfo); }
        }

        /// <summary>
        /// ファイル情報
        /// </summary>
        public byte[] FileInfo
        {
            get
            {
                return fileInfo;
            }
            set
            {
                fileInfo = value;
            }
        }
        #endregion プロパティ

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingInfo()
        {
            // Starts with a file-info value taken from the application's version numbers, each
            // cast to a single byte. All other fields stay null until a setter or a Load call
            // fills them.
            fileInfo = new byte[2] { (byte)SportsDriveRecorder.Util.AppUtil.FileVersionMajorAll, (byte)SportsDriveRecorder.Util.AppUtil.FileVersionMinorAll };
        }

        /// <summary>
        /// コンストラクタ 
        /// </summary>
        /// <param name="fileInfo">ファイル情報</param>
        public SettingInfo(byte[] fileInfo)
        {
            // The object keeps the caller's reference, not a copy.
            this.fileInfo = fileInfo;
        }

        /// <summary>
        /// オブジェクトを比較する
        /// </summary>
        /// <param name="obj">対象のオブジェクト</param>
        /// <returns>等しい場合True</returns>
        public override bool Equals(object obj)
        {
            //nullと比較
            if (obj == null)
            {
                return false;
            }

            //異なる型と比較
            if ((obj is SettingInfo) == false)
            {
                return false;
            }

            // Two objects are equal when their serialized items match byte for byte, so the field
            // values and the unknown entries decide equality rather than object identity.
            byte[] my_data = this.GetOutputData();
            byte[] comp_data = ((SettingInfo)obj).GetOutputData();

            //出力データが等しいかどうか返す
            return my_data.SequenceEqual(comp_data);
        }

        /// <summary>
        /// Hashes the same serialized bytes that Equals compares, so equal objects always give the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Folds each byte in as hash*31+b; unchecked lets the product wrap on overflow
                // instead of throwing.
                int hash = 17;
                foreach (byte b in this.GetOutputData())
                {
                    hash = hash * 31 + b;
                }
                return hash;
            }
        }
        #endregion


        #region メソッド

        #region 音設定項目
        /// <summary>
        /// Reads the single byte as two decimal digits by formatting it in hex and parsing the text
        /// as a decimal number. For example, 0x12 gives "12" and then 12. A byte that is not valid
        /// BCD, such as 0xFF, gives "FF", and int.Parse throws FormatException.
        /// </summary>
        public int? GetBuzzAction()
        {
            int? value = null;
            if (this.buzzAction != null)
            {
                value = int.Parse(buzzAction[0].ToString("X2"));
            }

            return value;
        }

        public void SetBuzzAction(int value)
        {
            // Stores the value as one BCD byte, so only the last two decimal digits survive; 7
            // becomes 0x07, and 123 becomes 0x23.
            this.buzzAction = NumToBcd(value, 1);
        }

        public int? GetBuzzOperation()
        {
            int? value = null;
            if (this.buzzOperation != null)
            {
                value = int.Parse(buzzOperation[0].ToString("X2"));
            }

            return value;
        }

        public void SetBuzzOperation(int value)
        {
            this.buzzOperation = NumToBcd(value, 1);
        }

        public int? GetBuzzNoCard()
        {
            int? value = null;
            if (this.buzzNoCard != null)
            {
                value = int.Parse(buzzNoCard[0].ToString("X2"));
            }

            return value;
        }

        public void SetBuzzNoCard(int value)
        {
            this.buzzNoCard = NumToBcd(value, 1);
        }

        public int? GetGuidanceVolume()
        {
            int? value = null;
            if (this.guidanceVolume != null)
            {
                value = int.Parse(guidanceVolume[0].ToString("X2"));
            }

            return value;
        }

        public void SetGuidanceVolume(int value)
        {
            this.guidanceVolume = NumToBcd(value, 1);
        }
        #endregion

        #region 衝撃検出
        public int? GetGTrgLevel()
        {
            int? value = null;
            if (this.gTrgLevel != null)
            {
                // Two BCD bytes are joined as four digits before parsing. For example, {0x01,
                // 0x50} gives "0150" and then 150.
                value = int.Parse(BcdToString(gTrgLevel, 2));
            }

            return value;
        }

        public void SetGTrgLevel(int value)
        {
            this.gTrgLevel = NumToBcd(value, 2);
        }


        public void SetGTrgTime(int value)
        {
            // One BCD byte, so values from 0 to 99 round-trip; larger values keep only their last
            // two digits.
            this.gTrgTime = NumToBcd(value, 1);
        }

        public void SetPTrgLevel(int value)
        {
            this.pTrgLevel = NumToBcd(value, 1);
        }

        public void SetPTrgTime(int value)
        {
            this.pTrgTime = NumToBcd(value, 1);
        }

        public int? GetGTrgCross()
        {
            int? value = null;
            if (this.gTrgCross != null)
            {
                value = int.Parse(BcdToString(gTrgCross, 2));
            }

            return value;
        }
        

        public void SetGTrgCross(int value)
        {
            // Written as two BCD bytes, four digits, matching the two bytes that SetByteData reads
            // for this code.
            this.gTrgCross = NumToBcd(value, 2);
        }

        #endregion

        #region 撮影開始角度
        /// <summary>
        /// Byte 0 is a mode flag and byte 1 a BCD magnitude. 0x00 means a manual positive angle,
        /// 0x01 a manual negative angle and 0x80 automatic. Any other flag leaves both outputs
        /// null, as does a missing field.
        /// </summary>
        public void GetModAngle(out bool? isAuto, out int? value)
        {
            if (modAngle == null)
            {
                isAuto = null;
                value = null;
                return;
            }

            switch (this.modAngle[0])
            {
                case 0x00:
                case 0x01:
                    isAuto = false;
                    // Example: {0x01, 0x15} gives isAuto false and value -15, and {0x00, 0x15}
                    // gives +15.
                    value = (int.Parse(modAngle[1].ToString("X2"))) * (modAngle[0] == 0x01 ? -1 : 1);
                    break;

                case 0x80:
                    isAuto = true;
                    value = 0;
                    break;

                default:
                    isAuto = null;
                    value = null;
                    break;
            }            
        }

        /// <summary>
        /// The inverse of GetModAngle. Automatic always writes {0x80, 0x00} and ignores value;
        /// otherwise the sign goes into byte 0 and the magnitude into byte 1.
        /// </summary>
        public void SetModAngle(bool isAuto, int value)
        {
            if (isAuto)
            {
                modAngle = new byte[] { 0x80, 0x00 };
                return;
            }

            modAngle = new byte[2];
            // Zero counts as positive, so value 0 writes {0x00, 0x00}.
            modAngle[0] = (value >= 0) ? (byte)0x00 : (byte)0x01;
            // Only the last two decimal digits of the magnitude fit, so -120 would be stored as
            // {0x01, 0x20}.
            modAngle[1] = NumToBcd(Math.Abs(value), 1)[0];

            return;
        }
        #endregion

        #region 自動電源OFF
        public int? GetPowerOff()
        {
            int? value = null;
            if (this.powerOff != null)
            {
                // Two BCD bytes give four decimal digits; {0x00, 0x30} reads as 30.
                value = int.Parse(BcdToString(powerOff, 2));
            }

            return value;
        }

        public void SetPowerOff(int value)
        {
            // Stored as four BCD digits in two bytes; values of 10000 and above lose their leading
            // digits.
            this.powerOff = NumToBcd(value, 2);
        }
        #endregion

        #region 通知動作-蛇行検知
        /// <summary>
        /// Derives the wobble level from two separate fields: a count byte of 0x00, which
        /// SetNoticeWobble writes for None, short-circuits to 0. Otherwise the access-speed byte is
        /// returned as a plain number, not BCD-decoded.
        /// </summary>
        public int? GetNoticeWobble()
        {
            int? value = null;
            if ((noticeWobbleCount != null) && (noticeWobbleCount[0] == 0x00))
            {
                return 0;
            }

            if (noticeWobbleAccessSpeed != null)
            {
                // For the bytes SetNoticeWobble writes (0x02, 0x03 or 0x05), the plain byte value
                // and the BCD reading are the same number.
                value = noticeWobbleAccessSpeed[0];
            }
            
            return value;
        }

        /// <summary>
        /// Maps one level onto three fields together: the wobble count, the wobble access speed and
        /// the LDW distance used by the protrude notice. It also removes the wobble time item, so a
        /// later save writes no item for it.
        /// </summary>
        public void SetNoticeWobble(int value)
        {
            // Fresh arrays are allocated here so the writes below never change arrays that were
            // loaded or shared earlier.
            noticeProtrudeLDWDistance = new byte[1];
            this.noticeWobbleCount = new byte[1];
            this.noticeWobbleTime = null;

            switch (value)
            {
                case ((int)NoticeValue.Low):
                    // Low writes count 3, access speed 2 and distance 3.
                    this.noticeWobbleCount[0] = 0x03;
                    this.noticeWobbleAccessSpeed = NumToBcd(2, 1);
                    noticeProtrudeLDWDistance[0] = 0x03;
                    break;

                case ((int)NoticeValue.High):
                    // High writes count 3, access speed 5 and distance 5.
                    this.noticeWobbleCount[0] = 0x03;
                    this.noticeWobbleAccessSpeed = NumToBcd(5, 1);
                    noticeProtrudeLDWDistance[0] = 0x05;
                    break;

                case ((int)NoticeValue.None):
                    // None turns the feature off by writing count 0, so GetNoticeWobble returns 0.
                    // It nulls the other two fields so their items are left out of the output.
                    this.noticeWobbleCount[0] = 0x00;
                    this.noticeWobbleAccessSpeed = null;
                    noticeProtrudeLDWDistance = null;
                    break;

                default:
                    // Standard and any unrecognized value write count 3, access speed 3 and
                    // distance 4.
                    this.noticeWobbleCount[0] = 0x03;
                    this.noticeWobbleAccessSpeed = NumToBcd(3, 1);
                    noticeProtrudeLDWDistance[0] = 0x04;
                    break;
            }            
        }

        public int? GetNoticeWobbleSpeed()
        {
            int? value = null;
            if (this.noticeWobbleSpeed != null)
            {
                // Two BCD bytes; for example, {0x00, 0x40} reads as 40.
                value = int.Parse(BcdToString(noticeWobbleSpeed, 2));
            }

            return value;
        }

        public void SetNoticeWobbleSpeed(int value)
        {
            this.noticeWobbleSpeed = NumToBcd(value, 2);
        }
        #endregion

        #region 通知動作-蛇行・急加減速・急旋回 共通
        public int? GetGuidanceLevel()
        {
            // Only the swerve field is read, which works because SetGuidanceLevel writes the same
            // value into all three notice fields.
            int? value = null;
            if (this.noticeSwerve != null)
            {
                value = int.Parse(BcdToString(noticeSwerve, 2));
            }

            return value;
        }

        /// <summary>
        /// Encodes the level as two BCD bytes and points the rapid-acceleration and sharp-turn
        /// fields at the same array. This is harmless because the class replaces arrays rather than
        /// modifying them in place. A loaded file can still hold three different values, and only
        /// the swerve value is reported back.
        /// </summary>
        public void SetGuidanceLevel(int value)
        {
            this.noticeSwerve = NumToBcd(value, 2);
            this.noticeAceg = this.noticeSwerve;
            this.noticeDeeg = this.noticeSwerve;
        }
        #endregion

        #region 通知動作-前車追越リスク
        /// <summary>
        /// Returns the stored time byte as a plain number: 7, 5, 3 or 0 for the values
        /// SetNoticeProtrude writes. It does not return the NoticeValue level that was passed in.
        /// </summary>
        public int? GetNoticeProtrude()
        {
            int? value = null;
            if (this.noticeProtrudeTime != null)
            {
                value = noticeProtrudeTime[0];
            }

            return value;
        }

        /// <summary>
        /// Low writes 0x07, High 0x03 and None 0x00, while Standard and any other value write 0x05.
        /// Other protrude fields are left unchanged.
        /// </summary>
        public void SetNoticeProtrude(int value)
        {
            this.noticeProtrudeTime = new byte[1];

            switch (value)
            {
                case ((int)NoticeValue.Low):
                    noticeProtrudeTime[0] = 0x07;
                    break;

                case ((int)NoticeValue.High):
                    noticeProtrudeTime[0] = 0x03;
                    break;

                case ((int)NoticeValue.None):
                    noticeProtrudeTime[0] = 0x00;
                    break;

                default:
                    noticeProtrudeTime[0] = 0x05;
                    break;
            }
        }
        #endregion

        #region 通知動作-車間距離不足
        /// <summary>
        /// A distance-speed byte of 0x00 short-circuits to 0. Otherwise the set-time byte is
        /// returned as a plain number, for example 20 for the 0x14 that the default branch writes.
        /// </summary>
        public int? GetNoticeDistance()
        {
            int? value = null;
            if ((noticeDistanceSpeed != null) && (noticeDistanceSpeed[0] == 0x00))
            {
                return 0;
            }

            if (noticeDistanceSetTime != null)
            {
                value = noticeDistanceSetTime[0];
            }

            return value;
        }

        /// <summary>
        /// Low writes 0x0F (15), High 0x19 (25) and the default branch 0x14 (20). The
        /// decrement-time item is always removed, and the distance speed is not touched here.
        /// </summary>
        public void SetNoticeDistance(int value)
        {
            noticeDistanceSetTime = new byte[1];
            noticeDistanceDecTime = null;

            switch (value)
            {
                case ((int)NoticeValue.Low):
                    this.noticeDistanceSetTime[0] = 0x0F;
                    break;

                case ((int)NoticeValue.High):
                    this.noticeDistanceSetTime[0] = 0x19;
                    break;

                case ((int)NoticeValue.None):
                    // None drops the set-time item entirely, unlike the other notice setters,
                    // which write a 0x00 byte for None.
                    this.noticeDistanceSetTime = null;
                    break;

                default:
                    this.noticeDistanceSetTime[0] = 0x14;
                    break;
            }             
        }

        public void SetNoticeDistanceSpeed(int value)
        {
            noticeDistanceSpeed = new byte[1];

            // Stored as a plain byte, not BCD; Convert.ToByte throws OverflowException for values
            // outside 0 to 255.
            noticeDistanceSpeed[0] = Convert.ToByte(value);
        }
        #endregion

        #region 通知動作 走行位置
        public int? GetNoticeDeparture()
        {
            int? value = null;
            if (this.noticeDeparture != null)
            {
                // Only the last decimal digit of the byte carries the level; for example, 42 gives
                // 2.
                value = noticeDeparture[0] % 10;
            }

            return value;
        }

        /// <summary>
        /// Gives the whole byte, with 0 when absent. Callers can pass it to SetNoticeDeparture as
        /// original_value to keep the tens part.
        /// </summary>
        public int GetNoticeDepartureRaw()
        {
            if( this.noticeDeparture != null )
            {
                return this.noticeDeparture[0];
            }

            return 0;
        }

        public void SetNoticeDeparture(int value, int original_value)
        {
            int base_value = 0;


            // Integer division drops the ones digit and keeps the rest. For example,
            // original_value 42 gives base 40, so Low stores 41, Standard 42, High 43 and None 40.
            // Convert.ToByte throws when the sum exceeds 255.
            base_value = original_value / 10 * 10;         //共通部分

            this.noticeDeparture = new byte[1];
            switch (value)
            {
                case ((int)NoticeValue.Low):
                    this.noticeDeparture[0] = Convert.ToByte(base_value + 0x01);
                    break;

                case ((int)NoticeValue.High):
                    this.noticeDeparture[0] = Convert.ToByte(base_value + 0x03);
                    break;

                case ((int)NoticeValue.None):
                    this.noticeDeparture[0] = Convert.ToByte(base_value + 0x00);
                    break;

                default:
                    this.noticeDeparture[0] = Convert.ToByte(base_value + 0x02);
                    break;
            }
        }
        #endregion

        #region 通知動作-進入禁止
        public int? GetNoticeNoEntry()
        {
            int? value = null;
            if (this.noticeNoEntry != null)
            {
                // One BCD byte read as decimal; 0x01 reads as 1.
                value = int.Parse(noticeNoEntry[0].ToString("X2"));
            }

            return value;
        }

        public void SetNoticeNoEntry(int value)
        {
            // The entry-speed item is always dropped, whichever value is chosen.
            this.noticeNoEntry = new byte[1];
            this.noticeNoEntrySpeed = null;

            if (value.Equals((int)YesNoValue.Yes))
            {
                this.noticeNoEntry[0] = 0x01;
            }
            else
            {
                this.noticeNoEntry[0] = 0x00;
                this.noticeNoEntrySpeed = null;
            }
        }
        #endregion

        #region 走行傾向の監視
        public int? GetSurveillanceLevel()
        {
            int? value = null;
            if (this.surveillanceLevel != null)
            {
                value = int.Parse(BcdToString(surveillanceLevel, 2));
            }

            return value;
        }

        /// <summary>
        /// When isConf is false, the level is forced to 0 instead of being removed, so an item
        /// holding {0x00, 0x00} is still written.
        /// </summary>
        public void SetSurveillanceLevel(bool isConf, int value)
        {
            if (isConf)
            {
                this.surveillanceLevel = NumToBcd(value, 2);
            }
            else
            {
                this.surveillanceLevel = NumToBcd(0, 2);
            }
        }
        #endregion

        #region モード統合
        public int? GetQualityMode()
        {
            int? value = null;
            if (this.qualityMode != null)
            {
                value = int.Parse(qualityMode[0].ToString("X2"));
            }

            return value;
        }

        public void SetQualityMode(int value)
        {
            this.qualityMode = NumToBcd(value, 1);
        }
        #endregion

        #region カメラ補正データ設定

        /// <summary>
        /// Reads the float from the reversed bytes that SetByteData stored. When no camera item has
        /// been loaded the field is null, and BitConverter.ToSingle throws ArgumentNullException.
        /// The same holds for the other camera getters.
        /// </summary>
        public float GetCamHeight()
        {
            return BitConverter.ToSingle(camHeight, 0);
        }

        public float GetCamPosition()
        {
            return BitConverter.ToSingle(camPosition, 0);
        }

        public float GetCamYaw()
        {
            return BitConverter.ToSingle(camYaw, 0);
        }

        public float GetCamPitch()
        {
            return BitConverter.ToSingle(camPitch, 0);
        }

        public float GetCamRoll()
        {
            return BitConverter.ToSingle(camRoll, 0);
        }

        public int GetCamCalibration()
        {
            // Decoded as one BCD byte like the sound settings; a null field throws
            // NullReferenceException.
            return int.Parse(camCalibration[0].ToString("X2"));
        }

        #endregion
              

        #region SET.INFファイルの読み込み
        /// <summary>
        /// Reads a SET.INF layout: byte 8 holds the item count, and the items start at offset 24.
        /// Header bytes other than the count are ignored.
        /// </summary>
        public void Load_SETINF(String path)
        {
            // 前回の値を残さないよう全項目を消す
            this.InitSetting(this);

            byte[] fileBuf = null;

            // The whole file is read into memory at once; FileMode.Open throws when the path does
            // not exist.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                //ファイル全体のBYTE列取得
                fileBuf = new byte[stream.Length];
                stream.Read(fileBuf, 0, fileBuf.Length);
            }

            //読み込んだファイルを解析して値をセット
            if (fileBuf != null)
            {
                // A file shorter than 9 bytes makes this index throw IndexOutOfRangeException.
                byte confNum = fileBuf[8];

                // The count limits the loop. For example, a count of 3 reads items at offsets 24,
                // 32 and 40, so the items must end by byte 48. A count that reaches past the end
                // of the file makes Array.Copy throw ArgumentException.
                for (int curItemHead = 24; curItemHead < 24 + (confNum * ITEM_BYTE_COUNT); curItemHead += ITEM_BYTE_COUNT)
                {
                    //1パラメータ辺りのBYTE
                    byte[] oneParam = new byte[ITEM_BYTE_COUNT];
                    Array.Copy(fileBuf, curItemHead, oneParam, 0, ITEM_BYTE_COUNT);

                    // A later item with the same group/code overwrites the earlier one, and
                    // rejected items are skipped, because the result is not checked.
                    SetByteData(oneParam);
                }
            }
        }
        #endregion SET.INFファイルの読み込み


        #region SETファイルの読み込み
        /// <summary>
        /// 指定したファイルを読み込んで値をセットする
        /// </summary>
        /// <param name="path">ファイルパス</param>
        public void Load(String path)
        {
            // 前回の値を残さないよう全項目を消す
            this.InitSetting(this);

            // Unlike Load_SETINF, this layout has no header: the file is a bare sequence of 8-byte
            // items, as written by Save.
            byte[] fileBuf = null;

            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {                
                //ファイル全体のBYTE列取得
                fileBuf = new byte[stream.Length];
                stream.Read(fileBuf, 0, fileBuf.Length);
            }

            //読み込んだファイルを解析して値をセット
            if (fileBuf != null)
            {
                // Steps through the whole length, including the 0xFF tail that Save writes; those
                // padding items fail to match any group and are skipped. A length that is not a
                // multiple of 8 makes the last Array.Copy throw ArgumentException.
                for (int curItemHead = 0; curItemHead < fileBuf.Length; curItemHead += ITEM_BYTE_COUNT)
                {
                    //1パラメータ辺りのBYTE
                    byte[] oneParam = new byte[ITEM_BYTE_COUNT];
                    Array.Copy(fileBuf, curItemHead, oneParam, 0, ITEM_BYTE_COUNT);

                    SetByteData(oneParam);
                }
            }
        }
        #endregion

        #region SETファイルの保存

        /// <summary>
        /// Writes the serialized items and then pads with 0xFF up to a fixed file size. When the
        /// items are already longer than that size, the count is negative and no padding is
        /// written.
        /// </summary>
        public void Save(String path)
        {
            byte[] outData = GetOutputData();

            if (File.Exists(path))
            {
                System.IO.FileInfo file = new System.IO.FileInfo(path);
                // Resets the attributes of an existing file, for example a read-only flag, so
                // File.Create can overwrite it.
                file.Attributes = FileAttributes.Normal;
            }

            // File.Create truncates any existing content, so the file holds only the new items and
            // the padding.
            using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
            {
                bw.Write(outData, 0, outData.Length);

                int remainSize = SportsDriveRecorder.Const.CommonConst.FILE_SIZE_SETTING_GROUP_WRITE - outData.Length;
                byte[] fillBytes = new byte[1] { NODATA };
                for (int i = 0; i < remainSize; i++)
                {
                    bw.Write(fillBytes);
                }
            }
        }
        #endregion

        #region 境界値判定
        /// <summary>
        /// 境界値判定をする
        /// </summary>
        public static bool checkRange<T>(T tTarget, T tLow, T tHigh, bool isPermission) where T : IComparable
        {
            bool bRet = false;

            // tLowValue is positive when target is above tLow, and tHighValue is positive when
            // target is below tHigh.
            int tLowValue = tTarget.CompareTo(tLow);
            int tHighValue = tHigh.CompareTo(tTarget);

            // With isPermission true the bounds are inclusive; otherwise both are exclusive. For
            // example, target 5 in the range 0 to 5 is true with isPermission and false without
            // it.
            if (isPermission)
            {
                if ((tLowValue >= 0) && (tHighValue >= 0))
                {
                    bRet = true;
                }
            }
            else
            {
                if ((tLowValue > 0) && (tHighValue > 0))
                {
                    bRet = true;
                }
            }

            return bRet;
        }
        #endregion
        #endregion


        /// <summary>
        /// REC-サウンド（未使用）
        /// </summary>
        /// <returns></returns>
        public int GetRecSound()
        {
            return 0;
        }
        public void SetRecSound(int value)
        {            
        }

        /// <summary>
        /// 各値をinitializeして返却する
        /// </summary>
        /// <returns></returns>
        public SettingInfo InitSetting(SettingInfo info)
        {
            // Nulls every value field of the given object, including fileInfo, and empties the
            // unknown list, then returns the same instance. After a load from a file without a
            // file-info item, FileInfo therefore stays null.
            info.fileInfo = null;
            info.buzzAction = null;
            info.buzzOperation = null;
            info.buzzNoCard = null;

            info.guidanceVolume = null;

            info.gTrgLevel = null;
            info.gTrgTime = null;
            info.pTrgLevel = null;
            info.pTrgTime = null;

            info.gTrgCross = null;

            info.modAngle = null;
            info.powerOff = null;

            info.noticeSwerve = null;
            info.noticeAceg = null;
            info.noticeDeeg = null;

            info.noticeWobbleTime = null;
            info.noticeWobbleCount = null;
            info.noticeWobbleSpeed = null;
            info.noticeWobbleAccessSpeed = null;

            info.noticeProtrudeLDWDistance = null;
            info.noticeProtrudeLDWSpeed = null;
            info.noticeProtrudeLDWAccessSpeed = null;
            info.noticeProtrudeTime = null;

            info.noticeDistanceSetTime = null;
            info.noticeDistanceSpeed = null;
            info.noticeDistanceDecTime = null;

            info.noticeDeparture = null;

            info.noticeNoEntry = null;
            info.noticeNoEntrySpeed = null;

            info.surveillanceLevel = null;

            info.qualityMode = null;

            info.camHeight = null;
            info.camPosition = null;
            info.camPitch = null;
            info.camYaw = null;
            info.camRoll = null;
            info.camCalibration = null;

            info.unknownData.Clear();

            return info;
        }
        #region プライベートメソッド
        /// <summary>
        /// 出力用データを取得する
        /// </summary>
        /// <returns>取得したデータ</returns>
        private byte[] GetOutputData()
        {
            // Collects one 8-byte item per non-null field, in DataType order, then appends the
            // unknown entries and flattens them all into a single array.
            System.Collections.Generic.List<byte[]> itemList = new System.Collections.Generic.List<byte[]>();

            //アイテム行を取得
            foreach (DataType type in Enum.GetValues(typeof(DataType)))
            {
                // The CarType case always returns an item, so the output holds at least one item
                // even when every field is null.
                byte[] item = GetDataToBcd(type);
                if (item != null)
                {
                    itemList.Add(item);
                }
            }

            //未知のデータを付け足す
            itemList.AddRange(this.unknownData);

            //リストからBYTE配列作成
            int byteCount = itemList.Count * ITEM_BYTE_COUNT;
            // The size is computed from the item count, so every list entry must be at least 8
            // bytes or the copy below runs past it.
            byte[] outData = new byte[byteCount];
            int curItemHead = 0;

            foreach (byte[] item in itemList)
            {
                Array.Copy(item, 0, outData, curItemHead, ITEM_BYTE_COUNT);
                curItemHead += ITEM_BYTE_COUNT;
            }

            return outData;
        }

        /// <summary>
        /// 指定した種類のデータをBCD変換して取得する
        /// </summary>
        /// <param name="type">データの種類</param>
        /// <returns>変換データ</returns>
        private byte[] GetDataToBcd(DataType type)
        {
            // Maps a DataType to its field and group/code and builds the full item through
            // CreateItemBytes. A null field yields null, which GetOutputData skips.
            byte[] outData = null;

            switch (type)
            {
                case DataType.FileInfo:
                    if (this.fileInfo != null)
                    {
                        outData = CreateItemBytes(GRP_CD_FILE_INFO, fileInfo);
                    }
                    break;

                case DataType.CarType:
                    // A fixed 8-byte item that is emitted regardless of state. It does not go
                    // through CreateItemBytes, so its last byte is not computed by
                    // CalculateCheckSum.
                    outData = new byte[8] { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                    break;

                case DataType.BuzzAction:
                    if (this.buzzAction != null)
                    {
                        outData = CreateItemBytes(GRP_CD_BUZZ_ACTION, buzzAction);
                    }
                    break;

                case DataType.BuzzOperation:
                    if (this.buzzOperation != null)
                    {
                        outData = CreateItemBytes(GRP_CD_BUZZ_OPERATION, buzzOperation);
                    }
                    break;

                case DataType.BuzzNoCard:
                    if (this.buzzNoCard != null)
                    {
                        outData = CreateItemBytes(GRP_CD_BUZZ_NOCARD, buzzNoCard);
                    }
                    break;

                case DataType.GuidanceVolume:
                    if (this.guidanceVolume != null)
                    {
                        outData = CreateItemBytes(GRP_CD_GUIDANCE_VOLUME, guidanceVolume);
                    }
                    break;

                case DataType.GTrgLevel:
                    if (this.gTrgLevel != null)
                    {
                        outData = CreateItemBytes(GRP_CD_GTRG_LEVEL, gTrgLevel);
                    }
                    break;

                case DataType.GTrgTime:
                    if (this.gTrgTime != null)
                    {
                        outData = CreateItemBytes(GRP_CD_GTRG_TIME, gTrgTime);
                    }
                    break;

                case DataType.PTrgLevel:
                    if (this.pTrgLevel != null)
                    {
                        outData = CreateItemBytes(GRP_CD_PTRG_LEVEL, pTrgLevel);
                    }
                    break;

                case DataType.PTrgTime:
                    if (this.pTrgTime != null)
                    {
                        outData = CreateItemBytes(GRP_CD_PTRG_TIME, pTrgTime);
                    }
                    break;

                case DataType.GtrgCross:
                    if (this.gTrgCross != null)
                    {
                        outData = CreateItemBytes(GRP_CD_GTRG_CROSS, gTrgCross);
                    }
                    break;

                case DataType.ModAngle:
                    if (this.modAngle != null)
                    {
                        outData = CreateItemBytes(GRP_CD_MOD_ANGL, modAngle);
                    }
                    break;

                case DataType.PowerOff:
                    if (this.powerOff != null)
                    {
                        outData = CreateItemBytes(GRP_CD_POWEROFF, powerOff);
                    }
                    break;

                case DataType.NoticeSwerve:
                    if (this.noticeSwerve != null)
                    {
                        outData = CreateItemBytes(GRP_CD_SWERVE, noticeSwerve);
                    }
                    break;

                case DataType.NoticeAceg:
                    if (this.noticeAceg != null)
                    {
                        outData = CreateItemBytes(GRP_CD_ACEG, noticeAceg);
                    }
                    break;

                case DataType.NoticeDeeg:
                    if (this.noticeDeeg != null)
                    {
                        outData = CreateItemBytes(GRP_CD_DEEG, noticeDeeg);
                    }
                    break;

                case DataType.NoticeWobbleTime:
                    if (this.noticeWobbleTime != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_WOBBLE_TIME, noticeWobbleTime);
                    }
                    break;

                case DataType.NoticeWobbleCount:
                    if (this.noticeWobbleCount != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_WOBBLE_COUNT, noticeWobbleCount);
                    }
                    break;

                case DataType.NoticeWobbleSpeed:
                    if (this.noticeWobbleSpeed != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_WOBBLE_SPEED, noticeWobbleSpeed);
                    }
                    break;

                case DataType.NoticeWobbleAccessSpeed:
                    if (this.noticeWobbleAccessSpeed != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_WOBBLE_ACCESS_SPEED, noticeWobbleAccessSpeed);
                    }
                    break;

                case DataType.NoticeProtrudeLDWDistance:
                    if (this.noticeProtrudeLDWDistance != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_PROTRUDE_LDW_DISTANCE, noticeProtrudeLDWDistance);
                    }
                    break;

                case DataType.NoticeProtrudeLDWSpeed:
                    if (this.noticeProtrudeLDWSpeed != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_PROTRUDE_LDW_SPEED, noticeProtrudeLDWSpeed);
                    }
                    break;

                case DataType.NoticeProtrudeLDWAccessSpeed:
                    if (this.noticeProtrudeLDWAccessSpeed != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_PROTRUDE_LDW_ACCESS_SPEED, noticeProtrudeLDWAccessSpeed);
                    }
                    break;

                case DataType.NoticeProtrudeTime:
                    if (this.noticeProtrudeTime != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_PROTRUDE_TIME, noticeProtrudeTime);
                    }
                    break;

                case DataType.NoticeDistanceSpeed:
                    if (this.noticeDistanceSpeed != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_DISTANCE_SPEED, noticeDistanceSpeed);
                    }
                    break;

                case DataType.NoticeDistanceSetTime:
                    if (this.noticeDistanceSetTime != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_DISTANCE_SET_TIME, noticeDistanceSetTime);
                    }
                    break;

                case DataType.NoticeDistanceDecTime:
                    if (this.noticeDistanceDecTime != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_DISTANCE_DEC_TIME, noticeDistanceDecTime);
                    }
                    break;

                case DataType.NoticeDeparture:
                    if (this.noticeDeparture != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_DEPARTURE, noticeDeparture);
                    }
                    break;

                case DataType.NoticeNoEntry:
                    if (this.noticeNoEntry != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_NOENTRY, noticeNoEntry);
                    }
                    break;

                case DataType.NoticeNoEntrySpeed:
                    if (this.noticeNoEntrySpeed != null)
                    {
                        outData = CreateItemBytes(GRP_CD_NOTICE_NOENTRY_SPEED, noticeNoEntrySpeed);
                    }
                    break;

                case DataType.SurveillanceLevel:
                    if (this.surveillanceLevel != null)
                    {
                        outData = CreateItemBytes(GRP_CD_SURVEILLANCE_LEVEL, surveillanceLevel);
                    }
                    break;

                case DataType.QualityMode:
                    if (this.qualityMode != null)
                    {
                        outData = CreateItemBytes(GRP_CD_QUALITY_MODE, qualityMode);
                    }
                    break;

                case DataType.CamHeight:
                    if (this.camHeight != null)
                    {
                        // SetByteData reversed the camera bytes, so they are reversed back to the
                        // file's order.
                        outData = CreateItemBytes(GRP_CD_CAM_HEIGHT, this.camHeight.Reverse().ToArray());
                    }
                    break;

                case DataType.CamPosition:
                    if (this.camPosition != null)
                    {
                        // Reverse() builds a new array, so the stored field keeps its own order
                        // for BitConverter.
                        outData = CreateItemBytes(GRP_CD_CAM_POSITION, this.camPosition.Reverse().ToArray());
                    }
                    break;

                case DataType.CamYaw:
                    if (this.camYaw != null)
                    {
                        outData = CreateItemBytes(GRP_CD_CAM_YAW, this.camYaw.Reverse().ToArray());
                    }
                    break;

                case DataType.CamPitch:
                    if (this.camPitch != null)
                    {
                        outData = CreateItemBytes(GRP_CD_CAM_PITCH, this.camPitch.Reverse().ToArray());
                    }
                    break;

                case DataType.CamRoll:
                    if (this.camRoll != null)
                    {
                        outData = CreateItemBytes(GRP_CD_CAM_ROLL, this.camRoll.Reverse().ToArray());
                    }
                    break;

                case DataType.CamCalibration:
                    if (this.camCalibration != null)
                    {
                        // The calibration byte was never reversed, so it is written back as
                        // stored.
                        outData = CreateItemBytes(GRP_CD_CAM_CALIBRATION, this.camCalibration);
                    }
                    break;
            }
            return outData;
        }

        /// <summary>
        /// 1パラメータ分のBYTE列から値をセットする
        /// </summary>
        /// <param name="item">1パラメータ分のBYTE列</param>
        private bool SetByteData(byte[] item)
        {
            //1パラメータのデータサイズ以外はエラー(8バイトでなければエラー)
            if (item.Length != ITEM_BYTE_COUNT)
            {
                // Rejects anything that is not one complete item before any index is read.
                return false;
            }

            // The XOR of bytes 0 to 6 must equal byte 7. Any corruption that changes this XOR
            // rejects the item and leaves the target field untouched.
            try
            {
                //チェックサムエラー
                if (CalculateCheckSum(item, 7) != item.Last())
                {
                    return false;
                }

                //グループ+コード
                byte[] groupCd = new byte[2];
                // The first two bytes choose the branch. Each branch copies a fixed number of
                // value bytes from offset 2 into a new array, so later changes to the input buffer
                // do not reach the stored fields.
                Array.Copy(item, 0, groupCd, 0, 2);

                if (groupCd.SequenceEqual(GRP_CD_FILE_INFO)) //O-6
                {
                    // File info takes two value bytes; the remaining padding bytes are ignored.
                    byte[] info = new byte[2];
                    Array.Copy(item, 2, info, 0, info.Length);
                    this.fileInfo = info;
                }
                else if (groupCd.SequenceEqual(GRP_CD_BUZZ_ACTION))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.buzzAction = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_BUZZ_OPERATION))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.buzzOperation = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_BUZZ_NOCARD))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.buzzNoCard = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_GUIDANCE_VOLUME))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.guidanceVolume = value;

                }
                else if (groupCd.SequenceEqual(GRP_CD_GTRG_LEVEL))
                {
                    // Two-byte BCD values (four digits) are copied here and in the other branches
                    // that allocate 2 bytes.
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.gTrgLevel = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_GTRG_TIME))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.gTrgTime = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_PTRG_LEVEL))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.pTrgLevel = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_PTRG_TIME))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.pTrgTime = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_GTRG_CROSS))
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.gTrgCross = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_MOD_ANGL))
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.modAngle = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_POWEROFF))
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.powerOff = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_SWERVE))      //蛇行
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeSwerve = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_ACEG))        //急加減速
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeAceg = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_DEEG))        //急旋回
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeDeeg = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_WOBBLE_TIME))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeWobbleTime = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_WOBBLE_COUNT))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeWobbleCount = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_WOBBLE_SPEED))
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeWobbleSpeed = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_WOBBLE_ACCESS_SPEED))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeWobbleAccessSpeed = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_PROTRUDE_LDW_DISTANCE))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeProtrudeLDWDistance = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_PROTRUDE_LDW_SPEED))
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeProtrudeLDWSpeed = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_PROTRUDE_LDW_ACCESS_SPEED))
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeProtrudeLDWAccessSpeed = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_PROTRUDE_TIME))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeProtrudeTime = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_DISTANCE_SPEED))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeDistanceSpeed = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_DISTANCE_SET_TIME))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeDistanceSetTime = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_DISTANCE_DEC_TIME))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeDistanceDecTime = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_DEPARTURE))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeDeparture = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_NOENTRY))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeNoEntry = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_NOTICE_NOENTRY_SPEED))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.noticeNoEntrySpeed = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_SURVEILLANCE_LEVEL))
                {
                    byte[] value = new byte[2];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.surveillanceLevel = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_QUALITY_MODE))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.qualityMode = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_CAM_HEIGHT))
                {
                    byte[] value = new byte[4];
                    Array.Copy(item, 2, value, 0, value.Length);
                    // The float bytes are stored reversed, and GetDataToBcd undoes this on output.
                    Array.Reverse(value);
                    this.camHeight = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_CAM_POSITION))
                {
                    byte[] value = new byte[4];
                    Array.Copy(item, 2, value, 0, value.Length);
                    Array.Reverse(value);
                    this.camPosition = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_CAM_YAW))
                {
                    byte[] value = new byte[4];
                    Array.Copy(item, 2, value, 0, value.Length);
                    Array.Reverse(value);
                    this.camYaw = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_CAM_PITCH))
                {
                    byte[] value = new byte[4];
                    Array.Copy(item, 2, value, 0, value.Length);
                    Array.Reverse(value);
                    this.camPitch = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_CAM_ROLL))
                {
                    byte[] value = new byte[4];
                    Array.Copy(item, 2, value, 0, value.Length);
                    Array.Reverse(value);
                    this.camRoll = value;
                }
                else if (groupCd.SequenceEqual(GRP_CD_CAM_CALIBRATION))
                {
                    byte[] value = new byte[1];
                    Array.Copy(item, 2, value, 0, value.Length);
                    this.camCalibration = value;
                }
                else
                {
                    // Unknown group/codes, including the all-0xFF padding items, are not stored
                    // anywhere and only report false.
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception in the parsing above is logged as a warning with its message and
                // then at debug level with the full exception. The item then counts as rejected
                // rather than stopping the load.
                DataLibrary.Util.Loggers cLog = new DataLibrary.Util.Loggers();
                cLog.Warn(string.Format("{0} 警告内容:{1}", DataLibrary.Util.Loggers.GetMethodName(), ex.Message));
                cLog.Debug(ex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// チェックサム付のアイテム行BYTE配列を返す
        /// </summary>
        /// <param name="groupCd">グループ/コード</param>
        /// <param name="param">データ</param>
        /// <returns>アイテム行BYTE配列</returns>
        private byte[] CreateItemBytes(byte[] groupCd, byte[] param)
        {
            // Builds an item by starting from eight 0xFF bytes, writing the group/code and value
            // over the front and the checksum into the last byte. The value must be at most 5
            // bytes to stay clear of byte 7.
            System.Collections.Generic.List<byte> item = new System.Collections.Generic.List<byte>();

            //アイテム行を全て未使用の値で埋める
            for (int i = 0; i < ITEM_BYTE_COUNT; i++)
            {
                item.Add(NODATA);
            }

            //グループ/コードとパラメータ値をセット
            int curIndex = 0;
            item[curIndex++] = groupCd[0];
            item[curIndex++] = groupCd[1];
            foreach (byte value in param)
            {
                // A 1-byte value leaves bytes 3 to 6 at 0xFF; a 4-byte camera float fills bytes 2
                // to 5.
                item[curIndex++] = value;
            }

            //チェックサムセット
            item[item.Count - 1] = CalculateCheckSum(item.ToArray(), 7);

            // Example: group 03 01 with value 0x02 gives 03 01 02 FF FF FF FF and the checksum
            // 03^01^02^FF^FF^FF^FF = 0x00, so the result ends in 00.
            return item.ToArray();
        }

        /// <summary>
        /// 数値からBCD配列を作成する
        /// </summary>
        /// <param name="value">数値</param>
        /// <param name="size">出力バイト数</param>
        /// <returns>変換結果</returns>
        private byte[] NumToBcd(long value, int size)
        {
            // Packs two decimal digits per byte, most significant first. A size of 0 or less
            // returns an empty array.
            byte[] ret = new byte[size];

            if (size <= 0)
            {
                return ret;
            }

            // Exactly size*2 digits are taken from the low end, so any higher digits are silently
            // dropped.
            int charNum = size * 2;
            int[] array = new int[charNum];

            for (int i = 0; i < charNum; i++)
            {
                //後ろの桁から1桁ずつ拾っていく
                array[charNum - 1 - i] = (int)(value % 10);
                // Each step moves the next decimal digit into place. For example, 1234 with size 2
                // gives digits 1, 2, 3, 4.
                value /= 10;
            }

            for (int i = 0; i < size; i++)
            {
                // Pairs digits into nibbles: digits 1, 2, 3, 4 become 0x12 and 0x34.
                ret[i] = (byte)((array[i * 2] << 4) | (array[i * 2 + 1]));
            }

            return ret;
        }

        /// <summary>
        /// BCD配列から文字列を作成する
        /// </summary>
        /// <param name="param">BCD配列</param>
        /// <param name="size">配列のサイズ</param>
        /// <returns>変換結果</returns>
        private string BcdToString(byte[] param, int size)
        {
            // Turns each byte into its two hex characters and joins them, so BCD bytes read back
            // as their decimal digits. It reads param[0] to param[size-1], so param must hold at
            // least size bytes.
            StringBuilder item = new StringBuilder();

            for (int i = 0; i < size; i++)
            {
                item.Append(param[i].ToString("X2"));
            }

            return item.ToString();
        }

        /// <summary>
        /// チェックサムを計算する
        /// </summary>
        /// <param name="p">計算対象のBYTE配列</param>
        /// <param name="size">計算するサイズ</param>
        /// <returns>チェックサム値</returns>
        private byte CalculateCheckSum(byte[] p, int size)
        {
            // A size of 0 gives 0x00 without reading the array.
            if (size == 0)
            {
                return NUL;
            }

            // The XOR of p[0] to p[size-1]. CreateItemBytes and SetByteData both pass 7, so the
            // byte at index 7 is never part of its own sum.
            byte sum = p[0];

            //XOR演算
            for (int i = 1; i < size; i++)
            {
                sum ^= p[i];
            }

            return sum;
        }
        #endregion
    }
}
