// 図面管理サーバー（WebAPI）の代替: a record's status for the drawing-release ban (出図禁止) that G8007P_Prohibit sets
// and G8005P_SearchOnly lifts: APIs GetRecordStatus and UpdateRecordStatus.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>
  /// レコードの状態（GetRecordStatus）と出図禁止・解除（UpdateRecordStatus、ProcType = PROHIBIT_LOCK / PROHIBIT_UNLOCK）。
  /// 出図禁止は TBT_PROHIBIT（RECORD_ID, BIKOU, USER_ID, PROHIBIT_DATE）の行。
  /// 状態の値はクライアント（G8005P_SearchOnly の判定）の読み方に合わせる:
  /// 009 = チェックアウト中、001 = 出図禁止中（解除できる）、002 = 出図禁止でない（解除できない）。いずれも出図禁止にはできる。
  /// </summary>
  public sealed class RecordStatusApi : IApiFamily {
    public const string ProhibitTable = "TBT_PROHIBIT";

    public const string StatusProhibited = "001";
    public const string StatusNotProhibited = "002";
    public const string StatusCheckedOut = "009";

    /// <summary>対象のデータがありません。</summary>
    public const string NoData = "E0010";
    /// <summary>{0}は{1}できません。</summary>
    public const string CannotDo = "E0041";

    private readonly DataStore store;

    public RecordStatusApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("GetRecordStatus", GetRecordStatus);
      router.Add("UpdateRecordStatus", UpdateRecordStatus);
    }

    /// <summary>レコードがあるか（レコードの行かファイルの行がある）</summary>
    private bool Exists(string recordId) =>
      recordId != "" && (store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId) != null
        || store.FindRows(FilesApi.FileTable, "RECORD_ID", recordId).Any(f => DataStore.Get(f, "DEL_FLG") != "1"));

    private string Status(string recordId) {
      if (store.FindRow(FilesApi.CheckoutTable, "RECORD_ID", recordId) != null) return StatusCheckedOut;
      return store.FindRow(ProhibitTable, "RECORD_ID", recordId) != null ? StatusProhibited : StatusNotProhibited;
    }

    private string RecordName(string recordId) {
      string name = DataStore.Get(store.FindRow(FilesApi.RecordTable, "RECORD_ID", recordId), "RECORD_NAME");
      return name != "" ? name : recordId;
    }

    /// <summary>GetRecordStatus: RECORD_ID → RECORD_STATUS, RECORD_NAME, BIKOU（出図禁止中ならその理由）</summary>
    private ApiResponse GetRecordStatus(ApiRequest req) {
      string recordId = req.Param("RECORD_ID");
      if (!Exists(recordId)) return ApiResponse.Message(NoData);
      return new ApiResponse()
        .Set("RECORD_STATUS", Status(recordId))
        .Set("RECORD_NAME", RecordName(recordId))
        .Set("BIKOU", DataStore.Get(store.FindRow(ProhibitTable, "RECORD_ID", recordId), "BIKOU"));
    }

    /// <summary>
    /// UpdateRecordStatus: ProcType = PROHIBIT_LOCK（RECORD_ID, BIKOU: 出図禁止にする・理由を書き換える）、
    /// PROHIBIT_UNLOCK（RECORD_ID: 解除する）。チェックアウト中・出図禁止でないものの解除は E0041。
    /// </summary>
    private ApiResponse UpdateRecordStatus(ApiRequest req) {
      string recordId = req.Param("RECORD_ID"), procType = req.Param("ProcType");
      if (!Exists(recordId)) return ApiResponse.Message(NoData);
      string status = Status(recordId);
      if (procType == "PROHIBIT_LOCK") {
        if (status == StatusCheckedOut) return ApiResponse.Message(CannotDo, "チェックアウト中のデータ", "出図禁止");
        store.RemoveRows(ProhibitTable, r => DataStore.Get(r, "RECORD_ID") == recordId);
        store.AddRow(ProhibitTable, new JObject {
          ["RECORD_ID"] = recordId,
          ["BIKOU"] = req.Param("BIKOU"),
          ["USER_ID"] = req.Session.UserId,
          ["PROHIBIT_DATE"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"),
        });
      }
      else if (procType == "PROHIBIT_UNLOCK") {
        if (status != StatusProhibited) return ApiResponse.Message(CannotDo, RecordName(recordId), "出図禁止解除");
        store.RemoveRows(ProhibitTable, r => DataStore.Get(r, "RECORD_ID") == recordId);
      }
      else {
        return ApiResponse.Message(ApiRouter.NotSupported, req.Api + " " + procType);
      }
      store.Save();
      return new ApiResponse();
    }
  }
}
