/*
 * Drives the parts-list form, moving one record between the server, the header controls and two
 * grids: a detail grid and a revision grid. initSpread builds both grids from the column arrays
 * and sets workList and the column-index fields, so it must run before the load, edit and check
 * methods that read them. On load the server response fills the combos, header fields, revision
 * table and detail table. Three flag lists (body, construction, maintenance) are kept
 * index-for-index with the detail table rows, and the sorting and binding methods reorder or pad
 * them together. The Excel helpers pick sheets from the main file, cut a copy down to those
 * sheets, convert it to PDF, count its pages and build the upload item for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Const;
using DrawingManagementParking.Converter;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using NPOI.SS.UserModel;
using PdfSharp.Pdf.IO;
using Stec.Common.Exception;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 部品表（駐車装置仕様書）：コンストラクタ・画面の読込・列の定義・明細の編集など、
    /// ほかの断片が呼ぶのにどの断片も持っていないメンバー。
    /// </summary>
    public partial class GP0001R_Buhinhyo : DmsBaseForm
    {
        #region 定数

        /// <summary>明細の数量の列名の頭（SURYO_A … SURYO_Z）</summary>
        private const string CON_CONTROL_SURYO = "SURYO_";
        /// <summary>明細の内数フラグの列名の頭（UCHISU_A_FLG …）</summary>
        private const string CON_CONTROL_UCHISU = "UCHISU_";
        /// <summary>明細の内数フラグの列名の末尾</summary>
        private const string CON_CONTROL_FLG = "_FLG";
        /// <summary>ヘッダーの製品名（表示用）の列名</summary>
        private const string CON_HEADER_SEIHIN_TEXT = "SEIHIN_TEXT";
        /// <summary>図番照会の応答の文書種別の列名</summary>
        private const string CON_COLUMN_DOC_TYPE = "DOC_TYPE";
        /// <summary>図番照会の応答のセキュリティ段階の列名</summary>
        private const string CON_COLUMN_SECURITY = "Security";
        /// <summary>明細の属性改訂No の列名</summary>
        private const string CON_COLUMN_ZOKUSEI_KAITEI_NO = "ZOKUSEI_KAITEI_NO";
        /// <summary>明細の図面アイコンの列名</summary>
        private const string CON_COLUMN_IMAGE = "Image";
        /// <summary>明細の EXCEL 上の計画変更番号の列名</summary>
        private const string CON_COLUMN_EXCEL_KAITEI_NO = "EXCEL_KAITEI_NO";

        /// <summary>取込 Excel の表紙シート名</summary>
        private const string CON_SHEET_NAME_HYOSHI = "表紙";
        /// <summary>取込 Excel の明細シート名</summary>
        private const string CON_SHEET_NAME_MEISAI = "明細";
        /// <summary>表紙 A 列の見出し：品名の行（B 列に品名、H 列に作成者）</summary>
        private const string CON_EXCEL_HINMEI = "品名";
        /// <summary>表紙 A 列の見出し：型式の行（B 列に型式、H 列に作成年月日）</summary>
        private const string CON_EXCEL_KATASHIKI = "型式";
        /// <summary>表紙 A 列の見出し：改訂履歴（2 行下から改訂の行）</summary>
        private const string CON_EXCEL_KAITEIRIREKI = "改訂履歴";
        /// <summary>表紙 A 列の見出し：改訂履歴の終わり（1 行上までが改訂の行）</summary>
        private const string CON_EXCEL_KAITEIRIREKI_END = "改訂履歴終";
        /// <summary>表紙 A 列の見出し：作業内容（2 行下から A 列に作業、B 列に内容）</summary>
        private const string CON_EXCEL_SAGYONAIYO = "作業内容";
        /// <summary>表紙 A 列の見出し：記事（次の行に記事）</summary>
        private const string CON_EXCEL_KIJI = "記事";
        /// <summary>明細シート A 列の見出し：明細（2 行下から明細の行）</summary>
        private const string CON_EXCEL_MEISAI = "明細";
        /// <summary>明細シート A 列の見出し：明細の終わり（1 行上までが明細の行）</summary>
        private const string CON_EXCEL_MEISAI_END = "明細終";
        /// <summary>明細シート AN 列：削除した行</summary>
        private const string CON_EXCEL_SAKUJYO = "削除";
        /// <summary>明細シート AN 列：改訂した行</summary>
        private const string CON_EXCEL_KAITEI = "改訂";

        /// <summary>明細の組図の印</summary>
        private const string CON_KUMIZU_MARK = "○";

        #endregion

        #region 列Index（ほかの断片にないもの）

        /// <summary>スプレッド編集列Idx - 最終改訂No</summary>
        private int colIdx_KAITEI_NO = -1;
        /// <summary>スプレッド編集列Idx - 文書種別</summary>
        private int colIdx_DOCTYPE = -1;
        /// <summary>スプレッド編集列Idx - ファイル有無</summary>
        private int colIdx_FILE_FLG = -1;
        /// <summary>スプレッド編集列Idx - セキュリティ段階</summary>
        private int colIdx_SECURITY = -1;
        /// <summary>スプレッド編集列Idx - 図面アイコン</summary>
        private int colIdx_Zu = -1;

        #endregion

        #region 共通変数（ほかの断片にないもの）

        /// <summary>流用中か（この画面には流用がないので常に false）</summary>
        private bool isRyuyo = false;

        /// <summary>Excel 取込で計画変更番号が最新と違った明細（「図番 作業：Excel → 最新」）</summary>
        private List<string> kaiteiChangeList = new List<string>();

        /// <summary>画面を表示してよいか（読込に失敗したら閉じる）</summary>
        private bool isShow = false;

        /// <summary>明細のポップアップ</summary>
        private ContextMenuStrip MeisaiMenu;
        /// <summary>改訂のポップアップ</summary>
        private ContextMenuStrip KaiteiMenu;
        /// <summary>明細のポップアップ：ドローイングビュワー</summary>
        private ToolStripMenuItem menuDrawingViewer;

        #endregion

        #region 一覧の定義（ラベルID・連結する列名・幅・表示 1/0）

        /// <summary>
        /// 明細の列。作業の数量は Z … A の順（A が colIdx_A、その左へ B、C …）。
        /// 明細ID は改訂の明細ID と同じ 2 列目（改訂明細IDの振り直しは colIdx_MEISAI_ID で改訂の行を振る）。
        /// </summary>
        private static readonly string[,] meisaiConfAry = new string[,]
        {
            { "L0560", TBW_E_BOM_MEISAI.KUMIZU.ToString(), "40", "1" },
            { TBW_E_BOM_MEISAI.MEISAI_ID.ToString(), TBW_E_BOM_MEISAI.MEISAI_ID.ToString(), "0", "0" },
            { "L0515", TBW_E_BOM_MEISAI.KOBAN.ToString(), "40", "1" },
            { "L0206", TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString(), "70", "1" },
            { "Z", TBW_E_BOM_MEISAI.SURYO_Z.ToString(), "32", "1" },
            { "Y", TBW_E_BOM_MEISAI.SURYO_Y.ToString(), "32", "1" },
            { "X", TBW_E_BOM_MEISAI.SURYO_X.ToString(), "32", "1" },
            { "W", TBW_E_BOM_MEISAI.SURYO_W.ToString(), "32", "1" },
            { "V", TBW_E_BOM_MEISAI.SURYO_V.ToString(), "32", "1" },
            { "U", TBW_E_BOM_MEISAI.SURYO_U.ToString(), "32", "1" },
            { "T", TBW_E_BOM_MEISAI.SURYO_T.ToString(), "32", "1" },
            { "S", TBW_E_BOM_MEISAI.SURYO_S.ToString(), "32", "1" },
            { "R", TBW_E_BOM_MEISAI.SURYO_R.ToString(), "32", "1" },
            { "Q", TBW_E_BOM_MEISAI.SURYO_Q.ToString(), "32", "1" },
            { "P", TBW_E_BOM_MEISAI.SURYO_P.ToString(), "32", "1" },
            { "O", TBW_E_BOM_MEISAI.SURYO_O.ToString(), "32", "1" },
            { "N", TBW_E_BOM_MEISAI.SURYO_N.ToString(), "32", "1" },
            { "M", TBW_E_BOM_MEISAI.SURYO_M.ToString(), "32", "1" },
            { "L", TBW_E_BOM_MEISAI.SURYO_L.ToString(), "32", "1" },
            { "K", TBW_E_BOM_MEISAI.SURYO_K.ToString(), "32", "1" },
            { "J", TBW_E_BOM_MEISAI.SURYO_J.ToString(), "32", "1" },
            { "I", TBW_E_BOM_MEISAI.SURYO_I.ToString(), "32", "1" },
            { "H", TBW_E_BOM_MEISAI.SURYO_H.ToString(), "32", "1" },
            { "G", TBW_E_BOM_MEISAI.SURYO_G.ToString(), "32", "1" },
            { "F", TBW_E_BOM_MEISAI.SURYO_F.ToString(), "32", "1" },
            { "E", TBW_E_BOM_MEISAI.SURYO_E.ToString(), "32", "1" },
            { "D", TBW_E_BOM_MEISAI.SURYO_D.ToString(), "32", "1" },
            { "C", TBW_E_BOM_MEISAI.SURYO_C.ToString(), "32", "1" },
            { "B", TBW_E_BOM_MEISAI.SURYO_B.ToString(), "32", "1" },
            { "A", TBW_E_BOM_MEISAI.SURYO_A.ToString(), "32", "1" },
            { "L0561", TBW_E_BOM_MEISAI.KOJI_KBN.ToString(), "60", "1" },
            { "L0562", TBW_E_BOM_MEISAI.ZUBAN.ToString(), "140", "1" },
            { "LABEL_519", CON_COLUMN_IMAGE, "24", "1" },
            { "L1045", TBW_E_BOM_MEISAI.DELTA_NO.ToString(), "40", "1" },
            { "L0434", TBW_E_BOM_MEISAI.SAGYOU.ToString(), "40", "1" },
            { "L0563", TBW_E_BOM_MEISAI.HINMEI.ToString(), "180", "1" },
            { "L0564", TBW_E_BOM_MEISAI.ZAISHITSU.ToString(), "120", "1" },
            { "L0565", TBW_E_BOM_MEISAI.SUNPOU.ToString(), "140", "1" },
            { "L0409", TBW_E_BOM_MEISAI.BIKOU.ToString(), "200", "1" },
            { "L1028", TBW_E_BOM_MEISAI.HYOJUN.ToString(), "40", "1" },
            { TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString(), TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString(), "0", "0" },
            { TBW_E_BOM_MEISAI.HONTAI_FLG.ToString(), TBW_E_BOM_MEISAI.HONTAI_FLG.ToString(), "0", "0" },
            { TBW_E_BOM_MEISAI.KOJI_FLG.ToString(), TBW_E_BOM_MEISAI.KOJI_FLG.ToString(), "0", "0" },
            { TBW_E_BOM_MEISAI.HOSYU_FLG.ToString(), TBW_E_BOM_MEISAI.HOSYU_FLG.ToString(), "0", "0" },
            { TBW_RECORD.RECORD_ID.ToString(), TBW_RECORD.RECORD_ID.ToString(), "0", "0" },
            { TBW_RECORD.KAITEI_NO.ToString(), TBW_RECORD.KAITEI_NO.ToString(), "0", "0" },
            { CON_COLUMN_DOC_TYPE, CON_COLUMN_DOC_TYPE, "0", "0" },
            { TBW_RECORD.FILE_FLG.ToString(), TBW_RECORD.FILE_FLG.ToString(), "0", "0" },
            { CON_COLUMN_SECURITY, CON_COLUMN_SECURITY, "0", "0" },
            { CON_COLUMN_EXCEL_KAITEI_NO, CON_COLUMN_EXCEL_KAITEI_NO, "0", "0" },
            { TBW_RECORD.UPDATE_DATETIME_TBW.ToString(), TBW_RECORD.UPDATE_DATETIME_TBW.ToString(), "0", "0" },
            { CON_COLUMN_ZOKUSEI_KAITEI_NO, CON_COLUMN_ZOKUSEI_KAITEI_NO, "0", "0" },
        };

        /// <summary>改訂の列。</summary>
        private static readonly string[,] kaiteiConfAry = new string[,]
        {
            { TBW_E_BOM_HEADER.KAITEI_NO.ToString(), "KAITEI_NO", "0", "0" },
            { TBW_E_BOM_MEISAI.MEISAI_ID.ToString(), "MEISAI_ID", "0", "0" },
            { "L0206", "KAITEI_KIGO", "70", "1" },
            { "LBL_EP0580", "RAIREKI", "360", "1" },
            { "LBL_EP0551", "SHIJISHO_NO", "120", "1" },
            { "LBL_EP0552", "JISSHI", "100", "1" },
            { "LBL_EP0553", "KAITEI_DATE", "90", "1" },
            { "LBL_EP0554", "KAITEI_NAME", "120", "1" },
            { "LBL_EP0556", "KANSA", "200", "1" },
        };

        #endregion

        #region コンストラクタ・プロパティ

        /// <summary>
        /// 部品表を開く。
        /// </summary>
        /// <param name="recordId">図面ID（新規は null）</param>
        public GP0001R_Buhinhyo(string recordId)
        {
            InitializeComponent();
            // An empty string is stored as null, so the load handler's receiveRecordId == null
            // test treats null and "" the same way, as a new record.
            this.receiveRecordId = string.IsNullOrEmpty(recordId) ? null : recordId;
            this.GamenId = DmsCommonConstValue.FormId.GP0001R_BUHINHYO_EDIT_R;
            this.ImgMinus = Properties.Resources.minus;
            // The shared command instance is cast to the parking-specific type; if GetInstance
            // returns another type, the cast throws InvalidCastException while the form is being
            // built.
            this.cmd = (DrawingManagementParking.Common.DmsCommandParking)DrawingManagement.Common.DmsCommand.GetInstance();
        }

        /// <summary>親フォームから引き継いだ図面ID</summary>
        public string PARAM_ID
        {
            // Returns the normalised ID, so callers get null for a new record, never an empty
            // string.
            get { return receiveRecordId; }
        }

        #endregion

        #region 画面イベント

        /// <summary>
        /// 画面初期化：新規なら製品・文書の選択肢、既存なら部品表の内容を読み込む。
        /// </summary>
        private async void GP0001R_Buhinhyo_Load(object sender, EventArgs e)
        {
            // The whole load sits in one try block: any exception goes to DmsSendException, and
            // finally restores the cursor even after the early returns below.
            try
            {
                // In the designer the handler returns before any server call; the finally still
                // runs and resets the cursor.
                if (DesignMode) return;
                this.Cursor = Cursors.WaitCursor;

                initControl();
                // The three flag lists start empty; loadRecord then adds one entry per detail row,
                // so index i of each list belongs to row i of the detail table.
                hontaiValueList = new List<string>();
                kojiValueList = new List<string>();
                hosyuValueList = new List<string>();

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.ProcId = ProcDefine.PROCID_GP0001R;
                    req.WebAPI = WebAPIDefine.WPI_D_GP0001R;
                    // "NEW" is sent when there is no record ID and "UPDATE" when there is one; the
                    // record ID parameter is added only in the update case.
                    req.SetParams(LOAD_REQ_PARAMS.ProcType.ToString(), receiveRecordId == null ? "NEW" : "UPDATE");
                    req.SetParams(LOAD_REQ_PARAMS.DataKbn.ToString(), "R");
                    if (receiveRecordId != null)
                    {
                        req.SetParams(TBW_RECORD.RECORD_ID.ToString(), receiveRecordId);
                    }
                    // DoPostAsync returns a task, and reading Result blocks the UI thread until
                    // the post finishes. A false result ends loading with isShow still false, so
                    // the Shown handler closes the form.
                    var res = req.DoPostAsync(true);
                    if (!res.Result) return;
                    // If the returned message ID does not allow processing to go on, loading stops
                    // silently. Any other non-empty message is shown and also stops loading, again
                    // leaving isShow false.
                    if (!DmsMessage.IsCanContinuWithoutError(req.ResMessageId)) return;
                    if (!string.IsNullOrEmpty(req.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                        return;
                    }
                    // isShow becomes true only after the response passes every check above. An
                    // exception thrown later, for example inside loadRecord, is reported by the
                    // catch but leaves the form open.
                    isShow = true;

                    // 製品・文書の選択肢
                    Cmb_Seihin.setDataTable(req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.SeihinList.ToString()),
                        TBM_ZOKUSEI_SELECT.VALUE.ToString(), TBM_ZOKUSEI_SELECT.KEY.ToString());
                    // Both selection lists are filled before the new/existing branch, so a new
                    // record and an existing one see the same choices.
                    Cmb_Bunsho.setDataTable(req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.DocTypeList.ToString()),
                        TBM_ZOKUSEI_SELECT.VALUE.ToString(), TBM_ZOKUSEI_SELECT.KEY.ToString());

                    // New record: only product, document type, item name and model can be entered;
                    // the remaining inputs stay locked until numbering.
                    if (receiveRecordId == null)
                    {
                        // 新規：採番まで入力は製品・文書・品名・型式だけ
                        string zenkaiti = req.DeserializeObject<string>(LOAD_RES_PARAMS.ZenkaitiValue.ToString());
                        // The value returned by the server preselects the product only when it is
                        // non-empty; otherwise the combo keeps its default.
                        if (!string.IsNullOrEmpty(zenkaiti)) Cmb_Seihin.Text = zenkaiti;
                        // "0" is the displayed revision for a record with no revision in progress;
                        // checkKaiteiNo returns at once for "0".
                        displayKaiteiNo = "0";
                        Lbl_Zuban.Text = string.Empty;
                        Lbl_KaiteiNo.Text = string.Empty;
                        Lbl_Status.Text = "【" + DmsLanguage.GetText(LabelId.LABEL_1470) + "】";
                        Txt_DraftingName.Text = UserInfo.GetInstance().UserName;
                        // Today's date is written in yyyy/MM/dd, the same format reEditDate
                        // produces, so typed and imported dates look alike.
                        Txt_DraftingDate.Text = DateTime.Now.ToString("yyyy/MM/dd");
                        // Locks the drafting fields, work texts, article, the import/save/check-in
                        // buttons and the detail grid until a number is assigned.
                        ControlEnabled(false);
                        Spr_Kaitei.ActiveSheet.OperationMode = OperationMode.ReadOnly;
                        // With read-only access even numbering is blocked, so nothing on the form
                        // can be started for a new record.
                        if (isAccessReadOnly())
                        {
                            Btn_Saiban.Enabled = false;
                        }
                        // Returns before loadRecord; the using block still disposes the request
                        // and finally resets the cursor.
                        return;
                    }

                    loadRecord(req);
                }
            }
            catch (Exception ex)
            {
                // The handler's only await, and the reason it is declared async; the exception is
                // sent along with the user ID and form name.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 表示後：読込に失敗していたら閉じる。
        /// </summary>
        private void GP0001R_Buhinhyo_Shown(object sender, EventArgs e)
        {
            try
            {
                if (DesignMode) return;
                // The Shown event follows Load, so this sees the final isShow value. Any load path
                // that returned early closes the form here.
                if (!isShow)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors while closing are shown to the user instead of being sent like load
                // errors.
                ShowException(ex);
            }
        }

        /// <summary>
        /// 既存の部品表の内容（図面・ヘッダー・改訂・明細）を画面に移す。
        /// </summary>
        private void loadRecord(DmsWebRequest req)
        {
            var record = req.ResJson[LOAD_RES_PARAMS.Record.ToString()];
            // The record's revision number is kept as a string; the main-file download below
            // parses it with int.Parse, which throws on non-numeric text.
            recordKaiteiNo = record.SelectToken(TBW_RECORD.KAITEI_NO.ToString()).ToString();
            recordRecordName = record.SelectToken(TBW_RECORD.RECORD_NAME.ToString()).ToString();
            displayKaiteiNo = req.ResJson[LOAD_RES_PARAMS.ZokuseiKaiteiNo.ToString()].ToString();
            // The attribute revision number is shown with a "△" prefix, for example "2" becomes
            // "△2".
            Lbl_KaiteiNo.Text = "△" + displayKaiteiNo;

            // 自分がチェックアウトしていれば編集、それ以外は参照
            string checkOutUser = ConvertCheckOutUser(record.SelectToken(TBW_RECORD_WORK.CHECK_OUT_USER.ToString()));
            // Checked out by the current user: editable. Checked out by someone else: read-only
            // with the checked-out label. Not checked out at all: read-only with the other label.
            if (!string.IsNullOrWhiteSpace(checkOutUser))
            {
                Lbl_Status.Text = "【" + DmsLanguage.GetText(LabelId.LABEL_1406) + "】";
                isReadOnly = !checkOutUser.Equals(UserInfo.GetInstance().UserId);
            }
            else
            {
                isReadOnly = true;
                Lbl_Status.Text = "【" + DmsLanguage.GetText(LabelId.LABEL_1411) + "】";
            }

            // ヘッダー
            DataTable headers = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.Header.ToString());
            // A missing or empty header table throws LogicException "E0010". The Load catch
            // reports it, and since isShow is already true, the form stays open but only partly
            // filled.
            if (headers == null || headers.Rows.Count == 0) throw new LogicException("E0010");
            DataRow header = headers.Rows[0];
            Lbl_Zuban.Text = header[TBW_E_BOM_HEADER.ZUBAN.ToString()].ToString();
            // The product combo is positioned by its stored value, not by display text.
            Cmb_Seihin.SelectedValue = header[TBW_E_BOM_HEADER.SEIHIN_TYPE.ToString()].ToString();
            string docType = req.DeserializeObject<string>(LOAD_RES_PARAMS.DocType.ToString());
            // The document type combo changes only when the response carries a non-empty value.
            if (!string.IsNullOrEmpty(docType)) Cmb_Bunsho.SelectedValue = docType;
            Txt_Hinmei.Text = header[TBW_E_BOM_HEADER.HINMEI.ToString()].ToString();
            Txt_Katashiki.Text = header[TBW_E_BOM_HEADER.KATASHIKI.ToString()].ToString();
            Txt_DraftingName.Text = header[TBW_E_BOM_HEADER.DRAFTING_NAME.ToString()].ToString();
            Txt_DraftingDate.Text = header[TBW_E_BOM_HEADER.DRAFTING_DATE.ToString()].ToString();
            // Each work letter has its own panel and text box, named from the two prefixes plus
            // the letter. The header column for work "C", for example, is "SAGYONAIYO_C", and a
            // header with no such column gives an empty text.
            foreach (string work in workList)
            {
                string col = "SAGYONAIYO_" + work;
                Lay_Work.Controls[CON_CONTROL_LAY_WORK + work].Controls[CON_CONTROL_TEXT_WORK + work].Text =
                    header.Table.Columns.Contains(col) ? header[col].ToString() : string.Empty;
            }
            Txt_Kiji.Text = header[TBW_E_BOM_HEADER.KIJI.ToString()].ToString();
            // The attached file name column is optional; if it is absent the label is cleared.
            Lbl_MainFile.Text = header.Table.Columns.Contains(TBW_E_BOM_HEADER.ATTACH_FILE_NAME.ToString())
                ? header[TBW_E_BOM_HEADER.ATTACH_FILE_NAME.ToString()].ToString() : string.Empty;

            // 改訂
            DataTable kaitei = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.Kaitei.ToString());
            // setKaiteiData keeps only the columns named in kaiteiConfAry and copes with a null
            // table.
            setKaiteiData(kaitei);

            // 明細
            DataTable meisai = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.Meisai.ToString()) ?? initMeisaiImportColumns();
            // The flag values are appended in row order, so each list ends up with one entry per
            // detail row in the same order as the table handed to bindMeisai.
            foreach (DataRow dr in meisai.Rows)
            {
                // flagValue gives "1" only for an existing column holding "1"; a missing column,
                // DBNull or any other text all become "0".
                hontaiValueList.Add(flagValue(dr, TBW_E_BOM_MEISAI.HONTAI_FLG.ToString()));
                kojiValueList.Add(flagValue(dr, TBW_E_BOM_MEISAI.KOJI_FLG.ToString()));
                hosyuValueList.Add(flagValue(dr, TBW_E_BOM_MEISAI.HOSYU_FLG.ToString()));
                if (meisai.Columns.Contains(TBW_E_BOM_MEISAI.KUMIZU.ToString()))
                {
                    // A stored assembly flag of "1" is shown as the ○ mark; any other value
                    // becomes blank.
                    dr[TBW_E_BOM_MEISAI.KUMIZU.ToString()] = "1".Equals(dr[TBW_E_BOM_MEISAI.KUMIZU.ToString()].ToString()) ? CON_KUMIZU_MARK : string.Empty;
                }
                foreach (string work in workList)
                {
                    // When UCHISU_x_FLG is "1" and SURYO_x is not empty, the quantity is shown in
                    // brackets. For example UCHISU_B_FLG "1" with SURYO_B "3" displays "(3)", the
                    // same form editSuryo makes from "-3".
                    string flg = CON_CONTROL_UCHISU + work + CON_CONTROL_FLG;
                    if (meisai.Columns.Contains(flg) && meisai.Columns.Contains(CON_CONTROL_SURYO + work)
                        && "1".Equals(dr[flg].ToString()) && !string.IsNullOrEmpty(dr[CON_CONTROL_SURYO + work].ToString()))
                    {
                        dr[CON_CONTROL_SURYO + work] = "(" + dr[CON_CONTROL_SURYO + work] + ")";
                    }
                }
            }
            // isImport is false, so stored detail IDs are kept and only blank ones get the running
            // number.
            bindMeisai(meisai, false);
            // Runs after binding because it scans the grid cells to decide which quantity columns
            // to show.
            worksCheckedChange();

            // For an existing record, numbering and the document type are always locked; the
            // product combo follows the read-only result below.
            Btn_Saiban.Enabled = false;
            Cmb_Bunsho.Enabled = false;
            // The form is read-only when either the user's access is read-only or the record is
            // not checked out to this user.
            bool readOnly = isAccessReadOnly() || isReadOnly;
            ControlEnabled(!readOnly);
            Cmb_Seihin.Enabled = !readOnly;
            Spr_Kaitei.ActiveSheet.OperationMode = readOnly ? OperationMode.ReadOnly : OperationMode.Normal;
            Spr_Result.ActiveSheet.OperationMode = readOnly ? OperationMode.ReadOnly : OperationMode.Normal;
            // These two buttons are turned on after ControlEnabled, so CSV output and PDF preview
            // stay available even in a read-only view.
            Btn_OutputCSV.Enabled = true;
            Btn_PDFPreview.Enabled = true;
            // 主ファイル（取込んだ機器仕様書）があれば編集用フォルダに取得する：プレビュー・Excel取込・登録は mainFileName を使う
            DmsRecordFile mainFile = new DmsRecordFile { RECORD_ID = receiveRecordId, RECORD_NAME = recordRecordName, KAITEI_NO = int.Parse(recordKaiteiNo) };
            // mainFileName is set only when the edit-file download succeeds; otherwise it keeps
            // whatever value it had.
            if (mainFile.DowonloadEditFile(this, false, true))
            {
                mainFileName = Path.Combine(mainFile.Hidden_EditFilePath, mainFile.Hidden_FileName);
            }
            // Drafting name and date stay editable only while the displayed revision is "0"; once
            // a revision exists they are locked whatever the read-only state.
            if (!displayKaiteiNo.Equals("0"))
            {
                Txt_DraftingName.Enabled = false;
                Txt_DraftingDate.Enabled = false;
            }
        }

        /// <summary>チェックアウト者（null は空文字）</summary>
        private static string ConvertCheckOutUser(Newtonsoft.Json.Linq.JToken token)
        {
            // A missing token and a JSON null both become "", so the caller's IsNullOrWhiteSpace
            // test treats them as "not checked out".
            return token == null || token.Type == Newtonsoft.Json.Linq.JTokenType.Null ? string.Empty : token.ToString();
        }

        /// <summary>明細のフラグ列の値（列がなければ "0"）</summary>
        private static string flagValue(DataRow dr, string column)
        {
            // Checks the column first, so a table without the flag column returns "0" instead of
            // throwing on the indexer.
            return dr.Table.Columns.Contains(column) && "1".Equals(dr[column].ToString()) ? "1" : "0";
        }

        #endregion

        #region 初期化

        /// <summary>
        /// スプレッド初期化：明細・改訂の列を作り、列Idx を覚え、空の表を結び付ける。
        /// </summary>
        private void initSpread()
        {
            // workList holds the 26 letters A to Z, one for each quantity column in meisaiConfAry.
            workList = new List<string>();
            for (char c = 'A'; c <= 'Z'; c++)
            {
                workList.Add(c.ToString());
            }

            // 明細
            listConfAry = meisaiConfAry;
            // listConfAry is the config that emptyTable, bindMeisai and the index loop below all
            // read, so they always agree on the column order.
            buildSheet(Spr_Result, listConfAry);
            // Maps each binding name to its position. Counting from 0, the quantity columns run Z
            // at 4 down to A at 29, so work i sits at colIdx_A - i: B is 28 and Z is 4. SURYO_B to
            // SURYO_Z get no fields of their own.
            for (int i = 0; i < listConfAry.GetLength(0); i++)
            {
                string bind = listConfAry[i, 1];
                if (bind == TBW_E_BOM_MEISAI.KUMIZU.ToString()) colIdx_KUMIZU = i;
                else if (bind == TBW_E_BOM_MEISAI.KOBAN.ToString()) colIdx_KOBAN = i;
                else if (bind == TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString()) colIdx_KAITEI_KIGO = i;
                else if (bind == TBW_E_BOM_MEISAI.SURYO_A.ToString()) colIdx_A = i;
                else if (bind == TBW_E_BOM_MEISAI.KOJI_KBN.ToString()) colIdx_KOJI_KBN = i;
                else if (bind == TBW_E_BOM_MEISAI.ZUBAN.ToString()) colIdx_Zuban = i;
                else if (bind == CON_COLUMN_IMAGE) colIdx_Zu = i;
                else if (bind == TBW_E_BOM_MEISAI.DELTA_NO.ToString()) colIdx_DELTA_NO = i;
                else if (bind == TBW_E_BOM_MEISAI.SAGYOU.ToString()) colIdx_SAGYO = i;
                else if (bind == TBW_E_BOM_MEISAI.HINMEI.ToString()) colIdx_BUHIN = i;
                else if (bind == TBW_E_BOM_MEISAI.ZAISHITSU.ToString()) colIdx_ZAISHITSU = i;
                else if (bind == TBW_E_BOM_MEISAI.SUNPOU.ToString()) colIdx_SOZAI_SUNPOU = i;
                else if (bind == TBW_E_BOM_MEISAI.BIKOU.ToString()) colIdx_BIKOU = i;
                else if (bind == TBW_E_BOM_MEISAI.HYOJUN.ToString()) colIdx_HYOJUN = i;
                else if (bind == TBW_E_BOM_MEISAI.MEISAI_ID.ToString()) colIdx_MEISAI_ID = i;
                else if (bind == TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()) colIdx_MEISAI_STATUS = i;
                else if (bind == TBW_RECORD.RECORD_ID.ToString()) colIdx_RECORD_ID = i;
                else if (bind == TBW_RECORD.KAITEI_NO.ToString()) colIdx_KAITEI_NO = i;
                else if (bind == CON_COLUMN_DOC_TYPE) colIdx_DOCTYPE = i;
                else if (bind == TBW_RECORD.FILE_FLG.ToString()) colIdx_FILE_FLG = i;
                else if (bind == CON_COLUMN_SECURITY) colIdx_SECURITY = i;
                else if (bind == CON_COLUMN_EXCEL_KAITEI_NO) colIdx_EXCEL_KAITEI_NO = i;
            }
            // 図面アイコン・図面から取る項目は入力しない
            Spr_Result.ActiveSheet.Columns[colIdx_Zu].Locked = true;
            // Drawing number lookups fill the revision-change and standard columns, so the user
            // cannot type into them; the icon column is unlocked per cell by setImage.
            Spr_Result.ActiveSheet.Columns[colIdx_DELTA_NO].Locked = true;
            Spr_Result.ActiveSheet.Columns[colIdx_HYOJUN].Locked = true;
            // Remarks use a rich-text cell so RTF text from an Excel import keeps its formatting.
            Spr_Result.ActiveSheet.Columns[colIdx_BIKOU].CellType = new RichTextCellType();   // Excel取込の備考は RTF
            // The detail grid starts with zero rows but already has a string column for every
            // binding name.
            Spr_Result.DataSource = emptyTable(listConfAry);

            // 改訂
            buildSheet(Spr_Kaitei, kaiteiConfAry);
            // The revision indexes are fixed positions in kaiteiConfAry. Reordering that array
            // means changing these numbers; index 8, held in colIdx_Kaitei_Status, is the audit
            // (KANSA) column.
            colIdx_Kaitei_No = 0;
            colIdx_Kaitei_Meisai_ID = 1;
            colIdx_Kaitei_kaitei_Kigou = 2;
            colIdx_Kaitei_Raireki = 3;
            colIdx_Kaitei_Shijisho = 4;
            colIdx_Kaitei_Jisshi = 5;
            colIdx_Kaitei_Date = 6;
            colIdx_Kaitei_Name = 7;
            colIdx_Kaitei_Status = 8;
            Spr_Kaitei.DataSource = emptyTable(kaiteiConfAry);
        }

        /// <summary>
        /// 列の定義どおりにシートの列（見出し・幅・表示・連結）を作る。
        /// </summary>
        private static void buildSheet(DmsSpread spread, string[,] conf)
        {
            // AutoGenerateColumns is off, so only the configured columns exist, whatever columns
            // the bound table has.
            spread.InitializeSpread();
            SheetView sheet = spread.ActiveSheet;
            sheet.AutoGenerateColumns = false;
            sheet.RowHeader.Visible = false;
            sheet.ColumnCount = conf.GetLength(0);
            for (int i = 0; i < conf.GetLength(0); i++)
            {
                // A visible flag of "1" gets a header text and a width; any other value hides the
                // column.
                if (conf[i, (int)listConfIdx.LIST_VISIBLE].Equals("1"))
                {
                    string label = conf[i, (int)listConfIdx.LIST_LABEL_ID];
                    // One-character labels such as the quantity letters "A" to "Z" are shown as
                    // they are; longer values are treated as label IDs and looked up in
                    // DmsLanguage.
                    sheet.ColumnHeader.Cells[0, i].Text = label.Length == 1 ? label : DmsLanguage.GetText(label);
                    sheet.SetColumnWidth(i, int.Parse(conf[i, (int)listConfIdx.LIST_WIDTH]));
                }
                else
                {
                    sheet.Columns[i].Visible = false;
                }
                // Every column, hidden or not, is bound to its table column, so hidden fields such
                // as the detail ID and flags still carry data.
                sheet.BindDataColumn(i, conf[i, (int)listConfIdx.LIST_BIND_ID]);
            }
        }

        /// <summary>列の定義の連結先を列に持つ空の表</summary>
        private static DataTable emptyTable(string[,] conf)
        {
            // Columns added by name only are string columns, which is why the binding code copies
            // every value with ToString. A binding name that appears twice would make Columns.Add
            // throw DuplicateNameException.
            DataTable dt = new DataTable();
            for (int i = 0; i < conf.GetLength(0); i++)
            {
                dt.Columns.Add(conf[i, (int)listConfIdx.LIST_BIND_ID]);
            }
            return dt;
        }

        /// <summary>
        /// ポップアップ設定：明細（再取得・改訂情報変更・ドローイングビュワー）と改訂（行追加・行削除）。
        /// 項目の順は MEISAI_CONTEXT_MENU / KAITEI_CONTEXT_MENU のとおり（Opening が番号で引く）。
        /// </summary>
        private void initContextMenu()
        {
            // The detail menu items are, in order: re-fetch, change revision info, drawing viewer.
            // The Opening handlers address items by position, so inserting an item shifts the
            // indexes they use.
            MeisaiMenu = new ContextMenuStrip();
            MeisaiMenu.Items.Add("再取得", null, saiShutoku);
            MeisaiMenu.Items.Add("改訂情報変更", null, editKaiteiNo);
            menuDrawingViewer = new ToolStripMenuItem("ドローイングビュワー", null, menuDrawingViewer_Click);
            MeisaiMenu.Items.Add(menuDrawingViewer);
            MeisaiMenu.Opening += MeisaiMenu_Opening;
            Spr_Result.ContextMenuStrip = MeisaiMenu;

            // The revision menu holds insert row then delete row, with texts taken from
            // DmsLanguage.
            KaiteiMenu = new ContextMenuStrip();
            KaiteiMenu.Items.Add(DmsLanguage.GetText(LabelId.ROW_INSERT), null, addKaitei);
            KaiteiMenu.Items.Add(DmsLanguage.GetText(LabelId.ROW_DELETE), null, deleteKaitei);
            KaiteiMenu.Opening += KaiteiMenu_Opening;
            Spr_Kaitei.ContextMenuStrip = KaiteiMenu;
        }

        /// <summary>
        /// 採番前・参照時に入力を止める／採番後に入れる。
        /// </summary>
        private void ControlEnabled(bool enabled)
        {
            Txt_DraftingName.Enabled = enabled;
            Txt_DraftingDate.Enabled = enabled;
            // Only DmsTextBox children of each work panel are toggled; labels and other controls
            // in the panels are left as they are.
            foreach (Control lay in Lay_Work.Controls)
            {
                foreach (Control txt in lay.Controls)
                {
                    if (txt is DmsTextBox) txt.Enabled = enabled;
                }
            }
            Txt_Kiji.Enabled = enabled;
            Btn_ImportExcel.Enabled = enabled;
            Btn_SaveTemp.Enabled = enabled;
            Btn_CheckIn.Enabled = enabled;
            Btn_OutputCSV.Enabled = enabled;
            Btn_PDFPreview.Enabled = enabled;
            // The detail grid is toggled here, but the revision grid is not, so callers set its
            // mode themselves.
            Spr_Result.ActiveSheet.OperationMode = enabled ? OperationMode.Normal : OperationMode.ReadOnly;
        }

        #endregion

        #region 入力チェック

        /// <summary>
        /// 採番の前提：製品・文書の選択と品名。
        /// </summary>
        private void validateSaiban()
        {
            // Error colours and the status text are cleared first, so marks from an earlier
            // attempt do not remain when these three checks run.
            resetErrorColor();
            resetStatusTxt();
            ValidateRequiredSelected(DmsLanguage.GetText(LabelId.L0380), Cmb_Seihin);
            ValidateRequiredSelected(DmsLanguage.GetText(LabelId.L0437), Cmb_Bunsho);
            ValidateRequired(DmsLanguage.GetText(LabelId.L0436), Txt_Hinmei);
        }

        /// <summary>
        /// チェックイン前の改訂チェック：改訂中（表示改訂 0 以外）なら今回の改訂の行を用意し、
        /// 明細の改訂記号が改訂の行にない記号なら止める。
        /// </summary>
        private void checkKaiteiNo()
        {
            // "0" means no revision is in progress, so there are no revision symbols to check
            // against.
            if (displayKaiteiNo.Equals("0"))
            {
                return;
            }
            // numberKaiteiNo runs before the symbols are collected, so the set below reflects its
            // result.
            numberKaiteiNo();

            SheetView kaiteiSheet = Spr_Kaitei.ActiveSheet;
            HashSet<string> kigoList = new HashSet<string>();
            // The revision symbols are only trimmed, not normalised, so a detail symbol matches
            // only a revision row already written in upper-case, half-width form. Blank revision
            // rows add "".
            for (int i = 0; i < kaiteiSheet.Rows.Count; i++)
            {
                kigoList.Add(kaiteiSheet.Cells[i, colIdx_Kaitei_kaitei_Kigou].Text.Trim());
            }

            SheetView sheet = Spr_Result.ActiveSheet;
            for (int row = 0; row < sheet.Rows.Count; row++)
            {
                if (isGroupHeader(row)) continue;
                // The detail symbol is normalised and then split on commas, for example
                // "02-a、03-b" becomes "02-A" and "03-B".
                string kigo = makeKaiteiKigoString(sheet.Cells[row, colIdx_KAITEI_KIGO].Text);
                if (string.IsNullOrEmpty(kigo)) continue;
                foreach (string part in kigo.Split(','))
                {
                    // The first unknown part colours its cell, moves the active cell there,
                    // scrolls it to the centre and throws ES0013; later rows are not checked.
                    if (!kigoList.Contains(part))
                    {
                        sheet.Cells[row, colIdx_KAITEI_KIGO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                        sheet.SetActiveCell(row, colIdx_KAITEI_KIGO);
                        Spr_Result.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                        throw new LogicException("ES0013");
                    }
                }
            }
        }

        /// <summary>
        /// 改訂記号の形か（「改訂No2桁-」に英数字が続く）。明細（isMeisai）は空と、カンマ区切りの複数を認める。
        /// </summary>
        private bool isKaiteiKigo(string kigo, bool isMeisai)
        {
            // Normalising first lets full-width or lower-case input pass, for example "０１－ａ"
            // becomes "01-A".
            string value = makeKaiteiKigoString(kigo);
            if (string.IsNullOrEmpty(value))
            {
                // An empty value is valid for a detail row but invalid for a revision row.
                return isMeisai;
            }
            string[] parts = isMeisai ? value.Split(',') : new[] { value };
            // Each part must be exactly two digits, a hyphen, then any number of upper-case
            // letters or digits. "01-A" and "01-" pass, "1-A" fails, and a trailing comma in
            // "01-A," gives an empty part that fails.
            return parts.All(p => Regex.IsMatch(p, @"^[0-9]{2}-[A-Z0-9]*$"));
        }

        /// <summary>
        /// 改訂記号の整形：全角英数字・ハイフン・カンマを半角にし、空白を除き、英字を大文字にする。
        /// </summary>
        private string makeKaiteiKigoString(string kigo)
        {
            if (string.IsNullOrWhiteSpace(kigo)) return string.Empty;
            // FormKC turns full-width letters, digits, hyphen-minus and comma into ASCII. The
            // long-vowel mark and the ideographic comma are not changed by it, so they are
            // replaced by hand.
            string value = kigo.Normalize(System.Text.NormalizationForm.FormKC)
                .Replace("－", "-").Replace("ー", "-").Replace("、", ",");
            // Removes every whitespace character, including any inside the value, so "02 - A"
            // becomes "02-A".
            value = Regex.Replace(value, @"\s", string.Empty);
            return value.ToUpper();
        }

        /// <summary>改訂の行が空か（記号・履歴・指示書・実施・監査のどれも空。日付・記入者は自動で入るので見ない）</summary>
        private bool isBlankKaitei(int rowIdx)
        {
            SheetView sheet = Spr_Kaitei.ActiveSheet;
            // The date and writer columns (6 and 7) are skipped because they are filled
            // automatically, so a row with only those is still blank.
            int[] cols = { colIdx_Kaitei_kaitei_Kigou, colIdx_Kaitei_Raireki, colIdx_Kaitei_Shijisho, colIdx_Kaitei_Jisshi, colIdx_Kaitei_Status };
            return cols.All(c => string.IsNullOrWhiteSpace(sheet.Cells[rowIdx, c].Text));
        }

        /// <summary>明細の行が空か（入力する列と作業の数量がどれも空）</summary>
        private bool isBlankMeisai(int rowIdx)
        {
            SheetView sheet = Spr_Result.ActiveSheet;
            // Hidden columns such as the detail ID, status and flags are not checked, so a row
            // with only those set still counts as blank.
            List<int> cols = new List<int> { colIdx_KOBAN, colIdx_KAITEI_KIGO, colIdx_KOJI_KBN, colIdx_Zuban, colIdx_SAGYO,
                colIdx_BUHIN, colIdx_ZAISHITSU, colIdx_SOZAI_SUNPOU, colIdx_BIKOU };
            // Adds the 26 quantity columns from colIdx_A down to colIdx_A - 25, that is 29 down to
            // 4.
            for (int c = colIdx_A; c > colIdx_A - workList.Count; c--)
            {
                cols.Add(c);
            }
            return cols.All(c => string.IsNullOrWhiteSpace(sheet.Cells[rowIdx, c].Text));
        }

        /// <summary>複数行を選んでいるか</summary>
        private bool isMultiRow(DmsSpread spread)
        {
            SheetView sheet = spread.ActiveSheet;
            int firstRow = -1;
            // Returns true as soon as one range covers more than one row, or two ranges start on
            // different rows. Two single cells on the same row, or no selection at all, give
            // false.
            for (int i = 0; i < sheet.SelectionCount; i++)
            {
                FarPoint.Win.Spread.Model.CellRange range = sheet.GetSelection(i);
                if (range.RowCount > 1) return true;
                if (firstRow == -1) firstRow = range.Row;
                else if (firstRow != range.Row) return true;
            }
            return false;
        }

        #endregion

        #region 明細の編集

        /// <summary>
        /// 明細のグループ化を解く：編集を確定し、シートの行を表の行と同じ並びにする。
        /// </summary>
        private void groupOffSpread()
        {
            DataTable dt = (DataTable)Spr_Result.DataSource;
            if (dt == null) return;
            // AcceptChanges drops rows marked deleted and marks the rest Unchanged, so the bound
            // table's rows match what the grid shows.
            dt.AcceptChanges();
        }

        /// <summary>
        /// 明細をグループ化する：明細ID の数値順に並べ直して結び付け直す（本体・工事・保守の値も同じ順に並べる）。
        /// </summary>
        private void groupOnSpread()
        {
            DataTable dt = (DataTable)Spr_Result.DataSource;
            if (dt == null || dt.Rows.Count == 0) return;
            string idCol = TBW_E_BOM_MEISAI.MEISAI_ID.ToString();
            // A stable index sort on the numeric detail ID: blank or non-numeric IDs go last, and
            // ties keep their original order. For example IDs "3","1","x","2" give order 1,3,0,2.
            List<int> order = Enumerable.Range(0, dt.Rows.Count)
                .OrderBy(i => meisaiIdValue(dt.Rows[i][idCol]))
                .ThenBy(i => i)
                .ToList();
            // If the rows are already in order, nothing is rebound and the flag lists stay as they
            // are.
            if (order.SequenceEqual(Enumerable.Range(0, dt.Rows.Count))) return;

            // Clone copies only the schema; ImportRow then copies each row's values and row state
            // in the sorted order.
            DataTable sorted = dt.Clone();
            foreach (int i in order) sorted.ImportRow(dt.Rows[i]);
            // The flag lists are reordered with the same index list, so entry i still matches row
            // i of the new table.
            hontaiValueList = reorder(hontaiValueList, order);
            kojiValueList = reorder(kojiValueList, order);
            hosyuValueList = reorder(hosyuValueList, order);
            // Icon settings are written to sheet cells by row number, not into the table, so they
            // are reapplied to every row after rebinding.
            Spr_Result.DataSource = sorted;
            for (int row = 0; row < sorted.Rows.Count; row++)
            {
                setImage(row);
            }
        }

        private static double meisaiIdValue(object value)
        {
            double d;
            // Parses with the current culture; "12" gives 12, and "" or "A1" gives
            // double.MaxValue, which puts those rows last.
            return double.TryParse(Convert.ToString(value), out d) ? d : double.MaxValue;
        }

        private static List<string> reorder(List<string> list, List<int> order)
        {
            // A null list or one whose length differs from the row count is returned unchanged
            // instead of being reordered.
            if (list == null || list.Count != order.Count) return list;
            return order.Select(i => list[i]).ToList();
        }

        /// <summary>
        /// グループの見出し行か：明細の表の行が後ろにないシートの行。
        /// </summary>
        private bool isGroupHeader(int rowIdx)
        {
            DataTable dt = (DataTable)Spr_Result.DataSource;
            // Any row outside the bound table counts as a header, and with no table bound every
            // row does, so loops that skip headers then skip everything.
            return dt == null || rowIdx < 0 || rowIdx >= dt.Rows.Count;
        }

        /// <summary>
        /// 明細ID を 1 からの連番に振り直す。isSort なら先に今の明細ID の順に並べる。
        /// </summary>
        private void resetMeisaiId(bool isSort)
        {
            // With isSort the rows are first committed and sorted by their current IDs. For
            // example IDs 5, 2, 9 are sorted to 2, 5, 9 and then renumbered 1, 2, 3.
            if (isSort)
            {
                groupOffSpread();
                groupOnSpread();
            }
            SheetView sheet = Spr_Result.ActiveSheet;
            int meisaiId = 1;
            for (int row = 0; row < sheet.Rows.Count; row++)
            {
                // Header rows get no number, so the numbers stay consecutive across detail rows
                // only.
                if (isGroupHeader(row)) continue;
                sheet.Cells[row, colIdx_MEISAI_ID].Value = meisaiId.ToString();
                // A blank status is set to "0"; existing statuses are kept.
                if (string.IsNullOrEmpty(sheet.Cells[row, colIdx_MEISAI_STATUS].Text))
                {
                    sheet.Cells[row, colIdx_MEISAI_STATUS].Value = "0";
                }
                meisaiId++;
            }
        }

        /// <summary>
        /// 取り込んだ明細を明細の表に移す。Excel から取り込んだ明細は明細ID を取り込んだ順に 1 から振る。
        /// </summary>
        private void setMeisaiData(DataTable source, SET_MEISAI_TYPE type)
        {
            // Only the EXCEL type renumbers detail IDs; every other type keeps the IDs in the
            // source.
            bindMeisai(source, type == SET_MEISAI_TYPE.EXCEL);
        }

        /// <summary>
        /// 明細（取込・保存済み）を明細の表に移して結び付ける。isImport なら明細ID を 1 から振り直し、
        /// Excel 上の計画変更番号を覚える。本体・工事・保守の値は呼び出し側が行の順に用意する。
        /// </summary>
        private void bindMeisai(DataTable source, bool isImport)
        {
            // Pending edits are committed first, because the bound table is replaced below.
            groupOffSpread();
            DataTable dt = emptyTable(listConfAry);
            int meisaiId = 1;
            foreach (DataRow src in source.Rows)
            {
                DataRow dr = dt.NewRow();
                // Only source columns whose names appear in the config are copied, and DBNull
                // becomes "", so every cell in the new table is a string.
                foreach (DataColumn col in source.Columns)
                {
                    if (dt.Columns.Contains(col.ColumnName))
                    {
                        dr[col.ColumnName] = src[col] == DBNull.Value ? string.Empty : src[col].ToString();
                    }
                }
                // The counter is the row's position plus one, not the next free ID. Without
                // import, IDs "7", "", "3" become "7", "2", "3".
                if (isImport || string.IsNullOrEmpty(dr[TBW_E_BOM_MEISAI.MEISAI_ID.ToString()].ToString()))
                {
                    dr[TBW_E_BOM_MEISAI.MEISAI_ID.ToString()] = meisaiId.ToString();
                }
                if (string.IsNullOrEmpty(dr[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()].ToString()))
                {
                    dr[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "0";
                }
                // Keeps the revision-change number read from Excel in its own hidden column, so
                // setMeisaiRichu can compare it after the lookup overwrites the visible value.
                if (isImport)
                {
                    // Excel 上の計画変更番号を覚えておく（最新と比べる）
                    dr[CON_COLUMN_EXCEL_KAITEI_NO] = dr[TBW_E_BOM_MEISAI.DELTA_NO.ToString()];
                }
                dt.Rows.Add(dr);
                meisaiId++;
            }
            while (hontaiValueList.Count < dt.Rows.Count) hontaiValueList.Add("0");
            while (kojiValueList.Count < dt.Rows.Count) kojiValueList.Add("0");
            while (hosyuValueList.Count < dt.Rows.Count) hosyuValueList.Add("0");
            // By this point the flag lists have been padded with "0" up to the row count; existing
            // entries are kept. AcceptChanges marks the new rows Unchanged before binding.
            dt.AcceptChanges();
            Spr_Result.DataSource = dt;
            // Icons are set only after the table is bound, because setImage reads security and
            // file flag from the sheet cells.
            for (int row = 0; row < dt.Rows.Count; row++)
            {
                setImage(row);
            }
        }

        /// <summary>
        /// 取り込んだ明細の図面情報（図面ID・改訂・文書種別・ファイル有無・セキュリティ・標準）を図番・作業で引き直し、
        /// 計画変更番号が Excel と最新とで違う明細を kaiteiChangeList に集めて赤くする。
        /// </summary>
        private void setMeisaiRichu()
        {
            SheetView sheet = Spr_Result.ActiveSheet;
            DataTable meisai = (DataTable)Spr_Result.DataSource;
            List<Dictionary<string, string>> sendData = new List<Dictionary<string, string>>();
            // Only rows with a drawing number are sent. ROW_INDEX is the table row index, and the
            // reply uses it to write back to the matching sheet row.
            for (int row = 0; row < meisai.Rows.Count; row++)
            {
                string zuban = meisai.Rows[row][TBW_E_BOM_MEISAI.ZUBAN.ToString()].ToString();
                if (string.IsNullOrWhiteSpace(zuban)) continue;
                sendData.Add(new Dictionary<string, string>
                {
                    { "ROW_INDEX", row.ToString() },
                    { TBW_E_BOM_MEISAI.ZUBAN.ToString(), zuban },
                    { TBW_E_BOM_MEISAI.SAGYOU.ToString(), meisai.Rows[row][TBW_E_BOM_MEISAI.SAGYOU.ToString()].ToString() },
                });
            }
            // With no drawing numbers, no request is made and nothing on the grid changes.
            if (sendData.Count == 0) return;

            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.ProcId = ProcDefine.PROCID_GP0001R;
                req.WebAPI = WebAPIDefine.WPI_D_GP0001R;
                req.SetParams(SEARCH_REQ_PARAMS.ZubanList.ToString(), sendData);
                req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "ZUBAN_LIST");
                req.SetParams(DATA_KBN_PARAMS.DataKbn.ToString(), "R");
                // A failed post or any message ID leaves the grid as imported, with no message
                // shown here.
                if (!req.DoPostAsync(true).Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return;

                DataTable metaDt = req.DeserializeObject<DataTable>(SEARCH_RES_PARAMS.ZokuseiList.ToString());
                if (metaDt == null) return;
                foreach (DataRow row in metaDt.Rows)
                {
                    // The returned ROW_INDEX is used directly as a sheet row, which works because
                    // bindMeisai keeps sheet rows and table rows in the same order.
                    int rowIdx = int.Parse(row["ROW_INDEX"].ToString());
                    sheet.Cells[rowIdx, colIdx_RECORD_ID].Value = row[TBW_RECORD.RECORD_ID.ToString()];
                    sheet.Cells[rowIdx, colIdx_KAITEI_NO].Value = row[TBW_RECORD.KAITEI_NO.ToString()];
                    sheet.Cells[rowIdx, colIdx_DOCTYPE].Value = row[CON_COLUMN_DOC_TYPE];
                    sheet.Cells[rowIdx, colIdx_FILE_FLG].Value = row[TBW_RECORD.FILE_FLG.ToString()];
                    sheet.Cells[rowIdx, colIdx_SECURITY].Value = row[CON_COLUMN_SECURITY];
                    sheet.Cells[rowIdx, colIdx_HYOJUN].Value = row[TBW_E_BOM_MEISAI.HYOJUN.ToString()];

                    // 計画変更番号：応答に最新があれば Excel の値と比べる
                    if (metaDt.Columns.Contains(TBW_E_BOM_MEISAI.DELTA_NO.ToString()))
                    {
                        // Only a non-empty latest value that differs from the Excel one counts.
                        // For Excel "B" and latest "C", the visible cell becomes "C", drawing
                        // number and revision number turn red, and an entry is added in the form
                        // "drawing work：B → C".
                        string latest = row[TBW_E_BOM_MEISAI.DELTA_NO.ToString()].ToString();
                        string excel = sheet.Cells[rowIdx, colIdx_EXCEL_KAITEI_NO].Text;
                        if (!string.IsNullOrEmpty(latest) && !latest.Equals(excel))
                        {
                            sheet.Cells[rowIdx, colIdx_DELTA_NO].Value = latest;
                            sheet.Cells[rowIdx, colIdx_Zuban].ForeColor = Color.Red;
                            sheet.Cells[rowIdx, colIdx_DELTA_NO].ForeColor = Color.Red;
                            // Entries are appended; this method does not clear the list
                            // beforehand.
                            kaiteiChangeList.Add(sheet.Cells[rowIdx, colIdx_Zuban].Text + " " + sheet.Cells[rowIdx, colIdx_SAGYO].Text
                                + "：" + excel + " → " + latest);
                        }
                    }
                    // Runs after security and file flag are written, so the icon reflects the
                    // looked-up drawing.
                    setImage(rowIdx);
                }
            }
        }

        /// <summary>
        /// 図面アイコン：図面ファイルがあり公開以外なら開けるリンクにする。
        /// </summary>
        private void setImage(int rowIdx)
        {
            SheetView sheet = Spr_Result.ActiveSheet;
            // A link is set only when the security text differs from the public level's
            // description and the file flag is "1"; every other case, including a blank security
            // cell, gets a plain blank locked cell.
            if (sheet.Cells[rowIdx, colIdx_SECURITY].Text != DrawingManagementCommon.FormControl.EnumUtility.GetDescription(DmsCommonConstValue.SECURITY.KOUKAI)
                && sheet.Cells[rowIdx, colIdx_FILE_FLG].Text.Equals("1"))
            {
                HyperLinkCellType link = new HyperLinkCellType();
                link.BackgroundImage = new FarPoint.Win.Picture(Properties.Resources.preview);
                sheet.Cells[rowIdx, colIdx_Zu].CellType = link;
                // The column is locked in initSpread, so link cells are unlocked one by one so
                // they can be clicked.
                sheet.Cells[rowIdx, colIdx_Zu].Locked = false;
            }
            else
            {
                sheet.Cells[rowIdx, colIdx_Zu].CellType = new GeneralCellType();
                sheet.Cells[rowIdx, colIdx_Zu].Value = string.Empty;
                sheet.Cells[rowIdx, colIdx_Zu].Locked = true;
            }
        }

        /// <summary>
        /// 作業の数量列は、作業内容のある作業か数量の入った作業だけ出す（どの作業にもなければ全部出す）。
        /// </summary>
        private void worksCheckedChange()
        {
            SheetView sheet = Spr_Result.ActiveSheet;
            List<int> used = new List<int>();
            // Work i maps to column colIdx_A - i. A work counts as used if its header text is
            // non-blank or any grid row has a value in its column; the row scan stops at the first
            // value found.
            for (int i = 0; i < workList.Count; i++)
            {
                string work = workList[i];
                int col = colIdx_A - i;
                bool hasText = !string.IsNullOrWhiteSpace(Lay_Work.Controls[CON_CONTROL_LAY_WORK + work].Controls[CON_CONTROL_TEXT_WORK + work].Text);
                bool hasValue = false;
                for (int row = 0; row < sheet.Rows.Count && !hasValue; row++)
                {
                    hasValue = !string.IsNullOrWhiteSpace(sheet.Cells[row, col].Text);
                }
                if (hasText || hasValue) used.Add(col);
            }
            for (int i = 0; i < workList.Count; i++)
            {
                int col = colIdx_A - i;
                // If no work is used, all 26 columns stay visible. For example, text only for A
                // and a quantity only in B shows those two columns and hides the other 24.
                sheet.Columns[col].Visible = used.Count == 0 || used.Contains(col);
            }
        }

        /// <summary>改訂の表を画面に移す（列の定義にない列は捨て、ない列は空）。</summary>
        private void setKaiteiData(DataTable source)
        {
            DataTable dt = emptyTable(kaiteiConfAry);
            // A null source still binds an empty table with every configured column, so the
            // revision grid never ends up without a data source.
            if (source != null)
            {
                foreach (DataRow src in source.Rows)
                {
                    DataRow dr = dt.NewRow();
                    foreach (DataColumn col in source.Columns)
                    {
                        // Server column names must equal the second field of kaiteiConfAry, such
                        // as "RAIREKI"; other columns are dropped.
                        if (dt.Columns.Contains(col.ColumnName))
                        {
                            dr[col.ColumnName] = src[col] == DBNull.Value ? string.Empty : src[col].ToString();
                        }
                    }
                    dt.Rows.Add(dr);
                }
            }
            dt.AcceptChanges();
            Spr_Kaitei.DataSource = dt;
        }

        #endregion

        #region 値の整形

        /// <summary>
        /// 数量の整形：負数「-n」は内数「(n)」、全角の括弧・数字は半角に。
        /// </summary>
        private string editSuryo(string suryo)
        {
            if (string.IsNullOrWhiteSpace(suryo)) return string.Empty;
            // Full-width brackets and minus are made half-width before the leading-minus check, so
            // "－３" is recognised just like "-3".
            string value = suryo.Trim().Replace("（", "(").Replace("）", ")").Replace("－", "-");
            // Each full-width digit is shifted to its ASCII counterpart by character code, for
            // example "１２" becomes "12".
            value = Regex.Replace(value, "[０-９]", m => ((char)(m.Value[0] - '０' + '0')).ToString());
            // Only a leading minus becomes brackets: "-3" gives "(3)", "（５）" gives "(5)", "12"
            // stays "12", and a lone "-" gives "()".
            if (value.StartsWith("-"))
            {
                value = "(" + value.Substring(1) + ")";
            }
            return value;
        }

        /// <summary>
        /// 日付を yyyy/MM/dd に。日付でなければ isErrClear なら空、そうでなければそのまま。
        /// </summary>
        private string reEditDate(string value, bool isErrClear)
        {
            DateTime date;
            // Parses with the current culture, so a year/month/day string with single-digit month
            // and day comes back zero-padded.
            if (DateTime.TryParse(value, out date))
            {
                return date.ToString("yyyy/MM/dd");
            }
            double serial;
            // A number that is not a date text is read as an Excel serial date if it is positive
            // and below the limit in the code; other numbers fall through to the last line.
            if (double.TryParse(value, out serial) && serial > 0 && serial < 2958466)
            {
                // Excel の日付（シリアル値）
                return DateTime.FromOADate(serial).ToString("yyyy/MM/dd");
            }
            // With isErrClear, unparseable text is cleared; otherwise it is returned unchanged.
            return isErrClear ? string.Empty : value;
        }

        /// <summary>改行（CRLF・CR・LF）と全角スペースを replacement に置き換える。</summary>
        private string replaceLineBreak(string text, string replacement)
        {
            if (text == null) return null;
            // CRLF is replaced first so it becomes one replacement, not two: "a\r\nb" with " "
            // gives "a b". Full-width spaces are replaced with the same text.
            return text.Replace("\r\n", replacement).Replace("\r", replacement).Replace("\n", replacement).Replace("\u3000", replacement);
        }

        #endregion

        #region 主ファイル（Excel）

        /// <summary>
        /// シート選択：主ファイルのシートを一覧し、選んだシートを dialogSelectSheets に入れる（取消は null）。
        /// isRegist（チェックイン）では 1 枚以上を選ばせる。
        /// </summary>
        private void openGP0001R_DialogSelectSheet(string filePath, bool isRegist)
        {
            // Cleared first, so Cancel, closing the window or an exception while reading the file
            // all leave it null.
            dialogSelectSheets = null;
            DataTable sheets = new DataTable();
            sheets.Columns.Add(DIALOG_SELECT_PARAMS.SHEET_NAME.ToString());
            sheets.Columns.Add(DIALOG_SELECT_PARAMS.SELECT.ToString(), typeof(bool));
            // The file is opened with ReadWrite sharing, so it can be read while another process
            // has it open. Every sheet starts out checked.
            using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                IWorkbook workbook = WorkbookFactory.Create(stream);
                for (int i = 0; i < workbook.NumberOfSheets; i++)
                {
                    sheets.Rows.Add(workbook.GetSheetName(i), true);
                }
            }

            using (Form dlg = new Form())
            {
                dlg.Text = Path.GetFileName(filePath);
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.ClientSize = new Size(320, 300);
                // CheckOnClick toggles an item with a single click instead of needing a second
                // one.
                CheckedListBox list = new CheckedListBox { Name = "Lst_Sheet", Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (DataRow dr in sheets.Rows)
                {
                    list.Items.Add(dr[DIALOG_SELECT_PARAMS.SHEET_NAME.ToString()].ToString(), (bool)dr[DIALOG_SELECT_PARAMS.SELECT.ToString()]);
                }
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                Button cancel = new Button { Name = "Btn_Cancel", Text = "キャンセル", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Name = "Btn_OK", Text = "OK" };
                ok.Click += (s, ev) =>
                {
                    // At check-in, OK with nothing checked shows E0002 and returns without setting
                    // DialogResult, so the dialog stays open.
                    if (isRegist && list.CheckedItems.Count == 0)
                    {
                        DMSMessageBox.ShowMessage("E0002", DmsLanguage.GetText("シート"));
                        return;
                    }
                    dlg.DialogResult = DialogResult.OK;
                };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                dlg.Controls.Add(list);
                dlg.Controls.Add(buttons);
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                // Any result other than OK, including the window close button, leaves
                // dialogSelectSheets null.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Sheet names are returned in the workbook's order, as listed in the dialog.
                dialogSelectSheets = list.CheckedItems.Cast<object>().Select(o => o.ToString()).ToList();
            }
        }

        /// <summary>
        /// 計画変更番号が最新と違った明細の一覧を見せる。
        /// </summary>
        private void openGP0001R_KaiteiNoChangeList(List<string> changeList)
        {
            using (Form dlg = new Form())
            {
                dlg.Text = DmsLanguage.GetText(LabelId.Import);
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.ClientSize = new Size(480, 300);
                ListBox list = new ListBox { Name = "Lst_KaiteiChange", Dock = DockStyle.Fill };
                // The list shows the lines collected in kaiteiChangeList, one per changed detail
                // row.
                list.Items.AddRange(changeList.Cast<object>().ToArray());
                Button ok = new Button { Name = "Btn_OK", Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                dlg.Controls.Add(list);
                dlg.Controls.Add(ok);
                dlg.AcceptButton = ok;
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// 主ファイルから選んだシートだけを残した写しを作り、PDF にしてそのパスを返す。
        /// 選んだシートがファイルにない・PDF にできないときはメッセージを出して空を返す。
        /// </summary>
        private string editExcel(string filePath, List<string> selectSheets)
        {
            // Each call gets its own temp folder named from a new GUID, so repeated previews do
            // not overwrite each other's files.
            string workDir = Path.Combine(Path.GetTempPath(), "GP0001R_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDir);
            string excelPath = Path.Combine(workDir, Path.GetFileName(filePath));
            string pdfPath = Path.Combine(workDir, Path.GetFileNameWithoutExtension(filePath) + CON_PDF_EXTENTION);

            IWorkbook workbook;
            // The workbook is read into memory and the stream closed before editing, so the
            // original file is never changed; only the copy is written.
            using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                workbook = WorkbookFactory.Create(stream);
            }
            List<string> names = new List<string>();
            for (int i = 0; i < workbook.NumberOfSheets; i++)
            {
                names.Add(workbook.GetSheetName(i));
            }
            // Every requested sheet must exist; missing names are shown together, comma-joined,
            // with ES0074, and no file is written.
            List<string> missing = selectSheets.Where(s => !names.Contains(s)).ToList();
            if (missing.Count > 0)
            {
                DMSMessageBox.ShowMessage("ES0074", string.Join(",", missing));
                return string.Empty;
            }
            // Sheets are removed from the end so the remaining indexes do not shift. With A,B,C
            // keeping B: C is removed at 2, B is kept at 1, and A is removed at 0.
            for (int i = workbook.NumberOfSheets - 1; i >= 0; i--)
            {
                if (!selectSheets.Contains(workbook.GetSheetName(i)))
                {
                    workbook.RemoveSheetAt(i);
                }
            }
            // Sheet 0 is made active and selected, so the saved copy opens on a sheet that still
            // exists after the removals.
            workbook.SetActiveSheet(0);
            workbook.SetSelectedTab(0);
            using (FileStream output = File.Create(excelPath))
            {
                workbook.Write(output, false);
            }

            ExcelToPdf converter = new ExcelToPdf();
            // A failed conversion reports the original file name with ES0074 and returns "", the
            // same result as a missing sheet.
            if (!converter.ConvertPdf(excelPath, pdfPath))
            {
                DMSMessageBox.ShowMessage("ES0074", Path.GetFileName(filePath));
                return string.Empty;
            }
            return pdfPath;
        }

        /// <summary>
        /// PDF のページ数。1 ページもなければメッセージを出す。
        /// </summary>
        private int getNumberOfPdfPages(string pdfPath, string fileName)
        {
            int pages = 0;
            // A missing PDF counts as zero pages; Import mode is enough to read the page count.
            if (File.Exists(pdfPath))
            {
                using (var document = PdfReader.Open(pdfPath, PdfDocumentOpenMode.Import))
                {
                    pages = document.PageCount;
                }
            }
            // Zero pages shows ES0074 with the given name, but the count is still returned, so the
            // caller decides whether to stop.
            if (pages < 1)
            {
                DMSMessageBox.ShowMessage("ES0074", fileName);
            }
            return pages;
        }

        /// <summary>
        /// PDF の投入項目：この図面の主ファイルとして、前回のファイルID を引き継ぐ。
        /// </summary>
        private DmsFileUploadItem CreateDmsFileUploadItem(string filePath)
        {
            DmsFileUploadItem item = new DmsFileUploadItem();
            string fileId = string.Empty;
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.ProcId = ProcDefine.BUZAIZU_SAKUIN_SAKUSEI;
                req.WebAPI = WebAPIDefine.P0060_SELECT;
                req.SetParams(TBW_RECORD.RECORD_ID.ToString(), receiveRecordId);
                req.SetParams(TBW_FILE.DOC_KIND_KBN.ToString(), "2");
                req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "FILEID");
                // The request asks for the existing file ID of document kind "2". On failure, a
                // message or no rows, FILE_ID stays empty.
                if (req.DoPostAsync(true).Result && string.IsNullOrWhiteSpace(req.ResMessageId))
                {
                    DataTable ids = req.DeserializeObject<DataTable>("FileId");
                    if (ids != null && ids.Rows.Count > 0)
                    {
                        fileId = ids.Rows[0][TBW_FILE_WORK.FILE_ID.ToString()].ToString();
                    }
                }
            }
            item.LocalPath = filePath;
            // FileName and FILE_NAME both get the name without extension, while DOC_KIND_KBN gets
            // the extension with its dot, for example ".pdf".
            item.FileName = Path.GetFileNameWithoutExtension(filePath);
            item.FILE_NAME = Path.GetFileNameWithoutExtension(filePath);
            item.RECORD_ID = receiveRecordId;
            item.FILE_ID = fileId;
            item.DOC_KIND_KBN = Path.GetExtension(filePath);
            // The flag marks this upload as the record's main file.
            item.MAIN_FILE_FLG = "1";
            return item;
        }

        #endregion
    }
}
