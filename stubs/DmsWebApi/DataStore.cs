// 図面管理サーバー（WebAPI）の代替: the data (tables of rows), kept in memory and saved as JSON in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DmsWebApi {
  /// <summary>
  /// データストア。data.json = {"startup": {起動時データ}, "tables": {テーブル名: [行, ...]}}
  /// 初回（データフォルダが空）は seed.json から読み込む。変更のたびに Save() で保存する。
  /// </summary>
  public sealed class DataStore {
    public const string DataFileName = "data.json";

    private readonly JObject root;

    public string DataFolder { get; }

    private DataStore(string dataFolder, JObject root) {
      DataFolder = dataFolder;
      this.root = root;
      if (!(root["startup"] is JObject)) root["startup"] = new JObject();
      if (!(root["tables"] is JObject)) root["tables"] = new JObject();
    }

    /// <summary>データフォルダのデータを開く。無ければ seed を読み込み、seed の初期化をして保存する。</summary>
    public static DataStore Open(string dataFolder, string seedFile, Action<DataStore> initializeSeed) {
      Directory.CreateDirectory(dataFolder);
      string dataFile = Path.Combine(dataFolder, DataFileName);
      if (File.Exists(dataFile)) {
        return new DataStore(dataFolder, ReadJson(dataFile));
      }
      var store = new DataStore(dataFolder, ReadJson(seedFile));
      initializeSeed?.Invoke(store);
      store.Save();
      return store;
    }

    private static JObject ReadJson(string path) {
      using (var reader = new JsonTextReader(new StreamReader(path, Encoding.UTF8)) { DateParseHandling = DateParseHandling.None }) {
        return JObject.Load(reader, new JsonLoadSettings { CommentHandling = CommentHandling.Ignore });
      }
    }

    /// <summary>起動時データ（API_COMMON_03 の systems, systemname, httptimeout ...）</summary>
    public JObject Startup => (JObject)root["startup"];

    /// <summary>テーブル（無ければ空で作る）</summary>
    public JArray Table(string name) {
      var tables = (JObject)root["tables"];
      if (!(tables[name] is JArray table)) {
        table = new JArray();
        tables[name] = table;
      }
      return table;
    }

    public IEnumerable<JObject> Rows(string table) => Table(table).OfType<JObject>();

    /// <summary>列の値が一致する行（無ければ null）</summary>
    public JObject FindRow(string table, string column, string value) =>
      Rows(table).FirstOrDefault(r => Get(r, column) == value);

    public List<JObject> FindRows(string table, string column, string value) =>
      Rows(table).Where(r => Get(r, column) == value).ToList();

    public void AddRow(string table, JObject row) => Table(table).Add(row);

    public int RemoveRows(string table, Func<JObject, bool> match) {
      var remove = Rows(table).Where(match).ToList();
      foreach (var r in remove) r.Remove();
      return remove.Count;
    }

    /// <summary>行の列値（無い・null は ""）</summary>
    public static string Get(JObject row, string column) => ApiRequest.Text(row?[column]);

    /// <summary>行を DataTable 形式（行オブジェクトの配列）にする。columns を指定すればその列だけ、その順で。</summary>
    public static JArray ToTable(IEnumerable<JObject> rows, params string[] columns) {
      var table = new JArray();
      foreach (var row in rows) {
        if (columns == null || columns.Length == 0) {
          table.Add(row.DeepClone());
          continue;
        }
        var copy = new JObject();
        foreach (var c in columns) copy[c] = row[c]?.DeepClone() ?? "";
        table.Add(copy);
      }
      return table;
    }

    /// <summary>データフォルダに保存する（書き込み後に置き換え）</summary>
    public void Save() {
      string dataFile = Path.Combine(DataFolder, DataFileName);
      string temp = dataFile + ".tmp";
      File.WriteAllText(temp, root.ToString(Formatting.Indented), new UTF8Encoding(false));
      File.Move(temp, dataFile, true);
    }
  }
}
