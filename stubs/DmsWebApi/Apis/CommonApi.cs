// 図面管理サーバー（WebAPI）の代替: start-up data, API_COMMON_03.
using Newtonsoft.Json.Linq;

namespace DmsWebApi.Apis {
  /// <summary>共通 API</summary>
  public sealed class CommonApi : IApiFamily {
    public const string LabelTable = "TBM_LABEL";
    public const string MessageTable = "TBM_MESSAGE";
    public const string OptionTable = "TBM_OPTION";

    private readonly DataStore store;

    public CommonApi(DataStore store) {
      this.store = store;
    }

    public void Register(ApiRouter router) {
      router.Add("API_COMMON_03", StartupData, needsTicket: false);
    }

    /// <summary>
    /// 起動時データ: システム設定（systems）、システム名、ラベル・メッセージ・オプション、
    /// HTTP 設定、バージョン、テスト環境、サムネイル認証。ログイン前に呼ばれる。
    /// </summary>
    private ApiResponse StartupData(ApiRequest req) {
      var res = new ApiResponse();
      foreach (var p in store.Startup.Properties()) {
        res.Set(p.Name, p.Value.DeepClone());
      }
      res.Set("labels", DataStore.ToTable(store.Rows(LabelTable), "LABEL_ID", "LABEL"));
      res.Set("messages", DataStore.ToTable(store.Rows(MessageTable), "MESSAGE_ID", "MESSAGE"));
      res.Set("options", DataStore.ToTable(store.Rows(OptionTable), "OPTION_ID", "OPTION_VALUE"));
      return res;
    }
  }
}
