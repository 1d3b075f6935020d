/*
 * Drives the copy request edit screen. On Load it posts a RECORD search, keeps the returned
 * header, detail list and revision number in fields, fills the product combo and the header boxes,
 * and binds the detail list to the spread. The header and the meisai list are the shared state:
 * the spread edits meisai in place, and bindDetail keeps a blank row at its end for new input. A
 * button click runs output for machine "1" or "2" or runs regist, and the spread is always rebound
 * afterwards. checkInput validates the screen, and getBuhinCheckInfo drops blank rows, asks the
 * server for each drawing number's record and file data, and writes the results and a processing
 * category back into every detail row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Validation;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using Stec.Common.Exception;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 出図依頼登録（旧コピー依頼書）：画面の状態、定数、登録前の明細の整理と入力チェック、部品チェック
    /// </summary>
    public partial class GP0003_CopyRequest
    {
        #region 定数

        /// <summary>PDF ファイルの拡張子</summary>
        private const string EXT_PDF = ".pdf";

        /// <summary>TIFF ファイルの拡張子</summary>
        private const string EXT_TIFF = ".tif";

        /// <summary>
        /// ブレインテックのジョブ（PJSheet）の種類。値はジョブファイル名「依頼番号-値.lst」と出力ファイル名の枝番。
        /// </summary>
        private enum PJSHEET
        {
            /// <summary>全図面</summary>
            ALL = 1,
            /// <summary>原寸（作図サイズ A1～A3）</summary>
            GENSUN = 2,
            /// <summary>指示書</summary>
            SIJI = 3,
            /// <summary>組図</summary>
            KUMIZU = 4,
            /// <summary>部品表</summary>
            BUHYO = 5,
            /// <summary>電気</summary>
            DENKI = 6,
            /// <summary>機械</summary>
            KIKAI = 7
        }

        /// <summary>登録の種類（SaveType）</summary>
        private enum TYPE_SAVE
        {
            /// <summary>新規登録</summary>
            REGIST,
            /// <summary>更新</summary>
            UPDATE
        }

        /// <summary>検索の種類（SearchType）</summary>
        private enum TYPE_SEARCH
        {
            /// <summary>出力先（ブレインテック）情報</summary>
            PRINT,
            /// <summary>コピー依頼の読込（ヘッダー・明細・製品区分）</summary>
            RECORD
        }

        /// <summary>ダウンロードの種類（DownloadType）</summary>
        private enum TYPE_DOWNLOAD
        {
            /// <summary>印刷用のプレビュー PDF</summary>
            PREVIEW,
            /// <summary>出力する図面ファイル</summary>
            OUTPUT
        }

        #endregion

        #region 変数

        /// <summary>コピー依頼のヘッダ</summary>
        private CopyRequestHeaderInfo header = new CopyRequestHeaderInfo();

        /// <summary>コピー依頼の明細（登録の有無で処理区分を制御するため、空でも 1 行持つ）</summary>
        private List<CopyRequestMeisaiInfo> meisai = new List<CopyRequestMeisaiInfo>() { new CopyRequestMeisaiInfo() };

        /// <summary>コピー依頼のレコードID（新規は空）</summary>
        private string _recordId_CopyRequest = string.Empty;

        /// <summary>依頼元の指示書のレコードID</summary>
        private string _recordID_Shijisho = string.Empty;

        /// <summary>依頼元の作業</summary>
        private string _sagyo = string.Empty;

        /// <summary>コピー依頼の改訂番号</summary>
        private string _kaiteiNo = "0";

        /// <summary>変更した部品のグループID一覧</summary>
        private List<string> groupIdList = new List<string>();

        /// <summary>変更した部品の項目ID一覧</summary>
        private List<string> komokuIdList = new List<string>();

        /// <summary>登録したか（呼び出し元の再表示に使う）</summary>
        private bool isUpdated = false;

        /// <summary>図番の図面情報を取る共通処理</summary>
        private readonly CopyRequestCommonFunc fnc = new CopyRequestCommonFunc("K");

        #endregion

        /// <summary>
        /// 画面を開いたコピー依頼のレコードID（開いている画面を探すときに使う）
        /// </summary>
        public string PARAM_ID { get { return this._recordId_CopyRequest; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="recordId">コピー依頼のレコードID（新規は空）</param>
        public GP0003_CopyRequest(string recordId)
        {
            // The designer controls must exist before Spr_Detail's Change handler is attached
            // below.
            InitializeComponent();
            this.GamenId = DmsCommonConstValue.FormId.GP0003_COPYREQUEST_EDIT;
            // A null id becomes empty, and that empty value is what PARAM_ID returns and what
            // onLoad sends as RecordId_CopyRequest for a new request.
            this._recordId_CopyRequest = recordId ?? string.Empty;
            // Data is read when the form loads, not in the constructor, so onLoad can close the
            // form if the read fails.
            this.Load += this.onLoad;
            this.Spr_Detail.Change += this.onDetailChange;
        }

        /// <summary>
        /// 初期表示：コピー依頼（新規は初期値）と製品区分をサーバーから読み、入力欄と明細に出す。読めなければ閉じる。
        /// 要求：PostRecord（PRO0004）SearchType=RECORD、RecordId_CopyRequest。
        /// 応答：CopyRequestHeaderInfo、CopyRequestMeisaiList、ProductKbnList（CD, LIST_VALUE）、KaiteiNo。
        /// </summary>
        private void onLoad(object sender, EventArgs e)
        {
            try
            {
                using (DmsWebRequest webRequest = new DmsWebRequest(this))
                {
                    webRequest.WebAPI = WebAPIDefine.PostRecord;
                    webRequest.ProcName = DmsLanguage.GetText(LabelId.PG0003_COPYREQUEST);
                    webRequest.ProcId = ProcDefine.PRO0004;
                    webRequest.SetParams(CopyRequestCommonFunc.JSON_REQ.SearchType.ToString(), TYPE_SEARCH.RECORD.ToString());
                    webRequest.SetParams(CopyRequestCommonFunc.JSON_REQ.RecordId_CopyRequest.ToString(), this._recordId_CopyRequest);
                    // Result waits synchronously for the post, so the UI thread is blocked until
                    // the server answers. A failed post or any non-blank ResMessageId closes the
                    // form before any field is filled.
                    if (!webRequest.DoPostAsync(true, "").Result || !string.IsNullOrWhiteSpace(webRequest.ResMessageId))
                    {
                        this.Close();
                        return;
                    }
                    // A missing header or detail list falls back to an empty object or list;
                    // initDetail later adds the blank input row to an empty list.
                    this.header = webRequest.DeserializeObject<CopyRequestHeaderInfo>(CopyRequestCommonFunc.JSON_RES.CopyRequestHeaderInfo.ToString()) ?? new CopyRequestHeaderInfo();
                    this.meisai = webRequest.DeserializeObject<List<CopyRequestMeisaiInfo>>(CopyRequestCommonFunc.JSON_REQ.CopyRequestMeisaiList.ToString()) ?? new List<CopyRequestMeisaiInfo>();
                    // A missing revision number falls back to "0", the same as the field's initial
                    // value.
                    this._kaiteiNo = webRequest.DeserializeObject<string>("KaiteiNo") ?? "0";
                    DataTable productKbnList = webRequest.DeserializeObject<DataTable>("ProductKbnList");
                    // The combo is filled only when the table has rows; otherwise it keeps its
                    // previous items, and checkInput rejects an empty selection.
                    if (productKbnList != null && productKbnList.Rows.Count > 0)
                    {
                        this.Cmb_ProductKbn.setDataTable(productKbnList, "LIST_VALUE", "CD");
                        this.Cmb_ProductKbn.SelectedValue = this.header.PRODUCT_KBN_ID ?? string.Empty;
                    }
                }

                this.Txt_Sakuban.Text = this.header.SAKUBAN;
                this.Txt_Tel.Text = this.header.HAIFUSAKI;
                DateTime noki;
                // A stored value in the 14-digit yyyyMMddHHmmss form is shown as yyyy/MM/dd with
                // the time dropped. Anything that does not parse in that exact form, including
                // null or empty, is shown unchanged.
                this.Txt_DeliveryTime.Text = DateTime.TryParseExact(this.header.KIBO_NOKI, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out noki)
                    ? noki.ToString("yyyy/MM/dd") : this.header.KIBO_NOKI;
                // 登録済みの依頼は 作番・配布先・希望納期 を変えない（regist は新規のときだけ写す）
                bool isNew = this.header.IRAI_STATUS == "0";
                // Any status other than "0", including null, locks all three boxes; checkInput
                // uses the same test to decide whether to validate them.
                this.Txt_Sakuban.ReadOnly = !isNew;
                this.Txt_Tel.ReadOnly = !isNew;
                this.Txt_DeliveryTime.ReadOnly = !isNew;

                // The columns are built only after the header is shown, and bindDetail at the end
                // of initDetail puts meisai on the sheet.
                this.initDetail();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 明細スプレッド：図番・作業・変更サイズを入力し、部品チェックの結果（処理区分・帳票種類・ページ数）を表示する。末尾は常に空の 1 行。
        /// </summary>
        private void initDetail()
        {
            FarPoint.Win.Spread.SheetView sheet = this.Spr_Detail.ActiveSheet;
            // Each DataField binds a column to the CopyRequestMeisaiInfo property of the same
            // name, so fields and titles must stay in the same order and length.
            string[] fields = { "ZUBAN", "SAGYO", "PAPER_SIZE", "SHORI_KBN", "DOCUMENT_TYPE", "PAGECOUNT_TOTAL" };
            string[] titles = { DmsLanguage.GetText(LabelId.LBL_ZUBAN), DmsLanguage.GetText(LabelId.LBL_SAGYO), "変更サイズ", "処理区分", "帳票種類", "ページ数" };
            // Setting ColumnCount to six replaces whatever column count the sheet had before.
            sheet.ColumnCount = fields.Length;
            for (int i = 0; i < fields.Length; i++)
            {
                sheet.Columns[i].DataField = fields[i];
                sheet.Columns[i].CellType = new FarPoint.Win.Spread.CellType.TextCellType();
                // Only the first three columns (drawing number, work, changed size) are editable;
                // the last three show results written by getBuhinCheckInfo.
                sheet.Columns[i].Locked = i > 2;
                // The drawing number column is 200 wide and all the others are 100.
                sheet.Columns[i].Width = i == 0 ? 200 : 100;
                sheet.ColumnHeader.Cells[0, i].Text = titles[i];
            }
            this.bindDetail();
        }

        /// <summary>明細を表示し直す（末尾に空行が無ければ足す）</summary>
        private void bindDetail()
        {
            // A row is added only when the list is empty or its last row has a drawing number. For
            // example, [A, B] becomes [A, B, blank], while [A, blank] is left unchanged.
            if (this.meisai.Count == 0 || !string.IsNullOrWhiteSpace(this.meisai[this.meisai.Count - 1].ZUBAN))
            {
                this.meisai.Add(new CopyRequestMeisaiInfo());
            }
            // Clearing the source before assigning it again makes the sheet rebind, even though
            // the same list object is assigned both times.
            this.Spr_Detail.ActiveSheet.DataSource = null;
            this.Spr_Detail.ActiveSheet.DataSource = this.meisai;
        }

        /// <summary>末尾の行に図番を入れたら、次の入力用の空行を足す</summary>
        private void onDetailChange(object sender, FarPoint.Win.Spread.ChangeEventArgs e)
        {
            // Only typing a drawing number into the last row adds a new blank row; edits to
            // earlier rows do nothing here. e.Row is used as an index into meisai, so sheet rows
            // must map one-to-one onto the list.
            if (e.Row == this.meisai.Count - 1 && !string.IsNullOrWhiteSpace(this.meisai[e.Row].ZUBAN))
            {
                this.bindDetail();
            }
        }

        /// <summary>
        /// ボタンクリックイベント
        /// </summary>
        private void onButtonClick(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = string.Empty;
                // The action is chosen by control name; an unknown name does nothing, but the
                // finally block still rebinds the spread.
                switch (((Control)sender).Name)
                {
                    case "Btn_Output1":
                        //ブレインテック出力（1号機）
                        this.output("1");
                        break;
                    case "Btn_Output2":
                        //ブレインテック出力（2号機）
                        this.output("2");
                        break;
                    case "Btn_Regist":
                        //登録
                        this.regist();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user and not rethrown, so the rebind below still
                // runs.
                this.ShowException(ex);
            }
            finally
            {
                // 登録・部品チェックで変わった明細を表示し直す
                if (!this.IsDisposed)
                {
                    // The rebind is skipped once the form is disposed. Otherwise it restores the
                    // trailing blank row that deleteBlankZubanRows removed.
                    this.bindDetail();
                }
            }
        }

        /// <summary>
        /// 図番が空の明細行を削除する
        /// </summary>
        private void deleteBlankZubanRows()
        {
            // This also removes the trailing blank input row, so the caller must add it back,
            // either through bindDetail or as getBuhinCheckInfo does when the list ends up empty.
            this.meisai.RemoveAll(m => string.IsNullOrWhiteSpace(m.ZUBAN));
        }

        /// <summary>
        /// 登録前の入力チェック。不正があれば項目をエラー色にして LogicException。
        /// </summary>
        private void checkInput()
        {
            // Colours from an earlier failed check are cleared first, so only the field that fails
            // this time is marked.
            Validator.ResetErrorColor(this.Txt_Sakuban);
            Validator.ResetErrorColor(this.Txt_Tel);
            Validator.ResetErrorColor(this.Txt_DeliveryTime);
            Validator.ResetErrorColor(this.Cmb_ProductKbn);

            // The list is empty only after deleteBlankZubanRows has removed every row, because
            // bindDetail otherwise keeps at least the blank row.
            if (this.meisai.Count == 0)
            {
                //図番が入力されていない行があります。
                throw new LogicException("ES0007");
            }
            // A null SelectedValue counts as empty through the null-conditional operator.
            if (string.IsNullOrEmpty(this.Cmb_ProductKbn.SelectedValue?.ToString()))
            {
                this.Cmb_ProductKbn.SetErrorColor();
                this.Cmb_ProductKbn.Focus();
                // Each check throws at its first failure, in this order: detail rows, product
                // category, then phone, sakuban and requested delivery date.
                throw new LogicException("E0001", "製品区分");
            }
            // The header boxes are read-only for registered requests, so only a new request's
            // boxes are checked.
            if (this.header.IRAI_STATUS == "0")
            {
                // 新規のときだけ画面の値をヘッダに写す（regist）
                Validator.ValidateLength(DmsLanguage.GetText(LabelId.Lbl_PhoneNum.ToString()), this.Txt_Tel, 80);
                Validator.ValidateLength("作番", this.Txt_Sakuban, 10);
                DateTime kiboNoki;
                // TryParse uses the current culture, so it accepts the yyyy/MM/dd text shown by
                // onLoad and other date forms too. Empty text fails.
                if (!DateTime.TryParse(this.Txt_DeliveryTime.Text, out kiboNoki))
                {
                    this.Txt_DeliveryTime.SetErrorColor();
                    this.Txt_DeliveryTime.Focus();
                    throw new LogicException("E0001", "希望納期");
                }
            }
        }

        /// <summary>
        /// 部品チェック：明細の図番ごとに図面情報（レコード・帳票種類・ページ数・作図サイズ）をサーバーから取り、
        /// 明細に設定して処理区分（出力する／出力しない など）を決める。
        /// </summary>
        /// <param name="isNeedConfirm">true なら実行前に確認する</param>
        /// <returns>図面情報を取れたら true</returns>
        private bool getBuhinCheckInfo(bool isNeedConfirm)
        {
            // Any answer other than Yes returns false before the detail list is touched.
            if (isNeedConfirm)
            {
                if (DMSMessageBox.ShowMessage("Q0002", DmsLanguage.GetText(LabelId.I0445), DmsLanguage.GetText(LabelId.I0704)) != DialogResult.Yes)
                {
                    return false;
                }
            }

            // Blank rows are removed so they are not sent to the server; the trailing input row
            // goes with them.
            this.deleteBlankZubanRows();
            if (this.meisai.Count == 0)
            {
                //図番が入力されていない行があります。
                DMSMessageBox.ShowMessage("ES0007");
                // One blank row is put back so the spread still has an input row, and false is
                // returned.
                this.meisai.Add(new CopyRequestMeisaiInfo());
                return false;
            }

            // 共通処理の明細（新しいコピー依頼書の明細）に 明細番号・レベル・図番・作業 を写して問い合わせる
            List<DrawingManagementParking.Data.CopyRequestMeisaiInfo> target = this.meisai
                .Select(m => new DrawingManagementParking.Data.CopyRequestMeisaiInfo { MEISAI_NO = m.MEISAI_NO, LV = m.LEVEL, ZUBAN = m.ZUBAN, SAGYO = m.SAGYO })
                .ToList();

            DataTable zubanInfo;
            // The query covers the distinct drawing numbers of target. On failure false is
            // returned, and the blank row is not restored here.
            if (!this.fnc.getZubanData(this, this.header, target, this.fnc.getZubanDistinct(target), out zubanInfo))
            {
                return false;
            }
            foreach (DataRow dr in zubanInfo.Rows)
            {
                // File data is fetched only for rows whose DL_FLG is "1"; other rows keep the
                // columns returned by getZubanData.
                if ("1" != dr["DL_FLG"].ToString())
                {
                    continue;
                }
                // The record key, version and document type identify the file. A null result
                // aborts the whole check with false.
                Dictionary<string, object> fileInfo = this.fnc.checkFileData(this, this.header, target,
                    dr[TBW_RECORD.ITKEY.ToString()].ToString(), dr[TBW_RECORD.VERSION.ToString()].ToString(),
                    dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.DOCUMENT_TYPE.ToString()].ToString());
                if (fileInfo == null)
                {
                    return false;
                }
                // Each returned key overwrites the row's column of the same name, so every key
                // must already be a column of zubanInfo, or the DataRow indexer throws.
                foreach (string key in fileInfo.Keys)
                {
                    dr[key] = fileInfo[key];
                }
            }

            // 明細に図面情報を設定し、処理区分を決める（同じ図面の 2 行目以降は出力しない）
            HashSet<string> outputRecords = new HashSet<string>();
            // outputRecords collects record ids that have already been given a category, so only
            // the first row for each drawing can be output.
            foreach (CopyRequestMeisaiInfo item in this.meisai)
            {
                // The first row wins when its ZUBAN equals the trimmed drawing number and its
                // SAGYO_TO is "ALL" or equals the row's work. For example, " X1 " with work "B"
                // matches ZUBAN "X1" with SAGYO_TO "ALL" or "B". The work value is not trimmed.
                DataRow dr = zubanInfo.Rows.Cast<DataRow>().FirstOrDefault(r =>
                    r["ZUBAN"].ToString() == item.ZUBAN.Trim()
                    && ("ALL" == r["SAGYO_TO"].ToString() || r["SAGYO_TO"].ToString() == item.SAGYO));
                if (dr == null)
                {
                    // An unmatched row is marked as an error and keeps its earlier record fields.
                    item.SHORI_KBN = "エラー";
                    continue;
                }
                item.RECORD_ID = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.RECORD_ID.ToString()].ToString();
                item.KAITEI_NO = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.KAITEI_NO.ToString()].ToString();
                item.DOCUMENT_TYPE = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.DOCUMENT_TYPE.ToString()].ToString();
                item.DOCUMENT_KBN = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.DOCUMENT_KBN.ToString()].ToString();
                item.TECH_KBN = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.TECH_KBN.ToString()].ToString();
                // int.Parse throws FormatException when the page count is not an integer, and that
                // ends the whole check.
                item.PAGECOUNT_TOTAL = int.Parse(dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.PAGECOUNT_TOTAL.ToString()].ToString());
                item.PAPER_SIZE_DEF = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.PAPER_SIZE_DEF.ToString()].ToString();
                // 変更サイズ：A1～A4 以外と、ページごとにサイズが混在する図面は 原寸
                bool isSizeA = item.PAPER_SIZE == "A1" || item.PAPER_SIZE == "A2" || item.PAPER_SIZE == "A3" || item.PAPER_SIZE == "A4";
                // The size comparison is case-sensitive. For example, "A0", "a3" or an empty value
                // becomes SIZE_GENSUN, while "A3" is kept unless the drawing's pages mix sizes.
                if (!isSizeA || CopyRequestCommonFunc.SIZE_MIXED == item.PAPER_SIZE_DEF)
                {
                    item.PAPER_SIZE = CopyRequestCommonFunc.SIZE_GENSUN;
                }

                string status = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.STATUS.ToString()].ToString();
                // An unregistered file gets a registration request and its record id is not added
                // to the set, so a later row for the same record can still be output.
                if ("ファイル未登録" == status)
                {
                    item.SHORI_KBN = "登録依頼する";
                }
                else if (!outputRecords.Add(item.RECORD_ID))
                {
                    // Add returns false when an earlier row has the same record id. For example,
                    // if rows 1 and 3 share a record, row 3 gets this category. The duplicate test
                    // runs before the approval test, so a repeated unapproved record is marked
                    // here, not as an error.
                    item.SHORI_KBN = "同一図面未出力";
                }
                else
                {
                    // Only an approved status is output; any other status is marked as an error,
                    // and its id still counts as seen.
                    item.SHORI_KBN = "承認済み" == status ? "出力する" : "エラー";
                }
            }
            // True is returned even when some rows are marked as errors, so the caller must read
            // SHORI_KBN.
            return true;
        }
    }
}
