/*
 * Builds search conditions from a set of numbered search rows, checks their input, sends a search
 * request to the server and shows the result rows on a new or existing sheet of the spread. A sort
 * key string from "1" to "20" picks which labels, text boxes, combo boxes, date pickers and icons
 * belong to one row of `searchEntryList`. `createSearchItem` appends `DmsSearchItem` entries to
 * `searchItemList` for the current `sheetName`, and `check` validates the same controls. `search`
 * posts to the web API and passes the reply to `createSpread`, which asks for confirmation and
 * searches again when needed. `createSpread` lays out columns with `setSpreadColumn`, binds the
 * `DataTable`, adjusts cells per column type and adds a status icon column through
 * `addStatusDispCol`. Form fields such as `sheetName`, `sheetCount`, `sheetTotalCount`,
 * `columnList` and `sheetMassageList` are shared across these calls.
 */
using DrawingManagement.Window;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Validation;
using DrawingManagementCommon.Zokusei;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using Stec.Common.Exception;
using Stec.Common.Log;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using static DrawingManagementCommon.Message.DmsMessage;

namespace DrawingManagement.Window
{
    public partial class G8005P_SearchOnly : DmsBaseForm
    {
        /// <summary>
        /// Returns the item name label for a sort key. Only the exact strings "1" to "20" match;
        /// anything else, such as "01", " 1" or null, returns null.
        /// </summary>
        private DmsLabel getControl_ItemName(string sortKey)
        {
            switch (sortKey)
            {
                case "1": return Lbl_Item1;
                case "2": return Lbl_Item2;
                case "3": return Lbl_Item3;
                case "4": return Lbl_Item4;
                case "5": return Lbl_Item5;
                case "6": return Lbl_Item6;
                case "7": return Lbl_Item7;
                case "8": return Lbl_Item8;
                case "9": return Lbl_Item9;
                case "10": return Lbl_Item10;
                case "11": return Lbl_Item11;
                case "12": return Lbl_Item12;
                case "13": return Lbl_Item13;
                case "14": return Lbl_Item14;
                case "15": return Lbl_Item15;
                case "16": return Lbl_Item16;
                case "17": return Lbl_Item17;
                case "18": return Lbl_Item18;
                case "19": return Lbl_Item19;
                case "20": return Lbl_Item20;
                default: return null;
            }
        }

        /// <summary>
        /// Returns the keyword text box for a sort key from "1" to "20", or null otherwise.
        /// `createSearchItem` and `check` use the result without a null test, so every SORT_KEY in
        /// `searchEntryList` must be in that range.
        /// </summary>
        private DmsTextBox getControl_keyword(string sortKey)
        {
            switch (sortKey)
            {
                case "1": return Txt_Item1;
                case "2": return Txt_Item2;
                case "3": return Txt_Item3;
                case "4": return Txt_Item4;
                case "5": return Txt_Item5;
                case "6": return Txt_Item6;
                case "7": return Txt_Item7;
                case "8": return Txt_Item8;
                case "9": return Txt_Item9;
                case "10": return Txt_Item10;
                case "11": return Txt_Item11;
                case "12": return Txt_Item12;
                case "13": return Txt_Item13;
                case "14": return Txt_Item14;
                case "15": return Txt_Item15;
                case "16": return Txt_Item16;
                case "17": return Txt_Item17;
                case "18": return Txt_Item18;
                case "19": return Txt_Item19;
                case "20": return Txt_Item20;
                default: return null;
            }
        }

        /// <summary>
        /// Returns the icon picture box for sort keys "1" to "20", and null for any other key.
        /// </summary>
        private PictureBox getControl_Icon(string sortKey)
        {
            switch (sortKey)
            {
                case "1": return Ptb_Item1;
                case "2": return Ptb_Item2;
                case "3": return Ptb_Item3;
                case "4": return Ptb_Item4;
                case "5": return Ptb_Item5;
                case "6": return Ptb_Item6;
                case "7": return Ptb_Item7;
                case "8": return Ptb_Item8;
                case "9": return Ptb_Item9;
                case "10": return Ptb_Item10;
                case "11": return Ptb_Item11;
                case "12": return Ptb_Item12;
                case "13": return Ptb_Item13;
                case "14": return Ptb_Item14;
                case "15": return Ptb_Item15;
                case "16": return Ptb_Item16;
                case "17": return Ptb_Item17;
                case "18": return Ptb_Item18;
                case "19": return Ptb_Item19;
                case "20": return Ptb_Item20;
                default: return null;
            }
        }

        /// <summary>
        /// Returns the condition combo box for a sort key. Its `SelectedValue` supplies the
        /// OPERATION code in `createSearchItem` and decides which rows are skipped.
        /// </summary>
        private DmsComboBox getControl_Joken(string sortKey)
        {
            switch (sortKey)
            {
                case "1": return Cmb_Item1;
                case "2": return Cmb_Item2;
                case "3": return Cmb_Item3;
                case "4": return Cmb_Item4;
                case "5": return Cmb_Item5;
                case "6": return Cmb_Item6;
                case "7": return Cmb_Item7;
                case "8": return Cmb_Item8;
                case "9": return Cmb_Item9;
                case "10": return Cmb_Item10;
                case "11": return Cmb_Item11;
                case "12": return Cmb_Item12;
                case "13": return Cmb_Item13;
                case "14": return Cmb_Item14;
                case "15": return Cmb_Item15;
                case "16": return Cmb_Item16;
                case "17": return Cmb_Item17;
                case "18": return Cmb_Item18;
                case "19": return Cmb_Item19;
                case "20": return Cmb_Item20;
                default: return null;
            }
        }


        /// <summary>
        /// Returns the lower-bound date picker of a row. A non-blank value becomes an item with
        /// OPERATION "004" in `createSearchItem`.
        /// </summary>
        private DmsDate getControl_keyword_DateFrom(string sortKey)
        {
            switch (sortKey)
            {
                case "1": return Dtp_From1;
                case "2": return Dtp_From2;
                case "3": return Dtp_From3;
                case "4": return Dtp_From4;
                case "5": return Dtp_From5;
                case "6": return Dtp_From6;
                case "7": return Dtp_From7;
                case "8": return Dtp_From8;
                case "9": return Dtp_From9;
                case "10": return Dtp_From10;
                case "11": return Dtp_From11;
                case "12": return Dtp_From12;
                case "13": return Dtp_From13;
                case "14": return Dtp_From14;
                case "15": return Dtp_From15;
                case "16": return Dtp_From16;
                case "17": return Dtp_From17;
                case "18": return Dtp_From18;
                case "19": return Dtp_From19;
                case "20": return Dtp_From20;
                default: return null;
            }
        }

        /// <summary>
        /// Returns the upper-bound date picker of a row. A non-blank value becomes an item with
        /// OPERATION "006" in `createSearchItem`.
        /// </summary>
        private DmsDate getControl_keyword_DateTo(string sortKey)
        {
            switch (sortKey)
            {
                case "1": return Dtp_To1;
                case "2": return Dtp_To2;
                case "3": return Dtp_To3;
                case "4": return Dtp_To4;
                case "5": return Dtp_To5;
                case "6": return Dtp_To6;
                case "7": return Dtp_To7;
                case "8": return Dtp_To8;
                case "9": return Dtp_To9;
                case "10": return Dtp_To10;
                case "11": return Dtp_To11;
                case "12": return Dtp_To12;
                case "13": return Dtp_To13;
                case "14": return Dtp_To14;
                case "15": return Dtp_To15;
                case "16": return Dtp_To16;
                case "17": return Dtp_To17;
                case "18": return Dtp_To18;
                case "19": return Dtp_To19;
                case "20": return Dtp_To20;
                default: return null;
            }
        }

        /// <summary>
        /// Returns the label placed between the From and To date pickers for sort keys "1" to "20",
        /// and null otherwise.
        /// </summary>
        private DmsLabel getControl_keyword_DateFromTo(string sortKey)
        {
            switch (sortKey)
            {
                case "1": return Lbl_FromTo1;
                case "2": return Lbl_FromTo2;
                case "3": return Lbl_FromTo3;
                case "4": return Lbl_FromTo4;
                case "5": return Lbl_FromTo5;
                case "6": return Lbl_FromTo6;
                case "7": return Lbl_FromTo7;
                case "8": return Lbl_FromTo8;
                case "9": return Lbl_FromTo9;
                case "10": return Lbl_FromTo10;
                case "11": return Lbl_FromTo11;
                case "12": return Lbl_FromTo12;
                case "13": return Lbl_FromTo13;
                case "14": return Lbl_FromTo14;
                case "15": return Lbl_FromTo15;
                case "16": return Lbl_FromTo16;
                case "17": return Lbl_FromTo17;
                case "18": return Lbl_FromTo18;
                case "19": return Lbl_FromTo19;
                case "20": return Lbl_FromTo20;
                default: return null;
            }
        }

        /// <summary>
        /// Appends search items for the current sheet to `searchItemList` and returns whether the
        /// list now holds any SEARCH_OPE_KBN "2" item for `sheetName`. The list is not cleared
        /// here, so items already in it for the same sheet name also count. `columnNo` numbers the
        /// items added in this call and becomes their SORT_KEY.
        /// </summary>
        private Boolean createSearchItem()
        {
            searchItem = new DmsSearchItem();
            int columnNo = 0;

            // When `Rdb_All` is unchecked, a range item comes first: SEARCH_OPE_KBN "1", SORT_KEY
            // "1" and `searchRange` as its value. `columnNo` becomes 1, so the first attribute
            // item gets SORT_KEY "2".
            if (!Rdb_All.Checked)
            {
                searchItem = new DmsSearchItem();
                searchItem.ZOKUSEI_GROUP_ID = string.Empty;
                searchItem.ZOKUSEI_KOMOKU_ID = string.Empty;
                searchItem.OPERATION = string.Empty;
                searchItem.SEARCH_VALUE = searchRange;
                searchItem.SORT_KEY = "1";
                searchItem.SEARCH_OPE_KBN = "1";
                searchItem.SHEET_NUMBER = sheetName;
                searchItemList.Add(searchItem);
                columnNo++;
            }
            // Each entry row is read through its SORT_KEY, and rows with no usable input are
            // skipped before `columnNo` moves.
            foreach (DataRow dr in searchEntryList.Rows)
            {
                string column_id = string.Empty;
                string opr = string.Empty;
                string serach_str = string.Empty;
                string dateFrom = string.Empty;
                string sortkey = dr["SORT_KEY"].ToString();
                string inputType = dr["INPUT_TYPE"].ToString();

                DmsTextBox keyword_str = getControl_keyword(sortkey);
                DmsComboBox joken = getControl_Joken(sortkey);
                DmsDate keyword_dateFrom = getControl_keyword_DateFrom(sortkey);
                DmsDate keyword_dateTo = getControl_keyword_DateTo(sortkey);

                // A date-type row ("2") is skipped only when both From and To are blank. One
                // filled end is enough to keep it.
                if ("2".Equals(inputType))
                {
                    if (string.IsNullOrWhiteSpace(keyword_dateFrom.Text) && string.IsNullOrWhiteSpace(keyword_dateTo.Text))
                    {
                        continue;
                    }
                }
                else if ("4".Equals(inputType)
                    || "10".Equals(inputType))
                {
                    // Rows of types "4" and "10" are skipped when the combo's selected value is
                    // blank. A null `SelectedValue` would throw here instead.
                    if (string.IsNullOrWhiteSpace(joken.SelectedValue.ToString()))
                    {
                        continue;
                    }
                }
                else
                {
                    // For every other type, condition "010" keeps the row even with an empty
                    // keyword. Any other condition needs keyword text. For example, condition
                    // "010" with keyword "" yields an item with SEARCH_VALUE "".
                    if (!"010".Equals(joken.SelectedValue.ToString()))
                    {
                        if (string.IsNullOrWhiteSpace(keyword_str.Text))
                        {
                            continue;
                        }
                    }
                }

                // Sort keys run in order of items added. With `Rdb_All` unchecked, one text row
                // and one date row with both ends filled get "1" (range), "2" (text), "3" (From)
                // and "4" (To).
                columnNo++;
                searchItem = new DmsSearchItem();

                // The branch is chosen by the keyword text box's `Visible` flag, not by the input
                // type. A visible text box sends the combo value and the keyword text, whatever
                // INPUT_TYPE says.
                if (keyword_str.Visible)
                {
                    // The group id is kept only when it is "TBM_SEARCH_COLUMN". Every other group
                    // id is sent as an empty string.
                    if (dr["ZOKUSEI_GROUP_ID"].ToString().Equals("TBM_SEARCH_COLUMN"))
                    {
                        searchItem.ZOKUSEI_GROUP_ID = "TBM_SEARCH_COLUMN";
                    }
                    else
                    {
                        searchItem.ZOKUSEI_GROUP_ID = "";
                    }
                    searchItem.ZOKUSEI_KOMOKU_ID = dr["ZOKUSEI_KOMOKU_ID"].ToString();
                    searchItem.OPERATION = joken.SelectedValue.ToString();
                    searchItem.SEARCH_VALUE = keyword_str.Text;
                    searchItem.SORT_KEY = columnNo.ToString();
                    searchItem.SEARCH_OPE_KBN = "2";
                    searchItem.SHEET_NUMBER = sheetName;
                    searchItemList.Add(searchItem);
                }
                else
                {
                    // With the text box hidden, types "4" and "10" send the combo value as
                    // OPERATION and an empty SEARCH_VALUE. For any hidden type other than "2", "4"
                    // and "10", no item is added, although `columnNo` has already moved.
                    if ("4".Equals(inputType) || "10".Equals(inputType))
                    {
                        if (dr["ZOKUSEI_GROUP_ID"].ToString().Equals("TBM_SEARCH_COLUMN"))
                        {
                            searchItem.ZOKUSEI_GROUP_ID = "TBM_SEARCH_COLUMN";
                        }
                        else
                        {
                            searchItem.ZOKUSEI_GROUP_ID = "";
                        }
                        searchItem.ZOKUSEI_KOMOKU_ID = dr["ZOKUSEI_KOMOKU_ID"].ToString();
                        searchItem.OPERATION = joken.SelectedValue.ToString();
                        searchItem.SEARCH_VALUE = "";
                        searchItem.SORT_KEY = columnNo.ToString();
                        searchItem.SEARCH_OPE_KBN = "2";
                        searchItem.SHEET_NUMBER = sheetName;
                        searchItemList.Add(searchItem);
                    }
                    else if ("2".Equals(inputType))
                    {
                        // A filled From date becomes an item with OPERATION "004" and the picker
                        // text as its value, under the SORT_KEY reserved at the earlier increment.
                        if (!string.IsNullOrWhiteSpace(keyword_dateFrom.Text))
                        {
                            if (dr["ZOKUSEI_GROUP_ID"].ToString().Equals("TBM_SEARCH_COLUMN"))
                            {
                                searchItem.ZOKUSEI_GROUP_ID = "TBM_SEARCH_COLUMN";
                            }
                            else
                            {
                                searchItem.ZOKUSEI_GROUP_ID = "";
                            }
                            //列ID
                            searchItem.ZOKUSEI_KOMOKU_ID = dr["ZOKUSEI_KOMOKU_ID"].ToString();
                            searchItem.OPERATION = "004";
                            searchItem.SEARCH_VALUE = keyword_dateFrom.Text;
                            searchItem.SORT_KEY = columnNo.ToString();
                            searchItem.SEARCH_OPE_KBN = "2";
                            searchItem.SHEET_NUMBER = sheetName;
                            searchItemList.Add(searchItem);
                        }
                        // A filled To date takes a further `columnNo` and a new item with
                        // OPERATION "006". If From is blank, the number reserved before is left
                        // unused: range "1", From blank and To filled give the To item SORT_KEY
                        // "3".
                        if (!string.IsNullOrWhiteSpace(keyword_dateTo.Text))
                        {
                            columnNo++;
                            searchItem = new DmsSearchItem();

                            if (dr["ZOKUSEI_GROUP_ID"].ToString().Equals("TBM_SEARCH_COLUMN"))
                            {
                                searchItem.ZOKUSEI_GROUP_ID = "TBM_SEARCH_COLUMN";
                            }
                            else
                            {
                                searchItem.ZOKUSEI_GROUP_ID = "";
                            }
                            //列ID
                            searchItem.ZOKUSEI_KOMOKU_ID = dr["ZOKUSEI_KOMOKU_ID"].ToString();
                            searchItem.OPERATION = "006";
                            searchItem.SEARCH_VALUE = keyword_dateTo.Text;
                            searchItem.SORT_KEY = columnNo.ToString();
                            searchItem.SEARCH_OPE_KBN = "2";
                            searchItem.SHEET_NUMBER = sheetName;
                            searchItemList.Add(searchItem);

                        }
                    }
                }
            }

            // Looks for at least one attribute item (SEARCH_OPE_KBN "2") tagged with the current
            // sheet name. Range items alone do not count.
            bool isSearchItemADD = false;

            foreach (DmsSearchItem dsi in searchItemList)
            {
                if ("2".Equals(dsi.SEARCH_OPE_KBN) && dsi.SHEET_NUMBER == sheetName)
                {
                    isSearchItemADD = true;
                    break;
                }
            }
            // 項目でfalse時
            if (!isSearchItemADD)
            {
                // Shows E0001 naming the search result label and decrements `sheetTotalCount` when
                // no attribute item exists for the sheet.
                DMSMessageBox.ShowMessage("E0001", new object[] { DmsLanguage.GetText(LabelId.Lbl_searchResult) });
                sheetTotalCount--;
            }

            return isSearchItemADD;
        }

        /// <summary>
        /// 検索
        /// </summary>
        /// <param name="isNewSheet"></param>
        private void search(Boolean isNewSheet, Boolean confirmYes = false, Dictionary<string, string> customSort = null)
        {
            // Builds a POST to the directory file search API. `using` disposes the request once
            // the reply has been handled or shown.
            using (DmsWebRequest dwr = new DmsWebRequest(this))
            {
                dwr.WebAPI = WebAPIDefine.DMS_LIST_DIRECTORY_SEARCHFILE;
                dwr.ProcId = ProcDefine.DMS_PROC_ID_SEARCHCOMMON;
                dwr.Language = SystemVariable.ApplicationLanguage;
                dwr.ProcName = DmsLanguage.GetText(LabelId.ProcName_DmsSearch);
                //フォルダ情報
                dwr.SetParams("RootFolderName", DmsLanguage.GetText(LabelId.Lbl_directory));
                // Sends the localized names for the root, shared, user and temporary filters as
                // parameters.
                dwr.SetParams("FilterCommon", DmsLanguage.GetText(LabelId.Shared));
                dwr.SetParams("FilterUser", DmsLanguage.GetText(LabelId.MyDocuments));
                dwr.SetParams("FilterTemp", DmsLanguage.GetText(LabelId.TemporarilyStored));

                //詳細検索お気に入り
                dwr.SetParams("Folder_Id", folderId);
                // Sends the current folder id together with the SEARCH_ONLY folder type.
                dwr.SetParams("Folder_Type", DmsCommonConstValue.FOLDER_TYPE.SEARCH_ONLY);
                //Confirm_Yesフラグ追加
                if (confirmYes)
                {
                    // "ConfirmYes" is sent only on the repeat call made after the user answers Yes
                    // to Q0001 in `createSpread`.
                    dwr.SetParams("ConfirmYes", "1");
                }
                //規定値ソート情報
                if (customSort != null)
                {
                    // A custom sort also sets "ConfirmYes" to "1", so a sorted search sends the
                    // flag even when `confirmYes` is false.
                    dwr.SetParams("CustomSort", customSort);
                    dwr.SetParams("ConfirmYes", "1");
                }


                // Reading `.Result` blocks the calling UI thread until the post completes.
                Task<Boolean> dwrResult = dwr.DoPostAsync(false);

                if (dwrResult.Result)
                {
                    // A reply that `IsCanContinu` accepts is passed to `createSpread`, which also
                    // handles the Q0001 confirmation. Any other reply message is only shown.
                    if (DmsMessage.IsCanContinu(dwr.ResMessageId))
                    {
                        //表示処理
                        createSpread(dwr, isNewSheet);
                    }
                    else
                    {
                        //メッセージを表示する
                        DMSMessageBox.ShowMessage(dwr.ResMessageId, dwr.ResMessageArgs);
                    }
                }
                else
                {
                    // On a failed post, a message is shown only when the reply carries a non-blank
                    // message id.
                    if (!string.IsNullOrWhiteSpace(dwr.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(dwr.ResMessageId, dwr.ResMessageArgs);
                    }
                }
            }
        }


        /// <summary>
        /// 再検索（スプレッド再生成）
        /// </summary>
        private void createSpread(DmsWebRequest req, Boolean isNewSheet)
        {
            // A Q0001 reply asks the user first. On Yes, `search` runs again with `confirmYes`
            // true and the same `isNewSheet`, but without the earlier `customSort`. On No, nothing
            // is drawn and the status label is left unchanged.
            if (req.ResMessageId == "Q0001")
            {
                DialogResult res = DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                if (res == DialogResult.Yes)
                {
                    search(isNewSheet, true);
                }
            }
            else
            {
                // The new sheet is named `sheetName` and made active by index `sheetCount`.
                // `sheetCount` must therefore equal the index the added sheet receives.
                if (isNewSheet)
                {
                    //新しいシート
                    SheetView sheet = new SheetView() { SheetName = sheetName };

                    //追加
                    Spd_SearchOnly.Sheets.Add(sheet);

                    //アクティブにする
                    Spd_SearchOnly.ActiveSheetIndex = sheetCount;
                    //op
                    Spd_SearchOnly.ActiveSheet.OperationMode = OperationMode.ExtendedSelect;
                    // Extended selection is allowed, and the row header is hidden.
                    Spd_SearchOnly.ActiveSheet.RowHeader.Visible = false;
                    //col
                    Spd_SearchOnly.ActiveSheet.Columns.Count = 0;

                    // Maps Ctrl+C to no action in both the focused and the ancestor-of-focused
                    // input maps, so the spread's built-in copy does not run on this key. The
                    // `InputMap` created on the next line is replaced at once by `GetInputMap`.
                    FpSpread spread = Spd_SearchOnly;
                    InputMap im = new InputMap();
                    im = spread.GetInputMap(InputMapMode.WhenFocused);
                    //Ctrl+C
                    im.Put(new Keystroke(Keys.C, Keys.Control), SpreadActions.None);
                    im = spread.GetInputMap(InputMapMode.WhenAncestorOfFocused);
                    im.Put(new Keystroke(Keys.C, Keys.Control), SpreadActions.None);
                }
                //addcolumn

                //スプレッドのスタイルを設定
                setSpreadColumn(columnList);
                // `searchColumn` refers to the same `columnList` used for `setSpreadColumn`, so
                // index `col` matches spread column `col`.
                List<ZokuseiKomoku> searchColumn = columnList;
                // The rows come from the "ResultList" entry of the reply. When it is null, no data
                // is bound, but the status message below is still stored and shown.
                DataTable dt = req.DeserializeObject<DataTable>("ResultList");

                if (dt != null)
                {
                    if (dt.Rows.Count == 0)
                    {
                        // An empty result still shows S0004 with count "0" and is bound, leaving
                        // an empty sheet.
                        DMSMessageBox.ShowMessage("S0004", new string[] { dt.Rows.Count.ToString() });
                    }

                    // Binding happens before the cell loop, so the loop adjusts cells that already
                    // hold bound values.
                    Spd_SearchOnly.DataSource = dt;

                    // Adjusts each row and attribute column by attribute type. This must happen
                    // before `addStatusDispCol` inserts column 0, which shifts every column right
                    // by one.
                    for (int row = 0; row < dt.Rows.Count; row++)
                    {
                        for (int col = 0; col < searchColumn.Count; col++)
                        {
                            if (searchColumn[col].getType() == DmsZokuseiType.Checkbox)
                            {
                                // For checkbox columns, only the value "1" is set to true. Any
                                // other value keeps its bound content, and the whole column is
                                // centered.
                                if ("1" == dt.Rows[row][searchColumn[col].BindColumnName()].ToString())
                                {
                                    Spd_SearchOnly.ActiveSheet.Cells[row, col].Value = true;
                                }
                                Spd_SearchOnly.ActiveSheet.Cells[row, col].HorizontalAlignment = CellHorizontalAlignment.Center;
                            }
                            else if (searchColumn[col].getType() == DmsZokuseiType.HyperLink)
                            {
                                //チェック

                                if (Spd_SearchOnly.ActiveSheet.Cells[row, col].CellType is HyperLinkCellType)
                                {
                                    // When the cell already has a hyperlink type, both its Link
                                    // and its Text are set to the cell's string value.
                                    HyperLinkCellType hp = (HyperLinkCellType)Spd_SearchOnly.ActiveSheet.Cells[row, col].CellType;
                                    hp.Link = dt.Rows[row][searchColumn[col].BindColumnName()].ToString();
                                    hp.Text = dt.Rows[row][searchColumn[col].BindColumnName()].ToString();


                                }
                                else
                                {
                                    // Otherwise, a new hyperlink type is attached only for
                                    // non-blank values, and it gets Text but no Link.
                                    if (!string.IsNullOrWhiteSpace(dt.Rows[row][searchColumn[col].BindColumnName()].ToString()))
                                    {
                                        HyperLinkCellType hp = new HyperLinkCellType();

                                        hp.Text = dt.Rows[row][searchColumn[col].BindColumnName()].ToString();
                                        Spd_SearchOnly.ActiveSheet.Cells[row, col].CellType = hp;

                                    }
                                }
                            }
                            else if (searchColumn[col].getType() == DmsZokuseiType.DateRadio)
                            {
                                // DateRadio cells are only centered.
                                Spd_SearchOnly.ActiveSheet.Cells[row, col].HorizontalAlignment = CellHorizontalAlignment.Center;
                            }
                        }
                    }

                    //addStatusDispCol
                    addStatusDispCol(Spd_SearchOnly.ActiveSheet, dt);

                }
                //表示メッセージを保存する
                sheetMassageList[sheetName] = base.StatusMessage;
                // The status label shows the same message that was stored for this sheet name just
                // above.
                Lbl_SearchMassege.Text = base.StatusMessage;
                Lbl_SearchMassege.TextAlign = ContentAlignment.BottomLeft;
            }
        }


        /// <summary>
        /// check
        /// </summary>
        private void check()
        {
            // Clears the status message before validating. Validation of each row below starts
            // after that row's four controls have had their error colors reset.
            this.StatusMessage = "";

            // Every row in `searchEntryList` is validated through its SORT_KEY, in table order.
            // The first failure that throws stops the remaining rows.
            foreach (DataRow dr in searchEntryList.Rows)
            {
                string inputType = dr["INPUT_TYPE"].ToString();
                string sortkey = dr["SORT_KEY"].ToString();

                DmsTextBox keyword_str = getControl_keyword(sortkey);
                DmsComboBox joken = getControl_Joken(sortkey);
                DmsDate keyword_dateFrom = getControl_keyword_DateFrom(sortkey);
                DmsDate keyword_dateTo = getControl_keyword_DateTo(sortkey);

                // All four controls are reset for each row, whatever its type, so earlier error
                // highlights do not remain.
                keyword_str.ResetErrorColor();
                joken.ResetErrorColor();
                keyword_dateFrom.ResetErrorColor();
                keyword_dateTo.ResetErrorColor();

                // The keyword length limit of 256 is applied to every row, including date rows
                // whose text box is not used.
                Validator.ValidateLength(DmsLanguage.GetText(LabelId.Lbl_keyword), keyword_str, 256);

                switch (inputType)
                {
                    // For date rows, only non-blank From and To texts are checked against the
                    // "yyyy/MM/dd" format.
                    case "2":
                        if (!string.IsNullOrWhiteSpace(keyword_dateFrom.Text))
                        {
                            Validator.ValidateDateFormat(DmsLanguage.GetText(LabelId.Lbl_keyword), keyword_dateFrom, "yyyy/MM/dd");
                        }
                        if (!string.IsNullOrWhiteSpace(keyword_dateTo.Text))
                        {
                            Validator.ValidateDateFormat(DmsLanguage.GetText(LabelId.Lbl_keyword), keyword_dateTo, "yyyy/MM/dd");

                        }
                        break;
                    case "3":
                        // A numeric row may hold several values separated by ';', and each piece
                        // must pass `chkNumber`. With "1;2;x", the keyword box is colored and
                        // focused, and E0024 is thrown with "x". Empty pieces such as the middle
                        // of "1;;2" are passed to `chkNumber` as "".
                        string[] splitNumber = keyword_str.Text.Split(';');
                        foreach (string keySplit in splitNumber)
                        {
                            if (!chkNumber(keySplit))
                            {
                                keyword_str.SetErrorColor();
                                keyword_str.Focus();
                                throw new LogicException("E0024", new string[] { DmsLanguage.GetText(LabelId.Lbl_keyword), keySplit });
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// COLUMN設定
        /// </summary>
        private void setSpreadColumn(List<ZokuseiKomoku> cols)
        {
            // Rebuilds the active sheet's columns from nothing: attribute columns first, then
            // left-aligned headers, then fitted header height.
            Spd_SearchOnly.InitializeSpread();
            Spd_SearchOnly.ActiveSheet.Columns.Count = 0;

            Spd_SearchOnly.addZokuseiColumn(cols);

            for (int i = 0; i < Spd_SearchOnly.ActiveSheet.Columns.Count; i++)
            {
                Spd_SearchOnly.ActiveSheet.ColumnHeader.Cells[0, i].HorizontalAlignment = CellHorizontalAlignment.Left;
            }
            Spd_SearchOnly.SetHeaderHeightFit();

            // The seven hidden columns are appended after the attribute columns at consecutive
            // indices. With 5 attribute columns, RECORD_ID lands at 5 and PDF_STATUS at 11.
            int cc = Spd_SearchOnly.ActiveSheet.Columns.Count;

            Spd_SearchOnly.addHiddenColumn(cc++, TBW_RECORD.RECORD_ID.ToString());
            Spd_SearchOnly.addHiddenColumn(cc++, TBW_RECORD.RECORD_VERSION.ToString());
            Spd_SearchOnly.addHiddenColumn(cc++, TBW_FILE.PDF_FILE_PATH.ToString());
            Spd_SearchOnly.addHiddenColumn(cc++, TBW_FILE.FILENAME.ToString());
            Spd_SearchOnly.addHiddenColumn(cc++, TBW_FILE.FILE_VERSION.ToString());
            Spd_SearchOnly.addHiddenColumn(cc++, TBW_FILE.SOURCE_FILE_PATH.ToString());
            Spd_SearchOnly.addHiddenColumn(cc++, TBW_RECORD.PDF_STATUS.ToString());
        }

        /// <summary>
        /// レコード状況列記述
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="source"></param>
        private void addStatusDispCol(SheetView sheet, DataTable source)
        {
            // Times the icon column work. The elapsed time is written to both the log and the
            // console at the end.
            var sw = new Stopwatch();

            sw.Start();

            //sheetの列に追加
            ImageCellType imageCell = new ImageCellType() { Style = RenderStyle.Stretch };

            // Inserts an image column at index 0, stretched to fit, with a 30-wide header and a
            // single-space caption. Every existing column moves one place right.
            sheet.AddColumns(0, 1);
            sheet.Columns[0].CellType = imageCell;
            //幅
            sheet.ColumnHeader.Columns[0].Width = 30F;
            //Saparator
            sheet.ColumnHeader.Cells.Get(0, 0).Value = " ";

            // Row `row` of `source` is drawn in sheet row `row`, so the binding must keep the
            // table's row order. The cells are written through `Spd_SearchOnly.ActiveSheet`, not
            // through `sheet`, so `sheet` must be the active sheet.
            if (source != null)
            {
                for (int row = 0; row < source.Rows.Count; row++)
                {
                    DataRow dr = source.Rows[row];
                    //レコード状態確認
                    string pdfStatus = dr["PDF_STATUS"].ToString();
                    //PDF状態確認
                    if (pdfStatus.Equals("0")
                        || pdfStatus.Equals("1")
                        || pdfStatus.Equals("9"))
                    {
                        // A PDF_STATUS of "0", "1" or "9" shows the processing image and skips the
                        // STATUS_DISP lookup for that row.
                        Spd_SearchOnly.ActiveSheet.Cells[row, 0].HorizontalAlignment = CellHorizontalAlignment.Center;
                        Spd_SearchOnly.ActiveSheet.Cells[row, 0].Value = Properties.Resources.pdf_processing;
                        continue;
                    }
                    // Otherwise, STATUS_DISP selects an image from `statusImages`. A value with no
                    // entry leaves the icon cell empty.
                    string resultno = dr["STATUS_DISP"].ToString();
                    Bitmap imgicon = null;
                    statusImages.TryGetValue(resultno, out imgicon);

                    //"情報ありアイコン"が存在した場合
                    if (imgicon != null)
                    {
                        Spd_SearchOnly.ActiveSheet.Cells[row, 0].HorizontalAlignment = CellHorizontalAlignment.Center;
                        Spd_SearchOnly.ActiveSheet.Cells[row, 0].Value = statusImages[resultno];
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            sw.Stop();
            TimeSpan ts = sw.Elapsed;
            // Reports only the minutes, seconds and milliseconds parts of the elapsed time, so
            // hours are not shown.
            StecLogger.Info(String.Format("レコード状況表示処理 : {0}分 {1}秒 {2}ミリ秒", ts.Minutes, ts.Seconds, ts.Milliseconds));
            Console.WriteLine(String.Format("レコード状況表示処理 : {0}分 {1}秒 {2}ミリ秒", ts.Minutes, ts.Seconds, ts.Milliseconds));
        }

        /// <summary>
        /// 指定したオブジェクトに一致す値を設定する
        /// </summary>
        /// <typeparam name="t">値化実態</typeparam>
        /// <param name="comboBox">コンボボックス</param>
        /// <param name="value">指定値</param>
        private void selectFromValue<t>(ComboBox comboBox, t value)
        {
            // A combo box with no items is left unchanged.
            if (comboBox.Items.Count == 0)
            {
                return;
            }
            // The selection is cleared first, so when no row matches, the combo box ends with
            // nothing selected.
            comboBox.SelectedIndex = -1;
            // The `DataSource` must be a `DataTable`; any other source fails on this cast.
            DataTable dt = (DataTable)comboBox.DataSource;
            for (int no = 0; no < dt.Rows.Count; no++)
            {
                DataRow dr = dt.Rows[no];
                //値
                if (dr[comboBox.ValueMember] == DBNull.Value)
                {
                    // A row whose value is DBNull is chosen only when `value` is null. Otherwise
                    // it is skipped.
                    if (value == null)
                    {
                        comboBox.SelectedIndex = no;
                        return;
                    }
                    continue;
                }
                // Matching uses the boxed value's `Equals`, so the types must agree as well as the
                // values. An int 1 does not match a string "1", nor a decimal 1 stored in the
                // table, and the first matching row wins.
                if (dr[comboBox.ValueMember].Equals(value))
                {
                    comboBox.SelectedIndex = no;
                    return;
                }
            }
        }
    }

}
