/*
 * Handles the result sheet of the search-only window. getSearchItem restores a sheet's saved
 * conditions into the condition controls. refresh posts the active sheet's conditions to the
 * G8005P Web API as SAVE_JOKEN, then resets the display and runs the search again.
 * getSelectedRecordIds turns the spread selection into selectedIds, selectedRows and
 * isAllMisaiban, and ContextMenuZuBanCopy reads those fields to copy record names to the
 * clipboard. createContext builds the right-click menu for Spd_SearchOnly and fills
 * mainContextIdxList from the SPR_CONTEXT_MENU enum. The methods share searchItemList, whose items
 * are tagged by sheet name, and the DataTable bound as the spread's DataSource.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DrawingManagement;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;

namespace DrawingManagement.Window
{
    public partial class G8005P_SearchOnly : DmsBaseForm
    {
        /// <summary>
        /// Refills the condition panel from searchItemList for one sheet. sheetName must be a key
        /// of both sheetDataKbnList and sheetMassageList, because their indexers throw
        /// KeyNotFoundException for a missing key.
        /// </summary>
        private void getSearchItem(string sheetName)
        {
            // The controls are cleared first, so values left from another sheet do not survive in
            // fields this sheet has no saved item for.
            resetJoken();
            //---------------------------------
            // 図面区分ラジオボタンで合っているものを選択
            switch (this.sheetDataKbnList[sheetName])
            {
                case "K":
                    Rdb_Kuko.Checked = true;
                    break;
                case "R":
                    Rdb_Ritchu.Checked = true;
                    break;
                // Any kind other than "K" or "R", including an empty value, falls back to Rdb_All.
                default:
                    Rdb_All.Checked = true;
                    break;
            }

            //---------------------------------
            //検索説明文変更
            Lbl_SearchMassege.Text = sheetMassageList[sheetName];
            Lbl_SearchMassege.TextAlign = System.Drawing.ContentAlignment.BottomLeft;

            //---------------------------------
            foreach (DataRow row in searchEntryList.Rows)
            {
                // SORT_KEY picks which keyword box, Joken combo and pair of date boxes belong to
                // this entry; the four lookups below all use that key.
                string sortKey = row["SORT_KEY"].ToString();
                //val
                DmsTextBox val = this.getControl_keyword(sortKey);
                //ope
                DmsComboBox comb = this.getControl_Joken(sortKey);
                //date
                DmsDate dateFrom = this.getControl_keyword_DateFrom(sortKey);
                DmsDate dateTo = this.getControl_keyword_DateTo(sortKey);


                // Every entry row scans the whole list and keeps only items of this sheet whose
                // ZOKUSEI_KOMOKU_ID matches the row's. When several items match, later ones
                // overwrite what earlier ones set.
                foreach (DmsSearchItem item in searchItemList)
                {
                    if (!item.SHEET_NUMBER.Equals(sheetName)) continue;

                    if (row["ZOKUSEI_KOMOKU_ID"].ToString().Equals(item.ZOKUSEI_KOMOKU_ID))
                    {
                        string type = row["INPUT_TYPE"].ToString();
                        if (InputType.DATE.Equals(type))
                        {
                            // A date condition is stored as separate items. The item whose
                            // OPERATION is "004" fills the From box and any other operation fills
                            // the To box, so a two-item range sets both ends.
                            if (item.OPERATION.Equals("004"))
                            {
                                dateFrom.Text = item.SEARCH_VALUE;
                            }
                            else
                            {
                                dateTo.Text = item.SEARCH_VALUE;
                            }
                        }
                        else if (InputType.FLAG.Equals(type) || InputType.CUSTOM.Equals(type))
                        {
                            // FLAG and CUSTOM entries carry their choice in the operation alone,
                            // so SEARCH_VALUE is not written to any control.
                            this.selectFromValue(comb, item.OPERATION);
                        }
                        else
                        {
                            val.Text = item.SEARCH_VALUE;
                            this.selectFromValue(comb, item.OPERATION);
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Rebuilds selectedIds and selectedRows from the spread's current selections and sets
        /// isAllMisaiban; every path returns true. Spread row indexes are used directly as
        /// DataTable row indexes, so the sheet must show rows in the DataSource's order.
        /// </summary>
        protected virtual bool getSelectedRecordIds(bool isNeedCheck = true)
        {
            List<string> ids = new List<string>();
            // Reset on every call, so rows from an earlier selection never carry over.
            selectedRows = new List<DataRow>();
            int misaibanCount = 0;
            CellRange[] cs = Spd_SearchOnly.ActiveSheet.GetSelections();
            DataTable resultList = (DataTable)Spd_SearchOnly.DataSource;
            int rowIndex = -1;
            // Each CellRange adds rows Row through Row+RowCount-1. A row covered by two ranges is
            // added and counted twice.
            foreach (CellRange r in cs)
            {
                // ドラッグ選択してない場合の挙動、現在の行のみ
                if (r.RowCount == 1)
                {
                    rowIndex = r.Row;
                    ids.Add(resultList.Rows[rowIndex][TBW_RECORD.RECORD_ID.ToString()].ToString());
                    selectedRows.Add(resultList.Rows[rowIndex]);
                    // 採番中の図面はチェック対象から外す
                    // 申請・承認対応
                    if (string.IsNullOrWhiteSpace(resultList.Rows[rowIndex][TBW_RECORD.SCR_KAITEI_NO.ToString()].ToString()))
                    {
                        // A row counts as misaiban when its SCR_KAITEI_NO is blank or whitespace.
                        misaibanCount++;
                    }
                }
                else
                {
                    // 行選択対応
                    for (int i = 0; i < r.RowCount; i++)
                    {
                        rowIndex = r.Row + i;
                        ids.Add(resultList.Rows[rowIndex][TBW_RECORD.RECORD_ID.ToString()].ToString());
                        selectedRows.Add(resultList.Rows[rowIndex]);
                        // 採番中の図面はチェック対象から外す
                        // 申請・承認対応
                        if (string.IsNullOrWhiteSpace(resultList.Rows[rowIndex][TBW_RECORD.SCR_KAITEI_NO.ToString()].ToString()))
                        {
                            misaibanCount++;
                        }
                    }
                }
            }
            selectedIds = ids.ToArray();
            // Example: three rows selected, two with blank SCR_KAITEI_NO, compares 3 with 2 and
            // gives false. With nothing selected both counts are 0, so isAllMisaiban is true.
            isAllMisaiban = selectedIds.Length == misaibanCount;
            return true;
        }



        // リフレッシュしても検索条件を保持する
        // refreshボタン（ない）、検索状態変更、ツリー選択切替時のリフレッシュで有効
        public void refresh(Dictionary<string, string> customSort = null)
        {
            // isRefresh stays true through the post, initDisplay and search below. On the early
            // returns after a message it is not set back to false.
            isRefresh = true;
            StatusMessage = "";

            using (DmsWebRequest web = new DmsWebRequest(this))
            {
                web.WebAPI = WebAPIDefine.G8005P;
                web.ProcId = (ProcDefine)ButtonAttribute.SEARCHADD;     // 1ボタンで制御する
                web.Language = SystemVariable.ApplicationLanguage;
                web.ProcName = DmsLanguage.GetText(LabelId.CmnMD_026);

                web.SetParams(REQ_PARAMS.ProcType.ToString(), "SAVE_JOKEN");
                web.SetParams(REQ_PARAMS.FolderId.ToString(), folderId);

                //検索条件の抽出
                searchItemList_Sheet = new List<DmsSearchItem>();
                // Only items whose SHEET_NUMBER equals the active sheet's name are sent. Each is
                // copied field by field into a new DmsSearchItem, so the posted list shares no
                // objects with searchItemList, and the searchItem field ends up holding the last
                // copy.
                foreach (DmsSearchItem item in searchItemList)
                {
                    if (item.SHEET_NUMBER.Equals(Spd_SearchOnly.ActiveSheet.SheetName))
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
                web.SetParams(REQ_PARAMS.SearchItemList.ToString(), searchItemList_Sheet);

                // Reading task.Result blocks the UI thread until the post completes.
                Task<bool> task = web.DoPostAsync(false, "");
                // Both outcomes act the same. A non-blank ResMessageId is shown and the refresh
                // stops before initDisplay and search; with no message it continues, whether or
                // not the post reported success.
                if (task.Result)
                {
                    if (!string.IsNullOrWhiteSpace(web.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(web.ResMessageId, web.ResMessageArgs);
                        return;
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(web.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(web.ResMessageId, web.ResMessageArgs);
                        return;
                    }
                }
            }
            // Runs only once the conditions are saved: the display is reset, then search runs with
            // false, true and the caller's customSort.
            initDisplay();
            search(false,true, customSort);
            isRefresh = false;
        }


        /// <summary>
        /// Accepts an optional leading minus, any digits, at most one dot and at least one digit at
        /// the end. "-12.5" and ".5" pass, while "5.", "+1", "1,000" and "" fail.
        /// </summary>
        bool chkNumber(string val)
        {
            //数値のみチェック
            if (!Regex.IsMatch(val, @"^[-]?[0-9]*\.?[0-9]+$"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void SetSelectValue(string val)
        {
            Txt_Value.Text = val;
        }

        /// <summary>
        /// Copies the RECORD_NAME of every selected row to the clipboard, one per line, in the
        /// order getSelectedRecordIds collected them.
        /// </summary>
        private void ContextMenuZuBanCopy()
        {
            string zubanStr = string.Empty;

            if (Spd_SearchOnly == null)
            {
                return;
            }

            DataTable resultList = (DataTable)Spd_SearchOnly.DataSource;
            if (resultList != null)
            {
                // 列「RECORD_NAME」が存在しない場合、処理終了。非開示の場合、「図面ビューア」内に「ZUMEN_BANGO」が存在しないため
                if (!resultList.Columns.Contains(TBW_RECORD.RECORD_NAME.ToString()))
                {
                    return;
                }

                // 選択したレコードを配列「selectedIds」に格納
                getSelectedRecordIds();

                int selectedIdsLastIndex = selectedIds.Length - 1;

                // Each id is looked up in resultList with a RECORD_ID filter whose single quotes
                // are doubled, so an id A'1 becomes 'A''1' in the expression.
                for (int i = 0; i <= selectedIdsLastIndex; i++)
                {
                    // 「図面一覧」データテーブルより、選択したレコードのみを抽出し、「図面Nカーバック」データテーブルを作成
                    DataTable selectedRows = resultList.Select(TBW_RECORD.RECORD_ID.ToString() + "='" + (selectedIds[i] ?? string.Empty).Replace("'", "''") + "'").CopyToDataTable();

                    if (selectedRows != null || selectedRows.Rows.Count > 0)
                    {
                        // 図番を文字列「zubanStr」の末尾に追加
                        zubanStr += selectedRows.Rows[0][TBW_RECORD.RECORD_NAME.ToString()].ToString();

                        // 最後の図番以外に改行時を付与
                        if (i < selectedIdsLastIndex)
                        {
                            // The line break goes only between names, so ids A and B give
                            // "nameA\r\nnameB" with no trailing line break.
                            zubanStr += "\r\n";
                        }
                    }
                }

                // 図番が存在時、クリップボードに格納
                if (!string.IsNullOrEmpty(zubanStr))
                {
                    // Nothing is copied when no names were gathered, and the clipboard keeps its
                    // previous content.
                    Clipboard.SetText(zubanStr);
                }
            }
        }

        //諸元検索結果シート用
        private void createContext()
        {
            // メニュー
            cMenu = new ContextMenuStrip();

            // 新規作成
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_407), null, new EventHandler(this.menuAdd_Click));

            // 開く（自身と同じ図面を開く、新規WindowSearchOnly作る）
            cSubMenuOpen = new ToolStripMenuItem();
            // The Open submenu holds two open actions, then the viewer entry, then a separator and
            // the work-update actions.
            cSubMenuOpen.Text = DmsLanguage.GetText(LabelId.Cmn_020);
            cSubMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.CmnMD_016), null, new EventHandler(this.menuOpen_Click));
            cSubMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.CmnMD_015), null, new EventHandler(this.menuOpenPDF_Click));
            // 図面ビューアで開く、@ 詳細(新規case:1)ウィンドウで開く
            // originalContextMenuCount変数には図面ビューアの前までのメニュー数を入れる
            originalContextMenuCount = cSubMenuOpen.DropDownItems.Count;
            // originalContextMenuCount is read just before this add, so it equals 2, the number of
            // items ahead of the viewer entry. Inserting items above this point changes that
            // count.
            cSubMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.Cmn_536), null, new EventHandler(this.menuDrawingViewer_Click));
            // 図面作業中に対しての更新ファインクション
            cSubMenuOpen.DropDownItems.Add(new ToolStripSeparator());
            cSubMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.CmnMD_074), null, new EventHandler(this.menuUpdateBuhin_Click));
            cSubMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.CmnMD_146), null, new EventHandler(this.menuUpdateShiji_Click));
            cSubMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.Cmn_657), null, new EventHandler(this.menuUpdateMokuroku_Click));
            cSubMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.CmnMD_080), null, new EventHandler(this.menuUpdateCopy_Click));
            cSubMenuOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.Cmn_696), null, new EventHandler(this.menuSagyoLink_Record_Click));
            cMenu.Items.Add(cSubMenuOpen);

            //印
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_018), null, new EventHandler(this.menuPrint_Click));

            //図面情報(&プレビュー)
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_020), null, new EventHandler(this.menuProperties_Click));

            // 別名で保存
            cSubmenuSaveAs = new ToolStripMenuItem();
            // The Save As submenu gets its Text after its items are added; the order of these two
            // steps does not change what is shown.
            cSubmenuSaveAs.DropDownItems.Add(DmsLanguage.GetText(LabelId.CmnMD_016), null, new EventHandler(this.menuSaveAs_Click));
            cSubmenuSaveAs.DropDownItems.Add(DmsLanguage.GetText(LabelId.CmnMD_015), null, new EventHandler(this.menuSaveAsPDF_Click));
            cSubmenuSaveAs.Text = DmsLanguage.GetText(LabelId.CmnMD_027);
            cMenu.Items.Add(cSubmenuSaveAs);

            //登録（ファイル更新）
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_023), null, new EventHandler(this.menuFileUpload_Click));

            //追加資料登録
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_077), null, new EventHandler(this.menuRelFileUpload_Click));

            // 図面作業に送信
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_175), null, new EventHandler(this.menuSendToWork_Click));

            // 図面共通に送信
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_177), null, new EventHandler(this.menuSendToCommon_Click));

            // -------
            cMenu.Items.Add(new ToolStripSeparator());

            // ダウンリンク
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_028), null, new EventHandler(this.menuLinkToDown_Click));

            // アップリンク
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_029), null, new EventHandler(this.menuLinkToUp_Click));

            // リンク設定
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_294), null, new EventHandler(this.menuSetLink_Click));

            // -------
            cMenu.Items.Add(new ToolStripSeparator());

            //チェックアウト
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_035), null, new EventHandler(this.menuCheckOut_Click));

            //チェックイン
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_031), null, new EventHandler(this.menuCheckIn_Click));

            //チェックアウト解除
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_032), null, new EventHandler(this.menuCheckOutCancel_Click));

            // -------
            cMenu.Items.Add(new ToolStripSeparator());

            // 申請用フォルダ格納(申請)
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_048), null, new EventHandler(this.menuShinsei_Click));

            // 自己承認
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_049), null, new EventHandler(this.menuSelfApproval_Click));

            // -------
            cMenu.Items.Add(new ToolStripSeparator());

            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_156), null, new EventHandler(this.menuDelete_Click));


            // 区切り線
            cMenu.Items.Add(new ToolStripSeparator());

            // クリップボードにコピー（csv形式で出力）
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_022), null, new EventHandler(this.menuCsv_Click));

            // 表示
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_520), null, new EventHandler(this.menuSetDisp_Click));

            // 更新（リフレッシュ）
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.CmnMD_021), null, new EventHandler(this.menuRefresh_Click));

            // -------
            cMenu.Items.Add(new ToolStripSeparator());

            // 禁止解除
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_751), null, new EventHandler(this.menuProhibit_Click));
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_752), null, new EventHandler(this.menuProhibitCancel_Click));
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_837), null, new EventHandler(this.menuEditKaiteiNo_Click));

            // -------
            cMenu.Items.Add(new ToolStripSeparator());

            // 外部帳票出力
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_811), null, new EventHandler(this.menuSendToPublish_Click));
            // This is the last menu item. The steps after it build the index map, hook
            // Menu_Opening to adjust items as the menu opens, and attach the menu to
            // Spd_SearchOnly.
            cMenu.Items.Add(DmsLanguage.GetText(LabelId.Cmn_812), null, new EventHandler(this.menuSendToPublishBOM_Click));

            // 記述による、之前のcontextメニューのidxを動的に取得する
            createMainContextList();

            // 開いた直前にいろいろ編集する
            cMenu.Opening += Menu_Opening;

            // 右クリックメニューをコントロールにくっつける
            Spd_SearchOnly.ContextMenuStrip = cMenu;
        }



        /// <summary>
        /// 記述による、図面一覧画面の今のcontextメニューを登録します
        /// 開発部の指示を構成する、図面一覧、図面検索、調査検索3画面のcontextメニューのidxを動的に実装できる
        /// </summary>
        private void createMainContextList()
        {
            // Rebuilt on each call. Each SPR_CONTEXT_MENU member maps to its own integer value,
            // not to a position counted in cMenu.Items. The map therefore matches the menu only as
            // far as the enum values match the order in which createContext adds items.
            mainContextIdxList = new Dictionary<Enum, int>();
            // 図面一覧画面には、validationに引っかかるコンテンツがないですが、validation flag方式で記述しますので、
            // 全部記入または全部記入しないになります
            // contextのidxを取得 記入例：1
            foreach (string name in System.Enum.GetNames(typeof(SPR_CONTEXT_MENU)))
            {
                // Enum.Parse by name returns the member. If two names share one value, they become
                // equal keys and Add throws ArgumentException.
                SPR_CONTEXT_MENU context = (SPR_CONTEXT_MENU)System.Enum.Parse(typeof(SPR_CONTEXT_MENU), name);
                mainContextIdxList.Add(context, (int)context);
            }
        }
    }
}
