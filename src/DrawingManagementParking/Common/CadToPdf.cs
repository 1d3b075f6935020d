/*
 * Prepares the local pieces needed to convert CAD drawings to PDF through a console program, then
 * runs that conversion for each file. GetPdfConvertScript detects the installed edition from a
 * text file under AutoCadSettingDirPath or from the configured executable paths. It then loads the
 * init tables from the web API, picks the plot settings folder and downloads one .scr script per
 * AUTOCAD_SCRIPT value, with the script's fifth line set to the paper size. GetInitFile downloads
 * the plot settings files, and CheckConsoleExists checks the scripts, the settings files and the
 * console path, writing the text file if it is absent. ConvertCadToPdf launches the console for
 * each file and sorts the results into upload, delete and error collections. These steps share
 * state through StaticVariable (AutoCadType, AutoCadPlotFolderPath, CADToPDFScript,
 * AutoCadPlotFilePath) and the instance tables, so each later call relies on the earlier ones
 * having run on the same instance.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using static DrawingManagementParking.Const.Enums;
using Stec.Common.Log;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using static System.Diagnostics.Process;

namespace DrawingManagementParking.Common
{
    #region [CAD→PDF変換クラス]
    /// <summary>
    /// CAD→PDF変換クラス
    /// </summary>
    public class CadToPdf
    {
        #region プロパティ

        /// <summary>
        /// Folder that holds both the console path text file and the isolated profile folder;
        /// CheckConsoleExists creates it when it is missing.
        /// </summary>
        private const string AutoCadSettingDirPath = "C:\\Synchro\\";
        private const string ProfileName = "Synchro";
        /// <summary>
        /// Sent as OS_LANGUAGE by GetAutoCadSize; JPN is chosen only when the plot folder path
        /// contains its lower-case form.
        /// </summary>
        private const string OsLanguageJpn = "JPN";
        private const string OsLanguageEng = "ENG";

        /// <summary>
        /// Text file whose first line is the console executable path. CheckConsoleExists writes it
        /// from configuration if it is absent, GetAutoCadType reads it to tell the editions apart,
        /// and ConvertCadToPdf launches whatever path it holds.
        /// </summary>
        private readonly string AutoCADConsoleFilePath = System.IO.Path.Combine(AutoCadSettingDirPath, "AutoCADConsolePath.txt");
        /// <summary>
        /// Passed after ProfileName with /isolate, so each conversion runs under this profile
        /// folder.
        /// </summary>
        private readonly string AutoCADProfilePath = System.IO.Path.Combine(AutoCadSettingDirPath, "TempProfile");

        //CAD→PDF変換サイズ項目マスタテーブル
        private DataTable convFileSizeTable = new DataTable();

        //CAD→PDF変換印刷初期設定ファイル名テーブル
        private DataTable cadInitFileTable = new DataTable();

        //CAD→PDF変換印刷設定ファイル格納先情報テーブル
        private DataTable cadSetFilePathTable = new DataTable();

        /// <summary>
        /// JSONリクエスト定義
        /// </summary>
        private enum JSON_REQ
        {
            /// <summary>
            /// Member names are sent as request parameter keys through ToString(), so renaming a
            /// member changes the key the server receives.
            /// </summary>
            OS_LANGUAGE,
            FILE_NAME,
            FILE_TYPE,
            AUTOCAD_TYPE,
            PROC_TYPE
        }

        /// <summary>
        /// JSONのレスポンス定義
        /// </summary>
        private enum JSON_RES
        {
            /// <summary>
            /// Names used as keys to deserialize tables out of the web API response.
            /// </summary>
            CAD_CONVERT_SIZE_LIST,
            CAD_INIT_FILE_LIST,
            CAD_SETTING_FILE_PATH
        }

        /// <summary>
        /// 処理区分定義
        /// </summary>
        private enum PROC_TYPE
        {
            /// <summary>
            /// Sent as the PROC_TYPE parameter to the same init-data API: LOAD_INIT returns the
            /// file-name and settings-path tables, and LOAD_SIZE returns the paper-size table.
            /// </summary>
            LOAD_INIT,
            LOAD_SIZE
        }

        #endregion プロパティ

        /// <summary>
        /// Returns true without doing anything when no edition is detected or no plot folder
        /// exists. Returns false when required tables are missing, a script lacks its size entry,
        /// or a download fails. Must run before GetInitFile, CheckConsoleExists and
        /// ConvertCadToPdf, which read the state it sets.
        /// </summary>
        public bool GetPdfConvertScript()
        {
            //AutoCADケース分け  AutoCAD非インストールユーザは変換しないのでダウンロード不要
            if (GetAutoCadType().Equals(AutoCadType.NONE))
            {
                // Cleared so that GetInitFile, which checks this folder, also skips its downloads.
                StaticVariable.AutoCadPlotFolderPath = string.Empty;
                StecLogger.Info("AutoCAD未インストールユーザのため各種ファイルはダウンロード不要");
                return true;
            }

            //結果
            bool result = true;

            //CAD→PDF変換サイズ項目マスタテーブル
            var convFileSizeDic = new Dictionary<string, string>();

            //初期設定情報取得
            GetInitData();

            //取得テーブル確認
            if (cadInitFileTable == null || cadSetFilePathTable == null || cadSetFilePathTable.Rows.Count == 0)
            {
                // Both tables start as empty DataTables, so a failed or rejected LOAD_INIT request
                // leaves cadSetFilePathTable with zero rows and ends here.
                StecLogger.Fatal("AutoCADクライアント変換に必要な情報を取得できませんでした。");
                return false;
            }
            //AutoCAD言語判定
            GetAutoCadLanguage();

            //AutoCADの印刷設定フォルダ
            if (string.IsNullOrWhiteSpace(StaticVariable.AutoCadPlotFolderPath))
            {
                //AutoCADなければ何もしない
                return true;
            }

            //CAD→PDF変換サイズ項目マスタ取得
            GetAutoCadSize();

            //ディクショナリに取得したテーブル情報を入れる
            foreach (DataRow convertFileSizeRow in convFileSizeTable.Rows)
            {
                // Each KOMOKU_ID must match an AUTOCAD_SCRIPT member name, because the lookups
                // below use Enum.GetName. A duplicate ID makes Add throw, and no try surrounds
                // this loop. If GetAutoCadSize failed, the table has no rows and the first script
                // lookup below returns false.
                convFileSizeDic.Add(convertFileSizeRow["KOMOKU_ID"].ToString(), convertFileSizeRow["KOMOKU_NAME"].ToString());
            }

            //scrファイルの生成先ディレクトリ
            var fileBasePath = DrawingManagementCommon.Data.SystemVariable.PrivateDataFileFolder +
                               System.IO.Path.DirectorySeparatorChar +
                               DrawingManagementCommon.Data.UserInfo.GetInstance().UserId +
                               System.IO.Path.DirectorySeparatorChar + "PDFCONVERTSETTING";

            //scrファイルの生成先ディレクトリが存在しない場合は作成する
            if (!Directory.Exists(fileBasePath))
            {
                // Per-user folder, e.g. <PrivateDataFileFolder>\<UserId>\PDFCONVERTSETTING, reused
                // on every run as the download target for all scripts.
                Directory.CreateDirectory(fileBasePath);
            }

            //スクリプト種類分ループ
            foreach (AUTOCAD_SCRIPT paperSize in Enum.GetValues(typeof(AUTOCAD_SCRIPT)))
            {
                // Enum.GetValues yields members in value order, and each downloaded path is
                // appended in that order. This is what lets ConvertCadToPdf index CADToPDFScript
                // by casting AUTOCAD_SCRIPT to int, as long as the list started empty and member
                // values run from zero without gaps. For example, the A3 member downloads
                // "A3.scr".
                var enumPaperSize = Enum.GetName(typeof(AUTOCAD_SCRIPT), paperSize);
                var downloadfileName = $"{enumPaperSize}.scr";
                try
                {
                    //スクリプトファイルダウンロード
                    using (var request = new DmsWebRequest(UserInfo.GetInstance(), ToString()))
                    {
                        request.WebAPI = WebAPIDefine.DmsDownloadScriptWebAPI;
                        request.ProcId = ProcDefine.PID_PK2003;
                        request.SetParams(JSON_REQ.FILE_NAME.ToString(), downloadfileName);
                        request.SetParams(JSON_REQ.FILE_TYPE.ToString(), "script");

                        //Webから.scrファイル取得
                        var task = request.DoDownload(fileBasePath, downloadfileName, false, false);
                        // .Result blocks until the download finishes. A false result and a
                        // non-empty ResMessageId both end the loop with the same E0003 message and
                        // a false result.
                        if (task.Result)
                        {
                            if (string.IsNullOrWhiteSpace(request.ResMessageId))
                            {
                                //ダウンロードした.scrファイルパスを生成
                                var filePathScr = fileBasePath + Path.DirectorySeparatorChar + downloadfileName;
                                //作成したスクリプトファイルパスを保持
                                StaticVariable.CADToPDFScript.Add(filePathScr);

                                // The path was recorded before this existence check, so an entry
                                // is added even if no file appears.
                                if (File.Exists(filePathScr))
                                {
                                    // Scripts are read and written as Shift_JIS. The fifth line
                                    // (index 4) is replaced whole, so a script with fewer than
                                    // five lines throws and lands in the catch below. For A2, that
                                    // line becomes the KOMOKU_NAME of the size row whose KOMOKU_ID
                                    // is "A2".
                                    var filePathScripts = File.ReadAllLines(filePathScr, Encoding.GetEncoding("Shift_JIS"));
                                    // With no size entry for this script name, the method returns
                                    // false at once and skips the remaining scripts; scripts
                                    // already handled stay in CADToPDFScript.
                                    if (convFileSizeDic.ContainsKey(enumPaperSize))
                                    {
                                        //ダウンロードした.scrファイルの5行目に対象ファイルの用紙サイズを置換
                                        filePathScripts[4] = convFileSizeDic[enumPaperSize];

                                        //置換済みの内容で.scrファイルを上書き
                                        File.WriteAllLines(filePathScr, filePathScripts, Encoding.GetEncoding("Shift_JIS"));
                                    }
                                    else
                                    {
                                        //マップが生成されていなかったら変換失敗
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                // Same message as the other two failure branches. The break stops
                                // further scripts, so CADToPDFScript keeps only the scripts
                                // processed so far.
                                object[] messageArray =
                                {
                                    DmsLanguage.GetText(LabelId.Auto135),
                                    "PDF変換用スクリプトダウンロード"
                                };
                                DMSMessageBox.ShowMessage("E0003", messageArray);
                                result = false;
                                break;
                            }
                        }
                        else
                        {
                            object[] messageArray =
                            {
                                DmsLanguage.GetText(LabelId.Auto135),
                                "PDF変換用スクリプトダウンロード"
                            };
                            DMSMessageBox.ShowMessage("E0003", messageArray);
                            result = false;
                            break;
                        }
                    }
                }
                catch
                {
                    // Any exception in the download, read or rewrite is reported with the same
                    // message instead of being rethrown; this includes the index 4 write.
                    object[] messageArray =
                    {
                        DmsLanguage.GetText(LabelId.Auto135),
                        "PDF変換用スクリプトダウンロード"
                    };
                    DMSMessageBox.ShowMessage("E0003", messageArray);
                    result = false;
                    break;
                }
            }
            // True unless a download failed, the server returned a message or an exception
            // occurred; the missing-size case already returned false earlier.
            return result;
        }

        /// <summary>
        /// AutoCADのインストール種類判断
        /// </summary>
        private DrawingManagementParking.Const.Enums.AutoCadType GetAutoCadType()
        {
            //設定ファイルからAutoCADのインストールフォルダを取得
            var acInstallVersions = ConfigurationManager.AppSettings.GetValues("ProgramAccoreconsolePath")[0]
                                    .Split('\\', '/');
            // Segment 3 of the configured path, split on either slash, names the install folder.
            // For a hypothetical C:\A\B\AutoCAD X\accoreconsole.exe the parts are C:, A, B and
            // AutoCAD X, so installVersion is "AutoCAD X". A configured path with fewer than four
            // segments throws here.
            var installVersion = acInstallVersions[3]; //20**部分

            //設定ファイルからAutoCADLTのインストールフォルダを取得
            var acInstallVersionLts = ConfigurationManager.AppSettings.GetValues("ProgramAccoreconsolePathLt")[0]
                                      .Split('\\', '/');
            // Same rule applied to the LT path, giving the folder name that marks an LT install.
            var installVersionLt = acInstallVersionLts[3]; //20**部分

            // Reset first, so a failed detection returns NONE rather than a value left from an
            // earlier call.
            StaticVariable.AutoCadType = DrawingManagementParking.Const.Enums.AutoCadType.NONE;

            if (Directory.Exists(Path.GetDirectoryName(AutoCADConsoleFilePath)))
            {
                //AutoCADインストール先のパス取得し書かれてるバージョンでAutoCADの種類を判断
                if (File.Exists(AutoCADConsoleFilePath))
                {
                    using (var reader = new StreamReader(AutoCADConsoleFilePath, Encoding.GetEncoding("Shift_JIS")))
                    {
                        var fileInfo = new FileInfo(AutoCADConsoleFilePath);
                        //AutoCADのインストールフォルダ
                        if (fileInfo.Length > 0)
                        {
                            // Only the first line is used, split on backslash only. The first
                            // segment containing "AutoCAD" decides the result, and the method
                            // returns there even when that segment matches neither configured
                            // folder, leaving NONE.
                            var beforeAcFilePaths = reader.ReadLine().Trim().Split('\\');
                            foreach (var acPath in beforeAcFilePaths)
                            {
                                if (acPath.Contains("AutoCAD"))
                                {
                                    if (acPath.Equals(installVersion))
                                    {
                                        StaticVariable.AutoCadType = DrawingManagementParking.Const.Enums.AutoCadType.STANDARD;
                                    }
                                    else if (acPath.Equals(installVersionLt))
                                    {
                                        StaticVariable.AutoCadType = DrawingManagementParking.Const.Enums.AutoCadType.LT;
                                    }
                                    else
                                    {
                                        // Logged at fatal level, but the return below still yields
                                        // NONE, which GetPdfConvertScript treats as no install.
                                        StecLogger.Fatal("GetAutoCadTypeメソッド内で指定のAutoCADが使用されていないことを検知しました。バージョン： " + acPath);
                                    }
                                    return StaticVariable.AutoCadType;
                                }
                            }
                        }
                    }
                }
            }
            //txtファイルで判断できない場合はインストール先の存在で判断
            if (System.IO.File.Exists(ConfigurationManager.AppSettings.GetValues("ProgramAccoreconsolePath")[0]))
            {
                // Reached when the folder or text file is missing, the file is empty, or its first
                // line has no AutoCAD segment. The standard executable is checked before the LT
                // one, and NONE stays if neither exists.
                StaticVariable.AutoCadType = DrawingManagementParking.Const.Enums.AutoCadType.STANDARD;
            }
            else if (System.IO.File.Exists(ConfigurationManager.AppSettings.GetValues("ProgramAccoreconsolePathLT")[0]))
            {
                StaticVariable.AutoCadType = DrawingManagementParking.Const.Enums.AutoCadType.LT;
            }
            return StaticVariable.AutoCadType;
        }

        /// <summary>
        /// 初期設定情報取得
        /// </summary>
        private void GetInitData()
        {
            //初期ファイル取得用
            using (var request = new DmsWebRequest(UserInfo.GetInstance(), ToString()))
            {
                // Sends PROC_TYPE=LOAD_INIT. On success it fills cadInitFileTable (names of the
                // settings files GetInitFile downloads) and cadSetFilePathTable (plot folder
                // templates that GetAutoCadLanguage reads).
                request.WebAPI = WebAPIDefine.DmsAcPdfInitDataWebAPI;
                request.ProcId = ProcDefine.PID_PK2003;
                request.SetParams(JSON_REQ.PROC_TYPE.ToString(), PROC_TYPE.LOAD_INIT.ToString());
                var task = request.DoPostAsync(false, "");
                if (task.Result)
                {
                    // On a failed request or a server message, both tables keep their previous
                    // contents, which start as empty tables; GetPdfConvertScript checks them
                    // afterward.
                    if (string.IsNullOrWhiteSpace(request.ResMessageId))
                    {
                        //ファイル名情報
                        cadInitFileTable = request.DeserializeObject<DataTable>(JSON_RES.CAD_INIT_FILE_LIST.ToString());

                        //設定ファイルパス情報
                        cadSetFilePathTable = request.DeserializeObject<DataTable>(JSON_RES.CAD_SETTING_FILE_PATH.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// AutoCAD存在チェック
        /// </summary>
        public bool CheckConsoleExists()
        {
            var publishPath = string.Empty;
            // Uses the edition that GetAutoCadType stored; NONE shows EP0052 and returns false.
            switch (StaticVariable.AutoCadType)
            {
                case DrawingManagementParking.Const.Enums.AutoCadType.STANDARD:
                    publishPath = ConfigurationManager.AppSettings.GetValues("ProgramAccoreconsolePath")[0];
                    break;
                case DrawingManagementParking.Const.Enums.AutoCadType.LT:
                    publishPath = ConfigurationManager.AppSettings.GetValues("ProgramAccoreconsolePathLT")[0];
                    break;
                default:
                    DMSMessageBox.ShowMessage("EP0052");
                    return false;
            }

            var fileInfo = new FileInfo(AutoCADConsoleFilePath);

            //スクリプト
            var scrValue = StaticVariable.CADToPDFScript.Count > 0
                ? StaticVariable.CADToPDFScript[0]
                : string.Empty;

            // Only the first script entry and the first plot settings file are checked, each for a
            // non-blank path and an existing file; EP0050 and EP0051 report these two cases.
            if (string.IsNullOrWhiteSpace(scrValue) || !File.Exists(scrValue))
            {
                DMSMessageBox.ShowMessage("EP0050");
                return false;
            }

            //印刷設定ファイル
            var filePathValue = StaticVariable.AutoCadPlotFilePath.Count > 0
                ? StaticVariable.AutoCadPlotFilePath[0]
                : string.Empty;
            if (string.IsNullOrWhiteSpace(filePathValue) || !File.Exists(filePathValue))
            {
                DMSMessageBox.ShowMessage("EP0051");
                return false;
            }

            //フォルダ作成
            if (!Directory.Exists(Path.GetDirectoryName(AutoCADConsoleFilePath)))
            {
                // Creates the settings folder so the text file can be written on a first run.
                Directory.CreateDirectory(Path.GetDirectoryName(AutoCADConsoleFilePath));
            }

            //txtファイルないと実行できないから作成でACインストール先のパスを書き込む
            if (!File.Exists(AutoCADConsoleFilePath))
            {
                // On first use, the configured executable path is written as the file's only
                // content. Once the file exists, its content wins over configuration on later
                // calls.
                File.WriteAllText(AutoCADConsoleFilePath, publishPath, Encoding.GetEncoding("Shift_JIS"));
            }
            else
            {
                using (var reader = new StreamReader(AutoCADConsoleFilePath, Encoding.GetEncoding("Shift_JIS")))
                {
                    // An empty file stops here with EP0049. Otherwise its trimmed first line
                    // replaces the configured path for the final check.
                    if (fileInfo.Length == 0)
                    {
                        var messageArgs = new [] { "ファイルパスが取得できませんでした" };
                        DMSMessageBox.ShowMessage("EP0049", messageArgs);
                        return false;
                    }

                    //txtファイルに書かれたパスを取得
                    publishPath = reader.ReadLine().Trim();
                }
            }

            //txtファイルに書かれたパスからファイル存在チェック(参照はこれ)
            if (File.Exists(publishPath))
            {
                // The check uses the same path ConvertCadToPdf will later launch, so passing here
                // means that path existed at this point.
                return true;
            }
            else
            {
                var messageArgs = new [] { publishPath };
                DMSMessageBox.ShowMessage("EP0049", messageArgs);
                return false;
            }
        }

        #region [CAD→PDF変換]
        /// <summary>
        /// CAD→PDF変換
        /// </summary>
        /// <param name="convertFilePathDic">CAD変換対象ファイルのパス(ファイルID, パス)</param>
        /// <param name="targetFileList">CAD変換対象ファイルリスト</param>
        /// <param name="targetFileInfo">対象の管理票を引っ張るため</param>
        /// <param name="errDic">変換失敗対象レコードID</param>
        /// <param name="convertFileList">変換後ファイル名リスト</param>
        /// <param name="convertDeleteFileList">変換前のローカル削除用ファイルリスト</param>
        public void ConvertCadToPdf(Dictionary<string, string> convertFilePathDic, DataTable targetFileList, DataTable targetFileInfo, ref Dictionary<string, string> errDic, ref List<DmsFileUploadItem> convertFileList, ref List<DmsFileUploadItem> convertDeleteFileList)
        {
            string publishPath;
            string returnCode;

            //CAD→PDF変換プロセスタイムアウト時間
            int cadConvertTimeOut = int.Parse(ConfigurationManager.AppSettings.GetValues("ConvertPdfTimeOut")[0]);

            //txtファイルからaccoreconsoleのパスを取得
            using (var reader = new StreamReader(AutoCADConsoleFilePath, Encoding.GetEncoding("Shift_JIS")))
            {
                // Reads the console path from the text file that CheckConsoleExists prepared. The
                // file must exist and hold at least one line, or this throws before any file is
                // converted.
                publishPath = reader.ReadLine().Trim();
            }

            //変換対象の対象ファイルID,ファイルパス
            foreach (DataRow targetRow in targetFileList.Rows)
            {
                // Records already in errDic are skipped, whether the caller passed them in or an
                // earlier file of the same record failed. One failure therefore stops the rest of
                // that record's files.
                if (errDic.ContainsKey(targetRow["RECORD_ID"].ToString()))
                {
                    //追加済み→変換実行せず（＝除外）
                }
                else
                {
                    //コマンド引数
                    var arguments = string.Empty;

                    //対象となるファイルがどの管理票に該当するかを取得
                    var errorMessageFiles = targetFileInfo.Select(AUTOCAD_COLUMNS.RECORD_ID.ToString() + " = '" + targetRow["RECORD_ID"] + "'");
                    // The filter quotes the record ID, and the info table must contain a row for
                    // it; the first match's DOC_TYPE picks the script. convertFilePathDic must
                    // hold every FILE_ID, or the indexer throws.
                    var docKindKbn = errorMessageFiles[0]["DOC_TYPE"].ToString();
                    var convertPath = convertFilePathDic[targetRow["FILE_ID"].ToString()];

                    // The cases differ only in the script index, and any DOC_TYPE other than the
                    // four listed falls back to the A4 script. For an input path P the arguments
                    // read: /i "P" /s "<script>" /readonly /isolate "<ProfileName>"
                    // "<AutoCADProfilePath>".
                    switch (docKindKbn)
                    {
                        case "A1図面":
                            // CADToPDFScript is indexed by the member's int value, relying on
                            // GetPdfConvertScript having appended one path per member in enum
                            // order.
                            arguments = "/i \"" + convertPath + "\" /s \"" + StaticVariable.CADToPDFScript[(int)AUTOCAD_SCRIPT.A1] + "\" /readonly /isolate \"" + ProfileName + "\" \"" + AutoCADProfilePath + "\"";
                            break;

                        case "A2図面":
                            arguments = "/i \"" + convertPath + "\" /s \"" + StaticVariable.CADToPDFScript[(int)AUTOCAD_SCRIPT.A2] + "\" /readonly /isolate \"" + ProfileName + "\" \"" + AutoCADProfilePath + "\"";
                            break;

                        case "A3図面":
                            arguments = "/i \"" + convertPath + "\" /s \"" + StaticVariable.CADToPDFScript[(int)AUTOCAD_SCRIPT.A3] + "\" /readonly /isolate \"" + ProfileName + "\" \"" + AutoCADProfilePath + "\"";
                            break;

                        case "A4図面":
                            arguments = "/i \"" + convertPath + "\" /s \"" + StaticVariable.CADToPDFScript[(int)AUTOCAD_SCRIPT.A4] + "\" /readonly /isolate \"" + ProfileName + "\" \"" + AutoCADProfilePath + "\"";
                            break;

                        default:
                            arguments = "/i \"" + convertPath + "\" /s \"" + StaticVariable.CADToPDFScript[(int)AUTOCAD_SCRIPT.A4] + "\" /readonly /isolate \"" + ProfileName + "\" \"" + AutoCADProfilePath + "\"";
                            break;
                    }

                    var psi = new ProcessStartInfo(publishPath, arguments);
                    // Logs the full command line at fatal level before launch, which records the
                    // input path and script for every file.
                    StecLogger.Fatal("実行プログラム名:" + psi.FileName + " コマンド:" + psi.Arguments);

                    //コマンド出力時に画面に出さないように設定
                    psi.CreateNoWindow = true;
                    // UseShellExecute false is required for CreateNoWindow to take effect, and it
                    // starts the executable directly.
                    psi.UseShellExecute = false;

                    //変換プロセス起動
                    var process = Start(psi);

                    // Waits up to ConvertPdfTimeOut seconds converted to milliseconds; a setting
                    // of 60 waits 60000 ms. A timeout kills the process and records "err" as the
                    // return code.
                    bool exited = process.WaitForExit(cadConvertTimeOut * 1000);
                    if (exited)
                    {
                        returnCode = process.ExitCode.ToString();
                        process.Close();
                    }
                    else
                    {
                        returnCode = "err";
                        process.Kill();
                    }
                    //リターンコード
                    if (StaticVariable.AccoreconsoleReturnCodeSuccess.Equals(returnCode))
                    {
                        // リターンコードが正常時は中にファイルあるか見る
                        string[] pdfPath = Directory.GetFiles(Path.GetDirectoryName(convertPath), "*.pdf");
                        // Success needs both the expected exit code, compared as a string, and
                        // some *.pdf file in the input file's folder. The first name GetFiles
                        // returns is taken, so that folder should hold only this conversion's
                        // output.
                        if (pdfPath.Length != 0)
                        {
                            //アップロード用ファイル情報
                            var uploadFileInfo = new DmsFileUploadItem
                            {
                                LocalPath = pdfPath[0],
                                RECORD_ID = targetRow[AUTOCAD_COLUMNS.RECORD_ID.ToString()].ToString(),
                                FILE_ID = targetRow[AUTOCAD_COLUMNS.FILE_ID.ToString()].ToString(),
                                FileName = targetRow[AUTOCAD_COLUMNS.FILE_NAME.ToString()].ToString(),
                                DOC_KIND_KBN = ".pdf"
                            };

                            // The upload item keeps the original FILE_NAME from the target row,
                            // while its LocalPath points at the PDF and DOC_KIND_KBN is set to
                            // ".pdf".
                            convertFileList.Add(uploadFileInfo);
                            StecLogger.Fatal("accoreconsole.exeでPDFファイルに変換完了");
                        }
                        else
                        {
                            // The ContainsKey guard avoids a duplicate-key exception. The message
                            // combines the record's KANRI_NO with the localized conversion-error
                            // text.
                            if (!errDic.ContainsKey(targetRow[AUTOCAD_COLUMNS.RECORD_ID.ToString()].ToString()))
                            {
                                errDic.Add(targetRow[AUTOCAD_COLUMNS.RECORD_ID.ToString()].ToString(), "管理NO：" + errorMessageFiles[0][AUTOCAD_COLUMNS.KANRI_NO.ToString()].ToString() + "," +
                                                                                          DmsLanguage.GetText(LabelId.ConvertPdfError)); //変換失敗(正常終了) CAD→PDF変換失敗
                            }
                            StecLogger.Fatal("accoreconsole.exeでPDF変換失敗(リターンコード正常)\u3000ファイルID：\u3000" + targetRow[AUTOCAD_COLUMNS.FILE_ID.ToString()]?.ToString());
                        }
                    }
                    else
                    {
                        // Same entry as the no-PDF case, here for a non-success exit code or a
                        // timeout.
                        if (!errDic.ContainsKey(targetRow[AUTOCAD_COLUMNS.RECORD_ID.ToString()].ToString()))
                        {
                            errDic.Add(targetRow[AUTOCAD_COLUMNS.RECORD_ID.ToString()].ToString(), "管理NO：" + errorMessageFiles[0][AUTOCAD_COLUMNS.KANRI_NO.ToString()].ToString() + "," +
                                                                                      DmsLanguage.GetText(LabelId.ConvertPdfError)); //変換失敗(異常終了) CAD→PDF変換失敗
                        }
                        StecLogger.Fatal("accoreconsole.exeでPDF変換失敗(リターンコード異常)\u3000ファイルID：\u3000" + targetRow[AUTOCAD_COLUMNS.FILE_ID.ToString()]?.ToString());
                    }
                }
            }

            //変換後ファイルをローカル削除用リストに入れる
            convertDeleteFileList = new List<DmsFileUploadItem>(convertFileList);

            //変換失敗したレコードは変換後リストから除外
            if (errDic.Count > 0)
            {
                // The delete list was assigned as a new copy to the caller's variable before this
                // filtering, so it still lists every PDF produced. The upload list drops every
                // item whose record has any error, including errors present before the call.
                // Example: if record R1 has file F1 converted and F2 failed, F1's PDF stays in the
                // delete list but leaves convertFileList.
                foreach (var recordId in errDic.Keys)
                {
                    convertFileList.RemoveAll(x => x.RECORD_ID.Equals(recordId));
                }
            }
        }
        #endregion [CAD→PDF変換]

        /// <summary>
        /// CAD→PDF変換印刷設定ファイル取得
        /// </summary>
        public void GetInitFile()
        {
            //AutoCADが非インストールなら行わない
            if (StaticVariable.AutoCadType.Equals(AutoCadType.NONE) || string.IsNullOrWhiteSpace(StaticVariable.AutoCadPlotFolderPath))
            {
                // Also skipped when no plot folder was found. Otherwise this depends on
                // cadInitFileTable, which GetPdfConvertScript filled through GetInitData.
                return;
            }

            foreach (DataRow afterInitCadRow in cadInitFileTable.Rows)
            {
                //拡張子がctbならプロットスタイルフォルダにダウンロードする
                var fileBasePath = StaticVariable.AutoCadPlotFolderPath;
                var fileName = afterInitCadRow[TBM_KUBUN.KOMOKU_NAME.ToString()].ToString();
                // The extension match ignores case, so "x.ctb" and "x.CTB" both go to the Plot
                // Styles subfolder; every other file goes directly into the plot folder.
                if (Path.GetExtension(fileName).Equals(".ctb", StringComparison.OrdinalIgnoreCase))
                {
                    fileBasePath = fileBasePath + Path.DirectorySeparatorChar + "Plot Styles";
                }

                try
                {
                    //Webから設定ファイルを取得
                    using (var request = new DmsWebRequest(UserInfo.GetInstance(), ToString()))
                    {
                        request.WebAPI = WebAPIDefine.DmsDownloadScriptWebAPI;
                        request.ProcId = ProcDefine.PID_PK2003;
                        request.SetParams(JSON_REQ.FILE_NAME.ToString(), fileName);
                        request.SetParams(JSON_REQ.FILE_TYPE.ToString(), "settings");
                        // Unlike the script downloads, this request also sends the edition, and it
                        // uses FILE_TYPE "settings" instead of "script" on the same download API.
                        request.SetParams(JSON_REQ.AUTOCAD_TYPE.ToString(), StaticVariable.AutoCadType.ToString());
                        var task = request.DoDownload(fileBasePath, fileName, false, false);

                        if (task.Result)
                        {
                            if (string.IsNullOrWhiteSpace(request.ResMessageId))
                            {
                                var wfilePath = fileBasePath + Path.DirectorySeparatorChar + fileName;
                                //AutoCAD印刷設定で使用するファイルパスを保持
                                StaticVariable.AutoCadPlotFilePath.Add(wfilePath);
                                StecLogger.Info("AutoCAD印刷設定ファイルダウンロード成功： " + fileName);
                            }
                            else
                            {
                                StecLogger.Fatal("AutoCAD印刷設定ファイルダウンロード失敗： " + fileName);
                                object[] messageArgs = { DmsLanguage.GetText(LabelId.Auto135), "印刷スタイルファイルダウンロード" };
                                DMSMessageBox.ShowMessage("E0003", messageArgs);
                                // A server message or a failed download stops the loop, leaving
                                // the paths of files already fetched in the list.
                                break;
                            }
                        }
                        else
                        {
                            StecLogger.Fatal("AutoCAD印刷設定ファイルダウンロード失敗： " + fileName);
                            object[] messageArgs = { DmsLanguage.GetText(LabelId.Auto135), "印刷スタイルファイルダウンロード" };
                            DMSMessageBox.ShowMessage("E0003", messageArgs);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions here go to ShowException rather than the E0003 message, and then
                    // the loop stops.
                    ShowException(ex);
                    break;
                }
            }
        }
        protected void ShowException(Exception ex)
        {
            // Hands the exception to the shared sender with this class name as its source label.
            DmsSendException.doAsyncShow(ex, "CadToPdf");
        }
        /// <summary>
        /// AutoCAD言語判断
        /// </summary>
        private void GetAutoCadLanguage()
        {
            //標準用CAD印刷設定値
            string acPlotStandardPath = string.Empty;

            //LT用CAD印刷設定値
            string acPlotLtPath = string.Empty;

            //ユーザープロファイルのパスを取得
            var strProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

            //ユーザープロファイルのパスを区切り文字で分割
            var dirPath = strProfilePath.Split(Path.DirectorySeparatorChar);

            //ユーザーIDを取得
            var userId = dirPath[Math.Min(2, dirPath.Length - 1)];

            //AutoCADの印刷設定情報取得※パスにユーザーIDが入っているため、それをもとにパスを置換
            var autoCadPath = cadSetFilePathTable.Select("KOMOKU_ID = '" + StaticVariable.AutoCadType.ToString() + "'");

            //パス設定
            acPlotStandardPath = autoCadPath[0][TBM_KUBUN.KOMOKU_NAME.ToString()].ToString().Replace("{userid}", userId);
            // userId is the third segment of the user profile path, or the last one if there are
            // fewer; C:\Users\name gives "name". It replaces {userid} in both candidate paths.
            // These come from the row whose KOMOKU_ID equals the edition name: KOMOKU_NAME gives
            // the first candidate and KOMOKU_VALUE the second. A missing row makes the [0] index
            // throw.
            acPlotLtPath = autoCadPath[0][TBM_KUBUN.KOMOKU_VALUE.ToString()].ToString().Replace("{userid}", userId);

            //ローカルパスの存在確認で印刷設定フォルダを決めている
            switch (StaticVariable.AutoCadType)
            {
                // Each edition tries its own candidate first and falls back to the other. The
                // folder chosen also decides the language that GetAutoCadSize sends.
                case DrawingManagementParking.Const.Enums.AutoCadType.STANDARD:
                    if (System.IO.Directory.Exists(acPlotStandardPath))
                    {
                        StaticVariable.AutoCadPlotFolderPath = acPlotStandardPath;
                    }
                    else if (System.IO.Directory.Exists(acPlotLtPath))
                    {
                        StaticVariable.AutoCadPlotFolderPath = acPlotLtPath;
                    }
                    else
                    {
                        // An empty folder makes GetPdfConvertScript return true without
                        // downloading scripts, and makes GetInitFile skip.
                        StaticVariable.AutoCadPlotFolderPath = string.Empty;
                        StecLogger.Info("想定外の言語でインストールまたは言語フォルダが存在しません");
                    }
                    break;

                // Mirrors the standard case with the order of the candidates reversed. For NONE no
                // case matches and the folder keeps its previous value.
                case DrawingManagementParking.Const.Enums.AutoCadType.LT:
                    if (System.IO.Directory.Exists(acPlotLtPath))
                    {
                        StaticVariable.AutoCadPlotFolderPath = acPlotLtPath;
                    }
                    else if (System.IO.Directory.Exists(acPlotStandardPath))
                    {
                        StaticVariable.AutoCadPlotFolderPath = acPlotStandardPath;
                    }
                    else
                    {
                        StaticVariable.AutoCadPlotFolderPath = string.Empty;
                        StecLogger.Info("想定外の言語でインストールまたは言語フォルダが存在しません");
                    }
                    break;
            }
            StecLogger.Info("AutoCADクライアント変換設定フォルダパス：" + StaticVariable.AutoCadPlotFolderPath);
        }

        /// <summary>
        /// CAD→PDF変換サイズ項目マスタ取得
        /// </summary>
        private void GetAutoCadSize()
        {
            //変換サイズ用マスタ
            using (var request = new DmsWebRequest(UserInfo.GetInstance(), ToString()))
            {
                request.WebAPI = WebAPIDefine.DmsAcPdfInitDataWebAPI;
                request.ProcId = ProcDefine.PID_PK2003;
                request.SetParams(JSON_REQ.PROC_TYPE.ToString(), PROC_TYPE.LOAD_SIZE.ToString());
                // The language flag comes from the chosen folder path: JPN only if the path
                // contains "jpn" by a case-sensitive match. A path with an upper-case "JPN"
                // segment therefore sends ENG.
                request.SetParams(JSON_REQ.OS_LANGUAGE.ToString(), StaticVariable.AutoCadPlotFolderPath.Contains(OsLanguageJpn.ToLower()) ? OsLanguageJpn : OsLanguageEng);
                var task = request.DoPostAsync(false, "");

                if (task.Result)
                {
                    if (string.IsNullOrWhiteSpace(request.ResMessageId))
                    {
                        // On failure convFileSizeTable keeps its earlier value, initially an empty
                        // table, which makes GetPdfConvertScript return false at its first script.
                        convFileSizeTable = request.DeserializeObject<DataTable>(JSON_RES.CAD_CONVERT_SIZE_LIST.ToString());
                    }
                }
            }
        }

    }
    #endregion [CAD→PDF変換クラス]
}
