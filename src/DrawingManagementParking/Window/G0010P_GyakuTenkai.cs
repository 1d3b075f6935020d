/*
 * Shows one record and the records above it in a FarPoint spreadsheet, on top of the
 * G0010_GyakuTenkai base screen. On load, a web request returns the column layout and the first
 * row. expandAll asks for all parent data of a clicked row and inserts those parent rows beneath
 * it by recursion, using the shared insertion cursor intAddRow. setCustomControls adds extra items
 * under the right-click "Open" entry and records where they start. Menu_Opening must run after it,
 * because it uses that offset to enable or disable each item for the selected record's type, data
 * kind and the user's access. The open handlers reuse a matching child window of the owner form
 * before creating a new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;
using DrawingManagementCommon;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Files;
using DrawingManagementParking.Common;
using DrawingManagement.Common;
using DrawingManagementParking.Const;
using DrawingManagement.Window;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 逆展開画面クラス（本書）
    /// </summary>
    public partial class G0010P_GyakuTenkai : G0010_GyakuTenkai
    {
        /// <summary>
        /// Command singleton, cast to the parking subtype. The cast throws when the form is
        /// constructed if GetInstance returns any other type. It is used for the record-type
        /// lookup, the parking check, print rights and file download.
        /// </summary>
        private DmsCommandParking cmd = (DmsCommandParking)DrawingManagement.Common.DmsCommand.GetInstance();
        /// <summary>
        /// The "Open" item of the spreadsheet context menu, found by its display text in
        /// setCustomControls. Until that runs, or if no item has that text, it stays null.
        /// </summary>
        private ToolStripMenuItem contextMenuOpen = null;
        /// <summary>
        /// The "Save as" item, found the same way as contextMenuOpen and left null when absent.
        /// Menu_Opening sets its Enabled state and the state of its first sub-item from print
        /// rights.
        /// </summary>
        private ToolStripMenuItem contextMenuSaveAs = null;
        /// <summary>
        /// Count of Open sub-items that existed before setCustomControls appended its own. It is
        /// the base offset for SPR_CONTEXT_MENU_PARKING: if Open already had 3 items, the viewer
        /// sits at index 3 and BUHIN at 3 + 2 = 5.
        /// </summary>
        private int originalContextMenuCount = 0;
        public G0010P_GyakuTenkai()
        {
            // Builds the designer controls. This also wires the Load and KeyDown handlers below,
            // and KeyPreview is on so the form sees keys first.
            InitializeComponent();
        }

        /// <summary>
        /// 逆展開画面Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G0010S_GyakuTenkai_Load(object sender, EventArgs e)
        {
            // Runs from the designer-wired Load event, so the extra Open sub-items exist before
            // any context menu can open.
            try
            {
                // 独自のスプレッドコンテキストメニュー制御を行う
                setCustomControls();
            }
            catch (Exception ex)
            {
                // Any failure while building the custom menu is reported here and the form stays
                // open.
                ShowException(ex);
            }
        }
        /// <summary>
        /// Handles keys at form level; KeyPreview lets it see them before the focused control does.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Passes the key event to the shared shortcut handler for the open shortcut.
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception ex)
            {
                // Errors from the shortcut handler are shown rather than allowed to escape the
                // event.
                ShowException(ex);
            }
        }

        /// <summary>
        /// Overrides the base load step. It posts the P00_INIT request for pRecordId and stops when
        /// the post fails or the server returns a message id. Otherwise it marks the form as
        /// showable, builds the columns, writes the first data row at the top and builds the
        /// context menu. Any early return leaves the sheet without that row.
        /// </summary>
        protected override void G0010_GyakuTenkai_Load(object sender, EventArgs e)
        {
            try
            {
                // Labels are set up before the request so the screen text is ready whatever the
                // request returns.
                base.initLabel();

                // The using block disposes the request object once the response has been read.
                using (var req = new DmsWebRequest(this))
                {
                    // The same endpoint serves this initial load and getRecordInfo; ProcId selects
                    // which operation the server runs.
                    req.WebAPI = WebAPIDefine.GP0010_P01_GyakuTenkaiLoad;
                    req.SetParams("RecordId", pRecordId);
                    req.ProcId = ProcDefine.P00_INIT;
                    req.ProcName = DmsLanguage.GetText(LabelId.LABEL0349);
                    var task = req.DoPostAsync();
                    // Reading Result blocks the UI thread until the post completes; this method is
                    // synchronous, unlike expandAll, which awaits.
                    if (task.Result)
                    {
                        // メッセージが設定がないことを確認
                        if (string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            // IsShowを表示に
                            isShow = true;

                            // スプレッドの列情報を取得
                            base.ColumnsInfo = req.DeserializeObject<List<ZokuseiKomoku>>(
                                WebAPIParamKey.PARAM_KEY_COLUMNS_INFO);

                            // 取得出来なかった場合は画面表示しない
                            if (base.ColumnsInfo == null || base.ColumnsInfo.Count == 0)
                            {
                                // With no column definitions nothing is drawn, but isShow is
                                // already true, so the Shown handler still takes the main-form
                                // path.
                                return;
                            }

                            // Must run before any row is written: it sets intStatusNameColumn,
                            // which setListData below uses to place the status text.
                            initSpread(base.ColumnsInfo);

                            // 帳票情報一覧の取得
                            var rootData = JsonConvert.DeserializeObject<DataTable>(req.ResJson[WebAPIParamKey.PARAM_KEY_ROOT_DATA].ToString());
                            // An empty or missing root table means there is nothing to show; the
                            // sheet is emptied so rows from the column setup do not remain.
                            if (rootData == null || rootData.Rows.Count == 0)
                            {
                                // Uses the sheet that is active at this moment; every other method
                                // here reads the same active sheet.
                                SheetView wkSheet = Spr_Result.ActiveSheet;
                                // 初期化
                                wkSheet.Rows.Clear();
                                // Returning here also skips initContextMenu, so an empty result
                                // leaves the base context menu unbuilt.
                                return;
                            }

                            // Only the first row of the returned table is used; any further rows
                            // are ignored.
                            var row = rootData.Rows[0];

                            // Writes the root at sheet row 0 with zero left padding and level 0;
                            // parent rows added later are placed relative to this row.
                            setListData(row, base.ColumnsInfo, 0, 0, 0);
                            // 右クリックメニュー作成
                            base.initContextMenu();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// スプレッドを初期化
        /// </summary>
        /// <param name="ColumnsInfo"></param>
        protected override void initSpread(List<ZokuseiKomoku> ColumnsInfo)
        {
            // Finds where STATUS_NAME sits in the column list and stores that index for
            // setListData. The index is the item's position in ColumnsInfo: if STATUS_NAME is the
            // third entry, intStatusNameColumn becomes 2. If no entry matches, the field keeps
            // whatever value it already had.
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // Position counter; it advances for every item, matched or not, so it stays equal to
            // the column index.
            int i = 0;
            // Each column definition is visited once; only the STATUS_NAME id affects state here.
            foreach (var item in ColumnsInfo)
            {
                // Matching is on the exact id string and is case-sensitive.
                switch (item.ZOKUSEI_KOMOKU_ID)
                {
                    case "STATUS_NAME":
                        intStatusNameColumn = i;
                        break;
                    default:
                        break;
                }
                // Incremented after the switch so the stored index is the current item's position.
                i++;
            }

            // 親クラスの初期化
            base.initSpread(ColumnsInfo);
        }

        /// <summary>
        /// プロパティメニューの選択時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override async void menuProperties_Click(object sender, EventArgs e)
        {
            // Opens properties for the selected rows. When the parent form is the main window, it
            // delegates to the shared property opener. Otherwise it loads current file info and
            // opens history dialogs. The wait cursor is reset in finally, after any awaited call
            // has finished.
            try
            {
                // Shows a busy cursor while the selection is read and the property windows are
                // prepared.
                Cursor.Current = Cursors.WaitCursor;
                // 選択行のrecordidを取得
                string[] selectedIds = getSelectedRecordIds();

                // The parent form decides which property path is taken below.
                var parent = DrawingManagement.Common.DmsCommand.GetInstance().GetParentForm(this);
                // On the main window, properties open through the shared action; the true flag is
                // passed through unchanged.
                if (parent is G0002P_Main)
                {
                    // Awaited so that finally does not restore the cursor until the opener has
                    // finished.
                    await CommonAction.OpenProperty(selectedIds, true);
                }
                else
                {
                    // Turns the selected record ids into file records; null means nothing could be
                    // loaded.
                    var files = DrawingManagement.Common.DmsCommand.GetInstance().GetCurrentInfo(this, selectedIds, false);
                    // Returning here still runs finally, so the cursor is restored.
                    if (files == null)
                        return;
                    // Passes the loaded files on so existing dialogs are reused and the rest are
                    // opened together.
                    OpenPropertyRirekiList(parent, files);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// 新たにプロパティを開く
        /// </summary>
        /// <param name="recordIds"></param>
        protected override void OpenNewProperty(string[] recordIds)
        {
            // The main form is cast to G0002P_Main; if getMainForm returns any other type, the
            // cast throws.
            G0002P_Main mainForm = (G0002P_Main)getMainForm(this);
            // One property window is created for all the given record ids and handed to the main
            // form to open.
            G0004P_Property frm = new G0004P_Property(recordIds);
            // Opening is left to the main form rather than calling Show here.
            mainForm.OpenG0004(frm);
        }
        /// <summary>
        /// Opens revision history dialogs for the given files. Entries that already have an open
        /// G0004P_Dialog are brought forward instead of opened again. The rest open in one new
        /// dialog owned by parent.
        /// </summary>
        protected void OpenPropertyRirekiList(DmsBaseForm parent, List<DmsRecordFile> list)
        {
            // GetOpenErrorList splits the input; only newList is used below.
            List<DmsRecordFile> newList, existList;
            // newList holds the entries that are candidates for a new dialog.
            DrawingManagement.Common.DmsCommand.GetOpenErrorList(list, out newList, out existList);
            // Declared here; nothing is added to it below.
            List<DmsRecordFile> closeList = new List<DmsRecordFile>();
            // Scans the parent's child windows for dialogs that already show one of the requested
            // revisions.
            foreach (DmsBaseForm childForm in parent.ChildWindows)
            {
                // Disposed dialogs are skipped so a closed window is never activated.
                if (childForm is G0004P_Dialog
                    && !childForm.IsDisposed)
                {
                    // The type test above guarantees this cast succeeds.
                    var frm = (G0004P_Dialog)childForm;
                    // An entry matches when both record id and revision text agree. KAITEI_NO is
                    // compared as text: a nullable with no value gives "", and 3 gives "3".
                    int rmcnt = newList.RemoveAll(s => s.RECORD_ID == frm.RecordId
                    && s.KAITEI_NO.ToString() == frm.KaiteiNo);
                    // A dialog is brought forward only when it matched at least one remaining
                    // entry.
                    if (rmcnt > 0)
                    {
                        // Activates the already open dialog instead of opening a duplicate.
                        DrawingManagement.Common.DmsCommand.ActivateForm(frm);
                    }
                }
            }

            // Only revisions with no existing dialog reach this step; if none are left, no new
            // dialog is created.
            if (newList.Count > 0)
            {
                // recordIds and kaiteiNos are filled in the same order, so the two lists pair up
                // by position.
                List<string> recordIds = new List<string>();
                List<string> kaiteiNos = new List<string>();
                // Every remaining entry adds one id and one revision number.
                foreach (var dr in newList)
                {
                    recordIds.Add(dr.RECORD_ID);
                    // Value requires KAITEI_NO to be set; reading Value from an empty nullable
                    // throws.
                    kaiteiNos.Add(dr.KAITEI_NO.Value.ToString());
                }
                // One dialog receives every remaining revision; the third argument is passed as 0.
                var frm1 = new G0004P_Dialog(recordIds, kaiteiNos, 0);
                // The dialog decides during construction whether it can be shown.
                if (frm1.IsShow)
                {
                    // Shown with parent as owner, so it appears among parent's child windows and
                    // is found on the next call.
                    frm1.ShowForm(parent);
                }
                else
                    frm1.Dispose();
            }
        }
        #region 改訂作成メニューの選択時処理
        /// <summary>
        /// 改訂作成メニューの選択時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void menuCheckOut_Click(object sender, EventArgs e)
        {
            // Collects the selected rows whose security text differs from the normal-level
            // description and passes their ids to the checkout count dialog. The HashSet removes
            // duplicate ids that appear in overlapping selections. With no eligible row, an E0002
            // message names the operation instead.
            try
            {
                // Reads the selection from the active sheet, not from the clicked cell.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // A set, so a row covered by two selection ranges adds its id only once.
                HashSet<string> recordIds = new HashSet<string>();
                // Every selected range is walked; each range adds RowCount consecutive rows
                // starting at Row.
                CellRange[] selections = wkSheet.GetSelections();
                foreach (var cellRange in selections)
                {
                    // For a range starting at row 4 with RowCount 3, rows 4, 5 and 6 are checked.
                    for (int i = 0; i < cellRange.RowCount; i++)
                    {
                        // Absolute sheet row of this step.
                        int j = cellRange.Row + i;
                        // Rows whose security text equals the normal-level description are left
                        // out of the set.
                        if (wkSheet.Cells[j, intSecurityColumn].Text != DmsCommonConstValue.SECURITY.SEC_NORMAL.GetDescription())
                        {
                            // The record id is read as the cell's display text.
                            string recordId = wkSheet.Cells[j, intIdColumn].Text;
                            // Adding an id that is already in the set has no effect.
                            recordIds.Add(recordId);
                        }
                    }
                }
                // Array order follows the HashSet's enumeration, which is not guaranteed to match
                // selection order.
                var recordArr = recordIds.ToArray();
                // The dialog opens only when at least one row passed the security filter.
                if (recordIds.Count > 0)
                {
                    // The using block disposes the dialog as soon as ShowDialog returns.
                    using (G0017P_CheckCountUp frm = new G0017P_CheckCountUp(recordArr))
                    {
                        // Modal, with this form as owner, so the screen waits until the dialog
                        // closes.
                        frm.ShowDialog(this);
                    }
                }
                else
                {
                    // E0002 is filled with the label text of this operation.
                    DMSMessageBox.ShowMessage("E0002", 
                        new string[] { DmsLanguage.GetText(LabelId.LABEL0352) });
                }
            }
            catch (Exception ex)
            {
                // Errors in selection reading or in the dialog are shown and the form stays open.
                ShowException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Opens the forward-expansion screen for each record id, reusing an open one for the same
        /// id. Unless the call came from the context menu, it first yields so the screen appears
        /// after the parent change.
        /// </summary>
        protected override async Task openG0009(List<string> recordIds, bool isContext = false)
        {
            // Context-menu calls skip the yield and open at once.
            if (!isContext)
            {
                // After the yield, the rest of the method runs later on the UI synchronization
                // context.
                await Task.Yield();//親の持ち換えの後にフォーム表示する
            }

            // The owner is OwnerForm when set; otherwise Owner is cast to DmsBaseForm, and all new
            // screens are parented to it.
            var ownerForm = OwnerForm ?? (DmsBaseForm)Owner;

            // Each id is handled on its own, so some ids may reuse windows while others get new
            // ones.
            foreach (var recordId in recordIds)
            {
                //すでに開いているか？　開いていればそれを表示する
                var isopened = false;
                // Looks for a live G0009 window among the owner's children.
                foreach (var frm in ownerForm.ChildWindows)
                {
                    if (frm.GamenId == DmsCommonConstValue.FormId.G0009
                        && !frm.IsDisposed)
                    {
                        // The GamenId check makes this cast safe; windows are matched by record
                        // id.
                        if (((G0009P_SeiTenkai)frm).pRecordId == recordId)
                        {
                            // Marks the id as handled so no second window is created.
                            isopened = true;
                            // Brings the existing window forward.
                            DrawingManagement.Common.DmsCommand.ActivateForm(frm);
                            // Stops at the first match; other windows for the same id are left as
                            // they are.
                            break;
                        }
                    }
                }
                // A new window is created only when no live match was found.
                if (!isopened)
                {
                    //正展開画面を開く
                    var frm = new G0009P_SeiTenkai();
                    // The record id must be set before ShowForm so the new screen loads that
                    // record.
                    frm.pRecordId = recordId;
                    // The owner form becomes the parent, so a later call finds this window.
                    frm.ShowForm(ownerForm);
                }
            }
        }

        /// <summary>
        /// G0010画面を他のレコードIDで開く
        /// </summary>
        /// <param name="recordIds"></param>
        protected override void openG0010(List<string> recordIds)
        {
            // Follows openG0009: the owner is OwnerForm when set, otherwise the Owner cast, and
            // every new screen is parented to it.
            var ownerForm = OwnerForm ?? (DmsBaseForm)Owner;
            // A reverse-expansion screen is opened or reused for each id in turn.
            foreach (string recordId in recordIds)
            {
                //すでに開いているか？　開いていればそれを表示する
                var isopened = false;
                // Searches the owner's live child windows with the G0010 screen id.
                foreach (var frm in ownerForm.ChildWindows)
                {
                    if (frm.GamenId == DmsCommonConstValue.FormId.G0010
                        && !frm.IsDisposed)
                    {
                        // This cast assumes every window with the G0010 id is a
                        // G0010P_GyakuTenkai; another type would throw here.
                        if (((G0010P_GyakuTenkai)frm).pRecordId == recordId)
                        {
                            // Prevents a duplicate screen for the same record.
                            isopened = true;
                            // Shows the existing screen instead of opening a new one.
                            DrawingManagement.Common.DmsCommand.ActivateForm(frm);
                            // The first match ends the search.
                            break;
                        }
                    }
                }
                // Only ids with no open screen create a new instance.
                if (!isopened)
                {
                    //逆展開画面を開く
                    G0010P_GyakuTenkai frm = new G0010P_GyakuTenkai();
                    // Setting pRecordId before ShowForm tells the new screen's load which record
                    // to request.
                    frm.pRecordId = recordId;
                    // The new screen joins the owner's children, so it is found on repeated calls.
                    frm.ShowForm(ownerForm);
                }
            }
        }

        /// <summary>
        /// 独自のスプレッドコンテキストメニュー制御
        /// </summary>
        private void setCustomControls()
        {
            // Contextメニューの存在チェック
            if (context == null)
                return;

            // Scans the top-level menu items, comparing each item's text with the localized labels
            // for Open and Save as. Matching depends on the current language text, so a label
            // change breaks the lookup.
            for (int i = 0; i < context.Items.Count; i++)
            {
                // When several items share this text, the last one seen before both are found
                // wins.
                if (context.Items[i].Text.Equals(DmsLanguage.GetText(LabelId.LABEL0178)))
                {
                    // 開くメニュー
                    contextMenuOpen = (ToolStripMenuItem)context.Items[i];
                }
                else if (context.Items[i].Text.Equals(DmsLanguage.GetText(LabelId.LABEL0223)))
                {
                    // 別名で保存メニュー
                    contextMenuSaveAs = (ToolStripMenuItem)context.Items[i];
                }
                // Stops scanning once both items are known.
                if (contextMenuOpen != null && contextMenuSaveAs != null)
                {
                    break;
                }
            }

            // 右クリックメニューの「開く」にメニューを追加
            if (contextMenuOpen != null)
            {
                // Recorded before anything is appended, so the first item added below sits exactly
                // at this index. The Add calls below must stay in the order of
                // SPR_CONTEXT_MENU_PARKING.
                originalContextMenuCount = contextMenuOpen.DropDownItems.Count;
                //図面ビュワー
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.LABEL0905), null, menuDrawingViewer_Click);
                // セパレータ
                contextMenuOpen.DropDownItems.Add(new ToolStripSeparator());
                // 87 部品構成表
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.LABEL0572), null, menuUpdateBuhin_Click);
                // 88 作業指示書
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.LABEL0696), null, menuUpdateShiji_Click);
                // 91 図面目録
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.LABEL0911), null, menuZumenMokuroku_Record_Click);
                // 83 構成部品化設計書
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.LABEL0538), null, menuUpdateCopy_Click);
                // 904 作業リンク
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.LABEL0809), null, menuSagyoLink_Record_Click);
            }
        }

        /// <summary>
        /// Sets which context menu items are usable for the current selection. All parking
        /// sub-items are first turned on, and then each later step can only turn items off. Only
        /// selected rows above normal security count. No such rows turns everything off. One row
        /// decides by record type, data kind and access checks. Several rows leave only the viewer
        /// on.
        /// </summary>
        protected override void Menu_Opening(object sender, CancelEventArgs e)
        {
            // Relies on setCustomControls having found Open; otherwise the first access below
            // throws and the catch reports it.
            try
            {
                // The base handler runs first and may cancel the menu.
                base.Menu_Opening(sender, e);
                // A cancelled menu returns here; finally still resets the cursor.
                if (e.Cancel)
                    return;
                // The record-type lookup below may call the server, so a busy cursor is shown.
                Cursor.Current = Cursors.WaitCursor;
                // Selection is read from the active sheet.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // Uses the same security filter as checkout, so rows at normal security never
                // count toward the selection size.
                HashSet<string> recordIds = new HashSet<string>();
                // Each selected range is expanded row by row.
                CellRange[] selections = wkSheet.GetSelections();
                foreach (var cellRange in selections)
                {
                    // Walks every row of the range.
                    for (int i = 0; i < cellRange.RowCount; i++)
                    {
                        // Absolute row index of this step.
                        int j = cellRange.Row + i;
                        // Rows whose security text equals the normal-level description are left
                        // out.
                        if (wkSheet.Cells[j, intSecurityColumn].Text != DmsCommonConstValue.SECURITY.SEC_NORMAL.GetDescription())
                        {
                            // The id is taken from the display text of the id column.
                            string recordId = wkSheet.Cells[j, intIdColumn].Text;
                            // Duplicate rows from overlapping ranges count once.
                            recordIds.Add(recordId);
                        }
                    }
                }
                // Its length, not the number of selected rows, drives the branches below.
                var recordArr = recordIds.ToArray();

                // Index originalContextMenuCount is the viewer item (offset ZUMEN = 0); the
                // separator at offset 1 is never touched.
                contextMenuOpen.DropDownItems[originalContextMenuCount].Enabled = true;
                // BUHIN is offset 2: originalContextMenuCount + 2.
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = true;//87 部品構成表
                // SHIJI is offset 3.
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = true;//88 作業指示書
                // ZUMENMOKUROKU is offset 4.
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = true;//91 図面目録
                // COPY is offset 5.
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = true;//83 構成部品化設計書
                // SAGYOLINK is offset 6, the last appended item.
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = true;//904 作業リンク
                // No eligible row: all parking items and three base items are turned off.
                if (e.Cancel || recordArr.Length == 0)
                {
                    // The viewer is also disabled, which happens only in this branch and in the
                    // lookup-failure branch.
                    contextMenuOpen.DropDownItems[originalContextMenuCount].Enabled = false;
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;//87 部品構成表
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;//88 作業指示書
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;//91 図面目録
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;//83 構成部品化設計書
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;//904 作業リンク

                    // These base items are found through mainContextIdxList, which maps the base
                    // enum to item positions.
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.REGISTCOPY]].Enabled = false;
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.RIREKI]].Enabled = false;
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.RIREKIHIKAKU]].Enabled = false;
                    // Returning here skips the print-rights settings at the end, so those items
                    // keep their previous state.
                    return;
                }

                // 選択行のレコードIDを取得
                var selectedRow = wkSheet.ActiveRowIndex;

                // A single eligible record gets the type-based rules.
                if (recordArr.Length == 1)
                {
                    // The only id in the set.
                    string recId = recordArr[0];
                    Dictionary<string, string> resultList;
                    string strDocType = string.Empty;
                    bool blhasLink = false;
                    string strDataKbn = string.Empty;
                    // When the lookup fails, the else branch disables every parking item.
                    if (getRecordDocType(recId, out resultList))
                    {
                        //取得結果がある場合
                        strDocType = resultList[ConstValueParking.GET_RECORDTYPE_PARKING.docType.ToString()];
                        // The link item can be enabled only when hasLink is exactly "1".
                        blhasLink = "1" == resultList[ConstValueParking.GET_RECORDTYPE_PARKING.hasLink.ToString()];
                        // The data kind picks which access checks apply below.
                        strDataKbn = resultList[ConstValueParking.GET_RECORDTYPE_PARKING.dataKbn.ToString()];
                        // Each known type keeps at most one of BUHIN, SHIJI, ZUMENMOKUROKU and
                        // COPY on: "1" and "5" keep BUHIN, "2" keeps SHIJI, "3" keeps COPY, "4"
                        // keeps ZUMENMOKUROKU, and "0" keeps none. Any other value changes nothing
                        // here.
                        switch (strDocType)
                        {
                            case "1":
                                //88 作業指示書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                //83 構成部品化設計書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                //91 図面目録
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                // DELETE is indexed by its enum value directly, not through
                                // mainContextIdxList.
                                context.Items[(int)SPR_CONTEXT_MENU.DELETE].Enabled = false;
                                // Type "1" keeps only BUHIN and blocks delete.
                                break;
                            // Type "2" keeps only SHIJI.
                            case "2":
                                //87 部品構成表
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                //83 構成部品化設計書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                //91 図面目録
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                // Delete is blocked for type "2" as well.
                                context.Items[(int)SPR_CONTEXT_MENU.DELETE].Enabled = false;
                                break;
                            // Type "3" keeps only COPY.
                            case "3":
                                //87 部品構成表
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                //88 作業指示書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                //91 図面目録
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                // Delete is blocked for type "3".
                                context.Items[(int)SPR_CONTEXT_MENU.DELETE].Enabled = false;
                                break;
                            // Type "4" keeps only ZUMENMOKUROKU.
                            case "4":
                                //87 部品構成表
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                //88 作業指示書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                //83 構成部品化設計書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                // Delete is blocked for type "4".
                                context.Items[(int)SPR_CONTEXT_MENU.DELETE].Enabled = false;
                                break;
                            // Type "5" keeps BUHIN like "1" but leaves DELETE as it was.
                            case "5":
                                //88 作業指示書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                //83 構成部品化設計書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                //91 図面目録
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                // No delete change for type "5".
                                break;
                            // Type "0" disables all four document items.
                            case "0":
                                //87 部品構成表
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                //88 作業指示書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                //83 構成部品化設計書
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                //91 図面目録
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                // Only type "0" turns delete on explicitly.
                                context.Items[(int)SPR_CONTEXT_MENU.DELETE].Enabled = true;
                                break;
                        }
                        //904 作業リンク
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = blhasLink;

                        // SHIJI survives only when the kind is K or R and the matching access
                        // check returns false. A blank or other kind disables it. Example: type
                        // "2", kind K and a false G0041 check leave SHIJI enabled.
                        if (!string.IsNullOrWhiteSpace(strDataKbn))
                        {
                            // Kind K is checked against form G0041.
                            if (strDataKbn == ConstValueParking.DataKbn.K.ToString())
                            {//K
                                // A true result disables SHIJI.
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0041, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                                {//新規登録
                                    // Disable only; this block never re-enables.
                                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                }
                            }
                            else if (strDataKbn == ConstValueParking.DataKbn.R.ToString())
                            {//R
                                // Kind R uses form G0042 with the same rule.
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0042, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                                {//新規登録
                                    // Same effect as the K case.
                                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                }
                            }
                            else
                            {//その他
                                // Any other non-blank kind disables SHIJI.
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            }
                        }
                        else
                        {
                            //作業指示書非表示
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                        }

                        // BUHIN follows the same pattern with forms G0068 for K and G0069 for R; a
                        // blank or other kind disables it.
                        if (!string.IsNullOrWhiteSpace(strDataKbn))
                        {
                            // K branch for BUHIN.
                            if (strDataKbn == ConstValueParking.DataKbn.K.ToString())
                            {//K
                                // A true check for G0068 disables BUHIN.
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0068, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                                {//新規登録
                                    // Disable only.
                                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                }
                            }
                            else if (strDataKbn == ConstValueParking.DataKbn.R.ToString())
                            {//R
                                // A true check for G0069 disables BUHIN.
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0069, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                                {//新規登録
                                    // Disable only.
                                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                }
                            }
                            else
                            {//その他
                                // Any other kind turns BUHIN off.
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                            }
                        }
                        else
                        {
                            //部品構成表非表示
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                        }

                        // COPY also accepts kind OLD: OLD is checked against G0043, K against
                        // G0055 and R against G0056, and any other or blank kind disables it.
                        if (!string.IsNullOrWhiteSpace(strDataKbn))
                        {
                            // OLD appears only in the COPY rules.
                            if (strDataKbn == ConstValueParking.DataKbn.OLD.ToString())
                            {//OLD
                                // A true result for G0043 disables COPY.
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0043, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                                {//新規登録
                                    // Disable only.
                                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                }
                            }
                            else if (strDataKbn == ConstValueParking.DataKbn.K.ToString())
                            {//K
                                // K uses G0055.
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0055, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                                {//新規登録
                                    // Disable only.
                                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                }
                            }
                            else if (strDataKbn == ConstValueParking.DataKbn.R.ToString())
                            {//R
                                // R uses G0056.
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0056, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                                {//新規登録
                                    // Disable only.
                                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                }
                            }
                            else
                            {//その他
                                // Other kinds disable COPY.
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            }
                        }
                        else
                        {
                            //構成部品化設計書非表示
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                        }
                        // ZUMENMOKUROKU is checked against G0059 whatever the data kind; a true
                        // result turns it off.
                        if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0059, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                        {//新規登録
                            // Can only narrow what the type switch left on.
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                        }
                        // Link access uses G0045, the same id that menuSagyoLink_Record_Click
                        // looks for among child windows.
                        if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G0045, DmsCommonConstValue.SECURITY.SEC_NORMAL))
                        {//新規登録
                            // Applied after the hasLink result, so it can only turn the item off.
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;
                        }
                    }
                    else
                    {
                        // The type lookup failed, so every parking item is turned off, including
                        // the viewer.
                        contextMenuOpen.DropDownItems[originalContextMenuCount].Enabled = false;
                        //87 部品構成表
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                        //88 作業指示書
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                        //91 図面目録
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                        //83 構成部品化設計書
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                        //904 作業リンク
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;
                    }

                    // A single eligible record re-enables the three base items, whether or not the
                    // type lookup succeeded.
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.REGISTCOPY]].Enabled = true;
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.RIREKI]].Enabled = true;
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.RIREKIHIKAKU]].Enabled = true;
                }
                else
                {
                    //87 部品構成表
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                    //88 作業指示書
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                    //91 図面目録
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                    //83 構成部品化設計書
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                    //904 作業リンク
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;

                    // With two or more eligible records, these base items stay off; the viewer
                    // keeps the state set above.
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.REGISTCOPY]].Enabled = false;
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.RIREKI]].Enabled = false;
                    context.Items[mainContextIdxList[SPR_CONTEXT_MENU.RIREKIHIKAKU]].Enabled = false;
                }

                // For a multi-record selection, the server is asked whether any selected record is
                // parking data.
                if (recordArr.Length > 1)
                {
                    //複数選択の場合
                    if (isContainsParking(recordArr))
                    {
                        //パーキング図が含んでる場合
                        context.Items[(int)SPR_CONTEXT_MENU.DELETE].Enabled = false;
                    }
                }

                // Print rights are applied last and override earlier settings for these items.
                var blhasPrintPermissin = cmd.IsUserPrintOk();
                // Governs the whole Save as entry.
                bool bluserCanPrint = cmd.IsUserCanPrint();
                // Save as follows IsUserCanPrint.
                contextMenuSaveAs.Enabled = bluserCanPrint;
                // Index 0 is the first Open sub-item that existed before setCustomControls, not
                // the viewer, unless Open had no items to begin with.
                contextMenuOpen.DropDownItems[0].Enabled = blhasPrintPermissin;
                // The first Save as sub-item follows the same right as the first Open sub-item.
                contextMenuSaveAs.DropDownItems[0].Enabled = blhasPrintPermissin;
            }
            catch (Exception ex)
            {
                // Failures in lookups or indexing are shown; the menu still opens with whatever
                // state was already set.
                ShowException(ex);
            }
            finally
            {
                // Runs on every path, including the early returns.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// レコード種類取得
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="resultList"></param>
        public bool getRecordDocType(string recordId, out Dictionary<string, string> resultList)
        {
            // Wraps the command call and returns its result. On success, resultList is keyed by
            // the names of ConstValueParking.GET_RECORDTYPE_PARKING members.
            return cmd.GetParkingCustomType(this, recordId, out resultList);
        }

        /// <summary>
        /// 複数選択の場合、パーキング図が含んでる判定用
        /// </summary>
        /// <param name="recordIds"></param>
        public bool isContainsParking(string[] recordIds)
        {
            // Wraps the command call that reports whether any of the ids is parking data;
            // Menu_Opening blocks delete when it is true.
            return cmd.GetContainsParkingData(this, recordIds);
        }

        #region 部品構成表
        /// <summary>
        /// Opens the custom update screen for BUHIN using the active row's id. It uses the active
        /// row, not the filtered selection that enabled the menu.
        /// </summary>
        protected async void menuUpdateBuhin_Click(object sender, EventArgs e)
        {
            try
            {
                // The active cell's row decides the record, even when more rows are selected.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // ActiveRowIndex points at the focused row.
                var selectedRow = wkSheet.ActiveRowIndex;
                // 選択行のレコードIDを取得
                string recordId = wkSheet.Cells[selectedRow, intIdColumn].Text;
                // The screen type is passed as the BuhinSetsumeisyo string value.
                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.BuhinSetsumeisyo.valString);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        #endregion
        #region 作業指示書
        /// <summary>
        /// Same as menuUpdateBuhin_Click but passes the SagyoShijisyo type for the active row.
        /// </summary>
        protected async void menuUpdateShiji_Click(object sender, EventArgs e)
        {
            try
            {
                // Active sheet of the result spreadsheet.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // Only the focused row is used.
                var selectedRow = wkSheet.ActiveRowIndex;
                // 選択行のレコードIDを取得
                string recordId = wkSheet.Cells[selectedRow, intIdColumn].Text;
                // Awaited inside try, so errors from the shared action reach the catch below.
                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.SagyoShijisyo.valString);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        #endregion
        #region 図面目録
        /// <summary>
        /// Opens the ZumenMokuroku custom screen for the active row's record.
        /// </summary>
        protected async void menuZumenMokuroku_Record_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads from the active sheet.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // The focused row selects the record.
                var selectedRow = wkSheet.ActiveRowIndex;
                // 選択行のレコードIDを取得
                string recordId = wkSheet.Cells[selectedRow, intIdColumn].Text;
                // Type string comes from ConstValueParking.CustomType.ZumenMokuroku.
                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.ZumenMokuroku.valString);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        #endregion
        #region 構成部品化設計書
        /// <summary>
        /// Opens the KoseiBuhinSetsumeisyo custom screen for the active row's record.
        /// </summary>
        protected async void menuUpdateCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads from the active sheet.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // The focused row selects the record.
                var selectedRow = wkSheet.ActiveRowIndex;
                // 選択行のレコードIDを取得
                string recordId = wkSheet.Cells[selectedRow, intIdColumn].Text;
                // Awaited so failures are shown by this handler.
                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.KoseiBuhinSetsumeisyo.valString);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        #endregion
        #region 作業リンク
        /// <summary>
        /// Shows the work-link screen. Any open GP0008_SagyoLink with id G0045 is activated
        /// whatever its record. A new one is created for the active row only when none is open.
        /// </summary>
        protected void menuSagyoLink_Record_Click(object sender, EventArgs e)
        {
            try
            {

                // Reads from the active sheet.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // The focused row selects the record.
                var selectedRow = wkSheet.ActiveRowIndex;
                // 選択行のレコードIDを取得
                string recordIds = wkSheet.Cells[selectedRow, intIdColumn].Text;

                //すでに開いているか？　開いていればそれを表示する
                bool bOpened = false;
                // Same owner fallback as openG0009.
                var ownerForm = OwnerForm ?? (DmsBaseForm)Owner;
                // Every match is activated because the loop has no break.
                foreach (var frm in ownerForm.ChildWindows)
                {
                    // Only live windows with the G0045 id are considered.
                    if (frm.GamenId == DmsCommonConstValue.FormId.G0045
                        && !frm.IsDisposed)
                    {
                        // True exactly when frm is a GP0008_SagyoLink.
                        if ((frm as GP0008_SagyoLink) is GP0008_SagyoLink)
                        {
                            // Records that a window exists so no new one is created.
                            bOpened = true;
                            // Brings that window forward.
                            DrawingManagement.Common.DmsCommand.ActivateForm(frm);
                        }
                    }
                }
                // A new work-link screen opens only when none was found.
                if (!bOpened)
                {
                    // Takes the single active-row id.
                    var frm = new GP0008_SagyoLink(recordIds);
                    // Parented to the owner form; the false flag is passed as given.
                    frm.ShowForm(ownerForm, false);
                }
            }
            catch (Exception ex)
            {
                // Any error is shown.
                ShowException(ex);
            }
        }
        #endregion

        #region 図面ビューワ
        /// <summary>
        /// Returns the distinct record ids of every selected row, in no guaranteed order. Unlike
        /// the check-out and menu filters, it applies no security filter. It reads cell Value, not
        /// Text, so a row whose id cell has no value throws.
        /// </summary>
        private string[] getSelectedRecordIds()
        {
            // Removes duplicates when ranges overlap.
            HashSet<string> recordIds = new HashSet<string>();
            // All selection ranges of the active sheet.
            CellRange[] selections = Spr_Result.ActiveSheet.GetSelections();
            // Holds the last row read; nothing uses it after the loop.
            int clickRow = -1;
            foreach (var cellRange in selections)
            {
                // First row of this range.
                int startRow = cellRange.Row;
                // A one-row range and a longer range produce the same rows; a one-row range just
                // takes this branch.
                if (cellRange.RowCount == 1)
                {
                    clickRow = cellRange.Row;
                    // Adds the id of that single row.
                    recordIds.Add(Spr_Result.ActiveSheet.Cells[clickRow, intIdColumn].Value.ToString());
                }
                else
                {
                    // Walks rows startRow to startRow + RowCount - 1.
                    for (int i = 0; i < cellRange.RowCount; i++)
                    {
                        clickRow = startRow + i;
                        // Adds each row's id.
                        recordIds.Add(Spr_Result.ActiveSheet.Cells[clickRow, intIdColumn].Value.ToString());
                    }
                }
            }
            // Converted to an array for the callers.
            var recordArr = recordIds.ToArray();
            return recordArr;
        }
        /// <summary>
        /// Downloads reference files for all selected rows and opens them in the viewer. It reports
        /// rows that failed to download and still opens the ones that succeeded.
        /// </summary>
        protected void menuDrawingViewer_Click(object sender, EventArgs e)
        {
            try
            {
                // Ids come from every selected row, without the security filter.
                var recordArr = getSelectedRecordIds();

                // files and downloadError are filled by the command.
                var ret = cmd.DownloadOnlyRefFile(this, recordArr, out List<DmsRecordFile> files, out List<DmsRecordFile> downloadError);
                // Stops only when the call failed and no file list came back; a failed call with a
                // list still continues.
                if (!ret && files == null)
                {
                    return;
                }
                // Errors are reported together under the LABEL0099 text.
                if (downloadError.Count > 0)
                {
                    // One message lists all failed entries.
                    DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText(LabelId.LABEL0099), downloadError);
                }
                // The viewer opens only when at least one file is available.
                if (files.Count > 0)
                {
                    // The files are passed as an array.
                    CommonAction.OpenG8001P(this, files.ToArray());
                }
            }
            catch (Exception ex)
            {
                // Failures are shown.
                ShowException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Opens the reference file of a row. The id is read before the yield, so it reflects the
        /// row at the time of the call. The yield lets the triggering event finish before the file
        /// opens.
        /// </summary>
        protected override async void showPdf(int rowIdx)
        {
            // Read synchronously before any await.
            var recordId = GetRecordId(rowIdx);

            // Defers the rest to a later UI message.
            await Task.Yield();

            // Opens the file for that one record.
            DrawingManagement.Common.DmsCommand.GetInstance().OpenRefFile(this, new string[] { recordId });
            return;
        }

        /// <summary>
        /// Loads file records for the given ids through the load endpoint with the P34_FILEINFO
        /// process. It returns null when the post fails or the server sends a message id.
        /// </summary>
        protected override List<DmsRecordFile> getRecordInfo(string[] recordIds)
        {
            // Stays null unless the response is clean.
            List<DmsRecordFile> files = null;

            // Request disposed after use.
            using (var req = new DmsWebRequest(this))
            {
                // Same endpoint as the initial load; ProcId selects the file-info process.
                req.WebAPI = WebAPIDefine.GP0010_P01_GyakuTenkaiLoad;
                // File-info process id.
                req.ProcId = ProcDefine.P34_FILEINFO;
                // Label text sent as the process name.
                req.ProcName = DmsLanguage.GetText(LabelId.LABEL0356);
                // Every id is sent in one request.
                req.SetParams("RecordIds", recordIds);
                // Started here and then waited on synchronously.
                var task = req.DoPostAsync();
                // Blocks the calling thread until the response arrives.
                if (task.Result)
                {
                    // メッセージが設定がないことを確認
                    if (string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        // 登録ファイル情報を取得
                        files = req.DeserializeObject<List<DmsRecordFile>>(
                            WebAPIParamKey.PARAM_KEY_RECORDS_INFO);
                    }
                }
            }

            // Null signals failure to the caller.
            return files;
        }

        #region スプレッドの各行を展開する
        /// <summary>
        /// スプレッドの各行を展開する
        /// </summary>
        /// <param name="clickRow"></param>
        protected override async Task expandAll(int clickRow)
        {
            // Each call replaces the token source. Cancelling through cancelToken affects only the
            // newest expansion.
            cancelToken = new CancellationTokenSource();
            // 選択行のレコードIDを取得
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // Id of the clicked row, read as display text.
            string selectRecordId = wkSheet.Cells[clickRow, intIdColumn].Text;   //記録ID
            // Row count taken before any rows are removed; the scan below starts right after the
            // clicked row.
            int rowsNum = wkSheet.Rows.Count;
            // Parent count stored on the row; zero means nothing can be expanded.
            int pRecordsNum = Convert.ToInt32(wkSheet.Cells[clickRow, intPRecColumn].Value);
            // Returns before any request.
            if (pRecordsNum == 0) return;

            // Sent to the server as the clicked row's level.
            int colLevel = Convert.ToInt32(wkSheet.Cells[clickRow, intLevelColumn].Value);

            // Errors from the request or sheet edits are shown below.
            try
            {
                // Request disposed once the response and sheet edits are complete.
                using (var req = new DmsWebRequest(this))
                {
                    // Endpoint that returns every parent of the record in one table.
                    req.WebAPI = WebAPIDefine.GP0010_P01_GyakutenkaiOpenAllRow;
                    req.SetParams("pRecordId", selectRecordId);
                    req.SetParams("pLevel", colLevel.ToString());
                    // Process id for the parent lookup.
                    req.ProcId = ProcDefine.P06_GETPARENTRECORD;
                    var task = req.DoPostAsync();

                    // Awaited, so the UI stays responsive during the request.
                    if (await task)
                    {
                        // メッセージが設定がないことを確認
                        if (string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            // 全親情報を取得
                            var AllParentData = JsonConvert.DeserializeObject<DataTable>(
                                req.ResJson["AllParentData"].ToString());

                            // 指定された行レベル
                            int level = Convert.ToInt32(wkSheet.Cells[clickRow, intLevelColumn].Value);

                            // 指定行の次の行以降の子レコードを取得
                            int cnt = 0;
                            // Starts as the clicked id and is then replaced by each parent id in
                            // turn.
                            string pRecordId = selectRecordId;
                            // Counts the rows directly after the clicked row that are deeper than
                            // it. Example: clicked row 3 at level 1, rows 4 and 5 at levels 2 and
                            // 3, row 6 at level 1 gives cnt 2.
                            for (int i = clickRow + 1; i < rowsNum; i++)
                            {
                                // 指定された行レベルより大きければ続行
                                if (level >= Convert.ToInt32(wkSheet.Cells[i, intLevelColumn].Value))
                                {
                                    // The first row at the same or a shallower level ends the
                                    // clicked row's block.
                                    break;
                                }
                                // Counts one more nested row.
                                cnt++;
                            }
                            // Old nested rows are removed before new rows are inserted, so
                            // expanding again does not duplicate them.
                            if (cnt != 0)
                            {
                                // In the example, removes rows 4 and 5.
                                wkSheet.RemoveRows(clickRow + 1, cnt);
                            }

                            // 親レコード追加
                            await Task.Factory.StartNew(() =>
                            {
                                // Shared cursor for addParentRecords: the first parent goes
                                // directly below the clicked row, and every insert moves it down
                                // by one.
                                intAddRow = clickRow + 1;
                                // 親のleftPaddingを取得
                                int pPaddLeft = wkSheet.Cells[clickRow, 1].CellPadding.Left;

                                // Picks the rows for the clicked record one level deeper, sorted
                                // by full path, name and sort key. The id is placed inside quotes,
                                // so an id containing a quote changes the filter.
                                DataRow[] addParentDataRow = AllParentData.Select(
                                    string.Format("RECORD_ID = '{0}' AND LV = {1}", pRecordId, level + 1),
                                    "RECORDNAME_FULLPATH, RECORD_NAME, SORT_KEY");

                                // The clicked record's direct parents, in sorted order.
                                foreach (DataRow item in addParentDataRow)
                                {
                                    // Each row's PRECORD_ID is the parent to add next.
                                    pRecordId = item["PRECORD_ID"].ToString();
                                    // Inserts that parent and, by recursion, its own parents
                                    // depth-first.
                                    addParentRecords(pRecordId, AllParentData, pPaddLeft, level + 1);
                                    // Checked after each parent subtree; cancelling keeps the rows
                                    // already added.
                                    if (cancelToken.IsCancellationRequested)
                                    {
                                        // Cleanup for the clicked row after cancellation.
                                        cancelAfterProc(clickRow);
                                        // Leaves the lambda without marking the row as expanded.
                                        return;
                                    }
                                }
                                // Marks the clicked row as already expanded.
                                wkSheet.Cells[clickRow, intAcquiredColumn].Value = "1";
                                // Sets column 1 of the clicked row to 1, as addParentRecords does
                                // for expanded rows.
                                wkSheet.Cells[clickRow, 1].Value = 1;
                                // A second check covers cancellation during the last subtree.
                                if (cancelToken.IsCancellationRequested)
                                {
                                    // Same cleanup as above.
                                    cancelAfterProc(clickRow);
                                    // Ends the lambda.
                                    return;
                                }
                            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// 親レコードを基準にする行に追加する
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="AllParentData"></param>
        protected override void addParentRecords(string recordId, DataTable AllParentData, int cPaddLeft, int level)
        {
            // All edits go to the active sheet.
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // Starts from the caller's padding and becomes the inserted row's padding, so deeper
            // rows indent from that row.
            int pPaddLeft = cPaddLeft;
            // 該当するレコードの親レコードを取得
            DataRow[] addParentDataRow = AllParentData.Select(
                string.Format("RECORD_ID = '{0}' AND LV = '{1}'", recordId, level + 1), "PRECORD_NAME, RECORDNAME_FULLPATH");
            // A record is inserted only when at least one row for it exists one level deeper;
            // otherwise only the loop below runs, and it finds nothing.
            if (addParentDataRow.Length != 0)
            {
                // At row 0 there is no row above to compare with.
                if (intAddRow > 0)
                {
                    // Reads the row just above the insertion point.
                    var addParend_recordId = wkSheet.Cells[intAddRow - 1, intIdColumn].Value.ToString();
                    // Compared as text with level.
                    var addParend_level = wkSheet.Cells[intAddRow - 1, intLevelColumn].Value.ToString();
                    // Prevents inserting the same record at the same level twice in a row.
                    // Returning also skips that record's parents.
                    if (recordId == addParend_recordId && level.ToString() == addParend_level)
                    {
                        // Skips insertion and recursion.
                        return;
                    }
                }
                // Off the UI thread, the insert is marshalled with Invoke, which waits, so
                // intAddRow stays in order. When called from expandAll this runs on the UI thread
                // and takes the else path.
                if (this.Spr_Result.InvokeRequired)
                {
                    // 子行の下に親レコードを挿入                    
                    this.Spr_Result.Invoke((MethodInvoker)delegate ()
                    {
                        // Inserts one empty row at the cursor.
                        wkSheet.AddRows(intAddRow, 1);
                        // Writes the first matching row with the caller's padding and level.
                        setListData(addParentDataRow[0], ColumnsInfo, intAddRow, cPaddLeft, level);

                        // 親のleftPaddingを取得
                        pPaddLeft = wkSheet.Cells[intAddRow, 1].CellPadding.Left;

                        // 展開取得後フラグを立てる
                        if (addParentDataRow[0]["PRECORD_COUNT"].ToString() != "0")
                        {
                            // Expanded marker.
                            wkSheet.Cells[intAddRow, intAcquiredColumn].Value = "1";
                            // Column 1 set to 1 for expanded rows.
                            wkSheet.Cells[intAddRow, 1].Value = 1;
                        }
                    });
                }
                else
                {
                    // 子行の下に親レコードを挿入
                    wkSheet.AddRows(intAddRow, 1);
                    // Writes the row.
                    setListData(addParentDataRow[0], ColumnsInfo, intAddRow, cPaddLeft, level);

                    // 親のleftPaddingを取得
                    pPaddLeft = wkSheet.Cells[intAddRow, 1].CellPadding.Left;

                    // 展開取得後フラグを立てる
                    if (addParentDataRow[0]["PRECORD_COUNT"].ToString() != "0")
                    {
                        // Expanded marker.
                        wkSheet.Cells[intAddRow, intAcquiredColumn].Value = "1";
                        // Column 1 set to 1.
                        wkSheet.Cells[intAddRow, 1].Value = 1;
                    }
                }
                // Moves the cursor below the new row, so parents follow their child in depth-first
                // order.
                intAddRow++;
            }

            // 該当したレコードの親のさらに親を検索
            foreach (DataRow item in addParentDataRow)
            {
                // Each parent row recurses one level deeper; recursion stops when no row exists
                // for the next level.
                recordId = item["PRECORD_ID"].ToString();
                // Passes the padding of the row just inserted, or the caller's when nothing was
                // inserted.
                addParentRecords(recordId, AllParentData, pPaddLeft, level + 1);
            }
        }
        #endregion

        #region 行情報をスプレッドに設定
        /// <summary>
        /// The base writes the row, then the status name is written into its own column. Unapproved
        /// records are shown in red.
        /// </summary>
        protected override void setListData(DataRow RootData, List<ZokuseiKomoku> ColumnsInfo, int WriteRow, int pPaddLeft, int level)
        {
            // The base fills the row before the status column is set here.
            base.setListData(RootData, ColumnsInfo, WriteRow, pPaddLeft, level);

            // Sheet being written.
            SheetView wkSheet = Spr_Result.ActiveSheet;

            // Depends on intStatusNameColumn having been set by initSpread.
            wkSheet.Cells[WriteRow, intStatusNameColumn].Value = RootData["STATUS_NAME"];

            // The status code string decides the color.
            string status = RootData["STATUS"].ToString();

            // 未承認なら赤字で表示
            if (SHONIN_STATUS.MI_SHONIN.Equals(status))
            {
                // Status "0" makes the text red.
                wkSheet.Cells[WriteRow, intStatusNameColumn].ForeColor = Color.Red;
            }
            else if (wkSheet.Cells[WriteRow, intStatusNameColumn].ForeColor == Color.Red)
            {
                // A red cell from an earlier write on this row returns to the default color.
                wkSheet.Cells[WriteRow, intStatusNameColumn].ResetForeColor();
            }
        }

        /// <summary>
        /// Status codes matched against the STATUS column string.
        /// </summary>
        private static class SHONIN_STATUS
        {
            /// <summary>
            /// Compared in setListData to mark rows red.
            /// </summary>
            public const string MI_SHONIN = "0";
            public const string SHONIN_CHU = "1";
            public const string SHONIN_ZUMI = "2";
        }
        #endregion
        #region 逆展開画面Shown
        /// <summary>
        /// Hands the window to the main form when the load marked it showable. Otherwise, or in the
        /// designer, the base Shown logic runs instead.
        /// </summary>
        protected override void G0010_GyakuTenkai_Shown(object sender, EventArgs e)
        {
            try
            {
                // isShow is set only in the load override, after a clean response.
                if (this.DesignMode || !isShow)
                {
                    // Base handling when not showable.
                    base.G0010_GyakuTenkai_Shown(sender, e);
                    // Skips the main-form step.
                    return;
                }

                // Runs instead of the base handler.
                CommonAction.SetParentToMain(this, true);
            }
            catch (Exception ex)
            {
                // Errors are shown through the base.
                base.ShowException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Offsets of the Open sub-items added by setCustomControls, counted from
        /// originalContextMenuCount. The order must match the Add calls there; SEPARATOR takes
        /// offset 1 so that BUHIN lands at 2.
        /// </summary>
        private enum SPR_CONTEXT_MENU_PARKING
        {
            /// <summary>
            /// 図面ビューワ
            /// </summary>
            ZUMEN = 0,
            /// <summary>
            /// セパレータ
            /// </summary>
            SEPARATOR,
            /// <summary>
            /// 部品構成表
            /// </summary>
            BUHIN,
            /// <summary>
            /// 作業指示書
            /// </summary>
            SHIJI,
            /// <summary>
            /// 図面目録
            /// </summary>
            ZUMENMOKUROKU,
            /// <summary>
            /// 構成部品化設計書
            /// </summary>
            COPY,
            /// <summary>
            /// 作業リンク
            /// </summary>
            SAGYOLINK
        }
    }
}
