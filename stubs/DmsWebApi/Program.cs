// 図面管理サーバー（WebAPI）の代替: entry point. Command line: <port> <dataFolder> [context]
using System;
using System.IO;
using System.Threading;
using DmsWebApi.Apis;

namespace DmsWebApi {
  public static class Program {
    public static int Main(string[] args) {
      if (args.Length < 2 || !int.TryParse(args[0], out int port) || port <= 0 || port > 65535) {
        Console.Error.WriteLine("usage: DmsWebApi <port> <dataFolder> [context]   (context default: dms)");
        return 2;
      }
      string dataFolder = Path.GetFullPath(args[1]);
      string context = args.Length > 2 && !string.IsNullOrWhiteSpace(args[2]) ? args[2].Trim('/') : "dms";
      string seedFile = Path.Combine(AppContext.BaseDirectory, "seed.json");

      var store = DataStore.Open(dataFolder, seedFile, Users.HashSeedPasswords);
      var sessions = new SessionRegistry();
      var router = new ApiRouter(sessions);
      var families = new IApiFamily[] {
        new CommonApi(store),
        new LoginApi(store, sessions),
        new M0004Api(store),
        new FilesApi(store),
        new UserMasterApi(store),
        new ShijishoDialogApi(store),
        new ShijishoApi(store),
        new PropertyApi(store),
        new SaibanApi(store),
        new RecordStatusApi(store),
        new SearchItemApi(store),
        new DispCustomApi(store),
        new TenkaiApi(store),
        new SagyoLinkApi(store),
        new BaseInfoApi(store),
        new MokurokuApi(store),
        new FileUploadedListApi(store),
        new ExcelAddinApi(store),
        new SearchApi(store),
        new CopyRequestApi(store),
        new PartsListApi(store),
        new CadPdfApi(store),
        new DirectSearchApi(store),
        new PublishFolderApi(store),
        new CheckInApi(store),
      };
      foreach (var family in families) family.Register(router);

      var server = new Server(port, context, router);
      server.Start();
      Console.WriteLine("DmsWebApi listening on http://127.0.0.1:{0}/{1}/  data: {2}", port, context, dataFolder);

      var stop = new ManualResetEventSlim();
      Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
      AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
      var run = server.RunAsync();
      stop.Wait();
      server.Stop();
      return 0;
    }
  }
}
