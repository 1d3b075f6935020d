/*
 * Declares the private nested enumerations of the partial GP0001R_Buhinhyo form. They cover
 * parameter names for save, load, search, zuban-check and upload requests and responses, entries
 * for two context menus, the three meisai sources, and column indices for an Excel layout. The
 * file has no fields or methods, so it holds no state and needs no call order. Members without
 * explicit values number from zero in declaration order, so reordering or inserting one changes
 * the value of every later member.
 */
using System.Collections.Concurrent;
using System.Deployment.Application;
using System.Windows.Forms;
using System.Web;
using DrawingManagementParking;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Const;
using DrawingManagementParking.Const;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using static DrawingManagementCommon.Const.ConstClass.ConstHttpStatusClass;
using static DrawingManagementCommon.Const.ConstClass.ConstCommonClass;
using static DrawingManagementCommon.Const.ConstClass.ConstDialogClass;
using static DrawingManagementCommon.Const.ConstClass.ConstErrorClass;
using static DrawingManagementCommon.Const.ConstClass.ConstExcCdClass;
using static DrawingManagementCommon.Const.ConstClass.ConstFileClass;
using static DrawingManagementCommon.Const.ConstClass.ConstPrintClass;
using static DrawingManagementCommon.Const.ConstClass.ConstSessionClass;
using static DrawingManagementCommon.Const.ConstClass.ConstSpreadClass;
using static DrawingManagementCommon.Const.ConstClass.ConstSystemClass;
using static DrawingManagementCommon.Const.ConstClass.ConstWorkAreaClass;
using static DrawingManagementParking.Const.ParkingConstClass.ConstCommonClass;
using static DrawingManagementParking.Const.ParkingConstClass.ConstDialogClass;
using static DrawingManagementParking.Const.ParkingConstClass.ConstFileClass;
using static DrawingManagementParking.Const.ParkingConstClass.ConstMessage;
using static DrawingManagementParking.Const.ParkingConstClass.ConstParkingClass;
using static DrawingManagementParking.Const.ParkingConstClass.ConstPrintClass;
using static DrawingManagementParking.Const.ParkingConstClass.ConstSpreadClass;
using NPOI.POIFS.FileSystem;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// クラス概要 : GP0001R_Buhinhyo(部品表作成)
    /// <para>作 成 日 :  2025/09/19</para>    
    /// </summary>
    public partial class GP0001R_Buhinhyo : DmsBaseForm
    {
        #region JSON用データパラメータ列挙子
        /// <summary>
        /// 保存時データパラメータ列挙子
        /// </summary>
        private enum SAVE_REQ_PARAMS
        {
            /// <summary>
            /// The fourteen members run from ProcType = 0 to Hosyu = 13. ProcType is also 0 in
            /// LOAD_REQ_PARAMS and SEARCH_REQ_PARAMS, but they are separate enum types and need an
            /// explicit cast to convert between them.
            /// </summary>
            ProcType,
            SEIHIN_TYPE,
            SEIHIN_CD,
            DOCTYPE_VALUE,
            DOCTYPE_TEXT,
            HINMEI,
            KATASHIKI,
            DisplayKaiteiNo,
            Header,
            Kaitei,
            Meisai,
            Hontai,
            Koji,
            Hosyu

        }

        /// <summary>
        /// 保存レスポンスデータパラメータ列挙子
        /// </summary>
        private enum SAVE_RES_PARAMS
        {
            /// <summary>
            /// RecordId is 0, SaibanVal is 1 and ErrorRecords is 2.
            /// </summary>
            RecordId,
            SaibanVal,
            ErrorRecords
        }

        /// <summary>
        /// 読込リクエストデータパラメータ列挙子
        /// </summary>
        private enum LOAD_REQ_PARAMS
        {
            ProcType,
            DataKbn
        }

        /// <summary>
        /// 読込データレスポンスパラメータ列挙子
        /// </summary>
        private enum LOAD_RES_PARAMS
        {
            /// <summary>
            /// The eleven members run from SeihinList = 0 to DocType = 10. Header, Kaitei and
            /// Meisai also appear in SAVE_REQ_PARAMS but with other values (8, 9 and 10 there, 2, 3
            /// and 4 here).
            /// </summary>
            SeihinList,
            DocTypeList,
            Header,
            Kaitei,
            Meisai,
            Record,
            ZokuseiKaiteiNo,
            MigrationHeaderFlg,
            MigrationHeaderFileId,
            ZenkaitiValue,
            DocType
        }
        /// <summary>
        /// コンテキストメニュー（改訂情報スプレッド）列挙子
        /// </summary>
        private enum KAITEI_CONTEXT_MENU
        {
            /// <summary>
            /// ADD is 0 and DELETE is 1; a member inserted before DELETE would shift its value.
            /// </summary>
            ADD,
            DELETE

        }

        /// <summary>
        /// コンテキストメニュー（部品表明細スプレッド）列挙子
        /// </summary>
        private enum MEISAI_CONTEXT_MENU
        {
            /// <summary>
            /// SAI_SHUTOKU is 0, EDIT_KAITEI_NO is 1 and DRAWING_VIEWER is 2.
            /// </summary>
            SAI_SHUTOKU,
            EDIT_KAITEI_NO,
            DRAWING_VIEWER

        }

        /// <summary>
        /// 検索データパラメータ列挙子
        /// </summary>
        private enum SEARCH_REQ_PARAMS
        {
            /// <summary>
            /// The trailing comma after ZubanList adds no member, so there are four, numbered 0 to
            /// 3.
            /// </summary>
            ProcType,
            Zuban,
            Sagyo,
            ZubanList,
        }

        /// <summary>
        /// 検索データパラメータ列挙子
        /// </summary>
        private enum SEARCH_REQ_PARAMS_KAITEI
        {
            /// <summary>
            /// The single member RECORD_NAME is 0, which is also default(SEARCH_REQ_PARAMS_KAITEI).
            /// </summary>
            RECORD_NAME

        }

        /// <summary>
        /// 検索データレスポンスパラメータ列挙子
        /// </summary>
        private enum SEARCH_RES_PARAMS
        {
            /// <summary>
            /// The only member, ZokuseiList, is 0 and equals the enum's default value.
            /// </summary>
            ZokuseiList,
        }

        /// <summary>
        /// フォームデータsave用パラメータ列挙子
        /// </summary>
        private enum DATA_KBN_PARAMS
        {
            /// <summary>
            /// DataKbn here is 0, while in LOAD_REQ_PARAMS it is 1, so the two members do not share
            /// a number.
            /// </summary>
            DataKbn,
        }

        /// <summary>
        /// 図番更新チェック用パラメータ列挙子
        /// </summary>
        private enum CHECK_ZUBAN_PARAMS
        {
            /// <summary>
            /// DataKbn is 0 and KatabanhinFlg is 1.
            /// </summary>
            DataKbn,
            KatabanhinFlg
        }

        /// <summary>
        /// ファイル選択ダイアログ
        /// </summary>
        private enum DIALOG_SELECT_PARAMS
        {
            /// <summary>
            /// SHEET_NAME is 0 and SELECT is 1.
            /// </summary>
            SHEET_NAME,
            SELECT,
        }

        /// <summary>
        /// ファイルアップロード用パラメータ
        /// </summary>
        private enum JSON_REQ
        {
            /// <summary>
            /// fileListUpdate and fileUploadF start in lower case, unlike the other members. nameof
            /// and ToString keep a name's casing exactly as declared.
            /// </summary>
            RecordId,
            KaiteiNo,
            fileListUpdate,
            fileUploadF
        }

        #endregion

        #region  setMeisai用データパラメータ列挙子
        /// <summary>
        /// setmeisaiパラメータ列挙子
        /// </summary>
        private enum SET_MEISAI_TYPE
        {
            /// <summary>
            /// SHIJISHO is 0, CSV is 1 and EXCEL is 2.
            /// </summary>
            SHIJISHO,
            CSV,
            EXCEL
        }
        #endregion

        #region 部品表（単）整理Excelレイアウト用データ列挙子
        private enum DISP_LAYOUT_LIST
        {
            /// <summary>
            /// The 26 members from Lay_WorkA = 0 to Lay_WorkZ = 25 follow alphabetical order. For
            /// example, (DISP_LAYOUT_LIST)3 is Lay_WorkD.
            /// </summary>
            Lay_WorkA,
            Lay_WorkB,
            Lay_WorkC,
            Lay_WorkD,
            Lay_WorkE,
            Lay_WorkF,
            Lay_WorkG,
            Lay_WorkH,
            Lay_WorkI,
            Lay_WorkJ,
            Lay_WorkK,
            Lay_WorkL,
            Lay_WorkM,
            Lay_WorkN,
            Lay_WorkO,
            Lay_WorkP,
            Lay_WorkQ,
            Lay_WorkR,
            Lay_WorkS,
            Lay_WorkT,
            Lay_WorkU,
            Lay_WorkV,
            Lay_WorkW,
            Lay_WorkX,
            Lay_WorkY,
            Lay_WorkZ

        }

        //ラジオボタン
        private enum DISP_RADIO_LIST
        {
            /// <summary>
            /// The letters match DISP_LAYOUT_LIST value for value, 0 to 25, and Chk_DisplayAll
            /// follows as 26. A numeric cast between the two enums therefore lines up only for A to
            /// Z.
            /// </summary>
            Chk_DisplayA,
            Chk_DisplayB,
            Chk_DisplayC,
            Chk_DisplayD,
            Chk_DisplayE,
            Chk_DisplayF,
            Chk_DisplayG,
            Chk_DisplayH,
            Chk_DisplayI,
            Chk_DisplayJ,
            Chk_DisplayK,
            Chk_DisplayL,
            Chk_DisplayM,
            Chk_DisplayN,
            Chk_DisplayO,
            Chk_DisplayP,
            Chk_DisplayQ,
            Chk_DisplayR,
            Chk_DisplayS,
            Chk_DisplayT,
            Chk_DisplayU,
            Chk_DisplayV,
            Chk_DisplayW,
            Chk_DisplayX,
            Chk_DisplayY,
            Chk_DisplayZ,
            Chk_DisplayAll

        }

        //EXCELのカラム番号
        private enum ExcelColumTitle
        {
            /// <summary>
            /// All seven members equal 0, so they are aliases of one value and any two compare
            /// equal. Enum.GetName and ToString on 0 return one of the seven names, with no
            /// guarantee which.
            /// </summary>
            HyoshiHinmei = 0,
            HyoshiKatashiki = 0,
            HyoshiKaiteiRireki = 0,
            HyoshiKaiteiRirekiEnd = 0,
            HyoshiSagyoNaiyo = 0,
            HyoshiKiji = 0,
            Meisai = 0
        }

        //図面コード用一覧スプレッド
        private enum listConfIdx
        {
            /// <summary>
            /// These are explicit indices 0 to 4; for example, LIST_WIDTH is 2 and LIST_IMEMODE is
            /// 4.
            /// </summary>
            LIST_LABEL_ID = 0,
            LIST_BIND_ID = 1,
            LIST_WIDTH = 2,
            LIST_VISIBLE = 3,
            LIST_IMEMODE = 4
        }

        //ヘッダ情報
        private enum ExcelColumnHyoshi
        {
            /// <summary>
            /// The values repeat: HyoshiHinmei, HyoshiKatashiki, HyoshiRaireki and HyoshiNaiyo are
            /// all 1, and HyoshiSeizusya and HyoshiSeizubi are both 7. A switch therefore cannot
            /// have case labels for two aliases, because C# rejects duplicate case values.
            /// </summary>
            HyoshiHinmei = 1,
            HyoshiKatashiki = 1,
            HyoshiSeizusya = 7,
            HyoshiSeizubi = 7,
            /// <summary>
            /// HyoshiKigou, HyoshiSagyo and HyoshiKiji are all 0. Counting HyoshiKigou, the run
            /// from 0 to 6 continues through HyoshiShinsa with no gaps.
            /// </summary>
            HyoshiKigou = 0,
            HyoshiRaireki = 1,
            HyoshiShijisyoNo = 2,
            HyoshiJisshi = 3,
            HyoshiTeiseinengappi = 4,
            HyoshiTeiseisya = 5,
            HyoshiShinsa = 6,
            HyoshiSagyo = 0,
            HyoshiNaiyo = 1,
            HyoshiKiji = 0
        }

        //明細情報
        private enum ExcelColumnMeisai
        {
            //部品表（明細情報）
            MeisaiKoban = 0,
            /// <summary>
            /// The letter members run backwards from MeisaiZ = 2 to MeisaiA = 27, so each value is
            /// 28 minus the letter's place in the alphabet. For example, MeisaiC is 28 - 3 = 25.
            /// </summary>
            MeisaiKaitei = 1,
            MeisaiZ = 2,
            MeisaiY = 3,
            MeisaiX = 4,
            MeisaiW = 5,
            MeisaiV = 6,
            MeisaiU = 7,
            MeisaiT = 8,
            MeisaiS = 9,
            MeisaiR = 10,
            MeisaiQ = 11,
            MeisaiP = 12,
            MeisaiO = 13,
            MeisaiN = 14,
            MeisaiM = 15,
            MeisaiL = 16,
            MeisaiK = 17,
            MeisaiJ = 18,
            MeisaiI = 19,
            MeisaiH = 20,
            MeisaiG = 21,
            MeisaiF = 22,
            MeisaiE = 23,
            MeisaiD = 24,
            MeisaiC = 25,
            MeisaiB = 26,
            MeisaiA = 27,
            /// <summary>
            /// From MeisaiKojiKbn = 28 to MeisaiKbn = 40 the values are consecutive. The whole enum
            /// covers 0 to 40 once each, with no gaps or repeats.
            /// </summary>
            MeisaiKojiKbn = 28,
            MeisaiZubanKataban = 29,
            MeisaiDeltaNo = 30,
            MeisaiSagyo = 31,
            MeisaiBuhinName = 32,
            MeisaiZaishitsu = 33,
            MeisaiSunpo = 34,
            MeisaiBikou = 35,
            MeisaiHontai = 36,
            MeisaiKoji = 37,
            MeisaiHosyu = 38,
            MeisaiKaiteiSakujyo = 39,
            MeisaiKbn = 40

        }
        #endregion
    }
}
