/*
 * Extends the base G0009_SeiTenkai list window with its own context menu entries, per-record menu
 * enabling, status column colouring and navigation to related windows. On Load, setCustomControls
 * finds the Open and Save As menu items by their localized text, appends extra entries and a
 * request item, and records where they start in originalContextMenuCount and intShinseiColumn.
 * Each time the menu opens, Menu_Opening uses those positions with the SPR_CONTEXT_MENU_PARKING
 * offsets to switch entries on or off, based on how many rows are selected, a per-record type
 * lookup through cmd, and user access-level checks. initSpread records the status and
 * checkout-user column positions that setListData later writes into. The open-window helpers look
 * for an undisposed child window of the owner that matches and activate it, so a duplicate is not
 * created.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Zokusei;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using DrawingManagementCommon.Data;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G0009_製作図一覧
    /// </summary>
    public class G0009P_SeiTenkai : DrawingManagement.Window.G0009_SeiTenkai
    {
        /// <summary>
        /// Status codes compared with the STATUS value of each row in setListData; only MI_SHONIN
        /// is tested there, and it turns the status cell red.
        /// </summary>
        private static class SHONIN_STATUS
        {
            public const string MI_SHONIN = "0";
            public const string SHONIN_CHU = "1";
            public const string SHONIN_ZUMI = "2";
        }

        /// <summary>
        /// Column index of CO_USER_NAME, set by initSpread from the column list; it keeps its
        /// default of 0 when that column is not in the list.
        /// </summary>
        private int intCheckOutUser { get; set; }
        /// <summary>
        /// Position in context.Items of the request entry added by setCustomControls. For example,
        /// with 10 items before it, adding the separator and then the request gives Count 12, so
        /// this holds 11.
        /// </summary>
        private int intShinseiColumn { get; set; }
        /// <summary>
        /// The shared command instance cast to the parking subtype; the explicit cast throws
        /// InvalidCastException when the form is constructed if GetInstance returns any other type.
        /// </summary>
        private DmsCommandParking cmd = (DmsCommandParking)DrawingManagement.Common.DmsCommand.GetInstance();
        /// <summary>
        /// Found by setCustomControls by matching the item text; Menu_Opening indexes into the
        /// dropdown items of this field and of contextMenuSaveAs, so both must have been found.
        /// </summary>
        private ToolStripMenuItem contextMenuOpen = null;
        private ToolStripMenuItem contextMenuSaveAs = null;
        /// <summary>
        /// Number of Open dropdown entries that existed before this class appended its own; adding
        /// an SPR_CONTEXT_MENU_PARKING value to it gives the index of an appended entry.
        /// </summary>
        private int originalContextMenuCount = 0;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// InitializeComponent also attaches the Load and KeyDown handlers, so setCustomControls
        /// runs once, when the form loads.
        /// </summary>
        public G0009P_SeiTenkai()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load handler: adds the extra context menu entries. Any exception is shown to the user
        /// instead of stopping the form from loading.
        /// </summary>
        private void G0009S_SeiTenkai_Load(object sender, EventArgs e)
        {
            try
            {
                setCustomControls();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 画面のキーダウンイベント
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set to true in InitializeComponent, so this handler gets key presses
            // before the focused child control and passes them to the shared shortcut helper.
            try
            {
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 「属性」クリック処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        protected override async void menuProperties_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Nothing selected means nothing to show; the finally block still resets the
                // cursor on this early return.
                var recordIds = getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                // When hosted by G0002P_Main the shared property opener is used; under any other
                // parent, the current record files are looked up and shown in a history dialog
                // instead.
                var parent = DrawingManagement.Common.DmsCommand.GetInstance().GetParentForm(this);
                if (parent is G0002P_Main)
                {
                    await CommonAction.OpenProperty(recordIds, true);
                }
                else
                {
                    var recordFile = DrawingManagement.Common.DmsCommand.GetInstance().GetCurrentInfo(this, recordIds, false);
                    if (recordFile == null) return;
                    OpenPropertyRirekiList(parent, recordFile);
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
        /// Casts the main form to G0002P_Main, so it throws InvalidCastException when hosted under
        /// another main form type, then hands the new property form to it.
        /// </summary>
        protected override void OpenNewProperty(string[] recordIds)
        {
            var parentForm = (G0002P_Main)getMainForm(this);
            var frm = new G0004P_Property(recordIds);
            parentForm.OpenG0004(frm);
        }

        /// <summary>
        /// Splits the records into openable and rejected lists. Openable records that already have
        /// an open G0004P_Dialog are dropped and that dialog is brought forward. All the remaining
        /// records go into one new dialog.
        /// </summary>
        protected void OpenPropertyRirekiList(DmsBaseForm parent, List<DmsRecordFile> list)
        {
            List<DmsRecordFile> canOpenFiles;
            List<DmsRecordFile> rejectFiles;
            DrawingManagement.Common.DmsCommand.GetOpenErrorList(list, out canOpenFiles, out rejectFiles);

            //既に開かれているG0004は対象としない
            foreach (var form in parent.ChildWindows)
            {
                if (form is G0004P_Dialog && !form.IsDisposed)
                {
                    var frm = (G0004P_Dialog)form;
                    // A dialog matches when both RECORD_ID and the text of KAITEI_NO match, so the
                    // same record with a different KAITEI_NO still gets a new dialog.
                    int removedCount = canOpenFiles.RemoveAll(s => (s.RECORD_ID == frm.RecordId) && (s.KAITEI_NO.ToString() == frm.KaiteiNo));
                    if (removedCount > 0)
                    {
                        DrawingManagement.Common.DmsCommand.ActivateForm(frm);
                    }
                }
            }
            if (canOpenFiles.Count > 0)
            {
                // Two parallel lists: entry i of recordId and entry i of kaitei describe the same
                // file, in the order of canOpenFiles.
                var recordId = new List<string>();
                var kaitei = new List<string>();
                foreach (DmsRecordFile rec in canOpenFiles)
                {
                    recordId.Add(rec.RECORD_ID);
                    kaitei.Add(rec.KAITEI_NO.Value.ToString());
                }
                var frm = new G0004P_Dialog(recordId, kaitei, 0);
                // When the dialog reports it has nothing to show, it is disposed at once instead
                // of being left open.
                if (frm.IsShow)
                { frm.ShowForm(parent, true); }
                else
                { frm.Dispose(); }
            }
        }

        /// <summary>
        /// 製作図詳細を開く
        /// </summary>
        /// <returns>処理結果</returns>
        protected override void openG0009(List<string> recordIds)
        {            
            var thisForm = DrawingManagement.Common.DmsCommand.GetInstance().GetParentForm(this);
            foreach (var itm in recordIds)
            {
                var isopened = false;
                
                foreach (DmsBaseForm frm in thisForm.ChildWindows)
                {
                    if (frm.GamenId == DmsCommonConstValue.FormId.SEIZUZUMI_SHINSEICHU)
                    {
                        if (!frm.IsDisposed)
                        {
                            // Any window with that GamenId is cast to G0009P_SeiTenkai, so that id
                            // must only be used by this class or its subclasses.
                            if (((G0009P_SeiTenkai)frm).pRecordId == itm)
                            {
                                isopened =true;
                                DrawingManagement.Common.DmsCommand.ActivateForm(frm);
                                break;
                            }
                        }
                    }
                }
                if (!isopened)
                {
                    var ZuTenkai = new G0009P_SeiTenkai();
                    ZuTenkai.pRecordId = itm;
                    ZuTenkai.ShowForm(thisForm, true);
                }
            }
            return;
        }

        /// <summary>
        /// Same search-or-open pattern as openG0009, but for G0010P_GyakuTenkai windows with the
        /// GAKUTENKAI_SHINSEICHU id, under the owner form.
        /// </summary>
        protected override async Task openG0010(List<string> recordIds, bool isContext = false)
        {
            if (!isContext)
            {
                // In a WinForms synchronization context, Task.Yield posts the rest of this method
                // back to the message loop, so the caller's current event finishes first; calls
                // from the context menu skip this and open at once.
                await Task.Yield();
            }

            // OwnerForm is used first and Owner only when OwnerForm is null;
            // menuSagyoLink_Record_Click checks them in the opposite order.
            var ownerForm = OwnerForm ?? (DmsBaseForm)Owner;

            foreach (var recordId in recordIds)
            {
                var isopened = false;
                foreach (DmsBaseForm frm in ownerForm.ChildWindows)
                {
                    if (frm.GamenId == DmsCommonConstValue.FormId.GAKUTENKAI_SHINSEICHU)
                    {
                        if (!frm.IsDisposed)
                        {
                            if (((G0010P_GyakuTenkai)frm).pRecordId == recordId)
                            {
                                isopened = true;
                                DrawingManagement.Common.DmsCommand.ActivateForm(frm);
                                break;
                            }
                        }
                    }
                }
                if (!isopened)
                {
                    var frm = new G0010P_GyakuTenkai();
                    frm.pRecordId = recordId;
                    frm.ShowForm(ownerForm, true);
                }
            }
            return;
        }

        /// <summary>
        /// Returns at once when there is no context menu, so no entries are added and
        /// intShinseiColumn stays 0.
        /// </summary>
        private void setCustomControls()
        {
            if (context == null) return;
            // The loop stops as soon as both the Open and Save As items have been found; items
            // whose text matches neither are skipped.
            for (var i = 0; i < context.Items.Count; i++)
            {
                if (context.Items[i].Text.Equals(DmsLanguage.GetText(LabelId.OPEN)))
                {
                    contextMenuOpen = (ToolStripMenuItem)context.Items[i];
                }
                else if (context.Items[i].Text.Equals(DmsLanguage.GetText(LabelId.SAVE_AS)))
                {
                    contextMenuSaveAs = (ToolStripMenuItem)context.Items[i];
                }
                if (contextMenuOpen != null && contextMenuSaveAs != null) break;
            }
            if (contextMenuOpen != null)
            {                
                // Read before adding anything, so it equals the index of the viewer entry. For
                // example, if Open had 3 entries, the viewer is at 3, the separator at 4, BUHIN at
                // 5 and SAGYOLINK at 8.
                originalContextMenuCount = contextMenuOpen.DropDownItems.Count;
                // The order of these Add calls must match SPR_CONTEXT_MENU_PARKING: viewer 0,
                // separator 1, then BUHIN, SHIJI, ZUMENMOKUROKU, COPY and SAGYOLINK at 2 to 6.
                // Inserting or reordering an entry here shifts every index Menu_Opening uses.
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.DRAWING_VIEWER), null, new EventHandler(menuDrawingViewer_Click));
                contextMenuOpen.DropDownItems.Add(new ToolStripSeparator());
                //Add handler for リンク操作メニューOnClick event

                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.GO_TO_PARTS_UPDATE), null, new EventHandler(menuUpdateBuhin_Click));
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.GO_TO_ORDER_SHEET_UPDATE), null, new EventHandler(menuUpdateShiji_Click));
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.GO_TO_DRAWING_LIST_UPDATE), null, new EventHandler(menuZumenMokuroku_Record_Click));
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.GO_TO_REPLICATION_UPDATE), null, new EventHandler(menuUpdateCopy_Click));
                contextMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.GO_TO_WORK_LINK), null, new EventHandler(menuSagyoLink_Record_Click));
            }
            // The separator and request item are added to the end of the top-level menu even when
            // Open was not found.
            context.Items.Add(new ToolStripSeparator());
            context.Items.Add(DmsLanguage.GetText(LabelId.REQUEST), null, new EventHandler(menuLinkShinsei_Click));
            // Count minus one is the request item, because it was added last.
            intShinseiColumn = context.Items.Count-1;
        }


        /// <summary>
        /// Offsets from originalContextMenuCount into the Open dropdown. ZUMEN is the viewer entry
        /// and SEPARATOR is never toggled; the unnumbered members continue from 2 up to 6.
        /// </summary>
        private enum SPR_CONTEXT_MENU_PARKING
        {
            ZUMEN = 0,
            SEPARATOR = 1,
            BUHIN = 2,
            SHIJI,
            ZUMENMOKUROKU,
            COPY,
            SAGYOLINK,
        }
        /// <summary>
        /// 右クリック時の処理内容
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        protected override void Menu_Opening(object sender, CancelEventArgs e)
        {
            // The base handler runs first and can cancel the opening. After that, the appended
            // Open entries are all enabled, then switched off step by step according to the
            // selection, the record type and the user's access.
            try
            {
            base.Menu_Opening(sender, e);
            if (e.Cancel) return;

            Cursor.Current = Cursors.WaitCursor;

            //右クリック時の動作
            SheetView wkSheet = Spr_Result.ActiveSheet;
            var recordIds = getSelectedRecordIds(true);

            // Reset to enabled on every opening because an earlier opening may have disabled them
            // and menu items keep their state.
            contextMenuOpen.DropDownItems[originalContextMenuCount].Enabled = true;
            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = true;    //リンク操作
            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = true;
            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = true;
            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = true;
            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = true;

            // With no selection, the appended entries, several base items and the request item are
            // disabled, and the method returns before the print checks at the end.
            if (e.Cancel || recordIds.Length == 0)
            {
                contextMenuOpen.DropDownItems[originalContextMenuCount].Enabled = false;
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;    //リンク操作
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;
                context.Items[((int)SPR_CONTEXT_MENU.AIKUCHI)].Enabled = false;
                context.Items[((int)SPR_CONTEXT_MENU.KIROKU_NINZU)].Enabled = false;
                context.Items[((int)SPR_CONTEXT_MENU.SAIKOSHIN)].Enabled = false;
                context.Items[intShinseiColumn].Enabled = false;
                return;
            }
            
            //選択されている行
            var wkActiveRowIdx = wkSheet.ActiveRowIndex;
            
            // A single selected record gets the detailed checks below; several records take the
            // else branch.
            if (recordIds.Length == 1)
            {
                var tmp_record_id = recordIds[0];
                Dictionary<string, string> rtnRow = null;
                string tmpDocType = string.Empty;
                bool tmpHasLink = false;
                string tmpDataKbn = string.Empty;


                // The lookup returns a dictionary keyed by the GET_RECORDTYPE_PARKING names;
                // hasLink counts as true only when its value is exactly "1".
                if (getRecordDocType(tmp_record_id, out rtnRow))
                {
                    tmpDocType = rtnRow[ConstValueParking.GET_RECORDTYPE_PARKING.docType.ToString()];
                    tmpHasLink = "1" == rtnRow[ConstValueParking.GET_RECORDTYPE_PARKING.hasLink.ToString()];
                    tmpDataKbn = rtnRow[ConstValueParking.GET_RECORDTYPE_PARKING.dataKbn.ToString()];

                    // Each case disables the link entries that do not apply to that document type.
                    // Most cases also disable CHANGE_FILE; "5" leaves it as the base handler set
                    // it, and "0" enables it. Any other value leaves all entries enabled.
                    switch (tmpDocType)
                    {
                        //製作図
                        case "1":
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                            context.Items[(int)SPR_CONTEXT_MENU.CHANGE_FILE].Enabled = false;
                            break;

                        //依頼書
                        case "2":
                            //受注状況一覧(T)：依頼書作成(Q)：閲覧・修正
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                            context.Items[(int)SPR_CONTEXT_MENU.CHANGE_FILE].Enabled = false;
                            break;

                        //作業連絡票
                        case "3":
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                            context.Items[(int)SPR_CONTEXT_MENU.CHANGE_FILE].Enabled = false;
                            break;

                        //出庫報告記録
                        case "4":
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            context.Items[(int)SPR_CONTEXT_MENU.CHANGE_FILE].Enabled = false;
                            break;

                        //その他文書
                        case "5":
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                            break;

                        //ターンテーブル
                        case "0":
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                            context.Items[(int)SPR_CONTEXT_MENU.CHANGE_FILE].Enabled = true;
                            break;
                    }

                    //開くメニューの動作
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = tmpHasLink;
                    // SHIJI stays enabled only when dataKbn is "K" or "R" and the matching access
                    // check does not return true for NONE. A blank or any other dataKbn disables
                    // it. Example: dataKbn "R" with checkAccessLevel(ZUMEN_MEISAI_RIREKI_VIEW,
                    // NONE) returning true gives disabled.
                    if (!string.IsNullOrWhiteSpace(tmpDataKbn))
                    {
                        if (tmpDataKbn == "K")
                        {
                            //確定版で確定版権限なし、は非表示
                            if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.ZUMEN_MEISAI_KAKUTEI_VIEW, DmsCommonConstValue.SECURITY.NONE))
                            {
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            }
                        }
                        else if (tmpDataKbn == "R")
                        {
                            if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.ZUMEN_MEISAI_RIREKI_VIEW, DmsCommonConstValue.SECURITY.NONE))
                            {
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            }
                        }
                        else
                        {
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                        }

                    }
                    else
                    {
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                    }

                    // The same rule for BUHIN, using the IRAI_KAKUTEI and IRAI_RIREKI forms. These
                    // checks only ever disable, so a disable from the switch above still holds.
                    if (!string.IsNullOrWhiteSpace(tmpDataKbn))
                    {
                        if (tmpDataKbn == "K")
                        {
                            if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.IRAI_KAKUTEI, DmsCommonConstValue.SECURITY.NONE))
                            {
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                            }
                        }
                        else if (tmpDataKbn == "R")
                        {
                            if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.IRAI_RIREKI, DmsCommonConstValue.SECURITY.NONE))
                            {
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                            }
                        }
                        else
                        {
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                        }
                    }
                    else
                    {
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                    }

                    // COPY also accepts "OLD", checked against its own form; "K" and "R" use the
                    // WORK_REKI forms, and any other value disables it.
                    if (!string.IsNullOrWhiteSpace(tmpDataKbn))
                    {
                        if (tmpDataKbn == "OLD")
                        {
                            if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.DISP_LINKTEKIYO_REKISAKU_RIREKI, DmsCommonConstValue.SECURITY.NONE))
                            {
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            }
                        }
                        else if (tmpDataKbn == "K")
                        {
                            if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.WORK_REKI_KAKUTEI, DmsCommonConstValue.SECURITY.NONE))
                            {
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            }
                        }
                        else if (tmpDataKbn == "R")
                        {
                            if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.WORK_REKI_RIREKI, DmsCommonConstValue.SECURITY.NONE))
                            {
                                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                            }
                        }
                        else
                        {
                            contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                        }
                    }
                    else
                    {
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                    }

                    // These two checks do not depend on dataKbn: ZUMENMOKUROKU follows the
                    // WORK_OYA level and SAGYOLINK follows the DISP_LINKTEKIYO_ALLEDIT level.
                    if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.WORK_OYA, DmsCommonConstValue.SECURITY.NONE))
                    {
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                    }
                    if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.DISP_LINKTEKIYO_ALLEDIT, DmsCommonConstValue.SECURITY.NONE))
                    {
                        contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;
                    }
                }
                else
                {
                    // When the type lookup fails, every appended entry, the viewer included, is
                    // disabled for this record.
                    contextMenuOpen.DropDownItems[originalContextMenuCount].Enabled = false;
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                    contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;
                }

                //関連のリンク操作を活性化 = true
                context.Items[mainContextIdxList[SPR_CONTEXT_MENU.RELATED_LINK_OPERATION]].Enabled = true;
                //詳細表示を表示 = true
                context.Items[mainContextIdxList[SPR_CONTEXT_MENU.SHOW_DETAIL]].Enabled = true;
                //申請中の計画・作業リンクとリンクを挿げ替える = true
                context.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECK_LINK_OR_CHANGE]].Enabled = true;
                //申請 = true
                context.Items[intShinseiColumn].Enabled = true;
            }
            else
            {
                // With several rows selected, the link entries are disabled but the viewer entry
                // at offset 0 keeps its enabled state and the request item stays available.
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                contextMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;

                //複数の場合
                //挿げ替え
                context.Items[((int)SPR_CONTEXT_MENU.AIKUCHI)].Enabled = false;
                //記録人数
                context.Items[((int)SPR_CONTEXT_MENU.KIROKU_NINZU)].Enabled = false;
                //最新更新
                context.Items[((int)SPR_CONTEXT_MENU.SAIKOSHIN)].Enabled = false;
                //申請
                context.Items[intShinseiColumn].Enabled = true;
            }


            // The parking-data check runs only for multiple selections; for a single record,
            // CHANGE_FILE was already decided by the type switch.
            if (recordIds.Length > 1)
            {
                if (isContainsParking(recordIds))
                {
                    //複線の場合も、出庫記録が登録されているか、ここでチェックが必要
                    context.Items[(int)SPR_CONTEXT_MENU.CHANGE_FILE].Enabled = false;
                }
            }


            //--2019/10/21 参照PDF印刷権限追加対応
            var allowPrint = cmd.IsUserPrintOk();
            // allowAccess controls the whole Save As item; allowPrint controls the first entry of
            // the Open and Save As dropdowns. These are base entries, not the ones appended by
            // this class.
            var allowAccess = cmd.IsUserCanPrint();

            contextMenuSaveAs.Enabled = allowAccess;

            //印刷
            contextMenuOpen.DropDownItems[0].Enabled = allowPrint;

            //参照PDF印刷
            contextMenuSaveAs.DropDownItems[0].Enabled = allowPrint;
            }
            catch (Exception dke)
            {
                // Any failure while adjusting the menu is shown to the user, and the finally block
                // restores the cursor in every case.
                ShowException(dke);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// 依頼記録の諸々取ってくるぞ
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="resultList"></param>
        /// <returns></returns>
        public bool getRecordDocType(string recordId, out Dictionary<string, string> resultList)
        {
            // Delegates to the parking command. The result dictionary is read by Menu_Opening
            // through the docType, hasLink and dataKbn keys.
            return cmd.GetParkingCustomType(this, recordId, out resultList);
        }

        /// <summary>
        /// 駐車場データが含まれているか確認する
        /// </summary>
        /// <param name="recordIds"></param>
        /// <returns></returns>
        public bool isContainsParking(string[] recordIds)
        {
            // Delegates to the parking command with all selected ids at once; Menu_Opening calls
            // it only when more than one row is selected.
            return cmd.GetContainsParkingData(this, recordIds);
        }

        protected async void menuUpdateBuhin_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The record id is taken from the active row's id cell, not from the selection
                // list. Menu_Opening enables this entry only for a single selection.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                int clickRow = wkSheet.ActiveRowIndex;
                // The id is the cell text at intIdColumn, so an empty cell passes an empty id to
                // the update screen.
                string recordId = wkSheet.Cells[clickRow, intIdColumn].Text;

                // Opens the shared custom update screen for this record, using the custom type of
                // this menu entry.
                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.BuhinSetsumeisyo.valString); // D2304
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        protected async void menuUpdateShiji_Click(object sender, System.EventArgs e)
        {
            try
            {

                // Same active-row lookup as menuUpdateBuhin_Click; only the custom type passed
                // below differs.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                int clickRow = wkSheet.ActiveRowIndex;
                string recordId = wkSheet.Cells[clickRow, intIdColumn].Text;

                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.SagyoShijisyo.valString); // D2304
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        //図面記録の修正ダイアログへ
        protected async void menuZumenMokuroku_Record_Click(object sender, EventArgs e)
        {
            try
            {
                // Same active-row lookup; it opens the update screen with the ZumenMokuroku custom
                // type.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                int clickRow = wkSheet.ActiveRowIndex;
                string recordId = wkSheet.Cells[clickRow, intIdColumn].Text;

                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.ZumenMokuroku.valString); // D2304
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        protected async void menuUpdateCopy_Click(object sender, System.EventArgs e)
        {
            try
            {
                
                // Same active-row lookup; it opens the update screen with the
                // KoseiBuhinSetsumeisyo custom type.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                int clickRow = wkSheet.ActiveRowIndex;
                string recordId = wkSheet.Cells[clickRow, intIdColumn].Text;

                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.KoseiBuhinSetsumeisyo.valString); // D2304
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// リンク操作 - 作業者一括
        /// </summary>
        protected void menuSagyoLink_Record_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;
                int clickRow = wkSheet.ActiveRowIndex;
                string recordId = wkSheet.Cells[clickRow, intIdColumn].Text;
                var isOpen = false;
                // Owner is checked before OwnerForm here, the reverse of openG0010.
                var ownerForm = (DmsBaseForm)base.Owner ?? OwnerForm;
                foreach (DmsBaseForm form in ownerForm.ChildWindows)
                {
                    if ((int)form.GamenId == (int)DmsCommonConstValue.FormId.DISP_LINKTEKIYO_ALLEDIT)
                    {
                        if (!form.IsDisposed)
                        {

                            // Any open, undisposed GP0008_SagyoLink with the
                            // DISP_LINKTEKIYO_ALLEDIT id is activated whatever its record. A new
                            // one for the active row's record is created only when none is found.
                            if (form is GP0008_SagyoLink)
                            {
                                isOpen = true;
                                DrawingManagement.Common.DmsCommand.ActivateForm(form);
                            }
                        }
                    }
                }
                if (!isOpen)
                {
                    var frm = new GP0008_SagyoLink(recordId);
                    frm.ShowForm(ownerForm , false);
                }

                

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// スプレッドを初期化する
        /// </summary>
        /// <param name="ColumnsInfo">列情報</param>
        protected override void initSpread(List<ZokuseiKomoku> ColumnsInfo)
        {
            // A column's index is its position in ColumnsInfo, so the list order must match the
            // spread's column order. Example: [ID, STATUS_NAME, CO_USER_NAME] gives status column
            // 1 and checkout user column 2.
            var sheet = Spr_Result.ActiveSheet;
            var intColumnIndex = 0;
            foreach (var column in ColumnsInfo)
            {
                switch (column.ZOKUSEI_KOMOKU_ID)
                {
                    case "STATUS_NAME":
                        intStatusNameColumn = intColumnIndex;
                        break;
                    case "CO_USER_NAME":
                        intCheckOutUser = intColumnIndex;
                        break;
                }
                intColumnIndex++;
            }
            // The indices are set before the base initialization runs, so they are ready when rows
            // are written.
            base.initSpread(ColumnsInfo);
        }

        public bool openG0007(DrawingManagement.Window.G0007_Shinsei frm)
        {
            // Checks the arguments first (E0010 on failure), then runs the request pre-check and
            // reads its message id and error list. It returns true when the dialog may be shown.
            if (!frm.PreArgsCheck())
            {
                DMSMessageBox.ShowMessage("E0010");
                return false;
            }
            frm.PreCheck();
            var res = true;
            if (!string.IsNullOrWhiteSpace(frm.PreMessageId))
            {
                // E0060 shows a message with the lock label but leaves res true, so the request
                // dialog still opens.
                if ("E0060" == frm.PreMessageId)
                {
                    //ロックは特殊メッセージの場合
                    DMSMessageBox.ShowMessage(frm.PreMessageId, DmsLanguage.GetText(LabelId.LOCK_STRING));
                }
                else if ("E0101" == frm.PreMessageId)
                {
                    //エラーが1件　：　全件エラー＝エラーが1件
                    DMSMessageBox.ShowMessage(frm.PreMessageId, DmsLanguage.GetText(LabelId.REQUEST));
                    res = false;
                }
                else
                {

                    DMSMessageBox.ShowMessage(frm.PreMessageId, frm.PreMessageArgs);
                    res = false;
                }
            }
            else
            {
                // With no message id, any entry in PreErrorList blocks the dialog and all of them
                // are listed in one bulk message.
                if (frm.PreErrorList.Count > 0)
                {
                    DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText(LabelId.REQUEST), frm.PreErrorList);
                    res = false;
                }
            }
            return res;
        }

        private void menuLinkShinsei_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                // The status line is cleared before the new request is checked.
                StatusMessage = "";

                // When the pre-check fails, the form is disposed without ever being shown;
                // otherwise it is shown as a dialog owned by this window.
                var frm = new G0007P_Shinsei(recordIds);
                if (openG0007(frm))
                {
                    frm.ShowDialogForm(this);
                }
                else
                { frm.Dispose(); }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        protected void menuDrawingViewer_Click(object sender, EventArgs e)
        {
            try
            {
                
                // Downloads only the reference files of the selected records. A false result stops
                // here only when no download list was returned; otherwise the partial results are
                // still used.
                var recordId = getSelectedRecordIds(true);
                List<DmsRecordFile> downloadFiles;
                List<DmsRecordFile> notFoundFiles;
                if (!cmd.DownloadOnlyRefFile(this, recordId, out downloadFiles, out notFoundFiles))
                {
                    if (downloadFiles == null) return;
                }
                // Missing files are reported together in one message, and the viewer then opens
                // with whatever was downloaded.
                if (notFoundFiles.Count > 0)
                {
                    DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText(LabelId.REF_DOWNLOAD), notFoundFiles);
                }
                if (downloadFiles.Count > 0)
                {
                    CommonAction.OpenG8001P(this, downloadFiles.ToArray());
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Task.Yield lets the current grid event finish before the reference file is opened for
        /// the record in the given row.
        /// </summary>
        protected override async void showPdf(int rowIdx)
        {
            var recordId = GetRecordId(rowIdx);
            await Task.Yield();
            DrawingManagement.Common.DmsCommand.GetInstance().OpenRefFile(this, new[] { recordId });
        }

        /// <summary>
        /// The base class writes the row first; this then fills the status and checkout-user cells
        /// from RootData at the columns found by initSpread.
        /// </summary>
        protected override void setListData(DataRow RootData, List<ZokuseiKomoku> ColumnsInfo, int WriteRow, int pPaddLeft, int level)
        {
            base.setListData(RootData, ColumnsInfo, WriteRow, pPaddLeft, level);
            var sheet = Spr_Result.ActiveSheet;
            sheet.Cells[WriteRow, intStatusNameColumn].Value = RootData["STATUS_NAME"];
            sheet.Cells[WriteRow, intCheckOutUser].Value = RootData["CO_USER_NAME"];
            var status = RootData["STATUS"].ToString();
            // Example: STATUS "0" colours the status cell red. Any other status resets the colour
            // only if it is currently red, so a colour set by the base for other reasons is kept.
            if (SHONIN_STATUS.MI_SHONIN.Equals(status))
            {
                sheet.Cells[WriteRow, intStatusNameColumn].ForeColor = Color.Red;
            }
            else
            {
                if (sheet.Cells[WriteRow, intStatusNameColumn].ForeColor == Color.Red)
                {
                    sheet.Cells[WriteRow, intStatusNameColumn].ResetForeColor();
                }
            }
          

        }
        /// <summary>
        /// 画面の表示イベント
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        protected override void G0009_SeiTenkai_Shown(object sender, EventArgs e)
        {
            // In design mode, or when isShow is false, only the base Shown handler runs. Otherwise
            // it is skipped and the form is attached to the main window instead.
            try
            {
                if (this.DesignMode || !isShow)
                {
                    base.G0009_SeiTenkai_Shown(sender,e);
                    return;
                }
                CommonAction.SetParentToMain(this, true);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        #region "DesignerからEIDITされるは使わん"
        /// <summary>
        /// Disposes the designer component container, if one exists, before the base form releases
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer setup for the inherited controls. Both spread input maps bind Escape to no
        /// action, the status labels use the DRAWING_LIST label type, and Load and KeyDown are
        /// attached. Layout is suspended and ISupportInitialize begun before the changes and
        /// resumed after them.
        /// </summary>
        private void InitializeComponent()
        {
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer1 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.DefaultScrollBarRenderer defaultScrollBarRenderer2 = new FarPoint.Win.Spread.DefaultScrollBarRenderer();
            FarPoint.Win.Spread.InputMap inputMap1 = new FarPoint.Win.Spread.InputMap();
            FarPoint.Win.Spread.InputMap inputMap3 = new FarPoint.Win.Spread.InputMap();
            this.Pnl_Cancel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result_Sheet1)).BeginInit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Spr_Result.HorizontalScrollBar
            // 
            this.Spr_Result.HorizontalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.Spr_Result.HorizontalScrollBar.Name = "";
            this.Spr_Result.HorizontalScrollBar.Renderer = defaultScrollBarRenderer1;
            // 
            // Spr_Result.VerticalScrollBar
            // 
            this.Spr_Result.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.Spr_Result.VerticalScrollBar.Name = "";
            this.Spr_Result.VerticalScrollBar.Renderer = defaultScrollBarRenderer2;
            inputMap1.Put(new FarPoint.Win.Spread.Keystroke(System.Windows.Forms.Keys.Escape, System.Windows.Forms.Keys.None), FarPoint.Win.Spread.SpreadActions.None);
            this.Spr_Result.SetInputMap(FarPoint.Win.Spread.InputMapMode.WhenFocused, FarPoint.Win.Spread.OperationMode.Normal, inputMap1);
            inputMap3.Put(new FarPoint.Win.Spread.Keystroke(System.Windows.Forms.Keys.Escape, System.Windows.Forms.Keys.None), FarPoint.Win.Spread.SpreadActions.None);
            this.Spr_Result.SetInputMap(FarPoint.Win.Spread.InputMapMode.WhenAncestorOfFocused, FarPoint.Win.Spread.OperationMode.Normal, inputMap3);
            // 
            // Lbl_setUseFilter
            // 
            this.Lbl_setUseFilter.LabelTypeId = DrawingManagementCommon.Lang.LabelId.DRAWING_LIST;
            // 
            // Lbl_Filter
            // 
            this.Lbl_Filter.LabelTypeId = DrawingManagementCommon.Lang.LabelId.DRAWING_LIST;
            // 
            // dmsLabel1
            // 
            this.dmsLabel1.LabelTypeId = DrawingManagementCommon.Lang.LabelId.DRAWING_LIST;
            // 
            // Spr_Result_Sheet1
            // 
            this.Spr_Result_Sheet1.SheetName = "Sheet1";
            // 
            // Formulas and custom names must be loaded with R1C1 reference style
            this.Spr_Result_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.Spr_Result_Sheet1.ColumnFooter.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.Locked = false;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.Parent = "HeaderDefault";
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.ColumnFooter.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.Locked = false;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.Parent = "RowHeaderDefault";
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.ColumnHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.Locked = false;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.Parent = "HeaderDefault";
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.ColumnHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.DefaultStyle.Locked = false;
            this.Spr_Result_Sheet1.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.DefaultStyle.Parent = "DataAreaDefault";
            this.Spr_Result_Sheet1.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.Locked = false;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.Parent = "FilterBarDefault";
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.FilterBarHeaderStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.FilterBarHeaderStyle.Locked = false;
            this.Spr_Result_Sheet1.FilterBarHeaderStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.FilterBarHeaderStyle.Parent = "RowHeaderDefault";
            this.Spr_Result_Sheet1.FilterBarHeaderStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.FilterBarHeaderStyle.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.RowHeader.Columns.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.Locked = false;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.Parent = "RowHeaderDefault";
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.RowHeader.Rows.Default.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.SheetCornerStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.SheetCornerStyle.Locked = false;
            this.Spr_Result_Sheet1.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.SheetCornerStyle.Parent = "RowHeaderDefault";
            this.Spr_Result_Sheet1.SheetCornerStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.SheetCornerStyle.VisualStyles = FarPoint.Win.VisualStyles.Auto;
            this.Spr_Result_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // G0009P_SeiTenkai
            // 
            this.ClientSize = new System.Drawing.Size(704, 361);
            this.Font = new System.Drawing.Font("メイリオ", 9F);
            this.KeyPreview = true;
            this.Name = "G0009P_SeiTenkai";
            this.Load += new System.EventHandler(this.G0009S_SeiTenkai_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
            this.Pnl_Cancel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result_Sheet1)).EndInit();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
