/*
 * Shared helpers for the two copy-request screens. Row checks on the detail sheet mark the first
 * bad cell and throw LogicException, using each row's index in the meisai list as its sheet row.
 * Drawing numbers carry level indents only for display: callers strip them before checking or
 * sending and add them back afterwards. The business-rule check is a server call per
 * drawing-number list, optionally followed by per-file calls. Its results are cleared with
 * resetBuhinCheckInfo and the copy counts are rebuilt with setBusuCopyCount. The only instance
 * state is DataKbn, sent with every request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

using FarPoint.Win.Spread;

using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Data;
using Stec.Common.Exception;

namespace DrawingManagementParking.Common
{
    /// <summary>
    /// コピー依頼書（計画 G8002PA / 立駐 G8002PR）で共通の処理：
    /// 明細の図番・作業のチェック、図番インデント、ビジネスルールチェック（図面情報の取得）、
    /// 処理区分・部数の計算に使う値の整理、帳票種類によるソートキー。
    /// </summary>
    public partial class CopyRequestCommonFunc
    {
        #region 定数

        /// <summary>画面モード</summary>
        public enum MODE
        {
            /// <summary>新規登録（コピー元あり）</summary>
            NEW_REGIST,
            /// <summary>更新</summary>
            UPDATE,
            /// <summary>入庫登録</summary>
            NYUKO_REGIST,
            /// <summary>出力登録</summary>
            OUTPUT_REGIST,
            /// <summary>完了</summary>
            COMPLETED,
            /// <summary>未設定</summary>
            NONE,
            /// <summary>参照のみ</summary>
            READ_ONLY,
            /// <summary>新規（新規登録と同じモード：画面は両方の名前で読み書きする）</summary>
            NEW = NEW_REGIST
        }

        /// <summary>展開の種類</summary>
        public enum TENKAI
        {
            /// <summary>指示書展開</summary>
            SHIJI,
            /// <summary>部品展開</summary>
            BUHIN,
            /// <summary>部品全展開（省略展開対象も展開する）</summary>
            BUHIN_ALL
        }

        /// <summary>サーバーに送る処理区分（ProcType）</summary>
        public enum REQUEST_PROC_TYPE
        {
            /// <summary>登録</summary>
            REGIST,
            /// <summary>更新</summary>
            UPDATE,
            /// <summary>雛形登録・呼出</summary>
            TEMPLATE,
            /// <summary>雛形削除</summary>
            TEMPLATE_DEL,
            /// <summary>展開</summary>
            TENKAI,
            /// <summary>ビジネスルールチェック：図番ごとの図面情報取得</summary>
            ZUBAN_CHECK,
            /// <summary>ビジネスルールチェック：図面ファイルのページ数・サイズ取得</summary>
            FILE_CHECK
        }

        /// <summary>要求パラメータのキー</summary>
        public enum JSON_REQ
        {
            /// <summary>
            /// Of these keys, the methods here send only ProcType, ZubanList,
            /// CopyRequestHeaderInfo, CopyRequestMeisaiList, DataKbn, RecordId, Version and
            /// DocumentType.
            /// </summary>
            BrainTechOutputTo,
            CopyRequestHeaderInfo,
            CopyRequestMeisaiList,
            DataKbn,
            DownloadType,
            GroupIdList,
            Id,
            KomokuIdList,
            Level,
            MainFlg,
            Name,
            ProcType,
            RecordId,
            RecordId_CopyRequest,
            Sagyo,
            SaveType,
            SearchType,
            SortKey,
            TableFlg,
            ZentenkaiFlg,
            Zuban,
            /// <summary>ビジネスルールチェック対象の図番一覧</summary>
            ZubanList,
            /// <summary>版（バージョン）</summary>
            Version,
            /// <summary>帳票種類</summary>
            DocumentType
        }

        /// <summary>応答のキー</summary>
        public enum JSON_RES
        {
            /// <summary>
            /// Of the response keys, this class reads only ZubanInfo and FileInfo.
            /// </summary>
            BrainTechInfo,
            CopyRequestHeaderInfo,
            DocumentInfo,
            MainId,
            SetId,
            SettingList,
            /// <summary>図番ごとの図面情報（DataTable）</summary>
            ZubanInfo,
            /// <summary>図面ファイルの情報（列名と値）</summary>
            FileInfo
        }

        /// <summary>
        /// 明細スプレッドの列（colIdxList のキー）と、ビジネスルールチェック結果の列名
        /// </summary>
        public enum COLUMNS_MEISAI_INFO
        {
            /// <summary>
            /// Member names are used through ToString() as keys into colIdxList. A caller's
            /// dictionary built with other names makes the indexer throw KeyNotFoundException.
            /// </summary>
            TARGET,
            PRINT,
            CHANGESORTUP,
            CHANGESORTDOWN,
            ZUBAN,
            SAGYO,
            RECORD_ID,
            KAITEI_NO,
            STATUS,
            HINMEI,
            DOCUMENT_TYPE,
            DOCUMENT_KBN,
            TECH_KBN,
            SONAE,
            PAGECOUNT_A1,
            PAGECOUNT_A2,
            PAGECOUNT_A3,
            PAGECOUNT_A4,
            PAGECOUNT_TOTAL,
            PAPER_SIZE_DEF
        }

        /// <summary>図番のインデント（レベル 2 以降、1 レベルにつき）</summary>
        public const string INDENT = "  ";

        /// <summary>原寸（変更サイズ）</summary>
        public const string SIZE_GENSUN = "原寸";

        /// <summary>作図サイズ：ページごとにサイズが混在</summary>
        public const string SIZE_MIXED = "M";

        /// <summary>図番に使える文字（半角の英数字・記号）</summary>
        private static readonly Regex ZubanPattern = new Regex(@"^[\x21-\x7E]+$");

        #endregion

        /// <summary>
        /// データ区分（K:計画、R:立駐）。サーバーへの要求に付ける。
        /// </summary>
        public string DataKbn { get; }

        /// <summary>
        /// The value is stored unchecked and sent as DataKbn by both getZubanData and
        /// checkFileData.
        /// </summary>
        public CopyRequestCommonFunc(string dataKbn)
        {
            this.DataKbn = dataKbn;
        }

        #region 作業・図番のチェック

        /// <summary>
        /// 指定行の作業が入力されているかを確認する（展開の前提）。未入力ならセルをエラー色にして LogicException。
        /// </summary>
        public static void checkSagyo(SheetView sheet, Dictionary<string, int> colIdxList, int row)
        {
            int col = colIdxList[COLUMNS_MEISAI_INFO.SAGYO.ToString()];
            // Reads the sheet's displayed text, so a cell holding only spaces counts as empty.
            if (string.IsNullOrWhiteSpace(sheet.Cells[row, col].Text))
            {
                // Unlike markError, there is no bound check here, so row must lie within the
                // sheet.
                sheet.Cells[row, col].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                sheet.SetActiveCell(row, col);
                // E0001 receives the label text for 作業 as its argument.
                throw new LogicException("E0001", DmsLanguage.GetText(LabelId.LBL_SAGYO));
            }
        }

        /// <summary>
        /// 図番方式前提チェック：図番（インデントを除く）が半角の英数字・記号だけか。
        /// 誤りのある最初の行をエラー色にして LogicException。
        /// </summary>
        public void checkZubanAllRows(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai)
        {
            int col = colIdxList[COLUMNS_MEISAI_INFO.ZUBAN.ToString()];
            for (int i = 0; i < meisai.Count; i++)
            {
                // Trimming happens before the pattern test, so "  AB-12" is checked as "AB-12". An
                // inner space still fails, because the pattern range starts at 0x21. Full-width
                // characters also fail.
                string zuban = delIndent(meisai[i].ZUBAN);
                // Rows without a drawing number are not checked.
                if (zuban.Length == 0) continue;
                if (!ZubanPattern.IsMatch(zuban))
                {
                    // Only the first failing row is marked, since the throw ends the loop.
                    markError(sheet, i, col);
                    throw new LogicException("E0065", DmsLanguage.GetText(LabelId.LBL_ZUBAN));
                }
            }
        }

        /// <summary>
        /// 作業欄未入力チェック：図番のある行は作業が必須。未入力の最初の行をエラー色にして LogicException。
        /// </summary>
        public void checkSagyoAllRows(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai)
        {
            int col = colIdxList[COLUMNS_MEISAI_INFO.SAGYO.ToString()];
            for (int i = 0; i < meisai.Count; i++)
            {
                // Rows whose drawing number is blank after trimming are exempt.
                if (delIndent(meisai[i].ZUBAN).Length == 0) continue;
                // The work value comes from the meisai list, not from the sheet text as in
                // checkSagyo.
                if (string.IsNullOrWhiteSpace(meisai[i].SAGYO))
                {
                    // 作業が選択されていない行があります。
                    markError(sheet, i, col);
                    throw new LogicException("E0093");
                }
            }
        }

        /// <summary>
        /// When the row lies past the sheet's RowCount, the cell is left unmarked. The caller still
        /// throws.
        /// </summary>
        private static void markError(SheetView sheet, int row, int col)
        {
            if (row < sheet.RowCount)
            {
                sheet.Cells[row, col].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                sheet.SetActiveCell(row, col);
            }
        }

        #endregion

        #region 明細の整理

        /// <summary>
        /// 図番が空白の行を明細から除く
        /// </summary>
        public void deleteBlankZubanRows(IList<CopyRequestMeisaiInfo> meisai)
        {
            // Walking backwards keeps unvisited indexes stable after RemoveAt; a forward loop
            // would skip the row following each removal.
            for (int i = meisai.Count - 1; i >= 0; i--)
            {
                // Tests the raw value, so a number made only of indent spaces is removed too.
                if (string.IsNullOrWhiteSpace(meisai[i].ZUBAN))
                {
                    meisai.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 図番にレベルに応じたインデントを付ける（レベル 1 は付けない）
        /// </summary>
        public string addIndent(string zuban, int level)
        {
            // Removing any existing indent first keeps repeated calls from stacking. For example,
            // " X" at level 3 becomes "X", then two INDENTs give "    X".
            string value = delIndent(zuban);
            // Levels 1, 0 and negatives get no indent. An empty number stays empty.
            if (value.Length == 0 || level <= 1) return value;
            return string.Concat(Enumerable.Repeat(INDENT, level - 1)) + value;
        }

        /// <summary>
        /// 全行の図番にレベルに応じたインデントを付ける
        /// </summary>
        public void addIndentZubanAllRow(IList<CopyRequestMeisaiInfo> meisai)
        {
            foreach (CopyRequestMeisaiInfo item in meisai)
            {
                // The indent depth comes from each row's LV.
                item.ZUBAN = addIndent(item.ZUBAN, item.LV);
            }
        }

        /// <summary>
        /// 全行の図番からインデントを除く（チェック・登録の前に行う）
        /// </summary>
        public void delIndentZubanAllRow(IList<CopyRequestMeisaiInfo> meisai)
        {
            foreach (CopyRequestMeisaiInfo item in meisai)
            {
                item.ZUBAN = delIndent(item.ZUBAN);
            }
        }

        private static string delIndent(string zuban)
        {
            // Null becomes empty. Trim drops all leading and trailing white space, not just
            // INDENT, so spaces the user typed are lost as well.
            return (zuban ?? string.Empty).Trim();
        }

        /// <summary>
        /// 明細の図番（インデント除く）を重複なく、出現順に返す
        /// </summary>
        public List<string> getZubanDistinct(IList<CopyRequestMeisaiInfo> meisai)
        {
            // Blank numbers are dropped. Duplicates are found with the default case-sensitive
            // string equality, so "ab" and "AB" both remain.
            return meisai.Select(m => delIndent(m.ZUBAN))
                         .Where(z => z.Length > 0)
                         .Distinct()
                         .ToList();
        }

        /// <summary>
        /// 帳票種類からソートキーを決める：指示書、部品表、購入仕様書、その他の図面、帳票種類なし の順。
        /// </summary>
        public static void setSortKeyDoctype(CopyRequestMeisaiInfo item)
        {
            // A null type is treated the same as an empty one.
            string docType = item.DOCUMENT_TYPE ?? string.Empty;
            if (docType.Length == 0)
            {
                // The keys are two-digit strings, so ordinal sorting matches the intended order:
                // "01" < "02" < "03" < "10" < "99".
                item.SORT_KEY_DOCTYPE = "99";
            }
            else if (docType.Contains("指示書"))
            {
                // The tests run in this order, so a type containing both 指示書 and 部品表 gets "01".
                item.SORT_KEY_DOCTYPE = "01";
            }
            else if (docType.Contains("部品表"))
            {
                item.SORT_KEY_DOCTYPE = "02";
            }
            else if (docType.Contains("購入仕様書"))
            {
                item.SORT_KEY_DOCTYPE = "03";
            }
            else
            {
                item.SORT_KEY_DOCTYPE = "10";
            }
        }

        /// <summary>
        /// 全行の帳票種類ソートキーを設定する
        /// </summary>
        public void setSortKeyDoctypeAllRows(IList<CopyRequestMeisaiInfo> meisai)
        {
            foreach (CopyRequestMeisaiInfo item in meisai)
            {
                setSortKeyDoctype(item);
            }
        }

        #endregion

        #region ビジネスルールチェック

        /// <summary>
        /// ビジネスルールチェックの結果（処理区分、図面情報、部数）を消す。
        /// isClearDocInfo が false のときは、図面から取った情報（レコードID・版・状態・品名・帳票種類・ページ数）を残す。
        /// </summary>
        public void resetBuhinCheckInfo(CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai, bool isClearDocInfo)
        {
            foreach (CopyRequestMeisaiInfo item in meisai)
            {
                // The process division is cleared whatever isClearDocInfo says.
                item.SHORI_KBN = string.Empty;
                if (isClearDocInfo)
                {
                    item.RECORD_ID = string.Empty;
                    item.KAITEI_NO = string.Empty;
                    item.STATUS = string.Empty;
                    item.HINMEI = string.Empty;
                    item.DOCUMENT_TYPE = string.Empty;
                    item.DOCUMENT_KBN = string.Empty;
                    item.TECH_KBN = string.Empty;
                    item.SONAE = string.Empty;
                    item.PAGECOUNT_A1 = 0;
                    item.PAGECOUNT_A2 = 0;
                    item.PAGECOUNT_A3 = 0;
                    item.PAGECOUNT_A4 = 0;
                    item.PAGECOUNT_TOTAL = 0;
                    item.PAPER_SIZE_DEF = string.Empty;
                    item.SIZE_PER_PAGE = string.Empty;
                    // "99" matches what setSortKeyDoctype gives the now-empty document type.
                    item.SORT_KEY_DOCTYPE = "99";
                }
            }

            // The per-size counts are always zeroed, but BUSU_ALL itself is left as it was.
            header.BUSU_ALL_A1 = 0;
            header.BUSU_ALL_A2 = 0;
            header.BUSU_ALL_A3 = 0;
            header.BUSU_ALL_A4 = 0;
            header.BUSU_SHIJISHO_A1 = 0;
            header.BUSU_SHIJISHO_A2 = 0;
            header.BUSU_SHIJISHO_A3 = 0;
            header.BUSU_SHIJISHO_A4 = 0;
            header.BUSU_BUHINHYO_SHIJISHO_A1 = 0;
            header.BUSU_BUHINHYO_SHIJISHO_A2 = 0;
            header.BUSU_BUHINHYO_SHIJISHO_A3 = 0;
            header.BUSU_BUHINHYO_SHIJISHO_A4 = 0;
            header.COPY_NUM_A1 = 0;
            header.COPY_NUM_A2 = 0;
            header.COPY_NUM_A3 = 0;
            header.COPY_NUM_A4 = 0;
            header.SUETSUKE_REMAIND_PAGE = 0;
        }

        /// <summary>
        /// 図番ごとの図面情報をサーバーから取る（ビジネスルールチェック）。
        /// 結果の表は 1 行が 図番×作業（SAGYO_TO、"ALL" は全作業）で、COLUMNS_MEISAI_INFO の列、ITKEY・VERSION、
        /// DL_FLG（"1" なら図面ファイルの情報を checkFileData で取り直す）、OLD_DATA_FLG、SIZE_PER_PAGE を持つ。
        /// </summary>
        public bool getZubanData(DmsBaseForm form, CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai, List<string> zubanList, out DataTable result)
        {
            // result stays null on every failure path.
            result = null;
            // The using block disposes the request after the call, whichever way it ends.
            using (DmsWebRequest request = new DmsWebRequest(form))
            {
                request.WebAPI = WebAPIDefine.PARKING_COPYREQUEST;
                request.ProcId = ProcDefine.PG_EIHAN;
                request.ProcName = DmsLanguage.GetText(LabelId.I0704);

                // ProcType is sent as the enum member name, here "ZUBAN_CHECK".
                request.SetParams(JSON_REQ.ProcType, REQUEST_PROC_TYPE.ZUBAN_CHECK.ToString());
                request.SetParams(JSON_REQ.ZubanList, zubanList);
                request.SetParams(JSON_REQ.CopyRequestHeaderInfo, header);
                request.SetParams(JSON_REQ.CopyRequestMeisaiList, meisai);
                request.SetParams(JSON_REQ.DataKbn, this.DataKbn);

                // The call waits synchronously on the post. Any non-blank ResMessageId counts as
                // failure here, including I, Q or W messages that DmsMessage.IsCanContinu would
                // accept.
                if (!request.DoPostAsync(true, "").Result || !string.IsNullOrWhiteSpace(request.ResMessageId)) return false;

                // A missing ZubanInfo becomes an empty table, so a true return always comes with a
                // non-null result.
                result = request.DeserializeObject<DataTable>(JSON_RES.ZubanInfo) ?? new DataTable();
                return true;
            }
        }

        /// <summary>
        /// 図面ファイルのページ数・サイズをサーバーから取る。返す辞書は 列名→値（getZubanData の結果行に上書きする）。
        /// 取れなかったときは null。
        /// </summary>
        public Dictionary<string, object> checkFileData(DmsBaseForm form, CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai, string recordId, string version, string documentType)
        {
            using (DmsWebRequest request = new DmsWebRequest(form))
            {
                request.WebAPI = WebAPIDefine.PARKING_COPYREQUEST;
                request.ProcId = ProcDefine.PG_EIHAN;
                request.ProcName = DmsLanguage.GetText(LabelId.I0704);

                // Unlike getZubanData, this request carries one record, version and document type.
                request.SetParams(JSON_REQ.ProcType, REQUEST_PROC_TYPE.FILE_CHECK.ToString());
                request.SetParams(JSON_REQ.RecordId, recordId);
                request.SetParams(JSON_REQ.Version, version);
                request.SetParams(JSON_REQ.DocumentType, documentType);
                request.SetParams(JSON_REQ.DataKbn, this.DataKbn);

                // Same failure rule as getZubanData, but signalled by a null return.
                if (!request.DoPostAsync(true, "").Result || !string.IsNullOrWhiteSpace(request.ResMessageId)) return null;

                return request.DeserializeObject<Dictionary<string, object>>(JSON_RES.FileInfo);
            }
        }

        /// <summary>
        /// 二重払い出し確認：同じ図面（レコードID、無ければ図番）がすでに出てきていれば true。
        /// 初めての図面は checker に登録して false。
        /// </summary>
        public bool checkDuplication(Dictionary<string, object> checker, CopyRequestMeisaiInfo item)
        {
            // Uses RECORD_ID when it is non-blank, otherwise the trimmed drawing number. Both
            // kinds share one key space. RECORD_ID is not trimmed. For example, two rows with
            // RECORD_ID "R1" at different levels make the second call return true.
            string key = string.IsNullOrWhiteSpace(item.RECORD_ID) ? delIndent(item.ZUBAN) : item.RECORD_ID;
            // A row with neither value is never a duplicate and is not registered.
            if (key.Length == 0) return false;
            if (checker.ContainsKey(key)) return true;
            checker.Add(key, item);
            return false;
        }

        /// <summary>
        /// 変更サイズを整える：ページごとにサイズが混在する図面と、未指定・不明の値は 原寸。A1～A4 と 原寸 はそのまま。
        /// </summary>
        public void setModifySize(CopyRequestMeisaiInfo item)
        {
            // The match is exact and case-sensitive, so "a3" or null falls to the default and
            // becomes 原寸. 原寸 itself also takes the default and is set to the same value.
            switch (item.PAPER_SIZE)
            {
                case "A1":
                case "A2":
                case "A3":
                case "A4":
                    // For example, PAPER_SIZE "A3" with PAPER_SIZE_DEF "M" becomes 原寸, while "A3"
                    // with "A3" is kept.
                    if (SIZE_MIXED.Equals(item.PAPER_SIZE_DEF))
                    {
                        item.PAPER_SIZE = SIZE_GENSUN;
                    }
                    break;
                default:
                    item.PAPER_SIZE = SIZE_GENSUN;
                    break;
            }
        }

        /// <summary>
        /// 部数を 1 部から設定し、サイズごとのコピー枚数（全般＋指示書＋仕様・B参照）を計算し直す。
        /// </summary>
        public void setBusuCopyCount(CopyRequestHeaderInfo header)
        {
            // Zero or negative totals are raised to 1. BUSU_ALL does not feed the sums below.
            if (header.BUSU_ALL < 1)
            {
                header.BUSU_ALL = 1;
            }
            // For example, A1 counts of 2, 1 and 0 give COPY_NUM_A1 = 3.
            header.COPY_NUM_A1 = header.BUSU_ALL_A1 + header.BUSU_SHIJISHO_A1 + header.BUSU_BUHINHYO_SHIJISHO_A1;
            header.COPY_NUM_A2 = header.BUSU_ALL_A2 + header.BUSU_SHIJISHO_A2 + header.BUSU_BUHINHYO_SHIJISHO_A2;
            header.COPY_NUM_A3 = header.BUSU_ALL_A3 + header.BUSU_SHIJISHO_A3 + header.BUSU_BUHINHYO_SHIJISHO_A3;
            header.COPY_NUM_A4 = header.BUSU_ALL_A4 + header.BUSU_SHIJISHO_A4 + header.BUSU_BUHINHYO_SHIJISHO_A4;
        }

        #endregion
    }
}
