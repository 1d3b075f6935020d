/*
 * Property window for one or more records. It loads each record's attributes, files, revision list
 * and history from G0004P_Property, shows one record at a time with a PDF thumbnail, and saves or
 * checks in the edits. Loaded data lives in propertiesListUpdate, one row per record, whose
 * attribute and file columns hold nested tables. setPropertyDisp copies one row into per-group
 * attribute tables and the file spreads; savePropertyData and saveFileData copy edits back and
 * mark the row with UPD_STATUS "1" before moving or saving. The expected order is PreCheckFile,
 * then RequestLoadData, then showing the form, which closes itself when nothing loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Option;
using DrawingManagementCommon.Trans;
using FarPoint.Win.Spread;
using Newtonsoft.Json;
using DrawingManagementCommon.Message;

namespace DrawingManagement.Window
{
    /// <summary>
    /// G0004 プロパティ画面（基底）。開いたレコード（複数可）の属性・ファイル・履歴をタブに出し、
    /// 属性とファイルを編集して保存・チェックインする。左は図面のサムネイル。
    /// 読み込み・保存は WebAPI G0004P_Property（Search の SearchType: LOAD / CHANGES、Update）。
    /// 編集中のデータは propertiesListUpdate（1 レコード 1 行、属性 ZOKUSEI_KOMOKU_LIST と関連ファイル KANREN_FILE_LIST は表）に持つ。
    /// </summary>
    public class G0004_Property : DmsBaseForm
    {
        /// <summary>画面モード</summary>
        protected enum GAMEN
        {
            /// <summary>参照</summary>
            REFERENCE,
            /// <summary>編集</summary>
            EDIT
        }

        /// <summary>propertiesListUpdate の列（レコードの項目のほか）</summary>
        protected const string COL_ZOKUSEI_LIST = "ZOKUSEI_KOMOKU_LIST";
        protected const string COL_FILE_LIST = "KANREN_FILE_LIST";
        protected const string COL_KAITEI_LIST = "KAITEI_NO_LIST";
        protected const string COL_RIREKI_LIST = "RIREKI_LIST";
        /// <summary>
        /// loadProperties adds this column when it is missing and resets it to "0" on every load.
        /// "1" marks a record with edits, which getUploadFileList and the closing prompt look for.
        /// </summary>
        protected const string COL_UPD_STATUS = "UPD_STATUS";
        /// <summary>
        /// Compared with the current user's ID in setControl and uploadHiddenMainFile to find
        /// records checked out by this user.
        /// </summary>
        protected const string COL_CHECK_OUT_USER = "CHECK_OUT_USER_ID";

        #region 画面の部品

        /// <summary>
        /// All controls below are created in initComponent. Attribute group tabs after the first
        /// are created at run time by setPropertyDisp and tagged with their table.
        /// </summary>
        protected TabControl Tab_Property;
        protected TabPage Page_Common;
        protected TabPage Page_File;
        protected TabPage Page_Rireki;
        protected DmsSpread Spd_Common;
        protected SheetView Spd_Common_Sheet1;
        protected DmsSpread Spd_FileMain;
        protected SheetView Spd_FileMain_Sheet1;
        protected DmsSpread Spd_FileRelated;
        protected SheetView Spd_FileRelated_Sheet1;
        protected DmsSpread Spd_Rireki;
        protected SheetView Spd_Rireki_Sheet1;
        protected DmsPanel Pnl_Thumbnail;
        protected PictureBox Pic_Thumbnail;
        /// <summary>
        /// Stays null when the viewer control cannot be created.
        /// </summary>
        protected AxAcroPDFLib.AxAcroPDF Pdf_Thumbnail;
        protected ImageList imageList1;
        protected ContextMenuStrip context_mainFile;
        protected ContextMenuStrip context_subFile;
        protected ContextMenuStrip context_rireki;
        protected DmsButton Btn_PrevRecord;
        protected DmsButton Btn_NextRecord;
        protected DmsLabel Lbl_Record;
        protected DmsButton Btn_PrevPage;
        protected DmsButton Btn_NextPage;
        protected DmsLabel Lbl_Page;
        protected DmsButton Btn_Save;
        protected DmsButton Btn_CheckIn;
        protected DmsButton Btn_Print;
        protected DmsButton Btn_Close;

        #endregion

        #region データ

        /// <summary>開いているレコードID</summary>
        protected internal string[] _recordIdList;
        /// <summary>読み込んだ時点のサーバーの時刻（他のユーザーの更新の確認に使う）</summary>
        protected string _sysdate;
        /// <summary>登録モード（新しいレコードの属性を入力する）</summary>
        protected bool isRegisterMode;
        /// <summary>登録モードの属性グループ・フォルダ・仮登録か</summary>
        protected string registerZokuseiGroupId;
        protected string registerFolderId;
        protected bool isTempRegister;
        /// <summary>画面を表示できるか（読み込めたレコードがある）</summary>
        public bool isShow;
        /// <summary>編集できるか</summary>
        protected bool isEditable;
        /// <summary>表示中の改訂が最新か</summary>
        protected bool isCurrent = true;
        /// <summary>保存した（呼び出し元の表示の更新に使う）</summary>
        protected bool isUpdated;
        /// <summary>表示中のレコードの更新状態（1: 変更あり）</summary>
        protected int updStatus;
        /// <summary>全レコードの編集中のデータ</summary>
        protected DataTable propertiesListUpdate;
        /// <summary>表示中のレコード（1 行）</summary>
        protected DataTable propertiesDisp;
        /// <summary>表示中のレコードのファイル</summary>
        protected DataTable fileListDisp;
        /// <summary>表示中のレコードの改訂の一覧（RECORD_ID, KAITEI_NO、新しい順）</summary>
        protected DataTable rirekiKaiteiNoList;
        /// <summary>表示中のレコードID・レコードの位置・改訂の位置（rirekiKaiteiNoList の行）</summary>
        protected string recordIdDisp;
        protected int recordIndexDisp;
        /// <summary>
        /// 0 is the newest revision, because rirekiKaiteiNoList is sorted newest first. Any other
        /// value means a history revision is shown, and edits are not copied back.
        /// </summary>
        protected int revisionDisp;
        /// <summary>サムネイルのファイルと表示中のページ</summary>
        protected string pdfPath;
        /// <summary>
        /// Zero-based page index; getPDFThumbnail clamps it to the page count.
        /// </summary>
        protected int tiffCurPage;
        /// <summary>履歴から開いたプロパティ</summary>
        protected DmsBaseForm propSub;
        /// <summary>開けなかったレコード（事前チェック）</summary>
        public List<DmsRecordFile> PreErrorList { get; protected set; }
        /// <summary>PDF ビューアーを作れなかった</summary>
        public bool IsErrorAdobeReader { get; protected set; }

        /// <summary>属性グループごとの表示中の表（タブのスプレッドに連結）</summary>
        private readonly List<DataTable> zokuseiDispTables = new List<DataTable>();
        /// <summary>サムネイルのページ数</summary>
        private int thumbnailPageCount;
        /// <summary>アップロードする編集済みメインファイル（ローカルパス）</summary>
        private readonly List<string> hiddenUploadPaths = new List<string>();

        #endregion

        /// <summary>[G0004P_Property] のパラメータ・結果キー</summary>
        private enum KEYS
        {
            /// <summary>
            /// Member names become request and response keys through ToString, so renaming a member
            /// changes the key exchanged with the server.
            /// </summary>
            RecordIdList,
            RegisterModeFlg,
            ZokuseiGroupId,
            FolderId,
            TempRegisterFlg,
            SearchType,
            PropertiesList,
            Sysdate,
            RefreshRecords,
            ErrorRecords
        }

        public G0004_Property()
        {
            // Builds the controls; the record constructors chain here first.
            this.initComponent();
        }

        /// <summary>レコードのプロパティを開く</summary>
        public G0004_Property(string[] argRecordIdList) : this()
        {
            // Null is accepted, and blank or duplicate IDs are removed before anything is loaded.
            this._recordIdList = DmsCommand.DelDupOrBlank(argRecordIdList ?? new string[0]);
        }

        /// <summary>新しいレコードを登録する（仮のレコードID、属性グループ、登録先フォルダ、仮登録か）</summary>
        public G0004_Property(string[] argParams, string zokuseiGroupId, string folderId, bool isTempRegister) : this(argParams)
        {
            // In register mode the IDs passed in are temporary record IDs; saving later maps them
            // to the registered IDs through changeTempRecordIds.
            this.isRegisterMode = true;
            this.registerZokuseiGroupId = zokuseiGroupId;
            this.registerFolderId = folderId;
            this.isTempRegister = isTempRegister;
        }

        private void initComponent()
        {
            this.Name = "G0004_Property";
            this.Text = "プロパティ";
            this.ClientSize = new Size(1049, 609);
            this.StartPosition = FormStartPosition.CenterScreen;

            this.imageList1 = new ImageList();
            this.Tab_Property = new TabControl { Name = "Tab_Property", Dock = DockStyle.Fill };
            this.Page_Common = new TabPage { Name = "Page_Common", Text = "属性" };
            this.Page_File = new TabPage { Name = "Page_File", Text = "ファイル" };
            this.Page_Rireki = new TabPage { Name = "Page_Rireki", Text = "履歴" };
            this.Spd_Common = newSpread("Spd_Common", out this.Spd_Common_Sheet1);
            this.Spd_FileMain = newSpread("Spd_FileMain", out this.Spd_FileMain_Sheet1);
            this.Spd_FileRelated = newSpread("Spd_FileRelated", out this.Spd_FileRelated_Sheet1);
            this.Spd_Rireki = newSpread("Spd_Rireki", out this.Spd_Rireki_Sheet1);
            this.Spd_FileMain.Dock = DockStyle.Top;
            this.Spd_FileMain.Height = 80;
            this.Page_Common.Controls.Add(this.Spd_Common);
            // Spd_FileRelated fills its page and is added before Spd_FileMain, which docks to the
            // top. WinForms docks controls added later first, so the main list gets its 80 pixels
            // and the related list gets the rest.
            this.Page_File.Controls.Add(this.Spd_FileRelated);
            this.Page_File.Controls.Add(this.Spd_FileMain);
            this.Page_Rireki.Controls.Add(this.Spd_Rireki);
            this.Tab_Property.TabPages.Add(this.Page_Common);
            this.Tab_Property.TabPages.Add(this.Page_File);
            this.Tab_Property.TabPages.Add(this.Page_Rireki);

            this.Pnl_Thumbnail = new DmsPanel { Name = "Pnl_Thumbnail", Dock = DockStyle.Left, Width = 420 };
            this.Pic_Thumbnail = new PictureBox { Name = "Pic_Thumbnail", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            this.Pnl_Thumbnail.Controls.Add(this.Pic_Thumbnail);
            // If creating the viewer control throws, IsErrorAdobeReader takes the value of
            // OptionSettings.IsUserAdobeControl(). Thumbnails are drawn in the PictureBox in
            // either case.
            try
            {
                // The viewer starts hidden; getPDFThumbnail renders pages into Pic_Thumbnail.
                this.Pdf_Thumbnail = new AxAcroPDFLib.AxAcroPDF { Name = "Pdf_Thumbnail", Dock = DockStyle.Fill, Visible = false };
                this.Pnl_Thumbnail.Controls.Add(this.Pdf_Thumbnail);
            }
            catch (Exception)
            {
                // PDF ビューアーが無い
                this.IsErrorAdobeReader = OptionSettings.IsUserAdobeControl();
            }

            this.Btn_PrevRecord = new DmsButton { Name = "Btn_PrevRecord", Text = "<", Width = 30 };
            this.Lbl_Record = new DmsLabel { Name = "Lbl_Record", AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
            this.Btn_NextRecord = new DmsButton { Name = "Btn_NextRecord", Text = ">", Width = 30 };
            this.Btn_PrevPage = new DmsButton { Name = "Btn_PrevPage", Text = "前頁", Width = 50 };
            this.Lbl_Page = new DmsLabel { Name = "Lbl_Page", AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
            this.Btn_NextPage = new DmsButton { Name = "Btn_NextPage", Text = "次頁", Width = 50 };
            this.Btn_Save = new DmsButton { Name = "Btn_Save", Text = "保存", Width = 80 };
            this.Btn_CheckIn = new DmsButton { Name = "Btn_CheckIn", Text = "チェックイン", Width = 100 };
            this.Btn_Print = new DmsButton { Name = "Btn_Print", Text = "印刷", Width = 80 };
            this.Btn_Close = new DmsButton { Name = "Btn_Close", Text = "閉じる", Width = 80 };
            var top = new FlowLayoutPanel { Name = "Lay_Record", Dock = DockStyle.Top, Height = 34 };
            top.Controls.AddRange(new Control[] { this.Btn_PrevRecord, this.Lbl_Record, this.Btn_NextRecord, this.Btn_PrevPage, this.Lbl_Page, this.Btn_NextPage });
            // The right-to-left flow puts Btn_Close at the far right, followed by check-in, save
            // and print.
            var bottom = new FlowLayoutPanel { Name = "Lay_Btn", Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            bottom.Controls.AddRange(new Control[] { this.Btn_Close, this.Btn_CheckIn, this.Btn_Save, this.Btn_Print });
            // Tab_Property is added first, so it is docked last and fills whatever the thumbnail
            // panel and the top and bottom bars leave.
            this.panel.Controls.Add(this.Tab_Property);
            this.panel.Controls.Add(this.Pnl_Thumbnail);
            this.panel.Controls.Add(top);
            this.panel.Controls.Add(bottom);

            this.context_mainFile = new ContextMenuStrip { Name = "context_mainFile" };
            this.context_subFile = new ContextMenuStrip { Name = "context_subFile" };
            this.context_rireki = new ContextMenuStrip { Name = "context_rireki" };
            this.Spd_FileMain.ContextMenuStrip = this.context_mainFile;
            this.Spd_FileRelated.ContextMenuStrip = this.context_subFile;
            this.Spd_Rireki.ContextMenuStrip = this.context_rireki;

            // Both record buttons go through moveRecord, which copies the current record's edits
            // back before switching.
            this.Btn_PrevRecord.Click += (s, e) => this.moveRecord(-1);
            this.Btn_NextRecord.Click += (s, e) => this.moveRecord(1);
            this.Btn_PrevPage.Click += (s, e) => this.movePage(-1);
            this.Btn_NextPage.Click += (s, e) => this.movePage(1);
            // Save and check-in share runSave; only the check-in flag differs.
            this.Btn_Save.Click += (s, e) => this.runSave(false);
            this.Btn_CheckIn.Click += (s, e) => this.runSave(true);
            this.Btn_Print.Click += new EventHandler(this.Btn_Print_Click);
            this.Btn_Close.Click += (s, e) => this.Close();
            // Double-clicking a history row shows that revision through loadPropertyRireki.
            this.Spd_Rireki.CellDoubleClick += (s, e) => this.loadPropertyRireki(s, e);
            // Menus are built on Load, and their labels come from DmsLanguage at that point.
            this.Load += (s, e) => this.initContextMenu();
            this.Shown += new EventHandler(this.G0004_Property_Shown);
            this.FormClosing += new FormClosingEventHandler(this.G0004_Property_FormClosing);
        }

        private static DmsSpread newSpread(string name, out SheetView sheet)
        {
            // Each spread gets exactly one sheet, returned through the out parameter.
            sheet = new SheetView { SheetName = "Sheet1" };
            var spread = new DmsSpread { Name = name, Dock = DockStyle.Fill };
            spread.Sheets.Add(sheet);
            return spread;
        }

        #region 読み込み

        /// <summary>
        /// 事前チェック：開けるレコードだけを残す（開けないものは PreErrorList）。登録モードは確認しない。
        /// </summary>
        /// <returns>開けるレコードがある</returns>
        public bool PreCheckFile()
        {
            // PreErrorList is reset first, so it is empty in register mode and when the info
            // request fails.
            this.PreErrorList = new List<DmsRecordFile>();
            if (this.isRegisterMode)
            {
                // In register mode only the presence of IDs is checked; no server request is made.
                return this._recordIdList.Length > 0;
            }
            // Server messages are suppressed here; openable and failing records are separated by
            // their MessageId.
            List<DmsRecordFile> infos = DmsCommand.GetInstance().GetCurrentInfo(this, this._recordIdList, false);
            if (infos == null)
            {
                return false;
            }
            List<DmsRecordFile> canOpen;
            List<DmsRecordFile> errors;
            DmsCommand.GetOpenErrorList(infos, out canOpen, out errors);
            this.PreErrorList = errors;
            // _recordIdList is narrowed to the openable IDs, in the order the server returned
            // them.
            this._recordIdList = canOpen.Select(f => f.RECORD_ID).Distinct().ToArray();
            return this._recordIdList.Length > 0;
        }

        /// <summary>
        /// レコードの属性・ファイル・履歴を読み込み、最初のレコードを表示する（isShow に結果）
        /// </summary>
        public void RequestLoadData()
        {
            // Must run before the form is shown, because G0004_Property_Shown closes the form when
            // isShow is false.
            DataTable list = this.loadProperties(this._recordIdList);
            this.isShow = list != null && list.Rows.Count > 0;
            if (!this.isShow)
            {
                return;
            }
            this.propertiesListUpdate = list;
            // Edit mode is requested only when the user has write access, and setGamenMode checks
            // the same access again.
            this.setGamenMode(this.isAccessWritable() ? GAMEN.EDIT : GAMEN.REFERENCE);
            // initControl(false) reuses the table just loaded and shows recordIndexDisp, which is
            // 0 on the first load.
            this.initControl(false);
        }

        /// <summary>
        /// 属性・ファイル・履歴をサーバーから読む（読めなければ null）
        /// </summary>
        private DataTable loadProperties(string[] recordIds)
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.G0004P_Property;
                req.ProcId = ProcDefine.Search;
                req.Language = SystemVariable.ApplicationLanguage;
                // LOAD returns the full property table; getRecordChanges uses the same Search call
                // with CHANGES.
                req.SetParams(KEYS.SearchType.ToString(), "LOAD");
                req.SetParams(KEYS.RecordIdList.ToString(), recordIds);
                // Register-mode parameters are sent on every load, with empty group and folder IDs
                // when not registering.
                req.SetParams(KEYS.RegisterModeFlg.ToString(), this.isRegisterMode ? "1" : "0");
                req.SetParams(KEYS.ZokuseiGroupId.ToString(), this.registerZokuseiGroupId ?? "");
                req.SetParams(KEYS.FolderId.ToString(), this.registerFolderId ?? "");
                req.SetParams(KEYS.TempRegisterFlg.ToString(), this.isTempRegister ? "1" : "0");
                // Null is returned both when the post fails and when the server's message does not
                // allow continuing.
                if (!req.DoPostAsync(true, "").Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return null;
                }
                // The server time of this load is kept and sent back with CHANGES and Update to
                // detect edits made by other users.
                this._sysdate = req.DeserializeObject<string>(KEYS.Sysdate.ToString());
                DataTable list = req.DeserializeObject<DataTable>(KEYS.PropertiesList.ToString()) ?? new DataTable();
                // UPD_STATUS is a client-side column; every loaded row starts unchanged at "0".
                if (!list.Columns.Contains(COL_UPD_STATUS))
                {
                    list.Columns.Add(COL_UPD_STATUS, typeof(string));
                }
                foreach (DataRow row in list.Rows)
                {
                    row[COL_UPD_STATUS] = "0";
                }
                return list;
            }
        }

        /// <summary>
        /// 画面の部品を初期化して最初のレコードを表示する（isReload: サーバーから読み直す）
        /// </summary>
        protected void initControl(bool isReload)
        {
            // When the reload fails or returns no rows, the old data stays and nothing is redrawn.
            if (isReload)
            {
                DataTable list = this.loadProperties(this._recordIdList);
                if (list == null || list.Rows.Count == 0)
                {
                    return;
                }
                this.propertiesListUpdate = list;
            }
            // The shown index is clamped to the last row. For example, with recordIndexDisp 4 and
            // three rows after a reload, the record at index 2 is shown.
            this.setPropertyDisp(Math.Min(this.recordIndexDisp, this.propertiesListUpdate.Rows.Count - 1), 0, null);
        }

        /// <summary>
        /// 画面モードを設定する（編集は更新の権限があるときだけ）
        /// </summary>
        protected void setGamenMode(GAMEN mode)
        {
            // Edit mode needs write access even when EDIT is requested; REFERENCE always makes the
            // form read-only.
            this.isEditable = mode == GAMEN.EDIT && this.isAccessWritable();
        }

        /// <summary>
        /// 行の列が持つ表（属性・ファイルなど）。JSON の文字列なら表にして列に戻す。無ければ空の表。
        /// </summary>
        protected DataTable getDataTable(DataRow row, string column)
        {
            // A missing column yields a new empty table that is not attached to the row.
            if (!row.Table.Columns.Contains(column))
            {
                return new DataTable();
            }
            object value = row[column];
            // A cell that was already converted returns the same table instance, so changes made
            // through the returned reference land in propertiesListUpdate.
            if (value is DataTable table)
            {
                return table;
            }
            // Null, DBNull or blank text gives an empty table; otherwise the cell's JSON text is
            // parsed with Json.NET.
            DataTable result = value == null || value == DBNull.Value || string.IsNullOrWhiteSpace(value.ToString())
                ? new DataTable()
                : JsonConvert.DeserializeObject<DataTable>(value.ToString()) ?? new DataTable();
            // The parsed table is written back so that later calls return the same instance.
            if (row.Table.Columns[column].DataType == typeof(object))
            {
                row[column] = result;
            }
            else
            {
                // 文字列の列は表を持てないので、表を持つ列に置き換える
                int ordinal = row.Table.Columns[column].Ordinal;
                // Every row's value is saved by position before the column is removed, then
                // restored into the new object column at the same ordinal. Other rows keep their
                // JSON text and are parsed when they are first read.
                var values = row.Table.Rows.Cast<DataRow>().Select(r => r[column]).ToList();
                row.Table.Columns.Remove(column);
                DataColumn col = row.Table.Columns.Add(column, typeof(object));
                col.SetOrdinal(ordinal);
                for (int i = 0; i < values.Count; i++)
                {
                    row.Table.Rows[i][column] = values[i];
                }
                row[column] = result;
            }
            return result;
        }

        #endregion

        #region 表示

        /// <summary>
        /// レコード（位置 recordIndex）を表示し、項目 item（属性項目ID）の行 rowIndex を選ぶ
        /// </summary>
        protected void setPropertyDisp(int recordIndex, int rowIndex, string item)
        {
            if (this.propertiesListUpdate == null || this.propertiesListUpdate.Rows.Count == 0)
            {
                return;
            }
            // recordIndex is clamped to the range 0 to rows-1, so moving back from the first
            // record stays on record 0.
            this.recordIndexDisp = Math.Max(0, Math.Min(recordIndex, this.propertiesListUpdate.Rows.Count - 1));
            DataRow row = this.propertiesListUpdate.Rows[this.recordIndexDisp];
            this.recordIdDisp = row[TBW_RECORD.RECORD_ID.ToString()].ToString();
            // updStatus follows the row's UPD_STATUS, so edits made before switching records are
            // still flagged.
            this.updStatus = "1".Equals(row[COL_UPD_STATUS].ToString()) ? 1 : 0;

            // Clone copies the schema and ImportRow copies the row, so propertiesDisp is a
            // separate one-row copy used to read the record name.
            this.propertiesDisp = this.propertiesListUpdate.Clone();
            this.propertiesDisp.ImportRow(row);

            // 改訂の一覧（新しい順）
            this.rirekiKaiteiNoList = new DataTable();
            this.rirekiKaiteiNoList.Columns.Add(TBW_RECORD.RECORD_ID.ToString());
            this.rirekiKaiteiNoList.Columns.Add(TBW_RECORD.KAITEI_NO.ToString());
            DataTable kaiteiList = this.getDataTable(row, COL_KAITEI_LIST);
            var kaiteiNos = kaiteiList.Rows.Cast<DataRow>().Select(r => r[TBW_RECORD.KAITEI_NO.ToString()].ToString()).ToList();
            // When the record has no revision list, its own KAITEI_NO is the only entry.
            if (kaiteiNos.Count == 0)
            {
                kaiteiNos.Add(row[TBW_RECORD.KAITEI_NO.ToString()].ToString());
            }
            // Sorted by numeric value, newest first, with non-numeric text counting as 0. For
            // example, "2", "10", "x" becomes 10, 2, x.
            foreach (string k in kaiteiNos.OrderByDescending(k => int.TryParse(k, out int n) ? n : 0))
            {
                this.rirekiKaiteiNoList.Rows.Add(this.recordIdDisp, k);
            }
            // Every redisplay starts on the newest revision, so the value columns become editable
            // again when the mode allows.
            this.revisionDisp = 0;
            this.isCurrent = true;

            // fileListDisp is the row's own nested table, not a copy. AcceptChanges resets the row
            // states, so saveFileData sees only changes made since this display.
            this.fileListDisp = this.getDataTable(row, COL_FILE_LIST);
            this.fileListDisp.AcceptChanges();
            // Missing columns are added so the file spreads, the filter and saveFileData can read
            // them without further checks.
            foreach (string col in new[] { "DEL_FLG", "MAIN_FILE_FLG", "LOCAL_PATH", "SORT_KEY", "PDF_CHANGE_KBN", TBW_FILE.FILE_NAME.ToString(), TBW_FILE.DOC_KIND_KBN.ToString() })
            {
                if (!this.fileListDisp.Columns.Contains(col))
                {
                    this.fileListDisp.Columns.Add(col, typeof(string));
                }
            }

            // 属性：共通のタブと、グループごとのタブ
            foreach (TabPage page in this.Tab_Property.TabPages.Cast<TabPage>().Where(p => p.Tag is DataTable).ToList())
            {
                // Only group tabs added earlier carry a DataTable Tag, so the fixed attribute,
                // file and history tabs are kept.
                this.Tab_Property.TabPages.Remove(page);
                page.Dispose();
            }
            this.zokuseiDispTables.Clear();
            DataTable zokusei = this.getDataTable(row, COL_ZOKUSEI_LIST);
            // Rows are grouped by ZOKUSEI_GROUP_ID in order of first appearance, keeping row order
            // inside each group. Without that column, every row falls into one group keyed by an
            // empty string.
            var groups = zokusei.Rows.Cast<DataRow>()
                .GroupBy(r => zokusei.Columns.Contains(TBW_ZOKUSEI.ZOKUSEI_GROUP_ID.ToString()) ? r[TBW_ZOKUSEI.ZOKUSEI_GROUP_ID.ToString()].ToString() : "")
                .ToList();
            int selectTab = 0;
            // At least one pass runs, so the fixed attribute tab is set up even when the record
            // has no attributes.
            for (int g = 0; g < Math.Max(1, groups.Count); g++)
            {
                DataTable groupTable = zokusei.Clone();
                if (g < groups.Count)
                {
                    foreach (DataRow r in groups[g])
                    {
                        groupTable.ImportRow(r);
                    }
                }
                // AcceptChanges marks the imported rows unchanged; savePropertyData compares
                // values, not row states.
                groupTable.AcceptChanges();
                this.zokuseiDispTables.Add(groupTable);
                // The tab text is the group name from the first row, or a default label when the
                // group is empty or the name column is missing.
                string name = groupTable.Rows.Count > 0 && groupTable.Columns.Contains("ZOKUSEI_GROUP_NAME")
                    ? groupTable.Rows[0]["ZOKUSEI_GROUP_NAME"].ToString() : "属性";
                TabPage page = this.Page_Common;
                SheetView sheet = this.Spd_Common_Sheet1;
                // Group 0 reuses Page_Common and Spd_Common. Each further group gets a new tab
                // inserted at index g, ahead of the file and history tabs.
                if (g > 0)
                {
                    SheetView newSheet;
                    DmsSpread spread = newSpread("Spd_Zokusei" + g, out newSheet);
                    page = new TabPage { Name = "Page_Zokusei" + g, Tag = groupTable };
                    page.Controls.Add(spread);
                    this.Tab_Property.TabPages.Insert(g, page);
                    sheet = newSheet;
                }
                this.setTabSpread(groupTable, sheet, name, page);
                // When an error item is passed, the tab that contains that attribute ID is
                // selected and the given row becomes active in the value column. checkAllData
                // counts rowIndex per group to match.
                if (item != null && groupTable.Columns.Contains(TBW_ZOKUSEI.ZOKUSEI_KOMOKU_ID.ToString())
                    && groupTable.Rows.Cast<DataRow>().Any(r => item.Equals(r[TBW_ZOKUSEI.ZOKUSEI_KOMOKU_ID.ToString()].ToString())))
                {
                    selectTab = g;
                    sheet.SetActiveCell(rowIndex, 1);
                }
            }
            this.Tab_Property.SelectedIndex = selectTab;

            this.setFileSpread();
            this.setRirekiSpread(row);
            // The label shows the position, the count and the record name, for example "2 / 5
            // name".
            this.Lbl_Record.Text = string.Format("{0} / {1}  {2}", this.recordIndexDisp + 1, this.propertiesListUpdate.Rows.Count,
                row[TBW_RECORD.RECORD_NAME.ToString()]);
            // The thumbnail restarts at page 0. getPDFThumbnail runs before setControl because
            // Btn_Print depends on the pdfPath it leaves behind.
            this.tiffCurPage = 0;
            this.getPDFThumbnail();
            this.setControl();
        }

        /// <summary>
        /// タブのスプレッドを設定する：属性名（0 列）と値（1 列、編集できるときだけ入力可）
        /// </summary>
        protected virtual void setTabSpread(DataTable table, SheetView sheet, string name, TabPage page)
        {
            page.Text = name;
            // Missing name or value columns are added so the bindings below work on any attribute
            // table.
            foreach (string col in new[] { "ZOKUSEI_KOMOKU_NAME", "ZOKUSEI_VALUE" })
            {
                if (!table.Columns.Contains(col))
                {
                    table.Columns.Add(col, typeof(string));
                }
            }
            // Columns are bound by hand; the table's other columns stay hidden but are kept for
            // saving.
            sheet.AutoGenerateColumns = false;
            sheet.DataSource = table;
            sheet.ColumnCount = 2;
            sheet.BindDataColumn(0, "ZOKUSEI_KOMOKU_NAME");
            sheet.BindDataColumn(1, "ZOKUSEI_VALUE");
            sheet.ColumnHeader.Cells[0, 0].Text = "項目";
            sheet.ColumnHeader.Cells[0, 1].Text = "値";
            sheet.SetColumnWidth(0, 160);
            sheet.SetColumnWidth(1, 300);
            sheet.Columns[0].Locked = true;
            // Values are editable only in edit mode on the newest revision; names are never
            // editable.
            sheet.Columns[1].Locked = !this.isEditable || !this.isCurrent;
        }

        private void setFileSpread()
        {
            // The clones share only the schema and rows are imported into them, so the spreads
            // show copies; edits there would not reach fileListDisp, and both columns are locked.
            DataTable main = this.fileListDisp.Clone();
            DataTable related = this.fileListDisp.Clone();
            // Rows with DEL_FLG "1" are hidden. Rows with MAIN_FILE_FLG "1" go to the main spread,
            // and all others go to the related spread.
            foreach (DataRow r in this.fileListDisp.Select("DEL_FLG <> '1' OR DEL_FLG IS NULL"))
            {
                ("1".Equals(r["MAIN_FILE_FLG"].ToString()) ? main : related).ImportRow(r);
            }
            foreach (var pair in new[] { Tuple.Create(this.Spd_FileMain_Sheet1, main), Tuple.Create(this.Spd_FileRelated_Sheet1, related) })
            {
                pair.Item1.AutoGenerateColumns = false;
                pair.Item1.DataSource = pair.Item2;
                pair.Item1.ColumnCount = 2;
                pair.Item1.BindDataColumn(0, TBW_FILE.FILE_NAME.ToString());
                pair.Item1.BindDataColumn(1, TBW_FILE.DOC_KIND_KBN.ToString());
                pair.Item1.ColumnHeader.Cells[0, 0].Text = "ファイル名";
                pair.Item1.ColumnHeader.Cells[0, 1].Text = "種類";
                pair.Item1.SetColumnWidth(0, 300);
                pair.Item1.Columns[0].Locked = true;
                pair.Item1.Columns[1].Locked = true;
            }
        }

        private void setRirekiSpread(DataRow row)
        {
            DataTable rireki = this.getDataTable(row, COL_RIREKI_LIST);
            // Missing history columns are added empty; with AutoGenerateColumns, every column of
            // the table is shown.
            foreach (string col in new[] { TBW_RECORD_RIREKI.RIREKI_NO.ToString(), TBW_RECORD.KAITEI_NO.ToString(), "RIREKI_DATE", "TANTO_USER", "PROC_NAIYO", "USER_COMMENT" })
            {
                if (!rireki.Columns.Contains(col))
                {
                    rireki.Columns.Add(col, typeof(string));
                }
            }
            this.Spd_Rireki_Sheet1.AutoGenerateColumns = true;
            this.Spd_Rireki_Sheet1.DataSource = rireki;
            for (int i = 0; i < this.Spd_Rireki_Sheet1.ColumnCount; i++)
            {
                // Every history column is locked, so history is read-only.
                this.Spd_Rireki_Sheet1.Columns[i].Locked = true;
            }
        }

        /// <summary>
        /// ボタン・メニューの使用可否を設定する
        /// </summary>
        protected virtual void setControl()
        {
            bool hasRecords = this.propertiesListUpdate != null && this.propertiesListUpdate.Rows.Count > 0;
            this.Btn_PrevRecord.Enabled = hasRecords && this.recordIndexDisp > 0;
            // Next is disabled on the last record and previous on the first; with a single record,
            // both are off.
            this.Btn_NextRecord.Enabled = hasRecords && this.recordIndexDisp < this.propertiesListUpdate.Rows.Count - 1;
            this.Btn_Save.Enabled = this.isEditable;
            string me = UserInfo.GetInstance().UserId;
            // Check-in is enabled in register mode, or when any loaded record, not only the one
            // shown, is checked out by the current user.
            bool checkedOutByMe = this.propertiesListUpdate != null && this.propertiesListUpdate.Columns.Contains(COL_CHECK_OUT_USER)
                && this.propertiesListUpdate.Rows.Cast<DataRow>().Any(r => me == r[COL_CHECK_OUT_USER].ToString());
            this.Btn_CheckIn.Visible = this.isEditable;
            this.Btn_CheckIn.Enabled = this.isEditable && (this.isRegisterMode || checkedOutByMe);
            // Print needs a downloaded thumbnail PDF, so it reads the pdfPath left by
            // getPDFThumbnail.
            this.Btn_Print.Enabled = !string.IsNullOrEmpty(this.pdfPath);
        }

        /// <summary>
        /// コンテキストメニューを作る（メインファイル・関連ファイル・履歴）
        /// </summary>
        protected virtual void initContextMenu()
        {
            // Items are cleared first so that rebuilding the menus does not duplicate them.
            this.context_mainFile.Items.Clear();
            this.context_subFile.Items.Clear();
            this.context_rireki.Items.Clear();

            var mainOpen = new ToolStripMenuItem(DmsLanguage.GetText(LabelId.Open));
            // Opens the reference PDF of the revision currently shown in the thumbnail.
            mainOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.OpenPdf), null, (s, e) => this.loadPdfFile(this.recordIdDisp, this.currentKaiteiNo()));
            this.context_mainFile.Items.Add(mainOpen);

            this.context_subFile.Items.Add(new ToolStripMenuItem(DmsLanguage.GetText(LabelId.ViewFile), null, (s, e) => this.openRelatedFile()));

            var rirekiOpen = new ToolStripMenuItem(DmsLanguage.GetText(LabelId.Open));
            rirekiOpen.DropDownItems.Add("プロパティ", null, (s, e) => this.loadPropertyRireki(s, e));
            // Opens the PDF of the active history row, or of the shown revision when no valid row
            // is active.
            rirekiOpen.DropDownItems.Add(DmsLanguage.GetText(LabelId.OpenPdf), null, (s, e) => this.loadPdfFile(this.recordIdDisp, this.rirekiRowKaiteiNo()));
            this.context_rireki.Items.Add(rirekiOpen);
        }

        /// <summary>表示中の改訂No</summary>
        private int currentKaiteiNo()
        {
            // Reads the row at revisionDisp; a revision number that is not an integer gives 0.
            return int.TryParse(this.rirekiKaiteiNoList.Rows[this.revisionDisp][TBW_RECORD.KAITEI_NO.ToString()].ToString(), out int n) ? n : 0;
        }

        /// <summary>履歴の選んだ行の改訂No</summary>
        private int rirekiRowKaiteiNo()
        {
            SheetView sheet = this.Spd_Rireki.ActiveSheet;
            var table = sheet.DataSource as DataTable;
            // Without a valid active row, the revision currently shown is used.
            if (table == null || sheet.ActiveRowIndex < 0 || sheet.ActiveRowIndex >= table.Rows.Count)
            {
                return this.currentKaiteiNo();
            }
            return int.TryParse(table.Rows[sheet.ActiveRowIndex][TBW_RECORD.KAITEI_NO.ToString()].ToString(), out int n) ? n : 0;
        }

        private void openRelatedFile()
        {
            SheetView sheet = this.Spd_FileRelated_Sheet1;
            var table = sheet.DataSource as DataTable;
            if (table == null || sheet.ActiveRowIndex < 0 || sheet.ActiveRowIndex >= table.Rows.Count)
            {
                return;
            }
            DataRow r = table.Rows[sheet.ActiveRowIndex];
            // A file added locally and not yet uploaded has LOCAL_PATH set, and it is opened from
            // disk.
            string local = r["LOCAL_PATH"].ToString();
            if (!string.IsNullOrEmpty(local))
            {
                DmsRecordFile.OpenPath(local, true);
                return;
            }
            // Otherwise a record file is built from the row, tied to the shown record and
            // revision, and downloaded before opening.
            var file = new DmsRecordFile(r) { RECORD_ID = this.recordIdDisp, KAITEI_NO = this.currentKaiteiNo() };
            file.SetHiddenPath(false);
            if (file.DowonloadEditFile(this, true, true))
            {
                file.Open(true, true);
            }
        }

        /// <summary>
        /// 参照 PDF を開く
        /// </summary>
        protected virtual void loadPdfFile(string recordId, int kaiteiNo)
        {
            var file = new DmsRecordFile { RECORD_ID = recordId, KAITEI_NO = kaiteiNo };
            // The record name comes from the one-row copy made in setPropertyDisp.
            file.RECORD_NAME = this.propertiesDisp.Rows[0][TBW_RECORD.RECORD_NAME.ToString()].ToString();
            file.SetHiddenPath(false);
            if (file.DownloadPdf(this, true, true, false))
            {
                DmsRecordFile.OpenPath(Path.Combine(file.Hidden_PdfPath, file.Hidden_PdfFileName), true);
            }
        }

        /// <summary>
        /// サムネイル：表示中の改訂の参照 PDF をダウンロードし、ページ tiffCurPage を描く
        /// </summary>
        protected virtual void getPDFThumbnail()
        {
            // pdfPath is cleared first, so a failed download leaves Print disabled.
            this.pdfPath = null;
            // The previous page image is disposed before a new one is drawn.
            if (this.Pic_Thumbnail.Image != null)
            {
                this.Pic_Thumbnail.Image.Dispose();
                this.Pic_Thumbnail.Image = null;
            }
            var file = new DmsRecordFile { RECORD_ID = this.recordIdDisp, KAITEI_NO = this.currentKaiteiNo() };
            file.RECORD_NAME = this.propertiesDisp.Rows[0][TBW_RECORD.RECORD_NAME.ToString()].ToString();
            file.SetHiddenPath(false);
            int pageCount = 0;
            if (file.DownloadPdf(this, false, false, false))
            {
                this.pdfPath = Path.Combine(file.Hidden_PdfPath, file.Hidden_PdfFileName);
                // The page count comes from PDFium; a count of 0 draws nothing.
                pageCount = PDFiumApi.GetMaxPage(this.pdfPath);
                if (pageCount > 0)
                {
                    // The page index is clamped; with 3 pages, a tiffCurPage of 5 becomes 2.
                    this.tiffCurPage = Math.Max(0, Math.Min(this.tiffCurPage, pageCount - 1));
                    this.Pic_Thumbnail.Image = PDFiumApi.GetPDFPageImage(this.pdfPath, this.tiffCurPage, 1d);
                }
            }
            // The buttons are updated even when the download failed, using 0 pages.
            this.setPreviewButtonControl(pageCount);
        }

        /// <summary>
        /// サムネイルのページ送りボタンを設定する
        /// </summary>
        protected void setPreviewButtonControl(int pageCount)
        {
            // Example: 3 pages at index 0 enables only Next and shows "1 / 3"; a single page
            // disables both buttons.
            this.Btn_PrevPage.Enabled = pageCount > 1 && this.tiffCurPage > 0;
            this.Btn_NextPage.Enabled = pageCount > 1 && this.tiffCurPage < pageCount - 1;
            this.Lbl_Page.Text = pageCount > 0 ? string.Format("{0} / {1}", this.tiffCurPage + 1, pageCount) : string.Empty;
            // Kept for Pic_Thumbnail_ImageClick, which needs the page count without reopening the
            // PDF.
            this.thumbnailPageCount = pageCount;
        }

        /// <summary>
        /// サムネイルのクリック：次のページ（最後なら最初）
        /// </summary>
        protected void Pic_Thumbnail_ImageClick(object sender, EventArgs e)
        {
            int pageCount = this.thumbnailPageCount;
            if (pageCount > 1)
            {
                // Wraps around: with 3 pages, index 2 goes to 0.
                this.tiffCurPage = (this.tiffCurPage + 1) % pageCount;
                this.getPDFThumbnail();
            }
        }

        private void movePage(int step)
        {
            // Only the lower bound is enforced here; getPDFThumbnail clamps the upper bound.
            this.tiffCurPage = Math.Max(0, this.tiffCurPage + step);
            this.getPDFThumbnail();
        }

        private void moveRecord(int step)
        {
            try
            {
                // The current record's edits are committed and copied back before moving, so
                // switching records keeps them in propertiesListUpdate.
                this.checkInput(true);
                this.savePropertyData();
                this.saveFileData();
                this.setPropertyDisp(this.recordIndexDisp + step, 0, null);
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 履歴の選んだ改訂をこの画面に参照で表示する
        /// </summary>
        protected virtual void loadPropertyRireki(object sender, EventArgs e)
        {
            try
            {
                // The active history row's revision is looked up in rirekiKaiteiNoList; a revision
                // missing from that list does nothing.
                string kaitei = this.rirekiRowKaiteiNo().ToString();
                int index = this.rirekiKaiteiNoList.Rows.Cast<DataRow>().ToList()
                    .FindIndex(r => kaitei == r[TBW_RECORD.KAITEI_NO.ToString()].ToString());
                if (index < 0)
                {
                    return;
                }
                this.revisionDisp = index;
                // Index 0 is the newest revision. Any other index makes isCurrent false, which
                // stops savePropertyData and saveFileData from copying values back.
                this.isCurrent = index == 0;
                // The value columns of every spread except the history one are locked. They stay
                // locked until setPropertyDisp rebuilds the tabs, even when the newest revision is
                // picked again.
                foreach (SheetView sheet in this.Tab_Property.TabPages.Cast<TabPage>()
                    .SelectMany(p => p.Controls.OfType<DmsSpread>()).SelectMany(s => Enumerable.Range(0, s.Sheets.Count).Select(i => s.Sheets[i])))
                {
                    if (sheet.ColumnCount > 1 && sheet != this.Spd_Rireki_Sheet1)
                    {
                        sheet.Columns[1].Locked = true;
                    }
                }
                // Only the thumbnail follows the chosen revision; the attribute and file tabs keep
                // the data already shown.
                this.tiffCurPage = 0;
                this.getPDFThumbnail();
                this.setControl();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 表示したとき：表示できるレコードが無ければ閉じる。あれば前に出す。
        /// </summary>
        protected virtual void G0004_Property_Shown(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            // A form whose load found nothing closes right after it appears.
            if (!this.isShow)
            {
                this.Close();
                return;
            }
            DmsCommand.ActivateForm(this);
        }

        private void G0004_Property_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The prompt runs only when the user closes an editable form that has data; closes
            // from code or from the system skip it.
            if (!this.isEditable || this.propertiesListUpdate == null || e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            // Edits are committed and copied back so that UPD_STATUS is current before checking.
            this.checkInput(true);
            this.savePropertyData();
            this.saveFileData();
            // If any record has unsaved changes, Q0008 is shown, and any answer other than Yes or
            // OK cancels closing.
            if (this.propertiesListUpdate.Rows.Cast<DataRow>().Any(r => "1".Equals(r[COL_UPD_STATUS].ToString()))
                && !isYes(DMSMessageBox.ShowMessage("Q0008")))
            {
                e.Cancel = true;
            }
        }

        private static bool isYes(DialogResult result)
        {
            // Yes and OK both count as agreement, so the check holds whichever of these buttons
            // the message uses.
            return result == DialogResult.Yes || result == DialogResult.OK;
        }

        private void Btn_Print_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when no thumbnail PDF was downloaded or the file no longer
                // exists.
                if (string.IsNullOrEmpty(this.pdfPath) || !File.Exists(this.pdfPath))
                {
                    return;
                }
                int pageCount = PDFiumApi.GetMaxPage(this.pdfPath);
                // page is captured by the PrintPage handler and advanced once per printed page.
                // With 3 pages, pages 0, 1 and 2 print and HasMorePages then turns false.
                int page = 0;
                using (var doc = new System.Drawing.Printing.PrintDocument())
                using (var dialog = new PrintDialog { Document = doc, UseEXDialog = true })
                {
                    doc.DocumentName = Path.GetFileName(this.pdfPath);
                    doc.PrintPage += (s, pe) =>
                    {
                        // Each page is rendered at scale 2 and stretched to the margin bounds; the
                        // image is disposed after drawing.
                        using (Image img = PDFiumApi.GetPDFPageImage(this.pdfPath, page, 2d))
                        {
                            pe.Graphics.DrawImage(img, pe.MarginBounds);
                        }
                        page++;
                        pe.HasMorePages = page < pageCount;
                    };
                    // Printing starts only when the dialog is confirmed.
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        doc.Print();
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        #endregion

        #region 保存

        /// <summary>
        /// 入力の区切り：true なら入力中のセルを確定する。false なら表示中のスプレッドにフォーカスを戻す（エラーの項目を直す）。
        /// </summary>
        protected void checkInput(bool isCommit)
        {
            if (isCommit)
            {
                // 入力中のセルを確定する（フォーカスを移すとエディタが閉じて値が書き込まれる）
                this.Tab_Property.Focus();
                return;
            }
            // Focus goes to the spread on the selected tab, which setPropertyDisp has just chosen,
            // so the user lands on the attribute that needs fixing.
            TabPage page = this.Tab_Property.SelectedTab;
            DmsSpread spread = page?.Controls.OfType<DmsSpread>().FirstOrDefault();
            spread?.Focus();
        }

        /// <summary>
        /// 表示中の属性を編集中のデータに戻す（値が変わっていれば更新状態 1）
        /// </summary>
        protected void savePropertyData()
        {
            // Skipped for history revisions and before any data has loaded.
            if (this.propertiesListUpdate == null || !this.isCurrent)
            {
                return;
            }
            DataRow row = this.propertiesListUpdate.Rows[this.recordIndexDisp];
            DataTable zokusei = this.getDataTable(row, COL_ZOKUSEI_LIST);
            string idCol = TBW_ZOKUSEI.ZOKUSEI_KOMOKU_ID.ToString();
            // Without ID or value columns there is nothing to match.
            if (!zokusei.Columns.Contains(idCol) || !zokusei.Columns.Contains("ZOKUSEI_VALUE"))
            {
                return;
            }
            bool changed = false;
            // Each displayed group table is a copy, so its values are written back into the nested
            // attribute table, matched by attribute ID.
            foreach (DataTable groupTable in this.zokuseiDispTables)
            {
                foreach (DataRow disp in groupTable.Rows)
                {
                    // Single quotes in the ID are doubled for the DataTable filter expression; a'b
                    // becomes 'a''b'.
                    foreach (DataRow target in zokusei.Select(idCol + " = '" + disp[idCol].ToString().Replace("'", "''") + "'"))
                    {
                        string value = disp["ZOKUSEI_VALUE"].ToString();
                        // Only real value changes mark the record as changed; showing unchanged
                        // data again leaves UPD_STATUS alone.
                        if (value != target["ZOKUSEI_VALUE"].ToString())
                        {
                            target["ZOKUSEI_VALUE"] = value;
                            changed = true;
                        }
                    }
                }
            }
            if (changed)
            {
                row[COL_UPD_STATUS] = "1";
                this.updStatus = 1;
            }
        }

        /// <summary>
        /// 表示中のファイルを編集中のデータに戻す（追加・削除があれば更新状態 1）
        /// </summary>
        protected void saveFileData()
        {
            if (this.propertiesListUpdate == null || this.fileListDisp == null || !this.isCurrent)
            {
                return;
            }
            DataRow row = this.propertiesListUpdate.Rows[this.recordIndexDisp];
            // A file row counts as changed when it was added or modified since AcceptChanges in
            // setPropertyDisp, or when it points to a local file to upload.
            bool changed = this.fileListDisp.Rows.Cast<DataRow>().Any(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified
                || !string.IsNullOrEmpty(r["LOCAL_PATH"].ToString()));
            // The table is stored back into the row; getDataTable, called from setPropertyDisp,
            // has already made this column hold objects.
            row[COL_FILE_LIST] = this.fileListDisp;
            if (changed)
            {
                row[COL_UPD_STATUS] = "1";
                this.updStatus = 1;
            }
        }

        /// <summary>
        /// 全レコードの入力を確かめる：必須の属性（HISSU_FLG = 1）が空、チェックインでメインファイルが無い。
        /// </summary>
        /// <returns>誤りが無ければ true。誤りの位置（レコード・行・属性項目ID）を返す</returns>
        protected bool checkAllData(out int errRecordIndex, out int errRowIndex, out string errItem, string procName)
        {
            // The defaults point at the first record, row 0 and no item, which is where an error
            // without a position lands.
            errRecordIndex = 0;
            errRowIndex = 0;
            errItem = null;
            string idCol = TBW_ZOKUSEI.ZOKUSEI_KOMOKU_ID.ToString();
            // Records are checked in order, and the first problem found stops the check.
            for (int i = 0; i < this.propertiesListUpdate.Rows.Count; i++)
            {
                DataRow row = this.propertiesListUpdate.Rows[i];
                DataTable zokusei = this.getDataTable(row, COL_ZOKUSEI_LIST);
                if (zokusei.Columns.Contains("HISSU_FLG") && zokusei.Columns.Contains("ZOKUSEI_VALUE"))
                {
                    // Row positions are counted per attribute group in table order, matching the
                    // grouping in setPropertyDisp. For group rows A, A, B, A, the third A is row 2
                    // of its tab.
                    var groupIndex = new Dictionary<string, int>();
                    foreach (DataRow z in zokusei.Rows)
                    {
                        string group = zokusei.Columns.Contains(TBW_ZOKUSEI.ZOKUSEI_GROUP_ID.ToString()) ? z[TBW_ZOKUSEI.ZOKUSEI_GROUP_ID.ToString()].ToString() : "";
                        int index = groupIndex.TryGetValue(group, out int n) ? n : 0;
                        groupIndex[group] = index + 1;
                        // A required attribute whose value is empty or whitespace fails with
                        // E0001, naming the attribute, or its ID when there is no name column.
                        if ("1".Equals(z["HISSU_FLG"].ToString()) && string.IsNullOrWhiteSpace(z["ZOKUSEI_VALUE"].ToString()))
                        {
                            errRecordIndex = i;
                            errRowIndex = index;
                            errItem = zokusei.Columns.Contains(idCol) ? z[idCol].ToString() : null;
                            string name = zokusei.Columns.Contains("ZOKUSEI_KOMOKU_NAME") ? z["ZOKUSEI_KOMOKU_NAME"].ToString() : errItem;
                            DMSMessageBox.ShowMessage("E0001", name);
                            return false;
                        }
                    }
                }
                DataTable files = this.getDataTable(row, COL_FILE_LIST);
                // The main-file check runs only for check-in, detected by comparing procName with
                // the localized check-in label. Each record then needs at least one non-deleted
                // main file, or EP0019 is shown.
                if (procName == DmsLanguage.GetText(LabelId.CheckIn) && files.Columns.Contains("MAIN_FILE_FLG")
                    && !files.Rows.Cast<DataRow>().Any(f => "1".Equals(f["MAIN_FILE_FLG"].ToString())
                        && (!files.Columns.Contains("DEL_FLG") || !"1".Equals(f["DEL_FLG"].ToString()))))
                {
                    errRecordIndex = i;
                    DMSMessageBox.ShowMessage("EP0019");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 読み込んだ後に他のユーザーが更新したレコード（通信できなければ false）
        /// </summary>
        protected bool getRecordChanges(out List<string> changedRecords)
        {
            changedRecords = new List<string>();
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.G0004P_Property;
                req.ProcId = ProcDefine.Search;
                req.Language = SystemVariable.ApplicationLanguage;
                // CHANGES sends the loaded IDs and the load time; the server answers with the IDs
                // changed since then.
                req.SetParams(KEYS.SearchType.ToString(), "CHANGES");
                req.SetParams(KEYS.RecordIdList.ToString(), this._recordIdList);
                req.SetParams(KEYS.Sysdate.ToString(), this._sysdate);
                if (!req.DoPostAsync(true, "").Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                // A missing list counts as no changes.
                changedRecords = req.DeserializeObject<List<string>>(KEYS.RefreshRecords.ToString()) ?? new List<string>();
                return true;
            }
        }

        /// <summary>
        /// レコードを読み直して編集中のデータを置き換え、表示し直す
        /// </summary>
        protected void refreshCommitedRecordList(List<string> recordIds)
        {
            // Only the listed records are reloaded, and local edits to them are replaced by the
            // server data.
            DataTable fresh = this.loadProperties(recordIds.ToArray());
            if (fresh == null)
            {
                return;
            }
            string idCol = TBW_RECORD.RECORD_ID.ToString();
            foreach (DataRow newRow in fresh.Rows)
            {
                for (int i = 0; i < this.propertiesListUpdate.Rows.Count; i++)
                {
                    if (this.propertiesListUpdate.Rows[i][idCol].ToString() != newRow[idCol].ToString())
                    {
                        continue;
                    }
                    // The row is replaced at the same index, so record order and recordIndexDisp
                    // stay valid. Only columns known to propertiesListUpdate are copied.
                    this.propertiesListUpdate.Rows.RemoveAt(i);
                    DataRow added = this.propertiesListUpdate.NewRow();
                    foreach (DataColumn c in fresh.Columns)
                    {
                        if (this.propertiesListUpdate.Columns.Contains(c.ColumnName))
                        {
                            added[c.ColumnName] = newRow[c];
                        }
                    }
                    this.propertiesListUpdate.Rows.InsertAt(added, i);
                    break;
                }
            }
            this.setPropertyDisp(this.recordIndexDisp, 0, null);
        }

        /// <summary>
        /// チェックアウトして編集したメインファイル（編集用フォルダ）を、更新したレコードのアップロード対象にする。
        /// 編集中で開けない（他のプログラムが使用中）なら false。
        /// </summary>
        protected bool uploadHiddenMainFile()
        {
            // The list is rebuilt on each save, and deleteUploadedMainFiles uses it afterwards.
            this.hiddenUploadPaths.Clear();
            string me = UserInfo.GetInstance().UserId;
            foreach (DataRow row in this.propertiesListUpdate.Rows)
            {
                // Only records checked out by the current user are considered.
                if (!this.propertiesListUpdate.Columns.Contains(COL_CHECK_OUT_USER) || me != row[COL_CHECK_OUT_USER].ToString())
                {
                    continue;
                }
                DataTable files = this.getDataTable(row, COL_FILE_LIST);
                // The first row flagged as the main file is used.
                DataRow main = files.Columns.Contains("MAIN_FILE_FLG")
                    ? files.Rows.Cast<DataRow>().FirstOrDefault(f => "1".Equals(f["MAIN_FILE_FLG"].ToString())) : null;
                if (main == null)
                {
                    continue;
                }
                var file = new DmsRecordFile(main) { RECORD_ID = row[TBW_RECORD.RECORD_ID.ToString()].ToString() };
                file.SetHiddenPath(true);
                // The edited file is looked for in the record's edit folder under the main file's
                // local name; a missing file is skipped.
                string path = Path.Combine(file.Hidden_EditFilePath ?? "", file.Hidden_FileName ?? "");
                if (!File.Exists(path))
                {
                    continue;
                }
                try
                {
                    // Opening with FileShare.None throws IOException while another program holds
                    // the file, so a file still open elsewhere stops the whole save with E0041.
                    using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None)) { }
                }
                catch (IOException)
                {
                    DMSMessageBox.ShowMessage("E0041", Path.GetFileName(path), DmsLanguage.GetText(LabelId.CheckIn));
                    return false;
                }
                if (!files.Columns.Contains("LOCAL_PATH"))
                {
                    files.Columns.Add("LOCAL_PATH", typeof(string));
                }
                // Setting LOCAL_PATH and UPD_STATUS makes getUploadFileList include the edited
                // file.
                main["LOCAL_PATH"] = path;
                row[COL_UPD_STATUS] = "1";
                this.hiddenUploadPaths.Add(path);
            }
            return true;
        }

        /// <summary>
        /// 更新したレコードの、ローカルのファイル（LOCAL_PATH）を持つ行をアップロードの一覧にする
        /// </summary>
        protected List<DmsFileUploadItem> getUploadFileList()
        {
            var list = new List<DmsFileUploadItem>();
            foreach (DataRow row in this.propertiesListUpdate.Rows)
            {
                // Unchanged records are skipped even if they have local paths.
                if (!"1".Equals(row[COL_UPD_STATUS].ToString()))
                {
                    continue;
                }
                DataTable files = this.getDataTable(row, COL_FILE_LIST);
                if (!files.Columns.Contains("LOCAL_PATH"))
                {
                    continue;
                }
                foreach (DataRow f in files.Rows)
                {
                    string local = f["LOCAL_PATH"].ToString();
                    // Deleted rows and rows without a local file are not uploaded.
                    if (string.IsNullOrEmpty(local) || (files.Columns.Contains("DEL_FLG") && "1".Equals(f["DEL_FLG"].ToString())))
                    {
                        continue;
                    }
                    // The names come from the local path. For example, C:\work\plan.DWG gives
                    // FILE_NAME "plan", FileName "plan.DWG" and DOC_KIND_KBN ".dwg".
                    list.Add(new DmsFileUploadItem
                    {
                        RECORD_ID = row[TBW_RECORD.RECORD_ID.ToString()].ToString(),
                        FILE_ID = files.Columns.Contains(TBW_FILE.FILE_ID.ToString()) ? f[TBW_FILE.FILE_ID.ToString()].ToString() : "",
                        FILE_NAME = Path.GetFileNameWithoutExtension(local),
                        FileName = Path.GetFileName(local),
                        DOC_KIND_KBN = Path.GetExtension(local).ToLower(),
                        MAIN_FILE_FLG = files.Columns.Contains("MAIN_FILE_FLG") ? f["MAIN_FILE_FLG"].ToString() : "0",
                        LocalPath = local
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// アップロードした編集済みメインファイルを編集用フォルダから消す
        /// </summary>
        protected void deleteUploadedMainFiles(List<DmsRecordFile> uploadedFiles)
        {
            foreach (DmsRecordFile uploaded in uploadedFiles)
            {
                // A tracked path is deleted when its name without extension equals the uploaded
                // FILE_NAME and the path contains the uploaded RECORD_ID. A null RECORD_ID becomes
                // a NUL character, which file paths do not contain, so it matches nothing.
                foreach (string path in this.hiddenUploadPaths.Where(p => Path.GetFileNameWithoutExtension(p) == uploaded.FILE_NAME
                    && p.Contains(uploaded.RECORD_ID ?? "\0")).ToList())
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    // Deleted paths are dropped from the list so they are not matched again;
                    // ToList above lets the loop remove entries while iterating.
                    this.hiddenUploadPaths.Remove(path);
                }
            }
        }

        /// <summary>
        /// 仮のレコードIDを登録したレコードIDに置き換える
        /// </summary>
        protected void changeTempRecordIds(Dictionary<string, string> tempRecords)
        {
            string idCol = TBW_RECORD.RECORD_ID.ToString();
            foreach (DataRow row in this.propertiesListUpdate.Rows)
            {
                // Rows whose ID is in the map take the registered ID; other rows are left
                // unchanged.
                if (tempRecords.TryGetValue(row[idCol].ToString(), out string newId))
                {
                    row[idCol] = newId;
                }
            }
            // _recordIdList is remapped as well, because initControl(true) reloads using it after
            // saving.
            this._recordIdList = this._recordIdList.Select(id => tempRecords.TryGetValue(id, out string newId) ? newId : id).ToArray();
            if (this.recordIdDisp != null && tempRecords.TryGetValue(this.recordIdDisp, out string dispId))
            {
                this.recordIdDisp = dispId;
            }
        }

        private void runSave(bool isCheckin)
        {
            try
            {
                // Any exception from saving is shown to the user instead of escaping the click
                // handler.
                this.saveProperties(isCheckin);
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 属性・ファイルを保存する（isCheckin: チェックインもする）
        /// </summary>
        protected virtual void saveProperties(bool isCheckin)
        {
            this.StatusMessage = "";
            // Edits are copied back only in edit mode; validation still runs over all records.
            if (this.isEditable)
            {
                this.checkInput(true);
                this.savePropertyData();
                this.saveFileData();
            }
            // procName is the localized label; checkAllData and the request's ProcName both use
            // it.
            string procName = DmsLanguage.GetText(isCheckin ? LabelId.CheckIn : LabelId.Save);
            int errRecordIndex, errRowIndex;
            string errItem;
            if (!this.checkAllData(out errRecordIndex, out errRowIndex, out errItem, procName))
            {
                // On a validation error, the faulty record and attribute are shown and focus moves
                // to the spread that holds them.
                this.setPropertyDisp(errRecordIndex, errRowIndex, errItem);
                this.checkInput(false);
                return;
            }
            List<string> changedRecords;
            if (!this.getRecordChanges(out changedRecords))
            {
                return;
            }
            // When another user changed any loaded record since the load, the save stops and those
            // records are reloaded, replacing unsaved edits to them.
            if (changedRecords.Count > 0)
            {
                // 他ユーザーにより更新済み
                DMSMessageBox.ShowMessage("E0114");
                this.refreshCommitedRecordList(changedRecords);
                return;
            }
            // A locked edited main file stops the save before any request is sent.
            if (!this.uploadHiddenMainFile())
            {
                return;
            }
            List<DmsFileUploadItem> uploadFiles = this.getUploadFileList();
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.G0004P_Property;
                req.ProcId = ProcDefine.Update;
                req.ProcName = procName;
                req.Language = SystemVariable.ApplicationLanguage;
                // The whole table is sent, including unchanged rows and their UPD_STATUS.
                req.SetParams(KEYS.PropertiesList.ToString(), this.propertiesListUpdate);
                req.SetParams("CheckInFlg", isCheckin ? "1" : "0");
                req.SetParams(KEYS.Sysdate.ToString(), this._sysdate);
                // With local files the request is sent as a file upload, otherwise as a plain
                // post; either way, the server message must allow continuing.
                bool ok = (uploadFiles.Count > 0 ? req.FileuploadAsync(uploadFiles, true).Result : req.DoPostAsync(true, "").Result) && DmsMessage.IsCanContinuWithoutError(req.ResMessageId);
                if (!ok)
                {
                    return;
                }
                // From here the save counts as done, even if some records come back as errors.
                this.isUpdated = true;
                List<DmsRecordFile> uploaded = req.DeserializeObject<List<DmsRecordFile>>("UploadedFiles");
                if (uploaded != null && uploaded.Count > 0)
                {
                    this.deleteUploadedMainFiles(uploaded);
                }
                Dictionary<string, string> tempRecords = req.DeserializeObject<Dictionary<string, string>>("RegisteredTempRecords");
                if (tempRecords != null && tempRecords.Count > 0)
                {
                    // Temporary IDs are replaced before the reload below, which reads
                    // _recordIdList.
                    this.changeTempRecordIds(tempRecords);
                }
                List<DmsRecordFile> errorRecords = req.DeserializeObject<List<DmsRecordFile>>(KEYS.ErrorRecords.ToString());
                if (errorRecords != null && errorRecords.Count > 0)
                {
                    // Partial failures are listed per record; otherwise the completion message
                    // names the operation.
                    DMSMessageBox.ShowProccessErrorBulk(procName, errorRecords);
                }
                else
                {
                    DMSMessageBox.ShowMessage("I0001", procName);
                }
            }
            // After the first save, register mode ends: check-in switches to reference mode, while
            // a plain save stays in edit mode.
            if (this.isRegisterMode)
            {
                this.isRegisterMode = false;
                this.setGamenMode(isCheckin ? GAMEN.REFERENCE : GAMEN.EDIT);
            }
            // Reloads every record from the server, resetting UPD_STATUS to "0" and showing the
            // current index again.
            this.initControl(true);
        }

        #endregion
    }
}
