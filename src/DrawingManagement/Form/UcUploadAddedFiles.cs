/*
 * Shows and edits the list of related files for one record and revision in a Spread grid, and
 * sends the changes to the server. SetRecordId loads the stored list into fileListDisp. setData
 * then drops the deleted rows and binds a separate display table to the grid. The user adds files
 * by dialog or drag-drop, reorders them with the up/down buttons or by dragging rows, and deletes
 * or opens them from a right-click menu; every grid change ends in sortList, which renumbers
 * SORT_KEY from row order. Before sending, saveFileData merges the grid table back into
 * fileListDisp and builds fileListUpdate, which Upload and getUploadFileList read, so the Disp*
 * setters, isMulti and filter must be called before Load, SetRecordId and any file is added.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Const;
using COMMON = DrawingManagementParking.Const.COMMON;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DrawingManagementCommon.Files;
using Stec.Common.Log;

namespace DrawingManagement.Form
{
    /// <summary>
    /// 関連ファイル
    /// </summary>
    public partial class UcUploadAddedFiles : DmsUserControl
    {
        #region Enum
        /// <summary>
        /// Names of the request parameters sent to the server; each member's ToString() is used as
        /// the JSON key.
        /// </summary>
        private enum JSON_REQ
        {    
            RecordId,
            KaiteiNo,
            fileListUpdate,
            fileUploadF
        }

        /// <summary>
        /// Keys read from server responses: fileList in SetRecordId and UploadedFiles in
        /// Upload(List).
        /// </summary>
        private enum JSON_RES
        {
            fileList,
            UploadedFiles
        }

        /// <summary>
        /// Names of client-side columns in the file tables; each member's ToString() is the
        /// DataTable column name, and the grid binds FILE_NAME_DISP.
        /// </summary>
        private enum COLUMNS
        {
            LOCAL_PATH,
            MOD_FLG,
            FILE_MAKE_USER_NAME,
            FILE_UPD_USER_NAME,
            DEL_FLG,
            SORT_KEY,
            FILE_NAME_DISP
        }
        #endregion //Enum

        #region Public Class
        /// <summary>
        /// Grid column indexes; initSpread uses only the first two members, as indexes 0 and 1 of
        /// the up and down button columns, to set their locked text colour.
        /// </summary>
        public enum COL
        {
            ZOKUSEI_KOMOKU_NAME,
            ZOKUSEI_GROUP_NAME,
            ZOKUSEI_GROUP_ID,
            ZOKUSEI_KOMOKU_ID,
            WIDTH
        }

        /// <summary>
        /// Indexes into the second dimension of listConfAry: label id, bound column, width, cell
        /// type code and button caption label id.
        /// </summary>
        public enum listConfIdx
        {
            LIST_KOMOKU_NAME,
            LIST_KOMOKU_ID,
            LIST_WIDTH,
            LIST_COL_TYPE,
            COL_BUTTON_NAME
        }
        #endregion

        #region Const
        /// <summary>
        /// Title of the open-file dialog shown by the attach button.
        /// </summary>
        public const string SELECT_FILE = "ファイルを選択してください";
        #endregion Const

        #region Field
        private int _isHightDisp = 0;

        /** 編集可能フラグ */
        protected bool _isEditable = false;

        /// <summary>
        /// Owner form passed to DmsWebRequest and to the download in loadRealFile; it is set
        /// through DispForm and must be set before SetRecordId or Upload.
        /// </summary>
        private DmsBaseForm _form;
        /// <summary>
        /// Sent as a request parameter and copied into each new row; when it is null, SetRecordId
        /// starts from an empty list instead of calling the server.
        /// </summary>
        private string _recordId;
        private string _kaiteiNo;

        /// <summary>
        /// Full file list of the record as loaded from the server, including rows with DEL_FLG '1';
        /// the grid shows a filtered copy, and saveFileData merges the grid back into this table.
        /// </summary>
        protected DataTable fileListDisp;
        /// <summary>
        /// Rows to send, rebuilt on each saveFileData call and null until that method has run.
        /// </summary>
        protected DataTable fileListUpdate;

        /// <summary>
        /// When false the control holds one file: addKanrenFile accepts only the first valid path,
        /// and while a row exists, adding, dropping and row moves are switched off.
        /// </summary>
        protected bool _isMulti = true;
        /// <summary>
        /// Allowed extensions for added files, compared through Path.GetExtension, so an entry such
        /// as "*.pdf" matches ".pdf"; addKanrenFile loops over this array, so it must be set before
        /// any file is added.
        /// </summary>
        protected string[] _filter;
        /// <summary>
        /// Filter string for the open-file dialog only; dropped files are limited by _filter alone.
        /// </summary>
        protected string _filterDialog = "すべてのファイル(*.*)|*.*";

        /// <summary>
        /// One row per grid column: label id, bound data column, width in pixels, cell type code
        /// ("8" builds a button cell, "1" falls to a text cell) and button caption label id. The
        /// first two rows are the up and down button columns, and only the third is bound to data.
        /// </summary>
        private string[,] listConfAry = 
        { 
            { LabelId.TEXT_KANREN_FILE.ToString(), "", "40", "8", LabelId.BTN_KANREN_UP.ToString() },
            { "", "", "40", "8", LabelId.BTN_KANREN_DOWN.ToString() },
            { LabelId.TEXT_FILE_NAME.ToString(), COLUMNS.FILE_NAME_DISP.ToString(), "230", "1", "" } };

        /// <summary>
        /// Right-click menu for grid rows; item 0 deletes and item 1 opens, and
        /// Spd_FileRelated_CellClick relies on that order to enable deletion only when the control
        /// is editable.
        /// </summary>
        protected ContextMenuStrip context_subFile;
        #endregion Field

        #region property
        public void DispHight(int isDisp)
        {
            this._isHightDisp = isDisp;
        }

        public void DispForm(DmsBaseForm form)
        {
            this._form = form;
        }

        /// <summary>
        /// Load, setData, setSpread and sortList apply this flag when they run, so a later call
        /// changes lock and enable state only at the next rebind; DragEnter and the context menu
        /// read it each time.
        /// </summary>
        public void DispEditable(bool isEditable)
        {
            this._isEditable = isEditable;
        }

        public void DispRecordId(String recordId)
        {
            this._recordId = recordId;
        }

        public void DispKaiteiNo(string kaiteiNo)
        {
            this._kaiteiNo = kaiteiNo;
        }

        public void isMulti(bool isMulti)
        {
            this._isMulti = isMulti;
        }

        public void filter(string[] filter)
        {
            this._filter = filter;
        }

        public void filterDialog(string filterDialog)
        {
            this._filterDialog = filterDialog;
        }

        /// <summary>
        /// Returns the table bound to the grid, which holds the displayed rows in their current
        /// order; setSpread replaces it on each call.
        /// </summary>
        public DataTable AllRows
        {
            get { return (DataTable)Spd_FileRelated.DataSource; }
        }
        #endregion


        #region initialize

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UcUploadAddedFiles()
        {
            InitializeComponent();
        }

        #endregion

        #region イベント

        /// <summary>
        /// 添付ボタンクリック
        /// </summary>
        private async void Btn_RefZyuketusyo_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFile = new OpenFileDialog();
                // Multiselect is on even in single-file mode; addKanrenFile then keeps only the
                // first accepted path.
                openFile.Multiselect = true;
                openFile.Filter = _filterDialog;
                openFile.Title = SELECT_FILE;
        
                // The dialog result is not checked; only the paths in FileNames are processed, so
                // a cancel adds nothing.
                openFile.ShowDialog();

                // 選択したファイルの絶対パス取得
                List<string> files = new List<string>();
                foreach (string file in openFile.FileNames)
                {
                    FileInfo info;
                    // Paths that fail DmsFileCheck.CheckFile are dropped without a message;
                    // addKanrenFile checks every path again, so dropped files get the same check.
                    if (DmsFileCheck.CheckFile(file, out info, false))
                    {
                        files.Add(info.FullName);
                    }
                }
                if (files.Count > 0)
                {
                    addKanrenFile(files.ToArray());
                }
            }
            catch (Exception ex)
            {
                // Exceptions in this async void handler are reported through DmsSendException with
                // the user id and control name rather than propagating to the form.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// ロード処理
        /// </summary>
        private async void UcUploadAddedFiles_Load(object sender, EventArgs e)
        {
            try
            {
                // The columns must exist before data is bound, because setData and setSpread only
                // swap the data source.
                initSpread();

                initContextMenu();

                // Only the attach button is disabled here; setData later sets drop, row-move and
                // button state from _isEditable and _isMulti.
                if (!_isEditable)
                {
                    Btn_RefZyuketusyo.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        protected virtual void initSpread()
        {
            SheetView sheetView = null;
            sheetView = Spd_FileRelated.ActiveSheet;

            // With AutoGenerateColumns off, only the columns built below appear, whatever columns
            // the bound table has.
            sheetView.AutoGenerateColumns = false;
            sheetView.DataSource = null;
            sheetView.ClearRange(0, 0, sheetView.Rows.Count, sheetView.Columns.Count, false);
            sheetView.RowCount = 0;
            sheetView.RowHeader.Visible = false;
            sheetView.OperationMode = OperationMode.ReadOnly;


            DataTable dt = new DataTable();

            int iPos = 0;
            // Width already taken by the fixed columns: it starts at 20 and grows by each button
            // column's 40, reaching 100 before the file name column, which therefore gets 200
            // pixels at the designer width of 300.
            int totalWidt = 20;
            for (int p = 0; p < listConfAry.GetLength(0); p++)
            {
                string komoku = listConfAry[p, (int)listConfIdx.LIST_KOMOKU_NAME];
                string columnMapping = listConfAry[p, (int)listConfIdx.LIST_KOMOKU_ID];
                string colType = listConfAry[p, (int)listConfIdx.LIST_COL_TYPE];

                // Only entries with a mapping are bound; the button columns carry no data.
                if (!"".Equals(columnMapping))
                {
                    sheetView.BindDataColumn(iPos, listConfAry[p, (int)listConfIdx.LIST_KOMOKU_ID]);
                }

                // An empty label becomes a single space; the first header cell is later spanned
                // over both button columns.
                sheetView.ColumnHeader.Cells[0, iPos].Text = "".Equals(komoku) ? " " : DmsLanguage.GetText(komoku);
                sheetView.ColumnHeader.Cells[0, iPos].HorizontalAlignment = CellHorizontalAlignment.Left;

                // The file name column takes the remaining width, so it must come after the fixed
                // columns in listConfAry for totalWidt to be complete.
                if (komoku == LabelId.TEXT_FILE_NAME.ToString())
                {
                    sheetView.SetColumnWidth(iPos, Spd_FileRelated.Width - totalWidt);
                }
                else
                {
                    sheetView.SetColumnWidth(iPos, Int32.Parse(listConfAry[p, (int)listConfIdx.LIST_WIDTH]));
                    totalWidt += Int32.Parse(listConfAry[p, (int)listConfIdx.LIST_WIDTH]);
                }

                ICellType cellType;
                // "8" gives a button whose caption is the localized COL_BUTTON_NAME label, "3"
                // gives a currency cell, and any other code, such as "1", gives a plain text cell.
                switch (colType)
                {
                    case "3":
                        CurrencyCellType ccType = new FarPoint.Win.Spread.CellType.CurrencyCellType();
                        ccType.ShowCurrencySymbol = false;
                        ccType.NegativeFormat = CurrencyNegativeFormat.SignSymbolSpaceNumber;
                        ccType.PositiveFormat = CurrencyPositiveFormat.CurrencySymbolBeforeWithSpace;
                        ccType.ShowCurrencySymbol = true;
                        cellType = ccType;
                        break;
                    case "8":
                        ButtonCellType buttonType = new FarPoint.Win.Spread.CellType.ButtonCellType();
                        buttonType.Text = DmsLanguage.GetText((listConfAry[p, (int)listConfIdx.COL_BUTTON_NAME]).ToString());
                        cellType = buttonType;
                        break;
                    default:
                        FarPoint.Win.Spread.CellType.TextCellType textType = new FarPoint.Win.Spread.CellType.TextCellType();
                        cellType = textType;
                        break;
                }
                sheetView.Columns[iPos].CellType = cellType;

                iPos++;
            }

            // Setting ColumnCount after the loop makes it match the number of listConfAry rows,
            // three here.
            sheetView.ColumnCount = iPos;
            // Merges the headers of the up and down columns under one label.
            sheetView.ColumnHeader.Cells[0, 0].ColumnSpan = 2;

            sheetView.Columns[(int)COL.ZOKUSEI_KOMOKU_NAME].LockForeColor = Color.Gray;
            sheetView.Columns[(int)COL.ZOKUSEI_GROUP_NAME].LockForeColor = Color.Gray;

            // Binds an empty table with no columns, so the sheet starts without rows until
            // setSpread binds the real list.
            sheetView.DataSource = dt;
        }

        public virtual void setData() 
        {
            // Clone copies only the schema, so the grid works on its own table while fileListDisp
            // keeps deleted rows and original values until saveFileData.
            DataTable tbl = fileListDisp.Clone();
            // Rows marked deleted stay in fileListDisp but are not shown.
            DataRow[] rows = fileListDisp.Select("DEL_FLG = '0'");
            foreach (DataRow row in rows)
            {
                tbl.ImportRow(row);
            }

            //表示用ファイル名を設定する
            foreach (DataRow row in tbl.Rows)
            {
                // The display name is FILE_NAME plus DOC_KIND_KBN, which makeNewFileRow fills from
                // FileInfo.Extension including the dot: "plan" and ".pdf" give "plan.pdf".
                // addKanrenFile matches new names against the same concatenation.
                row[COLUMNS.FILE_NAME_DISP.ToString()] = row[TBW_FILE.FILE_NAME.ToString()].ToString() + row[TBW_FILE.DOC_KIND_KBN.ToString()].ToString();
            }

            setSpread(tbl, Spd_FileRelated.ActiveSheet);

            // Editable and multi-file enables everything; editable single-file enables it only
            // while the list is empty; read-only disables all of it.
            if (this._isEditable)
            {
                if (!_isMulti)
                {
                    if (tbl.Rows.Count > 0)
                    {
                        this.Spd_FileRelated.AllowDrop = false;
                        this.Spd_FileRelated.AllowRowMove = false;
                        this.Spd_FileRelated.AllowRowMoveMultiple = false;
                        this.Btn_RefZyuketusyo.Enabled = false;
                    }
                    else
                    {
                        this.Spd_FileRelated.AllowDrop = true;
                        this.Spd_FileRelated.AllowRowMove = true;
                        this.Spd_FileRelated.AllowRowMoveMultiple = true;
                        this.Btn_RefZyuketusyo.Enabled = true;
                    }
                }
                else
                {
                    this.Spd_FileRelated.AllowDrop = true;
                    this.Spd_FileRelated.AllowRowMove = true;
                    this.Spd_FileRelated.AllowRowMoveMultiple = true;
                    this.Btn_RefZyuketusyo.Enabled = true;
                }
            }
            else
            {
                this.Spd_FileRelated.AllowDrop = false;
                this.Spd_FileRelated.AllowRowMove = false;
                this.Spd_FileRelated.AllowRowMoveMultiple = false;
                this.Btn_RefZyuketusyo.Enabled = false;
            }
        }

        protected virtual void initContextMenu()
        {
            // Built once at Load; both handlers act on the active row, which
            // Spd_FileRelated_CellClick sets before showing the menu.
            context_subFile = new ContextMenuStrip();
            context_subFile.Items.Add(DmsLanguage.GetText(LabelId.MSG_DELETE), null, this.deleteRow);
            context_subFile.Items.Add(DmsLanguage.GetText(LabelId.MSG_FILE_OPEN), null, this.loadRealFileRelated);
		}

        public void setSpread(DataTable table, SheetView sheet=null)
        {
            if (sheet == null) sheet = Spd_FileRelated.ActiveSheet;
            // Unbinding and clearing first ensures no rows from the previous table remain.
            sheet.DataSource = null;
            sheet.ClearRange(0, 0, sheet.Rows.Count, sheet.Columns.Count, false);
            sheet.RowCount = 0;

            // Normal mode lets the button cells be clicked; ReadOnly mode is used when the control
            // is not editable.
            sheet.OperationMode = (_isEditable) ? OperationMode.Normal : OperationMode.ReadOnly;

            sheet.DataSource = table;

            // sortList renumbers SORT_KEY and sets MOD_FLG to "1" on every row of the new table,
            // so even an unchanged list comes out marked as modified.
            sortList();
        }
        #region スプレッドイベント

        private async void Spd_FileRelated_ButtonClicked(object sender, EditorNotifyEventArgs e)
        {
            try
            {
                SheetView wkSheet = Spd_FileRelated.ActiveSheet;
                DataTable dt = (DataTable)wkSheet.DataSource;

                String text = e.EditingControl.Text;
                Int32 rowIndex = e.Row;

                DataRow row = dt.Rows[rowIndex];
                DataRow newRow = dt.NewRow();
                newRow.ItemArray = row.ItemArray;

                // The clicked button is identified by comparing its text with the localized
                // captions that initSpread gave the button columns.
                if (DmsLanguage.GetText(LabelId.BTN_KANREN_UP).Equals(text))
                {
                    // The first row has no up move; sortList also locks that cell.
                    if (rowIndex > 0)
                    {
                        moveFileRow(rowIndex, rowIndex - 1);
                    }
                }
                else if (DmsLanguage.GetText(LabelId.BTN_KANREN_DOWN).Equals(text))
                {
                    // The last row has no down move; sortList also locks that cell.
                    if (rowIndex < wkSheet.Rows.Count - 1)
                    {
                        // The target is rowIndex + 2 because moveFileRow inserts the copy before
                        // removing the original: for A, B, C, moving A inserts at 2, giving A, B,
                        // A', C, and removing A leaves B, A', C.
                        moveFileRow(rowIndex, rowIndex + 2);
                    }
                }
                row = ((DataTable)wkSheet.DataSource).Rows[rowIndex];
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }
        private async void Spd_FileRelated_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // The Move effect is set only when the control is editable and the data is a file
                // list; otherwise the effect is left as it was.
                if (this._isEditable)
                {
                    //コントロール内にドラッグされたとき実行
                    if (e.Data.GetDataPresent(DataFormats.FileDrop) == true)
                    {
                        //ドラッグされたデータ形式を調べ、ファイルのときは移動とする
                        e.Effect = DragDropEffects.Move;
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        private async void Spd_FileRelated_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                //コントロール内にドロップされたとき実行
                //ドロップされたデータ形式を調べ、ファイルのときは追加する
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // addKanrenFile skips paths that fail the file check, duplicates, and
                    // extensions outside _filter.
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                    addKanrenFile(files);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        private async void Spd_FileRelated_CellClick(object sender, CellClickEventArgs e)
        {
            try
            {
                SheetView wkSheet = Spd_FileRelated.ActiveSheet;
                // Only the right button opens the menu, and header clicks are ignored.
                if (e.Button == MouseButtons.Right)
                {
                    if (e.ColumnHeader || e.RowHeader)
                    {
                        return;
                    }
                    // The clicked cell becomes active because the menu handlers read
                    // ActiveRowIndex.
                    wkSheet.ActiveRowIndex = e.Row;
                    wkSheet.ActiveColumnIndex = e.Column;

                    DataRow selectionRow = ((DataTable)wkSheet.DataSource).Rows[wkSheet.ActiveRowIndex];

                    // Delete is enabled only when editable; opening a file is always allowed.
                    context_subFile.Items[0].Enabled = this._isEditable;

                    context_subFile.Show(this.Spd_FileRelated, e.X, e.Y);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        private async void Spd_FileRelated_RowDragMoveCompleted(object sender, DragMoveCompletedEventArgs e)
        {
            try
            {
               // Reorders the bound DataTable to match the moved rows, then sortList renumbers
               // SORT_KEY from the new order.
               moveMulti(e.FromIndex, e.ToIndex, e.Count);
               sortList();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        protected virtual async void loadRealFileRelated(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spd_FileRelated.ActiveSheet;
                DataTable table = (DataTable)wkSheet.DataSource;
                // Opens the file of the active row, which the right-click set.
                loadRealFile(table, wkSheet.ActiveRowIndex);
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        protected virtual async void deleteRow(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spd_FileRelated.ActiveSheet;
                DataTable table = (DataTable)wkSheet.DataSource;
                // The row is removed only from the grid table; saveFileData later marks a stored
                // file that is missing from the grid as deleted.
                DataRow row = table.Rows[wkSheet.ActiveRowIndex];
                String fileId = row[TBW_FILE.FILE_ID.ToString()].ToString();
                String localPath = row[COLUMNS.LOCAL_PATH.ToString()].ToString();
                table.Rows.Remove(row);

                sortList();

                // In single-file mode an empty list re-enables adding, dropping and row moves,
                // which addKanrenFile switched off.
                if (!_isMulti)
                {
                    if (table.Rows.Count == 0)
                    {
                        this.Spd_FileRelated.AllowDrop = true;
                        this.Spd_FileRelated.AllowRowMove = true;
                        this.Spd_FileRelated.AllowRowMoveMultiple = true;
                        this.Btn_RefZyuketusyo.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }
        #endregion
        #endregion

        #region methods

        /// <summary>
        /// Moves a row by inserting a copy at toIndex and then removing the original, so toIndex
        /// counts positions before the removal: up moves pass the target index, down moves the
        /// target plus one. For A, B, C, moveFileRow(1, 0) inserts B' at 0, giving B', A, B, C, and
        /// then leaves B', A, C.
        /// </summary>
        private void moveFileRow(int fromIndex, int toIndex)
        {
            SheetView sheetView = Spd_FileRelated.ActiveSheet;
            DataTable table = (DataTable)sheetView.DataSource;
            int orginalSecondRowIndex = table.Rows.Count < toIndex ? toIndex : table.Rows.Count - 1;
            DataRow orginalRow = table.Rows[fromIndex];
            DataRow orginalSecondRow = table.Rows[orginalSecondRowIndex];
            //複製用の行オブジェクトを生成
            DataRow newRow = table.NewRow();

            //コピー行のアイテムリストを存在行のアイテムリストで更新する
            newRow.ItemArray = orginalRow.ItemArray;
            //存在行の移動先の位置に追加行を挿入する
            table.Rows.InsertAt(newRow, toIndex);

            //移動元の行を削除する
            table.Rows.Remove(orginalRow);
            // Renumbers SORT_KEY to follow the new row order.
            sortList();
        }


        private void moveMulti(int from, int to, int count)
        {
            DataTable workTable = (DataTable)Spd_FileRelated.DataSource;
            
            // The source rows are collected first and removed in a separate loop, so the from + i
            // indexes stay valid while copying.
            DataRow[] sourceRows = new DataRow[count];
            DataRow[] newRows = new DataRow[count];

            // 実際の移動先(移動元より上の場合は補正が必要)
            int rearIndex = from < to ? to - (count - 1) : to;

            // 移動対象行一覧作成
            for (int i = 0; i < count; i++)
            {
                // 移動元の行データ                
                DataRow sourceRow = workTable.Rows[from + i];                
                
                // 移動用の行データ               
                DataRow newRow = workTable.NewRow();    // 新規の行データ生成

                newRow.ItemArray = sourceRow.ItemArray; // 新規の行データのItemArrayに移動元の行をコピー

                // 保持
                sourceRows[i] = sourceRow;
                // Copies are stored in reverse because each one is inserted at the same index,
                // which pushes the earlier inserts down and restores the original order.
                newRows[count - (i + 1)] = newRow;
            }

            // 移動前の行削除
            for (int i = 0; i < count; i++)
            {
                // Removing before inserting means rearIndex is counted on the table without the
                // moved rows; for a downward move it is to minus count - 1 for that reason.
                workTable.Rows.Remove(sourceRows[i]);
            }
            // 指定行へ移動用の行挿入
            for (int i = 0; i < count; i++)
            {
                // Example: A, B, C, D with from 0, count 2 and to 3 gives rearIndex 2; after
                // removal C, D remain, and inserting B' then A' at 2 yields C, D, A', B'.
                workTable.Rows.InsertAt(newRows[i], rearIndex);
            }
        }

        /// <summary>
        /// 画面に関連ファイルを指定したファイルを追加する
        /// </summary>
        /// <param name="files">ファイルのパスリスト</param>
        public void addKanrenFile(string[] files)
        {
            SheetView wkSheet = Spd_FileRelated.ActiveSheet;
            DataTable workTable = (DataTable)wkSheet.DataSource;

            foreach (string filePath in files)
            {
                FileInfo info;
                // Paths that fail DmsFileCheck.CheckFile are skipped without a message.
                if (!DmsFileCheck.CheckFile(filePath, out info, false))
                {
                    continue;
                }

                // A path already in the list is skipped; single quotes are doubled so the path
                // forms a valid string literal in the Select filter expression.
                DataRow[] existRows = workTable.Select("LOCAL_PATH = '" + info.FullName.Replace("'", "''") + "'");
                if (existRows.Length > 0)
                {
                    continue;
                }

                int rowIndex = 0;
                bool hozon = false;
                bool filterFlag = false;

                // Extensions are compared with ==, so case must match: "*.pdf" gives ".pdf", which
                // does not equal ".PDF".
                foreach (string _filter in this._filter)
                {
                    if (Path.GetExtension(_filter) == Path.GetExtension(info.Name))
                    {
                        filterFlag = true;
                        break;
                    }
                }
                if (!filterFlag)
                {
                    continue;
                }
                // A row whose name plus extension equals the new file's name is replaced: it is
                // removed and rowIndex keeps its position, and the loop breaks right after Remove,
                // so the foreach does not continue over the changed collection.
                foreach (DataRow row in workTable.Rows)
                {
                    String nextName = row[TBW_FILE.FILE_NAME.ToString()].ToString() + row[TBW_FILE.DOC_KIND_KBN.ToString()].ToString();
                    if (nextName.Equals(info.Name)) 
                    {
                        workTable.Rows.Remove(row);
                        hozon = true;
                        break;
                    }
                    rowIndex++;
                }

                //以前のソートキー
                int SortKeyOld = workTable.Rows.Count + 1;
                // SortKeyOld is the row count after any removal plus one, which is the new row's
                // 1-based position at the end of the table. The new row has an empty FILE_ID, so a
                // replaced stored file stays marked deleted in saveFileData and the new one is
                // uploaded.
                DataRow newRow = makeNewFileRow(workTable, info, false, SortKeyOld);
                workTable.Rows.Add(newRow);

                // A replaced file goes back to its old position unless that was already the end.
                // For a, b, c with b added again, b is removed at rowIndex 1, SortKeyOld is 3, the
                // new row lands at index 2, and moveFileRow(2, 1) puts it back between a and c.
                if (hozon && rowIndex + 1 != SortKeyOld)
                {
                    moveFileRow(SortKeyOld - 1, rowIndex);
                }

                // Single-file mode stops after the first accepted path.
                if (!_isMulti)
                {
                    break;
                }

            }

            sortList();
            if (!_isMulti)
            {
                if (workTable.Rows.Count > 0)
                {
                    this.Spd_FileRelated.AllowDrop = false;
                    this.Spd_FileRelated.AllowRowMove = false;
                    this.Spd_FileRelated.AllowRowMoveMultiple = false;
                    this.Btn_RefZyuketusyo.Enabled = false;
                }
            }
        }

        private void sortList()
        {
            //ソートキー
            int iSequence = 1;
            string nameSort = TBW_FILE_P.SORT_KEY.ToString();
            string nameMod = COLUMNS.MOD_FLG.ToString();
            DataTable workTable = (DataTable)Spd_FileRelated.ActiveSheet.DataSource;
            foreach (DataRow row in workTable.Rows)
            {
                // SORT_KEY follows DataTable row order from 1; three rows get 1, 2 and 3 whatever
                // keys they held before.
                row[nameSort] = iSequence++;
                // Every row is marked modified on each call.
                row[COLUMNS.MOD_FLG.ToString()] = "1";
            }

            //行固定
            SheetView wkSheet = Spd_FileRelated.ActiveSheet;
            for (int i = 0; i < wkSheet.RowCount; i++)
            {
                wkSheet.Rows[i].Resizable = false;
                // Column 0 is the up button and column 1 the down button, so the first row's up
                // and the last row's down are locked, and all of them are locked when the control
                // is not editable; a single row has both locked.
                wkSheet.Cells[i, 0].Locked = !_isEditable || i == 0;
                wkSheet.Cells[i, 1].Locked = !_isEditable || i == wkSheet.RowCount - 1;
            }
        }
        /// <summary>
        /// Gives fileListDisp an empty table with the 14 columns that setData and makeNewFileRow
        /// read and write, used when there is no record id or the server returns no list.
        /// </summary>
        private void ColomsSet()
        {
            fileListDisp = new DataTable();
            fileListDisp.Columns.Add(TBW_FILE_P.RECORD_ID.ToString());
            fileListDisp.Columns.Add(TBW_FILE_P.KAITEI_NO.ToString());
            fileListDisp.Columns.Add(TBW_RECORD.VERSION_NUM.ToString());
            fileListDisp.Columns.Add(TBW_FILE_P.FILE_ID.ToString());
            fileListDisp.Columns.Add(TBW_FILE_P.FILE_NAME.ToString());
            fileListDisp.Columns.Add(COLUMNS.FILE_NAME_DISP.ToString());
            fileListDisp.Columns.Add(TBW_FILE_P.DOC_KIND_KBN.ToString());
            fileListDisp.Columns.Add(TBW_FILE_P.OI_NO.ToString());
            fileListDisp.Columns.Add(TBW_FILE_P.FILE_MAKE_TIME.ToString());
            fileListDisp.Columns.Add(COLUMNS.FILE_MAKE_USER_NAME.ToString());
            fileListDisp.Columns.Add(COLUMNS.LOCAL_PATH.ToString());
            fileListDisp.Columns.Add(TBW_FILE_P.SORT_KEY.ToString());
            fileListDisp.Columns.Add(COLUMNS.DEL_FLG.ToString());
            fileListDisp.Columns.Add(COLUMNS.MOD_FLG.ToString());
        }

        /// <summary>
        /// 関連ファイルリストに指定したファイル情報を追加する
        /// </summary>
        /// <param name="table">追加先のリスト</param>
        /// <param name="info">追加する情報</param>
        /// <param name="isMainFile">主原図なら true</param>
        /// <param name="sortKey">ソートキー</param>
        /// <returns></returns>
        private DataRow makeNewFileRow(DataTable table, FileInfo info, bool isMainFile, int sortKey)
        {
            DataRow newRow = table.NewRow();

            newRow[TBW_FILE_P.RECORD_ID.ToString()] = _recordId;
            newRow[TBW_FILE_P.KAITEI_NO.ToString()] = _kaiteiNo;
            newRow[TBW_RECORD.VERSION_NUM.ToString()] = "";
            // An empty FILE_ID marks a file the server does not hold yet; saveFileData imports
            // such rows as new.
            newRow[TBW_FILE_P.FILE_ID.ToString()] = "";
            newRow[TBW_FILE_P.FILE_NAME.ToString()] = Path.GetFileNameWithoutExtension(info.FullName);
            newRow[COLUMNS.FILE_NAME_DISP.ToString()] = Path.GetFileName(info.FullName);
            newRow[TBW_FILE_P.DOC_KIND_KBN.ToString()] = info.Extension;
            newRow[TBW_FILE_P.OI_NO.ToString()] = "0";
            // The creation time is that of the local file.
            newRow[TBW_FILE_P.FILE_MAKE_TIME.ToString()] = info.CreationTime;
            newRow[COLUMNS.FILE_MAKE_USER_NAME.ToString()] = UserInfo.GetInstance().UserName;
            // A non-empty LOCAL_PATH is what getUploadFileList selects for sending.
            newRow[COLUMNS.LOCAL_PATH.ToString()] = info.FullName;
            newRow[TBW_FILE_P.SORT_KEY.ToString()] = sortKey;
            // DEL_FLG "0" keeps the row visible in setData and out of the deleted set in
            // saveFileData.
            newRow[COLUMNS.DEL_FLG.ToString()] = "0";
            newRow[COLUMNS.MOD_FLG.ToString()] = "1";
            return newRow;
        }

        protected void loadRealFile(DataTable table, int rowIndex)
        {
            DataRow row = table.Rows[rowIndex];

            String fileId = row[TBW_FILE.FILE_ID.ToString()].ToString();
            String localPath = row[COLUMNS.LOCAL_PATH.ToString()].ToString();
            // A row with a LOCAL_PATH is opened from disk through the shell; if the file no longer
            // exists, message E0099 is shown with the path.
            if (!String.IsNullOrWhiteSpace(localPath))
            {
                if (File.Exists(localPath))
                {
                    System.Diagnostics.Process.Start(localPath);
                }
                else
                {
                    DMSMessageBox.ShowMessage("E0099", localPath);
                }
            }
            else
            {
                // Otherwise a row with a FILE_ID is downloaded through DmsRecordFile and opened
                // from the hidden copy; a row with neither value does nothing.
                if (!String.IsNullOrWhiteSpace(fileId))
                {
                    DmsRecordFile wk = new DmsRecordFile(row);
                    bool isHidden = true;

                    wk.DowonloadSaveTo(_form, true, true);


                    // If the hidden copy is missing after the download, the method logs at info
                    // level and returns without an error message.
                    if (wk.HiddenFileExists(isHidden))
                    {
                        wk.Open(isHidden, false);
                    }
                    else
                    {
                        // エラーは出さずに処理を終了させておく
                        StecLogger.Info("チェックアウトユーザー かつ この端末で既に編集中の為ダウンロードに失敗しました。");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// レコードに紐づく関連ファイルリストを取得して表示する
        /// </summary>
        public virtual void SetRecordId()
        {
            // With no record id there is nothing to fetch, so the grid starts from an empty list.
            if (_recordId != null)
            {
                using (DmsWebRequest web = new DmsWebRequest(_form))
                {
                    web.WebAPI = WebAPIDefine.R0032_FileUploadedList;

                    web.SetParams(JSON_REQ.RecordId.ToString(), _recordId);
                    web.SetParams(JSON_REQ.KaiteiNo.ToString(), _kaiteiNo);

                    // task.Result blocks the calling thread until the request finishes.
                    var task = web.DoPostAsync(true, "");
                    if (task.Result == true)
                    {
                        // Only a response without a message id counts as success; otherwise
                        // fileListDisp and the grid are left as they were.
                        if (String.IsNullOrWhiteSpace(web.ResMessageId))
                        {
                            fileListDisp = web.DeserializeObject<DataTable>(JSON_RES.fileList.ToString());
                            // A missing fileList yields an empty table with the expected columns.
                            if (fileListDisp == null)
                            {
                                ColomsSet();
                            }

                            //ソートキー順に並べ替えてテーブルに変換
                            DataView dv = fileListDisp.DefaultView;
                            // Sorting through the DefaultView and ToTable gives a table whose row
                            // order is SORT_KEY order, which setData and sortList then keep.
                            dv.Sort = COLUMNS.SORT_KEY.ToString();
                            fileListDisp = dv.ToTable();

                            setData();
                        }
                    }
                }
            }
            else
            {
                ColomsSet();
                setData();
            }
        }

        public virtual bool Upload()
        {
            bool ret = false;

            // saveFileData must run first, because it builds fileListUpdate from the grid and
            // getUploadFileList reads that table.
            saveFileData();

            List<DmsFileUploadItem> uploadFileList = getUploadFileList();

            // fileListUpdate holds every grid row plus removed stored files, so a request is sent
            // unless the grid is empty and nothing was deleted; with nothing to send the method
            // returns true.
            if (uploadFileList.Count > 0 || fileListUpdate.Rows.Count > 0)
            {
                using (DmsWebRequest web = new DmsWebRequest(_form))
                {
                    web.ProcId = ProcDefine.TOROKU;
                    web.WebAPI = WebAPIDefine.R0033_FileUpload;

                    web.SetParams(JSON_REQ.fileListUpdate.ToString(), fileListUpdate);

                    // The row table goes as a parameter and the local files as upload items in the
                    // same request.
                    var task = web.FileuploadAsync(uploadFileList, false);

                    // Returns true only when the request succeeds and the response carries no
                    // message id.
                    if (task.Result == true)
                    {
                        if (String.IsNullOrWhiteSpace(web.ResMessageId))
                        {
                            ret = true;
                        }
                    }
                }
            }
            else
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Unlike Upload(), this does not call saveFileData: fileListUpdate must already have been
        /// built by saveFileData or HasUpdateData, and the caller supplies the upload items.
        /// </summary>
        public virtual DataTable Upload(List<DmsFileUploadItem> uploadFileList)
        {
            DataTable fileList = null;

            if (uploadFileList.Count > 0 || this.fileListUpdate.Rows.Count > 0)
            {
                using (DmsWebRequest web = new DmsWebRequest(_form))
                {
                    web.ProcId = ProcDefine.TOROKU;
                    web.WebAPI = WebAPIDefine.R0033_FileUpload;

                    web.SetParams(JSON_REQ.fileListUpdate.ToString(), fileListUpdate);

                    var task = web.FileuploadAsync(uploadFileList, false);

                    if (task.Result == true)
                    {
                        if (String.IsNullOrWhiteSpace(web.ResMessageId))
                        {
                            // Returns the UploadedFiles table; it stays null when there is nothing
                            // to send, the request fails or a message id comes back.
                            fileList = web.DeserializeObject<DataTable>(JSON_RES.UploadedFiles.ToString());
                        }
                    }
                }
            }

            return fileList;
        }


        public void saveFileData()
        {

            // Works on a copy of the grid table, so the grid keeps its rows while deleted ones are
            // appended to the copy.
            DataTable tbl = ((DataTable)this.Spd_FileRelated.ActiveSheet.DataSource).Copy();

            //フラグ更新
            DataRow[] rows = fileListDisp.Select(" DEL_FLG = '0'");
            // fileList refers to the same table as fileListDisp, not to a copy.
            DataTable fileList = fileListDisp;
            // Every live stored row is first marked deleted and modified, with U_LOCK_NUM reset;
            // the loop below restores the rows the grid still shows, so only stored files removed
            // from the grid stay deleted. Unsaved rows are dropped here and re-imported from the
            // grid.
            foreach (DataRow row in rows)
            {
                if (!string.IsNullOrEmpty(row["FILE_ID"].ToString()))
                {
                    row[COLUMNS.MOD_FLG.ToString()] = "1";
                    row[COLUMNS.DEL_FLG.ToString()] = "1";
                    row[TBW_FILE.U_LOCK_NUM.ToString()] = 0;
                }
                else
                {
                    fileListDisp.Rows.Remove(row);
                }
            }

            for (int iFile = 0; iFile < tbl.Rows.Count; iFile++)
            {
                DataRow rowSpd = tbl.Rows[iFile];
                string fileId = rowSpd["FILE_ID"].ToString();

                //fileListの値をtblで更新する
                if (!string.IsNullOrWhiteSpace(fileId))
                {
                    // Each FILE_ID in the grid must have a row in fileListDisp, because
                    // Select(...)[0] throws when none matches.
                    DataRow fileListRow = fileListDisp.Select(" FILE_ID = '" + fileId + "'")[0];
                    DataRow fileListUpdateRow = fileList.Select(" FILE_ID = '" + fileId + "'")[0];

                    // Copying the grid row over the stored row also brings back DEL_FLG "0" and
                    // the new SORT_KEY.
                    fileListUpdateRow.ItemArray = rowSpd.ItemArray;

                    this.setFileUpdateFlag(fileListRow, fileListUpdateRow);
                }
                else
                {
                    // New files, the rows without a FILE_ID, are added to fileListDisp as they
                    // stand in the grid.
                    fileListDisp.ImportRow(rowSpd);
                }
            }

            //削除行をtblに追加してfileListUpdateとする
            DataRow[] retRows = fileListDisp.Select(" DEL_FLG = '1'");
            // Stored files still marked deleted are appended; a grid of two rows plus one removed
            // stored file gives three rows in fileListUpdate.
            for (int iRet = 0; iRet < retRows.Length; iRet++)
            {
               DataRow row = retRows[iRet];
               tbl.ImportRow(row);
            }

            // Replaced on each call, so it reflects the grid at the time of the latest call.
            fileListUpdate = tbl;
        }

        public bool HasUpdateData()
        {
            saveFileData();

            // Because fileListUpdate includes every grid row, this is true whenever the grid has
            // rows or a stored file was removed.
            return (fileListUpdate.Rows.Count > 0 || getUploadFileList().Count > 0);
        }

        //ファイル単位モッドフラグ設定
        private void setFileUpdateFlag(DataRow rowOrigin, DataRow rowUpdate)
        {
            String fileId = rowUpdate[TBW_FILE.FILE_ID.ToString()].ToString();
            // The row must have DRAG_DROP_FLAG and U_LOCK_NUM columns; those come from the server
            // list, since ColomsSet does not add them.
            String DragDropFlag = rowUpdate[COMMON.DRAG_DROP_FLAG.ToString()].ToString();
            String localPath = rowUpdate[COLUMNS.LOCAL_PATH.ToString()].ToString();

            //更新ロック回数(新)
            String uLockNumUpdate = rowUpdate[TBW_FILE.U_LOCK_NUM.ToString()].ToString();
            //更新ロック回数(旧)
            String uLockNumOrigin = rowOrigin[TBW_FILE.U_LOCK_NUM.ToString()].ToString();

            //ファイル追加 or ドラッグドロップに有りの場合(ドラッグドロップの場合は拡張子変更もありうるので念の為)
            bool modFlg = (!(string.IsNullOrWhiteSpace(localPath) && "1" != DragDropFlag) || uLockNumUpdate != uLockNumOrigin);
            // MOD_FLG is "1" when the row has a local path, its DRAG_DROP_FLAG is "1", or
            // U_LOCK_NUM differs between the two rows; a stored row with no local path, flag "0"
            // and equal lock counts gets "0".
            rowUpdate[COLUMNS.MOD_FLG.ToString()] = modFlg ? "1" : "0";
        }

        public List<DmsFileUploadItem> getUploadFileList()
        {
            List<DmsFileUploadItem> uploadFileList = new List<DmsFileUploadItem>();

            DataTable fileListUpdate = this.fileListUpdate;
            // Re-sorting through the DefaultView replaces this.fileListUpdate with a copy in
            // SORT_KEY order, so the following request sends its rows in that order.
            DataView dv = fileListUpdate.DefaultView;
            dv.Sort = COLUMNS.SORT_KEY.ToString();
            fileListUpdate = dv.ToTable();
            this.fileListUpdate = fileListUpdate;

            // Only rows with a non-empty LOCAL_PATH come from a local file that can be sent.
            DataRow[] rows = fileListUpdate.Select(COLUMNS.LOCAL_PATH.ToString() + " <> ''", COLUMNS.SORT_KEY.ToString());

            foreach (DataRow row in rows)
            {
                DmsFileUploadItem wk = new DmsFileUploadItem(row);
                // Every item is sent with Drag_Drop_Flag "0".
                wk.Drag_Drop_Flag = "0";
                uploadFileList.Add(wk);
            }

            return uploadFileList;
        }
        #endregion methods
    }
}
