/*
 * Record registration screen that numbers drawings and registers their files, built on a
 * spreadsheet bound to a DataTable. Choosing an attribute group runs INIT, which returns the
 * attribute columns, the drawing-class master and the row limit. initSpread then rebuilds the
 * columns and a fresh empty table, so switching groups drops every row. A row's STATUS goes from 0
 * to 1 when the server assigns a record (by numbering or by a file-name match), to 2 after upload,
 * and the row is removed once checked in. isTodoRefresh marks that something reached the server,
 * which makes the closing screen return OK; the virtual steps can be overridden by derived
 * screens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Saiban;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Stec.Common.Exception;
using DrawingManagementCommon.Message;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 採番登録画面（基底）。属性グループを選び、一覧の行ごとに属性を入力して図番を採番し、
    /// ファイルを参照（またはドラッグ＆ドロップ）してアップロード・チェックインする。
    /// 行の状態（STATUS）: "0" 未採番、"1" 採番済、"2" アップロード済。
    /// サーバーとは CustomWebAPI.G0005_Saiban（PROC_TYPE: INIT / SAIBAN / SEARCH_FILE）と
    /// WebAPIDefine.DmsFile（UPLOAD / CHECKIN）でやり取りする。
    /// </summary>
    public class G0005_SaibanToroku : DmsBaseForm
    {
        /// <summary>リクエストパラメータ</summary>
        public enum REQ_PARAMS
        {
            /// <summary>処理種別（INIT / SAIBAN / SEARCH_FILE、派生画面の種別）</summary>
            PROC_TYPE,
            /// <summary>属性グループID</summary>
            ZOKUSEI_GROUP_ID,
            /// <summary>選択した図番・ファイルの一覧（RECORD_ID, FILE_NAME）</summary>
            SEL_RECORD_LIST,
            /// <summary>採番する行（DmsSaibanItem の一覧）</summary>
            SAIBAN_LIST,
            /// <summary>検索するファイル名</summary>
            FILE_NAME,
        }

        /// <summary>レスポンスのキー</summary>
        protected enum RES_PARAMS
        {
            /// <summary>属性グループの一覧（ZOKUSEI_GROUP_ID, ZOKUSEI_GROUP_NAME）</summary>
            ZokuseiGroupList,
            /// <summary>選ばれた属性グループID</summary>
            ZokuseiGroupId,
            /// <summary>一覧に出す属性項目（List&lt;ZokuseiKomoku&gt;）</summary>
            DispColumnList,
            /// <summary>図面区分（KOMOKU_ID, KOMOKU_NAME）</summary>
            ValueKbnMainList,
            /// <summary>一度に登録できる行数</summary>
            MaxCount,
            /// <summary>図番（図面名）を画面に出すか（"1"）</summary>
            RecordNameEditable,
            /// <summary>採番の結果（ROW_INDEX, RECORD_ID, RECORD_NAME, SAIBAN_RESULT, ZOKUSEI_VALUE_LIST）</summary>
            SaibanResultList,
            /// <summary>ファイル名で見つかった図番（RECORD_ID, RECORD_NAME, KAITEI_NO）</summary>
            SearchResultList,
        }

        /// <summary>状態: 未採番</summary>
        protected const string STATUS_NEW = "0";
        /// <summary>状態: 採番済</summary>
        protected const string STATUS_SAIBAN = "1";
        /// <summary>状態: アップロード済</summary>
        protected const string STATUS_UPLOADED = "2";

        /// <summary>
        /// Each name is at once a DataTable column name, a sheet binding name and a key of
        /// colIdxList, so one name identifies the same column in all three.
        /// </summary>
        private const string COL_RECORD_ID = "RECORD_ID";
        private const string COL_FILE_NAME = "FILE_NAME";
        private const string COL_LOCAL_PATH = "LOCAL_PATH";
        private const string COL_STATUS = "STATUS";
        private const string COL_STATUS_NAME = "STATUS_NAME";
        private const string COL_NO = "NO";
        private const string COL_DELETE = "DELETE";
        private const string COL_SAIBAN_VALUE = "SAIBAN_VALUE";

        /// <summary>
        /// The controls are protected so derived screens can rearrange or reuse them.
        /// </summary>
        protected DmsComboBox Cmb_ZokuseiGroup;
        protected DmsSpread Spd_SaibanList;
        protected DmsButton Btn_CheckinAll;
        protected DmsButton Btn_Close;
        private DmsLabel Lbl_ZokuseiGroup;
        private FlowLayoutPanel Lay_Top;
        private FlowLayoutPanel Lay_Button;

        /// <summary>一覧の右クリックメニュー</summary>
        protected ContextMenuStrip context;

        /// <summary>選んだ属性グループID（開く前に呼び出し元が設定できる。空なら最初のグループ）</summary>
        public string prmZokuseiGroupId { get; set; }

        /// <summary>一覧に出す属性項目</summary>
        protected List<ZokuseiKomoku> _dispColumnList = new List<ZokuseiKomoku>();
        /// <summary>図面区分のマスタ（KOMOKU_ID, KOMOKU_NAME）</summary>
        protected DataTable _valueKbnMainList = new DataTable();
        /// <summary>一度に登録できる行数</summary>
        protected int _maxCount;
        /// <summary>一覧に加えるファイル・図番（RECORD_ID, FILE_NAME, LOCAL_PATH）</summary>
        protected DataTable _searchList;
        /// <summary>列の名前（データテーブルの列名）→ 一覧の列の位置</summary>
        protected Dictionary<string, int> colIdxList = new Dictionary<string, int>();
        /// <summary>図番の列の位置（無ければ -1）と、そのデータテーブルの列名</summary>
        protected int recordNoIdx = -1;
        /// <summary>
        /// Bind name of the record-number attribute, or "" when the group has none. putFileOnRow
        /// copies the record name into it, and saiban exempts it from the required check.
        /// </summary>
        protected string recordNoBindName = "";
        /// <summary>図番（採番値）の列を見せるか</summary>
        protected bool isRecordNameEditable;
        /// <summary>コピーした一行の値（無ければ null）</summary>
        protected object[] copyVal;
        /// <summary>右クリックしたセル（無ければ -1）</summary>
        protected int selRowIdx = -1;
        /// <summary>
        /// Column of the right-clicked cell, paired with selRowIdx. copyCell reads that cell, and
        /// Menu_Opening enables copy cell only when both indexes are 0 or more.
        /// </summary>
        protected int selColIdx = -1;
        /// <summary>コンボボックスを設定中（選択の変更を処理しない）</summary>
        protected bool initFlg;
        /// <summary>登録した図番がある（閉じたとき呼び出し元に更新させる）</summary>
        protected bool isTodoRefresh;

        /// <summary>
        /// InitializeComponent must run first because every handler below attaches to controls it
        /// creates; server access waits for Load.
        /// </summary>
        public G0005_SaibanToroku()
        {
            this.InitializeComponent();
            this.GamenId = DmsCommonConstValue.FormId.G0005P;
            this.Load += new EventHandler(this.G0005_SaibanToroku_Load);
            this.FormClosing += new FormClosingEventHandler(this.G0005_SaibanToroku_FormClosing);
            this.Cmb_ZokuseiGroup.SelectedIndexChanged += new EventHandler(this.Cmb_ZokuseiGroup_SelectedIndexChanged);
            this.Spd_SaibanList.ButtonClicked += new EditorNotifyEventHandler(this.Spd_SaibanList_ButtonClicked);
            this.Spd_SaibanList.CellClick += new CellClickEventHandler(this.Spd_SaibanList_CellClick);
            this.Spd_SaibanList.DragEnter += new DragEventHandler(this.Spd_SaibanList_DragEnter);
            this.Spd_SaibanList.DragDrop += new DragEventHandler(this.Spd_SaibanList_DragDrop);
            this.Btn_CheckinAll.Click += new EventHandler(this.Btn_CheckinAll_Click);
            this.Btn_Close.Click += (s, e) => this.Close();
            // _searchList must exist before any drop, since drag-and-drop fills it.
            this.newSearchList();
        }

        /// <summary>
        /// The spreadsheet is added first and the two bars after it. Docking starts from the last
        /// added control, so the top and bottom bars take their edges and the sheet fills the
        /// middle.
        /// </summary>
        private void InitializeComponent()
        {
            this.Lay_Top = new FlowLayoutPanel { Name = "Lay_Top", Dock = DockStyle.Top, Height = 32, Padding = new Padding(6, 4, 6, 0) };
            this.Lbl_ZokuseiGroup = new DmsLabel { Name = "Lbl_ZokuseiGroup", AutoSize = true, Text = DmsLanguage.GetText("ZOKUSEI_GROUP"), Margin = new Padding(0, 6, 6, 0) };
            this.Cmb_ZokuseiGroup = new DmsComboBox { Name = "Cmb_ZokuseiGroup", Width = 240, DropDownStyle = ComboBoxStyle.DropDownList };
            this.Lay_Top.Controls.Add(this.Lbl_ZokuseiGroup);
            this.Lay_Top.Controls.Add(this.Cmb_ZokuseiGroup);

            this.Spd_SaibanList = new DmsSpread { Name = "Spd_SaibanList", Dock = DockStyle.Fill, AllowDrop = true };
            this.Spd_SaibanList.Sheets.Add(new SheetView());

            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6, 4, 6, 0) };
            this.Btn_Close = new DmsButton { Name = "Btn_Close", Width = 110, Text = DmsLanguage.GetText("CLOSE") };
            this.Btn_CheckinAll = new DmsButton { Name = "Btn_CheckinAll", Width = 110, Text = DmsLanguage.GetText(LabelId.Checkin) };
            this.Lay_Button.Controls.Add(this.Btn_Close);
            this.Lay_Button.Controls.Add(this.Btn_CheckinAll);

            this.panel.Controls.Add(this.Spd_SaibanList);
            this.panel.Controls.Add(this.Lay_Button);
            this.panel.Controls.Add(this.Lay_Top);
            this.ClientSize = new System.Drawing.Size(1100, 520);
            this.Name = "G0005_SaibanToroku";
            this.StartPosition = FormStartPosition.CenterParent;
        }

        private void G0005_SaibanToroku_Load(object sender, EventArgs e)
        {
            try
            {
                // In the designer the server must not be contacted, so Load stops here.
                if (this.DesignMode)
                {
                    return;
                }
                this.SetFormTitle(DmsCommonConstValue.FormId.G0005P);
                // Without initial data the screen cannot build its columns, so it closes.
                if (!this.loadGroup())
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
                this.Close();
            }
        }

        /// <summary>選んでいる属性グループで画面を作り直す（初期データ取得・一覧の作成・初期値・活性）</summary>
        private bool loadGroup()
        {
            // getDispData must come first, because initSpread reads the columns, master and
            // editable flag it loads. initSpread replaces the table; setListData then adds a first
            // row, and setEnabledControl locks cells according to the new rows' states.
            if (!this.getDispData())
            {
                return false;
            }
            this.initSpread();
            this.setListData();
            this.setEnabledControl();
            return true;
        }

        private void G0005_SaibanToroku_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 登録した図番があれば、呼び出し元は一覧を更新する
            if (this.isTodoRefresh)
            {
                // Setting the result during closing covers every way the window can close, whether
                // by the Close button or by the title-bar close.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void Cmb_ZokuseiGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // initFlg is raised while code fills or selects the combo box, so only the user's own
            // choice reloads the screen; a null value means nothing is chosen.
            if (this.initFlg || this.Cmb_ZokuseiGroup.SelectedValue == null)
            {
                return;
            }
            try
            {
                string groupId = this.Cmb_ZokuseiGroup.SelectedValue.ToString();
                // Picking the group that is already loaded does nothing, so its rows survive.
                if (groupId == this.prmZokuseiGroupId)
                {
                    return;
                }
                // The new ID is stored before loading because getDispData sends it. The rebuild
                // then discards the rows typed for the previous group.
                this.prmZokuseiGroupId = groupId;
                this.loadGroup();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 画面の初期データを取得する（属性グループ、一覧に出す属性項目、図面区分、行数の上限）
        /// ※Loadの後で実行される
        /// </summary>
        protected virtual bool getDispData()
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = CustomWebAPI.G0005_Saiban;
                req.ProcId = ProcDefine.INIT;
                req.ProcName = DmsLanguage.GetText(LabelId.GetSaiban);
                req.SetParams(REQ_PARAMS.PROC_TYPE, "INIT");
                req.SetParams(REQ_PARAMS.ZOKUSEI_GROUP_ID, this.prmZokuseiGroupId ?? "");
                // Unlike the later requests, any non-blank message ID counts as failure here, even
                // one that would allow continuing.
                if (!req.DoPostAsync(true).Result || !string.IsNullOrWhiteSpace(req.ResMessageId))
                {
                    return false;
                }
                // The server's group ID replaces the requested one, so an empty request ("") ends
                // with whatever group the server picked.
                this.prmZokuseiGroupId = req.DeserializeObject<string>(RES_PARAMS.ZokuseiGroupId);
                this._dispColumnList = req.DeserializeObject<List<ZokuseiKomoku>>(RES_PARAMS.DispColumnList) ?? new List<ZokuseiKomoku>();
                this._valueKbnMainList = req.DeserializeObject<DataTable>(RES_PARAMS.ValueKbnMainList) ?? new DataTable();
                this._maxCount = req.DeserializeObject<int>(RES_PARAMS.MaxCount);
                // Only the exact string "1" turns the record-name column on; null or any other
                // value hides it.
                this.isRecordNameEditable = "1" == req.DeserializeObject<string>(RES_PARAMS.RecordNameEditable);

                this.setZokuseiGroupCombobox(req);
                // setZokuseiGroupCombobox clears initFlg when it finishes, so the flag is raised
                // again here. This keeps the programmatic selection from triggering
                // SelectedIndexChanged and a second reload.
                this.initFlg = true;
                this.Cmb_ZokuseiGroup.SelectedValue = this.prmZokuseiGroupId ?? "";
                this.initFlg = false;
            }
            return true;
        }

        /// <summary>属性グループのコンボボックスを初期データ（ZokuseiGroupList）で作る</summary>
        protected virtual void setZokuseiGroupCombobox(DmsWebRequest req)
        {
            this.initFlg = true;
            this.Cmb_ZokuseiGroup.FirstBlank = false;
            // initFlg is raised because binding the table can fire SelectedIndexChanged before the
            // screen is ready. ZOKUSEI_GROUP_NAME is what the user sees, and ZOKUSEI_GROUP_ID is
            // the value.
            this.Cmb_ZokuseiGroup.setDataTable(req.DeserializeObject<DataTable>(RES_PARAMS.ZokuseiGroupList),
                "ZOKUSEI_GROUP_NAME", "ZOKUSEI_GROUP_ID");
            this.initFlg = false;
        }

        /// <summary>
        /// 一覧の列を作る: 隠し列（図番ID・ファイルパス・状態）、削除・No・状態、採番ボタン、属性、ファイル名、参照・図面区分・アップロード・チェックイン
        /// </summary>
        protected virtual void initSpread()
        {
            SheetView sheet = this.Spd_SaibanList.ActiveSheet;
            this.Spd_SaibanList.InitializeSpread();
            sheet.RowHeader.Visible = false;
            // With automatic column generation off, only the columns defined below appear, in the
            // order they are added.
            sheet.AutoGenerateColumns = false;
            this.setContextMenu();

            // These are reset because initSpread runs again on every group change.
            this.colIdxList = new Dictionary<string, int>();
            this.recordNoIdx = -1;
            this.recordNoBindName = "";
            var dt = new DataTable();
            int col = 0;
            // Each call appends one sheet column bound to a DataTable column of the same name and
            // records its index; a width of 0 hides the column. Names must be unique, since both
            // Dictionary.Add and DataTable.Columns.Add throw on a duplicate.
            Action<string, string, int, bool> addColumn = (name, header, width, locked) =>
            {
                sheet.ColumnCount = col + 1;
                sheet.ColumnHeader.Cells[0, col].Text = header;
                sheet.BindDataColumn(col, name);
                if (width > 0)
                {
                    sheet.SetColumnWidth(col, width);
                }
                else
                {
                    sheet.Columns[col].Visible = false;
                }
                sheet.Columns[col].Locked = locked;
                dt.Columns.Add(name);
                this.colIdxList.Add(name, col);
                col++;
            };
            // The first three columns are hidden data: the record ID, the local file path and the
            // status code.
            addColumn(COL_RECORD_ID, "", 0, true);
            addColumn(COL_LOCAL_PATH, "", 0, true);
            addColumn(COL_STATUS, "", 0, true);
            addColumn(COL_DELETE, DmsLanguage.GetText(LabelId.S_LABEL_94), 30, false);
            sheet.Columns[this.colIdxList[COL_DELETE]].CellType = new CheckBoxCellType();
            addColumn(COL_NO, DmsLanguage.GetText(LabelId.S_LABEL_175), 30, true);
            addColumn(COL_STATUS_NAME, DmsLanguage.GetText(LabelId.S_LABEL_289), 120, true);
            // Example layout with three attributes: RECORD_ID 0, LOCAL_PATH 1, STATUS 2, DELETE 3,
            // NO 4, STATUS_NAME 5, SAIBAN_VALUE 6, numbering button 7, attributes 8 to 10,
            // FILE_NAME 11, browse 12, KOMOKU_ID_2 13, upload 14, checkin 15. SAIBAN_VALUE gets
            // width 0, and so stays hidden, unless the server allowed it.
            addColumn(COL_SAIBAN_VALUE, DmsLanguage.GetText(LabelId.S_LABEL_433), this.isRecordNameEditable ? 100 : 0, true);

            // Button columns are not bound and have no DataTable column. col is therefore advanced
            // by hand, and only colIdxList knows these columns.
            this.addButtonColumn(sheet, col, DmsLanguage.GetText(LabelId.S_LABEL_10), DmsLanguage.GetText(LabelId.S_LABEL_10));
            this.colIdxList.Add("BTN_SAIBAN", col);
            col++;

            foreach (ZokuseiKomoku zkmk in this._dispColumnList)
            {
                // A leading "*" marks a required attribute in the header.
                string header = ("1" == zkmk.MUST_INPUT_FLG ? "*" : "") + zkmk.ColumnHeaderName();
                // The attribute column is created hidden, and locked when INPUT_DISABLED_FLG is
                // "1"; the lines below then decide its real visibility and width.
                addColumn(zkmk.BindColumnName(), header, 0, zkmk.INPUT_DISABLED_FLG == "1");
                int c = col - 1;
                // The column is shown only when the attribute is required or flagged for this
                // screen; a hidden column keeps width 0.
                bool visible = zkmk.MUST_INPUT_FLG == "1" || zkmk.SAIBAN_DISP_FLG == "1";
                sheet.Columns[c].Visible = visible;
                sheet.Columns[c].Width = visible ? (float)this.getCellDefaultWidth(zkmk, header) : 0;
                sheet.Columns[c].CellType = zkmk.inputZokuseiCellType();
                if (zkmk.IME_MODE != null)
                {
                    sheet.Columns[c].ImeMode = this.SetIme(zkmk);
                }
                // The attribute that is common, system-fixed and of INPUT_TYPE "7" is treated as
                // the record number; if several match, the last one wins.
                if ("1" == zkmk.COMMON_FLG && "1" == zkmk.SYSTEM_FIX_FLG && zkmk.INPUT_TYPE == "7")
                {
                    this.recordNoIdx = c;
                    this.recordNoBindName = zkmk.BindColumnName();
                }
            }

            addColumn(COL_FILE_NAME, DmsLanguage.GetText(LabelId.S_LABEL_110), 100, true);
            this.addButtonColumn(sheet, col, DmsLanguage.GetText(LabelId.S_LABEL_195), DmsLanguage.GetText(LabelId.S_LABEL_195));
            this.colIdxList.Add("BTN_REFERENCE", col);
            col++;

            // KOMOKU_ID_2 is the drawing-class column, editable and bound like the others.
            addColumn("KOMOKU_ID_2", DmsLanguage.GetText(LabelId.S_LABEL_82), 100, false);
            var kbnType = new ComboBoxCellType();
            // ItemData and Items are built from the same rows in the same order, so index i pairs
            // an ID with its name. EditorValue.ItemData makes the cell store the ID rather than
            // the name shown.
            kbnType.ItemData = this._valueKbnMainList.Rows.Cast<DataRow>().Select(r => r["KOMOKU_ID"].ToString()).ToArray();
            kbnType.Items = this._valueKbnMainList.Rows.Cast<DataRow>().Select(r => r["KOMOKU_NAME"].ToString()).ToArray();
            kbnType.EditorValue = EditorValue.ItemData;
            sheet.Columns[col - 1].CellType = kbnType;

            this.addButtonColumn(sheet, col, DmsLanguage.GetText(LabelId.S_LABEL_317), DmsLanguage.GetText(LabelId.S_LABEL_317));
            this.colIdxList.Add("BTN_UPLOAD", col);
            col++;
            this.addButtonColumn(sheet, col, DmsLanguage.GetText(LabelId.S_LABEL_74), DmsLanguage.GetText(LabelId.S_LABEL_74));
            this.colIdxList.Add("BTN_CHECKIN", col);

            // The data source is set last, after every column has been bound by name.
            sheet.DataSource = dt;
        }

        /// <summary>
        /// ボタンの列を位置 col に作る
        /// </summary>
        /// <param name="sheet">シート</param>
        /// <param name="col">列の位置</param>
        /// <param name="header">見出し</param>
        /// <param name="text">ボタンの文字（ButtonClicked でボタンの種類を見分ける）</param>
        protected void addButtonColumn(SheetView sheet, int col, string header, string text)
        {
            // The sheet grows only when col is past its end and never shrinks; the caller advances
            // its own column counter.
            if (sheet.ColumnCount <= col)
            {
                sheet.ColumnCount = col + 1;
            }
            sheet.ColumnHeader.Cells[0, col].Text = header;
            sheet.ColumnHeader.Cells[0, col].HorizontalAlignment = CellHorizontalAlignment.Center;
            // Every cell in the column shows this text, and ButtonClicked tells buttons apart by
            // it, so no two button columns may share a label.
            sheet.Columns[col].CellType = new ButtonCellType { Text = text };
            sheet.Columns[col].Locked = false;
            // Width is the measured text plus 16 pixels, with a minimum of 60: a 70-pixel label
            // gives 86, a 30-pixel label gives 60.
            sheet.SetColumnWidth(col, Math.Max(60, TextRenderer.MeasureText(text, this.Font).Width + 16));
        }

        /// <summary>
        /// 属性の列の既定の幅: 項目の幅（WIDTH）があればそれ、無ければ見出しの文字と入力できる桁数の広い方
        /// </summary>
        protected int getCellDefaultWidth(ZokuseiKomoku zkmk, string headerText)
        {
            // An explicit WIDTH on the attribute wins.
            if (zkmk.WIDTH > 0)
            {
                return zkmk.WIDTH;
            }
            int headerWidth = TextRenderer.MeasureText(headerText ?? "", this.Font).Width + 16;
            int charWidth = TextRenderer.MeasureText("0", this.Font).Width;
            // Input length is capped at 30 characters of the width of "0". Example: LENGTH 50 with
            // a 7-pixel digit gives 30 × 7 + 8 = 218, which beats an 80-pixel header (96 with
            // padding). LENGTH 0 falls back to 100.
            int valueWidth = zkmk.LENGTH > 0 ? Math.Min(zkmk.LENGTH, 30) * charWidth + 8 : 100;
            return Math.Max(headerWidth, valueWidth);
        }

        /// <summary>
        /// 属性の IME_MODE（"1":ひらがな、"2":半角英数、"3":カタカナ、他：制御しない）から列の入力モード
        /// </summary>
        protected ImeMode SetIme(ZokuseiKomoku zkmk)
        {
            switch (zkmk.IME_MODE)
            {
                case "1":
                    return ImeMode.Hiragana;
                case "2":
                    return ImeMode.Off;
                case "3":
                    return ImeMode.Katakana;
                default:
                    return ImeMode.NoControl;
            }
        }

        /// <summary>
        /// 右クリックメニューを作る
        /// </summary>
        protected virtual void setContextMenu()
        {
            // A new menu is built on each rebuild and assigned to the sheet. Item order matters,
            // because Menu_Opening enables the items by index 0 to 6.
            this.context = new ContextMenuStrip();
            this.context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_178), null, new EventHandler(this.openMainFile));
            this.context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_351), null, new EventHandler(this.copyCell));
            this.context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_567), null, new EventHandler(this.copyRow));
            this.context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_568), null, new EventHandler(this.pasteRows));
            this.context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_45), null, new EventHandler(this.addRow));
            this.context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_628), null, new EventHandler(this.openMultiRowDialog));
            this.context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_97), null, new EventHandler(this.deleteRow));
            this.context.Opening += new CancelEventHandler(this.Menu_Opening);
            this.Spd_SaibanList.ContextMenuStrip = this.context;
        }

        /// <summary>
        /// 右クリック時の編集メニューの有効/無効
        /// </summary>
        protected virtual void Menu_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                SheetView sheet = this.Spd_SaibanList.ActiveSheet;
                bool selected = sheet.GetSelections().Length != 0;
                // Open file, copy row and delete need a selection; copy cell needs a clicked data
                // cell; paste needs both a selection and a copied row.
                this.context.Items[0].Enabled = selected;
                this.context.Items[1].Enabled = this.selColIdx > -1 && this.selRowIdx > -1;
                this.context.Items[2].Enabled = selected;
                this.context.Items[3].Enabled = selected && this.copyVal != null;
                // Adding rows, one or several at a time, is offered only while the sheet has fewer
                // rows than _maxCount.
                this.context.Items[4].Enabled = sheet.RowCount < this._maxCount;
                this.context.Items[5].Enabled = sheet.RowCount < this._maxCount;
                this.context.Items[6].Enabled = sheet.RowCount > 0 && selected;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private void Spd_SaibanList_CellClick(object sender, CellClickEventArgs e)
        {
            // Clicking a header clears the remembered cell, which disables copy cell.
            if (e.ColumnHeader || e.RowHeader)
            {
                this.selRowIdx = -1;
                this.selColIdx = -1;
                return;
            }
            this.selRowIdx = e.Row;
            this.selColIdx = e.Column;
            // The active cell is moved to the right-clicked cell so that copyRow and the fallback
            // in selectedRows act on that row.
            if (e.Button == MouseButtons.Right)
            {
                this.Spd_SaibanList.ActiveSheet.SetActiveCell(e.Row, e.Column);
            }
        }

        /// <summary>一覧のデータテーブル</summary>
        private DataTable listTable => (DataTable)this.Spd_SaibanList.ActiveSheet.DataSource;

        /// <summary>選んでいる行（選択範囲が無ければアクティブ行）</summary>
        private List<int> selectedRows()
        {
            SheetView sheet = this.Spd_SaibanList.ActiveSheet;
            // SortedSet merges overlapping ranges and returns the rows in ascending order: ranges
            // 2–3 and 3–5 give 2, 3, 4, 5.
            var rows = new SortedSet<int>();
            foreach (FarPoint.Win.Spread.Model.CellRange range in sheet.GetSelections())
            {
                // A range whose Row is below 0 covers whole columns, so it expands to every row.
                int first = range.Row < 0 ? 0 : range.Row;
                int count = range.Row < 0 ? sheet.RowCount : range.RowCount;
                for (int r = first; r < first + count && r < sheet.RowCount; r++)
                {
                    rows.Add(r);
                }
            }
            // With no selection, the active row is used if it exists.
            if (rows.Count == 0 && sheet.ActiveRowIndex >= 0 && sheet.ActiveRowIndex < sheet.RowCount)
            {
                rows.Add(sheet.ActiveRowIndex);
            }
            return rows.ToList();
        }

        /// <summary>ファイルを開く（選んだ行の採番済の図番のメインファイル）</summary>
        protected void openMainFile(object sender, EventArgs e)
        {
            try
            {
                // Rows with no record ID yet cannot be opened and are dropped, as are duplicates;
                // if none remain, E0010 is shown.
                string[] ids = this.selectedRows().Select(r => this.listTable.Rows[r][COL_RECORD_ID].ToString())
                    .Where(id => !string.IsNullOrWhiteSpace(id)).Distinct().ToArray();
                if (ids.Length == 0)
                {
                    DMSMessageBox.ShowMessage("E0010");
                    return;
                }
                DrawingManagement.Common.DmsCommand.GetInstance().OpenMainFile(this, ids);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>セルの値をクリップボードへコピーする</summary>
        protected void copyCell(object sender, EventArgs e)
        {
            try
            {
                string text = this.Spd_SaibanList.ActiveSheet.Cells[this.selRowIdx, this.selColIdx].Text;
                // Clipboard.SetText throws on an empty string, so an empty cell clears the
                // clipboard instead.
                if (string.IsNullOrEmpty(text))
                {
                    Clipboard.Clear();
                }
                else
                {
                    Clipboard.SetText(text);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>アクティブ行の入力値（属性・図面区分）を覚える</summary>
        protected void copyRow(object sender, EventArgs e)
        {
            try
            {
                // Uses the active row, which a right click has moved to the clicked row.
                int row = this.Spd_SaibanList.ActiveSheet.ActiveRowIndex;
                if (row < 0 || row >= this.listTable.Rows.Count)
                {
                    return;
                }
                // All columns are kept, but pasteRows takes only the input columns, looked up by
                // their position in the table.
                this.copyVal = (object[])this.listTable.Rows[row].ItemArray.Clone();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>覚えた一行の入力値を、選んだ未採番の行に貼り付ける（図番・ファイル・状態は貼らない）</summary>
        protected void pasteRows(object sender, EventArgs e)
        {
            try
            {
                if (this.copyVal == null)
                {
                    return;
                }
                // The pasted columns are the attributes plus the drawing class, limited to those
                // in the table; IDs, file and status are never pasted.
                var inputColumns = this._dispColumnList.Select(z => z.BindColumnName()).Concat(new[] { "KOMOKU_ID_2" })
                    .Where(this.listTable.Columns.Contains).ToList();
                foreach (int row in this.selectedRows())
                {
                    DataRow dataRow = this.listTable.Rows[row];
                    // Rows already numbered or uploaded keep their values.
                    if (dataRow[COL_STATUS].ToString() != STATUS_NEW)
                    {
                        continue;
                    }
                    foreach (string name in inputColumns)
                    {
                        // Values are taken by column ordinal, which lines up while the table has
                        // the layout the row was copied from.
                        dataRow[name] = this.copyVal[this.listTable.Columns[name].Ordinal];
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>行を一行追加する（初期値入り）</summary>
        protected void addRow(object sender, EventArgs e)
        {
            try
            {
                // At the row limit nothing is added and no message is shown.
                this.addNewRows(1);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>追加する行数を尋ねて、その数だけ行を追加する</summary>
        protected void openMultiRowDialog(object sender, EventArgs e)
        {
            try
            {
                // rest is how many more rows are allowed. Maximum is kept at least 1 so the box
                // can hold its Minimum of 1. Example: a limit of 10 with 10 rows gives rest 0, and
                // the 1 the user picks is then refused by addNewRows.
                int rest = this._maxCount - this.Spd_SaibanList.ActiveSheet.RowCount;
                using (var dialog = new System.Windows.Forms.Form())
                {
                    var number = new NumericUpDown { Minimum = 1, Maximum = Math.Max(1, rest), Value = 1, Dock = DockStyle.Top };
                    var ok = new DmsButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                    dialog.Text = DmsLanguage.GetText(LabelId.S_LABEL_628);
                    dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    dialog.ClientSize = new System.Drawing.Size(220, 60);
                    dialog.Controls.Add(number);
                    dialog.Controls.Add(ok);
                    dialog.AcceptButton = ok;
                    // Closing the small dialog in any way other than OK adds nothing; using
                    // disposes it either way.
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        this.addNewRows((int)number.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>選んだ行を削除する</summary>
        protected void deleteRow(object sender, EventArgs e)
        {
            try
            {
                List<int> rows = this.selectedRows();
                // Rows are removed from the bottom up so earlier removals do not shift the rows
                // still to go: a selection of 1 and 3 removes 3, then 1.
                for (int i = rows.Count - 1; i >= 0; i--)
                {
                    this.deleteRow(rows[i], 1);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>行 row から count 行を削除し、No を振り直す</summary>
        protected void deleteRow(int row, int count)
        {
            // The loop stops when rows run out, so only rows that exist are removed.
            for (int i = 0; i < count && row < this.listTable.Rows.Count; i++)
            {
                this.listTable.Rows.RemoveAt(row);
            }
            this.renumber();
        }

        private void renumber()
        {
            for (int r = 0; r < this.listTable.Rows.Count; r++)
            {
                // NO is a 1-based string in table order, rewritten after every add or remove.
                this.listTable.Rows[r][COL_NO] = (r + 1).ToString();
            }
        }

        /// <summary>未採番の行を count 行（上限まで）末尾に加え、初期値を入れる。加えた行の位置を返す</summary>
        private List<int> addNewRows(int count)
        {
            var added = new List<int>();
            // The loop stops at _maxCount: with a limit of 5 and 4 rows, a count of 3 adds one row
            // and returns [4].
            for (int i = 0; i < count && this.listTable.Rows.Count < this._maxCount; i++)
            {
                DataRow row = this.listTable.NewRow();
                row[COL_STATUS] = STATUS_NEW;
                row[COL_STATUS_NAME] = statusName(STATUS_NEW);
                foreach (ZokuseiKomoku zkmk in this._dispColumnList)
                {
                    if (this.listTable.Columns.Contains(zkmk.BindColumnName()))
                    {
                        // Only attributes that have a column receive initial values.
                        row[zkmk.BindColumnName()] = zkmk.GetInitValue();
                    }
                }
                this.listTable.Rows.Add(row);
                // The index of each new row is returned for emptyNewRow and other callers.
                added.Add(this.listTable.Rows.Count - 1);
            }
            this.renumber();
            return added;
        }

        private static string statusName(string status)
        {
            // Any status other than 1 or 2 is shown as not yet numbered.
            switch (status)
            {
                case STATUS_SAIBAN:
                    return DmsLanguage.GetText("SAIBAN_DONE");
                case STATUS_UPLOADED:
                    return DmsLanguage.GetText("UPLOAD_DONE");
                default:
                    return DmsLanguage.GetText("SAIBAN_NOT_YET");
            }
        }

        /// <summary>
        /// 一覧のデータ: 空なら未採番の一行を作り、未採番の行の空の属性に初期値を入れる
        /// </summary>
        protected virtual void setListData()
        {
            // An empty table gets one new row so the user can start typing.
            if (this.listTable.Rows.Count == 0)
            {
                this.addNewRows(1);
            }
            foreach (DataRow row in this.listTable.Rows)
            {
                // Only rows not yet numbered get defaults, and only in empty cells, so typed
                // values and values from the server stay.
                if (row[COL_STATUS].ToString() != STATUS_NEW)
                {
                    continue;
                }
                foreach (ZokuseiKomoku zkmk in this._dispColumnList)
                {
                    string name = zkmk.BindColumnName();
                    if (this.listTable.Columns.Contains(name) && string.IsNullOrEmpty(row[name].ToString()))
                    {
                        row[name] = zkmk.GetInitValue();
                    }
                }
            }
            this.renumber();
        }

        /// <summary>
        /// コントロールの入力活性制御: 更新の権限が無ければ登録できない。採番済の行は属性を変えられない
        /// </summary>
        public virtual void setEnabledControl()
        {
            // Without write access, the whole sheet and the checkin-all button are disabled, which
            // also blocks drops through DragEnter.
            bool writable = this.isAccessWritable();
            this.Btn_CheckinAll.Enabled = writable;
            this.Spd_SaibanList.Enabled = writable;
            SheetView sheet = this.Spd_SaibanList.ActiveSheet;
            // Columns with INPUT_DISABLED_FLG "1" are left out here and stay locked from
            // initSpread.
            var inputColumns = this._dispColumnList.Where(z => z.INPUT_DISABLED_FLG != "1")
                .Select(z => z.BindColumnName()).Where(this.colIdxList.ContainsKey).Select(n => this.colIdxList[n]).ToList();
            for (int r = 0; r < sheet.RowCount && r < this.listTable.Rows.Count; r++)
            {
                bool isNew = this.listTable.Rows[r][COL_STATUS].ToString() == STATUS_NEW;
                foreach (int c in inputColumns)
                {
                    // Cells stay editable only in rows not yet numbered and in visible columns.
                    sheet.Cells[r, c].Locked = !isNew || !sheet.Columns[c].Visible;
                }
            }
        }

        /// <summary>入力エラーの色を消す</summary>
        protected void resetSpreadErrorColor(SheetView sheet)
        {
            for (int r = 0; r < sheet.RowCount; r++)
            {
                for (int c = 0; c < sheet.ColumnCount; c++)
                {
                    // Only cells in the error color are cleared, so other cell colors are kept.
                    if (sheet.Cells[r, c].BackColor == DmsConstColor.ERROR_BACK_COLOR)
                    {
                        sheet.Cells[r, c].BackColor = System.Drawing.Color.Empty;
                    }
                }
            }
        }

        /// <summary>セルを入力エラーの色にして、そのセルに移る</summary>
        protected void setSpreadErrorColor(SheetView sheet, int row, int col)
        {
            sheet.Cells[row, col].BackColor = DmsConstColor.ERROR_BACK_COLOR;
            // Making the cell active scrolls the sheet to it.
            sheet.SetActiveCell(row, col);
        }

        /// <summary>一覧に加えるファイル・図番の表を空にする</summary>
        protected void newSearchList()
        {
            // The column names are the same as in the list, so RECORD_ID, FILE_NAME and LOCAL_PATH
            // can be read by name from both.
            this._searchList = new DataTable();
            this._searchList.Columns.Add(COL_RECORD_ID);
            this._searchList.Columns.Add(COL_FILE_NAME);
            this._searchList.Columns.Add(COL_LOCAL_PATH);
        }

        private void Spd_SaibanList_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, and only while check-in is enabled, that is, while the
            // user may write.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) && this.Btn_CheckinAll.Enabled ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void Spd_SaibanList_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                var paths = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (paths == null)
                {
                    return;
                }
                this.newSearchList();
                // Paths that are not existing files, such as folders, are skipped; each row starts
                // with an empty record ID.
                foreach (string path in paths.Where(File.Exists))
                {
                    this._searchList.Rows.Add("", Path.GetFileName(path), path);
                }
                if (this._searchList.Rows.Count > 0)
                {
                    this.addDragDropFileListToSpread();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 一覧に加えるファイル（_searchList）を行にする: ファイル名で図番が見つかればその図番の行（採番済）、
        /// 見つからなければ未採番の行にファイルを付ける
        /// </summary>
        protected virtual void addDragDropFileListToSpread()
        {
            // The rows are copied first so the loop runs over a fixed set; each file costs one
            // server search.
            foreach (DataRow file in this._searchList.Rows.Cast<DataRow>().ToList())
            {
                string fileName = file[COL_FILE_NAME].ToString();
                string localPath = file[COL_LOCAL_PATH].ToString();
                bool result;
                DataTable found = this.searchSaibanRecordByFileName(fileName, out result);
                // A file whose search failed is skipped, and the remaining files still proceed.
                if (!result)
                {
                    continue;
                }
                // 一覧に在る図番ならその行、無ければファイルの付いていない未採番の行
                int row = found.Rows.Count == 0 ? -1 : this.listTable.Rows.IndexOf(this.listTable.Rows.Cast<DataRow>()
                    .FirstOrDefault(r => r[COL_RECORD_ID].ToString() == found.Rows[0][COL_RECORD_ID].ToString()));
                // A file that needs a new row when the table is full and no new row is free shows
                // E0101 and stops the remaining files. Example: with a limit of 3 and three rows
                // that all have files, the next unmatched file stops the loop.
                if (row < 0 && this.listTable.Rows.Count >= this._maxCount && !this.hasEmptyNewRow())
                {
                    DMSMessageBox.ShowMessage("E0101", DmsLanguage.GetText(LabelId.S_LABEL_45));
                    break;
                }
                this.putFileOnRow(row >= 0 ? row : this.emptyNewRow(), fileName, localPath, found);
            }
            // Locks are recomputed because attached files may have turned rows into numbered ones.
            this.setEnabledControl();
        }

        private bool hasEmptyNewRow()
        {
            // A free row is one that is not yet numbered and has no file.
            return this.listTable.Rows.Cast<DataRow>().Any(r => r[COL_STATUS].ToString() == STATUS_NEW && string.IsNullOrEmpty(r[COL_LOCAL_PATH].ToString()));
        }

        /// <summary>ファイルの付いていない未採番の行（無ければ一行加える）</summary>
        private int emptyNewRow()
        {
            for (int r = 0; r < this.listTable.Rows.Count; r++)
            {
                DataRow row = this.listTable.Rows[r];
                if (row[COL_STATUS].ToString() == STATUS_NEW && string.IsNullOrEmpty(row[COL_LOCAL_PATH].ToString()))
                {
                    return r;
                }
            }
            // One row is appended when none is free. Callers must make sure the limit leaves room,
            // since First throws on an empty list.
            return this.addNewRows(1).First();
        }

        /// <summary>行にファイルを付ける。found に図番があれば行をその図番（採番済）にする</summary>
        private void putFileOnRow(int rowIndex, string fileName, string localPath, DataTable found)
        {
            DataRow row = this.listTable.Rows[rowIndex];
            // The file always replaces whatever file the row had.
            row[COL_FILE_NAME] = fileName;
            row[COL_LOCAL_PATH] = localPath;
            if (found != null && found.Rows.Count > 0)
            {
                // Only the first match is used; the row takes that record's ID and name and counts
                // as numbered.
                row[COL_RECORD_ID] = found.Rows[0][COL_RECORD_ID].ToString();
                row[COL_SAIBAN_VALUE] = found.Rows[0]["RECORD_NAME"].ToString();
                if (this.recordNoBindName != "")
                {
                    row[this.recordNoBindName] = found.Rows[0]["RECORD_NAME"].ToString();
                }
                row[COL_STATUS] = STATUS_SAIBAN;
                row[COL_STATUS_NAME] = statusName(STATUS_SAIBAN);
            }
        }

        /// <summary>
        /// ファイル名（拡張子を除いた名前）と同じ図番を探す
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="result">問い合わせができたか</param>
        /// <returns>見つかった図番（RECORD_ID, RECORD_NAME, KAITEI_NO）。無ければ空の表</returns>
        protected virtual DataTable searchSaibanRecordByFileName(string fileName, out bool result)
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = CustomWebAPI.G0005_Saiban;
                req.ProcId = ProcDefine.Search;
                req.ProcName = DmsLanguage.GetText(LabelId.S_LABEL_195);
                req.SetParams(REQ_PARAMS.PROC_TYPE, "SEARCH_FILE");
                // The extension is dropped before searching: "A-100.dwg" is searched as "A-100".
                req.SetParams(REQ_PARAMS.FILE_NAME, Path.GetFileNameWithoutExtension(fileName ?? ""));
                // Any message, even one that allows continuing, counts as a failed search, and an
                // empty table is returned.
                result = req.DoPostAsync(true).Result && string.IsNullOrWhiteSpace(req.ResMessageId);
                return result ? req.DeserializeObject<DataTable>(RES_PARAMS.SearchResultList) : new DataTable();
            }
        }

        /// <summary>
        /// 一覧のボタン: 採番・参照・アップロード・チェックイン（ボタンの文字で見分ける）
        /// </summary>
        protected virtual void Spd_SaibanList_ButtonClicked(object sender, EditorNotifyEventArgs e)
        {
            try
            {
                // The button's text, not its column, decides the action; it is compared with the
                // same localized labels used to build the columns.
                string button = e.EditingControl.Text;
                SheetView sheet = this.Spd_SaibanList.ActiveSheet;
                DataRow row = this.listTable.Rows[e.Row];
                if (button == DmsLanguage.GetText(LabelId.S_LABEL_10))
                {
                    this.saiban(new List<int> { e.Row });
                }
                else if (button == DmsLanguage.GetText(LabelId.S_LABEL_195))
                {
                    using (var dialog = new OpenFileDialog())
                    {
                        if (dialog.ShowDialog(this) != DialogResult.OK)
                        {
                            return;
                        }
                        // result starts true so that rows already numbered, which are not
                        // searched, are not treated as failed.
                        bool result = true;
                        string fileName = Path.GetFileName(dialog.FileName);
                        // Only a row not yet numbered is matched against existing records by file
                        // name; other rows simply get the new file.
                        DataTable found = row[COL_STATUS].ToString() == STATUS_NEW ? this.searchSaibanRecordByFileName(fileName, out result) : null;
                        if (found != null && !result)
                        {
                            return;
                        }
                        this.putFileOnRow(e.Row, fileName, dialog.FileName, found);
                        this.setEnabledControl();
                    }
                }
                else if (button == DmsLanguage.GetText(LabelId.S_LABEL_317) || button == DmsLanguage.GetText(LabelId.S_LABEL_74))
                {
                    this.Cmb_ZokuseiGroup.ResetErrorColor();
                    this.resetSpreadErrorColor(sheet);
                    var files = new List<DmsFileUploadItem>();
                    // A row with a file is uploaded first; a checkin on a row without a file goes
                    // straight to checkin.
                    if (!string.IsNullOrWhiteSpace(row[COL_LOCAL_PATH].ToString()))
                    {
                        files.Add(new DmsFileUploadItem(row) { Drag_Drop_Flag = "0" });
                    }
                    else if (button == DmsLanguage.GetText(LabelId.S_LABEL_317))
                    {
                        this.setSpreadErrorColor(sheet, e.Row, this.colIdxList[COL_FILE_NAME]);
                        // An upload without a file marks the file-name cell and throws; the catch
                        // below shows the message.
                        throw new LogicException("E0002", sheet.ColumnHeader.Cells[0, this.colIdxList[COL_FILE_NAME]].Text);
                    }
                    // This uploads without checking in; any failure in the pre-upload check or in
                    // the upload stops before checkin.
                    if (files.Count > 0 && (!this.checkBeforeUpload(button, files) || !this.uploadFile(button, files, false)))
                    {
                        return;
                    }
                    // Checkin uses the row's record ID, and checkInRecord removes the row when it
                    // succeeds.
                    if (button == DmsLanguage.GetText(LabelId.S_LABEL_74) && this.checkInRecord(row[COL_RECORD_ID].ToString()))
                    {
                        this.isTodoRefresh = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 行を採番する: 必須の属性を確かめ、属性値を送って図番を払い出してもらう
        /// </summary>
        private void saiban(List<int> rows)
        {
            SheetView sheet = this.Spd_SaibanList.ActiveSheet;
            this.resetSpreadErrorColor(sheet);
            var items = new List<DmsSaibanItem>();
            var rowIndexes = new List<int>();
            foreach (int r in rows)
            {
                DataRow row = this.listTable.Rows[r];
                // Rows already numbered or uploaded are skipped silently.
                if (row[COL_STATUS].ToString() != STATUS_NEW)
                {
                    continue;
                }
                var values = new List<DmsSaibanItem.ZokuseiValue>();
                foreach (ZokuseiKomoku zkmk in this._dispColumnList)
                {
                    string name = zkmk.BindColumnName();
                    // Values are read from the sheet cells by column index.
                    string value = sheet.Cells[r, this.colIdxList[name]].Value?.ToString() ?? "";
                    // The record-number attribute is exempt because the server assigns it. The
                    // first empty required value marks its cell and throws, so nothing is sent for
                    // any row.
                    if (zkmk.MUST_INPUT_FLG == "1" && name != this.recordNoBindName && string.IsNullOrWhiteSpace(value))
                    {
                        this.setSpreadErrorColor(sheet, r, this.colIdxList[name]);
                        throw new LogicException("E0002", zkmk.ColumnHeaderName());
                    }
                    values.Add(new DmsSaibanItem.ZokuseiValue { ZOKUSEI_GROUP_ID = zkmk.ZOKUSEI_GROUP_ID, ZOKUSEI_KOMOKU_ID = zkmk.ZOKUSEI_KOMOKU_ID, ZOKUSEI_VALUE = value });
                }
                // New records carry empty IDs and revision "0"; OI_NO carries the row index as
                // text.
                items.Add(new DmsSaibanItem { RECORD_ID = "", KAITEI_NO = "0", FILE_ID = "", OI_NO = r.ToString(), ZOKUSEI_VALUE_LIST = values });
                rowIndexes.Add(r);
            }
            // E0090 is shown when no selected row still needs a number.
            if (items.Count == 0)
            {
                DMSMessageBox.ShowMessage("E0090");
                return;
            }
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = CustomWebAPI.G0005_Saiban;
                req.ProcId = ProcDefine.PROC_SAIBAN;
                req.ProcName = DmsLanguage.GetText(LabelId.S_LABEL_10);
                req.SetParams(REQ_PARAMS.PROC_TYPE, "SAIBAN");
                req.SetParams(REQ_PARAMS.ZOKUSEI_GROUP_ID, this.prmZokuseiGroupId ?? "");
                req.SetParams(REQ_PARAMS.SAIBAN_LIST, items);
                // A continuable message still lets the results be applied.
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return;
                }
                DataTable regList = req.DeserializeObject<DataTable>(RES_PARAMS.SaibanResultList);
                this.setSaibanResultData(regList);
            }
            this.setEnabledControl();
        }

        /// <summary>
        /// 採番の結果を一覧に書く（行は ROW_INDEX、採番できた行 SAIBAN_RESULT="1" は図番と状態、属性値）
        /// </summary>
        protected virtual void setSaibanResultData(DataTable regList)
        {
            var errors = new List<DmsRecordFile>();
            foreach (DataRow result in regList.Rows)
            {
                // ROW_INDEX is parsed as an index into the list's rows, so rows must not move
                // between sending and applying.
                int r = int.Parse(result["ROW_INDEX"].ToString());
                DataRow row = this.listTable.Rows[r];
                if (result["SAIBAN_RESULT"].ToString() != "1")
                {
                    // A failed row is reported by its NO, e.g. "3" for index 2, with the server's
                    // message ID.
                    errors.Add(new DmsRecordFile { RECORD_NAME = row[COL_NO].ToString(), MessageId = result["MESSAGE_ID"].ToString() });
                    continue;
                }
                row[COL_RECORD_ID] = result[COL_RECORD_ID].ToString();
                row[COL_SAIBAN_VALUE] = result["RECORD_NAME"].ToString();
                row[COL_STATUS] = STATUS_SAIBAN;
                row[COL_STATUS_NAME] = statusName(STATUS_SAIBAN);
                // Attribute values that come back with the result go into their matching columns;
                // values for columns not in the table are ignored.
                if (result.Table.Columns.Contains("ZOKUSEI_VALUE_LIST") && result["ZOKUSEI_VALUE_LIST"] is DataTable values)
                {
                    foreach (DataRow value in values.Rows)
                    {
                        // The column name is rebuilt from the group and item IDs through a
                        // temporary ZokuseiKomoku, so it matches the names used in initSpread.
                        string name = new ZokuseiKomoku { ZOKUSEI_GROUP_ID = value["ZOKUSEI_GROUP_ID"].ToString(), ZOKUSEI_KOMOKU_ID = value["ZOKUSEI_KOMOKU_ID"].ToString() }.BindColumnName();
                        if (this.listTable.Columns.Contains(name))
                        {
                            row[name] = value["ZOKUSEI_VALUE"].ToString();
                        }
                    }
                }
                // A record now exists on the server, so the caller must refresh even if the window
                // is closed without a checkin.
                this.isTodoRefresh = true;
            }
            if (errors.Count > 0)
            {
                // All failures are shown together after the successful rows have been applied.
                DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText(LabelId.S_LABEL_10), errors);
            }
        }

        /// <summary>
        /// アップロードの前に確かめる: 行が採番済で、ファイルがあること
        /// </summary>
        /// <param name="procName">処理名（ボタンの文字）</param>
        /// <param name="fileList">アップロードするファイル</param>
        protected bool checkBeforeUpload(string procName, List<DmsFileUploadItem> fileList)
        {
            var errors = new List<DmsRecordFile>();
            foreach (DmsFileUploadItem item in fileList)
            {
                string name = Path.GetFileName(item.LocalPath ?? "");
                // A row without a record cannot take a file (E0090); a local file that no longer
                // exists gives E0099.
                if (string.IsNullOrWhiteSpace(item.RECORD_ID))
                {
                    errors.Add(new DmsRecordFile { FILE_NAME = name, MessageId = "E0090" });
                }
                else if (!File.Exists(item.LocalPath))
                {
                    errors.Add(new DmsRecordFile { FILE_NAME = name, MessageId = "E0099" });
                }
            }
            // All problems are shown at once, and nothing is uploaded if any were found.
            if (errors.Count > 0)
            {
                DMSMessageBox.ShowProccessErrorBulk(procName, errors);
                return false;
            }
            return true;
        }

        /// <summary>
        /// ファイルを図番のメインファイルとしてアップロードし、行をアップロード済にする
        /// </summary>
        /// <param name="procName">処理名（ボタンの文字）</param>
        /// <param name="fileList">アップロードするファイル</param>
        /// <param name="isCheckIn">アップロードに続けてチェックインするか</param>
        protected bool uploadFile(string procName, List<DmsFileUploadItem> fileList, bool isCheckIn)
        {
            foreach (DmsFileUploadItem item in fileList)
            {
                // Example: "C:\work\B-1.pdf" gives FILE_NAME "B-1" and DOC_KIND_KBN ".pdf"; every
                // file is sent as its record's main file.
                item.FILE_NAME = Path.GetFileNameWithoutExtension(item.LocalPath);
                item.FileName = item.FILE_NAME;
                item.DOC_KIND_KBN = Path.GetExtension(item.LocalPath);
                item.MAIN_FILE_FLG = "1";
            }
            List<DmsRecordFile> uploaded;
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.DmsFile;
                req.ProcName = procName;
                req.SetParams("ProcType", "UPLOAD");
                // The upload is waited on; a message that does not allow continuing means nothing
                // is applied.
                if (!req.FileuploadAsync(fileList, true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                uploaded = req.DeserializeObject<List<DmsRecordFile>>("UploadedFiles");
                var failed = req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");
                if (failed.Count > 0)
                {
                    DMSMessageBox.ShowProccessErrorBulk(procName, failed);
                }
                // Rows whose record appears in UploadedFiles become uploaded and lose their local
                // path, so a later checkin-all does not upload them again.
                foreach (DataRow row in this.listTable.Rows)
                {
                    if (uploaded.Any(f => f.RECORD_ID == row[COL_RECORD_ID].ToString()))
                    {
                        row[COL_STATUS] = STATUS_UPLOADED;
                        row[COL_STATUS_NAME] = statusName(STATUS_UPLOADED);
                        row[COL_LOCAL_PATH] = "";
                    }
                }
                // On a partial failure, the rows that succeeded are still updated, but false is
                // returned, which stops any following checkin.
                if (failed.Count > 0)
                {
                    return false;
                }
            }
            if (isCheckIn)
            {
                // With isCheckIn, the distinct IDs that were actually uploaded are checked in.
                return this.checkInRecord(string.Join(",", uploaded.Select(f => f.RECORD_ID).Distinct()));
            }
            return true;
        }

        /// <summary>
        /// 図番（カンマ区切り）をチェックインする（採番で作られた図番は登録者がチェックアウトしている）
        /// </summary>
        protected bool checkInRecord(string recordIds)
        {
            // The IDs arrive as one comma-separated string and are filtered by DelDupOrBlank;
            // E0090 is shown when none remain.
            string[] ids = DrawingManagement.Common.DmsCommand.DelDupOrBlank((recordIds ?? "").Split(','));
            if (ids.Length == 0)
            {
                DMSMessageBox.ShowMessage("E0090");
                return false;
            }
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.DmsFile;
                req.ProcName = DmsLanguage.GetText(LabelId.Checkin);
                req.SetParams("ProcType", "CHECKIN");
                req.SetParams("RECORD_ID_LIST", ids);
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                // Any per-record error returns false without removing any row, including rows
                // whose records did check in.
                if (errors.Count > 0)
                {
                    DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText(LabelId.Checkin), errors);
                    return false;
                }
            }
            var checkedIn = new HashSet<string>(ids);
            // Rows are removed from the bottom up so the indexes stay valid.
            for (int r = this.listTable.Rows.Count - 1; r >= 0; r--)
            {
                // チェックインした行は登録が済んだので一覧から外す
                if (checkedIn.Contains(this.listTable.Rows[r][COL_RECORD_ID].ToString()))
                {
                    this.listTable.Rows.RemoveAt(r);
                }
            }
            this.renumber();
            this.isTodoRefresh = true;
            return true;
        }

        /// <summary>
        /// 一括チェックイン: 採番済・アップロード済の行のファイルをアップロードしてチェックインし、画面を閉じる
        /// </summary>
        protected virtual void Btn_CheckinAll_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = this.Spd_SaibanList.ActiveSheet;
                this.resetSpreadErrorColor(sheet);
                var files = new List<DmsFileUploadItem>();
                var ids = new List<string>();
                foreach (DataRow row in this.listTable.Rows)
                {
                    string status = row[COL_STATUS].ToString();
                    // Rows not yet numbered are left out, since they need numbering first.
                    if (status != STATUS_SAIBAN && status != STATUS_UPLOADED)
                    {
                        continue;
                    }
                    // Rows with a pending file are uploaded first; rows already uploaded go to
                    // checkin directly.
                    if (!string.IsNullOrWhiteSpace(row[COL_LOCAL_PATH].ToString()))
                    {
                        files.Add(new DmsFileUploadItem(row) { Drag_Drop_Flag = "0" });
                    }
                    // IDs are collected before the upload so every numbered row is checked in
                    // together.
                    ids.Add(row[COL_RECORD_ID].ToString());
                }
                if (ids.Count == 0)
                {
                    DMSMessageBox.ShowMessage("E0090");
                    return;
                }
                // Nothing is checked in if any pre-upload check or upload fails.
                if (files.Count > 0 && (!this.checkBeforeUpload(this.Btn_CheckinAll.Text, files) || !this.uploadFile(this.Btn_CheckinAll.Text, files, false)))
                {
                    return;
                }
                // After a successful checkin the screen closes; isTodoRefresh, set by
                // checkInRecord, makes it return OK.
                if (this.checkInRecord(string.Join(",", ids)))
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
    }
}
