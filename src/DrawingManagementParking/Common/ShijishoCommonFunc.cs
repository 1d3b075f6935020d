/*
 * Shared logic behind the GP0002A_Shijisho and GP0002R_Shijisho forms. The constructor picks the
 * variant from the owner's type, and isKuko then decides which columns, controls and CSV fields
 * each method uses. InitSpread must run first: it builds the Spr_ShijishoMeisai columns from a
 * configuration array and fills the MeisaiColumnIndex handed in through SetColumnIdxInfo, and all
 * later cell reads and writes find their columns through that map. Clipboard paste, CSV import and
 * server lookups write values into rows, then route back through ProcCellValueChange on the owner
 * or through ChangeValue, the lock helpers and the colour helpers. Server calls post a
 * DmsWebRequest prepared by SetCommonParams, CSV export and import follow one fixed line layout,
 * and attached Excel files can be downloaded and converted to PDF for upload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DrawingManagementCommon;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Validation;

using DrawingManagementParking.Const;
using TBM_KUBUN = DrawingManagementParking.Const.TBM_KUBUN;
using DrawingManagementParking.Converter;
using DrawingManagementParking.Properties;
using DrawingManagementParking.Window;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stec.Common.Extensions;
using Form = System.Windows.Forms.Form;
using Control = System.Windows.Forms.Control;
using Color = System.Drawing.Color;

namespace DrawingManagementParking.Common
{
    internal class ShijishoCommonFunc
    {
        #region 定数

        /// <summary>
        /// String forms of a process type. SetCommonParams accepts a process type either as plain
        /// text or as an enum member such as PROC_TYPE, and sends ProcType only when that text is
        /// not blank.
        /// </summary>
        public const string PROC_TYPE_LOAD = "LOAD";
        public const string PROC_TYPE_SAVE = "SAVE";
        public const string KOBAN_DEFAULT_VALUE = "0000";
        /// <summary>
        /// Offset added to the 1-based count of kept import rows to fill SORT_NO_GAMEN, so the
        /// third row ImportCSV keeps gets 100003. OutputCSV orders rows by that column before
        /// writing them.
        /// </summary>
        public const int SORT_NO_GAMEN_INIT_VALUE = 100000;
        /// <summary>
        /// ChangeValue writes this marker into ROW_ADD_FLG_VIEW when ROW_ADD_FLG is "1".
        /// ChangeBackColorMaisaiSpread tests the view column for it to paint the row light yellow,
        /// and SetLatestKaiteiInfo treats a ZUBAN cell holding exactly this text like an empty one.
        /// </summary>
        public const string ROW_ADD_VIEW_STRING = "*";
        /// <summary>
        /// Text ChangeValue shows in ROW_DELETE_FLG_VIEW when the row's ROW_DELETE_FLG cell is "1".
        /// </summary>
        public const string ROW_DELETE_VIEW_STRING = "削除";
        /// <summary>
        /// Text ChangeValue shows in TEHAI_TORIKESHI_FLG_VIEW when TEHAI_TORIKESHI_FLG is "1". For
        /// any other flag value ChangeValue clears that view cell.
        /// </summary>
        public const string TEHAI_TORIKESHI_VIEW_STRING = "取消";
        /// <summary>
        /// BUNSHO_SHURUI values that IsZubanBOM accepts, grouped by data division in DicBOMJudge:
        /// the "K" entry holds this value and the "R" entry holds the next two.
        /// </summary>
        public const string BOM_VAL_KUKO = "部品表";
        public const string BOM_VAL_RICHU_1 = "(PF)部品表";
        public const string BOM_VAL_RICHU_2 = "(PG)購入仕様書";
        public const string COPY_REQ_INIT_SAGYO = "A";
        /// <summary>
        /// Separator used only when writing. Reading uses the separator JudgeSplitChar detects in
        /// the file, which may be a comma or a tab.
        /// </summary>
        public const char CSV_SEPARATE_CHARACTER = ',';
        /// <summary>
        /// EncodeCsv wraps every field it writes in this quote. SplitLine toggles its inside-field
        /// state on it and reads a doubled quote inside a field as one literal quote.
        /// </summary>
        public const string CSV_SURROUND_CHARACTER = "\"";
        /// <summary>
        /// Two-character escape, a backslash followed by n. EncodeCsv puts it in place of
        /// Environment.NewLine inside string fields and SplitLine turns it back, so each CSV record
        /// stays on one physical line and ReadLine can take records one at a time.
        /// </summary>
        public const string CSV_NEW_LINE = "\\n";
        /// <summary>
        /// Exact pattern ImportCSV uses to parse the KiboNoki date. Text that does not match is put
        /// into the date control as raw text instead.
        /// </summary>
        public const string DATE_FORMAT = "yyyy/MM/dd";
        public const string RECORD_KAITEI_NO = "改訂No（レコード）";
        public const string UCHISU_A_FLG = "内数A(内部値)";
        public const string UCHISU_B_FLG = "内数B(内部値)";
        public const string UCHISU_C_FLG = "内数C(内部値)";
        public const string UCHISU_D_FLG = "内数D(内部値)";
        public const string HEADER_KAITEI_NO = "改訂No（ヘッダ）";
        public const string HEADER_COPY_FLG = "印刷要否（ヘッダ）";
        public const string SHIJI_KBN_TEHAI = "手配";
        public const string SHIJI_KBN_HIKIATE = "引当";
        /// <summary>
        /// Clipboard format whose presence GetClipboardPasteString takes to mean the text came from
        /// Excel. That path splits on Environment.NewLine and drops the trailing empty line.
        /// </summary>
        public const string XmlFmt = "XML Spreadsheet";
        public const string ExcelXmlIdxAttr = "ss:Index";
        /// <summary>
        /// Folder names for the Excel-to-PDF conversion. GetPdfConvertRoot appends EXCEL_CONV_ROOT
        /// to the per-user folder, and ConvertExcelToPdf downloads and converts inside an
        /// EXCEL_CONV_SRC subfolder of the per-document folder.
        /// </summary>
        public const string EXCEL_CONV_ROOT = "TEMP_SHIJI";
        public const string EXCEL_CONV_SRC = "SOURCE";
        public const string EXCEL_CONV_CONV = "CONV";
        /// <summary>
        /// Tab is the only separator JudgeSplitChar accepts besides a comma.
        /// </summary>
        public const string KEY_TAB = "\t";

        #endregion

        #region 変数


        /// <summary>
        /// Column-index map for the detail spread. Every field starts at 0 and is set by
        /// SetColIdxInfo while InitSpread walks the configuration, matching each column's bind id.
        /// A field whose bind id is missing from the configuration keeps 0 and so addresses the
        /// first column. The caller creates the object and hands it over through SetColumnIdxInfo,
        /// so the form and this helper read the same indexes.
        /// </summary>
        public class MeisaiColumnIndex
        {
            public int RECORD_ID = 0;
            public int SHIJISHO_KAITEI_NO = 0;             // 指示書改訂番号        
            public int RECORD_ID_MEISAI = 0;
            /// <summary>
            /// Indexes of the A to D columns. SuryoKakkoChange, HasTehaiCount, IsEmptyMeisaiRecord
            /// and both zokusei lookups read their text as plain or parenthesised numbers.
            /// </summary>
            public int A = 0;

            public int B = 0;

            public int C = 0;

            public int D = 0;
            public int ZUBAN = 0;


            /// <summary>
            /// Receives the record revision from SelectZokusei and the latest-revision lookups.
            /// Unlike ZOKUSEI_KAITEI_NO it is never in GetEnableColumnList, so the cell stays
            /// locked.
            /// </summary>
            public int KAITEI_NO = 0;


            /// <summary>
            /// SetColIdxInfo fills this from the "MEISAI_NO" bind id, not from "MEISAI".
            /// </summary>
            public int MEISAI = 0;


            public int SORT_NO_GAMEN = 0;


            public int KATASHIKI = 0;


            /// <summary>
            /// SetZubanZokuseiInfo and SetZubanZokuseiInfoList set this column to "1" after every
            /// lookup, whether or not a record was found.
            /// </summary>
            public int ZUBAN_INFO_GET_FLG = 0;


            public int HINMEI = 0;


            public int BIKO = 0;


            public int ROW_ADD_FLG = 0;


            /// <summary>
            /// Filled from the "ROW_DEL_FLG" bind id. A value of "1" makes ChangeValue show
            /// ROW_DELETE_VIEW_STRING and makes ChangeBackColorMaisaiSpread paint the row black
            /// with white text.
            /// </summary>
            public int ROW_DELETE_FLG = 0;


            public int TEHAI_TORIKESHI_FLG = 0;


            public int UCHISU_A_FLG = 0;


            public int UCHISU_B_FLG = 0;


            public int UCHISU_C_FLG = 0;


            public int UCHISU_D_FLG = 0;


            public int CODE = 0;


            public int ROW_ADD_FLG_VIEW = 0;


            /// <summary>
            /// Filled from the "ROW_DEL_FLG_VIEW" bind id, the view partner of ROW_DELETE_FLG.
            /// </summary>
            public int ROW_DELETE_FLG_VIEW = 0;


            public int TEHAI_TORIKESHI_FLG_VIEW = 0;


            public int SAGYO = 0;


            public int ZAISHITSU = 0;


            public int SOZAI = 0;


            public int SIAGE = 0;


            public int DALETE_MARK = 0;


            public int BUNSHO_SHURUI = 0;


            /// <summary>
            /// ChangeValue turns cells in this column into an unlocked hyperlink showing the
            /// preview image, but only when FILE_FLG is "1" and SECURITY is not blank. Copy, cut,
            /// paste and delete all leave this column out.
            /// </summary>
            public int ZU = 0;


            /// <summary>
            /// Any non-blank value makes HasRecordSecurity true. A value found in SecurityUpdList
            /// also makes HasRecordSecurityUpdate true.
            /// </summary>
            public int SECURITY = 0;


            /// <summary>
            /// Holds "1" when the looked-up record has a file. HasFile and ChangeValue compare it
            /// with exactly that text.
            /// </summary>
            public int FILE_FLG = 0;


            /// <summary>
            /// The revision users can edit: InitSpread gives it a NumberCellType limited to whole
            /// numbers 0 to 99999. SetLatestKaiteiInfo compares it with the server's latest
            /// revision.
            /// </summary>
            public int ZOKUSEI_KAITEI_NO = 0;


            public int KOUBAN = 0;


            /// <summary>
            /// Used only when isRichu. InitSpread makes it a ComboBoxCellType storing item data, so
            /// the cell's Value, not its Text, is compared with "0".
            /// </summary>
            public int SHIJI_KBN = 0;


            public int HYOJUN = 0;


            /// <summary>
            /// Holds "1" or "0" as text. For isRichu rows, SetCopyFlgDisp mirrors it into the
            /// COPY_FLG_VIEW checkbox.
            /// </summary>
            public int COPY_FLG = 0;


            public int COPY_FLG_VIEW = 0;


        } // end class

        /// <summary>
        /// One entry per ZUBAN in the revision lookups. GetReqZubanList sends entries with only
        /// Zuban filled, and the server's LatestKaiteiList is deserialized back into this type.
        /// Every string defaults to empty rather than null, so an entry missing from the response
        /// still writes empty cells in SetLatestKaiteiInfo.
        /// </summary>
        public class LatestKaiteiInfo
        {
            public string Zuban { get; set; } = string.Empty;
            public string RecordId { get; set; } = string.Empty;
            public string KaiteiNo { get; set; } = string.Empty;
            public string FileFlg { get; set; } = string.Empty;
            public string Security { get; set; } = string.Empty;
            public string ZokuseiKaiteiNo { get; set; } = string.Empty;
            public string ShoninDate { get; set; } = string.Empty;
            /// <summary>
            /// Defaults to "0", the value HasEmptySagyoZuban picks out: rows with such a ZUBAN and
            /// an empty SAGYO are reported.
            /// </summary>
            public string KatabanFlg { get; set; } = "0";
        }

        /// <summary>
        /// Filter strings in the "label|pattern" pairs that FileDialog.Filter expects. OutputCSV
        /// and ImportCSV use CSV.
        /// </summary>
        public class FILE_FILTER
        {
            public const string XLS_XLSX = "Excelブック(*.xls;*.xlsx)|*.xls;*.xlsx";
            public const string CSV = "CSVファイル|*.csv";
            public const string XLS_XLSX_PDF = "Excelブック(*.xls;*.xlsx)|*.xls;*.xlsx|PDF(*.pdf)|*.pdf";
        }

        /// <summary>
        /// Dialog titles. OutputCSV uses SELECT_SAVE_FILE and ImportCSV uses SELECT_OPEN_FILE_CSV.
        /// </summary>
        public class FILE_DIALOG_TITLE
        {
            public const string SELECT_SAVE_FILE = "保存先のファイルを選択してください";
            public const string SELECT_OPEN_FILE = "開くファイルを選択してください";
            public const string SELECT_OPEN_FILE_CSV = "csvファイルを選択してください";
            public const string SELECT_OPEN_FILE_SIJISHO = "指示書ファイルを選択してください";
        }

        public class SIJISHO_EXCEL
        {
            public const string KOUBAN = "No.";
        }

        /// <summary>
        /// The "1"/"0" pair used for the LIST_VISIBLE configuration entry, for the ROW_ADD_FLG,
        /// ROW_DEL_FLG, TEHAI_TORIKESHI_FLG, FILE_FLG and COPY_FLG cells, and for every boolean
        /// EncodeCsv writes.
        /// </summary>
        public class VISIBLE
        {
            public const string ON = "1";
            public const string OFF = "0";
        }

        /// <summary>
        /// InitSpread compares LIST_IME_MODE with these names. Any other value leaves the column's
        /// ImeMode unchanged.
        /// </summary>
        public class IME_MODE
        {
            public const string ON = "ON";
            public const string OFF = "OFF";
        }

        public class TOUROKU_KBN
        {
            public const string SHINKI = "0";
            public const string ICHIJI_HOZON = "1";
            public const string TOROKU_ZUMI = "2";
        }

        public class SHONIN_STATUS
        {
            public const string MI_SHONIN = "0";
            public const string SHONIN_CHU = "1";
            public const string SHONIN_ZUMI = "2";
        }

        /// <summary>
        /// Bracketed labels that OutputCSV writes as label rows. ImportCSV checks only TITLE on the
        /// first line and uses the length of SHIJISHONO to find the separator; it skips every other
        /// label row by count. The line order OutputCSV writes is therefore the layout ImportCSV
        /// expects, and adding or removing a row on one side shifts every later field on the other.
        /// </summary>
        public class CSV_ITEM_NAME
        {
            public const string TITLE = "指示書CSVデータ";
            public const string SHIJISHONO = "【指示書番号】";
            public const string SEIHIN_KBN = "【製品区分】";
            public const string BUNSHO_CODE = "【文書種類】";
            public const string SAKUBAN = "【作番】";
            public const string MAGOBAN = "【孫番】";
            public const string HAKKO_NAME = "【発行者】";
            public const string HAKKO_RIYU = "【発行理由】";
            public const string KANREN_SHIJISHONO_1 = "【関連指示書No1】";
            public const string KANREN_SHIJISHONO_2 = "【関連指示書No2】";
            public const string KANREN_SHIJISHONO_3 = "【関連指示書No3】";
            public const string JISSHI = "【空港名/物件名】";
            public const string BAD_CODE = "【不良コード】";
            public const string BUHINHYO_NO = "【部品表番号】";
            public const string BIKO = "【備考】";
            public const string KIBO_NOKI = "【希望納期】";
            public const string MAILE_HAISHIN_GROUP = "【メール配信グループ】";
            public const string TEHAI_SHIJI_MAILEHAISHIN = "【手配指示メール配信】";
            public const string TEHAI_HAKKO_KBN = "【手配発行区分】";
            public const string GENZU_TEISEI = "【原図訂正】";
            public const string GENZU_TEISEI_SUMI = "【済】";
            public const string GENZU_TEISEI_MI = "【未済】";
            public const string GENZU_TEISEI_FUYO = "【不要】";
            public const string GENZU_TEISEI_HIKAESUMI = "【控済】";
            public const string TEHAI_ASSY = "【手配ASSY】";
            public const string KANRI_CODE = "【管理コード】";
            public const string HOSYU_YO = "【要保守】";
            public const string SUETUKE_YO = "【要据付】";
            public const string HYOMEN_SHORI = "【表面処理】";
            public const string GENPIN_SHORI = "【現品処理】";
            public const string SAGYO_DETAIL = "【作業詳細】";
            public const string SAGYO = "【作業】";
            public const string SAGYO_GOKI = "【号機/作業説明】";
            public const string SAGYO_KANRI = "【管理番号】";
            public const string DAISU = "【台数】";
            public const string DAISU_D = "【D】";
            public const string DAISU_C = "【C】";
            public const string DAISU_B = "【B】";
            public const string DAISU_A = "【A】";
            public const string HAIFU = "【配布先】";
            public const string HAIFU_HIKAE = "【(控)】";
            public const string HAIFU_2 = "【配布先2】";
            public const string HAIFU_3 = "【配布先3】";
            public const string HAIFU_4 = "【配布先4】";
            public const string HAIFU_5 = "【配布先5】";
            public const string HAIFU_6 = "【配布先6】";
            public const string HAIFU_7 = "【配布先7】";
            public const string HAIFU_8 = "【配布先8】";
            public const string HAIFU_9 = "【配布先9】";
            public const string MEISAI_D = "【D】";
            public const string MEISAI_C = "【C】";
            public const string MEISAI_B = "【B】";
            public const string MEISAI_A = "【A】";
            public const string MEISAI_SHIJI_KBN = "【指示区分】";
            public const string MEISAI_CODE = "【コード】";
            public const string MEISAI_ZUBAN = "【型番】";
            public const string MEISAI_KAITEI_NO = "【改訂番号】";
            public const string MEISAI_SAGYO = "【作業】";
            public const string MEISAI_HINMEI = "【品名】";
            public const string MEISAI_ZAISHITSU = "【材質】";
            public const string MEISAI_BIKO = "【備考】";
            public const string MEISAI_ROW_DEL_FLG = "【行削除】";
            public const string MEISAI_ROW_ADD_FLG = "【行追加】";
            public const string MEISAI_SOZAI = "【質量_素材】";
            public const string MEISAI_SIAGE = "【質量_仕上】";
            public const string MEISAI_TEHAI_TORIKESHI_FLG = "【手配取消】";
            public const string MEISAI_KATASHIKI = "【型式】";
            public const string MEISAI_COPY_KBN = "【コピー依頼印刷】";
            public const string TOKKIJIKO = "【特記事項】";
        }

        /// <summary>
        /// Extra key names. GetRecordInfo uses STATUS_NAME and TOROKU_NAME as dictionary keys next
        /// to keys from table enums.
        /// </summary>
        public enum COLUMNS
        {
            KOMOKU_NAME,
            STATUS_NAME,
            TOROKU_NAME,
            SEIHIN_DAISU,
            SHONIN_DATE,
            ORDERNOITEMNO,
            LOCAL_PATH,
            CO_USER_NAME,
            ASSY_NAME,
        }

        /// <summary>
        /// Columns of the table ComplementKaiteiChgDataTable builds, in this order. KOUBAN holds
        /// the 1-based row number, which CheckHasKaiteiDiffTehai turns back into a row index by
        /// subtracting one.
        /// </summary>
        public enum COLUMNS_KAITEI_CHANGE
        {
            KOUBAN,
            ZUBAN,
            ZOKUSEI_KAITEI,
            SHONIN_DATE,
        }

        /// <summary>
        /// Names that must equal the Name property of controls on the owner form, because every
        /// lookup passes ToString of the member to Controls.Find. SetTextValue and SetSelectValue
        /// use the found control without a null check, so a control present in only one variant has
        /// to be guarded by isKuko or isRichu, as OutputCSV and ImportCSV do.
        /// </summary>
        public enum CONTROL
        {
            Btn_AddRow,
            Btn_BKSetsubiSearch,
            Btn_CopyRequest,
            Btn_DelLastRow,
            Btn_ImportCSV,
            Btn_ImportShijishoExcel,
            Btn_OutputCsv,
            Btn_PreviewPDF,
            Btn_Regist,
            Btn_Saiban,
            Btn_SakubanBKSearch,
            Btn_SakubanDaicho,
            Btn_ShijishoNoYobidashi,
            Btn_TehaiIraiImport,
            Btn_TempSave,
            Chk_GenzuTeiseiFuyo,
            Chk_GenzuTeiseiHikaeSumi,
            Chk_GenzuTeiseiMi,
            Chk_GenzuTeiseiSumi,
            Chk_MaileHaishin,
            Cmb_AssyCode,
            Cmb_BadCode,
            Cmb_Bunsho,
            Cmb_GenpinShori,
            Cmb_KanriCode,
            Cmb_MailHaishinGroup,
            Cmb_SeihinKbn,
            Con_AddedFiles,
            Date_KiboNoki,
            Grp_Sagyo,
            Grp_SeisakuOrder,
            Grp_ShijishoHeader,
            Img_Sagyo,
            Img_SeisakuOrder,
            Img_ShijishoHeader,
            Img_Tokki,
            Lay_BtnBase,
            Lay_Center,
            Lay_Center_Left,
            Lay_Daisu,
            Lay_Display,
            Lay_GenzuTeisei,
            Lay_Haifusaki,
            Lay_Header,
            Lay_Header_TopRight,
            Lay_Jisshi,
            Lay_KiboNoki,
            Lay_Sagyo,
            Lay_Sakuban,
            Lay_SeihinKbn,
            Lay_SeisakuOrder,
            Lay_Top,
            LblBuhinhyoNo,
            Lbl_Assy,
            Lbl_BikoTitle,
            Lbl_BunshoTitle,
            Lbl_DaisuATitle,
            Lbl_DaisuBTitle,
            Lbl_DaisuCTitle,
            Lbl_DaisuDTitle,
            Lbl_DaisuTitle,
            Lbl_ExcelFileTitle,
            Lbl_FuryoCode,
            Lbl_GenpinShori,
            Lbl_GenzuTeiseiTitle,
            Lbl_HaifuHikae,
            Lbl_HaifusakiTitle,
            Lbl_HakkoNameTitle,
            Lbl_HakkoRiyuTitle,
            Lbl_Hanrei,
            Lbl_Hoshu,
            Lbl_HyomenShori,
            Lbl_JisshiTitle,
            Lbl_KanrenShijishoTitle,
            Lbl_Kanri,
            Lbl_KatashikiTitle,
            Lbl_KiboNokiTitle,
            Lbl_Line2,
            Lbl_MaileHaishinMessage,
            Lbl_NonyusakiTitle,
            Lbl_RowAddDel,
            Lbl_Sagyo,
            Lbl_SagyoA,
            Lbl_SagyoA_Goki,
            Lbl_SagyoA_Kanri,
            Lbl_SagyoB,
            Lbl_SagyoB_Goki,
            Lbl_SagyoB_Kanri,
            Lbl_SagyoC,
            Lbl_SagyoC_Goki,
            Lbl_SagyoC_Kanri,
            Lbl_SagyoD,
            Lbl_SagyoD_Goki,
            Lbl_SagyoD_Kanri,
            Lbl_SakubanTitle,
            Lbl_SeihinKbnTitle,
            Lbl_SeisakuOrder,
            Lbl_ShijishoHeader,
            Lbl_ShijishoNo,
            Lbl_ShijishoNoYobidashi,
            Lbl_ShoniDateTitle,
            Lbl_ShoninDate,
            Lbl_ShoninStatusName,
            Lbl_ShoninStatusTitle,
            Lbl_Suetsuke,
            Lbl_TehaiShizi,
            Lbl_Tokki,
            Lbl_TourokuStatusName,
            Lbl_TourokuStatusTitle,
            Lbl_View_Katashiki,
            Lbl_WaitMessage,
            Lbl_WaitingStatus,
            Lbl_mailTehaiGroup,
            Lbl_maileHaishin,
            Pgb_Conversion,
            Pnl_Hoshu,
            Pnl_Mail,
            Pnl_Suetsuke,
            Pnl_TehaiShizi,
            Pnl_WaitMessage,
            Rdb_HoshuHi,
            Rdb_HoshuYo,
            Rdb_SuetsukeHi,
            Rdb_SuetsukeYo,
            Rdb_TehaiShiziKanryo,
            Rdb_TehaiShiziTotyu,
            Spr_ShijishoMeisai,
            Spr_ShijishoMeisai_Sheet1,
            Txt_Biko,
            Txt_BuhinhyoNo,
            Txt_DaisuA,
            Txt_DaisuB,
            Txt_DaisuC,
            Txt_DaisuD,
            Txt_Haifu2,
            Txt_Haifu2Name,
            Txt_Haifu3,
            Txt_Haifu3Name,
            Txt_Haifu4,
            Txt_Haifu4Name,
            Txt_Haifu5,
            Txt_Haifu5Name,
            Txt_Haifu6,
            Txt_Haifu6Name,
            Txt_Haifu7,
            Txt_Haifu7Name,
            Txt_Haifu8,
            Txt_Haifu8Name,
            Txt_Haifu9,
            Txt_Haifu9Name,
            Txt_HaifuHikae,
            Txt_HakkoName,
            Txt_HakkoRiyu,
            Txt_HyomenShori,
            Txt_Jisshi,
            Txt_KanrenShijishoNo1,
            Txt_KanrenShijishoNo2,
            Txt_KanrenShijishoNo3,
            Txt_Katashiki,
            Txt_Magoban,
            Txt_Nonyusaki,
            Txt_SagyoA_Goki,
            Txt_SagyoA_Kanri,
            Txt_SagyoB_Goki,
            Txt_SagyoB_Kanri,
            Txt_SagyoC_Goki,
            Txt_SagyoC_Kanri,
            Txt_SagyoD_Goki,
            Txt_SagyoD_Kanri,
            Txt_Sakuban,
            Txt_ShijishoNoYobidashi,
            Txt_Tehaiseqno,
            Txt_Tokki,
            Txt_View_Katashiki,
        }

        /// <summary>
        /// Column names for the attached-file table that ComplementFileDataTable builds next to the
        /// TBW_FILE_P and TBW_RECORD names.
        /// </summary>
        private enum DATA_TABLE_COLUMN
        {
            RECORD_ID,
            KAITEI_NO,
            FILE_ID,
            FILE_NAME,
            FILE_NAME_DISP,
            MAIN_FILE_FLG,
            DOC_KIND_KBN,
            OI_NO,
            PDF_CHANGE_KBN,
            FILE_MAKE_TIME,
            FILE_UPD_TIME,
            FILE_MAKE_USER_NAME,
            FILE_UPD_USER_NAME,
            LOCAL_PATH,
            SORT_KEY,
            DEL_FLG,
            MOD_FLG,
        }

        /// <summary>
        /// Column positions. Several members share a value (ShijishoNo, KanrenShijishoNo1 and
        /// KanrenShijishoNo2 all equal 29), so converting such a value back to a name yields only
        /// one of them.
        /// </summary>
        public enum ExcelSenIgaiColumn
        {
            ShijishoNo = 29,
            Title = 13,
            Form = 35,
            KanrenShijishoNo1 = 29,
            KanrenShijishoNo2 = 29,
            HakkoRiyu = 13,
            Jisshi = 5,
            BadCode = 25,
            BuhinhyoNo = 13,
            DaisuD = 5,
            DaisuC = 6,
            DaisuB = 7,
            DaisuA = 8,
            Biko = 13,
            HaifusakiHikae = 2,
            HaifusakiKomu = 2,
            HaifusakiSeisaku = 2,
            HaifusakiHinsho = 2,
            HaifusakiShizai = 2,
            HaifusakiService = 2,
            GenzuTeiseiZumi = 2,
            GenzuTeiseiMi = 2,
            GenzuTeiseiHuyou = 2,
            GenzuTeiseiHikaeZumi = 2,
            GenpinShoriShiyo = 2,
            GenpinShoriHaikyaku = 2,
            GenpinShoriRyuuyo = 2,
            GenpinShoriHokan = 2,
            ShijiNaiyoTehai = 2,
            ShijiNaiyoKumitate = 2,
            ShijiNaiyoZutei = 2,
            ShijiNaiyoTeisei = 2,
            ShijiNaiyoKounyu = 2,
            ShijiNaiyoShiken = 2,
            ShijiNaiyoHikiate = 2,
            ShijiNaiyoFurikae = 2,
            ShijiNaiyoTuikakou = 2,
            ShijiNaiyoShukkoReinyu = 2,
            Maisai_Koban = 3,
            Meisai_A = 8,
            Meisai_B = 7,
            Meisai_C = 6,
            Meisai_D = 5,
            Meisai_CODE = 9,
            Meisai_KATABAN = 10,
            Meisai_SAGYO = 15,
            Meisai_HINMEI = 16,
            Meisai_ZAISHITSU = 22,
            Meisai_KATASHIKI = 25,
            Meisai_SOZAI = 31,
            Meisai_SIAGE = 32,
        }

        /// <summary>
        /// Row positions, with shared values as well (DaisuD to DaisuA all equal 6), so a value
        /// does not identify a single member.
        /// </summary>
        public enum ExcelSenIgaiRow
        {
            ShijishoNo = 0,
            Koban = 8,
            MeisaiStart = 10,
            KanrenShijishoNo1 = 1,
            KanrenShijishoNo2 = 2,
            HakkoRiyu = 2,
            Jisshi = 4,
            BadCode = 3,
            BuhinhyoNo = 4,
            DaisuD = 6,
            DaisuC = 6,
            DaisuB = 6,
            DaisuA = 6,
            Biko = 5,
            HaifusakiHikae = 27,
            HaifusakiKomu = 28,
            HaifusakiSeisaku = 29,
            HaifusakiHinsho = 30,
            HaifusakiShizai = 31,
            HaifusakiService = 33,
            GenzuTeiseiZumi = 1,
            GenzuTeiseiMi = 2,
            GenzuTeiseiHuyou = 3,
            GenzuTeiseiHikaeZumi = 4,
            GenpinShoriShiyo = 6,
            GenpinShoriHaikyaku = 7,
            GenpinShoriRyuuyo = 8,
            GenpinShoriHokan = 9,
            ShijiNaiyoTehai = 11,
            ShijiNaiyoKumitate = 12,
            ShijiNaiyoZutei = 13,
            ShijiNaiyoTeisei = 14,
            ShijiNaiyoKounyu = 15,
            ShijiNaiyoShiken = 16,
            ShijiNaiyoHikiate = 17,
            ShijiNaiyoFurikae = 18,
            ShijiNaiyoTuikakou = 19,
            ShijiNaiyoShukkoReinyu = 20,
        }

        /// <summary>
        /// Screen states. dispPreviewDlList collects the four states from TOUROKU_ZUMI onward.
        /// </summary>
        public enum GAMEN_MODE
        {
            SHOKI_HYOUJI,

            SAIBAN_ZUMI,
            MITOUROKU,

            TOUROKU_ZUMI,

            SHOUNIN_CHU,

            SHOUNIN_ZUMI,

            SANSHO
        }

        /// <summary>
        /// InitSpread compares LIST_HORIZONATAL_ALIGNMENT with the names LEFT and CENTER. Any other
        /// text, including RIGHT, gives right alignment.
        /// </summary>
        public enum HORIZONATAL_ALIGNMENT
        {
            LEFT,
            CENTER,
            RIGHT,
        }

        /// <summary>
        /// Second-dimension index into listConfAry. Each row of that array describes one spread
        /// column: label id, bind field, width as integer text, visibility "1" or "0", alignment
        /// name and IME mode name.
        /// </summary>
        public enum ListConfIdx
        {
            LIST_LABEL_ID,
            LIST_BIND_ID,
            LIST_WIDTH,
            LIST_VISIBLE,
            LIST_HORIZONATAL_ALIGNMENT,
            LIST_IME_MODE,
        }

        /// <summary>
        /// Names sent as the ProcType parameter through the Enum overload of SetCommonParams. The
        /// calls in this class use GET_ZOKUSEI, GET_ZOKUSEI_LIST, SEARCH_CHECK_REGISTER and
        /// SEARCH_LATEST_KAITEI.
        /// </summary>
        public enum PROC_TYPE
        {
            LOAD_INS,
            LOAD_UPD,
            GET_SEIHIN_NAME,
            SAIBAN,
            SIYO_IMPORT,
            EXPAND_BUHINHYO,
            GET_ZOKUSEI,
            GET_ZOKUSEI_LIST,
            GET_MAKER,
            GET_BUHINHYO,
            BIFU_UPDATE,
            TEMPLETE_FILE_DOWNLOAD,
            SEISAKU_SHIJI_FILE_DOWNLOAD,
            SEISAKU_SHIJI_FILE_DOWNLOAD_PDF,
            SAVETEMP,
            SAVE,
            SEARCH_ZUBAN_KAITEI,
            SEARCH_CHECK_REGISTER,
            SEARCH_LATEST_KAITEI,
        }

        /// <summary>
        /// Request parameter and response keys. SetParams and DeserializeObject receive these
        /// members. SetZubanZokuseiInfoList uses their ToString as keys in the dictionaries it
        /// sends and reads back, so a member name must match the field name exchanged with the
        /// server.
        /// </summary>
        public enum REQ_SHIJI
        {
            ShijishoNo,
            Record,
            SeihinList,
            BadCodeList,
            BunshoList,
            KbnHaifuDefNameList,
            ShijishoHeader,
            ShijishoMeisai,
            Sakuban,
            Magoban,
            MailHaishinGroupList,
            ZokuseiKaiteiChgList,
            ZenkaitiValue,
            MaileZenkaitiValue,
            ShijishoAddedFiles,
            SeihinKbnId,
            SeihinKbnName,
            BunshoShuruiId,
            BunshoShuruiName,
            MainFileInfo,
            AssyCodeList,
            KbnKanriCodeList,
            KbnGenpinShoriList,
            KbnShijiKbnList,
            IraiTantoCode,
            IraiTanto,
            IraiDate,
            EigyoshoCode,
            BkName,
            UriageTuki,
            SeqNo,
            WarningOKFlg,
            Status,
            OrderMeisai,
            ZubanList,
            LatestKaiteiList,
            NGZubanList,
            OnCheckOutZubanList,
            Zuban,
            Sagyo,
            SuuA,
            SuuB,
            SuuC,
            SuuD,
            Uchisu_A_Flg,
            Uchisu_B_Flg,
            Uchisu_C_Flg,
            Uchisu_D_Flg,
            SelectList,
            TenkaiList,
            MakerList,
            HacchuList,
            KumizuList,
            ZUBAN_ZOKUSEI_LIST,
            KATASHIKI,
            SEIHIN_DAISU,
            NONYU_SAKI,
            KOMOKU_NAME,
            ZUBAN,
            SAGYOU,
            RECORD_ID,
            KAITEI_NO,
            HINMEI,
            KUMIZU_ZUBAN,
            KUMIZU_SAGYO,
            DOC_TYPE,
            SECURITY,
            FILE_FLG,
            ZOKUSEI_KAITEI_NO,
            MAKER_NAME,
            MODEL_NUMBER,
            ROWINDEX,
            CHECK_OUT,
            DATA_KBN,
        }

        public enum SAVE_TYPE
        {
            TEMP_SAVE,
            TEMP_UPLOAD,
            PREVIEW,
            CHECKIN,
        }

        public enum SHIJISHO_HEADER
        {
            SEIHIN_KBN_NAME,
            BUNSHO_SHURUI_NAME,
            LOCAL_FILE_PATH1,
            LOCAL_FILE_PATH2,
            LOCAL_FILE_PATH3,
            LOCAL_FILE_PATH4,
            LOCAL_FILE_PATH5,
            MAILE_HAISHIN_GROUP_NAME,
        }

        /// <summary>
        /// Detail columns referred to by name. OutputCSV, ImportCSV and ComplementMeisaiTable use
        /// ToString of SORT_NO_GAMEN, ZOKUSEI_KAITEI_NO and COPY_FLG_VIEW as DataTable column
        /// names.
        /// </summary>
        public enum SHIJISHO_MEISAI
        {
            KOUBAN,
            ZU,
            ROW_DEL_FLG_VIEW,
            ROW_ADD_FLG_VIEW,
            TEHAI_TORIKESHI_FLG_VIEW,
            COPY_FLG_VIEW,
            RECORD_ID_MEISAI,
            SORT_NO_GAMEN,
            ZUBAN_INFO_GET_FLG,
            DALETE_MARK,
            GROUPING,
            BUNSHO_SHURUI,
            SECURITY,
            FILE_FLG,
            ZOKUSEI_KAITEI_NO,
        }

        public enum SHIJI_CONTEXT
        {
            ADD,
            DEL,
            TEHAI_TORIKESHI,
            TEHAI_TORIKESHI_RESET,
            SAISHUTOKU,
            TENKAI,
            SURYO_KAKKO_CHG,
            DISP_KAITEI_CHG,
            GET_LATEST_KAITEI,
        }

        /// <summary>
        /// Set once in the constructor from the owner's type. isRichu is its negation, so every
        /// owner other than GP0002A_Shijisho takes the isRichu paths.
        /// </summary>
        private bool isKuko { get; set; }
        private bool isRichu => !isKuko;
        /// <summary>
        /// Copied from the owner's DataKbn. SetCommonParams sends it with every request, and
        /// GetBOMJudgeValueList uses it as the key into DicBOMJudge, which holds only "K" and "R";
        /// any other value makes that lookup throw KeyNotFoundException.
        /// </summary>
        private string dataKbn;

        /// <summary>
        /// ToggleControlDisp compares PictureBox.Image with ImgPlus by reference, so the expand
        /// state is recognised only when the box holds this exact instance.
        /// </summary>
        public readonly Image ImgPlus = Resources.expand;
        public readonly Image ImgMinus = Resources.collapse;
        public readonly string[] FilterList = new string[] { ".xls", ".xlsx", ".pdf" };
        /// <summary>
        /// Keyed by data division. IsZubanBOM accepts a row's BUNSHO_SHURUI text when it is in the
        /// list for the current dataKbn.
        /// </summary>
        public readonly Dictionary<string, List<string>> DicBOMJudge = new Dictionary<string, List<string>>()
        {
            { "K", new List<string>() { BOM_VAL_KUKO } },
            { "R", new List<string>() { BOM_VAL_RICHU_1, BOM_VAL_RICHU_2 } },
        };
        /// <summary>
        /// Descriptions of two SECURITY members. HasRecordSecurityUpdate compares a row's SECURITY
        /// cell text with these strings.
        /// </summary>
        public readonly List<string> SecurityUpdList = new List<string>()
        {
            DmsCommonConstValue.SECURITY.KOUZOU.GetDescription(),
            DmsCommonConstValue.SECURITY.KAISHAITEKI.GetDescription(),
        };
        /// <summary>
        /// Screen states listed for preview and download.
        /// </summary>
        public readonly List<GAMEN_MODE> dispPreviewDlList = new List<GAMEN_MODE>
        {
            GAMEN_MODE.TOUROKU_ZUMI,
            GAMEN_MODE.SHOUNIN_CHU,
            GAMEN_MODE.SHOUNIN_ZUMI,
            GAMEN_MODE.SANSHO,
        };

        /// <summary>
        /// The form this helper serves. Control lookups start from owner.panel or owner, and
        /// variant-specific members are reached by casting it.
        /// </summary>
        private DmsBaseForm owner;
        /// <summary>
        /// Shared with the caller through SetColumnIdxInfo, so the writes SetColIdxInfo makes
        /// during InitSpread are visible to the form too. It stays null until set, and every row
        /// helper dereferences it.
        /// </summary>
        private MeisaiColumnIndex idxInfo;
        /// <summary>
        /// Heights captured by SetDefaultSizeInfo. SetDisplayMinSize adds them up.
        /// </summary>
        private SizeInfo sizeInfo;
        #endregion

        #region コンストラクタ        
        /// <summary>
        /// Decides the variant once. An owner of type GP0002A_Shijisho sets isKuko and supplies
        /// DataKbn. Any other owner is cast to GP0002R_Shijisho, so an owner of neither type throws
        /// NullReferenceException when DataKbn is read. The column index map is not set here;
        /// SetColumnIdxInfo must be called before any row helper.
        /// </summary>
        public ShijishoCommonFunc(DmsBaseForm owner)
        {
            this.owner = owner;
            this.sizeInfo = new SizeInfo();

            if (owner is GP0002A_Shijisho kukoWin)
            {
                this.isKuko = true;
                this.dataKbn = kukoWin.DataKbn;
            }
            else
            {
                this.isKuko = false;
                this.dataKbn = (owner as GP0002R_Shijisho).DataKbn;
            }
        }

        #endregion

        #region 共通メソッド

        public void SetColumnIdxInfo(MeisaiColumnIndex idxInfo)
        {
            // Keeps the caller's instance rather than a copy, so the indexes InitSpread fills are
            // shared with the form.
            this.idxInfo = idxInfo;
        }

        #region コントロール取得・設定用メソッド

        /// <summary>
        /// 指定した名前を持つコントロールを再帰的に検索し返す。
        /// </summary>
        /// <typeparam name="T">取得するコントロールの型</typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        public T GetControl<T>(object name)
        {
            // Searches from owner.panel, so controls placed outside that panel are not found by
            // this overload.
            return GetControl<T>(owner.panel, name);
        }

        /// <summary>
        /// 指定した名前を持つ下部コントロールを再帰的に検索し返す。
        /// </summary>
        /// <typeparam name="T">取得するコントロールの型</typeparam>
        /// <param name="parent">検索可能な親</param>
        /// <param name="name"></param>
        /// <returns></returns>
        public T GetControl<T>(Control parent, object name)
        {
            // A name that is not found gives default(T), which is null for control types. Callers
            // such as SetSelectValue and EnableJudgeBtn_DelLastRow use the result without
            // checking.
            Control ctrl = GetControl(parent, name);
            if (ctrl == null)
                return default(T);
            return (T)Convert.ChangeType(ctrl, typeof(T));
        }

        /// <summary>
        /// 指定した名前を持つ下部コントロールを再帰的に検索し返す。
        /// TableLayoutPanelとFlowLayoutPanel,Groupbox内のコントロールを検索可能。
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public Control GetControl(Control parent, object name)
        {
            // Controls.Find with searchAllChildren set to true already descends through every
            // child level. When several controls share the name, the first one in the array Find
            // returns wins.
            Control[] ctrList = parent.Controls.Find(name.ToString(), true);
            if (ctrList.Length > 0)
            {
                return ctrList[0];
            }
            else
            {
                foreach (Control ctr in parent.Controls)
                {
                    // Fallback reached only when Find returned nothing. It recurses only into
                    // TableLayoutPanel, FlowLayoutPanel and GroupBox children and returns null
                    // when none of them yields a match.
                    if (ctr is TableLayoutPanel || ctr is FlowLayoutPanel || ctr is GroupBox)
                    {
                        Control res = GetControl(ctr, name);
                        if (res != null)
                            return res;
                    }
                }
                return null;
            }
        }

        public string GetText(CONTROL ctrlName)
        {
            // Enum overload. The member name is the control name.
            return GetText(ctrlName.ToString());
        }

        public string GetText(string ctrlName)
        {
            // Searches from the owner form itself rather than owner.panel. A missing control or a
            // null Text gives an empty string, so OutputCSV can read controls of either variant
            // without checks.
            Control ctrl = GetControl(owner, ctrlName);
            return ctrl?.Text ?? string.Empty;
        }

        public bool GetChecked(CONTROL ctrlName)
        {
            // A missing control, or one that is neither a CheckBox nor a RadioButton, reads as
            // false. OutputCSV relies on this for controls that exist in only one variant.
            Control ctrl = GetControl(owner.panel, ctrlName);
            if (ctrl == null)
                return false;

            if (ctrl is CheckBox cb)
            {
                return cb.Checked;
            }
            else if (ctrl is RadioButton rb)
            {
                return rb.Checked;
            }
            return false;
        }

        public void SetTextValue(CONTROL ctrlName, string value)
        {
            SetTextValue(ctrlName.ToString(), value);
        }


        public void SetTextValue(string ctrlName, string value)
        {
            // Sets Text on the first control with that name. There is no null check, so a name
            // missing from the form throws NullReferenceException.
            GetControl(owner.panel, ctrlName).Text = value;
        }


        public void SetTextValue(JToken header, CONTROL ctrlName, object valueName)
        {
            // Reads the named property from the JSON header. For a JObject, a missing key gives a
            // null token, and calling ToString on it throws.
            SetTextValue(ctrlName, header[valueName.ToString()].ToString());
        }

        public void SetSelectValue(CONTROL ctrlName, string value)
        {
            // Sets SelectedValue, so the value must match the value column chosen when SetComboBox
            // bound the list.
            this.GetControl<DmsComboBox>(owner.panel, ctrlName).SelectedValue = value;
        }

        public void SetSelectValue(JToken header, CONTROL ctrlName, object valueName)
        {
            SetSelectValue(ctrlName, header[valueName.ToString()].ToString());
        }

        public void SetCheck(CONTROL ctrlName, bool value)
        {
            // Silently does nothing when the control is missing or is neither a CheckBox nor a
            // RadioButton.
            Control ctrl = GetControl(owner.panel, ctrlName);
            if (ctrl is CheckBox cb)
            {
                cb.Checked = value;
            }
            else if (ctrl is RadioButton rb)
            {
                rb.Checked = value;
            }
        }

        public DataTable GetDataTable(DmsWebRequest req, object paramName)
        {
            // Deserializes the response entry named by ToString of paramName into a DataTable.
            return req.DeserializeObject<DataTable>(paramName.ToString());
        }

        public void SetComboBox(DmsComboBox con, DataTable src, object dispColName, object valueColName)
        {
            //前のデータを削除してからリスト取得
            con.Init();
            //Combobox設定
            con.setDataTable(src, dispColName.ToString(), valueColName.ToString());
        }

        public void SetComboBox(DmsWebRequest req, string srcParam, string conParam, string dispColName, string valueColName, string lastInputParam = null)
        {
            // Rebinds the combo box named conParam to the srcParam table, then optionally restores
            // the previous input.
            DataTable conData = GetDataTable(req, srcParam);
            DmsComboBox con = GetControl<DmsComboBox>(owner.panel, conParam);
            SetComboBox(con, conData, dispColName, valueColName);

            //初期値
            if (lastInputParam != null)
            {
                // The previous input is applied as Text, not SelectedValue, and only when it is
                // not blank. A blank value leaves the selection setDataTable produced.
                string lastInput = req.DeserializeObject<string>(lastInputParam);
                if (!string.IsNullOrWhiteSpace(lastInput))
                {
                    con.Text = lastInput;
                }
            }
        }

        public void SetComboBox(DmsWebRequest req, object srcParam, object conParam, object dispColName, object valueColName, object lastInputParam = null)
        {
            // Converts enum arguments to their member names. A null lastInputParam stays null so
            // no previous value is restored.
            string lastInput = lastInputParam == null ? null : lastInputParam.ToString();
            SetComboBox(req, srcParam.ToString(), conParam.ToString(), dispColName.ToString(), valueColName.ToString(), lastInput);
        }

        public FlowLayoutPanel GetHaifuSakiPanel()
        {
            // Unlike the getters below, this uses no null-conditional access, so an owner that
            // fails the cast throws here.
            return isKuko ? (owner as GP0002A_Shijisho).Lay_Haifusaki : (owner as GP0002R_Shijisho).Lay_Haifusaki;
        }

        /// <summary>
        /// 明細スプレッドを返します
        /// </summary>
        /// <returns></returns>
        public DmsSpread GetMeisaiSpread()
        {
            // Returns null when the owner is not the expected variant. GetMeisaiSheet and most row
            // helpers dereference the result directly.
            return isKuko ? (owner as GP0002A_Shijisho)?.Spr_ShijishoMeisai : (owner as GP0002R_Shijisho)?.Spr_ShijishoMeisai;
        }

        /// <summary>
        /// 明細スプレッドのアクティブシートを返します
        /// </summary>
        /// <returns></returns>
        public SheetView GetMeisaiSheet()
        {
            // Every row helper reaches cells through this ActiveSheet, so only the active sheet of
            // the spread is read or written.
            return GetMeisaiSpread().ActiveSheet;
        }

        public DrawingManagement.Form.UcUploadAddedFiles GetSubFileControl()
        {
            return isKuko ? (owner as GP0002A_Shijisho)?.Con_AddedFiles : (owner as GP0002R_Shijisho)?.Con_AddedFiles;
        }

        public DmsPanel GetPdfConvertMsgPanel()
        {
            return isKuko ? (owner as GP0002A_Shijisho)?.Pnl_WaitMessage : (owner as GP0002R_Shijisho)?.Pnl_WaitMessage;
        }

        public string GetShijishoRecordId()
        {
            // The PARAM_ID of the owning form. ImportCSV writes it into RECORD_ID of each imported
            // row, and CreateDmsFileUploadItem puts it on each PDF upload item.
            return isKuko ? (owner as GP0002A_Shijisho)?.PARAM_ID : (owner as GP0002R_Shijisho)?.PARAM_ID;
        }

        public string GetShijishoNo()
        {
            // Text of the header label. OutputCSV writes it into the CSV, uses it in the default
            // file name, and ShowKaiteiChangeList passes it to the sub window.
            return isKuko ? (owner as GP0002A_Shijisho).Lbl_ShijishoNo.Text : (owner as GP0002R_Shijisho).Lbl_ShijishoNo.Text;
        }

        public string GetSeihinKbn()
        {
            return isKuko ? (owner as GP0002A_Shijisho).Cmb_SeihinKbn.Text : (owner as GP0002R_Shijisho).Cmb_SeihinKbn.Text;
        }

        public string GetBunshoShurui()
        {
            return isKuko ? (owner as GP0002A_Shijisho).Cmb_Bunsho.Text : (owner as GP0002R_Shijisho).Cmb_Bunsho.Text;
        }

        public string GetSakuban()
        {
            return isKuko ? (owner as GP0002A_Shijisho).Txt_Sakuban.Text : (owner as GP0002R_Shijisho).Txt_Sakuban.Text;
        }

        public string GetMagoban()
        {
            return isKuko ? (owner as GP0002A_Shijisho).Txt_Magoban.Text : (owner as GP0002R_Shijisho).Txt_Magoban.Text;
        }

        public void EnableJudgeBtn_DelLastRow()
        {
            // The button that deletes the last row is enabled only while the sheet has at least
            // one row.
            GetControl<DmsButton>(CONTROL.Btn_DelLastRow).Enabled = GetMeisaiSheet().RowCount > 0;
        }

        public string GetCellText(int rowIdx, int colIdx)
        {
            return GetCellText(GetMeisaiSpread(), rowIdx, colIdx);
        }

        public string GetCellText(DmsSpread spread, int rowIdx, int colIdx)
        {
            return GetCellText(spread.ActiveSheet, rowIdx, colIdx);
        }

        public string GetCellText(SheetView wkSheet, int rowIdx, int colIdx)
        {
            Cell cell = wkSheet.Cells[rowIdx, colIdx];
            // Returns the cell's formatted Text, or an empty string when it is null, so callers
            // can use Equals without null checks.
            return wkSheet.Cells[rowIdx, colIdx].Text ?? string.Empty;
        }

        public void SetCellText(SheetView wkSheet, int rowIdx, int colIdx, string value)
        {
            // SetText goes through the cell's formatter. A null value is stored as an empty
            // string.
            wkSheet.SetText(rowIdx, colIdx, value ?? string.Empty);
        }

        public void SetCellText(int rowIdx, int colIdx, string value)
        {
            SetCellText(GetMeisaiSheet(), rowIdx, colIdx, value);
        }

        public string GetZuban(int rowIdx)
        {
            // The row helpers below read through idxInfo, so they give correct columns only after
            // InitSpread has filled it.
            return GetCellText(rowIdx, idxInfo.ZUBAN);
        }

        public string GetSagyo(int rowIdx)
        {
            return GetCellText(rowIdx, idxInfo.SAGYO);
        }

        public string GetMeisaiRecordId(int rowIdx)
        {
            return GetCellText(rowIdx, idxInfo.RECORD_ID_MEISAI);
        }

        public bool IsTehaiTorikeshiRow(int rowIdx)
        {
            // True only when the flag cell holds exactly "1".
            return GetCellText(rowIdx, idxInfo.TEHAI_TORIKESHI_FLG).Equals(VISIBLE.ON);
        }

        public bool HasMeisaiRecordId(int rowIdx)
        {
            // A row counts as linked to a record when RECORD_ID_MEISAI holds any non-blank text.
            return !string.IsNullOrWhiteSpace(GetMeisaiRecordId(rowIdx));
        }

        public bool HasFile(int rowIdx)
        {
            // A value of "1" in FILE_FLG marks a row whose record has a file. Together with
            // HasRecordSecurity it decides whether ZU is unlocked.
            return GetCellText(rowIdx, idxInfo.FILE_FLG).Equals(VISIBLE.ON);
        }

        public bool HasRecordSecurity(int rowIdx)
        {
            // Any non-blank SECURITY value counts, without checking what it is.
            return !string.IsNullOrWhiteSpace(GetCellText(rowIdx, idxInfo.SECURITY));
        }

        public bool HasRecordSecurityUpdate(int rowIdx)
        {
            // True only for the two SECURITY descriptions in SecurityUpdList.
            return SecurityUpdList.Contains(GetCellText(rowIdx, idxInfo.SECURITY));
        }

        public List<string> GetBOMJudgeValueList()
        {
            // Looks up the list for the current dataKbn. A dataKbn other than "K" or "R" throws
            // KeyNotFoundException.
            return this.DicBOMJudge[this.dataKbn];
        }

        public bool IsZubanBOM(int rowIdx)
        {
            string kbnName = GetCellText(rowIdx, idxInfo.BUNSHO_SHURUI);
            // With dataKbn "R", a row whose BUNSHO_SHURUI text equals BOM_VAL_RICHU_2 counts as a
            // BOM row, while BOM_VAL_KUKO does not.
            return GetBOMJudgeValueList().Contains(kbnName);
        }


        public void SetCommonParams(DmsWebRequest req, string procType, WebAPIDefine? api = null)
        {
            // Every request gets the DPK9301 API unless another is passed, plus DATA_KBN. ProcType
            // is added only when procType is not blank.
            req.WebAPI = api ?? WebAPIDefine.DPK9301;
            req.SetParams(REQ_SHIJI.DATA_KBN, dataKbn);
            if (!string.IsNullOrWhiteSpace(procType))
            {
                req.SetParams(ConstValueParking.ReqParams.ProcType, procType);
            }
        }

        public void SetCommonParams(DmsWebRequest req, Enum procType, WebAPIDefine? api = null)
        {
            // A null enum gives a null string, which the string overload treats as no ProcType.
            string procTypeStr = procType?.ToString();
            SetCommonParams(req, procTypeStr, api);
        }

        #endregion

        public Dictionary<string, string> SelectZokusei(string kataban, string sagyo, string suuA, string suuB, string suuC, string suuD, string uchisu_A_Flg, string uchisu_B_Flg, string uchisu_C_Flg, string uchisu_D_Flg)
        {
            using (DmsWebRequest req = new DmsWebRequest(owner))
            {
                // Single-row lookup. It sends ZUBAN, SAGYO, the four numbers with parentheses
                // removed and four "1"/"0" flags that say whether each number was parenthesised.
                SetCommonParams(req, PROC_TYPE.GET_ZOKUSEI);
                req.ProcId = ProcDefine.P0002_WIN;
                req.ProcName = DmsLanguage.GetText(LabelId.ZUBAN_KENS);
                req.SetParams(REQ_SHIJI.Zuban, kataban);
                req.SetParams(REQ_SHIJI.Sagyo, sagyo);
                req.SetParams(REQ_SHIJI.SuuA, suuA);
                req.SetParams(REQ_SHIJI.SuuB, suuB);
                req.SetParams(REQ_SHIJI.SuuC, suuC);
                req.SetParams(REQ_SHIJI.SuuD, suuD);
                req.SetParams(REQ_SHIJI.Uchisu_A_Flg, uchisu_A_Flg);
                req.SetParams(REQ_SHIJI.Uchisu_B_Flg, uchisu_B_Flg);
                req.SetParams(REQ_SHIJI.Uchisu_C_Flg, uchisu_C_Flg);
                req.SetParams(REQ_SHIJI.Uchisu_D_Flg, uchisu_D_Flg);
                var result = req.DoPostAsync(true);

                if (result.Result)
                {
                    // A non-blank ResMessageId means the server answered with a message instead of
                    // data. That is returned as null, the same as a failed post.
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        return null;
                    }
                    else
                    {
                        List<Dictionary<string, string>> selectedValue = req.DeserializeObject<List<Dictionary<string, string>>>(REQ_SHIJI.ZUBAN_ZOKUSEI_LIST);
                        // Only the first entry is used. An empty list falls through to the final
                        // return null.
                        if (selectedValue.Count >= 1)
                        {
                            return selectedValue[0];
                        }
                    }
                }
            }
            return null;
        }

        public List<Dictionary<string, string>> SelectZokuseiList(List<Dictionary<string, string>> selectList)
        {
            using (DmsWebRequest req = new DmsWebRequest(owner))
            {
                // Batch form of SelectZokusei. Each dictionary in selectList carries a "rowIndex"
                // entry, and SetZubanZokuseiInfoList expects it echoed back to place each result
                // on its row.
                SetCommonParams(req, PROC_TYPE.GET_ZOKUSEI_LIST);

                req.ProcId = ProcDefine.P0002_WIN;
                req.ProcName = DmsLanguage.GetText(LabelId.ZUBAN_KENS);

                req.SetParams(REQ_SHIJI.SelectList, selectList);

                var result = req.DoPostAsync(true);

                if (result.Result)
                {
                    // A server message gives null, the same as a failed post, and the caller then
                    // clears every requested row.
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        return null;
                    }
                    else
                    {
                        List<Dictionary<string, string>> selectedValue = req.DeserializeObject<List<Dictionary<string, string>>>(REQ_SHIJI.ZUBAN_ZOKUSEI_LIST);
                        return selectedValue;
                    }
                }
            }
            return null;
        }

        public void DispKaiteiChange(object sender, EventArgs e)
        {
            try
            {
                // Event-handler wrapper. Exceptions are reported through DmsSendException instead
                // of leaving the event handler.
                DispKaiteiChangeMeisaiList();
            }
            catch (Exception ex)
            {
                DmsSendException.doAsyncShow(ex, owner.GamenId.GetDescription());
            }
        }

        public void DispKaiteiChangeMeisaiList()
        {
            // Collects the distinct non-blank ZUBAN values of every row and shows E0112 when there
            // are none.
            List<string> zubanList = GetZubanList();
            if (zubanList.Count == 0)
            {
                DMSMessageBox.ShowMessage("E0112", DmsLanguage.GetText(LabelId.ZUBAN), DmsLanguage.GetText(LabelId.KAKUNIN));
                return;
            }
            List<LatestKaiteiInfo> latestInfo = GetLatestDispKaitei(zubanList);
            // Null means the request failed or returned a message. Nothing on the sheet is touched
            // in that case.
            if (latestInfo == null)
                return;
            // isRefresh is false, so the edited ZOKUSEI_KAITEI_NO cells keep their values, and the
            // returned table lists the rows whose value differs from the server's latest revision.
            DataTable changeMeisai = SetLatestKaiteiInfo(latestInfo, false, true);
            if (changeMeisai.Rows.Count > 0)
            {
                ShowKaiteiChangeList(changeMeisai);
            }
        }

        public void GetLatestKaitei(object sender, EventArgs e)
        {
            try
            {
                // The sender must be a ToolStripItem. When its text equals the ZEN_ITI label every
                // row is refreshed; otherwise only the selection is.
                bool isAllRow = DmsLanguage.GetText(LabelId.ZEN_ITI).Equals((sender as ToolStripItem).Text);
                RefreshLatestKaitei(isAllRow);
            }
            catch (Exception ex)
            {
                DmsSendException.doAsyncShow(ex, owner.GamenId.GetDescription());
            }
        }

        public void RefreshLatestKaitei(bool isAllRow)
        {
            // from and to form a half-open row range [from, to).
            int from = 0, to = 1;
            List<string> zubanList;
            SheetView wkSheet = GetMeisaiSheet();
            if (isAllRow)
            {
                from = 0;
                to = wkSheet.Rows.Count;
            }
            else
            {
                // No selection means only the active row. A Row of -1 means whole columns are
                // selected, so every row is used. Otherwise, for example, Row 3 with RowCount 3
                // gives from 3 and to 6.
                CellRange range = wkSheet.GetSelection(0);
                if (range == null)
                {
                    from = wkSheet.ActiveRowIndex;
                    to = from + 1;
                }
                else
                {
                    if (range.Row == -1)
                    {
                        from = 0;
                        to = wkSheet.Rows.Count;
                    }
                    else
                    {
                        from = range.Row;
                        to = from + range.RowCount;
                    }
                }
            }
            zubanList = GetZubanList(from, to);
            if (zubanList.Count == 0)
            {
                DMSMessageBox.ShowMessage("E0112", DmsLanguage.GetText(LabelId.TEHAI_KONKAI_ICHIJI), DmsLanguage.GetText(LabelId.KAKUNIN));
                return;
            }
            List<LatestKaiteiInfo> latestInfo = GetLatestDispKaitei(zubanList);
            if (latestInfo == null)
                return;
            // isRefresh is true, so ZOKUSEI_KAITEI_NO is overwritten with the latest revision as
            // well as the record id, record revision, security and file flag.
            SetLatestKaiteiInfo(latestInfo, true, false, from, to);
        }

        public void SuryoKakkoChange(object sender, EventArgs e)
        {
            try
            {
                // Event-handler wrapper that reports exceptions instead of letting them escape the
                // event.
                SuryoKakkoChange();
            }
            catch (Exception ex)
            {
                DmsSendException.doAsyncShow(ex, owner.GamenId.GetDescription());
            }
        }

        public void SuryoKakkoChange()
        {
            DmsSpread sp = GetMeisaiSpread();
            SheetView wkSheet = GetMeisaiSheet();

            DataTable meisai = (DataTable)wkSheet.DataSource;

            CellRange range = wkSheet.GetSelection(0);

            // With no selection, only the active row is processed. A Row of -1 means whole columns
            // are selected and every row is processed.
            int from = range?.Row ?? wkSheet.ActiveRowIndex;
            int selectedRowCount = range?.RowCount ?? 1;

            if (range != null && range.Row == -1)
            {
                from = 0;
                selectedRowCount = wkSheet.Rows.Count;
            }

            int endRow = from + selectedRowCount;

            List<int> targetColList = new List<int>() {
                idxInfo.A
                , idxInfo.B
                , idxInfo.C
                , idxInfo.D,
            };

            // Toggles parentheses on the A to D cells of the chosen rows: "5" becomes "(5)" and
            // "(5)" becomes "5". Blank cells and cells that fail InspectionNumberFormat, such as
            // "abc", are left unchanged.
            for (int row = from; row < endRow; row++)
            {
                foreach (int col in targetColList)
                {
                    string text = GetCellText(wkSheet, row, col);

                    //空白処理
                    if (string.IsNullOrWhiteSpace(text))
                        continue;

                    //数字チェック
                    string validNumber = InspectionNumberFormat(text, isCheckUchisuu: true);
                    if (string.IsNullOrWhiteSpace(validNumber))
                        continue;

                    //内数判定
                    text = IsUchisuu(text) ? validNumber : $"({validNumber})";

                    //更新
                    SetCellText(wkSheet, row, col, text);
                }
            }
        }

        public DataTable SetKouban(DataTable dt)
        {
            int kouban = 1;
            foreach (DataRow row in dt.Rows)
            {
                // Writes 1, 2, 3 and so on into KOUBAN in the table's current row order. The table
                // must have a KOUBAN column, because the DataRow indexer throws ArgumentException
                // for an unknown name.
                row["KOUBAN"] = kouban;
                kouban++;
            }
            return dt;
        }

        public bool IsClipBoardProc(KeyEventArgs e, out KEY_TYPE type)
        {
            // KeyData is compared exactly, so Ctrl+Shift+C or Shift+Delete do not match. When the
            // method returns false, type is left as COPY and means nothing.
            bool isProc = false;
            type = KEY_TYPE.COPY;
            if (e.KeyData == (Keys.Control | Keys.C))
            {
                isProc = true;
            }
            else if (e.KeyData == (Keys.Control | Keys.X))
            {
                isProc = true;
                type = KEY_TYPE.CUT;
            }
            else if (e.KeyData == (Keys.Control | Keys.V))
            {
                isProc = true;
                type = KEY_TYPE.PASTE;
            }
            else if (e.KeyData == Keys.Delete)
            {
                isProc = true;
                type = KEY_TYPE.DELETE;
            }

            return isProc;
        }

        /// <summary>
        /// RowTo and ColTo are exclusive ends. Loops run from From up to, but not including, To.
        /// </summary>
        public enum KEY_RANGE
        {
            RowFrom = 0,
            RowTo = 1,
            ColFrom = 2,
            ColTo = 3
        }

        /// <summary>
        /// The numeric order matters: MeisaiCheckAndCopy treats any value above CUT (PASTE and
        /// DELETE) as needing only the column check, not a copy string.
        /// </summary>
        public enum KEY_TYPE
        {
            COPY = 0,
            CUT = 1,
            PASTE = 2,
            DELETE = 3
        }

        public Dictionary<KEY_RANGE, int> GetSelectedRange(CellRange range)
        {
            // Convenience overload that drops the visible-column map.
            return GetSelectedRange(range, out _);
        }

        public Dictionary<KEY_RANGE, int> GetSelectedRange(CellRange range, out Dictionary<string, int> visibleColList)
        {
            GetSelectedRange(range, out Dictionary<KEY_RANGE, int> rangeFromTo, out visibleColList);
            return rangeFromTo;
        }

        public void GetSelectedRange(CellRange range
            , out Dictionary<KEY_RANGE, int> rangeFromTo
            , out Dictionary<string, int> visibleColList)
        {
            // Turns a spread selection into clamped half-open row and column ranges restricted to
            // the span of visible columns.
            SheetView wkSheet = GetMeisaiSheet();
            rangeFromTo = new Dictionary<KEY_RANGE, int>();

            visibleColList = GetVisibleColList(out int colFirst, out int colLast);


            int rowFrom, rowCount;      // 範囲行目
            int colFrom, colCount;      // 範囲列目

            if (range == null)
            {
                // With no selection, the range is the single active cell.
                rowFrom = wkSheet.ActiveRowIndex;
                rowCount = 1;

                colFrom = wkSheet.ActiveColumnIndex;
                colCount = 1;
            }
            else
            {
                rowFrom = range.Row;
                rowCount = range.RowCount;

                colFrom = range.Column;
                colCount = range.ColumnCount;

                // A negative start or count marks a whole-column selection, so every row is taken.
                if (rowFrom < 0 || rowCount < 0)
                {
                    rowFrom = 0;
                    rowCount = wkSheet.Rows.Count;
                }
                // A whole-row selection spans from the first to the last visible column.
                if (colFrom < 0 || colCount < 0)
                {
                    colFrom = colFirst;
                    colCount = colLast - colFirst + 1;
                }

                // A start left of the first visible column is moved to it. A start beyond the last
                // visible column becomes that column with a width of one.
                if (colFrom < colFirst)
                {
                    colFrom = colFirst;
                }
                else if (colFrom > colLast)
                {
                    colFrom = colLast;
                    colCount = 1;
                }
            }

            int rowTo = rowFrom + rowCount;
            // Ends are capped at the sheet's row count and one past the last visible column. For
            // example, with 10 rows, Row 8 and RowCount 5 give RowTo 10; with visible columns 2 to
            // 7, Column 5 and ColumnCount 10 give ColTo 8.
            rowTo = Math.Min(wkSheet.Rows.Count, rowTo);

            int colTo = colFrom + colCount;
            colTo = Math.Min(colLast + 1, colTo);

            rangeFromTo.Add(KEY_RANGE.RowFrom, rowFrom);
            rangeFromTo.Add(KEY_RANGE.RowTo, rowTo);
            rangeFromTo.Add(KEY_RANGE.ColFrom, colFrom);
            rangeFromTo.Add(KEY_RANGE.ColTo, colTo);
        }

        public Dictionary<string, int> GetVisibleColList(out int colFirst, out int colLast)
        {
            Dictionary<string, int> visibleColList = new Dictionary<string, int>();
            // Both bounds stay -1 when no column is visible.
            colFirst = colLast = -1;
            SheetView wkSheet = GetMeisaiSheet();

            for (int col = 0; col < wkSheet.Columns.Count; col++)
            {
                if (wkSheet.Columns[col].Visible)
                {
                    if (colFirst == -1) colFirst = col;
                    colLast = col;
                    // Keyed by DataField. Two visible columns with the same DataField make Add
                    // throw ArgumentException.
                    visibleColList.Add(wkSheet.Columns[col].DataField, col);
                }
            }
            return visibleColList;
        }

        public List<int> GetVisibleColListAfter(int colFrom)
        {
            // Visible columns at or to the right of colFrom, in sheet order. SetPasteValueList
            // maps the j-th pasted value to the j-th entry, so hidden columns take no values.
            SheetView wkSheet = GetMeisaiSheet();
            List<int> visibleColList = new List<int>();
            for (int col = 0; col < wkSheet.Columns.Count; col++)
            {
                if (!wkSheet.Columns[col].Visible)
                    continue;

                if (colFrom <= col)
                    visibleColList.Add(col);
            }
            return visibleColList;
        }

        public bool MeisaiCheckAndCopy(SheetView wkSheet, KEY_TYPE type, out string copyString)
        {
            copyString = string.Empty;

            // Only the first selection range is used. When there is none, GetSelectedRange falls
            // back to the active cell.
            CellRange range = wkSheet.GetSelection(0);

            GetSelectedRange(range, out var rangeFromTo, out var visibleColList);
            int colFrom = rangeFromTo[KEY_RANGE.ColFrom];
            int rowFrom = rangeFromTo[KEY_RANGE.RowFrom];


            // Only the starting column is checked. A selection starting on ZU or on a button or
            // hyperlink column is refused for all four operations, with EP0031 naming that
            // column's header.
            bool isSpecialCol = (idxInfo.ZU == colFrom);
            if (wkSheet.Columns[colFrom].CellType != null)
            {
                if (wkSheet.Columns[colFrom].CellType is ButtonCellType ||
                    wkSheet.Columns[colFrom].CellType is HyperLinkCellType)
                {
                    isSpecialCol = true;
                }
            }

            if (isSpecialCol)
            {
                string colName = wkSheet.ColumnHeader.Cells[0, colFrom].Text;
                string msgId = "EP0031";
                DMSMessageBox.ShowMessage(msgId, colName);

                return false;
            }

            // PASTE and DELETE only need the column check above. Copy and cut go on to build the
            // text.
            if ((int)type > (int)KEY_TYPE.CUT)
                return true;

            StringBuilder copyData = new StringBuilder();

            int rowTo = rangeFromTo[KEY_RANGE.RowTo];
            int colTo = rangeFromTo[KEY_RANGE.ColTo];

            // Rows are joined with AppendLine, which adds Environment.NewLine, and cells with
            // tabs; this is the layout GetClipboardPasteString reads back. Hidden columns are
            // skipped.
            for (int row = rowFrom; row < rowTo; row++)
            {
                if (row != rowFrom)
                {
                    copyData.AppendLine();
                }

                for (int col = colFrom; col < colTo; col++)
                {
                    if(!wkSheet.Columns[col].Visible)
                        continue;

                    if (col != colFrom)
                    {
                        copyData.Append("\t");
                    }

                    ICellType ct = wkSheet.Columns[col].CellType;
                    string value = GetCellText(row, col);

                    //コピー時にボタンをコピーされた時に、Falseを表示しないために
                    if (ct is CheckBoxCellType)
                    {
                        // Checkbox cells copy as "1" or "0". Text that does not parse as a boolean
                        // copies as "0".
                        if (bool.TryParse(value, out var result))
                        {
                            value = result ? VISIBLE.ON : VISIBLE.OFF;
                        }
                        else
                        {
                            value = "0";
                        }
                    }
                    else if (ct is ButtonCellType || ct is HyperLinkCellType)
                    {
                        // Buttons, hyperlinks and ZU copy as empty text, so the following cells
                        // keep their column positions.
                        value = string.Empty;
                    }
                    else if (col == idxInfo.ZU)
                    {
                        value = string.Empty;
                    }

                    copyData.Append(value);
                }
            }

            copyString = copyData.ToString();
            return true;
        }


        public List<string> GetResetValueList(Dictionary<KEY_RANGE, int> range)
        {
            // Delete-key handler: clears the editable, non-blank text cells in the range and
            // returns their positions as "row,col" strings, such as "3,7".
            SheetView wkSheet = GetMeisaiSheet();
            List<string> resetIdxList = new List<string>();
            int rowFrom = range[KEY_RANGE.RowFrom];
            int rowTo = range[KEY_RANGE.RowTo];
            int colFrom = range[KEY_RANGE.ColFrom];
            int colTo = range[KEY_RANGE.ColTo];
            for (int row = rowFrom; row < rowTo; row++)
            {
                // Recomputes each row's locks from its current flags first, so the Locked test
                // below reflects the latest state.
                EnabledShijishoMaisaiSpread(row);
                for (int col = colFrom; col < colTo; col++)
                {
                    if (!wkSheet.Columns[col].Visible)
                        continue;

                    // Hyperlink, button and checkbox columns and ZU are never cleared.
                    if ((wkSheet.Columns[col].CellType is HyperLinkCellType)
                        || (wkSheet.Columns[col].CellType is ButtonCellType)
                        || (wkSheet.Columns[col].CellType is CheckBoxCellType)
                    )
                        continue;

                    if (col == idxInfo.ZU)
                        continue;

                    if (!wkSheet.Cells[row, col].Locked)
                    {
                        if (!string.IsNullOrWhiteSpace(wkSheet.Cells[row, col].Text))
                        {
                            wkSheet.Cells[row, col].ResetValue();
                            resetIdxList.Add(row.ToString() + "," + col.ToString());
                        }
                    }
                }
            }

            return resetIdxList;
        }

        public bool GetClipboardPasteString(out string[][] res)
        {
            res = null;
            // Returns false without setting res when the clipboard holds no text. Rows may have
            // different lengths.
            if (Clipboard.ContainsText())
            {
                // EXCELのフィルハンドル（ExcelXmlFmt Clipboard形式）の場合
                if (Clipboard.ContainsData(XmlFmt))
                {
                    // FilHandleのコピーの場合
                    string textFromClipboard = Clipboard.GetText();

                    // Excel text ends with a newline, so splitting leaves an empty last element.
                    // It is dropped: "a\tb\r\nc\td\r\n" gives 2 rows, not 3.
                    string[] lines = textFromClipboard.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                    bool endWithNewLine = textFromClipboard.EndsWith(Environment.NewLine);
                    int rowCount = lines.Length - (endWithNewLine ? 1 : 0);
                    int colCount = lines[0].Split('\t').Length;
                    res = new string[rowCount][];
                    for (int row = 0; row < rowCount; row++)
                    {
                        string[] cells = lines[row].Split('\t');
                        res[row] = cells;
                    }
                }
                else
                {
                    // 通常のコピーの場合
                    string textFromClipboard = Clipboard.GetText();

                    List<string[]> values = new List<string[]>();
                    int maxLen = 0;
                    // 改行を"\r\n","\r","\n"のぜんぶで扱える
                    using (var reader = new StringReader(textFromClipboard))
                    {
                        while (true)
                        {
                            // StringReader.ReadLine accepts "\r\n", "\r" or "\n" and returns null
                            // after the last line, so a trailing newline adds no empty row.
                            var line = reader.ReadLine();
                            if (line == null) break;
                            var elms = line.Split('\t');
                            values.Add(elms);
                            maxLen = Math.Max(maxLen, elms.Length);
                        }
                    }

                    // 2次元配列の作成
                    var array = new string[values.Count][];
                    for (int i = 0; i < values.Count; i++)
                    {
                        array[i] = values[i];
                    }
                    res = array;
                }
                return true;
            }
            return false;
        }

        public void SetPasteValueList(string[][] arr, int rowFrom, int colFrom)
        {
            // Writes a block of pasted text starting at rowFrom and colFrom. Values beyond the
            // number of visible columns to the right are dropped.
            List<int> enableColumnList = GetVisibleColListAfter(colFrom);
            SheetView wkSheet = GetMeisaiSheet();
            for (var i = 0; i < arr.Length; i++)
            {
                // 貼り付けに使用する行
                int row = rowFrom + i;

                // 貼り付けている列
                string[] values = arr[i];

                // Each target row's locks are refreshed before the Locked test.
                EnabledShijishoMaisaiSpread(row);

                int nextColIdx = colFrom;
                for (int j = 0; j < values.Length; j++)
                {
                    if(j >= enableColumnList.Count)
                        break;

                    // 実際に貼り付けするcol
                    int col = enableColumnList[j];

                    ICellType cType = wkSheet.Columns[col].CellType;
                    Cell cell = wkSheet.Cells[row, col];

                    //固定セルは、貼り付け対象から外す
                    if (cell.Locked)
                        continue;

                    if(cType is HyperLinkCellType || cType is ButtonCellType)
                        continue;

                    if(col == idxInfo.ZU)
                        continue;

                    //貼り付け対象が変更前と一緒のデータ
                    var bCheckBox = cType is CheckBoxCellType;
                    // Checkbox cells are compared as "1" or "0", so a cell whose Text is "True"
                    // matches a pasted "1" and is skipped. Other cells are compared by Text.
                    string oldValue = bCheckBox ? (bool.TryParse(cell.Text, out var bChecked) && bChecked) ? VISIBLE.ON : VISIBLE.OFF : cell.Text;
                    // Line breaks inside a pasted value become spaces before comparing and
                    // writing.
                    string newValue = ReplaceLineBreak(values[j] ?? string.Empty, " ");
                    if (string.Equals(oldValue, newValue))
                        continue;

                    bool isNotPasteCol = true;
                    if (bCheckBox)
                    {
                        // Only exactly "1" checks the box. Any other text unchecks it.
                        cell.Value = newValue.Equals(VISIBLE.ON);
                    }
                    else if (isRichu && col == idxInfo.SHIJI_KBN)
                    {
                        ComboBoxCellType ct = (ComboBoxCellType)cType;
                        // For isRichu, SHIJI_KBN accepts only text that is one of the combo items.
                        // Anything else sets Value to "0", and when Value is already "0" the
                        // change event is not raised.
                        if (ct.Items.Contains(newValue))
                        {
                            cell.Text = newValue;
                        }
                        else
                        {
                            if (!"0".Equals(cell.Value))
                            {
                                cell.Value = "0";
                            }
                            else
                            {
                                isNotPasteCol = false;
                            }
                        }
                    }
                    else
                    {
                        cell.Text = newValue;
                    }

                    if (isNotPasteCol)
                        EvalCellChangeEvent(row, col, bCheckBox);
                }
            }
        }

        public void EvalCellChangeEvent(int rowIdx, int colIdx, bool isCheckboxType)
        {
            // Passes a pasted change to ProcCellValueChange on the owner form, the same handler a
            // typed edit reaches, so validation and dependent cells update the same way.
            if (owner is GP0002A_Shijisho kuko)
            {
                kuko.ProcCellValueChange(rowIdx, colIdx, isCheckboxType);
            }
            else if (owner is GP0002R_Shijisho richu)
            {
                richu.ProcCellValueChange(rowIdx, colIdx, isCheckboxType);
            }
        }

        public void RemoveLineCodes(int rowIdx)
        {
            // Strips line breaks from every cell of the row. ZUBAN is trimmed on both sides, other
            // columns only at the end, and blank cells become empty.
            SheetView wkSheet = GetMeisaiSheet();

            for (int col = 0; col < wkSheet.Columns.Count; col++)
            {
                string value = wkSheet.Cells[rowIdx, col].Text;

                if (string.IsNullOrWhiteSpace(value))
                {
                    value = string.Empty;
                }
                else
                {
                    value = ReplaceLineBreak(value);
                }

                wkSheet.Cells[rowIdx, col].Text = col == idxInfo.ZUBAN ? value.Trim() : value.TrimEnd();
            }
        }

        public string ReplaceLineBreak(string target, string replacementString = "")
        {
            // A null target becomes empty. Every carriage return and line feed is replaced by
            // replacementString, which defaults to empty.
            string result = target ?? string.Empty;
            // Regex.Replaceメソッドは正規表現による置換に対応。
            result = Regex.Replace(result, @"\r|\r\n?|\n", replacementString);
            return result;
        }

        public bool HasMeisaiRecord()
        {
            SheetView wkSheet = GetMeisaiSheet();
            // True as soon as one row is not empty by IsEmptyMeisaiRecord.
            for (int row = 0; row < wkSheet.RowCount; row++)
            {
                if (IsEmptyMeisaiRecord(row))
                    continue;
                return true;
            }
            return false;
        }

        public bool IsEmptyMeisaiRecord(int rowIdx)
        {
            // 数量の確認
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.D)))
                return false;
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.C)))
                return false;
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.B)))
                return false;
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.A)))
                return false;
            // コードの確認
            if (isKuko)
            {
                if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.CODE)))
                    return false;
            }
            // 型番の確認
            if (!string.IsNullOrEmpty(GetZuban(rowIdx)))
                return false;
            // 改訂No
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.ZOKUSEI_KAITEI_NO)))
                return false;

            // 作業欄の確認
            if (!string.IsNullOrEmpty(GetSagyo(rowIdx)))
                return false;
            // 品名の確認
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.HINMEI)))
                return false;
            // 材質
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.ZAISHITSU)))
                return false;
            // 型式の確認
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.KATASHIKI)))
                return false;

            // 備考
            if (!string.IsNullOrEmpty(GetCellText(rowIdx, idxInfo.BIKO)))
                return false;

            return true;
        }

        public List<string> GetZubanList(int from = 0, int to = -1)
        {
            // SortedSet removes duplicates and sorts with the default string comparer. Repeated
            // ZUBAN values on several rows give one entry.
            SortedSet<string> zubanSet = new SortedSet<string>();
            SheetView wkSheet = GetMeisaiSheet();
            // The range is clamped to the sheet. A negative or too large to means up to the last
            // row, so the defaults (0, -1) cover every row.
            if (from > wkSheet.Rows.Count)
                from = wkSheet.Rows.Count - 1;
            if (from < 0)
                from = 0;
            if (to < 0 || to > wkSheet.Rows.Count)
                to = wkSheet.Rows.Count;
            for (int row = from; row < to; row++)
            {
                string zuban = GetCellText(wkSheet, row, idxInfo.ZUBAN);
                if (string.IsNullOrWhiteSpace(zuban))
                    continue;
                zubanSet.Add(zuban);
            }
            return zubanSet.ToList();
        }

        public List<LatestKaiteiInfo> GetReqZubanList(List<string> zubanList)
        {
            // Wraps each ZUBAN in a LatestKaiteiInfo with only Zuban set, the shape the server
            // expects for ZubanList.
            List<LatestKaiteiInfo> reqZubanList = new List<LatestKaiteiInfo>();
            foreach (string zuban in zubanList)
            {
                reqZubanList.Add(new LatestKaiteiInfo()
                {
                    Zuban = zuban,
                });
            }
            return reqZubanList;
        }

        /// <summary>
        /// チェックイン情報を取得します
        /// </summary>
        /// <returns></returns>
        public bool GetBeforeCheckInInfo(List<string> zubanList, out Dictionary<Enum, object> resultList)
        {
            // Posts SEARCH_CHECK_REGISTER for the given ZUBAN values. On success, resultList gets
            // the NG ZUBAN list, the checked-out table and the latest-revision list under their
            // REQ_SHIJI keys. On a failed post or a server message it returns false and resultList
            // stays empty.
            resultList = new Dictionary<Enum, object>();
            using (DmsWebRequest req = new DmsWebRequest(owner))
            {
                SetCommonParams(req, PROC_TYPE.SEARCH_CHECK_REGISTER);

                req.ProcId = ProcDefine.P0002_WIN;

                req.SetParams(REQ_SHIJI.ZubanList, GetReqZubanList(zubanList));

                var result = req.DoPostAsync(true);

                if (result.Result)
                {
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        return false;

                    List<string> ngZubanList = req.DeserializeObject<List<string>>(REQ_SHIJI.NGZubanList);
                    DataTable onCheckOutZubanList = req.DeserializeObject<DataTable>(REQ_SHIJI.OnCheckOutZubanList);
                    List<LatestKaiteiInfo> latestInfo = req.DeserializeObject<List<LatestKaiteiInfo>>(REQ_SHIJI.LatestKaiteiList);

                    resultList.Add(REQ_SHIJI.NGZubanList, ngZubanList);
                    resultList.Add(REQ_SHIJI.OnCheckOutZubanList, onCheckOutZubanList);
                    resultList.Add(REQ_SHIJI.LatestKaiteiList, latestInfo);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 最新改訂番号を取得します
        /// 取得対象：図番の最新改訂番号
        /// </summary>
        /// <returns></returns>
        public List<LatestKaiteiInfo> GetLatestDispKaitei(List<string> zubanList)
        {
            using (DmsWebRequest req = new DmsWebRequest(owner))
            {
                // Posts SEARCH_LATEST_KAITEI for the ZUBAN values. Returns null on failure or when
                // the server sends a message.
                SetCommonParams(req, PROC_TYPE.SEARCH_LATEST_KAITEI);

                req.ProcId = ProcDefine.P0002_WIN;

                req.SetParams(REQ_SHIJI.ZubanList, GetReqZubanList(zubanList));

                var result = req.DoPostAsync(true);

                if (result.Result)
                {
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        return null;

                    List<LatestKaiteiInfo> latestInfo = req.DeserializeObject<List<LatestKaiteiInfo>>(REQ_SHIJI.LatestKaiteiList);
                    return latestInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// 最新改訂番号を明細に設定します
        /// 説明：改訂差異一覧表示時のみ変更情報のDataTableを返す
        /// </summary>
        public DataTable SetLatestKaiteiInfo(List<LatestKaiteiInfo> latestInfo, bool isRefresh = false, bool isDispChangeList = false, int from = 0, int to = -1)
        {
            // Writes the latest revision data into the rows in [from, to). When isDispChangeList
            // is true, it also returns a table of the rows whose edited revision differs from the
            // latest; otherwise it returns null.
            SheetView wkSheet = GetMeisaiSheet();
            var changeMeisai = isDispChangeList ? ComplementKaiteiChgDataTable() : null;
            if (from > wkSheet.Rows.Count)
                from = wkSheet.Rows.Count - 1;
            if (from < 0)
                from = 0;
            if (to < 0 || to > wkSheet.Rows.Count)
                to = wkSheet.Rows.Count;
            for (int row = from; row < to; row++)
            {
                string zuban = GetCellText(wkSheet, row, idxInfo.ZUBAN);
                string koban = (row + 1).ToString();
                LatestKaiteiInfo info = null;
                // Blank rows and rows whose ZUBAN is the "*" marker get their record columns
                // cleared and never appear in the change table.
                if (string.IsNullOrWhiteSpace(zuban) || ROW_ADD_VIEW_STRING.Equals(zuban))
                {
                    SetCellText(wkSheet, row, idxInfo.RECORD_ID_MEISAI, string.Empty);
                    SetCellText(wkSheet, row, idxInfo.KAITEI_NO, string.Empty);
                    SetCellText(wkSheet, row, idxInfo.SECURITY, string.Empty);
                    SetCellText(wkSheet, row, idxInfo.FILE_FLG, string.Empty);
                    continue;
                }

                // A ZUBAN missing from the response gets a fresh LatestKaiteiInfo with empty
                // strings, so its record id, revision, security and file flag are cleared.
                info = latestInfo.FirstOrDefault(s => zuban.Equals(s.Zuban)) ?? new LatestKaiteiInfo();
                string recordId = info.RecordId;
                string kaiteiNo = info.KaiteiNo;
                string fileFlg = info.FileFlg;
                string security = info.Security;
                string zokuseiKaiteiNo = info.ZokuseiKaiteiNo;

                SetCellText(wkSheet, row, idxInfo.RECORD_ID_MEISAI, info.RecordId);
                SetCellText(wkSheet, row, idxInfo.KAITEI_NO, info.KaiteiNo);
                SetCellText(wkSheet, row, idxInfo.SECURITY, info.Security);
                SetCellText(wkSheet, row, idxInfo.FILE_FLG, info.FileFlg);


                // Only a refresh overwrites the user-editable revision. The change list path keeps
                // it so the comparison below still sees the entered value.
                if (isRefresh)
                {
                    SetCellText(wkSheet, row, idxInfo.ZOKUSEI_KAITEI_NO, info.ZokuseiKaiteiNo);
                }

                // Recomputes the flag views and the ZU preview cell from the FILE_FLG and SECURITY
                // just written.
                ChangeValue(wkSheet, idxInfo, row);

                if (isDispChangeList && !string.IsNullOrWhiteSpace(recordId))
                {
                    // Only rows with a found record are compared. For example, an entered "2"
                    // against a latest "3" adds a row with KOUBAN row+1, the ZUBAN, "3" and the
                    // approval date.
                    string beforeNo = GetCellText(wkSheet, row, idxInfo.ZOKUSEI_KAITEI_NO);
                    string afterNo = info.ZokuseiKaiteiNo;
                    if (!beforeNo.Equals(afterNo))
                    {
                        DataRow dataRow = changeMeisai.NewRow();
                        dataRow[COLUMNS_KAITEI_CHANGE.KOUBAN.ToString()] = koban;
                        dataRow[COLUMNS_KAITEI_CHANGE.ZUBAN.ToString()] = zuban;
                        dataRow[COLUMNS_KAITEI_CHANGE.ZOKUSEI_KAITEI.ToString()] = afterNo;
                        dataRow[COLUMNS_KAITEI_CHANGE.SHONIN_DATE.ToString()] = info.ShoninDate;
                        changeMeisai.Rows.Add(dataRow);
                    }
                }
            }
            return changeMeisai;
        }


        public bool HasEmptySagyoZuban(List<LatestKaiteiInfo> latestInfo)
        {
            // Collects the ZUBAN values whose KatabanFlg is "0". When there are none, nothing is
            // marked and false is returned.
            List<string> katabanFlagOnZubanList = new List<string>();
            foreach (LatestKaiteiInfo info in latestInfo)
            {
                if ("0" == info.KatabanFlg)
                {
                    katabanFlagOnZubanList.Add(info.Zuban);
                }
            }
            if (katabanFlagOnZubanList.Count == 0)
                return false;
            Dictionary<string, List<string>> dispErrorRow = new Dictionary<string, List<string>>();
            SheetView wkSheet = GetMeisaiSheet();

            for (int row = 0; row < wkSheet.Rows.Count; row++)
            {
                string zuban = GetCellText(wkSheet, row, idxInfo.ZUBAN);
                string koban = (row + 1).ToString();
                if (string.IsNullOrWhiteSpace(zuban))
                    continue;
                if (!katabanFlagOnZubanList.Contains(zuban))
                    continue;

                string sagyou = GetCellText(wkSheet, row, idxInfo.SAGYO);
                if (!string.IsNullOrWhiteSpace(sagyou))
                    continue;

                // Rows with such a ZUBAN and an empty SAGYO get the error background on SAGYO. The
                // colour stays until a colour reset runs.
                wkSheet.Cells[row, idxInfo.SAGYO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                if (dispErrorRow.ContainsKey(zuban))
                {
                    dispErrorRow[zuban].Add(koban);
                }
                else
                {
                    List<string> kobanList = new List<string>() { koban };
                    dispErrorRow.Add(zuban, kobanList);
                }
            }
            if (dispErrorRow.Keys.Count == 0)
                return false;
            List<string> sortList = dispErrorRow.Keys.ToList();
            sortList.Sort();
            // Builds one line per ZUBAN in sorted order, listing its 1-based row numbers, such as
            // "Z1 : 2,5", and shows EP0047. Returns true so the caller can stop.
            StringBuilder builder = new StringBuilder().AppendLine();
            foreach (string key in sortList)
            {
                string hasSagyoEmptyRows = string.Join(",", dispErrorRow[key]);
                builder.AppendLine($"{key} : {hasSagyoEmptyRows}");
            }
            DMSMessageBox.ShowMessage(this.owner, "EP0047", builder.ToString());
            return true;
        }

        /// <summary>
        /// 無い図番がある場合にエラー表示のため呼び出す
        /// </summary>
        /// <param name="ngZubanList"></param>
        public void DispNGZubanMessage(List<string> ngZubanList)
        {
            SheetView wkSheet = GetMeisaiSheet();
            Dictionary<string, List<string>> dispErrorRow = new Dictionary<string, List<string>>();

            // Marks the ZUBAN cell of every row whose ZUBAN is in ngZubanList and lists each ZUBAN
            // with its 1-based rows, sorted, under EP0034. Nothing is shown when no row matches.
            for (int row = 0; row < wkSheet.RowCount; row++)
            {
                string zuban = GetCellText(wkSheet, row, idxInfo.ZUBAN);
                string koban = (row + 1).ToString();
                if (string.IsNullOrWhiteSpace(zuban))
                    continue;

                if (!ngZubanList.Contains(zuban))
                    continue;
                wkSheet.Cells[row, idxInfo.ZUBAN].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                if (dispErrorRow.ContainsKey(zuban))
                {
                    dispErrorRow[zuban].Add(koban);
                }
                else
                {
                    List<string> kobanList = new List<string>() { koban };
                    dispErrorRow.Add(zuban, kobanList);
                }
            }

            if (dispErrorRow.Keys.Count == 0)
                return;
            List<string> sortList = dispErrorRow.Keys.ToList();
            sortList.Sort();
            StringBuilder builder = new StringBuilder().AppendLine();
            foreach (string key in sortList)
            {
                string hasSagyoEmptyRows = string.Join(",", dispErrorRow[key]);
                builder.AppendLine($"{key} : {hasSagyoEmptyRows}");
            }
            DMSMessageBox.ShowMessage(this.owner, "EP0034", builder.ToString());
        }

        public void DispCheckOutZubanMessage(DataTable coZubanList)
        {
            SheetView wkSheet = GetMeisaiSheet();
            // Sorts the checked-out rows by ZUBAN through Select with an always-true filter.
            // CopyToDataTable throws InvalidOperationException when there are no rows, so callers
            // must pass a non-empty table.
            DataTable sortedCO = coZubanList.Select("1 = 1", $"{TBW_SHIJISHO_MEISAI.ZUBAN}").CopyToDataTable();
            StringBuilder builder = new StringBuilder().AppendLine();
            for (int idx = 0; idx < sortedCO.Rows.Count; idx++)
            {
                DataRow dr = sortedCO.Rows[idx];
                string zuban = Stec.Common.Utility.ConvertUtility.ToString(dr["ZUBAN"], "");
                string userId = Stec.Common.Utility.ConvertUtility.ToString(dr["CO_USER_ID"], "");
                string username = Stec.Common.Utility.ConvertUtility.ToString(dr["CO_USER_NAME"], "");
                // One line per checked-out ZUBAN: "ZUBAN / user id / user name".
                builder.AppendLine($"{zuban} / {userId} / {username}");
            }
            DMSMessageBox.ShowMessage(owner, "EP0040", 
                DmsLanguage.GetText(LabelId.Csv_RecordKibanZuban), builder.ToString());
        }

        /// <summary>
        /// 手配データがあるか確認する
        /// </summary>
        /// <returns></returns>
        public bool CheckHasKaiteiDiffTehai(DataTable kaiteiChgList, MeisaiColumnIndex idxInfo)
        {
            // The idxInfo parameter shadows the field. For each changed row, KOUBAN minus one
            // gives the row index, and a row counts when it has an order: a non-zero plain number
            // for isKuko, or SHIJI_KBN "0" for isRichu.
            Dictionary<string, List<string>> hasTehaiRow = new Dictionary<string, List<string>>();
            foreach (DataRow dr in kaiteiChgList.Rows)
            {
                string koban = dr[COLUMNS_KAITEI_CHANGE.KOUBAN.ToString()].ToString();
                int row = int.Parse(koban) - 1;
                bool hasTehai = isKuko ? HasTehaiCount(row, idxInfo) : IsShijiKbnTehai(row, idxInfo);
                if (hasTehai == false)
                {
                    continue;
                }
                string zuban = dr[COLUMNS_KAITEI_CHANGE.ZUBAN.ToString()].ToString();
                if (hasTehaiRow.ContainsKey(zuban))
                {
                    hasTehaiRow[zuban].Add(koban);
                }
                else
                {
                    List<string> rows = new List<string>() { koban };
                    hasTehaiRow.Add(zuban, rows);
                }
            }
            // No affected row means there is nothing to confirm, and true lets the caller
            // continue.
            if (hasTehaiRow.Keys.Count == 0)
                return true;
            // ここから下は手配があるデータが見つかった時のみ通過
            List<string> sortList = hasTehaiRow.Keys.ToList();
            sortList.Sort();
            StringBuilder builder = new StringBuilder();
            foreach (string key in sortList)
            {
                string hasTehaiRows = string.Join(",", hasTehaiRow[key]);
                builder.AppendLine($"{key} : {hasTehaiRows}");
            }
            // Lists each ZUBAN with its affected rows and asks QP0010. Only a Yes answer returns
            // true.
            DialogResult res = DMSMessageBox.ShowMessage(this.owner, "QP0010", builder.ToString());
            return res == DialogResult.Yes;
        }

        /// <summary>
        /// 手配数の確認（内数は対象外）
        /// </summary>
        /// <param name="rowIdx"></param>
        /// <param name="idxInfo"></param>
        /// <returns></returns>
        public bool HasTehaiCount(int rowIdx, MeisaiColumnIndex idxInfo)
        {
            SheetView wkSheet = GetMeisaiSheet();

            // Parenthesised and blank values are skipped. For example, "(3)", "", "0" and "2"
            // return true because of "2". A remaining value that is not an integer, such as "1.5",
            // makes int.Parse throw FormatException.
            List<string> countData = new List<string>();
            countData.Add(GetCellText(wkSheet, rowIdx, idxInfo.A));
            countData.Add(GetCellText(wkSheet, rowIdx, idxInfo.B));
            countData.Add(GetCellText(wkSheet, rowIdx, idxInfo.C));
            countData.Add(GetCellText(wkSheet, rowIdx, idxInfo.D));

            foreach (string num in countData)
            {
                // 空白の場合
                if (string.IsNullOrWhiteSpace(num))
                {
                    continue;
                }

                // 内数の場合
                if (IsUchisuu(num))
                {
                    continue;
                }

                int intNum = int.Parse(num);
                if (intNum != 0)
                    return true;
            }
            return false;
        }

        public bool IsUchisuu(string number)
        {
            // True only for text wrapped in one pair of parentheses whose inside parses as a
            // double: "(12)" and "(1.5)" are true, "()" and "12" are false.
            if (string.IsNullOrEmpty(number))
            {
                return false;
            }
            else if (number[0].Equals('(') && number[number.Length - 1].Equals(')'))
            {
                string num = number.Substring(1, number.Length - 2);
                if (double.TryParse(num, out _))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public string InspectionNumberFormat(string number, bool isCheckUchisuu = false)
        {
            string validNum = number;
            // Parentheses are removed only when isCheckUchisuu is true. double.TryParse's default
            // style does not accept parentheses, so "(7)" gives "7" with the flag and "" without
            // it. Digit grouping is accepted, so "1,000" comes back unchanged.
            if (isCheckUchisuu && IsUchisuu(validNum))
            {
                validNum = validNum.Substring(1, validNum.Length - 2);
            }
            if (double.TryParse(validNum, out _))
            {
                return validNum;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 手配区分の確認(手配==true)
        /// </summary>
        /// <param name="rowIdx"></param>
        /// <param name="idxInfo"></param>
        /// <returns></returns>
        public bool IsShijiKbnTehai(int rowIdx, MeisaiColumnIndex idxInfo)
        {
            SheetView wkSheet = GetMeisaiSheet();
            // Compares the cell's Value, which holds the combo's item data, with the string "0".
            // The displayed text is not consulted.
            object shijiKbn = wkSheet.Cells[rowIdx, idxInfo.SHIJI_KBN].Value;
            return "0".Equals(shijiKbn);
        }

        /// <summary>
        /// フォーム起動時に呼び出す、spreadの列を作る処理
        /// </summary>
        public void InitSpread(string[,] listConfAry)
        {
            // Rebuilds the detail spread from listConfAry, one configuration row per column.
            // Visible columns get a header label, width, alignment and IME mode; hidden ones are
            // only hidden. Every column is bound to its bind id and added to a fresh DataTable.
            // Column types are then set by bind id, and columns before KATASHIKI are frozen. The
            // configuration must contain a KOUBAN bind id, because SetKouban numbers the new
            // table's rows.
            DmsSpread tanpinSpread = GetMeisaiSpread();
            DrawingManagement.Form.UcUploadAddedFiles addedFileControl = GetSubFileControl();

            //スプレッドをリセットする
            tanpinSpread.InitializeSpread();

            SheetView wkSheet = tanpinSpread.ActiveSheet;

            //いらないオブジェクトを削除
            wkSheet.ClearRange(0, 0, wkSheet.Rows.Count, wkSheet.Columns.Count, false);

            //行ヘッダを非表示
            wkSheet.RowHeader.Visible = false;

            //Spreadの列数を設定ファイルの数で指定する
            wkSheet.ColumnCount = listConfAry.GetLength(0);

            //オートジェネレートの機能を削除にする
            wkSheet.AutoGenerateColumns = false;

            //ヘッダーの背景を灰色にして、2Dのような見栄えにする
            wkSheet.ColumnHeader.DefaultStyle.VisualStyles = FarPoint.Win.VisualStyles.Off;
            // Together with the renderer below, this makes the column header draw flat with system
            // control colours and keeps the header from being highlighted for the selection.
            tanpinSpread.PaintSelectionHeader = false;
            //表示状態をOFFで統一するために、デフォルトの仕様を書き換える
            EnhancedColumnHeaderRenderer renderer = new EnhancedColumnHeaderRenderer(
                    System.Drawing.SystemColors.Control
                    , System.Drawing.SystemColors.Control
                    , System.Drawing.SystemColors.ControlDark
                    , System.Drawing.SystemColors.Control
                    , System.Drawing.SystemColors.Control
                    , System.Drawing.SystemColors.Control
                    , false);
            renderer.VisualStyles = FarPoint.Win.VisualStyles.Off;
            wkSheet.ColumnHeader.DefaultStyle.Renderer = renderer;

            //内部Dtbleを初期化する
            DataTable dt = new DataTable();

            //コントロールの数だけ処理を回す
            for (int colIdx = 0; colIdx < listConfAry.GetLength(0); colIdx++)
            {
                //表示列の場合
                if (listConfAry[colIdx, (int)ListConfIdx.LIST_VISIBLE].Equals(VISIBLE.ON))
                {
                    //文章の設定
                    wkSheet.ColumnHeader.Cells[0, colIdx].Text = DmsLanguage.GetText(listConfAry[colIdx, (int)ListConfIdx.LIST_LABEL_ID]);
                    //横幅の設定
                    wkSheet.SetColumnWidth(colIdx, int.Parse(listConfAry[colIdx, (int)ListConfIdx.LIST_WIDTH]));
                    //ヘッダの文章の左寄せ
                    wkSheet.ColumnHeader.Cells[0, colIdx].HorizontalAlignment = CellHorizontalAlignment.Left;
                    //表示列の場合は、ソートを不可に設定
                    wkSheet.Columns[colIdx].AllowAutoSort = false;

                    //文章の配置の設定
                    if (HORIZONATAL_ALIGNMENT.LEFT.ToString().Equals(listConfAry[colIdx, (int)ListConfIdx.LIST_HORIZONATAL_ALIGNMENT]))
                    {
                        // Alignment comes from the configuration name: LEFT and CENTER are
                        // matched, and anything else becomes right alignment.
                        wkSheet.Columns[colIdx].HorizontalAlignment = CellHorizontalAlignment.Left;
                    }
                    else if (HORIZONATAL_ALIGNMENT.CENTER.ToString().Equals(listConfAry[colIdx, (int)ListConfIdx.LIST_HORIZONATAL_ALIGNMENT]))
                    {
                        wkSheet.Columns[colIdx].HorizontalAlignment = CellHorizontalAlignment.Center;
                    }
                    else
                    {
                        wkSheet.Columns[colIdx].HorizontalAlignment = CellHorizontalAlignment.Right;
                    }

                    //文章の入力モードの設定
                    if (IME_MODE.ON.ToString().Equals(listConfAry[colIdx, (int)ListConfIdx.LIST_IME_MODE]))
                    {
                        // Only the exact names "ON" and "OFF" change the IME mode. Other values
                        // keep the spread's default.
                        wkSheet.Columns[colIdx].ImeMode = System.Windows.Forms.ImeMode.On;
                    }
                    else if (IME_MODE.OFF.ToString().Equals(listConfAry[colIdx, (int)ListConfIdx.LIST_IME_MODE]))
                    {
                        wkSheet.Columns[colIdx].ImeMode = System.Windows.Forms.ImeMode.Off;
                    }
                }
                else
                {
                    //非表示列の場合
                    wkSheet.Columns[colIdx].Visible = false;


                }

                //データバインドを設定する
                wkSheet.BindDataColumn(colIdx, listConfAry[colIdx, (int)ListConfIdx.LIST_BIND_ID]);

                //テーブルにも列を追加する
                dt.Columns.Add(new DataColumn(listConfAry[colIdx, (int)ListConfIdx.LIST_BIND_ID]));

                //編集値制限を設定する
                TextCellType tct = new TextCellType();
                // SetColIdxInfo runs for every column, hidden or visible, so the index map covers
                // hidden flag columns too.
                string dataField = listConfAry[colIdx, (int)ListConfIdx.LIST_BIND_ID];

                //列のインデックスを取得するために呼び出す
                SetColIdxInfo(dataField, colIdx);

                //セル種類をテキストに設定する
                wkSheet.Columns[colIdx].CellType = tct;
                //備考
                if ("BIKO".Equals(dataField))
                {
                    // BIKO is limited to 1208 characters. The next test starts a new if chain, so
                    // BIKO also gets the plain text type.
                    tct.MaxLength = 1208;
                }
                //型番
                if ("ZUBAN".Equals(dataField))
                {
                    // ZUBAN is forced to upper case and limited to 20 characters.
                    tct.CharacterCasing = CharacterCasing.Upper;
                    tct.MaxLength = 20;
                }
                //作業
                else if ("SAGYO".Equals(dataField))
                {
                    // SAGYO accepts a single upper-case letter or digit.
                    tct.CharacterCasing = CharacterCasing.Upper;
                    tct.CharacterSet = CharacterSet.AlphaNumeric;
                    tct.MaxLength = 1;
                }
                //改訂No
                else if ("ZOKUSEI_KAITEI_NO".Equals(dataField))
                {
                    // Replaces the text type with a whole-number cell from 0 to 99999, without a
                    // drop-down editor.
                    NumberCellType number = new NumberCellType();
                    number.MaximumValue = 99999;
                    number.MinimumValue = 0;
                    number.DecimalPlaces = 0;
                    number.EnableSubEditor = false;
                    wkSheet.Columns[colIdx].CellType = number;
                }
                //型式
                else if ("KATASHIKI".Equals(dataField))
                {
                    //型式列の手前までを固定する
                    tanpinSpread.ActiveSheet.FrozenColumnCount = colIdx;
                }
                else if ("SHIJI_KBN".Equals(dataField))
                {
                    ComboBoxCellType ct = new ComboBoxCellType();
                    // ItemData makes the cell's Value the selected item's data rather than its
                    // text, which is why IsShijiKbnTehai and SetPasteValueList compare Value with
                    // "0".
                    ct.EditorValue = EditorValue.ItemData;
                    wkSheet.Columns[colIdx].CellType = ct;
                }
                //コピー依頼
                else if ("COPY_FLG_VIEW".Equals(dataField))
                {
                    // Checkbox cell for COPY_FLG_VIEW. SetCopyFlgDisp sets its Value to a bool.
                    CheckBoxCellType ct = new CheckBoxCellType();
                    wkSheet.Columns[colIdx].CellType = ct;
                    wkSheet.Columns[colIdx].HorizontalAlignment = CellHorizontalAlignment.Center;
                }
            }

            //ヘッダーの高さサイズを、フィットのようにするために呼び出し
            tanpinSpread.SetHeaderHeightFit();

            //スプレッドを、テーブルにデータバインドさせる
            wkSheet.DataSource = SetKouban(dt.DeepCopy());

            // Resets the attached-file control with an empty table shaped by
            // ComplementFileDataTable.
            addedFileControl.setSpread(ComplementFileDataTable(new DataTable()));
        }

        public void SetColIdxInfo(string dataField, int i)
        {
            // Maps a bind id to its MeisaiColumnIndex field. Bind ids not listed here leave the
            // map unchanged, and the last column with a given bind id wins.
            if ("RECORD_ID".Equals(dataField))
            {
                idxInfo.RECORD_ID = i;
            }
            else if ("SHIJISHO_KAITEI_NO".Equals(dataField))
            {
                idxInfo.SHIJISHO_KAITEI_NO = i;
            }
            else if ("RECORD_ID_MEISAI".Equals(dataField))
            {
                idxInfo.RECORD_ID_MEISAI = i;
            }
            else if ("ZUBAN".Equals(dataField))
            {
                idxInfo.ZUBAN = i;
            }
            else if ("A".Equals(dataField))
            {
                idxInfo.A = i;
            }
            else if ("B".Equals(dataField))
            {
                idxInfo.B = i;
            }
            else if ("C".Equals(dataField))
            {
                idxInfo.C = i;
            }
            else if ("D".Equals(dataField))
            {
                idxInfo.D = i;
            }
            else if ("MEISAI_NO".Equals(dataField))
            {
                // The "MEISAI_NO" bind id fills the MEISAI field.
                idxInfo.MEISAI = i;
            }
            else if ("SORT_NO_GAMEN".Equals(dataField))
            {
                idxInfo.SORT_NO_GAMEN = i;
            }
            else if ("KATASHIKI".Equals(dataField))
            {
                idxInfo.KATASHIKI = i;
            }
            else if ("ZOKUSEI_KAITEI_NO".Equals(dataField))
            {
                idxInfo.ZOKUSEI_KAITEI_NO = i;
            }
            else if ("ZUBAN_INFO_GET_FLG".Equals(dataField))
            {
                idxInfo.ZUBAN_INFO_GET_FLG = i;
            }
            else if ("HINMEI".Equals(dataField))
            {
                idxInfo.HINMEI = i;
            }
            else if ("BIKO".Equals(dataField))
            {
                idxInfo.BIKO = i;
            }
            else if ("SAGYO".Equals(dataField))
            {
                idxInfo.SAGYO = i;
            }
            else if ("ZAISHITSU".Equals(dataField))
            {
                idxInfo.ZAISHITSU = i;
            }
            else if ("SOZAI".Equals(dataField))
            {
                idxInfo.SOZAI = i;
            }
            else if ("SIAGE".Equals(dataField))
            {
                idxInfo.SIAGE = i;
            }
            else if ("ROW_ADD_FLG_VIEW".Equals(dataField))
            {
                idxInfo.ROW_ADD_FLG_VIEW = i;
            }
            else if ("ROW_DEL_FLG_VIEW".Equals(dataField))
            {
                // The "ROW_DEL_FLG_VIEW" and "ROW_DEL_FLG" bind ids fill the ROW_DELETE_FLG_VIEW
                // and ROW_DELETE_FLG fields.
                idxInfo.ROW_DELETE_FLG_VIEW = i;
            }
            else if ("TEHAI_TORIKESHI_FLG_VIEW".Equals(dataField))
            {
                idxInfo.TEHAI_TORIKESHI_FLG_VIEW = i;
            }
            else if ("ROW_ADD_FLG".Equals(dataField))
            {
                idxInfo.ROW_ADD_FLG = i;
            }
            else if ("ROW_DEL_FLG".Equals(dataField))
            {
                idxInfo.ROW_DELETE_FLG = i;
            }
            else if ("TEHAI_TORIKESHI_FLG".Equals(dataField))
            {
                idxInfo.TEHAI_TORIKESHI_FLG = i;
            }
            else if ("DALETE_MARK".Equals(dataField))
            {
                idxInfo.DALETE_MARK = i;
            }
            else if ("UCHISU_A_FLG".Equals(dataField))
            {
                idxInfo.UCHISU_A_FLG = i;
            }
            else if ("UCHISU_B_FLG".Equals(dataField))
            {
                idxInfo.UCHISU_B_FLG = i;
            }
            else if ("UCHISU_C_FLG".Equals(dataField))
            {
                idxInfo.UCHISU_C_FLG = i;
            }
            else if ("UCHISU_D_FLG".Equals(dataField))
            {
                idxInfo.UCHISU_D_FLG = i;
            }
            else if ("CODE".Equals(dataField))
            {
                idxInfo.CODE = i;
            }
            else if ("BUNSHO_SHURUI".Equals(dataField))
            {
                idxInfo.BUNSHO_SHURUI = i;
            }
            else if ("ZU".Equals(dataField))
            {
                idxInfo.ZU = i;
            }
            else if ("SECURITY".Equals(dataField))
            {
                idxInfo.SECURITY = i;
            }
            else if ("FILE_FLG".Equals(dataField))
            {
                idxInfo.FILE_FLG = i;
            }
            else if ("KAITEI_NO".Equals(dataField))
            {
                idxInfo.KAITEI_NO = i;
            }
            else if ("SHIJI_KBN".Equals(dataField))
            {
                idxInfo.SHIJI_KBN = i;
            }
            else if ("COPY_FLG".Equals(dataField))
            {
                idxInfo.COPY_FLG = i;
            }
            else if ("HYOJUN".Equals(dataField))
            {
                idxInfo.HYOJUN = i;
            }
            else if ("COPY_FLG_VIEW".Equals(dataField))
            {
                idxInfo.COPY_FLG_VIEW = i;
            }
        }

        public void SetInitComboBox(DmsWebRequest req)
        {
            //製品区分
            SetComboBox(req
                , REQ_SHIJI.SeihinList
                , CONTROL.Cmb_SeihinKbn
                , TBM_ZOKUSEI_SELECT.KAITEI_NO
                , TBM_ZOKUSEI_SELECT.CODE
                , REQ_SHIJI.ZenkaitiValue);

            //文書種類
            SetComboBox(req
            , REQ_SHIJI.BunshoList
            , CONTROL.Cmb_Bunsho
            , TBM_ZOKUSEI_SELECT.KAITEI_NO
            , TBM_ZOKUSEI_SELECT.CODE
            , null);
            //不良コード
            SetComboBox(req
            , REQ_SHIJI.BadCodeList
            , CONTROL.Cmb_BadCode
            , TBM_KUBUN.KOUMOKU_CODE
            , TBM_KUBUN.KOUMOKU_CODE
            , null);

            //メール配信グループ
            SetComboBox(req
            , REQ_SHIJI.MailHaishinGroupList
            , CONTROL.Cmb_MailHaishinGroup
            , TBM_USER_GROUP.USER_GROUP_NAME
            , TBM_USER_GROUP.USER_GROUP_ID
            , REQ_SHIJI.MaileZenkaitiValue);

            // Only the isRichu form has the ASSY, management code and item-handling combos, so
            // they are filled only for that variant.
            if (isRichu)
            {
                SetComboBox(req
                    , REQ_SHIJI.AssyCodeList
                    , CONTROL.Cmb_AssyCode
                    , TBM_ASSY.ASSY_NAME
                    , TBM_ASSY.ASSY_CODE
                    , null);
                //管理コード
                SetComboBox(req
                    , REQ_SHIJI.KbnKanriCodeList
                    , CONTROL.Cmb_KanriCode
                    , TBM_KUBUN.KOUMOKU_CODE
                    , TBM_KUBUN.KOUMOKU_CODE
                    , null);
                //現品処理
                SetComboBox(req
                    , REQ_SHIJI.KbnGenpinShoriList
                    , CONTROL.Cmb_GenpinShori
                    , REQ_SHIJI.KOMOKU_NAME
                    , TBM_KUBUN.KOUMOKU_CODE
                    , null);
            }
        }

        public Dictionary<Enum, string> GetRecordInfo(DmsWebRequest req)
        {
            // Reads the Record object of the response. The keys come from different enums
            // (TBW_RECORD, COLUMNS, TBW_SHIJISHO_HEADER, REQ_SHIJI), and boxed enums are equal
            // only when both type and value match, so a lookup must use the same enum type used
            // here.
            Dictionary<Enum, string> infoList = new Dictionary<Enum, string>();
            JToken jsonRec = req.ResJson[REQ_SHIJI.Record.ToString()];
            infoList.Add(TBW_RECORD.KAITEI_NO, Stec.Common.Utility.ConvertUtility.ToString(jsonRec["KAITEI_NO"], ""));
            infoList.Add(TBW_RECORD.STATUS, Stec.Common.Utility.ConvertUtility.ToString(jsonRec["STATUS"], ""));
            infoList.Add(COLUMNS.STATUS_NAME, Stec.Common.Utility.ConvertUtility.ToString(jsonRec["STATUS_NAME"], ""));
            infoList.Add(TBW_RECORD.SHONIN_DATE, Stec.Common.Utility.ConvertUtility.ToString(jsonRec["SHONIN_DATE"], ""));
            infoList.Add(TBW_SHIJISHO_HEADER.TOUROKU_KBN, Stec.Common.Utility.ConvertUtility.ToString(jsonRec["TOUROKU_KBN"], ""));
            infoList.Add(COLUMNS.TOROKU_NAME, Stec.Common.Utility.ConvertUtility.ToString(jsonRec["TOROKU_NAME"], ""));
            infoList.Add(REQ_SHIJI.CHECK_OUT, Stec.Common.Utility.ConvertUtility.ToString(jsonRec["CHECK_OUT"], ""));
            return infoList;
        }

        public void SetHaifuDefaultName(DmsWebRequest req)
        {
            // Each row's KOUMOKU_VALUE1 picks a text box by number, so "3" targets Txt_Haifu3Name,
            // which receives KOUMOKU_NAME. Rows whose box does not exist are skipped.
            DataTable conData = req.DeserializeObject<DataTable>(REQ_SHIJI.KbnHaifuDefNameList.ToString());
            FlowLayoutPanel haifuSakiPanel = GetHaifuSakiPanel();
            foreach (DataRow row in conData.Rows)
            {
                string haifuNo = row[TBM_KUBUN.KOUMOKU_VALUE1.ToString()].ToString();
                string defName = row[TBM_KUBUN.KOUMOKU_NAME.ToString()].ToString();
                string ctrName = "Txt_Haifu" + haifuNo + "Name";
                DmsTextBox ctr = GetControl<DmsTextBox>(haifuSakiPanel, ctrName);
                if (ctr == null)
                {
                    continue;
                }
                ctr.Text = defName;
            }
        }

        public void SetHaifuSaki(JToken shijishoHeader)
        {
            SetTextValue(shijishoHeader, CONTROL.Txt_HaifuHikae, TBW_SHIJISHO_HEADER.HAIFU_HIKAE);

            // Fills boxes 2 to 7 for isKuko or 2 to 9 for isRichu from HAIFU_n and HAIFU_n_NAME. A
            // missing JSON key makes ToString throw on the null token.
            int maxHaifu = isKuko ? 7 : 9;
            FlowLayoutPanel haifuSakiPanel = GetHaifuSakiPanel();
            for (int haifuNo = 2; haifuNo <= maxHaifu; haifuNo++)
            {
                GetControl<DmsTextBox>(haifuSakiPanel, $"Txt_Haifu{haifuNo}").Text = shijishoHeader[$"HAIFU_{haifuNo}"].ToString();
                GetControl<DmsTextBox>(haifuSakiPanel, $"Txt_Haifu{haifuNo}Name").Text = shijishoHeader[$"HAIFU_{haifuNo}_NAME"].ToString();
            }

        }

        public void SetDefaultSizeInfo()
        {
            // Captures the starting heights of the spread minimum, header, SAGYO group (0 for
            // isKuko), special-notes box and order group. The remainder is 150 or 170 plus the
            // button row height. SetDisplayMinSize later adds only the sections that are visible.
            sizeInfo.MEISAI_MIN = GetMeisaiSpread().MinimumSize.Height;
            sizeInfo.HEADER = GetControl(owner, CONTROL.Grp_ShijishoHeader).Height;
            sizeInfo.SAGYO = isKuko ? 0 : GetControl(owner, CONTROL.Grp_Sagyo).Height;
            sizeInfo.TOKKI = GetControl(owner, CONTROL.Txt_Tokki).Height;
            sizeInfo.SUB = GetControl(owner, CONTROL.Grp_SeisakuOrder).Height;
            sizeInfo.AMARI = (isKuko ? 150 : 170) + GetControl(owner, CONTROL.Lay_BtnBase).Height;
        }

        public class SizeInfo
        {
            public int MEISAI_MIN;
            public int HEADER;
            public int SAGYO;
            public int TOKKI;
            public int SUB;
            public int AMARI;
        }

        public void ToggleControlDisp(PictureBox chkTarget
            , List<Control> dispExpandList
            , List<Control> dispCollapseList = null)
        {
            // The current image is the state: ImgPlus means collapsed, so this click expands.
            // dispExpandList becomes visible and dispCollapseList hidden; the opposite happens on
            // the next click.
            bool disp = chkTarget.Image == ImgPlus;

            chkTarget.Image = disp ? ImgMinus : ImgPlus;

            if(dispExpandList != null)
            {
                foreach (var control in dispExpandList)
                {
                    control.Visible = disp;
                }
            }
            if (dispCollapseList != null)
            {
                foreach (var control in dispCollapseList)
                {
                    control.Visible = !disp;
                }
            }

            //最小サイズ設定
            SetDisplayMinSize();
        }

        public void SetDisplayMinSize(bool isInit = false)
        {
            TableLayoutPanel lay = GetControl<TableLayoutPanel>(CONTROL.Lay_Display);
            // Minimum height is the spread minimum plus the remainder, plus each section that is
            // currently visible. For example, 200 + 190 with a 120 header and an 80 order group
            // visible and the notes box hidden gives 590.
            int minH = sizeInfo.MEISAI_MIN + sizeInfo.AMARI;

            if (GetControl(owner, CONTROL.Grp_ShijishoHeader).Visible)
            {
                minH += sizeInfo.HEADER;
            }

            if (isRichu)
            {
                if (GetControl(owner, CONTROL.Grp_Sagyo).Visible)
                {
                    minH += sizeInfo.SAGYO;
                }
            }

            if (GetControl(owner, CONTROL.Txt_Tokki).Visible)
            {
                minH += sizeInfo.TOKKI;
            }

            if (GetControl(owner, CONTROL.Grp_SeisakuOrder).Visible)
            {
                minH += sizeInfo.SUB;
            }

            // The width is taken from the preferred size only on the first call. Later calls keep
            // the existing minimum width.
            var width = isInit ? lay.PreferredSize.Width : lay.MinimumSize.Width;
            Size size = new Size(width, minH);
            lay.MinimumSize = size;
            // Scrolling starts once the owner panel becomes smaller than the layout's preferred
            // size.
            owner.panel.AutoScrollMinSize = lay.PreferredSize;
        }

        // 改訂差異一覧を表示する
        public void ShowKaiteiChangeList(DataTable kaiteiMeisai)
        {
            // Nothing opens for a null or empty table.
            if (kaiteiMeisai == null || kaiteiMeisai.Rows.Count == 0)
                return;

            // 既に差異一覧画面が開いていたら閉じる                                                
            foreach (var subWindow in owner.ChildWindows)
            {
                // Any GP0002_Sub still open for this owner is closed first, so at most one
                // revision change list is shown.
                if (subWindow is GP0002_Sub && !subWindow.IsDisposed)
                {
                    subWindow.Close();
                }
            }
            //改訂差異一覧画面を表示する                                                
            GP0002_Sub subWin = new GP0002_Sub(GetShijishoNo(), kaiteiMeisai);
            // Shown modeless and owned by the form, so the user can keep editing while it is open.
            subWin.Show(owner);
        }

        public void ShowExplanatory()
        {
            // Modal explanation window that receives the screen id and data division.
            PP0002_Explanatory subWin = new PP0002_Explanatory()
            {
                GamenId = owner.GamenId,
                DataKbn = this.dataKbn
            };
            subWin.ShowDialog();
        }

        public void DispSakubanDaicho()
        {
            // The dialog opens with the current values. After a selection both boxes are
            // overwritten and the numbering runs at once through ExecuteSaibanProc.
            string preSakuban = GetControl<DmsTextBox>(CONTROL.Txt_Sakuban).Text;
            string preMagoban = GetControl<DmsTextBox>(CONTROL.Txt_Magoban).Text;

            using (GP0002_Dialog dlg = new GP0002_Dialog(preSakuban, preMagoban))
            {
                dlg.GamenId = owner.GamenId;

                dlg.ShowDialog();
                if (dlg.IsSelectedSakuban())
                {
                    SetTextValue(CONTROL.Txt_Sakuban, dlg.getSakuban());
                    SetTextValue(CONTROL.Txt_Magoban, dlg.getMagoban());
                    ExecuteSaibanProc();
                }
            }
        }

        public void ExecuteSaibanProc()
        {
            // Calls DoSaiban on whichever form variant owns this helper.
            if (owner is GP0002A_Shijisho kuko)
            {
                kuko.DoSaiban();
            }
            else
            {
                (owner as GP0002R_Shijisho).DoSaiban();
            }
        }

        public void ResetColumnData(DataTable shijishoMeisai)
        {
            // Clears the columns the current variant does not use: SHIJI_KBN and HYOJUN for
            // isKuko, with COPY_FLG forced to "1", and CODE for isRichu. The table must contain
            // those columns.
            foreach (DataRow dr in shijishoMeisai.Rows)
            {
                if (isKuko)
                {
                    dr[TBW_SHIJISHO_MEISAI.SHIJI_KBN.ToString()] = string.Empty;   //指示区分						
                    dr[TBW_SHIJISHO_MEISAI.HYOJUN.ToString()] = string.Empty;      //標準						
                    dr[TBW_SHIJISHO_MEISAI.COPY_FLG.ToString()] = VISIBLE.ON;             //コピー依頼                    
                }
                else
                {
                    dr[TBW_SHIJISHO_MEISAI.CODE.ToString()] = string.Empty;						 // コード 
                }
            }
        }

        /// <summary>
        /// 全明細行を更新する
        /// </summary>
        public void ChangeValue()
        {
            // Applies the single-row ChangeValue to every row of the sheet.
            SheetView wkSheet = GetMeisaiSheet();
            for (int i = 0; i < wkSheet.Rows.Count; i++)
            {
                ChangeValue(wkSheet, idxInfo, i);
            }
        }

        /// <summary>
        /// 明細行を更新する
        /// </summary>
        /// <param name="wkSheet"></param>
        /// <param name="idxInfo"></param>
        /// <param name="rowIdx"></param>
        public void ChangeValue(SheetView wkSheet, MeisaiColumnIndex idxInfo, int rowIdx)
        {
            // The add and delete markers are written only when their flag is "1" and are otherwise
            // left as they are. The cancel marker is written or cleared every time.
            string rowAdd = GetCellText(wkSheet, rowIdx, idxInfo.ROW_ADD_FLG);
            string rowDel = GetCellText(wkSheet, rowIdx, idxInfo.ROW_DELETE_FLG);
            string rowSai = GetCellText(wkSheet, rowIdx, idxInfo.TEHAI_TORIKESHI_FLG);

            if (VISIBLE.ON.Equals(rowAdd))
            {
                wkSheet.Cells[rowIdx, idxInfo.ROW_ADD_FLG_VIEW].Text = ROW_ADD_VIEW_STRING;
            }

            if (VISIBLE.ON.Equals(rowDel))
            {
                wkSheet.Cells[rowIdx, idxInfo.ROW_DELETE_FLG_VIEW].Text = ROW_DELETE_VIEW_STRING;
            }

            if (VISIBLE.ON.Equals(rowSai))
            {
                wkSheet.Cells[rowIdx, idxInfo.TEHAI_TORIKESHI_FLG_VIEW].Text = TEHAI_TORIKESHI_VIEW_STRING;
            }
            else
            {
                wkSheet.Cells[rowIdx, idxInfo.TEHAI_TORIKESHI_FLG_VIEW].Text = string.Empty;
            }

            //プレビューアイコンの表示処理
            string fileFlg = wkSheet.Cells[rowIdx, idxInfo.FILE_FLG].Text;
            string secure = wkSheet.Cells[rowIdx, idxInfo.SECURITY].Text;
            // The preview link appears only when FILE_FLG is "1" and SECURITY is not blank, the
            // same rule GetEnableColumnList uses to leave ZU unlocked.
            bool isDispBtn = ("1".Equals(fileFlg) && !string.IsNullOrWhiteSpace(secure));
            if (isDispBtn)
            {
                HyperLinkCellType ch = new HyperLinkCellType();
                ch.BackgroundImage = new FarPoint.Win.Picture(Resources.preview);
                ch.BackgroundImage.AlignHorz = FarPoint.Win.HorizontalAlignment.Center;

                wkSheet.Cells[rowIdx, idxInfo.ZU].CellType = ch;
                wkSheet.Cells[rowIdx, idxInfo.ZU].Locked = false;
            }
            else
            {
                wkSheet.Cells[rowIdx, idxInfo.ZU].CellType = new TextCellType();
                wkSheet.Cells[rowIdx, idxInfo.ZU].Locked = true;
            }

            //コピー依頼列(表示列)の変更処理
            if (isRichu)
            {
                // Only isRichu shows the COPY_FLG_VIEW checkbox, so only it is synced here.
                SetCopyFlgDisp(rowIdx);
            }
        }

        public void SetCopyFlgDisp(int rowIdx)
        {
            string copyFlag = GetCellText(rowIdx, idxInfo.COPY_FLG);
            // Exactly "1" checks the box. Anything else, including empty, unchecks it.
            GetMeisaiSheet().Cells[rowIdx, idxInfo.COPY_FLG_VIEW].Value = copyFlag.Equals(VISIBLE.ON);
        }

        /// <summary>
        /// 全明細行の編集可否を更新する
        /// </summary>
        public void EnabledShijishoMaisaiSpread(bool isAllLock = false)
        {
            // Recomputes the locks of every row. With isAllLock, only a previewable ZU stays open.
            SheetView wkSheet = GetMeisaiSheet();

            for (int row = 0; row < wkSheet.RowCount; row++)
            {
                EnabledShijishoMaisaiSpread(wkSheet, row, isAllLock);
            }
        }

        /// <summary>
        /// 指定した行の編集可否を更新する
        /// </summary>
        public void EnabledShijishoMaisaiSpread(int row, bool isAllLock = false)
        {
            // Single-row form used before a paste or delete, so each row's locks match its current
            // flags.
            EnabledShijishoMaisaiSpread(GetMeisaiSheet(), row, isAllLock);
        }

        public void EnabledShijishoMaisaiSpread(SheetView wkSheet, int row, bool isAllLock = false)
        {
            List<int> enableColumnList = GetEnableColumnList(row, isAllLock);
            EnabledShijishoMaisaiSpread(row, enableColumnList);
        }

        public void EnabledShijishoMaisaiSpread(int row, List<int> enableColumnList)
        {
            SheetView wkSheet = GetMeisaiSheet();
            for (int i = 0; i < wkSheet.ColumnCount; i++)
            {
                // Every column not in enableColumnList is locked, including columns listed for the
                // other variant.
                wkSheet.Cells[row, i].Locked = !enableColumnList.Contains(i);
            }
        }

        public List<int> GetEnableColumnList(int row, bool isAllLock)
        {
            List<int> list = new List<int>();
            SheetView wkSheet = GetMeisaiSheet();
            // A row with a file and a security value keeps ZU open even when isAllLock is true, so
            // the preview stays usable on a locked sheet.
            string fileFlg = wkSheet.Cells[row, idxInfo.FILE_FLG].Text;
            string secure = wkSheet.Cells[row, idxInfo.SECURITY].Text;

            if (HasFile(row) && HasRecordSecurity(row))
            {
                list.Add(idxInfo.ZU);
            }

            if (isAllLock)
                return list;

            // Editable data columns common to both variants. CODE is added for isKuko, and
            // SHIJI_KBN and COPY_FLG_VIEW for isRichu.
            list.Add(idxInfo.A);
            list.Add(idxInfo.B);
            list.Add(idxInfo.C);
            list.Add(idxInfo.D);
            list.Add(idxInfo.ZUBAN);
            list.Add(idxInfo.SAGYO);
            list.Add(idxInfo.HINMEI);
            list.Add(idxInfo.ZAISHITSU);
            list.Add(idxInfo.BIKO);
            list.Add(idxInfo.SOZAI);
            list.Add(idxInfo.SIAGE);
            list.Add(idxInfo.KATASHIKI);
            list.Add(idxInfo.ZOKUSEI_KAITEI_NO);
            if (isKuko)
            {
                list.Add(idxInfo.CODE);
            }

            if (isRichu)
            {
                list.Add(idxInfo.SHIJI_KBN);
                list.Add(idxInfo.COPY_FLG_VIEW);
            }

            return list;
        }

        /// <summary>
        /// 全明細行の背景色を更新する
        /// </summary>
        public void ChangeBackColorMaisaiSpread()
        {
            // Recolours every row from its flags.
            SheetView wkSheet = GetMeisaiSheet();

            for (int row = 0; row < wkSheet.RowCount; row++)
            {
                ChangeBackColorMaisaiSpread(row);
            }
        }

        /// <summary>
        /// 指定した行の背景色を更新する
        /// </summary>
        public void ChangeBackColorMaisaiSpread(int row)
        {
            SheetView wkSheet = GetMeisaiSheet();

            // Row addition is read from the view column, so ChangeValue must have written "*"
            // there first. Deletion and cancellation are read from their raw flag columns.
            string rowAdd = wkSheet.Cells[row, idxInfo.ROW_ADD_FLG_VIEW].Text;
            string rowDel = wkSheet.Cells[row, idxInfo.ROW_DELETE_FLG].Text;
            string rowSai = wkSheet.Cells[row, idxInfo.TEHAI_TORIKESHI_FLG].Text;

            // Precedence: deleted rows are black with white text, then cancelled rows pink, then
            // added rows light yellow.
            if (!string.IsNullOrEmpty(rowDel) && VISIBLE.ON.Equals(rowDel))
            {
                wkSheet.Rows[row].BackColor = System.Drawing.Color.Black;
                wkSheet.Rows[row].ForeColor = System.Drawing.Color.White;
            }
            else if (!string.IsNullOrEmpty(rowSai) && VISIBLE.ON.Equals(rowSai))
            {
                wkSheet.Rows[row].BackColor = System.Drawing.Color.Pink;
            }
            else if (ROW_ADD_VIEW_STRING.Equals(rowAdd))
            {
                wkSheet.Rows[row].BackColor = System.Drawing.Color.LightYellow;
            }
            else
            {
                // Other rows get row and per-cell colours reset, which also clears error
                // backgrounds set on single cells.
                wkSheet.Rows[row].ResetBackColor();
                wkSheet.Rows[row].ResetForeColor();

                for (int col = 0; col < wkSheet.Columns.Count; col++)
                {
                    wkSheet.Cells[row, col].ResetBackColor();
                    wkSheet.Cells[row, col].ResetForeColor();
                }
            }
        }


        public void OutputCSV()
        {
            // Writes the screen to a CSV in the fixed layout ImportCSV reads. Each block is a
            // label row, a header row and value rows, followed by blank lines whose count
            // ImportCSV skips.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = string.Empty;
            dialog.Filter = FILE_FILTER.CSV;
            dialog.Title = FILE_DIALOG_TITLE.SELECT_SAVE_FILE;
            // The proposed file name is "Synchro_" plus the instruction number from the header
            // label.
            dialog.FileName = $"Synchro_{GetShijishoNo()}.csv";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // Encoding.UTF8 writes a byte-order mark, which JudgeEndode detects on import to
            // choose UTF-8 instead of Shift_JIS.
            using (StreamWriter writer = new StreamWriter(dialog.FileName, false, Encoding.UTF8))
            {
                //タイトル
                {
                    List<object> titleRecord = new List<object>();
                    titleRecord.Add(CSV_ITEM_NAME.TITLE);
                    // The first line holds only TITLE, which JudgeSplitChar requires at the start
                    // of the first line.
                    writer.WriteLine(CreateNewLineCsvFormat(titleRecord));
                }

                //指示書番号出力部分
                {
                    List<object> recordName = new List<object>();
                    // SHIJISHONO must stay the first label of the second line, because
                    // JudgeSplitChar reads the separator at the character after it.
                    recordName.Add(CSV_ITEM_NAME.SHIJISHONO);
                    recordName.Add(CSV_ITEM_NAME.SEIHIN_KBN);
                    recordName.Add(CSV_ITEM_NAME.BUNSHO_CODE);
                    recordName.Add(CSV_ITEM_NAME.SAKUBAN);
                    recordName.Add(CSV_ITEM_NAME.MAGOBAN);

                    writer.WriteLine(CreateNewLineCsvFormat(recordName));

                    List<object> recordValue = new List<object>();
                    // The first value is the instruction number. ImportCSV reads this field into
                    // Txt_KanrenShijishoNo1 and clears the other two related numbers.
                    recordValue.Add(GetShijishoNo());
                    recordValue.Add(GetSeihinKbn());
                    recordValue.Add(GetBunshoShurui());
                    recordValue.Add(GetSakuban());
                    recordValue.Add(GetMagoban());

                    writer.WriteLine(CreateNewLineCsvFormat(recordValue));

                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                }

                //ヘッダ出力部分
                //発行者、発行理由、関連指示書No1～3、実施、不良、部品表、備考、希望納期、メール配信、手配発行区分
                {
                    List<object> recordHeaderName = new List<object>();
                    recordHeaderName.Add(CSV_ITEM_NAME.HAKKO_NAME);
                    recordHeaderName.Add(CSV_ITEM_NAME.HAKKO_RIYU);
                    recordHeaderName.Add(CSV_ITEM_NAME.KANREN_SHIJISHONO_1);
                    recordHeaderName.Add(CSV_ITEM_NAME.KANREN_SHIJISHONO_2);
                    recordHeaderName.Add(CSV_ITEM_NAME.KANREN_SHIJISHONO_3);
                    recordHeaderName.Add(CSV_ITEM_NAME.JISSHI);
                    recordHeaderName.Add(CSV_ITEM_NAME.BAD_CODE);
                    recordHeaderName.Add(CSV_ITEM_NAME.BUHINHYO_NO);
                    recordHeaderName.Add(CSV_ITEM_NAME.BIKO);
                    recordHeaderName.Add(CSV_ITEM_NAME.KIBO_NOKI);
                    recordHeaderName.Add(CSV_ITEM_NAME.TEHAI_SHIJI_MAILEHAISHIN);
                    recordHeaderName.Add(CSV_ITEM_NAME.MAILE_HAISHIN_GROUP);
                    recordHeaderName.Add(CSV_ITEM_NAME.TEHAI_HAKKO_KBN);

                    // ImportCSV reads the header values by position: 0, 1, 5, 6, 7, 8, 9, 10, 11
                    // and 12. Fields 2 to 4 are written but not read back.
                    writer.WriteLine(CreateNewLineCsvFormat(recordHeaderName));

                    List<object> recordHeaderValue = new List<object>();
                    recordHeaderValue.Add(GetText(CONTROL.Txt_HakkoName));
                    recordHeaderValue.Add(GetText(CONTROL.Txt_HakkoRiyu));
                    recordHeaderValue.Add(GetText(CONTROL.Txt_KanrenShijishoNo1));
                    recordHeaderValue.Add(GetText(CONTROL.Txt_KanrenShijishoNo2));
                    recordHeaderValue.Add(GetText(CONTROL.Txt_KanrenShijishoNo3));
                    recordHeaderValue.Add(GetText(CONTROL.Txt_Jisshi));
                    recordHeaderValue.Add(GetText(CONTROL.Cmb_BadCode));
                    // Fields that do not exist in a variant are written as empty strings or false,
                    // so both variants keep the same column positions.
                    recordHeaderValue.Add(isKuko ? GetText(CONTROL.Txt_BuhinhyoNo) : string.Empty);
                    recordHeaderValue.Add(isKuko ? GetText(CONTROL.Txt_Biko) : string.Empty);
                    recordHeaderValue.Add(GetText(CONTROL.Date_KiboNoki));
                    // GetChecked returns a bool, which EncodeCsv writes as "1" or "0".
                    recordHeaderValue.Add(GetChecked(CONTROL.Chk_MaileHaishin));
                    recordHeaderValue.Add(GetText(CONTROL.Cmb_MailHaishinGroup));
                    // isKuko always writes true here. isRichu writes whether Rdb_TehaiShiziKanryo
                    // is checked, and ImportCSV sets the two radio buttons from it.
                    recordHeaderValue.Add(isKuko || GetChecked(CONTROL.Rdb_TehaiShiziKanryo));

                    writer.WriteLine(CreateNewLineCsvFormat(recordHeaderValue));

                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                }


                //原図訂正
                {
                    List<object> genzuName = new List<object>();
                    genzuName.Add(CSV_ITEM_NAME.GENZU_TEISEI);
                    writer.WriteLine(CreateNewLineCsvFormat(genzuName));

                    List<object> genzuName2 = new List<object>();
                    genzuName2.Add(CSV_ITEM_NAME.GENZU_TEISEI_SUMI);
                    genzuName2.Add(CSV_ITEM_NAME.GENZU_TEISEI_MI);
                    genzuName2.Add(CSV_ITEM_NAME.GENZU_TEISEI_FUYO);
                    genzuName2.Add(CSV_ITEM_NAME.GENZU_TEISEI_HIKAESUMI);
                    writer.WriteLine(CreateNewLineCsvFormat(genzuName2));

                    List<object> genzuValue = new List<object>();
                    // The four checkboxes exist only for isKuko. isRichu writes false for each.
                    genzuValue.Add(isKuko ? GetChecked(CONTROL.Chk_GenzuTeiseiSumi) : false);
                    genzuValue.Add(isKuko ? GetChecked(CONTROL.Chk_GenzuTeiseiMi) : false);
                    genzuValue.Add(isKuko ? GetChecked(CONTROL.Chk_GenzuTeiseiFuyo) : false);
                    genzuValue.Add(isKuko ? GetChecked(CONTROL.Chk_GenzuTeiseiHikaeSumi) : false);
                    writer.WriteLine(CreateNewLineCsvFormat(genzuValue));

                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                }

                //改訂時の処理方法
                {
                    List<object> kaiteiName = new List<object>();
                    kaiteiName.Add(CSV_ITEM_NAME.TEHAI_ASSY);
                    kaiteiName.Add(CSV_ITEM_NAME.KANRI_CODE);
                    kaiteiName.Add(CSV_ITEM_NAME.SUETUKE_YO);
                    kaiteiName.Add(CSV_ITEM_NAME.HOSYU_YO);
                    kaiteiName.Add(CSV_ITEM_NAME.HYOMEN_SHORI);
                    kaiteiName.Add(CSV_ITEM_NAME.GENPIN_SHORI);
                    writer.WriteLine(CreateNewLineCsvFormat(kaiteiName));

                    List<object> kaiteiValue = new List<object>();
                    // Six values that only isRichu has. isKuko writes empty strings and false.
                    kaiteiValue.Add(isRichu ? GetText(CONTROL.Cmb_AssyCode) : string.Empty);
                    kaiteiValue.Add(isRichu ? GetText(CONTROL.Cmb_KanriCode) : string.Empty);
                    kaiteiValue.Add(isRichu ? GetChecked(CONTROL.Rdb_SuetsukeYo) : false);
                    kaiteiValue.Add(isRichu ? GetChecked(CONTROL.Rdb_HoshuYo) : false);
                    kaiteiValue.Add(isRichu ? GetText(CONTROL.Txt_HyomenShori) : string.Empty);
                    kaiteiValue.Add(isRichu ? GetText(CONTROL.Cmb_GenpinShori) : string.Empty);
                    writer.WriteLine(CreateNewLineCsvFormat(kaiteiValue));

                    // Two blank lines follow this block. ImportCSV's skip of four lines after it
                    // covers them plus the next label and header rows.
                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                }

                //台数指示
                {
                    List<object> daisuName = new List<object>();
                    daisuName.Add(CSV_ITEM_NAME.DAISU);
                    writer.WriteLine(CreateNewLineCsvFormat(daisuName));

                    List<object> daisuName2 = new List<object>();
                    daisuName2.Add(CSV_ITEM_NAME.DAISU_D);
                    daisuName2.Add(CSV_ITEM_NAME.DAISU_C);
                    daisuName2.Add(CSV_ITEM_NAME.DAISU_B);
                    daisuName2.Add(CSV_ITEM_NAME.DAISU_A);
                    writer.WriteLine(CreateNewLineCsvFormat(daisuName2));

                    List<object> daisuValue = new List<object>();
                    // Written in D, C, B, A order. ImportCSV reads them back in the same order.
                    daisuValue.Add(GetText(CONTROL.Txt_DaisuD));
                    daisuValue.Add(GetText(CONTROL.Txt_DaisuC));
                    daisuValue.Add(GetText(CONTROL.Txt_DaisuB));
                    daisuValue.Add(GetText(CONTROL.Txt_DaisuA));
                    writer.WriteLine(CreateNewLineCsvFormat(daisuValue));

                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                }

                //配布先
                {
                    List<object> haifuName = new List<object>();
                    haifuName.Add(CSV_ITEM_NAME.HAIFU);
                    writer.WriteLine(CreateNewLineCsvFormat(haifuName));

                    List<object> haifuSakiName = new List<object>();
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_HIKAE);
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_2);
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_3);
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_4);
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_5);
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_6);
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_7);
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_8);
                    haifuSakiName.Add(CSV_ITEM_NAME.HAIFU_9);
                    writer.WriteLine(CreateNewLineCsvFormat(haifuSakiName));

                    List<object> haifuSakiValue = new List<object>();
                    // The first name field holds the Lbl_HaifuHikae label text. ImportCSV starts
                    // reading names at index 1, so this label is never imported.
                    haifuSakiValue.Add(GetText(CONTROL.Lbl_HaifuHikae));   //ラベルの値を使用する
                    haifuSakiValue.Add(GetText(CONTROL.Txt_Haifu2Name));
                    haifuSakiValue.Add(GetText(CONTROL.Txt_Haifu3Name));
                    haifuSakiValue.Add(GetText(CONTROL.Txt_Haifu4Name));
                    haifuSakiValue.Add(GetText(CONTROL.Txt_Haifu5Name));
                    haifuSakiValue.Add(GetText(CONTROL.Txt_Haifu6Name));
                    haifuSakiValue.Add(GetText(CONTROL.Txt_Haifu7Name));
                    // Boxes 8 and 9 exist only for isRichu. isKuko writes empty strings so nine
                    // fields are always written.
                    haifuSakiValue.Add(isRichu ? GetText(CONTROL.Txt_Haifu8Name) : string.Empty);
                    haifuSakiValue.Add(isRichu ? GetText(CONTROL.Txt_Haifu9Name) : string.Empty);

                    writer.WriteLine(CreateNewLineCsvFormat(haifuSakiValue));

                    List<object> haifuSakiData = new List<object>();
                    haifuSakiData.Add(GetText(CONTROL.Txt_HaifuHikae));
                    haifuSakiData.Add(GetText(CONTROL.Txt_Haifu2));
                    haifuSakiData.Add(GetText(CONTROL.Txt_Haifu3));
                    haifuSakiData.Add(GetText(CONTROL.Txt_Haifu4));
                    haifuSakiData.Add(GetText(CONTROL.Txt_Haifu5));
                    haifuSakiData.Add(GetText(CONTROL.Txt_Haifu6));
                    haifuSakiData.Add(GetText(CONTROL.Txt_Haifu7));
                    haifuSakiData.Add(isRichu ? GetText(CONTROL.Txt_Haifu8) : string.Empty);
                    haifuSakiData.Add(isRichu ? GetText(CONTROL.Txt_Haifu9) : string.Empty);
                    writer.WriteLine(CreateNewLineCsvFormat(haifuSakiData));

                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                }

                //作業詳細
                {
                    List<object> sagyoConName = new List<object>();
                    sagyoConName.Add(CSV_ITEM_NAME.SAGYO_DETAIL);
                    writer.WriteLine(CreateNewLineCsvFormat(sagyoConName));

                    List<object> sagyoName = new List<object>();
                    sagyoName.Add(CSV_ITEM_NAME.SAGYO);
                    sagyoName.Add(CSV_ITEM_NAME.SAGYO_GOKI);
                    sagyoName.Add(CSV_ITEM_NAME.SAGYO_KANRI);
                    writer.WriteLine(CreateNewLineCsvFormat(sagyoName));

                    string sagyoTotalBase = "Txt_Sagyo";
                    // Four rows, letters A to D, with the Goki and Kanri text of each for isRichu.
                    // The letter is a char, so EncodeCsv quotes it without escaping.
                    for (int i = 0; i < 4; i++)
                    {
                        var alpha = (char)('A' + i);
                        List<object> sagyoData = new List<object>();
                        sagyoData.Add(alpha);
                        sagyoData.Add(isRichu ? GetText($"{sagyoTotalBase}{alpha}_Goki") : string.Empty);
                        sagyoData.Add(isRichu ? GetText($"{sagyoTotalBase}{alpha}_Kanri") : string.Empty);
                        writer.WriteLine(CreateNewLineCsvFormat(sagyoData));
                    }
                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                }

                //明細部分
                {
                    List<object> meisaiName = new List<object>();
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_D);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_C);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_B);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_A);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_SHIJI_KBN);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_CODE);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_ZUBAN);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_KAITEI_NO);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_SAGYO);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_HINMEI);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_ZAISHITSU);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_KATASHIKI);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_BIKO);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_ROW_DEL_FLG);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_ROW_ADD_FLG);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_SOZAI);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_SIAGE);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_TEHAI_TORIKESHI_FLG);
                    meisaiName.Add(CSV_ITEM_NAME.MEISAI_COPY_KBN);
                    writer.WriteLine(CreateNewLineCsvFormat(meisaiName));

                    // Rows are taken from the bound DataTable itself, sorted by SORT_NO_GAMEN, so
                    // the order follows that column and not the sheet's row order.
                    DataRow[] sourceRows = ((DataTable)GetMeisaiSpread().DataSource)
                        .Select("1=1", SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString());

                    //行No(明細No)を再採番かける
                    var num = 1;
                    foreach (DataRow row in sourceRows)
                    {
                        // Renumbers MEISAI_NO 1, 2, 3 and so on in the bound table's own rows, so
                        // the numbering also changes on screen. CopyToDataTable throws
                        // InvalidOperationException when the sheet has no rows.
                        row[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = num.ToString();
                        num++;
                    }
                    DataTable dt = sourceRows.CopyToDataTable();

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        List<object> meisaiValue = new List<object>();
                        DataRow row = dt.Rows[i];
                        // Nineteen fields per row, the minimum ImportCSV requires to accept a
                        // detail line. Field 13 is the delete flag that makes ImportCSV drop the
                        // row.
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.D.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.C.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.B.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.A.ToString()]);
                        meisaiValue.Add(isRichu ? row[TBW_SHIJISHO_MEISAI.SHIJI_KBN.ToString()] : string.Empty);
                        meisaiValue.Add(isKuko ? row[TBW_SHIJISHO_MEISAI.CODE.ToString()] : string.Empty);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.ZUBAN.ToString()]);
                        meisaiValue.Add(row[SHIJISHO_MEISAI.ZOKUSEI_KAITEI_NO.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.SAGYO.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.HINMEI.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.ZAISHITSU.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.KATASHIKI.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.BIKO.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.ROW_ADD_FLG.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.SOZAI.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.SIAGE.ToString()]);
                        meisaiValue.Add(row[TBW_SHIJISHO_MEISAI.TEHAI_TORIKESHI_FLG.ToString()]);
                        // isKuko writes "1" for the copy flag, matching ResetColumnData, which
                        // forces COPY_FLG to "1" for isKuko.
                        meisaiValue.Add(isRichu ? row[TBW_SHIJISHO_MEISAI.COPY_FLG.ToString()] : VISIBLE.ON);
                        writer.WriteLine(CreateNewLineCsvFormat(meisaiValue));
                    }
                    // This blank line ends the detail rows on import: SplitLine returns one empty
                    // field, fewer than 19.
                    writer.WriteLine(CreateNewLineCsvFormat(new List<object>()));
                }

                //特記事項
                {
                    List<object> nameRec = new List<object>();
                    nameRec.Add(CSV_ITEM_NAME.TOKKIJIKO);
                    writer.WriteLine(CreateNewLineCsvFormat(nameRec));

                    List<object> recValue = new List<object>();
                    recValue.Add(GetText(CONTROL.Txt_Tokki));
                    writer.WriteLine(CreateNewLineCsvFormat(recValue));
                }
                string msgId = "I0001";
                DMSMessageBox.ShowMessage(
                    msgId, 
                    DmsLanguage.GetText(LabelId.Csv_OrderCsv));
            }
        }

        /// <summary>
        /// 指示書インポート
        /// </summary>
        /// <param name="listConfAry"></param>
        public void ImportCSV(string[,] listConfAry)
        {
            // Loads a CSV in OutputCSV's layout. isKuko imports every section. isRichu first asks
            // which sections to import and skips the lines of sections it does not take, so later
            // fields still line up.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            // 開始フォルダを設定
            openFileDialog1.InitialDirectory = "";
            // 「開くファイル」ダイアログに表示するファイルの種類
            openFileDialog1.Filter = FILE_FILTER.CSV;
            // ダイアログのタイトル
            openFileDialog1.Title = FILE_DIALOG_TITLE.SELECT_OPEN_FILE_CSV;

            // ファイル選択のダイアログを表示し、結果がOKがどうか調べる
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;

            owner.StatusMessage = string.Empty;
            Cursor.Current = Cursors.WaitCursor;

            // CSV読み込み開始処理
            // 文字コードとセパレート文字を取得する
            if (!JudgeEndode(openFileDialog1.FileName, out Encoding encoding))
                return;
            // FileShare.ReadWrite lets the file be read while another program, such as a
            // spreadsheet, holds it open for writing.
            using (FileStream fileStream = File.Open(openFileDialog1.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fileStream, encoding))
            {
                // The first line must start with TITLE. JudgeSplitChar reads the second line to
                // find the separator, so the next ReadLine returns the values under it.
                string strLine = sr.ReadLine();
                string strSplitWord = string.Empty;
                if (!JudgeSplitChar(sr, strLine, out strSplitWord))
                    return;

                // inspection対象のリスト
                HashSet<Enum> importInspectionList = null;
                // For isRichu, the dialog returns the set of importable items. Cancelling or a
                // dialog error returns before any control changes. For isKuko,
                // importInspectionList stays null and every test below checks the variant before
                // touching it.
                if (isRichu)
                {
                    using (GP0002R_SelectImportItem subWin = new GP0002R_SelectImportItem(false))
                    {
                        if (subWin.HasError)
                            return;

                        var res = subWin.ShowDialog();
                        if (DialogResult.OK != res)
                        {
                            return;
                        }
                        importInspectionList = subWin.ShijishoImportTargetList;
                    }
                }

                // The exported instruction number goes into related number 1, and related numbers
                // 2 and 3 are cleared.
                string[] lineDataRecord = SplitLine(sr.ReadLine(), strSplitWord);
                if (!isRichu || importInspectionList.Contains(ConstValueParking.SHIJISHO_IMPORT_TARGET.KANREN_SHIJISHONO))
                {
                    SetTextValue(CONTROL.Txt_KanrenShijishoNo1, lineDataRecord[0]);
                    SetTextValue(CONTROL.Txt_KanrenShijishoNo2, string.Empty);
                    SetTextValue(CONTROL.Txt_KanrenShijishoNo3, string.Empty);
                }

                // These set Text on the combo boxes, so the text must match a list entry to select
                // it.
                if (isRichu && importInspectionList.Contains(TBW_SHIJISHO_HEADER.SEIHIN_KBN))
                    SetTextValue(CONTROL.Cmb_SeihinKbn, lineDataRecord[1]);
                if (isRichu && importInspectionList.Contains(TBW_SHIJISHO_HEADER.BUNSHO_CODE))
                    SetTextValue(CONTROL.Cmb_Bunsho, lineDataRecord[2]);


                //【発行者】,【発行理由】…                
                SkipCSVLine(sr, 2);
                // After skipping the blank line and the header label row, this is the header value
                // row read by fixed position.
                string[] lineDataHeader = SplitLine(sr.ReadLine(), strSplitWord);
                if (isKuko || importInspectionList.Contains(TBW_SHIJISHO_HEADER.HAKKO_NAME))
                    SetTextValue(CONTROL.Txt_HakkoName, lineDataHeader[0]);
                if (isKuko || importInspectionList.Contains(TBW_SHIJISHO_HEADER.HAKKO_RIYU))
                    SetTextValue(CONTROL.Txt_HakkoRiyu, lineDataHeader[1]);
                if (isKuko || importInspectionList.Contains(TBW_SHIJISHO_HEADER.JISSHI))
                    SetTextValue(CONTROL.Txt_Jisshi, lineDataHeader[5]);
                if (isKuko || importInspectionList.Contains(TBW_SHIJISHO_HEADER.BAD_CODE))
                    SetTextValue(CONTROL.Cmb_BadCode, lineDataHeader[6]);
                if (isKuko)
                {
                    SetTextValue(CONTROL.Txt_BuhinhyoNo, lineDataHeader[7]);
                    SetTextValue(CONTROL.Txt_Biko, lineDataHeader[8]);
                }
                //希望納期
                if (isKuko || importInspectionList.Contains(TBW_SHIJISHO_HEADER.KIBO_NOKI))
                {
                    // Parsed as yyyy/MM/dd with the current culture. Text that does not match is
                    // set as raw Text on the date control.
                    var selectDate = InspectionDateTimeFormat(lineDataHeader[9], DATE_FORMAT);
                    if (selectDate == null)
                    {
                        // 日付じゃない文字列がインポートされた場合の回避処置
                        GetControl<DmsDate>(CONTROL.Date_KiboNoki).Text = lineDataHeader[9];
                    }
                    else
                    {
                        GetControl<DmsDate>(CONTROL.Date_KiboNoki).Value = selectDate.Value;
                    }
                }

                if (isKuko || importInspectionList.Contains(TBW_SHIJISHO_HEADER.TEHAI_SHIJIMAIL_FLG))
                {
                    // Only "1" checks the box. The message label then shows either nothing or the
                    // MAILE_HAISHIN_FUKA text.
                    SetCheck(CONTROL.Chk_MaileHaishin, ConversionFlgValue(lineDataHeader[10]));
                    var isMail = GetChecked(CONTROL.Chk_MaileHaishin);
                    GetControl<DmsLabel>(CONTROL.Lbl_MaileHaishinMessage).LabelTypeId = isMail ? DmsConstLabel.LABEL_EMPTY : LabelId.MAILE_HAISHIN_FUKA;
                }
                if (isKuko || importInspectionList.Contains(TBW_SHIJISHO_HEADER.MAIL_GROUP_ID))
                    SetTextValue(CONTROL.Cmb_MailHaishinGroup, lineDataHeader[11]);

                if (isRichu && importInspectionList.Contains(TBW_SHIJISHO_HEADER.TEHAI_HAKKO_KBN))
                {
                    // The two radio buttons are set as a pair, so exactly one is checked.
                    bool isKanryo = ConversionFlgValue(lineDataHeader[12]);
                    SetCheck(CONTROL.Rdb_TehaiShiziKanryo, isKanryo);
                    SetCheck(CONTROL.Rdb_TehaiShiziTotyu, !isKanryo);
                }

                //空行と(原図訂正)項目名を飛ばす
                SkipCSVLine(sr, 3);
                // The three skipped lines are the blank line, the section label and the checkbox
                // header row. Only isKuko uses the four values.
                string[] lineDataGenzuTeisei = SplitLine(sr.ReadLine(), strSplitWord);

                if (isKuko)
                {
                    SetCheck(CONTROL.Chk_GenzuTeiseiSumi, ConversionFlgValue(lineDataGenzuTeisei[0]));
                    SetCheck(CONTROL.Chk_GenzuTeiseiMi, ConversionFlgValue(lineDataGenzuTeisei[1]));
                    SetCheck(CONTROL.Chk_GenzuTeiseiFuyo, ConversionFlgValue(lineDataGenzuTeisei[2]));
                    SetCheck(CONTROL.Chk_GenzuTeiseiHikaeSumi, ConversionFlgValue(lineDataGenzuTeisei[3]));
                }

                //空行と(改訂時の処理方法)項目名を飛ばす
                SkipCSVLine(sr, 2);
                // The two skipped lines are the blank line and the header row. Only isRichu
                // applies the six values, each gated by its own selection.
                string[] lineDatakaitei = SplitLine(sr.ReadLine(), strSplitWord);
                if (isRichu)
                {
                    if (importInspectionList.Contains(TBW_SHIJISHO_HEADER.ASSY_CODE))
                        SetTextValue(CONTROL.Cmb_AssyCode, lineDatakaitei[0]);
                    if (importInspectionList.Contains(TBW_SHIJISHO_HEADER.KANRI_CODE))
                        SetTextValue(CONTROL.Cmb_KanriCode, lineDatakaitei[1]);
                    if (importInspectionList.Contains(TBW_SHIJISHO_HEADER.SUETSUKE_FLG))
                    {
                        bool isSuetsukeYo = ConversionFlgValue(lineDatakaitei[2]);
                        SetCheck(CONTROL.Rdb_SuetsukeYo, isSuetsukeYo);
                        SetCheck(CONTROL.Rdb_SuetsukeHi, !isSuetsukeYo);
                    }
                    if (importInspectionList.Contains(TBW_SHIJISHO_HEADER.HOSYU_FLG))
                    {
                        bool isHosyuYo = ConversionFlgValue(lineDatakaitei[3]);
                        SetCheck(CONTROL.Rdb_HoshuYo, isHosyuYo);
                        SetCheck(CONTROL.Rdb_HoshuHi, !isHosyuYo);
                    }
                    if (importInspectionList.Contains(TBW_SHIJISHO_HEADER.HYOMEN_SYORI))
                        SetTextValue(CONTROL.Txt_HyomenShori, lineDatakaitei[4]);
                    if (importInspectionList.Contains(TBW_SHIJISHO_HEADER.GENPIN_SYORI))
                        SetTextValue(CONTROL.Cmb_GenpinShori, lineDatakaitei[5]);
                }


                //空行と(台数)項目名を飛ばす
                SkipCSVLine(sr, 4);
                // The four skipped lines are the two blank lines, the section label and the header
                // row. Numbers that do not parse become empty. An unselected section still
                // consumes its value line.
                if (isKuko || importInspectionList.Contains(ConstValueParking.SHIJISHO_IMPORT_TARGET.DAISU))
                {
                    string[] lineDataDaisu = SplitLine(sr.ReadLine(), strSplitWord);
                    SetTextValue(CONTROL.Txt_DaisuD, InspectionNumberFormat(lineDataDaisu[0]));
                    SetTextValue(CONTROL.Txt_DaisuC, InspectionNumberFormat(lineDataDaisu[1]));
                    SetTextValue(CONTROL.Txt_DaisuB, InspectionNumberFormat(lineDataDaisu[2]));
                    SetTextValue(CONTROL.Txt_DaisuA, InspectionNumberFormat(lineDataDaisu[3]));
                }
                else
                {
                    SkipCSVLine(sr);
                }

                //空行と(配布先)項目名を飛ばす
                SkipCSVLine(sr, 3);
                // Field 0 holds the copy label's text, so names start at index 1 and go into
                // Txt_Haifu2Name up to 7 or 9. The second line fills Txt_HaifuHikae from field 0
                // and the numbered boxes from the rest.
                if (isKuko || importInspectionList.Contains(ConstValueParking.SHIJISHO_IMPORT_TARGET.HAIFU))
                {
                    //配布先数
                    int haifuSakiCount = isKuko ? 7 : 9;
                    string haifu = "Txt_Haifu";

                    //配布先名
                    string[] lineDataHaifusaki = SplitLine(sr.ReadLine(), strSplitWord);
                    for (int i = 1; i < haifuSakiCount; i++)
                    {
                        int maxNum = i + 1;
                        SetTextValue($"{haifu}{maxNum}Name", lineDataHaifusaki[i]);
                    }

                    //配布数
                    string[] lineDataHaifu = SplitLine(sr.ReadLine(), strSplitWord);
                    SetTextValue(CONTROL.Txt_HaifuHikae, InspectionNumberFormat(lineDataHaifu[0]));
                    for (int i = 1; i < haifuSakiCount; i++)
                    {
                        int maxNum = i + 1;
                        SetTextValue($"{haifu}{maxNum}", InspectionNumberFormat(lineDataHaifu[i]));
                    }
                }
                else
                {
                    SkipCSVLine(sr, 2);
                }


                // 空行と(作業詳細)項目名を飛ばす
                SkipCSVLine(sr, 3);

                // The four A to D rows are consumed either way. isKuko ignores them, and isRichu
                // reads fields 1 and 2 of each into the Goki and Kanri boxes.
                if (isKuko)
                {
                    SkipCSVLine(sr, 4);
                }
                else
                {
                    // (作業) 号機 管理番号 の4行
                    if (importInspectionList.Contains(ConstValueParking.SHIJISHO_IMPORT_TARGET.SAGYO))
                    {
                        var baseId = "Txt_Sagyo";
                        for (var i = 0; i < 4; i++)
                        {
                            var alpha = (char)('A' + i); // Aから始まる英語大文字
                            string[] lineDataHaifusaki = SplitLine(sr.ReadLine(), strSplitWord);
                            SetTextValue($"{baseId}{alpha}_Goki", lineDataHaifusaki[1]);
                            SetTextValue($"{baseId}{alpha}_Kanri", lineDataHaifusaki[2]);
                        }
                    }
                    else
                    {
                        SkipCSVLine(sr, 4);
                    }
                }

                //(D,C..項目名を飛ばす
                SkipCSVLine(sr, 3);

                //明細テーブルに列を追加する
                bool isImportMeisai = isKuko || importInspectionList.Contains(ConstValueParking.SHIJISHO_IMPORT_TARGET.MEISAI);
                // The three skipped lines are the two blank lines and the detail header row. The
                // table gets one column per configured bind id.
                DataTable dt = new DataTable();
                if (isImportMeisai)
                {
                    ComplementMeisaiTable(listConfAry, dt);

                    bool hasMeisai = true;
                    int rowCount = 0;
                    while (hasMeisai)
                    {
                        string[] lineDataMeisai = SplitLine(sr.ReadLine(), strSplitWord);
                        // The loop ends at the first line with fewer than 19 fields or with all
                        // fields empty, which is the blank line OutputCSV writes after the last
                        // row.
                        if (lineDataMeisai == null || lineDataMeisai.Length < 19)
                        {
                            hasMeisai = false;
                            break;
                        }
                        else if (IsAllEmpty(lineDataMeisai))
                        {
                            hasMeisai = false;
                            break;
                        }

                        //行削除された行は取り込まない
                        if (lineDataMeisai[13].Equals(VISIBLE.ON))
                        {
                            continue;
                        }

                        DataRow newRow = dt.NewRow();

                        //行を追加データ
                        newRow[TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = GetShijishoRecordId();        //record_id

                        // The kept row's 1-based position becomes MEISAI_NO.
                        newRow[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = (++rowCount).ToString();    //明細番

                        //csvの内容から列を持ってくる
                        newRow[TBW_SHIJISHO_MEISAI.D.ToString()] = lineDataMeisai[0];           //D
                        newRow[TBW_SHIJISHO_MEISAI.C.ToString()] = lineDataMeisai[1];           //C
                        newRow[TBW_SHIJISHO_MEISAI.B.ToString()] = lineDataMeisai[2];           //B
                        newRow[TBW_SHIJISHO_MEISAI.A.ToString()] = lineDataMeisai[3];           //A
                        if (isRichu)
                        {
                            newRow[TBW_SHIJISHO_MEISAI.SHIJI_KBN.ToString()] = lineDataMeisai[4];        //指示区分
                        }
                        if (isKuko)
                        {
                            newRow[TBW_SHIJISHO_MEISAI.CODE.ToString()] = lineDataMeisai[5];    //コード
                        }
                        newRow[TBW_SHIJISHO_MEISAI.ZUBAN.ToString()] = lineDataMeisai[6];    //型番
                        newRow[SHIJISHO_MEISAI.ZOKUSEI_KAITEI_NO.ToString()] = lineDataMeisai[7];    //改訂番号

                        newRow[TBW_SHIJISHO_MEISAI.SAGYO.ToString()] = lineDataMeisai[8];         // 作業 
                        newRow[TBW_SHIJISHO_MEISAI.HINMEI.ToString()] = lineDataMeisai[9];      // 品名 
                        newRow[TBW_SHIJISHO_MEISAI.ZAISHITSU.ToString()] = lineDataMeisai[10];// 材質 
                        newRow[TBW_SHIJISHO_MEISAI.KATASHIKI.ToString()] = lineDataMeisai[11]; // 型式 
                        newRow[TBW_SHIJISHO_MEISAI.BIKO.ToString()] = lineDataMeisai[12];           // 備考 
                        newRow[TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = lineDataMeisai[13];     // 行削除 
                        newRow[TBW_SHIJISHO_MEISAI.ROW_ADD_FLG.ToString()] = lineDataMeisai[14];      // 行追加 
                        newRow[TBW_SHIJISHO_MEISAI.SOZAI.ToString()] = lineDataMeisai[15];        // 質量_素材 
                        newRow[TBW_SHIJISHO_MEISAI.SIAGE.ToString()] = lineDataMeisai[16];        // 質量_仕上 
                        newRow[TBW_SHIJISHO_MEISAI.TEHAI_TORIKESHI_FLG.ToString()] = lineDataMeisai[17];        // 手配取消 
                        if (isRichu)
                        {
                            // Only "1" means the copy flag is set. COPY_FLG gets "1" or "0" and
                            // the view column gets the matching bool.
                            bool isCopyFlg = ConversionFlgValue(lineDataMeisai[18]);
                            newRow[TBW_SHIJISHO_MEISAI.COPY_FLG.ToString()] = isCopyFlg ? VISIBLE.ON : VISIBLE.OFF;
                            newRow[SHIJISHO_MEISAI.COPY_FLG_VIEW.ToString()] = isCopyFlg;
                        }
                        newRow[SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = rowCount + SORT_NO_GAMEN_INIT_VALUE;

                        dt.Rows.Add(newRow);
                    }
                }
                else
                {
                    // When details are not imported, their lines are still read so the
                    // special-notes line is reached at the right place.
                    bool hasMeisai = true;
                    while (hasMeisai)
                    {
                        string[] lineDataMeisai = SplitLine(sr.ReadLine(), strSplitWord);
                        if (lineDataMeisai == null || lineDataMeisai.Length < 19)
                        {
                            hasMeisai = false;
                            break;
                        }
                        else if (IsAllEmpty(lineDataMeisai))
                        {
                            hasMeisai = false;
                            break;
                        }
                    }
                }

                // (特記事項)項目名を飛ばす
                SkipCSVLine(sr);
                // The skipped line is the special-notes label. The next line's first field fills
                // Txt_Tokki.
                if (isKuko || importInspectionList.Contains(TBW_SHIJISHO_HEADER.TOKKIJIKO))
                {
                    string[] lineDataTokki = SplitLine(sr.ReadLine(), strSplitWord);
                    SetTextValue(CONTROL.Txt_Tokki, lineDataTokki[0]);
                }
                else
                {
                    SkipCSVLine(sr);
                }


                //図番で必要な列を取得する処理
                {
                    DmsSpread tanpinSpread = GetMeisaiSpread();
                    SheetView wkSheet = tanpinSpread.ActiveSheet;
                    if (isImportMeisai)
                    {
                        // Replaces the data source with the numbered import table. Each row then
                        // gets its server lookup with isFileImport true, so the imported HINMEI
                        // and BIKO are kept; that is one request per row.
                        tanpinSpread.DataSource = SetKouban(dt);
                        for (int row = 0; row < wkSheet.RowCount; row++)
                        {
                            SetZubanZokuseiInfo(row, true);
                        }

                        // Order matters: ChangeValue writes the markers and preview cells that the
                        // colour and lock passes read.
                        ChangeValue();

                        ChangeBackColorMaisaiSpread();

                        EnabledShijishoMaisaiSpread();
                    }
                    // Error colours from earlier validation are cleared for the whole form.
                    Validator.ResetErrorColor(owner);

                    EnableJudgeBtn_DelLastRow();

                    string msgId = "I0001";
                    DMSMessageBox.ShowMessage(
                        msgId
                        , DmsLanguage.GetText(LabelId.SHIJISHO_IMPORT));

                    // Txt_Tehaiseqno is cleared only when the details were replaced.
                    if (isImportMeisai)
                        SetTextValue(CONTROL.Txt_Tehaiseqno, string.Empty);
                }
            }
        }

        public void SkipCSVLine(StreamReader reader, int cnt = 1)
        {
            // Reads and discards cnt lines. A file that ends early makes ReadLine return null and
            // Split throw NullReferenceException.
            if (cnt < 1)
                return;
            for (int j = 0; j < cnt; j++)
            {
                string constKomokuStr = reader.ReadLine();
                string[] strSplit = constKomokuStr.Split(',');
            }
        }

        public bool IsAllEmpty(string[] list)
        {
            // True when every field is null or empty. Whitespace counts as content.
            foreach (string s in list)
            {
                if (!string.IsNullOrEmpty(s))
                    return false;
            }
            return true;
        }

        public bool JudgeEndode(string filePath, out Encoding enc)
        {
            enc = null;
            // ファイルを開く
            byte[] allBuffs = System.IO.File.ReadAllBytes(filePath);
            // BOM付きUTF－８の判定 EF BB BF
            if (allBuffs.Length < 3)
            {
                return false;
            }
            else if (allBuffs[0] == 0xEF && allBuffs[1] == 0xBB && allBuffs[2] == 0xBF)
            {
                // A UTF-8 byte-order mark selects UTF-8 with throwOnInvalidBytes set, so malformed
                // bytes throw while reading. Without the mark the file is read as Shift_JIS.
                enc = new UTF8Encoding(true, true);
                return true;
            }
            else
            {
                enc = Encoding.GetEncoding("Shift_JIS");
                return true;
            }
        }

        public bool JudgeSplitChar(StreamReader sr, string line, out string splitChar)
        {
            splitChar = string.Empty;
            string msgId;

            if (line == null)
            {
                msgId = "ES0021";
                DMSMessageBox.ShowMessage(
                    msgId, 
                    DmsLanguage.GetText(LabelId.Csv_File));
                return false;
            }

            // A leading quote on the first line means quoted fields, and the second line is then
            // read the same way.
            int quotation = line.StartsWith("\"") ? 1 : 0;
            if (line.Substring(quotation).IndexOf(CSV_ITEM_NAME.TITLE) != 0)
            {
                msgId = "ES0021";
                DMSMessageBox.ShowMessage(
                    msgId
                    , DmsLanguage.GetText(LabelId.Csv_File));
                return false;
            }

            //次の行に移動
            string line2 = sr.ReadLine();
            if (line2 == null || line2.Length < (quotation * 2) + CSV_ITEM_NAME.SHIJISHONO.Length + 1)
            {
                msgId = "ES0021";
                DMSMessageBox.ShowMessage(
                    msgId
                    , DmsLanguage.GetText(LabelId.Csv_Data));
                return false;
            }

            // The separator is the character right after the SHIJISHONO label and its closing
            // quote. This label has 7 characters, so the separator is at index 9 when quoted and 7
            // when not. It must be a comma or a tab.
            splitChar = line2.Substring(quotation + CSV_ITEM_NAME.SHIJISHONO.Length + quotation, 1);
            if (!(splitChar.Equals(",") || splitChar.Equals(KEY_TAB)))
            {
                msgId = "ES0021";
                DMSMessageBox.ShowMessage(
                    msgId
                    , DmsLanguage.GetText(LabelId.Csv_Data));
                return false;
            }
            return true;
        }

        public string[] SplitLine(string line, string splitChar)
        {
            // Splits one line on splitChar, treating text inside quotes as part of the field. For
            // example, "a""b",c gives a"b and c. Enclosing quotes are not kept, and an empty line
            // gives one empty field.
            string result = string.Empty;
            string temp = string.Empty;

            //セル内　true
            //セル外　false
            bool flag = false;

            List<string> resultList = new List<string>();

            // The backslash-n escape EncodeCsv writes becomes Environment.NewLine again before the
            // line is parsed.
            line = line.Replace(CSV_NEW_LINE, Environment.NewLine);
            for (int i = 0; i < line.Length; i++)
            {
                result = line.Substring(i, 1);
                if (result.Equals(CSV_SURROUND_CHARACTER))
                {
                    // セル内にエスケープされた"が含まれていた場合の判定
                    if (flag && i + 1 < line.Length && line.Substring(i + 1, 1).Equals(CSV_SURROUND_CHARACTER))
                    {
                        temp += result;
                    }

                    flag = !flag;
                }
                else if (result.Equals(splitChar) && flag)
                {
                    temp += result;
                }
                else if (result.Equals(splitChar) && !flag)
                {
                    resultList.Add(temp);
                    temp = string.Empty;
                }
                else
                {
                    temp += result;
                }
            }

            // The last field has no separator after it, so it is added here.
            resultList.Add(temp);
            return resultList.ToArray();
        }

        public string CreateNewLineCsvFormat(List<object> record)
        {
            StringBuilder result = new StringBuilder();

            // Each value is encoded and the results are joined with commas. An empty list gives an
            // empty string, which OutputCSV writes as a blank line.
            for (int i = 0; i < record.Count; i++)
            {
                if (i != 0)
                {
                    result.Append(CSV_SEPARATE_CHARACTER);
                }
                result.Append(EncodeCsv(record[i]));
            }
            return result.ToString();
        }

        public string EncodeCsv(object value)
        {
            StringBuilder sb = new StringBuilder();

            // Booleans become a quoted "1" or "0".
            if (value is bool)
            {
                if ((bool)value)
                {
                    sb.Append(CSV_SURROUND_CHARACTER);
                    sb.Append(VISIBLE.ON);
                    sb.Append(CSV_SURROUND_CHARACTER);
                }
                else
                {
                    sb.Append(CSV_SURROUND_CHARACTER);
                    sb.Append(VISIBLE.OFF);
                    sb.Append(CSV_SURROUND_CHARACTER);
                }
            }
            else if (value is string)
            {
                // Quotes inside strings are doubled and Environment.NewLine becomes the
                // backslash-n escape. For example, He said "x" is written as "He said ""x""".
                value = ((string)value).Replace(CSV_SURROUND_CHARACTER, $"{CSV_SURROUND_CHARACTER}{CSV_SURROUND_CHARACTER}");
                value = ((string)value).Replace(Environment.NewLine, CSV_NEW_LINE);

                sb.Append(CSV_SURROUND_CHARACTER);
                sb.Append(value);
                sb.Append(CSV_SURROUND_CHARACTER);
            }
            else
            {
                // Other values, such as chars and DataRow objects, are appended through ToString
                // without escaping. DBNull gives an empty field.
                sb.Append(CSV_SURROUND_CHARACTER);
                sb.Append(value);
                sb.Append(CSV_SURROUND_CHARACTER);
            }

            return sb.ToString();
        }

        public DateTime? InspectionDateTimeFormat(string targetValue, string format)
        {
            CultureInfo provider = CultureInfo.CurrentCulture;
            DateTimeStyles style = DateTimeStyles.None;

            // ParseExact needs the whole text to match the format. Any mismatch gives null rather
            // than an exception.
            if (DateTime.TryParseExact(targetValue, format, provider, style, out DateTime resultValue))
            {
                return resultValue;
            }
            else
            {
                return null;
            }
        }

        public bool ConversionFlgValue(string flg)
        {
            // Only exactly "1" is true. "true", " 1" and null are false.
            return VISIBLE.ON.Equals(flg);
        }

        public void SetZubanZokuseiInfo(int rowIndex, bool isFileImport = false)
        {
            SheetView wkSheet = GetMeisaiSheet();
            //検索条件用の値を取得
            string zuban = wkSheet.Cells[rowIndex, idxInfo.ZUBAN].Text;

            // For example, an A cell of "(2)" sends "2" with an A flag of "1", while "x" sends ""
            // with "0".
            string resultA = InspectionNumberFormat(wkSheet.Cells[rowIndex, idxInfo.A].Text, isCheckUchisuu: true);
            string resultB = InspectionNumberFormat(wkSheet.Cells[rowIndex, idxInfo.B].Text, isCheckUchisuu: true);
            string resultC = InspectionNumberFormat(wkSheet.Cells[rowIndex, idxInfo.C].Text, isCheckUchisuu: true);
            string resultD = InspectionNumberFormat(wkSheet.Cells[rowIndex, idxInfo.D].Text, isCheckUchisuu: true);

            string uchisu_A_Flg = IsUchisuu(wkSheet.Cells[rowIndex, idxInfo.A].Text) ? VISIBLE.ON : VISIBLE.OFF;
            string uchisu_B_Flg = IsUchisuu(wkSheet.Cells[rowIndex, idxInfo.B].Text) ? VISIBLE.ON : VISIBLE.OFF;
            string uchisu_C_Flg = IsUchisuu(wkSheet.Cells[rowIndex, idxInfo.C].Text) ? VISIBLE.ON : VISIBLE.OFF;
            string uchisu_D_Flg = IsUchisuu(wkSheet.Cells[rowIndex, idxInfo.D].Text) ? VISIBLE.ON : VISIBLE.OFF;

            string sagyou = wkSheet.Cells[rowIndex, idxInfo.SAGYO].Text;
            //ZUBAN、SAGYOを用いてDBから取得してくる
            Dictionary<string, string> selectedValue = SelectZokusei(zuban, sagyou, resultA, resultB, resultC, resultD, uchisu_A_Flg, uchisu_B_Flg, uchisu_C_Flg, uchisu_D_Flg);

            //セット先のテキスト挿入
            if (selectedValue != null)
            {
                //指定するRowIndex
                wkSheet.Cells[rowIndex, idxInfo.RECORD_ID_MEISAI].Text = selectedValue["RECORD_ID"];   //RECORD_ID
                wkSheet.Cells[rowIndex, idxInfo.KAITEI_NO].Text = selectedValue["KAITEI_NO"];           //KAITEI_NO
                wkSheet.Cells[rowIndex, idxInfo.ZOKUSEI_KAITEI_NO].Text = selectedValue["ZOKUSEI_KAITEI_NO"];           //ZOKUSEI_KAITEI_NO

                // A file import keeps the imported HINMEI and BIKO. A manual lookup overwrites
                // HINMEI and, when either part is present, replaces BIKO with KUMIZU_ZUBAN
                // followed by KUMIZU_SAGYO.
                if (!isFileImport)
                {
                    wkSheet.Cells[rowIndex, idxInfo.HINMEI].Text = selectedValue["HINMEI"];           //HINMEI
                    wkSheet.Cells[rowIndex, idxInfo.HINMEI].ResetBackColor();

                    //組図、作業が有れば備考に追加する
                    string kumizuZuban = selectedValue["KUMIZU_ZUBAN"];
                    string kumizuSagyo = selectedValue["KUMIZU_SAGYO"];
                    if (!string.IsNullOrEmpty(kumizuZuban) || !string.IsNullOrEmpty(kumizuSagyo))
                    {
                        wkSheet.Cells[rowIndex, idxInfo.BIKO].Text = kumizuZuban + kumizuSagyo;
                    }
                }
                // Indexing the dictionary throws KeyNotFoundException if the response lacks any of
                // these keys.
                wkSheet.Cells[rowIndex, idxInfo.BUNSHO_SHURUI].Text = selectedValue["DOC_TYPE"];           //BUNSHO_SHURUI
                wkSheet.Cells[rowIndex, idxInfo.FILE_FLG].Text = selectedValue["FILE_FLG"];                 //FILE_FLG
                wkSheet.Cells[rowIndex, idxInfo.SECURITY].Text = selectedValue["SECURITY"];                 //SECURITY

                wkSheet.Cells[rowIndex, idxInfo.ZUBAN_INFO_GET_FLG].Text = VISIBLE.ON;                     //0：取得未実施、1：取得済



                if (isRichu)
                {
                    wkSheet.Cells[rowIndex, idxInfo.HYOJUN].Text = selectedValue[TBW_SHIJISHO_MEISAI.HYOJUN.ToString()];     //標準
                }
            }
            else
            {
                //指定するRowIndex
                wkSheet.Cells[rowIndex, idxInfo.RECORD_ID_MEISAI].Text = string.Empty;      //RECORD_ID 
                wkSheet.Cells[rowIndex, idxInfo.KAITEI_NO].Text = string.Empty;             //KAITEI_NO
                wkSheet.Cells[rowIndex, idxInfo.ZOKUSEI_KAITEI_NO].Text = string.Empty;         //ZOKUSEI_KAITEI_NO

                // HINMEI is cleared only when the row has a ZUBAN. A row without one keeps any
                // name typed by hand.
                if (!isFileImport)
                {
                    if (!string.IsNullOrWhiteSpace(zuban))
                    {
                        wkSheet.Cells[rowIndex, idxInfo.HINMEI].Text = string.Empty;                //品名                
                    }
                    wkSheet.Cells[rowIndex, idxInfo.HINMEI].ResetBackColor();
                }

                // The flag is set to "1" even when no record was found, so the row counts as
                // looked up.
                wkSheet.Cells[rowIndex, idxInfo.ZUBAN_INFO_GET_FLG].Text = VISIBLE.ON;                     //0：取得未実施、1：取得済
                wkSheet.Cells[rowIndex, idxInfo.FILE_FLG].Text = VISIBLE.OFF;                 //FILE_FLG
                wkSheet.Cells[rowIndex, idxInfo.SECURITY].Text = string.Empty;                          //SECURITY
            }

            //指示区分が空白の場合手配にする
            if (isRichu)
            {
                // For isRichu, a blank SHIJI_KBN defaults to the value "0", which IsShijiKbnTehai
                // treats as Tehai.
                if(string.IsNullOrWhiteSpace(GetCellText(wkSheet, rowIndex, idxInfo.SHIJI_KBN)))
                {
                    wkSheet.Cells[rowIndex, idxInfo.SHIJI_KBN].Value = "0";
                }
            }
        }

        public void SetZubanZokuseiInfoList(string[] selectedIndex, bool isFileImport = false)
        {
            // Batch form of SetZubanZokuseiInfo. selectedIndex holds row indexes as strings; each
            // becomes one request entry tagged with "rowIndex", and one request is posted for all
            // of them.
            SheetView wkSheet = GetMeisaiSheet();
            //検索条件リストを作成
            List<Dictionary<string, string>> selectList = new List<Dictionary<string, string>>();
            foreach (string rowSelect in selectedIndex)
            {
                int rowSelectIndex = Convert.ToInt32(rowSelect);
                //検索条件用の値を取得
                string zuban = wkSheet.Cells[rowSelectIndex, idxInfo.ZUBAN].Text;

                string resultA = InspectionNumberFormat(wkSheet.Cells[rowSelectIndex, idxInfo.A].Text, isCheckUchisuu: true);
                string resultB = InspectionNumberFormat(wkSheet.Cells[rowSelectIndex, idxInfo.B].Text, isCheckUchisuu: true);
                string resultC = InspectionNumberFormat(wkSheet.Cells[rowSelectIndex, idxInfo.C].Text, isCheckUchisuu: true);
                string resultD = InspectionNumberFormat(wkSheet.Cells[rowSelectIndex, idxInfo.D].Text, isCheckUchisuu: true);


                string uchisu_A_Flg = IsUchisuu(wkSheet.Cells[rowSelectIndex, idxInfo.A].Text) ? VISIBLE.ON : VISIBLE.OFF;
                string uchisu_B_Flg = IsUchisuu(wkSheet.Cells[rowSelectIndex, idxInfo.B].Text) ? VISIBLE.ON : VISIBLE.OFF;
                string uchisu_C_Flg = IsUchisuu(wkSheet.Cells[rowSelectIndex, idxInfo.C].Text) ? VISIBLE.ON : VISIBLE.OFF;
                string uchisu_D_Flg = IsUchisuu(wkSheet.Cells[rowSelectIndex, idxInfo.D].Text) ? VISIBLE.ON : VISIBLE.OFF;

                string sagyou = wkSheet.Cells[rowSelectIndex, idxInfo.SAGYO].Text;

                Dictionary<string, string> list = new Dictionary<string, string>();

                list = new Dictionary<string, string>();
                list.Add("rowIndex", rowSelect);
                list.Add(REQ_SHIJI.Zuban.ToString(), zuban);
                list.Add(REQ_SHIJI.Sagyo.ToString(), sagyou);
                list.Add(REQ_SHIJI.SuuA.ToString(), resultA);
                list.Add(REQ_SHIJI.SuuB.ToString(), resultB);
                list.Add(REQ_SHIJI.SuuC.ToString(), resultC);
                list.Add(REQ_SHIJI.SuuD.ToString(), resultD);
                list.Add(REQ_SHIJI.Uchisu_A_Flg.ToString(), uchisu_A_Flg);
                list.Add(REQ_SHIJI.Uchisu_B_Flg.ToString(), uchisu_B_Flg);
                list.Add(REQ_SHIJI.Uchisu_C_Flg.ToString(), uchisu_C_Flg);
                list.Add(REQ_SHIJI.Uchisu_D_Flg.ToString(), uchisu_D_Flg);

                selectList.Add(list);
            }

            //Listを送信し戻りリストを取得
            List<Dictionary<string, string>> selectedValueList = SelectZokuseiList(selectList);
            if (selectedValueList != null)
            {
                foreach (Dictionary<string, string> selectedValue in selectedValueList)
                {
                    //指定するRowIndex
                    int rowIndex;
                    // Results are placed by the echoed ROWINDEX. A value that is not an integer
                    // ends the whole method, so rows after it are not updated.
                    if(int.TryParse(selectedValue[REQ_SHIJI.ROWINDEX.ToString()], out _))
                    {
                        rowIndex = Convert.ToInt32(selectedValue[REQ_SHIJI.ROWINDEX.ToString()]);
                    }
                    else
                    {
                        return;
                    }

                    string recordID = selectedValue[REQ_SHIJI.RECORD_ID.ToString()];
                    // A blank RECORD_ID means no document was found. That row is cleared the same
                    // way as a failed single lookup.
                    if (string.IsNullOrWhiteSpace(recordID))
                    {
                        //作図文書が無い場合
                        string zuban = wkSheet.Cells[rowIndex, idxInfo.ZUBAN].Text;
                        wkSheet.Cells[rowIndex, idxInfo.RECORD_ID_MEISAI].Text = string.Empty;
                        wkSheet.Cells[rowIndex, idxInfo.KAITEI_NO].Text = string.Empty;
                        wkSheet.Cells[rowIndex, idxInfo.ZOKUSEI_KAITEI_NO].Text = string.Empty;
                        if (!isFileImport)
                        {
                            if (!string.IsNullOrWhiteSpace(zuban))
                            {
                                wkSheet.Cells[rowIndex, idxInfo.HINMEI].Text = string.Empty;                //品名    
                            }
                            wkSheet.Cells[rowIndex, idxInfo.HINMEI].ResetBackColor();
                        }
                        wkSheet.Cells[rowIndex, idxInfo.ZUBAN_INFO_GET_FLG].Text = VISIBLE.ON;                     //0：取得未実施、1：取得済
                        wkSheet.Cells[rowIndex, idxInfo.FILE_FLG].Text = VISIBLE.OFF;                 //FILE_FLG
                        wkSheet.Cells[rowIndex, idxInfo.SECURITY].Text = string.Empty;                          //SECURITY

                        if (isRichu)
                        {
                            if (string.IsNullOrWhiteSpace(GetCellText(wkSheet, rowIndex, idxInfo.SHIJI_KBN)))
                            {
                                wkSheet.Cells[rowIndex, idxInfo.SHIJI_KBN].Value = "0";
                            }
                        }
                    }
                    else
                    {
                        wkSheet.Cells[rowIndex, idxInfo.RECORD_ID_MEISAI].Text = selectedValue[REQ_SHIJI.RECORD_ID.ToString()];   //RECORD_ID
                        wkSheet.Cells[rowIndex, idxInfo.KAITEI_NO].Text = selectedValue[REQ_SHIJI.KAITEI_NO.ToString()];           //KAITEI_NO
                        wkSheet.Cells[rowIndex, idxInfo.ZOKUSEI_KAITEI_NO].Text = selectedValue[REQ_SHIJI.ZOKUSEI_KAITEI_NO.ToString()];           //ZOKUSEI_KAITEI_NO

                        if (!isFileImport)
                        {
                            wkSheet.Cells[rowIndex, idxInfo.HINMEI].Text = selectedValue[REQ_SHIJI.HINMEI.ToString()];           //HINMEI
                            wkSheet.Cells[rowIndex, idxInfo.HINMEI].ResetBackColor();

                            //組図、作業が有れば備考に追加する
                            string kumizuZuban = selectedValue[REQ_SHIJI.KUMIZU_ZUBAN.ToString()];
                            string kumizuSagyo = selectedValue[REQ_SHIJI.KUMIZU_SAGYO.ToString()];
                            if (!string.IsNullOrEmpty(kumizuZuban) || !string.IsNullOrEmpty(kumizuSagyo))
                            {
                                wkSheet.Cells[rowIndex, idxInfo.BIKO].Text = kumizuZuban + kumizuSagyo;
                            }

                        }
                        wkSheet.Cells[rowIndex, idxInfo.BUNSHO_SHURUI].Text = selectedValue[REQ_SHIJI.DOC_TYPE.ToString()];         //BUNSHO_SHURUI
                        wkSheet.Cells[rowIndex, idxInfo.FILE_FLG].Text = selectedValue[REQ_SHIJI.FILE_FLG.ToString()];              //FILE_FLG
                        wkSheet.Cells[rowIndex, idxInfo.SECURITY].Text = selectedValue[REQ_SHIJI.SECURITY.ToString()];              //SECURITY


                        wkSheet.Cells[rowIndex, idxInfo.ZUBAN_INFO_GET_FLG].Text = VISIBLE.ON;                     //0：取得未実施、1：取得済

                        if (isRichu)
                        {
                            wkSheet.Cells[rowIndex, idxInfo.HYOJUN].Text = selectedValue[TBW_SHIJISHO_MEISAI.HYOJUN.ToString()];     //標準
                        }
                    }
                }
            }
            else
            {
                //取得できなかった場合
                foreach (string rowSelect in selectedIndex)
                {
                    //指定するRowIndex
                    int rowSelectIndex = Convert.ToInt32(rowSelect);

                    string zuban = wkSheet.Cells[rowSelectIndex, idxInfo.ZUBAN].Text;
                    wkSheet.Cells[rowSelectIndex, idxInfo.RECORD_ID_MEISAI].Text = string.Empty;      //RECORD_ID 
                    wkSheet.Cells[rowSelectIndex, idxInfo.KAITEI_NO].Text = string.Empty;             //KAITEI_NO
                    wkSheet.Cells[rowSelectIndex, idxInfo.ZOKUSEI_KAITEI_NO].Text = string.Empty;             //ZOKUSEI_KAITEI_NO
                    if (!isFileImport)
                    {
                        if (!string.IsNullOrWhiteSpace(zuban))
                        {
                            wkSheet.Cells[rowSelectIndex, idxInfo.HINMEI].Text = string.Empty;                //品名    
                        }
                        
                        wkSheet.Cells[rowSelectIndex, idxInfo.HINMEI].ResetBackColor();
                    }
                    wkSheet.Cells[rowSelectIndex, idxInfo.ZUBAN_INFO_GET_FLG].Text = VISIBLE.ON;                     //0：取得未実施、1：取得済
                    wkSheet.Cells[rowSelectIndex, idxInfo.FILE_FLG].Text = VISIBLE.OFF;                 //FILE_FLG
                    wkSheet.Cells[rowSelectIndex, idxInfo.SECURITY].Text = string.Empty;                          //SECURITY

                    if (isRichu)
                    {
                        if (string.IsNullOrWhiteSpace(GetCellText(wkSheet, rowSelectIndex, idxInfo.SHIJI_KBN)))
                        {
                            wkSheet.Cells[rowSelectIndex, idxInfo.SHIJI_KBN].Value = "0";
                        }
                    }
                }
            }
        }

        public string GetConsealmentFolder()
        {
            // Per-user folder under PrivateDataFileFolder, named by the user id.
            return Path.Combine(SystemVariable.PrivateDataFileFolder, UserInfo.GetInstance().UserId);
        }

        public string GetPdfConvertRoot()
        {
            return Path.Combine(GetConsealmentFolder(), EXCEL_CONV_ROOT);
        }

        public string GetPdfConvertFolder()
        {
            // For example, Sakuban "A1", Magoban "02" and number "X" give ...\TEMP_SHIJI\A1-02\X
            // under the per-user folder.
            string saku = GetControl<DmsTextBox>(CONTROL.Txt_Sakuban).Text;
            string mago = GetControl<DmsTextBox>(CONTROL.Txt_Magoban).Text;
            string shijishoNo = GetControl<DmsLabel>(CONTROL.Lbl_ShijishoNo).Text;

            return Path.Combine(GetPdfConvertRoot(), $"{saku}-{mago}", shijishoNo);
        }

        public bool ConvertExcelToPdf(out List<DmsFileUploadItem> uploadPdfList)
        {
            // Converts the attached Excel files to PDF and returns upload items for them. It
            // returns true when there is nothing to convert. A download or conversion failure, or
            // an exception, returns false, and the wait panel is hidden in every case.
            uploadPdfList = new List<DmsFileUploadItem>();
            DmsPanel msgPanel = GetPdfConvertMsgPanel();
            DmsLabel msgLabel = GetControl<DmsLabel>(msgPanel, CONTROL.Lbl_WaitMessage);
            DmsLabel lblWaitStatus = GetControl<DmsLabel>(msgPanel, CONTROL.Lbl_WaitingStatus);
            ProgressBar pb = GetControl<ProgressBar>(msgPanel, CONTROL.Pgb_Conversion);

            try
            {
                // Picks attachments whose DOC_KIND_KBN, in lower case, is ".xls" or ".xlsx".
                DataTable allRows = GetSubFileControl().AllRows;
                DataTable changeTarget = new DataTable();
                changeTarget = allRows.Clone();

                if (allRows.Rows.Count > 0)
                {
                    foreach (DataRow dr in allRows.Rows)
                    {
                        //拡張子
                        string ext = dr["DOC_KIND_KBN"].ToString().ToLower();
                        if (ext == ".xls" || ext == ".xlsx")
                        {
                            changeTarget.ImportRow(dr);
                        }
                    }
                }

                if (changeTarget.Rows.Count > 0)
                {
                    //フォルダを指示書番号のフォルダに保存する
                    string outputFolder = GetPdfConvertFolder();

                    string srcFolder = Path.Combine(outputFolder, EXCEL_CONV_SRC);

                    // Where the files will be saved   
                    if (!Directory.Exists(srcFolder))
                    {
                        Directory.CreateDirectory(srcFolder);
                    }

                    // 進捗状態メッセージ表示
                    msgLabel.Text = DmsLanguage.GetText(LabelId.ATTACHED_FILE_CONV);
                    lblWaitStatus.Text = string.Empty;
                    owner.StatusMessage = string.Empty;
                    pb.Value = 0;
                    msgPanel.Visible = true;
                    msgLabel.Visible = true;
                    lblWaitStatus.Visible = true;
                    pb.Visible = true;

                    //まずは、ダウンロードしたいファイルをダウンロードして片っ端から変換する。
                    DataTable downloadTarget = new DataTable();
                    downloadTarget = changeTarget.Clone();
                    foreach (DataRow dr in changeTarget.Rows)
                    {
                        // Only rows with an empty LOCAL_PATH are downloaded and converted.
                        if (string.IsNullOrWhiteSpace(dr["LOCAL_PATH"].ToString()))
                        {
                            downloadTarget.ImportRow(dr);
                        }
                    }

                    // Each file takes two progress steps of 100 divided by twice the file count,
                    // rounded down. Three files step by 16 to 96, and more than 50 files step by
                    // 0.
                    int progress = downloadTarget.Rows.Count > 0 ? 100 / (downloadTarget.Rows.Count * 2) : 0;

                    // ファイルのダウンロード開始
                    owner.StatusMessage = DmsLanguage.GetText(LabelId.START_FILE_DOWN.ToString());                    
                    foreach (DataRow dr in downloadTarget.Rows)
                    {
                        string fileName = dr["FILE_NAME"].ToString();
                        string fileNameDisp = dr["FILE_NAME_DISP"].ToString();

                        if (!File.Exists(srcFolder + fileName))
                        {
                            // Downloadに失敗した場合、そこで処理を停止する
                            lblWaitStatus.Text = $"{DmsLanguage.GetText(LabelId.FILE_DOWNLODING)} : {fileNameDisp}";
                            // Stops at the first failed download. The finally block still hides
                            // the panel.
                            if (!DownloadFile(dr, srcFolder))
                            {
                                return false;
                            }
                            pb.Value += progress;
                        }
                    }

                    //EXCELのみをPDFに変換する
                    DataTable convertTargetList = new DataTable();
                    convertTargetList = downloadTarget.Clone();
                    foreach (DataRow row in downloadTarget.Rows)
                    {
                        string fileId = row["FILE_ID"].ToString();
                        string fileName = row["FILE_NAME"].ToString();
                        string ext = row[TBW_FILE_P.DOC_KIND_KBN.ToString()].ToString();
                        string fileNameDisp = row["FILE_NAME_DISP"].ToString();

                        lblWaitStatus.Text = $"{DmsLanguage.GetText(LabelId.FILE_CONVERTING)} : {fileNameDisp}";
                        string toPdfFilename = fileId + ".pdf";

                        ExcelToPdf c = new ExcelToPdf();
                        // Converts FILE_NAME plus extension inside srcFolder into FILE_ID.pdf
                        // beside it. A failed conversion returns false for the whole batch.
                        bool res = DmsCommandParking.MakeExcelToPDF(Path.Combine(srcFolder, fileName + ext), Path.Combine(srcFolder, toPdfFilename), out string excelToPdfError, true);
                        if (res != true)
                        {
                            return false;
                        }
                        else
                        {
                            convertTargetList.ImportRow(row);
                            pb.Value += progress;
                        }
                    }

                    foreach (DataRow row in convertTargetList.Rows)
                    {
                        string fileId = row["FILE_ID"].ToString();
                        string fileName = row["FILE_NAME"].ToString();
                        // Each converted file becomes an upload item pointing at FILE_ID.pdf, with
                        // FILE_ID as its name.
                        uploadPdfList.Add(CreateDmsFileUploadItem(Path.Combine(srcFolder, fileId + ".pdf"), fileId));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are reported through DmsSendException and turned into a false result
                // rather than rethrown.
                DmsSendException.doAsyncShow(ex, owner.GamenId.GetDescription());
                return false;
            }
            finally
            {
                // The panel is hidden whether the method returns true, returns false or catches an
                // exception.
                msgPanel.Visible = false;
            }
        }

        public bool DownloadFile(DataRow dr, string path)
        {
            // Builds the record-file descriptor from the attachment row. KAITEI_NO must parse as
            // an integer, and the row must have a RECORD_NAME column, which
            // ComplementFileDataTable provides.
            DmsRecordFile rec = new DmsRecordFile();
            rec.RECORD_ID = dr[TBW_FILE_P.RECORD_ID.ToString()].ToString();
            rec.KAITEI_NO = int.Parse(dr[TBW_FILE_P.KAITEI_NO.ToString()].ToString());
            rec.RECORD_NAME = dr[TBW_RECORD.RECORD_NAME.ToString()].ToString();
            rec.FILE_ID = dr[TBW_FILE_P.FILE_ID.ToString()].ToString();
            rec.FILE_NAME = dr[TBW_FILE_P.FILE_NAME.ToString()].ToString();
            rec.DOC_KIND_KBN = dr[TBW_FILE_P.DOC_KIND_KBN.ToString()].ToString();

            rec.SetHiddenPath(false);
            // A failed save returns false, and ConvertExcelToPdf then stops the batch.
            if (!rec.DownloadSaveAt(owner, path))
                return false;

            return true;
        }

        public DmsFileUploadItem CreateDmsFileUploadItem(string filePath, string fileId)
        {
            // The upload item takes its name, without extension, and its extension (".pdf") from
            // the path. It is tied to this instruction's record id and is never marked as the main
            // file.
            DmsFileUploadItem uploadItem = new DmsFileUploadItem();
            uploadItem.LocalPath = filePath;                                            //ファイル変換したFilePath
            uploadItem.FileName = Path.GetFileNameWithoutExtension(filePath);           //拡張子を含まない名前
            uploadItem.FILE_NAME = Path.GetFileNameWithoutExtension(filePath);          //拡張子を含まない名前
            uploadItem.RECORD_ID = GetShijishoRecordId();                               //レコードID
            uploadItem.FILE_ID = fileId;															    // ファイルID
            uploadItem.DOC_KIND_KBN = Path.GetExtension(filePath);					                    //文書種別
            uploadItem.MAIN_FILE_FLG = VISIBLE.OFF;															//メインファイルフラグ
            return uploadItem;
        }

        /// <summary>
        /// 明細スプレッドの列情報を再作成する
        /// </summary>
        public void ComplementMeisaiTable(string[,] listConfAry, DataTable dataTable)
        {
            // Adds each configured bind id that the table lacks, so an imported table has every
            // column the spread binds to. Existing columns are left as they are.
            for (int count = 0; count < listConfAry.GetLength(0); count++)
            {
                string bindId = listConfAry[count, (int)ListConfIdx.LIST_BIND_ID];

                if (!dataTable.Columns.Contains(bindId))
                {
                    if (SHIJISHO_MEISAI.COPY_FLG_VIEW.Equals(bindId))
                    {
                        dataTable.Columns.Add(new DataColumn(bindId, typeof(int)));
                    }
                    else
                    {
                        dataTable.Columns.Add(new DataColumn(bindId, typeof(string)));
                    }
                }

            }
        }

        /// <summary>
        /// 改訂差異一覧画面表示用の列情報を再作成する
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DataTable ComplementKaiteiChgDataTable(DataTable table = null)
        {
            // Builds the four string columns in enum order. When a table is given, ImportRow
            // copies its rows, matching columns by name.
            DataTable ret = new DataTable();
            foreach (COLUMNS_KAITEI_CHANGE column in Enum.GetValues(typeof(COLUMNS_KAITEI_CHANGE)))
            {
                ret.Columns.Add(column.ToString(), typeof(string));
            }

            if (table == null)
            {
                return ret;
            }

            foreach (DataRow dr in table.Rows)
            {
                ret.ImportRow(dr);
            }
            return ret;
        }

        /// <summary>
        /// 添付ファイル一覧で使うテーブルを作成する
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DataTable ComplementFileDataTable(DataTable table)
        {
            // Builds the attached-file table in the column set the upload control expects.
            // RECORD_NAME and LOCAL_PATH are not copied from the source and stay null, so every
            // copied row counts as needing download in ConvertExcelToPdf.
            DataTable ret = new DataTable();
            ret.Columns.Add(TBW_FILE_P.RECORD_ID.ToString());
            ret.Columns.Add(TBW_FILE_P.KAITEI_NO.ToString());
            ret.Columns.Add(TBW_RECORD.RECORD_NAME.ToString());
            ret.Columns.Add(TBW_FILE_P.FILE_ID.ToString());
            ret.Columns.Add(TBW_FILE_P.FILE_NAME.ToString());
            ret.Columns.Add(DATA_TABLE_COLUMN.FILE_NAME_DISP.ToString());
            ret.Columns.Add(TBW_FILE_P.DOC_KIND_KBN.ToString());
            ret.Columns.Add(TBW_FILE_P.OI_NO.ToString());
            ret.Columns.Add(TBW_FILE_P.FILE_MAKE_TIME.ToString());
            ret.Columns.Add(DATA_TABLE_COLUMN.FILE_MAKE_USER_NAME.ToString());
            ret.Columns.Add(DATA_TABLE_COLUMN.LOCAL_PATH.ToString());
            ret.Columns.Add(TBW_FILE_P.SORT_KEY.ToString());
            ret.Columns.Add(DATA_TABLE_COLUMN.DEL_FLG.ToString());
            ret.Columns.Add(DATA_TABLE_COLUMN.MOD_FLG.ToString());

            // The source table must have every column read here, or the DataRow indexer throws
            // ArgumentException.
            foreach (DataRow dr in table.Rows)
            {
                DataRow add = ret.NewRow();
                add[TBW_FILE_P.RECORD_ID.ToString()] = dr[TBW_FILE_P.RECORD_ID.ToString()].ToString();
                add[TBW_FILE_P.KAITEI_NO.ToString()] = dr[TBW_FILE_P.KAITEI_NO.ToString()].ToString();
                add[TBW_FILE_P.FILE_ID.ToString()] = dr[TBW_FILE_P.FILE_ID.ToString()].ToString();
                add[TBW_FILE_P.FILE_NAME.ToString()] = dr[TBW_FILE_P.FILE_NAME.ToString()].ToString();
                add[TBW_FILE_P.DOC_KIND_KBN.ToString()] = dr[TBW_FILE_P.DOC_KIND_KBN.ToString()].ToString();
                add[TBW_FILE_P.OI_NO.ToString()] = dr[TBW_FILE_P.OI_NO.ToString()].ToString();
                add[TBW_FILE_P.FILE_MAKE_TIME.ToString()] = dr[TBW_FILE_P.FILE_MAKE_TIME.ToString()].ToString();
                add[DATA_TABLE_COLUMN.FILE_MAKE_USER_NAME.ToString()] = dr[DATA_TABLE_COLUMN.FILE_MAKE_USER_NAME.ToString()].ToString();
                add[TBW_FILE_P.SORT_KEY.ToString()] = dr[TBW_FILE_P.SORT_KEY.ToString()].ToString();

                ret.Rows.Add(add);
            }

            foreach (DataRow dr in ret.Rows)
            {
                // The display name joins FILE_NAME and DOC_KIND_KBN: "plan" and ".xlsx" give
                // "plan.xlsx". The delete and modify flags start at "0".
                dr[DATA_TABLE_COLUMN.FILE_NAME_DISP.ToString()] = dr[TBW_FILE_P.FILE_NAME.ToString()].ToString() + dr[TBW_FILE_P.DOC_KIND_KBN.ToString()].ToString();
                dr[DATA_TABLE_COLUMN.DEL_FLG.ToString()] = VISIBLE.OFF;
                dr[DATA_TABLE_COLUMN.MOD_FLG.ToString()] = VISIBLE.OFF;
            }

            return ret;
        }
        #endregion 共通メソッド end
    }
}
