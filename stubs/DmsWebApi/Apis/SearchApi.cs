// 図面管理サーバー（WebAPI）の代替: the search-only screen G8005P_SearchOnly — the search itself and its record actions:
// DMS_LIST_DIRECTORY_SEARCHFILE (search by the saved conditions), G8005P (save the conditions, refresh), Search (the choices of
// an attribute), GET_FILEID, RecordDel, API_CUSTOM_07 (CsvOutput: the result list as CSV).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// 検索専用画面の検索。条件は SAVE_JOKEN（G8005_SEARCH_ONLY / G8005P）がフォルダ（= ユーザー）ごとに TBW_SEARCH_JOKEN
  /// （FOLDER_ID, SORT_KEY, ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID, OPERATION, SEARCH_VALUE, SEARCH_OPE_KBN, SHEET_NUMBER）に保存し、
  /// 検索はその条件で TBW_RECORD（レコード）を絞る:
  /// SEARCH_OPE_KBN "1" = 検索範囲（SEARCH_VALUE = データ区分のカンマ区切り）、"2" = 項目の条件。
  /// 項目は属性（TBW_ZOKUSEI の値）か、ZOKUSEI_GROUP_ID = TBM_SEARCH_COLUMN ならレコードの列（TBM_SEARCH_COLUMN の項目）。
  /// 同じ項目の値の「;」区切りは OR、項目どうしは AND。条件（OPERATION）は TBM_KUBUN SEARCH_JOKEN のコード。
  /// 結果の列は BaseInfo の ColumnList（属性グループ_属性項目）と RECORD_ID ほかの隠し列。
  /// </summary>
  public sealed class SearchApi : IApiFamily {
    public const string JokenTable = "TBW_SEARCH_JOKEN";
    public const string SearchColumnTable = "TBM_SEARCH_COLUMN";
    public const string SearchColumnGroup = "TBM_SEARCH_COLUMN";
    public const string OldLinkTable = "TBW_LINK";

    /// <summary>{0}{1}が存在しません。</summary>
    public const string NotExists = "E0112";
    /// <summary>{0}は他のユーザーがチェックアウト中のため削除できません。</summary>
    public const string CheckedOutCannotDelete = "E0151";
    /// <summary>{0}は他のユーザーが更新中のため削除できません。</summary>
    public const string LockedCannotDelete = "E0152";
    /// <summary>関連するリンクがあります。リンクも削除しますか？</summary>
    public const string AskDeleteLinks = "Q0012";

    private readonly DataStore store;

    public SearchApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("DMS_LIST_DIRECTORY_SEARCHFILE", SearchFile);
      router.Add("G8005P", req => req.Param("ProcType") == "SAVE_JOKEN" ? SaveJoken(store, req)
        : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType")));
      router.Add("Search", SelectList);
      router.Add("GET_FILEID", GetFileId);
      router.Add("RecordDel", RecordDel);
      router.Add("API_CUSTOM_07", CsvOutput);
    }

    private static int Int(string s) => int.TryParse(s, out int n) ? n : 0;

    // ---------- 条件 ----------

    /// <summary>
    /// SAVE_JOKEN: FolderId の条件を SearchItemList（ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID, OPERATION, SEARCH_VALUE, SORT_KEY,
    /// SEARCH_OPE_KBN, SHEET_NUMBER）で置き換える。フォルダはログインユーザーのもの（BaseInfo の FolderId）。
    /// </summary>
    public static ApiResponse SaveJoken(DataStore store, ApiRequest req) {
      string folderId = req.Param("FolderId");
      if (folderId == "") return ApiResponse.Message(SearchItemApi.NoData);
      store.RemoveRows(JokenTable, r => DataStore.Get(r, "FOLDER_ID") == folderId);
      foreach (var item in (req.Params["SearchItemList"] as JArray ?? new JArray()).OfType<JObject>()) {
        var row = new JObject { ["FOLDER_ID"] = folderId, ["USER_ID"] = req.Session.UserId };
        foreach (var c in new[] { "SORT_KEY", "ZOKUSEI_GROUP_ID", "ZOKUSEI_KOMOKU_ID", "OPERATION", "SEARCH_VALUE", "SEARCH_OPE_KBN", "SHEET_NUMBER" }) {
          row[c] = DataStore.Get(item, c);
        }
        store.AddRow(JokenTable, row);
      }
      store.Save();
      return new ApiResponse();
    }

    /// <summary>
    /// GET_SEARCH_RANGE: 画面は空港を選ぶと Datakbn "K"、立駐で "R" を送る。
    /// 検索範囲（SearchRange）は、パーキングのデータ区分（K / R）のうち Datakbn のもの。
    /// </summary>
    public static string SearchRange(string kbn) =>
      string.Join(",", new[] { "K", "R" }.Where(k => k == kbn));

    // ---------- 検索 ----------

    /// <summary>検索結果の列（BaseInfo の ColumnList と同じ並び）</summary>
    private List<JObject> Columns() => BaseInfoApi.ColumnRows(store);

    /// <summary>レコード（RECORD_ID ごとに最新の改訂の行）</summary>
    private List<JObject> Records() =>
      store.Rows(FilesApi.RecordTable).Where(r => DataStore.Get(r, "DEL_FLG") != "1")
        .GroupBy(r => DataStore.Get(r, "RECORD_ID"))
        .Select(g => g.OrderByDescending(r => Int(DataStore.Get(r, "KAITEI_NO"))).First())
        .ToList();

    /// <summary>レコードの属性の値（group が空ならどのグループでも）。最新の改訂の値、無ければ改訂の無い値。レコードの（か共通の）グループの図番の項目は、空ならレコード名。</summary>
    private string AttributeValue(JObject rec, string groupId, string komokuId) {
      string id = DataStore.Get(rec, "RECORD_ID"), kaitei = DataStore.Get(rec, "KAITEI_NO");
      var values = store.FindRows(SaibanApi.ZokuseiTable, "RECORD_ID", id)
        .Where(z => DataStore.Get(z, "ZOKUSEI_KOMOKU_ID") == komokuId && (groupId == "" || DataStore.Get(z, "ZOKUSEI_GROUP_ID") == groupId))
        .ToList();
      var v = values.FirstOrDefault(z => DataStore.Get(z, "KAITEI_NO") == kaitei) ?? values.FirstOrDefault(z => DataStore.Get(z, "KAITEI_NO") == "");
      string value = DataStore.Get(v, "ZOKUSEI_VALUE");
      bool ownGroup = groupId == "" || groupId == PropertyApi.CommonGroupId || groupId == DataStore.Get(rec, "ZOKUSEI_GROUP_ID");
      if (value == "" && ownGroup && IsRecordNoKomoku(komokuId)) value = DataStore.Get(rec, "RECORD_NAME");
      return value;
    }

    /// <summary>図番の属性項目か（共通グループの図番、入力タイプ 7 の項目）</summary>
    private bool IsRecordNoKomoku(string komokuId) =>
      komokuId == "ZK0000000001" || store.FindRows(SearchItemApi.KomokuTable, "ZOKUSEI_KOMOKU_ID", komokuId).Any(k => DataStore.Get(k, "INPUT_TYPE") == "7");

    /// <summary>条件の項目の値（レコードの列か属性）</summary>
    private string ItemValue(JObject rec, JObject joken) {
      string komokuId = DataStore.Get(joken, "ZOKUSEI_KOMOKU_ID");
      if (DataStore.Get(joken, "ZOKUSEI_GROUP_ID") == SearchColumnGroup) {
        return komokuId == "KAITEI_NO" ? Int(DataStore.Get(rec, "KAITEI_NO")).ToString() : DataStore.Get(rec, komokuId);
      }
      return AttributeValue(rec, "", komokuId);
    }

    /// <summary>項目の入力タイプ（2 日付 / 3 数値 / 4 フラグ、その他は文字）</summary>
    private string InputType(JObject joken) {
      string komokuId = DataStore.Get(joken, "ZOKUSEI_KOMOKU_ID");
      var row = DataStore.Get(joken, "ZOKUSEI_GROUP_ID") == SearchColumnGroup
        ? store.FindRow(SearchColumnTable, "ZOKUSEI_KOMOKU_ID", komokuId)
        : store.FindRow(SearchItemApi.KomokuTable, "ZOKUSEI_KOMOKU_ID", komokuId);
      return DataStore.Get(row, "INPUT_TYPE");
    }

    /// <summary>値どうしの比較（数値・日付は値として、文字は順序で）</summary>
    private static int Compare(string a, string b, string inputType) {
      if (inputType == "3" && decimal.TryParse(a, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal x)
          && decimal.TryParse(b, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal y)) return x.CompareTo(y);
      if (inputType == "2" && DateTime.TryParse(a, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d1)
          && DateTime.TryParse(b, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d2)) return d1.Date.CompareTo(d2.Date);
      return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// 1つの値が条件に合うか。OPERATION: 001 等しい, 002 等しくない, 003 より大きい, 004 以上, 005 より小さい, 006 以下,
    /// 007 で始まる, 008 を含む, 009 で終わる, 010 空白, 011 チェックあり, 012 チェックなし
    /// </summary>
    public static bool Matches(string value, string operation, string keyword, string inputType) {
      value ??= "";
      switch (operation) {
        case "001": return Compare(value, keyword, inputType) == 0;
        case "002": return Compare(value, keyword, inputType) != 0;
        case "003": return value != "" && Compare(value, keyword, inputType) > 0;
        case "004": return value != "" && Compare(value, keyword, inputType) >= 0;
        case "005": return value != "" && Compare(value, keyword, inputType) < 0;
        case "006": return value != "" && Compare(value, keyword, inputType) <= 0;
        case "007": return value.StartsWith(keyword, StringComparison.OrdinalIgnoreCase);
        case "008": return value.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0;
        case "009": return value.EndsWith(keyword, StringComparison.OrdinalIgnoreCase);
        case "010": return value.Trim() == "";
        case "011": return value == "1";
        case "012": return value != "1";
        default: return false;
      }
    }

    /// <summary>レコードが条件に合うか（項目どうしは AND、値の「;」区切りは OR。否定の条件は区切った値すべてに合うこと）</summary>
    private bool Matches(JObject rec, JObject joken) {
      string operation = DataStore.Get(joken, "OPERATION"), keyword = DataStore.Get(joken, "SEARCH_VALUE");
      if (DataStore.Get(joken, "SEARCH_OPE_KBN") == "1") {
        return keyword.Split(',').Contains(DataStore.Get(rec, "DATA_KBN"));
      }
      string value = ItemValue(rec, joken), type = InputType(joken);
      if (operation == "010" || operation == "011" || operation == "012" || keyword == "") return Matches(value, operation, keyword, type);
      var keywords = keyword.Split(';').Select(k => k.Trim()).Where(k => k != "").ToList();
      return operation == "002" ? keywords.All(k => Matches(value, operation, k, type)) : keywords.Any(k => Matches(value, operation, k, type));
    }

    /// <summary>フォルダの条件で検索した結果の行（CustomSort: TableName = 列, OrderBy = ASC / DESC）</summary>
    private List<JObject> Result(string folderId, JObject customSort) {
      var jokens = store.FindRows(JokenTable, "FOLDER_ID", folderId).OrderBy(j => Int(DataStore.Get(j, "SORT_KEY"))).ToList();
      var columns = Columns();
      var rows = new List<JObject>();
      foreach (var rec in Records().Where(r => jokens.All(j => Matches(r, j)))) {
        string id = DataStore.Get(rec, "RECORD_ID");
        var row = new JObject();
        foreach (var c in columns) {
          row[BaseInfoApi.BindColumnName(c)] = AttributeValue(rec, DataStore.Get(c, "ZOKUSEI_GROUP_ID"), DataStore.Get(c, "ZOKUSEI_KOMOKU_ID"));
        }
        var files = store.FindRows(FilesApi.FileTable, "RECORD_ID", id).Where(f => DataStore.Get(f, "DEL_FLG") != "1").ToList();
        var main = files.FirstOrDefault(f => DataStore.Get(f, "MAIN_FILE_FLG") == "1") ?? files.FirstOrDefault();
        var pdf = files.FirstOrDefault(f => DataStore.Get(f, "DOC_KIND_KBN").Equals(".pdf", StringComparison.OrdinalIgnoreCase));
        bool checkedOut = store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", id) != null;
        row["RECORD_ID"] = id;
        row["RECORD_NAME"] = DataStore.Get(rec, "RECORD_NAME");
        row["RECORD_VERSION"] = DataStore.Get(rec, "KAITEI_NO");
        // 採番だけでファイルの無いレコード（採番中）は改訂番号を空にする
        row["SCR_KAITEI_NO"] = files.Count == 0 ? "" : DataStore.Get(rec, "KAITEI_NO");
        row["DATA_KBN"] = DataStore.Get(rec, "DATA_KBN");
        row["DOC_TYPE"] = DataStore.Get(rec, "DOC_TYPE");
        row["PDF_FILE_PATH"] = DataStore.Get(pdf, "FILE_ID");
        row["FILENAME"] = main == null ? "" : DataStore.Get(main, "FILE_NAME") + DataStore.Get(main, "DOC_KIND_KBN");
        row["FILE_VERSION"] = DataStore.Get(main, "KAITEI_NO");
        row["SOURCE_FILE_PATH"] = DataStore.Get(main, "FILE_ID");
        row["PDF_STATUS"] = "";
        // レコード状況のアイコン: 001 なし、002 チェックアウト中、003 出図禁止中
        row["STATUS_DISP"] = checkedOut ? "002" : store.FindRow(RecordStatusApi.ProhibitTable, "RECORD_ID", id) != null ? "003" : "001";
        rows.Add(row);
      }
      string sortColumn = DataStore.Get(customSort, "TableName");
      if (sortColumn != "") {
        bool desc = DataStore.Get(customSort, "OrderBy") == "DESC";
        rows.Sort((a, b) => (desc ? -1 : 1) * string.Compare(DataStore.Get(a, sortColumn), DataStore.Get(b, sortColumn), StringComparison.Ordinal));
      }
      else {
        rows = rows.OrderBy(r => DataStore.Get(r, "RECORD_NAME"), StringComparer.Ordinal).ToList();
      }
      return rows;
    }

    /// <summary>DMS_LIST_DIRECTORY_SEARCHFILE: Folder_Id の保存した条件で検索 → ResultList（結果 0 件の件数表示は画面が出す）</summary>
    private ApiResponse SearchFile(ApiRequest req) {
      string folderId = req.Param("Folder_Id");
      if (folderId == "") return ApiResponse.Message(SearchItemApi.NoData);
      return new ApiResponse().Set("ResultList", new JArray(Result(folderId, req.Params["CustomSort"] as JObject)));
    }

    /// <summary>
    /// API_CUSTOM_07（CsvOutput）: Folder_Id の条件で検索した一覧を CSV（UTF-8、見出しは列の項目名）で返す。
    /// </summary>
    private ApiResponse CsvOutput(ApiRequest req) {
      string folderId = req.Param("Folder_Id");
      if (folderId == "") return ApiResponse.Message(SearchItemApi.NoData);
      var columns = Columns();
      var sb = new StringBuilder();
      sb.Append(string.Join(",", new[] { "図番" }.Concat(columns.Select(c => DataStore.Get(c, "ZOKUSEI_KOMOKU_NAME"))).Select(Csv))).Append("\r\n");
      foreach (var row in Result(folderId, null)) {
        var values = new[] { DataStore.Get(row, "RECORD_NAME") }.Concat(columns.Select(c => DataStore.Get(row, BaseInfoApi.BindColumnName(c))));
        sb.Append(string.Join(",", values.Select(Csv))).Append("\r\n");
      }
      var bytes = new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(sb.ToString())).ToArray();
      return ApiResponse.File("search_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv", bytes);
    }

    private static string Csv(string value) =>
      value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;

    // ---------- 選択肢・ファイル ----------

    /// <summary>Search（ProcId Search）: ZOKUSEI_KOMOKU_ID の選択肢 → ZokuseiSelectList（KEY, VALUE）、MessageId（空の表）</summary>
    private ApiResponse SelectList(ApiRequest req) {
      var rows = store.FindRows(SearchItemApi.SelectTable, "ZOKUSEI_KOMOKU_ID", req.Param("ZOKUSEI_KOMOKU_ID"));
      return new ApiResponse()
        .Set("ZokuseiSelectList", DataStore.ToTable(rows, "ZOKUSEI_KOMOKU_ID", "KEY", "VALUE"))
        .Set("MessageId", new JArray());
    }

    /// <summary>GET_FILEID: RECORDID → FILEID（最新の改訂のメインファイル）、FILEID_REF（その PDF）</summary>
    private ApiResponse GetFileId(ApiRequest req) {
      string id = req.Param("RECORDID");
      var files = store.FindRows(FilesApi.FileTable, "RECORD_ID", id).Where(f => DataStore.Get(f, "DEL_FLG") != "1").ToList();
      if (files.Count == 0) return ApiResponse.Message(NotExists, "", id);
      int kaitei = files.Max(f => Int(DataStore.Get(f, "KAITEI_NO")));
      var latest = files.Where(f => Int(DataStore.Get(f, "KAITEI_NO")) == kaitei).ToList();
      var main = latest.FirstOrDefault(f => DataStore.Get(f, "MAIN_FILE_FLG") == "1") ?? latest[0];
      var pdf = latest.FirstOrDefault(f => DataStore.Get(f, "DOC_KIND_KBN").Equals(".pdf", StringComparison.OrdinalIgnoreCase));
      return new ApiResponse().Set("FILEID", DataStore.Get(main, "FILE_ID")).Set("FILEID_REF", DataStore.Get(pdf, "FILE_ID"));
    }

    // ---------- 削除 ----------

    private bool HasLink(string id) =>
      store.Rows(OldLinkTable).Any(l => DataStore.Get(l, "PRECORD_ID") == id || DataStore.Get(l, "CRECORD_ID") == id)
      || store.Rows(FilesApi.LinkTable).Any(l => DataStore.Get(l, "RECORD_ID") == id);

    /// <summary>
    /// RecordDel: RecordIds, DelLinkFlg。リンクのあるレコードは DelLinkFlg "0" なら何も消さず Q0012（リンクも消すか）、
    /// "1" ならリンクごと消す。無いレコード・他のユーザーがチェックアウト / 排他しているレコードは ErrorRecords（常に送る）。
    /// 消すと レコード・属性・チェックアウト・出図禁止の行を除き、ファイルは DEL_FLG = 1 にする。
    /// </summary>
    private ApiResponse RecordDel(ApiRequest req) {
      var ids = (req.Params["RecordIds"] as JArray ?? new JArray()).Select(t => ApiRequest.Text(t)).Where(s => s != "").Distinct().ToList();
      string user = req.Session.UserId;
      var errors = new JArray();
      var targets = new List<string>();
      foreach (var id in ids) {
        var rec = store.FindRow(FilesApi.RecordTable, "RECORD_ID", id);
        string name = DataStore.Get(rec, "RECORD_NAME");
        string error = rec == null ? NotExists
          : store.FindRows(FilesApi.CheckoutTable, "RECORD_ID", id).Any(c => DataStore.Get(c, "USER_ID") != user) ? CheckedOutCannotDelete
          : store.Rows(FilesApi.HaitaTable).Any(h => DataStore.Get(h, "HAITA_KEY") == id && DataStore.Get(h, "USER_ID") != user) ? LockedCannotDelete
          : null;
        if (error != null) errors.Add(new JObject { ["RECORD_ID"] = id, ["RECORD_NAME"] = name != "" ? name : id, ["MessageId"] = error });
        else targets.Add(id);
      }
      if (errors.Count > 0) return new ApiResponse().Set("ErrorRecords", errors);
      bool delLink = req.Param("DelLinkFlg") == "1";
      if (!delLink && targets.Any(HasLink)) return ApiResponse.Message(AskDeleteLinks).Set("ErrorRecords", errors);
      foreach (var id in targets) {
        store.RemoveRows(FilesApi.RecordTable, r => DataStore.Get(r, "RECORD_ID") == id);
        store.RemoveRows(SaibanApi.ZokuseiTable, r => DataStore.Get(r, "RECORD_ID") == id);
        store.RemoveRows(FilesApi.CheckoutTable, r => DataStore.Get(r, "RECORD_ID") == id);
        store.RemoveRows(RecordStatusApi.ProhibitTable, r => DataStore.Get(r, "RECORD_ID") == id);
        store.RemoveRows(FilesApi.HaitaTable, r => DataStore.Get(r, "HAITA_KEY") == id);
        foreach (var f in store.FindRows(FilesApi.FileTable, "RECORD_ID", id)) f["DEL_FLG"] = "1";
        if (delLink) {
          store.RemoveRows(OldLinkTable, l => DataStore.Get(l, "PRECORD_ID") == id || DataStore.Get(l, "CRECORD_ID") == id);
          store.RemoveRows(FilesApi.LinkTable, l => DataStore.Get(l, "RECORD_ID") == id);
        }
      }
      store.Save();
      return new ApiResponse().Set("ErrorRecords", errors);
    }
  }
}
