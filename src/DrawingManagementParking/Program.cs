/*
 * Starts the Windows Forms client. It registers settings and the endpoints the shared libraries
 * use, shows a splash screen, runs a startup routine, signs the user in and then runs the main
 * window. Main plugs the implementations into DmsCommand, UserInfo and CustomWebAPI before
 * anything uses them, then blocks on InitializeApplicationAsync. That routine upgrades user
 * settings, installs exit and exception handlers, and loads system settings, labels and messages
 * from the server into SystemVariable and SystemTables. Sign-in comes from ClickOnce activation
 * query parameters, either a password or a ticket, or from the login dialog. Every return from
 * Main passes through its finally, which calls Application.Exit.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Diagnostics;
using Stec.Common.Log;
using DrawingManagement.Window;
using DrawingManagementCommon.Error;
using DrawingManagement.Common;
using DrawingManagement.Properties;
using DrawingManagementCommon;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Option;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Reflection;
using System.Deployment.Application;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Linq;
using System.Web;
using DrawingManagement.Popup;
using DrawingManagementParking.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using SystemVariable = DrawingManagementCommon.Data.SystemVariable;

namespace DrawingManagementParking {
  static class Program {
    /// <summary>
    /// アプリケーションが終了したかどうか
    /// <remarks>ユーザーからの再ログイン要求に対して、ログイン画面をキャンセルしたときに、
    /// application.ApplicationExitイベントを通過するのを防ぐためのフラグ。</remarks>
    /// </summary>
    private static bool isApplicationExit;

    /// <summary>
    /// Windows 8タイル表示のため、プロセス毎に設定されるAppUserModelIDを
    /// アプリケーションの値に設定する
    /// </summary>
    /// <param name="appID">プロセスに設定するAppUserModelID</param>
    /// <returns>成功ならS_OK、それ以外はエラーコード</returns>
    [DllImport("shell32.dll", CharSet= CharSet.Unicode )]
    static extern int SetCurrentProcessExplicitAppUserModelID([MarshalAs(UnmanagedType.LPWStr)] string appID );

    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    [STAThread]
    static void Main() {
      // Filled by getUserIDAndPasswd from the activation query; each stays empty when the launch
      // URL did not carry that parameter.
      string userId = string.Empty;
      string password = string.Empty;
      string ticket = string.Empty;
      string date = string.Empty;
      var loginResult = DialogResult.None;

      // Windows8タイル表示用に、AppUserModelIDをプロセスに設定する。
      try { SetCurrentProcessExplicitAppUserModelID("jp.co.elsatro-soft-technologies.synchro-p"); } catch (DllNotFoundException) { } // Mono: shell32 が無い

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      try {
        // A blank or whitespace AppLanguage setting falls back to JPN; the chosen code is also
        // passed to Authenticate below.
        if (!string.IsNullOrWhiteSpace(Settings.Default.AppLanguage)) {
          SystemVariable.ApplicationLanguage = Settings.Default.AppLanguage;
        } else {
          SystemVariable.ApplicationLanguage = "JPN";
        }

        SystemVariable.ClientIcon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
        SystemVariable.ClientImage = Properties.Resources.sdms1;
        // WebAPI稼働用のContextを取得
        string[] webContext = ConfigurationManager.AppSettings.GetValues("WebContext");
        // Only the first WebContext value is used; when the key is absent, Context keeps its
        // current value, and InitializeApplicationAsync appends it to the API URL.
        if (webContext != null && webContext.Length > 0) {
          SystemVariable.Context = webContext[0];
        }

        // DmsCommand使う前にSetInstance使う
        DmsCommand.SetInstance(new DrawingManagementParking.Common.DmsCommandParking());
        DmsComboBox.GlobalFlatStyle = FlatStyle.Standard;
        // UserInfo使う前にSetInstance使う
        UserInfo.SetInstance(new UserInfoParking());

        // 報告書独自のWebAPI設定

        CustomWebAPI.Login = WebAPIDefine.API_CUSTOM_01;  // ログインチェック API

        // Each assignment maps a CustomWebAPI slot to this client's endpoint constant; all of them
        // are set before InitializeApplicationAsync or sign-in sends any request.
        CustomWebAPI.DownloadPdf = WebAPIDefine.API_CUSTOM_03;

        CustomWebAPI.GetCurrentRecordInfoAPI = WebAPIDefine.API_CUSTOM_68;

        // 属性定義取得 API
        CustomWebAPI.M0003_ZokuseiMaster = WebAPIDefine.API_CUSTOM_39;
        // 採番取得 API
        CustomWebAPI.G0005_Saiban = WebAPIDefine.API_COMMON_107;

        // share設定
        CustomWebAPI.Shinsei = WebAPIDefine.API_CUSTOM_02;  // 新規申請 API
        CustomWebAPI.ShinseiCancel = WebAPIDefine.API_CUSTOM_06;  // 申請取消 API
        CustomWebAPI.Shonin = WebAPIDefine.API_CUSTOM_04;  // 承認 API
        CustomWebAPI.Sashimodoshi = WebAPIDefine.API_CUSTOM_05;  // 差戻し API
        CustomWebAPI.SelfApproval = WebAPIDefine.API_CUSTOM_73; // 自動承認 API

        CustomWebAPI.G0009_SeiTenkai = WebAPIDefine.API_COMMON_108;
        CustomWebAPI.SeiTenkai = WebAPIDefine.API_CUSTOM_61;

        CustomWebAPI.G0010_GyakuTenkai = WebAPIDefine.API_CUSTOM_60;
        CustomWebAPI.GyakuTenkai = WebAPIDefine.API_CUSTOM_62;

        CustomWebAPI.CsvOutput = WebAPIDefine.API_CUSTOM_07;

        CustomWebAPI.G0013_Customize = WebAPIDefine.API_COMMON_109;

        CustomWebAPI.G0017_CheckCountUp = WebAPIDefine.API_COMMON_110;

        CustomWebAPI.G0008_Indicator = WebAPIDefine.API_CUSTOM_78; // 帳票印刷・登録状況
        CustomWebAPI.AddFolder = WebAPIDefine.API_CUSTOM_80; // 【機能改善2023】B_014

        // The empty Program_Generic handler is attached only for the startup phase and detached
        // again just before the main window runs.
        DMSMessageBox.Generic += new DMSMessageBox.GenericEventHandler(Program_Generic);

        // A failure while creating the folder propagates to the outer catch and ends the
        // application.
        createPrivateDataFileFolder();

        StecLogger.Info("Start Program.Main");

        // 初期処理
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        P0006_SplashScreen splash = new P0006_SplashScreen();
        splash.Show();
        
        // InitializeApplicationAsync contains no await, so it runs to completion on this thread
        // and Result returns at once. False means the server was unreachable, maintenance mode is
        // on, another instance runs, or the versions differ. An exception inside surfaces here
        // wrapped in an AggregateException.
        Task<bool> preExecutor = InitializeApplicationAsync(splash);

        if (!preExecutor.Result)
          return;

        splash?.UpdateProgress(50,"P0008");
        
        // Reads UserID, PassWd, Ticket and Date from the ClickOnce activation query, if there is
        // one.
        getUserIDAndPasswd(ref userId, ref password, ref ticket, ref date);

        bool isLogin = true;
        // With no password, ticket authentication is tried only when a ticket was supplied; with
        // neither, isLogin stays false and the login dialog is shown. A supplied password is
        // authenticated instead and, on success, ticket info is written through DmsLoginTicket.
        if (string.IsNullOrWhiteSpace(password)) {
          isLogin = false;

          if (!string.IsNullOrWhiteSpace(ticket)) {
            isLogin = UserInfo.GetInstance().AuthenticateTicket(userId, ticket, date, "Program");
          }
        } else {
          isLogin = UserInfo.GetInstance().Authenticate(userId, password, SystemVariable.ApplicationLanguage, "Program");

          if (isLogin) {
            DmsLoginTicket dmsLoginTicket = new DmsLoginTicket();
            dmsLoginTicket.writeTicketInfo();
          }
        }

        if (!isLogin) {
          // The splash is hidden while the modal login dialog is up and shown again afterwards;
          // Cancel ends startup and any other result continues.
          splash.Hide();

          using ( var dialog = new G0001_Login() )
          {
            loginResult = dialog.ShowDialog();
            if ( loginResult == DialogResult.Cancel )
            {
              return;
            }
          }
        } else {
          // LastUserId is saved only for parameter-based sign-in; the dialog path does not touch
          // it here.
          Settings.Default.LastUserId = userId;
          Settings.Default.Save();
        }

        splash.Show();
        // DoEvents lets the re-shown splash repaint, since this thread pumps no messages until
        // Application.Run.
        Application.DoEvents();

        // 外部ユーザ判定, bug877対策で先に外部ユーザ判定を行う
        bool isExternalUser = ((UserInfoParking)UserInfo.GetInstance()).IsExternalUser();
        // Stored in the parking-specific SystemVariable, a different class from the SystemVariable
        // alias used elsewhere in this file.
        DrawingManagementParking.Data.SystemVariable.IsExternalUser = isExternalUser;


        //======================
        // メインメニューへ
        //======================
        if (((UserInfoParking)UserInfo.GetInstance()).IsNeedForcePasswordReset()) {
          //パスワード強制変更
          var frm = new DrawingManagementParking.Window.M0004P_Dialog();
          // The password dialog opens for the signed-in user with the reset forced; closing it
          // with anything other than OK ends the application.
          frm.LoginUserEdit = true;
          frm.ForceResetPassword = true;

          frm.ShowDialog();

          if (frm.DialogResult != DialogResult.OK) {
            return;
          }

        }

        // External users skip this check. For others, a true result from checkAccessLevel for the
        // login form with ADD shows E0101 with the administrator label and ends startup.
        if (!isExternalUser) {
          // 外部ユーザーでなければ、権限チェックの結果により終了
          if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0001_Login, DmsCommonConstValue.SECURITY.ADD)) {
            DMSMessageBox.ShowMessage("E0101", DmsLanguage.GetText(LabelId.Administrator));
            return;
          }
        }
        
        DMSMessageBox.Generic -= new DMSMessageBox.GenericEventHandler(Program_Generic);

        // Blocks until the main window closes, after which finally calls Application.Exit.
        Application.Run(new DrawingManagementParking.Window.G0002P_Main());

      } catch ( Exception ex ) {
          // Any exception from startup or the message loop that reaches here is handed to
          // DmsSendException, and the finally still runs.
          DmsSendException.doAsyncShow(ex, "Program");
        } finally {
          Application.Exit();
        }
    }

    /// <summary>
    /// アプリケーションを初期化します。
    /// </summary>
    /// <returns>初期処理の結果</returns>
    private static async Task<bool> InitializeApplicationAsync(P0006_SplashScreen splash) {
      // Splash progress advances through 0, 5, 10, 15, 20, 30 and 40 across these steps; Main
      // continues at 50.
      try {
        splash?.UpdateProgress(0,"P0001");

        // (1)アップグレード
        //       実行ファイルと共にscmplatform.exe.configファイルを直接コピーすればよいのだが
        //       変更する可能性を排除できないので、
        //       初回起動時、IsUpgradeフラグがfalseの場合、Upgradeメソッドで設定を読み込み、
        //       Saveメソッドで保存する。
        //　　　　新規アセンブリのバージョンを上げる際は、IsUpgradeフラグにtrueを設定する
        splash?.UpdateProgress(5,"P0002");

        // user.config ファイルの場所を確認
        string userconfig = ConfigurationManager.
            OpenExeConfiguration( ConfigurationUserLevel.PerUserRoamingAndLocal ).FilePath;
        StecLogger.Info("user.config ファイルパス:" + userconfig);

        // IsUpgrade is false on the first run with a fresh user.config. Upgrade then copies values
        // from the previous version's settings, and Save persists the flag so later starts skip
        // this step.
        if (!DrawingManagementParking.Properties.Settings.Default.IsUpgrade)
        {
          StecLogger.Info("user.config -------- Upgrade ------");
          DrawingManagementParking.Properties.Settings.Default.Upgrade();
          DrawingManagementParking.Properties.Settings.Default.IsUpgrade = true;
          DrawingManagementParking.Properties.Settings.Default.Save();
        }

        if (!DrawingManagement.Properties.Settings.Default.IsUpgrade)
        {
          StecLogger.Info("user.config -------- Upgrade ------");
          DrawingManagement.Properties.Settings.Default.Upgrade();

          Settings.Default.IsUpgrade = true;
          Settings.Default.Save();
        }

        // (2)ハンドラー登録
        Application.ApplicationExit += new EventHandler(application_ApplicationExit);
        // ThreadException covers exceptions escaping Windows Forms event handlers on the UI
        // thread, and UnhandledException covers other threads. Both handlers show the exception
        // and then call Application.Exit.
        Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(application_ThreadExceptionHandler);
        Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(thread_UnhandledExceptionEventHandler);

        splash?.UpdateProgress(10,"P0003");

        // DBから取得するデータ用のデータテーブルを作成
        DataTable mdt = new DataTable();
        // A one-row messages table holding E0127 is installed before the server is contacted, so
        // that entry exists if the connection fails. A successful response replaces the whole
        // table.
        mdt.Columns.Add("MESSAGE");
        mdt.Columns.Add("MESSAGE_ID");

        DataRow dr = mdt.NewRow();
        dr["MESSAGE"] = "接続先設定が誤っています。入力内容をご確認ください。";
        dr["MESSAGE_ID"] = "E0127";
        mdt.Rows.Add(dr);

        SystemTables.Messages = mdt;

        // メイン処理

        StecLogger.Info("WebAPI_Server=" + DrawingManagementParking.Properties.Settings.Default.WebAPI_Server);
        StecLogger.Info(string.Format("WebAPI_SecureFlg={0}",DrawingManagementParking.Properties.Settings.Default.WebAPI_SecureFlg));

        splash?.UpdateProgress(15,"P0004");

        bool   sflg = DrawingManagementParking.Properties.Settings.Default.WebAPI_SecureFlg;
        string url  = (sflg) ? "https://" + DrawingManagementParking.Properties.Settings.Default.WebAPI_Server : "http://" + DrawingManagementParking.Properties.Settings.Default.WebAPI_Server;
        SystemVariable.APIUrl = url + "/" + SystemVariable.Context;

        StecLogger.Info("APIUrl=" + SystemVariable.APIUrl);

        // *************************************************************************
        // HTTP 通信数制限 
        ServicePointManager.DefaultConnectionLimit = 2;

        // Zero stands for no server value; DmsHttpClient is changed below only for positive
        // values.
        int http_timeout = 0;
        int http_filesize = 0;

        string version = "0.0.0.0";

        // パックバージョン取得
        string serverVersion = "";
        Assembly assembly = Assembly.GetExecutingAssembly();
        AssemblyName assemblyName = assembly.GetName();
        // ClientVersion is the assembly version; SystemVersion is the ClickOnce deployment
        // version, or "local" when the app is not network deployed.
        SystemVariable.ClientVersion = versionStr(assemblyName.Version);
        SystemVariable.SystemVersion = getClickonceVersion();

        splash?.UpdateProgress(20,"P0005");

        // The request object is disposed at the end of this block, after every response field has
        // been copied out.
        using (DmsWebRequest wr = new DmsWebRequest(UserInfo.GetInstance(), "Program")) {
          wr.WebAPI = WebAPIDefine.API_COMMON_03;
          wr.PgId = "Program";

          // The post runs on the thread pool because this thread, which now owns the splash form's
          // synchronization context, blocks on Result, so DoPostAsync's continuations must not
          // need it.
          Task<bool> doPost = Task.Run(() => wr.DoPostAsync(false));

          // A false result makes this method return false without showing a message of its own.
          if (doPost.Result) {
            splash?.UpdateProgress(30,"P0005");
            // セキュリティレベルの取得
            SystemVariable.SecurityLv = wr.ResJson["systems"][TBM_SYSTEM.OPERATION_MODE.ToString()].ToString();

            // ワークフロー
            SystemVariable.WorkflowFlg = wr.ResJson["systems"][TBM_SYSTEM.WORKFLOW_MODE.ToString()].ToString();

            // メンテナンスフラグ
            SystemVariable.MaintenanceFlg = wr.ResJson["systems"][TBM_SYSTEM.MAINTENANCE_MODE.ToString()].ToString();

            //SML システムモード
            SystemVariable.SystemMode = wr.ResJson["systems"][TBM_SYSTEM.SML_MODE.ToString()].ToString();

            //iPadビューア　サムネイル最大表示数
            if (wr.ResJson["systems"][TBM_SYSTEM.METRO_SML_MODE.ToString()] == null) {
              // The METRO_SML_MODE entry takes priority, and IPAD_DISPLAY_MODE is read only when
              // that entry is absent. The int cast throws if the chosen value is missing or not
              // numeric.
              SystemVariable.ThumbnailDisplayLimitCount = (int)wr.ResJson["systems"][TBM_SYSTEM.IPAD_DISPLAY_MODE.ToString()];
            } else {
              SystemVariable.ThumbnailDisplayLimitCount = (int)wr.ResJson["systems"][TBM_SYSTEM.METRO_SML_MODE.ToString()];
            }

            // サイドバーのソリューション名を設定する
            DrawingManagementCommon.Properties.Settings.Default.SystemTitle = wr.ResJson["systemname"].ToString();

            // ラベルデータ,メッセージデータ,オプションデータ
            SystemTables.Labels   = JsonConvert.DeserializeObject<DataTable>(wr.ResJson["labels"].ToString());
            // Labels, messages and options are replaced wholesale, which discards the placeholder
            // E0127 row.
            SystemTables.Messages = JsonConvert.DeserializeObject<DataTable>(wr.ResJson["messages"].ToString());
            SystemTables.Options  = JsonConvert.DeserializeObject<DataTable>(wr.ResJson["options"].ToString());

            //帳票印刷条件品番切替えオプション
            OptionSettings.outSettings();

            // HTTPタイムアウト値
            http_timeout = int.Parse(wr.ResJson["httptimeout"].ToString());

            // HTTPファイル転送サイズ
            http_filesize = int.Parse(wr.ResJson["httpfilesize"].ToString());

            // 最新クライアントパッケージバージョン
            version = wr.ResJson["clientversion"].ToString();

            // 改訂履歴UID変数
            SystemVariable.ManualRecordId = wr.ResJson["manualrecordid"].ToString();

            //テスト環境かどうか
            SystemVariable.TestEnvironmentFlg = wr.ResJson["testenvFlg"].ToString();
            SystemVariable.TestEnvironmentColorCode = wr.ResJson["testenvColor"].ToString();

            //申請中更新メッセージ表示間隔（分）
            int tmpApprovalRequestUpdateInterval = 0;
            // An unparsable interval leaves 0, because TryParse sets its out value to 0 on
            // failure.
            string tmpApprovalRequestUpdateIntervalStr = wr.ResJson["approvalRequestUpdateInterval"].ToString();
            int.TryParse(tmpApprovalRequestUpdateIntervalStr, out tmpApprovalRequestUpdateInterval);
            SystemVariable.ApprovalRequestUpdateInterval = tmpApprovalRequestUpdateInterval;

            // サーバーバージョン取得
            serverVersion = wr.ResJson["systems"]["VERSION"]?.ToString();

            // サムネイルダウンロード関連
            JToken digest = wr.ResJson["thumbnailcertification"];
            // A missing thumbnailcertification object or key throws here and is rethrown to Main.
            SystemVariable.ThumbnailUserId = digest["USERID"].ToString();
            SystemVariable.ThumbnailPassword = digest["PASSWORD"].ToString();
          } else {
            //接続できない場合は抜ける
            return false;
          }
        }

        // サムネイル画像ダウンロード毎回更新だとtimeoutに注意
        SystemVariable.ThumbnailUri = ((DrawingManagementParking.Properties.Settings.Default.WebAPI_SecureFlg) ? "https://" + DrawingManagementParking.Properties.Settings.Default.WebAPI_Server : "http://" + DrawingManagementParking.Properties.Settings.Default.WebAPI_Server) + "/img/";
        // The Digest credentials are registered for the /img/ URI prefix, so ThumbnailClient
        // offers them only for requests under that location.
        CredentialCache credential = new CredentialCache();
        credential.Add(new Uri(SystemVariable.ThumbnailUri), "Digest", new NetworkCredential(SystemVariable.ThumbnailUserId, SystemVariable.ThumbnailPassword));
        SystemVariable.ThumbnailClient = new HttpClient(new HttpClientHandler { Credentials = credential });

        // A non-numeric httptimeout or httpfilesize would already have thrown at int.Parse above;
        // only positive values override DmsHttpClient.
        if (http_timeout > 0)
          DmsHttpClient.GetInstance().setTimeout(http_timeout);

        if (http_filesize > 0)
          DmsHttpClient.GetInstance().FileTransSize = http_filesize;

        splash?.UpdateProgress(40,"P0007");

        // メンテナンスモード
        if (SystemVariable.MaintenanceFlg.Equals("1")) {
          // Runs after the server's message table is loaded; only a flag of exactly "1" stops
          // startup.
          DMSMessageBox.ShowMessage("C0016");
          return false;
        }

        // プロセス起動チェック
        if (getPrevInstance()) {
          // Called with its default argument. True, which includes a missing or mismatched
          // BaseProcessName, stops startup after the message is shown.
          DMSMessageBox.ShowMessage("C0012");
          return false;
        }

        // clientとserverのmajor,minorのバージョンの整合確認
        bool versionCheck = CheckVersionDiff(assemblyName.Version, serverVersion);
        // A missing VERSION entry gives a null serverVersion, which CheckVersionDiff accepts. On a
        // mismatch, E0130 is shown with the assembly title and the server version.
        if (!versionCheck) {
          AssemblyTitleAttribute asmTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));

          DMSMessageBox.ShowMessage("E0130",
            asmTitle.Title, serverVersion);

          return false;
        }

      } catch (Exception) {
        // Rethrows unchanged; the exception reaches Main through Result.
        throw;
      }

      return true;

    }

    /// <summary>
    /// server側とclient側のAssemblyのMajor,Minorバージョンを比較
    /// </summary>
    /// <param name="clientVersion">クライアントのバージョン</param>
    /// <param name="serverVersion">サーバーのバージョン</param>
    /// <returns>true:OK、false:NG</returns>
    private static bool CheckVersionDiff(Version clientVersion, string serverVersion) {
      try {
        if (string.IsNullOrWhiteSpace(serverVersion)) return true;

        // ドットが無ければそのまま通す
        string[] arr = serverVersion.Split('.');
        if (arr.Length < 2) return true;

        // 文字列分解して{server}部分数値変換
        int serverMajor = int.Parse(arr[0]);
        int serverMinor = int.Parse(arr[1]);

        // major,minorの整合確認
        if (!(clientVersion.Major == serverMajor)) return false;
        if (!(clientVersion.Minor == serverMinor)) return false;
      } catch (Exception ex) {
        StecLogger.Fatal(ex);
        return false;
      }
      return true;
    }

    /// <summary>
    /// クライアントのバージョンチェック
    /// クライアントが持っているアセンブリのバージョンと
    /// 新クライアントパッケージバージョンを比較する
    /// </summary>
    /// <param name="version">新クライアントパッケージバージョン</param>
    private static bool checkVersion(string version) {
      // Returns true only when the assembly version is at least the given four-part version.
      // Otherwise, including for a malformed string, message C0013 is shown with both versions.
      bool result = false;

      // バージョンチェック
      Assembly assembly = Assembly.GetExecutingAssembly();
      AssemblyName assemblyName = assembly.GetName();

      StecLogger.InfoFormat("check version");

      StecLogger.InfoFormat("-----------------------------------------------------");

      StecLogger.InfoFormat("{0} version {1}", assemblyName.Name, assemblyName.Version);

      StecLogger.InfoFormat("web setting version {0}", version);

      StecLogger.InfoFormat("-----------------------------------------------------");


      // 入力チェック
      // 0.0.0.0～99999.99999.99999.99999までのバージョンﾁｪｯｸ
      string p = @"^([1-9]\d{0,4}|0)(\.(([1-9]\d{0,4})|0)){3}";
      bool m = Regex.IsMatch(version, p);

      if (m) {
        // 正規表現の結果が部分一致ならチェック
        try {
          string[] vers = version.Split('.');
          int[] serverVersion = vers.Select(int.Parse).ToArray();

          if (assemblyName.Version >= new Version(serverVersion[0], serverVersion[1], serverVersion[2], serverVersion[3])) {
            result = true;
          }


        } catch (Exception ex) {

          StecLogger.Fatal(ex);

        }

      }

      // アセンブリバージョンが新クライアントパッケージバージョンより古い場合、メッセージ出力
      if (!result) {
        string messageId = "C0013";
        string[] messageArgs = new string[2] { assemblyName.Version.ToString(), version };
        DMSMessageBox.ShowMessage(messageId, messageArgs);
      }
      return result;
    }

    /// <summary>
    /// サーバからの応答
    /// </summary>
    /// <param name="res">サーバからの応答</param>
    private static void getResult(JObject res) {
      // Replaces the label and message tables from the response's labels and messages entries and
      // logs the response at debug level.
      StecLogger.Debug(res);

      SystemTables.Labels   = JsonConvert.DeserializeObject<DataTable>(res["labels"].ToString());
      SystemTables.Messages = JsonConvert.DeserializeObject<DataTable>(res["messages"].ToString());

      StecLogger.Debug(res["labels"]);
    }

    /// <summary>
    /// Sets PrivateDataFileFolder to LocalApplicationData\CompanyName\ProductName, taken from the
    /// assembly attributes, and creates the folder if it is absent; CreateDirectory also creates
    /// missing parent folders.
    /// </summary>
    private static void createPrivateDataFileFolder() {
      try {

        // 個人データ用フォルダを作成。
        SystemVariable.PrivateDataFileFolder = Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
          Application.CompanyName, Application.ProductName);

        // ApplicationDataにUpload用ファイル保存のために必要
        if (!Directory.Exists(SystemVariable.PrivateDataFileFolder)) {
          Directory.CreateDirectory(SystemVariable.PrivateDataFileFolder);
        }

      } catch {
        throw;
      }
    }
    /// <summary>
    /// Empty handler; attaching it and detaching it in Main are its only uses in this file.
    /// </summary>
    static void Program_Generic(object sender,DmsGenericEventArgs e) {
    }

    /// <summary>
    /// アプリケーションが終了します。
    /// </summary>
    private static void application_ThreadExceptionHandler(object sender,System.Threading.ThreadExceptionEventArgs e) {
      // Logs the event, shows the exception through DMSMessageBox and calls Application.Exit in
      // finally, so the application closes even if showing the message throws.
      try {
        StecLogger.Fatal("ThreadExceptionEvent Start");

        DMSMessageBox.ShowMessage(e.Exception);
      } finally {
        StecLogger.Fatal("ThreadExceptionEvent 発生によりアプリケーションを強制終了しました。");
        StecLogger.Fatal("ThreadExceptionEvent end");

        Application.Exit();
      }
    }

    /// <summary>
    /// アプリケーションが終了します。
    /// </summary>
    private static void thread_UnhandledExceptionEventHandler(object sender,UnhandledExceptionEventArgs e) {
      try {
        StecLogger.Fatal("UnhandledExceptionEvent Start");

        // Same pattern for exceptions raised on any thread; the exit in finally runs whether or
        // not the message could be shown.
        Exception ex = (Exception)( e.ExceptionObject );
        DMSMessageBox.ShowMessage(ex);

      } finally {
        StecLogger.Fatal("UnhandledExceptionEvent 発生によりアプリケーションを強制終了しました。");
        StecLogger.Fatal("UnhandledExceptionEvent End");

        Application.Exit();
      }
    }

    /// <summary>
    /// アプリケーションが終了する時の処理
    /// </summary>
    /// <param name="sender">イベントの送信元のオブジェクト</param>
    /// <param name="e">イベントの引数を格納する EventArgs</param>
    private static void application_ApplicationExit(object sender,EventArgs e) {
      // The first call logs the start and end banners and sets isApplicationExit. Any later call
      // returns at once, and its finally leaves the flag true, so the banners are written once per
      // process.
      try {
        // パスワード設定変更後に、アプリケーション再起動に
        // より、だぶってしまわないように
        // フラグ.
        if (isApplicationExit) {
          return;
        }
        StecLogger.Info("***********************************************************************");
        StecLogger.Info("application_ApplicationExit：アプリケーションの終了処理を開始します。");

      } catch ( Exception ex ) {
        StecLogger.Fatal(ex);
      } finally {
        if (isApplicationExit == false) {
          StecLogger.Info("application_ApplicationExit:アプリケーションが終了しました。");
          StecLogger.Info("***********************************************************************");
        }
        isApplicationExit = true;
      }
    }

    /// <summary>
    /// True when a debugger is attached or the app was deployed by ClickOnce; false only when
    /// neither holds.
    /// </summary>
    private static bool isExecuteClickOnce() {
      bool ret = true;

      try {
        // デバッグ中でなく、ネットワーク展開中でもない場合
        if (!Debugger.IsAttached && !ApplicationDeployment.IsNetworkDeployed) {
          ret = false;
        }
      } catch {
        throw;
      }

      return ret;

    }

    /// <summary>
    /// プロセスを起動済みかチェックします
    /// </summary>
    /// <param name="checkFullPath">ファイルパスもチェックする</param>
    /// <returns>起動状態の判定</returns>
    public static bool getPrevInstance(bool checkFullPath = true) {      
      // Returns true when startup should stop: BaseProcessName is missing from app settings, the
      // current process name (outside vshost) differs from it, or another process of that name
      // started no later than this one. Example: when A starts before B, B finds A and returns
      // true, while A sees a later start time and continues.
      bool result = false;

      try {


        string[] strBaseProcessName = ConfigurationManager.AppSettings.GetValues("BaseProcessName");

        if (strBaseProcessName == null) {
          DMSMessageBox.ShowMessage("C0011");
          return true;
        }

        // 現在のプロセス
        Process current = Process.GetCurrentProcess();

        // Processes whose name contains vshost skip the name check and are left out of the search
        // below.
        if (current.ProcessName.IndexOf("vshost") == -1) {
          if (current.ProcessName.Equals(strBaseProcessName[0]) == false) {
            DMSMessageBox.ShowMessage("C0011");
            return true;
          }
        }

        // 同じプロセス名のプロセスを取得する
        IEnumerable<Process> processes = System.Diagnostics.Process.GetProcessesByName(strBaseProcessName[0]).AsEnumerable().Where(p => p.ProcessName.IndexOf("vshost") == -1);

        // プロセスの情報
        StecLogger.InfoFormat("starting process");

        StecLogger.InfoFormat("-----------------------------------------------------");

        StecLogger.InfoFormat("  process name    = {0}", current.ProcessName);

        StecLogger.InfoFormat("  file name       = {0}", current.MainModule.FileName);

        StecLogger.InfoFormat("  module name     = {0}", current.MainModule.ModuleName);


        // クリックワンで起動した時のみアプリケーションのバージョン情報を表示することにする
        // 「System.InvalidOperationException が未処理です」という例外が発生
        if (ApplicationDeployment.IsNetworkDeployed) {
          ApplicationDeployment currentApDeployment = ApplicationDeployment.CurrentDeployment;

          StecLogger.InfoFormat("  click once ver. = {0}", currentApDeployment.CurrentVersion.ToString());
        }

        StecLogger.InfoFormat("-----------------------------------------------------");

        foreach (Process value in processes) {
          // プロセスIDが違っていたら
          if (value.Id != current.Id) {

            // プロセス開始日付チェック 
            try {
            // Equal start times also count, so two instances started at the same instant both
            // return true.
            if (DateTime.Compare(value.StartTime, current.StartTime) <= 0) {

              StecLogger.Info("過去に起動されたプロセス有り");

              // プロセスの情報
              StecLogger.InfoFormat("executing process");

              StecLogger.InfoFormat("-----------------------------------------------------");

              StecLogger.InfoFormat("  process name  = {0}", value.ProcessName);

              StecLogger.InfoFormat("  file name     = {0}", value.MainModule.FileName);

              StecLogger.InfoFormat("  module name   = {0}", value.MainModule.ModuleName);

              StecLogger.InfoFormat("-----------------------------------------------------");

              StecLogger.Info("条件一致：Trueを設定");

              result = true;
              break;
            }
            } catch (System.ComponentModel.Win32Exception) {
              // 他ユーザーのプロセスは参照できないため対象外とする
            }
          }
        }

        return result;

      } catch (Exception ex) {
        throw ex;
      }

    }

    /// <summary>
    /// アプリケーションパラメータからユーザーIDとパスワードを取得する。
    /// </summary>
    /// <param name="a_strUSERID">取得したユーザーID</param>
    /// <param name="a_strPWD">取得したパスワード</param>
    /// <param name="a_strTICKET">取得したチケット</param>
    /// <param name="a_strSHORIDATE">取得した処理日</param>
    private static void getUserIDAndPasswd(ref string a_strUSERID,ref string a_strPWD,ref string a_strTICKET,ref string a_strSHORIDATE) {
      // Only ClickOnce network-deployed launches are read; otherwise all four refs keep their
      // values. Keys are matched case-sensitively, and a repeated key's values come back
      // comma-joined from NameValueCollection.Get.
      NameValueCollection nvc = new NameValueCollection();
      try {
        // クエリ列の取得
        if (ApplicationDeployment.IsNetworkDeployed) {
          // ApplicationDeployment.CurrentDeployment.ActivationUri.Query から
          // あなたの情報が取得できました。とかそんな感じ
          string currentActiveUriQuery =
              ApplicationDeployment.CurrentDeployment.ActivationUri.Query;

          // 先頭の ? を除くためにここで1文字目から切り取る。もしくは
          // ?を含めた上でParseQueryStringを実行しないのであれば
          // currentActiveUriQueryを渡すときにさらに
          // .Substringする必要があります。
          nvc = HttpUtility.ParseQueryString(currentActiveUriQuery);

          foreach (String key in nvc.AllKeys) {
            if (key.Equals("UserID")) {
              a_strUSERID = nvc.Get(key);
            }
            if (key.Equals("PassWd")) {
              a_strPWD = nvc.Get(key);
            }
            if (key.Equals("Ticket")) {
              a_strTICKET = nvc.Get(key);
            }
            if (key.Equals("Date")) {
              a_strSHORIDATE = nvc.Get(key);
            }
          }
        }
      } catch (NullReferenceException nex) {
        // A NullReferenceException, as when ActivationUri is null, is logged, and any parameters
        // read so far are kept.
        StecLogger.Log(nex);
      } catch {
        throw;
      }
    }

    /// <summary>
    /// ClickOnce版でリリースしているバージョンを取得する
    /// ver.09.05.001.0008
    /// </summary>
    /// <returns></returns>
    private static string getClickonceVersion() {
      // Returns "local" outside ClickOnce; otherwise the deployment version as four dot-separated
      // numbers.
      if (!ApplicationDeployment.IsNetworkDeployed) return "local";

      Version ver = ApplicationDeployment.CurrentDeployment.CurrentVersion;

      return versionStr(ver);
    }

    private static string versionStr(Version version) {
      return version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString() + "." + version.Revision.ToString();
    }
  }
}
