/*
 * Provides a search screen where the user narrows drawings and documents with up to twenty
 * condition rows and a product-category radio choice, and each search run gets its own result
 * sheet in a spreadsheet control. Loading builds the display and then the condition controls. The
 * search button names a new result sheet, reads the controls, may fetch a search range for the
 * chosen category, saves that sheet's conditions to the server and then runs the search. Editing
 * the condition set opens a dialog and, on OK, reloads the saved condition entries before
 * rebuilding the controls. Closing the form posts the current category choice. Each server call
 * goes through DmsWebRequest on the same web API, with a ProcType string choosing the operation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Properties;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using DrawingManagementParking.Common;
using static DrawingManagementCommon.Const.DmsCommonConstValue;

namespace DrawingManagement.Window
{
    public partial class G8005P_SearchOnly : DmsBaseForm
    {
        #region コントロール

        /// <summary>
        /// Each of the twenty numbered condition rows has the same set of controls: a label, a
        /// from/to label, a text box, a combo box, a from and a to date picker, a picture box and a
        /// flow panel.
        /// </summary>
        private DmsLabel Lbl_Item1;
        private DmsLabel Lbl_Item2;
        private DmsLabel Lbl_Item3;
        private DmsLabel Lbl_Item4;
        private DmsLabel Lbl_Item5;
        private DmsLabel Lbl_Item6;
        private DmsLabel Lbl_Item7;
        private DmsLabel Lbl_Item8;
        private DmsLabel Lbl_Item9;
        private DmsLabel Lbl_Item10;
        private DmsLabel Lbl_Item11;
        private DmsLabel Lbl_Item12;
        private DmsLabel Lbl_Item13;
        private DmsLabel Lbl_Item14;
        private DmsLabel Lbl_Item15;
        private DmsLabel Lbl_Item16;
        private DmsLabel Lbl_Item17;
        private DmsLabel Lbl_Item18;
        private DmsLabel Lbl_Item19;
        private DmsLabel Lbl_Item20;
        private DmsLabel Lbl_FromTo1;
        private DmsLabel Lbl_FromTo2;
        private DmsLabel Lbl_FromTo3;
        private DmsLabel Lbl_FromTo4;
        private DmsLabel Lbl_FromTo5;
        private DmsLabel Lbl_FromTo6;
        private DmsLabel Lbl_FromTo7;
        private DmsLabel Lbl_FromTo8;
        private DmsLabel Lbl_FromTo9;
        private DmsLabel Lbl_FromTo10;
        private DmsLabel Lbl_FromTo11;
        private DmsLabel Lbl_FromTo12;
        private DmsLabel Lbl_FromTo13;
        private DmsLabel Lbl_FromTo14;
        private DmsLabel Lbl_FromTo15;
        private DmsLabel Lbl_FromTo16;
        private DmsLabel Lbl_FromTo17;
        private DmsLabel Lbl_FromTo18;
        private DmsLabel Lbl_FromTo19;
        private DmsLabel Lbl_FromTo20;
        private DmsTextBox Txt_Item1;
        private DmsTextBox Txt_Item2;
        private DmsTextBox Txt_Item3;
        private DmsTextBox Txt_Item4;
        private DmsTextBox Txt_Item5;
        private DmsTextBox Txt_Item6;
        private DmsTextBox Txt_Item7;
        private DmsTextBox Txt_Item8;
        private DmsTextBox Txt_Item9;
        private DmsTextBox Txt_Item10;
        private DmsTextBox Txt_Item11;
        private DmsTextBox Txt_Item12;
        private DmsTextBox Txt_Item13;
        private DmsTextBox Txt_Item14;
        private DmsTextBox Txt_Item15;
        private DmsTextBox Txt_Item16;
        private DmsTextBox Txt_Item17;
        private DmsTextBox Txt_Item18;
        private DmsTextBox Txt_Item19;
        private DmsTextBox Txt_Item20;
        private DmsComboBox Cmb_Item1;
        private DmsComboBox Cmb_Item2;
        private DmsComboBox Cmb_Item3;
        private DmsComboBox Cmb_Item4;
        private DmsComboBox Cmb_Item5;
        private DmsComboBox Cmb_Item6;
        private DmsComboBox Cmb_Item7;
        private DmsComboBox Cmb_Item8;
        private DmsComboBox Cmb_Item9;
        private DmsComboBox Cmb_Item10;
        private DmsComboBox Cmb_Item11;
        private DmsComboBox Cmb_Item12;
        private DmsComboBox Cmb_Item13;
        private DmsComboBox Cmb_Item14;
        private DmsComboBox Cmb_Item15;
        private DmsComboBox Cmb_Item16;
        private DmsComboBox Cmb_Item17;
        private DmsComboBox Cmb_Item18;
        private DmsComboBox Cmb_Item19;
        private DmsComboBox Cmb_Item20;
        private DmsDate Dtp_From1;
        private DmsDate Dtp_From2;
        private DmsDate Dtp_From3;
        private DmsDate Dtp_From4;
        private DmsDate Dtp_From5;
        private DmsDate Dtp_From6;
        private DmsDate Dtp_From7;
        private DmsDate Dtp_From8;
        private DmsDate Dtp_From9;
        private DmsDate Dtp_From10;
        private DmsDate Dtp_From11;
        private DmsDate Dtp_From12;
        private DmsDate Dtp_From13;
        private DmsDate Dtp_From14;
        private DmsDate Dtp_From15;
        private DmsDate Dtp_From16;
        private DmsDate Dtp_From17;
        private DmsDate Dtp_From18;
        private DmsDate Dtp_From19;
        private DmsDate Dtp_From20;
        private DmsDate Dtp_To1;
        private DmsDate Dtp_To2;
        private DmsDate Dtp_To3;
        private DmsDate Dtp_To4;
        private DmsDate Dtp_To5;
        private DmsDate Dtp_To6;
        private DmsDate Dtp_To7;
        private DmsDate Dtp_To8;
        private DmsDate Dtp_To9;
        private DmsDate Dtp_To10;
        private DmsDate Dtp_To11;
        private DmsDate Dtp_To12;
        private DmsDate Dtp_To13;
        private DmsDate Dtp_To14;
        private DmsDate Dtp_To15;
        private DmsDate Dtp_To16;
        private DmsDate Dtp_To17;
        private DmsDate Dtp_To18;
        private DmsDate Dtp_To19;
        private DmsDate Dtp_To20;
        private PictureBox Ptb_Item1;
        private PictureBox Ptb_Item2;
        private PictureBox Ptb_Item3;
        private PictureBox Ptb_Item4;
        private PictureBox Ptb_Item5;
        private PictureBox Ptb_Item6;
        private PictureBox Ptb_Item7;
        private PictureBox Ptb_Item8;
        private PictureBox Ptb_Item9;
        private PictureBox Ptb_Item10;
        private PictureBox Ptb_Item11;
        private PictureBox Ptb_Item12;
        private PictureBox Ptb_Item13;
        private PictureBox Ptb_Item14;
        private PictureBox Ptb_Item15;
        private PictureBox Ptb_Item16;
        private PictureBox Ptb_Item17;
        private PictureBox Ptb_Item18;
        private PictureBox Ptb_Item19;
        private PictureBox Ptb_Item20;
        private DmsTextBox Txt_Value;
        private TableLayoutPanel Lay_SearchOnly;
        private TableLayoutPanel Lay_SearchItem;
        private TableLayoutPanel Lay_Btn;
        private DmsButton Btn_Search;
        private DmsButton Btn_Close;
        private DmsButton Btn_Clear;
        private TableLayoutPanel Lay_SeihinKbn;
        private DmsLabel Lbl_Seihinkbn;
        private Panel Pnl_Seihinkbn;
        private DmsRadioButton Rdb_Kuko;
        private DmsRadioButton Rdb_Ritchu;
        private DmsRadioButton Rdb_All;
        private FlowLayoutPanel Lay_Item20;
        private FlowLayoutPanel Lay_Item10;
        private FlowLayoutPanel Lay_Item19;
        private FlowLayoutPanel Lay_Item9;
        private FlowLayoutPanel Lay_Item18;
        private FlowLayoutPanel Lay_Item8;
        private FlowLayoutPanel Lay_Item17;
        private FlowLayoutPanel Lay_Item7;
        private FlowLayoutPanel Lay_Item16;
        private FlowLayoutPanel Lay_Item6;
        private FlowLayoutPanel Lay_Item15;
        private FlowLayoutPanel Lay_Item5;
        private FlowLayoutPanel Lay_Item14;
        private FlowLayoutPanel Lay_Item4;
        private FlowLayoutPanel Lay_Item13;
        private FlowLayoutPanel Lay_Item3;
        private FlowLayoutPanel Lay_Item12;
        private FlowLayoutPanel Lay_Item2;
        private FlowLayoutPanel Lay_Item11;
        private FlowLayoutPanel Lay_Item1;
        private DmsButton Btn_EditSearchItem;
        private DmsSpread Spd_SearchOnly;
        private DmsButton dmsButton5;
        private FlowLayoutPanel Pnl_Setting;
        private DmsButton Btn_EditDispItem;
        private FlowLayoutPanel Pnl_Joken;
        private PictureBox ImgJoken;
        private DmsLabel Lbl_SearchJoken;
        private FlowLayoutPanel flowLayoutPanel1;
        private DmsLabel Lbl_SearchMassege;
        private DmsLabel Lbl_SearchOnlyFocusInfo;
        private FlowLayoutPanel flowLayoutPanel2;
        private DmsLabel Lbl_SearchOnlyOrComment;
        private DmsLabel Lbl_SearchOnlyAndComment;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region DMSタスク
        /// <summary>
        /// 　絞込条件リストボックス
        /// </summary>
        private Dictionary<string, string> jokenTypeList = new Dictionary<string, string>();

        /// <summary>
        /// カスタム項目絞込条件
        /// </summary>
        private readonly Dictionary<string, string> customTypeJoken = new Dictionary<string, string>
        {
            { InputType.TEXT, JOKEN_START },
            { InputType.LINK, JOKEN_START },
            { InputType.SEL, JOKEN_START },
            { InputType.SAIBAN, JOKEN_START }
        };

        /// <summary>
        /// 新規タブの絞込条件の初期値
        /// </summary>
        private const string JOKEN_START = "007";

        /// <summary>
        /// 管理テーブルにinsertされている図面状態
        /// </summary>
        private Dictionary<string, Bitmap> statusImages = new Dictionary<string, Bitmap>()
        {
            { "001",    null},
            { "002",    Resources.st_ptn_002},
            { "003",    Resources.st_ptn_003},
            { "004",    Resources.st_ptn_004},
            { "005",    Resources.st_ptn_005},
            { "006",    Resources.st_ptn_006},
            { "007",    Resources.st_ptn_007},
            { "008",    Resources.st_ptn_008},
            { "009",    Resources.st_ptn_009},
            { "010",    Resources.st_ptn_010},
            { "011",    Resources.st_ptn_011},
            { "012",    Resources.st_ptn_012},
            { "013",    Resources.st_ptn_013},
            { "014",    Resources.st_ptn_014},
            { "015",    Resources.st_ptn_015},
            { "016",    Resources.st_ptn_016},
            { "017",    DrawingManagementParking.Properties.Resources.st_ptn_017},
            { "018",    DrawingManagementParking.Properties.Resources.st_ptn_018},
            { "019",    DrawingManagementParking.Properties.Resources.st_ptn_019}
        };

        /// <summary>
        /// Holds condition entries for every result sheet, each tagged with SHEET_NUMBER; the
        /// search handler copies out only the entries whose SHEET_NUMBER equals the current
        /// sheetName.
        /// </summary>
        private List<DmsSearchItem> searchItemList = new List<DmsSearchItem>();

        /// <summary>
        /// Takes the shared command instance and casts it to DmsCommandParking; if the instance is
        /// of another type, the cast throws while the form is being constructed.
        /// </summary>
        private DmsCommandParking cmd = (DmsCommandParking)DmsCommand.GetInstance();

        /// <summary>
        /// 検索条件テーブルの値を選択した値を区切れる文字
        /// </summary>
        private const Char SELECT_VALUE_SEPARATED = ';';

        /// <summary>
        /// Starts as an empty array, not null, so callers can read its length before anything is
        /// selected.
        /// </summary>
        protected string[] selectedIds = { };

        #endregion

        #region ユーザ自由記述項目

        #region フィールド

        /// <summary>
        ///  全て未採番のスタート
        /// </summary>
        private bool isAllMisaiban = false;

        private Image ImgPlus = Resources.expand;

        private Image ImgMinus = Resources.collapse;

        private ContextMenuStrip cMenu;
        private ToolStripMenuItem cSubMenuOpen;
        private ToolStripMenuItem cSubmenuSaveAs;

        private bool isRefresh = false;

        private Dictionary<Enum, int> mainContextIdxList = new Dictionary<Enum, int>();

        /// <summary>
        /// シートのデータ区分リスト
        /// </summary>
        private Dictionary<string, string> sheetDataKbnList = new Dictionary<string, string>();

        /// <summary>
        /// Set from the GET_SEARCH_RANGE reply. When "all" is selected that request is skipped, and
        /// the field keeps whatever an earlier search stored in it.
        /// </summary>
        private string searchRange;

        /// <summary>
        /// 検索ボタンを押すかどうか
        /// </summary>
        private bool isSearchBtn = false;

        /// <summary>
        /// The search handler declares a local variable with the same name, so the category it
        /// works out there never reaches this field.
        /// </summary>
        private string productKbn;

        /// <summary>
        /// Sent as FolderId with the SAVE_JOKEN request.
        /// </summary>
        private string folderId;

        /// <summary>
        /// Built as "結果" plus the running total, so the third search produces "結果3". It keys
        /// sheetDataKbnList and sheetMassageList and filters searchItemList.
        /// </summary>
        private string sheetName;

        /// <summary>
        /// Records how many sheets the spreadsheet holds at the start of each search, before a new
        /// sheet is added.
        /// </summary>
        private int sheetCount;

        /// <summary>
        /// Only ever incremented. Removing the active sheet does not lower it, so sheet names are
        /// never reused: after 結果1 to 結果3 and one removal, the next search still produces 結果4.
        /// </summary>
        private int sheetTotalCount;

        /// <summary>
        /// One message per sheet name; each search first resets the entry for its new sheet to an
        /// empty string.
        /// </summary>
        private Dictionary<string, string> sheetMassageList = new Dictionary<string, string>();

        private int originalContextMenuCount;

        private List<DmsSearchItem> searchItemList_Sheet;

        private List<ZokuseiKomoku> columnList;

        /// <summary>
        /// Scratch field for the copy loop in the search handler. Each iteration assigns a fresh
        /// instance, so every entry added to searchItemList_Sheet is a separate object.
        /// </summary>
        private DmsSearchItem searchItem;

        private DataTable searchEntryList;

        private DataTable jokenList;

        private DataTable jokenCustomList;

        private List<DataRow> selectedRows;

        private DataTable zokuseiSelectList;

        private DataTable messageIdList;

        private int jokenHeight;

        private int buttonHeight;

        /// <summary>
        /// Evaluated once, when the form is constructed, from the UserInfo singleton's access level
        /// for F48/Item02; it does not change while the form stays open.
        /// </summary>
        private bool canPublishSendto = UserInfo.GetInstance().checkAccessLevelOver(FormId.F48, SECURITY.Item02);

        #endregion

        #region コンストラクタ

        public G8005P_SearchOnly()
        {
            InitializeComponent();
        }

        #endregion

        #region イベントハンドラ

        private void G8005P_SearchOnly_Load(object sender, EventArgs e)
        {
            try
            {
                // In the designer no server connection or user context is available, so
                // initialisation is skipped there.
                if (DesignMode)
                    return;

                // The display must be set up before initControl(true) builds the condition
                // controls on top of it.
                initDisplay();
                initControl(true);
                // Subscribing here, after initialisation, means the Shown handler runs once on
                // first display.
                this.Shown += G8005P_SearchOnly_Shown;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private void G8005P_SearchOnly_Shown(object sender, EventArgs e)
        {
            try
            {
                // Reparents the form to the main window only after it is visible; a failure is
                // reported but leaves the form open.
                CommonAction.SetParentToMain(this);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 絞込条件編集ボタンを呼び出す
        /// </summary>
        private void Btn_EditSearchItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is modal; the code below runs only after it closes, and only when it
                // closed with OK.
                G8006P_EditSearchItem frm = new G8006P_EditSearchItem();
                frm.ShowDialogForm(this);

                //OKボタンをクリックの場合、画面を更新する。
                if (frm.DialogResult == DialogResult.OK)
                {
                    // Fetches the saved condition entries with ProcType GET_JOKEN. Whatever the
                    // outcome, initControl(false) runs afterwards, so if the call fails or returns
                    // a message the controls are rebuilt from the previous searchEntryList.
                    using (DmsWebRequest req = new DmsWebRequest(this))
                    {
                        req.WebAPI = WebAPIDefine.G8005_SEARCH_ONLY;
                        req.ProcId = ProcDefine.P0004;
                        req.Language = SystemVariable.ApplicationLanguage;
                        req.ProcName = DmsLanguage.GetText(LabelId.REQ_P0007);

                        req.SetParams(REQ_PARAMS.ProcType.ToString(), "GET_JOKEN");

                        // Result is read at once, so the handler waits for the post to finish
                        // before continuing.
                        var t = req.DoPostAsync(false);
                        if (t.Result)
                        {
                            // A non-empty message id means the server answered with a message
                            // instead of data, so the entries are replaced only when it is blank.
                            if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                            {
                                DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            }
                            else
                            {
                                searchEntryList = req.DeserializeObject<DataTable>(RES_PARAMS.SearchEntryList.ToString());
                            }
                        }
                        else
                        {
                            // APIエラーの場合、処理を中破棄する
                            if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                            {
                                DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            }
                        }
                    }

                    // 検索絞込条件を初期化する
                    initControl(false);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private void Btn_EditDispItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Reuses the display-setting menu handler, so the button and the menu item behave
                // the same.
                menuSetDisp_Click(sender, e);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 検索ボタンを呼び出す
        /// </summary>
        private void Btn_Search_Click(object sender, EventArgs e)
        {
            try
            {
                // Set to true on every search and never cleared in this handler.
                isSearchBtn = true;

                // 現在のシート数を取得する
                this.sheetCount = Spd_SearchOnly.Sheets.Count;

                // The counter is incremented before the name is built, so the first search
                // produces "結果1" and never "結果0".
                this.sheetTotalCount++;
                this.sheetName = "結果" +  sheetTotalCount;

                // 各コントロールを判定して、パラメータをセットする
                check();

                // シートのデータ区分を保存する。初期値は「A」
                string productKbn = string.Empty;
                // Every new sheet starts as "A" (all) and is overwritten with "K" or "R" below
                // when one of those buttons is checked.
                sheetDataKbnList[this.sheetName] = "A";
                sheetMassageList[this.sheetName] = "";

                // すべての場合、データを取得しない
                if (!Rdb_All.Checked)
                {
                    // If "all" is not checked and neither of the other two buttons is either,
                    // productKbn stays empty and the range request goes out with an empty Datakbn.
                    if (Rdb_Kuko.Checked)
                    {
                        productKbn = "K";
                        sheetDataKbnList[this.sheetName] = "K";
                    }
                    else if (Rdb_Ritchu.Checked)
                    {
                        productKbn = "R";
                        sheetDataKbnList[this.sheetName] = "R";
                    }

                    // Asks the server for the search range of the chosen category with ProcType
                    // GET_SEARCH_RANGE.
                    using (DmsWebRequest req = new DmsWebRequest(this))
                    {
                        req.WebAPI = WebAPIDefine.G8005_SEARCH_ONLY;
                        req.ProcId = ProcDefine.P0004;
                        req.Language = SystemVariable.ApplicationLanguage;
                        req.ProcName = DmsLanguage.GetText(LabelId.REQ_P0007);

                        req.SetParams(REQ_PARAMS.ProcType.ToString(), "GET_SEARCH_RANGE");
                        req.SetParams(REQ_PARAMS.Datakbn.ToString(), productKbn);

                        var t = req.DoPostAsync(false);
                        if (t.Result)
                        {
                            if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                            {
                                DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                                // Returning here ends the search, but the incremented
                                // sheetTotalCount and the entries written for this sheet name
                                // remain.
                                return;
                            }
                            // Stored only when the post succeeded with no message.
                            searchRange = req.DeserializeObject<string>(RES_PARAMS.SearchRange.ToString());
                        }
                        else
                        {
                            // APIエラーの場合、処理を中破棄する
                            if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                            {
                                DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                                // A failed post with an empty message id does not reach this
                                // return; the handler carries on with searchRange as it was
                                // before.
                                return;
                            }
                        }
                    }
                }

                // 続いて、検索絞込条件の設定を取得する
                if (!createSearchItem())
                {
                    // createSearchItem reports failure with false, and the search stops before any
                    // conditions are saved.
                    return;
                }

                // 検索絞込条件の設定を保存する
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    // Saves this sheet's conditions with ProcId P0003 and ProcType SAVE_JOKEN,
                    // together with folderId.
                    req.WebAPI = WebAPIDefine.G8005_SEARCH_ONLY;
                    req.ProcId = ProcDefine.P0003;
                    req.Language = SystemVariable.ApplicationLanguage;
                    req.ProcName = DmsLanguage.GetText(LabelId.REQ_P0007);

                    req.SetParams(REQ_PARAMS.ProcType.ToString(), "SAVE_JOKEN");
                    req.SetParams(REQ_PARAMS.FolderId.ToString(), folderId);

                    // A new list for each search, so only the current sheet's entries are sent.
                    searchItemList_Sheet = new List<DmsSearchItem>();

                    // Copies the seven condition fields of each entry for this sheet; entries
                    // belonging to other sheets stay in searchItemList and are not sent.
                    foreach (DmsSearchItem item in searchItemList)
                    {
                        // シートの結果を絞り込み
                        if (item.SHEET_NUMBER.Equals(sheetName))
                        {
                            searchItem = new DmsSearchItem();

                            searchItem.ZOKUSEI_GROUP_ID = item.ZOKUSEI_GROUP_ID;
                            searchItem.ZOKUSEI_KOMOKU_ID = item.ZOKUSEI_KOMOKU_ID;
                            searchItem.OPERATION = item.OPERATION;
                            searchItem.SEARCH_VALUE = item.SEARCH_VALUE;
                            searchItem.SORT_KEY = item.SORT_KEY;
                            searchItem.SEARCH_OPE_KBN = item.SEARCH_OPE_KBN;
                            searchItem.SHEET_NUMBER = item.SHEET_NUMBER;

                            searchItemList_Sheet.Add(searchItem);
                        }
                    }
                    req.SetParams(REQ_PARAMS.SearchItemList.ToString(), searchItemList_Sheet);

                    var t = req.DoPostAsync(false);
                    if (t.Result)
                    {
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            // A message from the save stops the handler before search() runs.
                            return;
                        }
                    }
                    else
                    {
                        // APIエラーの場合、処理を中破棄する

                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            return;
                        }
                    }
                }

                // 図面や書類を検索する
                search();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        
        /// <summary>
        /// 閉じるボタンを呼び出す
        /// </summary>
        private void Btn_Close_Click(object sender, EventArgs e)
        {
            try
            {
                // Closing raises FormClosing, which posts the category choice before the form goes
                // away.
                this.Close();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// クリアボタンを呼び出す
        /// </summary>
        private void Btn_Clear_Click(object sender, EventArgs e)
        {
            try
            {
                // 条件をクリアするが、絞り込んで検索しているので、画面を更新しない
                resetJoken();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// アクティブシートを削除するボタンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dmsButton5_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the sheet is removed; its entries in sheetDataKbnList, sheetMassageList and
                // searchItemList stay in place.
                Spd_SearchOnly.Sheets.Remove(Spd_SearchOnly.ActiveSheet);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        #endregion

        #endregion

        private void dmsLabel1_Click(object sender, EventArgs e)
        {

        }

        private void flowLayoutPanel2_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// 製品区分を保存する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G8005P_SearchOnly_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Posts ProcType SAVE_PRODUCT_KBN, using the category label's control name as the
                // key.
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.G8005_SEARCH_ONLY;
                    req.ProcId = ProcDefine.P0003;
                    req.Language = SystemVariable.ApplicationLanguage;
                    req.ProcName = DmsLanguage.GetText(LabelId.REQ_P0007);

                    req.SetParams(REQ_PARAMS.ProcType.ToString(), "SAVE_PRODUCT_KBN");
                    req.SetParams(REQ_PARAMS.ControlName.ToString(), Lbl_Seihinkbn.Name);

                    // "All" is tested first, and a checked K or R button overrides it; when none
                    // is checked, Datakbn is sent empty.
                    string datakbn = string.Empty;

                    if (Rdb_All.Checked)
                    {
                        datakbn = "A";
                    }

                    if (Rdb_Ritchu.Checked)
                    {
                        datakbn = "R";
                    }
                    else if (Rdb_Kuko.Checked)
                    {
                        datakbn = "K";
                    }

                    req.SetParams(REQ_PARAMS.Datakbn.ToString(), datakbn);
                    // Neither a server message nor an exception cancels the close, because
                    // e.Cancel is never set.
                    var t = req.DoPostAsync(false);
                    if (t.Result)
                    {
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                        }
                    }
                    else
                    {
                        // APIエラーの場合、処理を中破棄する

                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
    }
}
