// 図面管理サーバー（WebAPI）の代替: the record files and the exclusive locks the client's framework classes use
// (DmsRecordFile, DmsCheckInUpload, DmsCommand / DmsCommandParking, DmsBaseForm.HaitaLock): APIs DmsFile and DmsHaita.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// ファイル API（DmsFile、パラメータ ProcType で処理を選ぶ）と排他 API（DmsHaita）。
  /// ファイルの行は TBW_FILE（RECORD_ID, KAITEI_NO, FILE_ID, FILE_NAME, DOC_KIND_KBN, MAIN_FILE_FLG, DEL_FLG, UPDATE_USER, UPDATE_DATE）、
  /// 内容は データフォルダ/files/FILE_ID。排他は TBT_HAITA（HAITA_KBN, HAITA_KEY, USER_ID, LOCK_DATE）、
  /// チェックアウトは TBT_CHECKOUT（RECORD_ID, USER_ID, CHECKOUT_DATE）、公開送付は TBW_PUBLISH（FOLDER_ID, RECORD_ID, KAITEI_NO, SEND_TYPE, USER_ID, SEND_DATE）。
  /// レコードの情報は TBW_RECORD の行（在れば: RECORD_ID, KAITEI_NO, RECORD_NAME, DATA_KBN, DOC_TYPE）と TBW_FILE から求める。
  /// </summary>
  public sealed class FilesApi : IApiFamily {
    public const string FileTable = "TBW_FILE";
    public const string HaitaTable = "TBT_HAITA";
    public const string CheckoutTable = "TBT_CHECKOUT";
    public const string PublishTable = "TBW_PUBLISH";
    public const string RecordTable = "TBW_RECORD";
    public const string LinkTable = "TBW_SAGYO_LINK";
    public const string CadExtensionTable = "TBM_CAD_CONVERT_EXT";

    /// <summary>ファイルが見つかりません: {0}</summary>
    public const string FileNotFound = "E0099";
    /// <summary>{0}は他のユーザーが更新中のため、参照モードで開きます。（排他）</summary>
    public const string LockedByOther = "E0011";
    /// <summary>{0}は他のユーザーがチェックアウト中のため、参照モードで開きます。</summary>
    public const string CheckedOutByOther = "E0014";
    /// <summary>{0}{1}が存在しません。</summary>
    public const string NotExists = "E0112";
    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";

    /// <summary>印刷制御（TBM_KUBUN の KBN_CD）と、印刷できるコードの名前</summary>
    private const string PrintControlKbn = "PRINT_CONTROL";
    private const string PrintAllowedName = "印刷可";

    private readonly DataStore store;
    private readonly Dictionary<string, ApiHandler> procs;

    public FilesApi(DataStore store) {
      this.store = store;
      procs = new Dictionary<string, ApiHandler> {
        ["DOWNLOAD"] = Download,
        ["UPLOAD"] = Upload,
        ["LIST"] = List,
        ["REF_FILE"] = RefFile,
        ["INFO"] = Info,
        ["CHECKOUT"] = Checkout,
        ["CHECKIN"] = Checkin,
        ["CHECKOUT_CANCEL"] = CheckoutCancel,
        ["PUBLISH"] = Publish,
        ["PRINT_AUTH"] = PrintAuth,
        ["CAD_EXT"] = CadExtensions,
      };
    }

    public void Register(ApiRouter router) {
      router.Add("DmsFile", req => procs.TryGetValue(req.Param("ProcType"), out var h) ? h(req)
        : ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType")));
      router.Add("DmsHaita", Haita);
    }

    private string FilesFolder => Path.Combine(store.DataFolder, "files");

    // ---------- ファイル ----------

    /// <summary>レコードの改訂のファイル（削除済みを除く）。kaitei が空なら最新の改訂。</summary>
    private List<JObject> RevisionFiles(string recordId, string kaitei) {
      var rows = store.FindRows(FileTable, "RECORD_ID", recordId).Where(r => DataStore.Get(r, "DEL_FLG") != "1").ToList();
      if (rows.Count == 0) return rows;
      string k = kaitei != "" ? kaitei : rows.Max(r => int.TryParse(DataStore.Get(r, "KAITEI_NO"), out int n) ? n : 0).ToString();
      return rows.Where(r => DataStore.Get(r, "KAITEI_NO") == k).ToList();
    }

    private static bool IsPdf(JObject file) => DataStore.Get(file, "DOC_KIND_KBN").Equals(".pdf", StringComparison.OrdinalIgnoreCase);

    /// <summary>表示用の PDF: 指定のファイルが PDF ならそれ、無ければメインファイルが PDF ならそれ、無ければ改訂の PDF の最初、PDF が無ければ TIFF の最初</summary>
    private JObject FindPdf(string recordId, string kaitei, string fileId) {
      var files = RevisionFiles(recordId, kaitei);
      return files.FirstOrDefault(f => fileId != "" && DataStore.Get(f, "FILE_ID") == fileId && IsPdf(f))
        ?? files.FirstOrDefault(f => DataStore.Get(f, "MAIN_FILE_FLG") == "1" && IsPdf(f))
        ?? files.FirstOrDefault(IsPdf)
        ?? files.FirstOrDefault(IsTiff);
    }

    /// <summary>TIFF（PDF の無い改訂では参照ファイルとしてプレビュー GP0004_TifPreview に出す）</summary>
    private static bool IsTiff(JObject file) =>
      new[] { ".tif", ".tiff" }.Contains(DataStore.Get(file, "DOC_KIND_KBN").ToLowerInvariant());

    /// <summary>元ファイル: FILE_ID のファイル、FILE_ID が空ならメインファイル</summary>
    private JObject FindOrigin(string recordId, string kaitei, string fileId) {
      if (fileId != "") {
        return store.FindRows(FileTable, "FILE_ID", fileId).FirstOrDefault(f => DataStore.Get(f, "DEL_FLG") != "1");
      }
      return RevisionFiles(recordId, kaitei).FirstOrDefault(f => DataStore.Get(f, "MAIN_FILE_FLG") == "1");
    }

    private static string FullName(JObject file) {
      string name = DataStore.Get(file, "FILE_NAME"), ext = DataStore.Get(file, "DOC_KIND_KBN");
      return name.EndsWith(ext, StringComparison.OrdinalIgnoreCase) ? name : name + ext;
    }

    /// <summary>クライアントの DmsRecordFile の形（一覧・アップロード結果）</summary>
    private JObject RecordFile(JObject file, string messageId = "") => new JObject {
      ["RECORD_ID"] = DataStore.Get(file, "RECORD_ID"),
      ["KAITEI_NO"] = int.TryParse(DataStore.Get(file, "KAITEI_NO"), out int k) ? k : 0,
      ["RECORD_NAME"] = RecordName(DataStore.Get(file, "RECORD_ID")),
      ["FILE_ID"] = DataStore.Get(file, "FILE_ID"),
      ["FILE_NAME"] = DataStore.Get(file, "FILE_NAME"),
      ["DOC_KIND_KBN"] = DataStore.Get(file, "DOC_KIND_KBN"),
      ["MAIN_FILE_FLG"] = DataStore.Get(file, "MAIN_FILE_FLG"),
      ["MessageId"] = messageId,
    };

    /// <summary>DOWNLOAD: RECORD_ID, KAITEI_NO（空: 最新）, FILE_ID（空: メイン）, FileType（ORIGIN / PDF） → ファイルの内容</summary>
    private ApiResponse Download(ApiRequest req) {
      string recordId = req.Param("RECORD_ID"), kaitei = req.Param("KAITEI_NO"), fileId = req.Param("FILE_ID");
      JObject file = req.Param("FileType") == "PDF" ? FindPdf(recordId, kaitei, fileId) : FindOrigin(recordId, kaitei, fileId);
      string path = file == null ? null : Path.Combine(FilesFolder, DataStore.Get(file, "FILE_ID"));
      if (file == null || !File.Exists(path)) {
        return ApiResponse.Message(FileNotFound, fileId != "" ? fileId : RecordName(recordId));
      }
      return ApiResponse.File(FullName(file), File.ReadAllBytes(path));
    }

    /// <summary>
    /// UPLOAD（multipart）: UploadFiles（各ファイルの RECORD_ID, FILE_ID, FILE_NAME, DOC_KIND_KBN, MAIN_FILE_FLG）と file0, file1 ...、
    /// KAITEI_NO（空: レコードの最新の改訂）。他のユーザーが排他・チェックアウトしているレコードのファイルは受け取らない（ErrorFiles）。
    /// → UploadedFiles, ErrorFiles（どちらも常に送る）
    /// </summary>
    public ApiResponse Upload(ApiRequest req) {
      var items = req.Params["UploadFiles"] as JArray ?? new JArray();
      var uploaded = new JArray();
      var errors = new JArray();
      string user = req.Session.UserId;
      Directory.CreateDirectory(FilesFolder);
      for (int i = 0; i < items.Count; i++) {
        var item = items[i] as JObject ?? new JObject();
        var data = req.Files.FirstOrDefault(f => f.Name == "file" + i);
        string recordId = DataStore.Get(item, "RECORD_ID");
        string blocker = LockingUser(recordId, user);
        if (data == null || recordId == "" || blocker != null) {
          var error = (JObject)item.DeepClone();
          error["MessageId"] = data == null ? FileNotFound : recordId == "" ? NotExists : blocker;
          errors.Add(error);
          continue;
        }
        string name = DataStore.Get(item, "FILE_NAME"), ext = DataStore.Get(item, "DOC_KIND_KBN");
        if (name == "") name = Path.GetFileNameWithoutExtension(data.FileName);
        if (ext == "") ext = Path.GetExtension(data.FileName);

        string fileId = DataStore.Get(item, "FILE_ID");
        JObject row = fileId == "" ? null : store.FindRow(FileTable, "FILE_ID", fileId);
        if (row == null) {
          string kaitei = req.Param("KAITEI_NO") != "" ? req.Param("KAITEI_NO") : LatestKaitei(recordId).ToString();
          fileId = NewFileId();
          row = new JObject { ["RECORD_ID"] = recordId, ["KAITEI_NO"] = kaitei, ["FILE_ID"] = fileId, ["DEL_FLG"] = "0" };
          store.AddRow(FileTable, row);
        }
        row["FILE_NAME"] = name;
        row["DOC_KIND_KBN"] = ext;
        row["MAIN_FILE_FLG"] = DataStore.Get(item, "MAIN_FILE_FLG") == "1" ? "1" : "0";
        row["UPDATE_USER"] = user;
        row["UPDATE_DATE"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        if (DataStore.Get(row, "MAIN_FILE_FLG") == "1") {
          foreach (var other in RevisionFiles(recordId, DataStore.Get(row, "KAITEI_NO")).Where(f => f != row)) other["MAIN_FILE_FLG"] = "0";
        }
        File.WriteAllBytes(Path.Combine(FilesFolder, fileId), data.Data);
        uploaded.Add(RecordFile(row));
      }
      store.Save();
      return new ApiResponse().Set("UploadedFiles", uploaded).Set("ErrorFiles", errors);
    }

    /// <summary>レコードの編集を止めている他のユーザーの理由（排他 E0011 / チェックアウト E0014）。止められていなければ null</summary>
    private string LockingUser(string recordId, string user) {
      if (store.Rows(HaitaTable).Any(h => DataStore.Get(h, "HAITA_KBN") == "TBW_RECORD" && DataStore.Get(h, "HAITA_KEY") == recordId
                                           && DataStore.Get(h, "USER_ID") != user)) return LockedByOther;
      var checkout = store.FindRow(CheckoutTable, "RECORD_ID", recordId);
      if (checkout != null && DataStore.Get(checkout, "USER_ID") != user) return CheckedOutByOther;
      return null;
    }

    private string NewFileId() {
      int max = store.Rows(FileTable).Select(r => DataStore.Get(r, "FILE_ID"))
        .Select(id => id.StartsWith("F") && int.TryParse(id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
      return "F" + (max + 1).ToString("D8");
    }

    /// <summary>レコードの最新の改訂番号（TBW_RECORD、無ければファイル、どちらも無ければ 0）</summary>
    private int LatestKaitei(string recordId) {
      var numbers = store.FindRows(RecordTable, "RECORD_ID", recordId).Concat(store.FindRows(FileTable, "RECORD_ID", recordId))
        .Select(r => int.TryParse(DataStore.Get(r, "KAITEI_NO"), out int n) ? n : 0);
      return numbers.DefaultIfEmpty(0).Max();
    }

    private string RecordName(string recordId) {
      var rec = store.FindRows(RecordTable, "RECORD_ID", recordId).FirstOrDefault();
      string name = rec == null ? "" : DataStore.Get(rec, "RECORD_NAME");
      return name != "" ? name : recordId;
    }

    private static List<string> Ids(ApiRequest req) =>
      (req.Params["RECORD_ID_LIST"] as JArray ?? new JArray()).Select(t => ApiRequest.Text(t)).Where(s => s != "").Distinct().ToList();

    /// <summary>LIST: RECORD_ID_LIST, KAITEI_NO（空: 各レコードの最新） → Files（DmsRecordFile の一覧）</summary>
    private ApiResponse List(ApiRequest req) {
      var files = new JArray();
      foreach (var id in Ids(req)) {
        foreach (var f in RevisionFiles(id, req.Param("KAITEI_NO"))) files.Add(RecordFile(f));
      }
      return new ApiResponse().Set("Files", files);
    }

    /// <summary>REF_FILE: RECORD_ID, KAITEI_NO, FILE_ID → RefFile（表示できる PDF）。無ければ E0099</summary>
    private ApiResponse RefFile(ApiRequest req) {
      JObject pdf = FindPdf(req.Param("RECORD_ID"), req.Param("KAITEI_NO"), req.Param("FILE_ID"));
      if (pdf == null) return ApiResponse.Message(FileNotFound, RecordName(req.Param("RECORD_ID")));
      return new ApiResponse().Set("RefFile", RecordFile(pdf));
    }

    // ---------- レコード ----------

    /// <summary>
    /// INFO: RECORD_ID_LIST → Records（RECORD_ID, KAITEI_NO: 最新, RECORD_NAME, DATA_KBN, DOC_TYPE, HAS_LINK, CHECK_OUT_USER_ID, HAS_PDF, PROHIBIT: 出図禁止中）、
    /// ErrorRecords（無いレコード: RECORD_ID, MessageId E0112）
    /// </summary>
    private ApiResponse Info(ApiRequest req) {
      var records = new JArray();
      var errors = new JArray();
      foreach (var id in Ids(req)) {
        var recs = store.FindRows(RecordTable, "RECORD_ID", id);
        var files = store.FindRows(FileTable, "RECORD_ID", id);
        if (recs.Count == 0 && files.Count == 0) {
          errors.Add(new JObject { ["RECORD_ID"] = id, ["RECORD_NAME"] = id, ["MessageId"] = NotExists });
          continue;
        }
        int kaitei = LatestKaitei(id);
        var rec = recs.OrderByDescending(r => int.TryParse(DataStore.Get(r, "KAITEI_NO"), out int n) ? n : 0).FirstOrDefault() ?? new JObject();
        var checkout = store.FindRow(CheckoutTable, "RECORD_ID", id);
        records.Add(new JObject {
          ["RECORD_ID"] = id,
          ["KAITEI_NO"] = kaitei,
          ["RECORD_NAME"] = RecordName(id),
          ["DATA_KBN"] = DataStore.Get(rec, "DATA_KBN"),
          ["DOC_TYPE"] = ScreenKind(rec),
          ["HAS_LINK"] = store.Rows(LinkTable).Any(l => DataStore.Get(l, "RECORD_ID") == id) ? "1" : "0",
          ["CHECK_OUT_USER_ID"] = checkout == null ? "" : DataStore.Get(checkout, "USER_ID"),
          ["HAS_PDF"] = FindPdf(id, kaitei.ToString(), "") != null ? "1" : "0",
          ["PROHIBIT"] = store.FindRow(RecordStatusApi.ProhibitTable, "RECORD_ID", id) != null ? "1" : "0",
        });
      }
      return new ApiResponse().Set("Records", records).Set("ErrorRecords", errors);
    }

    /// <summary>処理できなかったレコード（DmsRecordFile の形）</summary>
    private JObject ErrorRecord(string id, string messageId) =>
      new JObject { ["RECORD_ID"] = id, ["RECORD_NAME"] = RecordName(id), ["KAITEI_NO"] = LatestKaitei(id), ["MessageId"] = messageId };

    private bool Exists(string id) => store.FindRow(RecordTable, "RECORD_ID", id) != null || store.FindRow(FileTable, "RECORD_ID", id) != null;

    /// <summary>CHECKOUT: RECORD_ID_LIST → Records（チェックアウトしたレコード）、ErrorRecords（無い・他のユーザーが編集中）</summary>
    private ApiResponse Checkout(ApiRequest req) {
      var done = new JArray();
      var errors = new JArray();
      foreach (var id in Ids(req)) {
        string blocker = Exists(id) ? LockingUser(id, req.Session.UserId) : NotExists;
        if (blocker != null) {
          errors.Add(ErrorRecord(id, blocker));
          continue;
        }
        if (store.FindRow(CheckoutTable, "RECORD_ID", id) == null) {
          store.AddRow(CheckoutTable, new JObject { ["RECORD_ID"] = id, ["USER_ID"] = req.Session.UserId, ["CHECKOUT_DATE"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") });
        }
        done.Add(ErrorRecord(id, ""));
      }
      store.Save();
      return new ApiResponse().Set("Records", done).Set("ErrorRecords", errors);
    }

    /// <summary>CHECKIN / CHECKOUT_CANCEL: 自分のチェックアウトを解除する（他のユーザーのものは ErrorRecords）</summary>
    private ApiResponse Checkin(ApiRequest req) => ReleaseCheckout(req);

    private ApiResponse CheckoutCancel(ApiRequest req) => ReleaseCheckout(req);

    private ApiResponse ReleaseCheckout(ApiRequest req) {
      var done = new JArray();
      var errors = new JArray();
      foreach (var id in Ids(req)) {
        var row = store.FindRow(CheckoutTable, "RECORD_ID", id);
        if (row == null || DataStore.Get(row, "USER_ID") != req.Session.UserId) {
          errors.Add(ErrorRecord(id, row == null ? NoData : CheckedOutByOther));
          continue;
        }
        row.Remove();
        done.Add(ErrorRecord(id, ""));
      }
      store.Save();
      return new ApiResponse().Set("Records", done).Set("ErrorRecords", errors);
    }

    /// <summary>PUBLISH: RECORD_ID_LIST, FOLDER_ID, SEND_TYPE → 公開フォルダへ送付（最新の改訂）。ErrorRecords（無いレコード）</summary>
    private ApiResponse Publish(ApiRequest req) {
      if (req.Param("FOLDER_ID") == "") return ApiResponse.Message(NoData);
      // 送付先は公開フォルダ（D0164 の一覧）に限る: 無ければ E0106（{0}が登録されていません。）
      if (!PublishFolderApi.IsPublishFolder(store, req.Param("FOLDER_ID"))) return ApiResponse.Message("E0106", "送付先フォルダ " + req.Param("FOLDER_ID"));
      var errors = new JArray();
      int count = 0;
      foreach (var id in Ids(req)) {
        if (!Exists(id)) {
          errors.Add(ErrorRecord(id, NotExists));
          continue;
        }
        string kaitei = LatestKaitei(id).ToString();
        store.RemoveRows(PublishTable, r => DataStore.Get(r, "FOLDER_ID") == req.Param("FOLDER_ID") && DataStore.Get(r, "RECORD_ID") == id);
        store.AddRow(PublishTable, new JObject {
          ["FOLDER_ID"] = req.Param("FOLDER_ID"), ["RECORD_ID"] = id, ["KAITEI_NO"] = kaitei, ["SEND_TYPE"] = req.Param("SEND_TYPE"),
          ["USER_ID"] = req.Session.UserId, ["SEND_DATE"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
        });
        count++;
      }
      store.Save();
      return new ApiResponse().Set("SentCount", count).Set("ErrorRecords", errors);
    }

    /// <summary>PRINT_AUTH: ログインユーザーの印刷制御 → PrintControl（コード）、CanPrint（"1": 印刷可）</summary>
    private ApiResponse PrintAuth(ApiRequest req) {
      JObject user = Users.Find(store, req.Session.UserId);
      string code = DataStore.Get(user, "PRINTCD");
      var kubun = store.Rows("TBM_KUBUN").FirstOrDefault(k => DataStore.Get(k, "KBN_CD") == PrintControlKbn && DataStore.Get(k, "KOMOKU_CD") == code);
      bool canPrint = kubun != null && DataStore.Get(kubun, "KOMOKU_NAME") == PrintAllowedName;
      return new ApiResponse().Set("PrintControl", code).Set("CanPrint", canPrint ? "1" : "0");
    }

    /// <summary>CAD_EXT: PDF に変換する CAD ファイルの拡張子（TBM_CAD_CONVERT_EXT の EXTENSION） → Extensions</summary>
    private ApiResponse CadExtensions(ApiRequest req) =>
      new ApiResponse().Set("Extensions", new JArray(store.Rows(CadExtensionTable).Select(r => DataStore.Get(r, "EXTENSION")).Where(e => e != "")));

    // ---------- 排他 ----------

    /// <summary>
    /// DmsHaita: ProcType LOCK / RELEASE、HAITA_KBN（排他の種類）、HAITA_KEYS（キーの配列）。
    /// LOCK: どれかのキーを他のユーザーが排他していれば何も登録せず E0011（引数はそのキー）、LockUserId にそのユーザー。
    /// 自分の排他は登録し直す。RELEASE: 自分の排他を解除する。
    /// </summary>
    private ApiResponse Haita(ApiRequest req) {
      string kbn = req.Param("HAITA_KBN"), user = req.Session.UserId;
      var keys = (req.Params["HAITA_KEYS"] as JArray ?? new JArray()).Select(t => ApiRequest.Text(t)).Where(k => k != "").Distinct().ToList();
      if (kbn == "" || keys.Count == 0) return ApiResponse.Message(NoData);
      bool Held(JObject h, string key) => DataStore.Get(h, "HAITA_KBN") == kbn && DataStore.Get(h, "HAITA_KEY") == key;

      switch (req.Param("ProcType")) {
        case "LOCK":
          foreach (var key in keys) {
            var other = store.Rows(HaitaTable).FirstOrDefault(h => Held(h, key) && DataStore.Get(h, "USER_ID") != user);
            if (other != null) {
              return ApiResponse.Message(LockedByOther, key).Set("LockUserId", DataStore.Get(other, "USER_ID"));
            }
          }
          foreach (var key in keys) {
            store.RemoveRows(HaitaTable, h => Held(h, key));
            store.AddRow(HaitaTable, new JObject { ["HAITA_KBN"] = kbn, ["HAITA_KEY"] = key, ["USER_ID"] = user, ["LOCK_DATE"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") });
          }
          store.Save();
          return new ApiResponse().Set("LockUserId", user);
        case "RELEASE":
          store.RemoveRows(HaitaTable, h => keys.Any(k => Held(h, k)) && DataStore.Get(h, "USER_ID") == user);
          store.Save();
          return new ApiResponse();
        default:
          return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + req.Param("ProcType"));
      }
    }

    /// <summary>
    /// 記録の種類（クライアントの GET_RECORDTYPE_PARKING.docType: 1 部品表, 2 指示書, 3 コピー依頼書, 4 目録。右クリックのメニューを選ぶ）:
    /// 画面が作った記録は画面区分（GAMEN_KBN）か帳票の種類から、ほかは DOC_TYPE のまま
    /// </summary>
    private static string ScreenKind(JObject rec) {
      string gamenKbn = DataStore.Get(rec, "GAMEN_KBN");
      if (gamenKbn != "") return gamenKbn;
      string docType = DataStore.Get(rec, "DOC_TYPE");
      switch (docType) {
        case ShijishoApi.DocType: return "2";
        case CopyRequestApi.DocType: return "3";
        case MokurokuApi.DocType: return "4";
        default: return docType;
      }
    }
  }
}
