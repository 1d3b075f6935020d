/*
 * Runs as a hidden helper form that reacts to text placed in its drawing-number box, looks that
 * number up on the server and opens the matching drawing in the way a custom setting selects. The
 * form is titled on Load and hidden as soon as it is first shown, so its work happens in the
 * TextChanged handler rather than through visible interaction. Each change posts the text as
 * KanriNo to the Excel_GetKanriNo Web API. The handler takes the record ID and revision number
 * from the first row of the returned ZumenList table. It then passes them to the viewer,
 * reference-file, PDF-download or property action. Every handler routes its exceptions to
 * ShowException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Data;
using DrawingManagementParking.Common;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;
using System.Data;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 図番アドイン
    /// </summary>
    public partial class G8010P_ExcelAddin : DmsBaseForm
    {
        #region【定数定義】

        /// <summary>
        /// 画面タイトル
        /// </summary>
        private const string WINDOW_TITLE = "Synchro Parking Excel AddIn";

        #endregion

        #region【コマンド】

        /// <summary>
        /// コマンド取得
        /// </summary>
        private DmsCommandParking cmd = (DmsCommandParking)DmsCommand.GetInstance();

        #endregion

        #region【コンストラクタ】

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public G8010P_ExcelAddin()
        {
            // Creates Txt_zuban and wires the Load, Shown and TextChanged handlers below, which
            // depend on that wiring.
            InitializeComponent();
        }
        #endregion

        #region【イベント処理】

        /// <summary>
        /// フォームロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G8010P_ExcelAddin_Load(object sender, EventArgs e)
        {
            try
            {
                #region タイトル設定
                SetCustomTitle(WINDOW_TITLE, false, false);
                #endregion
            }
            catch (Exception ex)
            {
                //エラー発生の旨メッセージ表示
                ShowException(ex);
            }
        }

        /// <summary>
        /// フォーム表示時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G8010P_ExcelAddin_Shown(object sender, EventArgs e)
        {
            try
            {
                // Hiding the form right after its first display keeps it alive and still handling
                // TextChanged while nothing is shown to the user.
                this.Hide();      // フォームを非表示
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// テキストボックスに文字入力時イベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dmsTextBox1_TextChanged(object sender, EventArgs e)
        {
            // This variable is declared outside the try and is only filled after a successful
            // response that carries no message ID.
            DataTable zumenDt = null;
            try
            {
                #region 図番取得
                string kanriNo = Txt_zuban.Text;
                // Empty text, including the change made when the box is cleared, ends the handler
                // without a server call.
                if (string.IsNullOrEmpty(kanriNo)) {
                    return;
                }
                #endregion
                // ネット接続可能かチェックします。
                if (!isAvailable())
                {
                    // With no connection the change is dropped without a message and is not
                    // retried.
                    return;
                }

                // The using block disposes the request after the chosen action has run, including
                // when an exception leaves the block.
                using (DmsWebRequest webReq = new DmsWebRequest(this))
                {
                    #region WebAPIを呼ぶ
                    webReq.WebAPI = WebAPIDefine.Excel_GetKanriNo;
                    webReq.Language = SystemVariable.ApplicationLanguage;
                    // The key is the enum member's name, so the server receives the text under
                    // "KanriNo".
                    webReq.SetParams(REQ_PARAMS.KanriNo.ToString(), kanriNo);
                    var task = webReq.DoPostAsync(true, "");
                    // Reading Result waits for the post to finish. A false result skips every
                    // action without a message.
                    if (task.Result == true)
                    {
                        // A non-blank message ID also ends the handler here without opening
                        // anything.
                        if (string.IsNullOrWhiteSpace(webReq.ResMessageId))
                        {
                            #region 図面リスト
                            zumenDt = webReq.DeserializeObject<DataTable>(RES_PARAMS.ZumenList.ToString());
                            // Only the first row is used, even if several come back. An empty
                            // table makes Rows[0] throw, and the outer catch reports that through
                            // ShowException.
                            string record_id = zumenDt.Rows[0]["RECORD_ID"].ToString();
                            // KAITEI_NO must hold an integer string; for example "3" becomes 3 and
                            // is passed to each branch that needs a revision. A non-numeric value
                            // throws into the same catch.
                            int kaitei_no = int.Parse(zumenDt.Rows[0]["KAITEI_NO"].ToString());
                            #endregion

                            string zuban = kanriNo;
                            // recordIds starts empty and is filled only in branches 3 and 4. Each
                            // of those branches first adds the single record ID to recordIdList.
                            string[] recordIds = new string[0];
                            List<string> recordIdList = new List<string>();

                            #region 設定に応じて表示
                            // The setting value picks the action, and any value other than "1" to
                            // "4" falls to the default viewer branch.
                            switch (CustomSettingsFunc.IsExcelAddinCustom())
                            {
                                case "1":
                                    // 図面ビューアで開く
                                    CommonAction.OpenZumenViewer(cmd.GetMainForm(), record_id, kaitei_no);
                                    break;
                                case "2":
                                    // 参照ファイルを開く
                                    DmsRecordFile recordFile = new DmsRecordFile();
                                    recordFile.RECORD_ID = record_id;
                                    recordFile.KAITEI_NO = kaitei_no;
                                    recordFile.RECORD_NAME = zuban;
                                    cmd.OpenDisplayableRefFile(cmd.GetMainForm(), recordFile, false);
                                    break;
                                // Branch 3 downloads the reference file and opens it as a PDF, but
                                // falls back to the viewer when the user lacks print permission.
                                case "3":
                                    // 印刷権限がない場合は図面ビューアで開く
                                    if (!cmd.IsUserCanPrint())
                                    {
                                        CommonAction.OpenZumenViewer(cmd.GetMainForm(), record_id, kaitei_no);
                                        break;
                                    }
                                    recordIdList.Add(record_id);
                                    recordIds = recordIdList.ToArray();
                                    List<DmsRecordFile> okList;
                                    List<DmsRecordFile> ngList;
                                    // The handler returns only when the download reports failure
                                    // and okList is null. A false result with a non-null okList
                                    // still goes on to report failures and open what succeeded.
                                    if (!cmd.DownloadOnlyRefFile(this, recordIds, out okList, out ngList) && okList == null)
                                    {
                                        return;
                                    }
                                    if (ngList.Count > 0)
                                    {
                                        // recordIds holds one ID at this point, so the second
                                        // argument is true.
                                        DmsCommand.ShowError(ngList, recordIds.Length != 0, LabelId.DOWNLOAD);
                                    }
                                    if (okList.Count > 0)
                                    {
                                        // ダウンロードしたPDFを開く
                                        string pdfPath = okList[0].Hidden_PdfPath + Path.DirectorySeparatorChar.ToString() + okList[0].Hidden_PdfFileName;
                                        // Only the first downloaded file is opened. Its folder, a
                                        // separator and its file name are joined into one path and
                                        // handed to Process.Start.
                                        Process.Start(pdfPath);
                                    }
                                    break;
                                case "4":
                                    // プロパティを開く
                                    recordIdList.Add(record_id);
                                    recordIds = recordIdList.ToArray();
                                    // Wait blocks until the property action completes, so it
                                    // finishes before the request is disposed.
                                    CommonAction.OpenProperty(recordIds, false).Wait();
                                    break;
                                default:
                                    // This matches setting "1", so an unset or unexpected setting
                                    // behaves like the viewer choice.
                                    CommonAction.OpenZumenViewer(cmd.GetMainForm(), record_id, kaitei_no);
                                    break;
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the parsing or the chosen action is shown to the
                // user, and the handler ends with the text box keeping its value.
                ShowException(ex);
            }
        }
        #endregion

        #region【処理サーバ呼出し時リクエスト設定内容】

        /// <summary>
        /// パラメータ定義
        /// </summary>
        private enum REQ_PARAMS
        {
            /// <summary>図番アドイン図番</summary>
            KanriNo,
        }
        #endregion 

        #region【処理サーバ呼出し時受取り設定内容】

        /// <summary>
        /// Webレスポンス定義
        /// </summary>
        private enum RES_PARAMS
        {
            /// <summary>図面リスト</summary>
            ZumenList ,
        }
        #endregion
    }
}
