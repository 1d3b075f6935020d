/*
 * Extends the base numbering-and-registration window with a spreadsheet layout, default product
 * values and an extra publishing path for users flagged by SystemVariable.IsExternalUser.
 * getDispData runs a folder check for those users, then the base load, then a server request for
 * the common attribute group and product item. initSpread builds the sheet columns and records
 * each column's index in colIdxList, which later handlers use for cell lookups. After numbering,
 * setSaibanResultData carries the product value forward and, for those users, sends the numbered
 * records to PublishFolderId. The check-in handlers validate rows, upload files, check records in
 * and start PDF conversion when HasCadConvertFiles finds convertible files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Window;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Stec.Common.Exception;
using System.Linq;
using DrawingManagementCommon.Error;
using System.IO;
using DrawingManagementCommon.Data;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// Most overrides call the base implementation and then adjust its result, so the base class
    /// still drives loading, numbering and uploads.
    /// </summary>
    public class G0005P_SaibanToroku : DrawingManagement.Window.G0005_SaibanToroku
    {
        /* 共通属性グループID */
        private string commonZokuseiGroupId;
        /* 製品属性項目ID */
        private string seihinZokuseiKomokuId;

        /// <summary>
        /// Read once in the constructor from SystemVariable.IsExternalUser; every external-user
        /// branch in this class tests this copy.
        /// </summary>
        private bool isGaibuUser;
        /// <summary>
        /// Set to false in the constructor.
        /// </summary>
        private bool isCloseType;
        /// <summary>
        /// True only while addDragDropFileListToSpread runs the base drop handling, after the whole
        /// drop list has passed checkGaibuUserDisp; searchSaibanRecordByFileName then skips its own
        /// per-file check.
        /// </summary>
        private bool isPreCheckComp;

        /// <summary>
        /// Rows returned by the INIT check in checkGaibuUserDisp; setZokuseiGroupCombobox uses them
        /// as the group combo items for external users.
        /// </summary>
        private DataTable publishZokuseiGroup;

        /// <summary>
        /// Group ID from the first row of publishZokuseiGroup; getDispData requires it to equal
        /// prmZokuseiGroupId after the base load.
        /// </summary>
        private string publishZokuseiGroupId;

        /// <summary>
        /// For external users this must be set before the form loads; getDispData shows E0101 and
        /// stops when it is null or whitespace. It is sent as FolderId in both the check and the
        /// publish requests.
        /// </summary>
        public string PublishFolderId { get; set; }

        /// <summary>
        /// Filled on the first HasCadConvertFiles call and reused afterwards; it stays null if the
        /// fetch fails, so the fetch is tried again next time.
        /// </summary>
        List<string> convExtensions;

        private System.ComponentModel.IContainer components = null;

        /// <summary>リクエストパラメータ</summary>
        protected enum REQ_PARAMS_P
        {
            /// <summary>共通属性グループID</summary>
            CommonZokuseiGroupId = 0,
            /// <summary>製品属性項目ID</summary>
            SeihinZokuseiKomokuId,
            /// <summary>前回選択製品</summary>
            PreSeihinValue,
            /// <summary>公開対象名</summary>
            TargetName,

            // 公開フォルダ属性グループ一覧
            PublishGroupInfo,
            // 未公開操作タイプ
            NGCheckType,
            // 未公開図番リスト
            DispNGList,
            // 公開済み図番リスト
            DispClearList,
        }


        /// <summary>
        /// Column positions inside each row of listConfAryBf; initSpread reads every setting
        /// through these indices.
        /// </summary>
        protected enum listConfIdx
        {
            KOMOKU_ID = 0, //項目ID
            LABEL_ID = 1, //項目名
            INPUT_TYPE = 2, //入力タイプ
            WIDTH = 3, //項目幅
            VISIBLE = 4, //表示有無
            LOCKED = 5, //ロック有無
        }

        // 列
        protected enum COLUMNS
        {
            /// <summary>
            /// Member names here are used as keys, both in colIdxList and as bound column names;
            /// the numeric enum values are not sheet column indices.
            /// </summary>
            DELETE,
            NO,
            STATUS,
            STATUS_NAME,
            BTN_SAIBAN,
            BTN_REFERENCE,
            BTN_UPLOAD,
            BTN_CHECKIN,
            SAIBAN_VALUE,
        }

        // コンテキストメニュー
        protected enum CONTEXT_MENU
        {
            /// <summary>
            /// The order must match the insertion order in setContextMenu, separators included,
            /// because Menu_Opening indexes context.Items with these values.
            /// </summary>
            OPEN_FILE,
            BORDER0,
            COPY_CELL,
            COPY_ROW,
            PASTE_ROW,
            BORDER1,
            ADD_ROW,
            ADD_MULTI_ROW,
            DEL_ROW,
            DEL_SELECT_ROW,
        }

        /// <summary>
        /// Sent as text in the PROC_TYPE parameter so the shared G0005_Saiban API can tell the
        /// check, init and publish calls apart.
        /// </summary>
        enum PROC_TYPE_PARKING
        {
            INIT_PARKING,
            CHECK_NG_PARKING,
            PUBLISH_PARKING
        }

        /// <summary>
        /// Selects what checkGaibuUserDisp sends and how it reads the reply: INIT also loads the
        /// publish group, REF_FILE checks one file name, and DROP_LIST filters the current
        /// _searchList.
        /// </summary>
        private enum NG_CHECK_TYPE
        {
            INIT,
            DROP_LIST,
            REF_FILE
        }

        /* パーキングカルテ用テーブル定義 */
        protected string[,] listConfAryBf = new string[,] {
            // 0:項目ID(紐づけ先列名), 1:項目名, 2:入力タイプ(CheckBox or なし), 3:項目幅, 4:表示有無(1か0), 5:ロック有無(1か0)
            { string.Format("{0}", TBW_RECORD.RECORD_ID), "", DmsZokuseiType.STRING.ToString(), "0", "0", "1" },
            { string.Format("{0}", TBW_RECORD.RECORD_NAME), "", DmsZokuseiType.STRING.ToString(), "0", "0", "1"},
            { string.Format("{0}",TBW_FILE.FILE_ID), "", DmsZokuseiType.STRING.ToString(), "0", "0", "1"},
            { string.Format("{0}",TBW_FILE.FILE_SEQ), "", DmsZokuseiType.STRING.ToString(), "0", "0", "1"},
            { string.Format("{0}",TBW_FILE.REVISION_NO), "", DmsZokuseiType.STRING.ToString(), "0", "0", "1"},
            { string.Format("{0}",TBW_FILE.UPLOAD_FLAG), "", DmsZokuseiType.STRING.ToString(), "0", "0", "1"},
            { "LOCAL_PATH", "", DmsZokuseiType.STRING.ToString(), "0", "0", "1"},
            { string.Format("{0}",COLUMNS.STATUS), "", DmsZokuseiType.STRING.ToString(), "0", "0", "1"},
            { string.Format("{0}",COLUMNS.DELETE), LabelId.S_LABEL_94.ToString(),
              DmsZokuseiType.CHECKBOX.ToString(), "30", "1", "0"},
            { string.Format("{0}",COLUMNS.NO), LabelId.S_LABEL_175.ToString(), DmsZokuseiType.STRING.ToString(),
              "30", "1", "1"},
            { string.Format("{0}",COLUMNS.STATUS_NAME), LabelId.S_LABEL_289.ToString(), DmsZokuseiType.STRING.ToString(),
              "200", "1", "1"},
            { string.Format("{0}",COLUMNS.SAIBAN_VALUE), LabelId.S_LABEL_433.ToString(), DmsZokuseiType.STRING.ToString(),
              "100", "1", "1"}
        };
        /// <summary>
        /// Reads the external-user flag before InitializeComponent, so the flag is already set when
        /// the later load steps run.
        /// </summary>
        public G0005P_SaibanToroku() : base()
        {

            isGaibuUser = DrawingManagementParking.Data.SystemVariable.IsExternalUser;

            isCloseType = false;
            isPreCheckComp = false;

            InitializeComponent();
        }

        /// <summary>
        /// 画面の初期データを取得する
        /// ※Loadの後で実行される
        /// </summary>
        protected override bool getDispData()
        {
            // Stays false unless the INIT_PARKING request at the end succeeds without a message
            // ID.
            bool ret = false;

            // This check must run before base.getDispData: the INIT call to checkGaibuUserDisp
            // sets base.prmZokuseiGroupId, so the base load uses the publish group.
            if (isGaibuUser)
            {
                // 公開フォルダIDが設定されていない
                if (string.IsNullOrWhiteSpace(PublishFolderId))
                {
                    var msgId = "E0101";
                    object[] parm = { DmsLanguage.GetText(LabelId.S_LABEL_199) };
                    DMSMessageBox.ShowMessage(msgId, parm);
                    return false;
                }

                // checkGaibuUserDisp has already shown its own message on failure, so nothing more
                // is shown here.
                if (!checkGaibuUserDisp(NG_CHECK_TYPE.INIT))
                {
                    return false;
                }
            }

            ret = base.getDispData();

            if (!ret)
            {
                return ret;
            }

            // 公開先がパーキングカルテと違う場合
            if (isGaibuUser)
            {
                // Catches the case where the base load switched to a group other than the one the
                // publish folder reported; the same E0101 message as the missing-folder case is
                // shown.
                if (publishZokuseiGroupId != prmZokuseiGroupId)
                {
                    var msgId = "E0101";
                    object[] parm = { DmsLanguage.GetText(LabelId.S_LABEL_199) };
                    DMSMessageBox.ShowMessage(msgId, parm);

                    return false;
                }
            }

            // Reset so that a failed post or a response carrying a message ID makes the method
            // return false.
            ret = false;
            using (var dmsWebRequest = new DmsWebRequest(this))
            {
                dmsWebRequest.WebAPI = CustomWebAPI.G0005_Saiban;
                dmsWebRequest.ProcId = ProcDefine.INIT;
                dmsWebRequest.ProcName = DmsLanguage.GetText(LabelId.S_LABEL_99);
                dmsWebRequest.SetParams(G0005_SaibanToroku.REQ_PARAMS.PROC_TYPE,
                    PROC_TYPE_PARKING.INIT_PARKING.ToString());

                // The Result call blocks the UI thread until the post finishes.
                var task = dmsWebRequest.DoPostAsync(true);
                if (task.Result)
                {
                    if (string.IsNullOrWhiteSpace(dmsWebRequest.ResMessageId))
                    {
                        // 共通属性が帰ってくる
                        commonZokuseiGroupId = dmsWebRequest.DeserializeObject<string>(REQ_PARAMS_P.CommonZokuseiGroupId.ToString());

                        // 製品属性にデフォルトを仕込む
                        seihinZokuseiKomokuId = dmsWebRequest.DeserializeObject<string>(REQ_PARAMS_P.SeihinZokuseiKomokuId.ToString());

                        // When this value is not blank, it becomes the initial value of the
                        // product column for new rows.
                        string preSeihinValue = dmsWebRequest.DeserializeObject<string>(REQ_PARAMS_P.PreSeihinValue.ToString());

                        if (!string.IsNullOrWhiteSpace(preSeihinValue))
                        {
                            // Changes INIT on the matching ZokuseiKomoku in _dispColumnList;
                            // setListData later reads it back through GetInitValue.
                            setSeihinData(preSeihinValue, commonZokuseiGroupId, seihinZokuseiKomokuId, this._dispColumnList);
                        }

                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 画面の初期化
        /// </summary>
        protected override void initSpread()
        {
            // Builds every column in a fixed order. The 12 listConfAryBf entries take columns
            // 0–11, the numbering button 12, and the attribute columns start at 13. Next come the
            // file name, reference button, drawing-kind combo, upload button and check-in button.
            // With 3 attribute columns these fall at 16 to 20.
            var sheet = Spd_SaibanList.ActiveSheet;

            // Stays -1 if no attribute column matches the condition in the attribute loop;
            // registerSaibanFolderList reads record names from this column.
            recordNoIdx = -1;
            recordNoBindName = "";

            // 初期化
            sheet.ClearRange(0, 0, sheet.Rows.Count, sheet.Columns.Count, false);

            //行番号を非表示にします。
            sheet.RowHeader.Visible = false;

            // The same assignment appears again further down; the second one does not change the
            // value.
            Spd_SaibanList.PaintSelectionHeader = false;
            Spd_SaibanList.SelectionBlockOptions = SelectionBlockOptions.Cells;

            // 列名の自動生成を無効にする
            sheet.AutoGenerateColumns = false;

            // ロック背景色
            sheet.LockBackColor = System.Drawing.Color.LightGray;

            // コンテキストメニューをセット
            setContextMenu();

            //Spdのクリップボードを有効化
            Spd_SaibanList.AutoClipboard = true;

            //キーボードの「Ctrl + V」を、文字列ペーストに変更
            var imap = this.Spd_SaibanList.GetInputMap(InputMapMode.WhenFocused);
            // Together with the key map below, copy, cut and paste with Ctrl handle plain text and
            // skip hidden columns, so the eight hidden leading columns are not part of the
            // clipboard text.
            Spd_SaibanList.ClipboardOptions = ClipboardOptions.NoHeaders;
            imap.Put(new Keystroke(Keys.V, Keys.Control), SpreadActions.ClipboardPasteAsStringSkipHidden);
            imap.Put(new Keystroke(Keys.C, Keys.Control), SpreadActions.ClipboardCopyAsStringSkipHidden);
            imap.Put(new Keystroke(Keys.X, Keys.Control), SpreadActions.ClipboardCutAsStringSkipHidden);

            // 画面情報からデータテーブルカラムのインデックスへの変換表を初期化
            colIdxList = new Dictionary<string, int>();

            // Declared outside the first loop because it keeps counting across every section and
            // always holds the next free column index.
            int lastCol;

            // The sheet binds to this table. Only data columns are added here and button columns
            // are left out, so table column positions differ from sheet column indices; lookups
            // must go through colIdxList.
            DataTable dt = new DataTable();

            Spd_SaibanList.PaintSelectionHeader = false;

            //ヘッダー設定
            EnhancedColumnHeaderRenderer enhancedColumnHeaderRenderer =
                new EnhancedColumnHeaderRenderer(System.Drawing.SystemColors.Control,
                                                 System.Drawing.SystemColors.Control,
                                                 System.Drawing.SystemColors.ControlDark,
                                                 System.Drawing.SystemColors.Control,
                                                 System.Drawing.SystemColors.Control,
                                                 System.Drawing.SystemColors.Control,
                                                 false);
            enhancedColumnHeaderRenderer.VisualStyles = FarPoint.Win.VisualStyles.Off;
            sheet.ColumnHeader.DefaultStyle.Renderer = enhancedColumnHeaderRenderer;


            // パーキングカルテ専用に初期列を作成する
            for (lastCol = 0; lastCol < listConfAryBf.GetLength(0); lastCol++)
            {
                // The column count grows one column at a time, so each index is valid before its
                // properties are set.
                sheet.ColumnCount = lastCol + 1;

                // WIDTH is parsed only for visible entries; hidden entries carry "0" and are
                // simply hidden.
                if (listConfAryBf[lastCol, (int)listConfIdx.VISIBLE].Equals("1"))
                {
                    sheet.ColumnHeader.Cells[0, lastCol].Text = DmsLanguage.GetText(listConfAryBf[lastCol, (int)listConfIdx.LABEL_ID]);
                    sheet.ColumnHeader.Cells[0, lastCol].HorizontalAlignment = CellHorizontalAlignment.Left;

                    sheet.SetColumnWidth(lastCol, int.Parse(listConfAryBf[lastCol, (int)listConfIdx.WIDTH]));
                }
                else
                {
                    sheet.Columns[lastCol].Visible = false;
                }

                if (listConfAryBf[lastCol, (int)listConfIdx.LOCKED].Equals("1"))
                {
                    sheet.Columns[lastCol].Locked = true;

                    sheet.Columns[lastCol].LockBackColor = DmsConstColor.SPREAD_NOT_INPUT_BACK_COLOR;
                }
                else
                {
                    sheet.Columns[lastCol].Locked = false;
                }

                // The numbering value column is locked even though its config entry already locks
                // it, and it is hidden when isRecordNameEditable is false.
                if (listConfAryBf[lastCol, (int)listConfIdx.KOMOKU_ID].Equals($"{COLUMNS.SAIBAN_VALUE}"))
                {
                    sheet.Columns[lastCol].Locked = true;

                    if(!isRecordNameEditable)
                    {
                        sheet.Columns[lastCol].Visible = false;
                    }
                }

                // セルタイプを設定
                switch (listConfAryBf[lastCol, (int)listConfIdx.INPUT_TYPE])
                {
                    case "CheckBox":
                        sheet.Columns[lastCol].CellType = new CheckBoxCellType();
                        sheet.Columns[lastCol].HorizontalAlignment = CellHorizontalAlignment.Center;
                        break;
                }

                // データバインドを行います。
                sheet.BindDataColumn(lastCol, listConfAryBf[lastCol, (int)listConfIdx.KOMOKU_ID]);

                // データテーブル
                dt.Columns.Add(new DataColumn(listConfAryBf[lastCol, (int)listConfIdx.KOMOKU_ID]));

                // Dictionary.Add throws on a duplicate key, so no two columns may share a
                // KOMOKU_ID or bind name.
                colIdxList.Add(listConfAryBf[lastCol, (int)listConfIdx.KOMOKU_ID], lastCol);
            }

            // ボタン列
            addButtonColumn(sheet, lastCol, DmsLanguage.GetText(LabelId.S_LABEL_10), DmsLanguage.GetText(LabelId.S_LABEL_10));
            colIdxList.Add($"{COLUMNS.BTN_SAIBAN}", lastCol);
            lastCol++;

            // 属性列
            foreach (ZokuseiKomoku zkmk in _dispColumnList)
            {
                // The first column number that meets this condition is stored in recordNoIdx, and
                // a later matching attribute overwrites it.
                if ("1" == zkmk.COMMON_FLG && "1" == zkmk.SYSTEM_FIX_FLG && zkmk.INPUT_TYPE == "7") // 共通フラグ、システム固定フラグがどちらも1、入力タイプが図番の時
                {
                    recordNoIdx = lastCol;
                    recordNoBindName = zkmk.BindColumnName();
                }

                // The attribute is shown only when its width is non-zero and it is either required
                // or flagged SAIBAN_DISP_FLG. An input type "11" attribute gets width 0, so it is
                // always hidden.
                sheet.ColumnCount = lastCol + 1;
                // 工番出力元は非表示
                if (zkmk.INPUT_TYPE == "11")
                {
                    sheet.Columns[lastCol].Width = 0;
                }
                else
                {
                    sheet.Columns[lastCol].Width = 100;
                }
                // parking用に改めて定義しなおす
                sheet.Columns[lastCol].Visible = sheet.Columns[lastCol].Width > 0 && (zkmk.MUST_INPUT_FLG == @"1" || zkmk.SAIBAN_DISP_FLG == @"1");

                // The cell type comes from the attribute, so the editor follows its attribute
                // type.
                sheet.Columns[lastCol].CellType = zkmk.inputZokuseiCellType();

                // 属性値に対応するバインドを生成し、カラムのセルタイプに関連づけを行う
                sheet.BindDataColumn(lastCol, zkmk.BindColumnName());

                CellHorizontalAlignment horAlignemt = CellHorizontalAlignment.Left;
                // Checkboxes are centred, date pickers and file references are right-aligned, and
                // every other type stays left-aligned.
                switch (zkmk.getType())
                {
                    case DmsZokuseiType.CHECKBOX:
                        horAlignemt = CellHorizontalAlignment.Center;
                        break;
                    case DmsZokuseiType.DATEPICKER:
                    case DmsZokuseiType.FILEREF:
                        horAlignemt = CellHorizontalAlignment.Right;
                        break;
                }

                sheet.Columns[lastCol].HorizontalAlignment = horAlignemt;

                sheet.ColumnHeader.Cells[0, lastCol].Text = zkmk.ColumnHeaderName();

                // The header is set twice, and this second value wins. Required attributes get a
                // leading "*", for example a header "Size" becomes "*Size".
                String cellText = zkmk.ColumnHeaderName();
                if ("1" == zkmk.MUST_INPUT_FLG)
                {
                    cellText = "*" + cellText;
                }
                sheet.ColumnHeader.Cells[0, lastCol].Text = cellText;

                // Only visible columns are resized, from the attribute and the final header text;
                // hidden columns keep the width set above.
                if (sheet.Columns[lastCol].Visible)
                    sheet.Columns[lastCol].Width = (float)getCellDefaultWidth(zkmk, cellText);
                sheet.ColumnHeader.Cells[0, lastCol].HorizontalAlignment = CellHorizontalAlignment.Left;
                if (zkmk.IME_MODE != null)
                {
                    sheet.Columns[lastCol].ImeMode = SetIme(zkmk);
                }

                // 入力不可を入れていた場合はロックする
                sheet.Columns[lastCol].Locked = zkmk.INPUT_DISABLED_FLG == "1" || !sheet.Columns[lastCol].Visible;

                // 画面情報からデータテーブルカラムのインデックスへの変換表を初期化
                colIdxList.Add(zkmk.BindColumnName(), lastCol);

                // データテーブルにも列を生成する。
                dt.Columns.Add(zkmk.BindColumnName());

                // The columns after the attribute loop start at this index.
                lastCol++;
            }

            // ファイル名
            sheet.ColumnCount = lastCol + 1;
            // The file name column is read-only and is bound to FILE_NAME; the reference button
            // column sits right after it.
            sheet.Columns[lastCol].Locked = true;
            sheet.Columns[lastCol].LockBackColor = DmsConstColor.SPREAD_NOT_INPUT_BACK_COLOR;

            sheet.ColumnHeader.Cells[0, lastCol].Text = DmsLanguage.GetText(LabelId.S_LABEL_110);
            sheet.ColumnHeader.Cells[0, lastCol].HorizontalAlignment = CellHorizontalAlignment.Left;

            sheet.SetColumnWidth(lastCol, 100);
            sheet.BindDataColumn(lastCol, $"{TBW_FILE.FILE_NAME}");

            // テーブル情報
            dt.Columns.Add(new DataColumn($"{TBW_FILE.FILE_NAME}"));

            colIdxList.Add($"{TBW_FILE.FILE_NAME}", lastCol);

            lastCol++;

            // 参照列
            addButtonColumn(sheet, lastCol, DmsLanguage.GetText(LabelId.S_LABEL_195), DmsLanguage.GetText(LabelId.S_LABEL_195));
            colIdxList.Add($"{COLUMNS.BTN_REFERENCE}", lastCol);
            lastCol++;

            //図面区分
            sheet.ColumnCount = lastCol + 1;
            sheet.ColumnHeader.Cells[0, lastCol].Text = DmsLanguage.GetText(LabelId.S_LABEL_82);
            sheet.ColumnHeader.Cells[0, lastCol].HorizontalAlignment = CellHorizontalAlignment.Left;

            sheet.SetColumnWidth(lastCol, 100);
            // The combo lists the KOMOKU_NAME texts and stores the matching KOMOKU_ID as the cell
            // value, because of EditorValue.ItemData. Both arrays share one index, so entry n of
            // each comes from the same master row.
            FarPoint.Win.Spread.CellType.ComboBoxCellType cmbType =
                new FarPoint.Win.Spread.CellType.ComboBoxCellType();

            cmbType = new FarPoint.Win.Spread.CellType.ComboBoxCellType();

            // 図面区分のマスタ情報からリストを作る
            String[] itemsKobun = new String[_valueKbnMainList.Rows.Count];
            String[] dataKobun = new String[_valueKbnMainList.Rows.Count];

            // The arrays are sized from _valueKbnMainList, so an empty master list gives a combo
            // with no items.
            var idx = 0;
            foreach (DataRow kbnRow in _valueKbnMainList.Rows)
            {
                itemsKobun[idx] = kbnRow["KOMOKU_ID"].ToString();
                dataKobun[idx] = kbnRow["KOMOKU_NAME"].ToString();
                idx++;
            }
            cmbType.ItemData = itemsKobun;
            cmbType.Items = dataKobun;
            cmbType.EditorValue = EditorValue.ItemData;

            //作図区分の設定
            sheet.Columns[lastCol].CellType = cmbType;
            //バインドを行います。
            sheet.BindDataColumn(lastCol, $"{TBW_FILE.KOMOKU_ID_2}");

            // テーブルも要素作成
            dt.Columns.Add(new DataColumn($"{TBW_FILE.KOMOKU_ID_2}"));

            // The check-in handlers read this index to require a drawing kind whenever a row has a
            // local file to upload.
            colIdxList.Add($"{TBW_FILE.KOMOKU_ID_2}", lastCol);
            lastCol++;

            // アップロード列
            addButtonColumn(sheet, lastCol, DmsLanguage.GetText(LabelId.S_LABEL_317), DmsLanguage.GetText(LabelId.S_LABEL_317));
            colIdxList.Add($"{COLUMNS.BTN_UPLOAD}", lastCol);
            lastCol++;
            // チェックイン列
            addButtonColumn(sheet, lastCol, DmsLanguage.GetText(LabelId.S_LABEL_74), DmsLanguage.GetText(LabelId.S_LABEL_74));
            // No column is added after the check-in button, so lastCol is not advanced here.
            colIdxList.Add($"{COLUMNS.BTN_CHECKIN}", lastCol);

            // The table is bound after all columns exist, so each BindDataColumn name has a
            // matching DataTable column.
            sheet.DataSource = dt;

            // ボタン列ならロック時の文字色をグレー、それ以外は黒に
            for (int setCol = 0; setCol < sheet.Columns.Count; setCol++)
            {
                // Runs over every column after binding. Locked button columns show grey text, and
                // all other locked cells keep black text on their lock background.
                sheet.Columns[setCol].LockForeColor = sheet.Columns[setCol].CellType is ButtonCellType ? System.Drawing.Color.Gray : System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// コンテキストメニュー設定
        /// </summary>
        protected override void setContextMenu()
        {
            // Items are added in CONTEXT_MENU order, separators included, and Menu_Opening relies
            // on that order.
            context = new ContextMenuStrip();
            context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_178), null,
                new EventHandler(this.openMainFile));
            context.Items.Add(new ToolStripSeparator());
            context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_351), null,
                new EventHandler(this.copyCell));
            context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_567), null,
                new EventHandler(this.copyRow));
            context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_568), null,
                new EventHandler(this.pasteRows));
            context.Items.Add(new ToolStripSeparator());
            context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_45), null,
                new EventHandler(this.addRow));
            context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_628), null,
                new EventHandler(this.openMultiRowDialog));
            context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_97), null,
                new EventHandler(this.deleteRow));
            context.Items.Add(DmsLanguage.GetText(LabelId.S_LABEL_845), null, new EventHandler(this.deleteSelectedRow));
            // Menu_Opening sets each item's enabled state every time the menu opens, so the state
            // follows the current selection and row count.
            context.Opening += new System.ComponentModel.CancelEventHandler(Menu_Opening);

            Spd_SaibanList.ContextMenuStrip = context;
        }

        /// <summary>
        /// 右クリック時の編集メニュー表示設定
        /// 有効/無効の切り替え
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any exception while updating the menu goes to ShowException.
            try
            {
                var spSheet = Spd_SaibanList.ActiveSheet;
                var selRanges = spSheet.GetSelections(); // 選択範囲
                var rangeSelected = selRanges.Count() != 0;

                context.Items[(int)CONTEXT_MENU.OPEN_FILE].Enabled = rangeSelected; // ファイルを開く
                // This uses selColIdx and selRowIdx, which the base class keeps, and not the sheet
                // selection; -1 means there is no current cell.
                context.Items[(int)CONTEXT_MENU.COPY_CELL].Enabled = selColIdx > -1 && selRowIdx > -1; // セルコピー
                context.Items[(int)CONTEXT_MENU.COPY_ROW].Enabled = rangeSelected; // 一行コピー
                // Pasting needs both a selection and an earlier row copy stored in copyVal.
                context.Items[(int)CONTEXT_MENU.PASTE_ROW].Enabled = rangeSelected && null != copyVal; // 一行ペースト

                // Both add items are disabled once the sheet holds _maxCount rows.
                context.Items[(int)CONTEXT_MENU.ADD_ROW].Enabled = spSheet.RowCount < _maxCount;
                context.Items[(int)CONTEXT_MENU.ADD_MULTI_ROW].Enabled = spSheet.RowCount < _maxCount;
                context.Items[(int)CONTEXT_MENU.DEL_ROW].Enabled = spSheet.RowCount > 0 && rangeSelected;
                // Unlike single delete, this needs no selection because it works on the DELETE
                // checkboxes.
                context.Items[(int)CONTEXT_MENU.DEL_SELECT_ROW].Enabled = spSheet.RowCount > 0;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Sets INIT on the first column whose group ID and item ID both match, then stops. Nothing
        /// changes if no column matches. A null zokuseiGroupId throws.
        /// </summary>
        private void setSeihinData(string preSeihinValue, string zokuseiGroupId, string zokuseiKomokuId, List<ZokuseiKomoku> dispColumnList)
        {
            foreach (ZokuseiKomoku item in dispColumnList)
            {
                if (zokuseiGroupId.Equals(item.ZOKUSEI_GROUP_ID) && zokuseiKomokuId.Equals(item.ZOKUSEI_KOMOKU_ID))
                {
                    item.INIT = preSeihinValue;
                    break;
                }
            }
        }

        /// <summary>
        /// Runs the base fill first, then writes the product default into every row whose STATUS
        /// text is "0". It relies on getDispData having stored commonZokuseiGroupId, since calling
        /// Equals on null throws.
        /// </summary>
        protected override void setListData()
        {
            // 残りは全部初期値
            base.setListData();

            var sheet = Spd_SaibanList.ActiveSheet;

            var rowCnt = sheet.Rows.Count;
            var initValue = "";
            string bindColumnName = "";

            //製品バインド列名と初期値
            foreach (ZokuseiKomoku item in _dispColumnList)
            {
                // Uses the first matching attribute only, which is the same column setSeihinData
                // updates.
                if (commonZokuseiGroupId.Equals(item.ZOKUSEI_GROUP_ID) && seihinZokuseiKomokuId.Equals(item.ZOKUSEI_KOMOKU_ID))
                {
                    initValue = item.GetInitValue();
                    bindColumnName = item.BindColumnName();
                    break;
                }
            }

            // When no attribute matched, bindColumnName stays "", the lookup finds no key and no
            // cell is written.
            if (colIdxList.ContainsKey(bindColumnName))
            {
                for (int row = 0; row < rowCnt; row++)
                {
                    // STATUS is the hidden status column from listConfAryBf, compared by its cell
                    // text; only rows with "0" get the default, so other rows keep their values.
                    if (Object.Equals("0", sheet.Cells[row, colIdxList[$"{COLUMNS.STATUS}"]].Text))
                    {
                        sheet.Cells[row, colIdxList[bindColumnName]].Text = initValue;
                    }
                }
            }
        }

        /// <summary>
        /// After the base handling, the product value of the last row in regList with SAIBAN_RESULT
        /// "1" becomes the new default. When at least one such row exists and the user is external,
        /// the numbered records are also published.
        /// </summary>
        protected override void setSaibanResultData(DataTable regList)
        {
            base.setSaibanResultData(regList);

            string publishSeihinValue = "";
            bool douhyou = false;
            var builder = new System.Text.StringBuilder();
            // This is a DataTable.Select filter on the common group ID and the product item ID,
            // for example "ZOKUSEI_GROUP_ID = 'G1' and ZOKUSEI_KOMOKU_ID = 'K1'".
            builder.Append($"{TBW_ZOKUSEI.ZOKUSEI_GROUP_ID} = '{commonZokuseiGroupId}' and ");
            builder.Append($"{TBW_ZOKUSEI.ZOKUSEI_KOMOKU_ID} = '{seihinZokuseiKomokuId}'");
            string zokuseiSelect = builder.ToString();

            // The loop walks backwards and breaks at the first hit, so with SAIBAN_RESULT values
            // "0","1","1" the row at index 2 is used.
            for (int i = regList.Rows.Count - 1; i >= 0; i--)
            {
                var row = regList.Rows[i];
                // The cast runs for every row visited, so each of those rows must hold a DataTable
                // in ZOKUSEI_VALUE_LIST.
                var zokuseiTable = (DataTable)row["ZOKUSEI_VALUE_LIST"];

                if (row["SAIBAN_RESULT"].ToString().Equals("1"))
                {
                    douhyou = true;
                    var zokuseiRows = zokuseiTable.Select(zokuseiSelect);
                    // If the matching row has no product attribute, douhyou is still set, but the
                    // default stays unchanged.
                    if (zokuseiRows.Length != 0)
                    {
                        publishSeihinValue = zokuseiRows[0]["ZOKUSEI_VALUE"].ToString();
                    }
                    break;
                }
            }

            if (!string.IsNullOrWhiteSpace(publishSeihinValue))
            {
                setSeihinData(publishSeihinValue, commonZokuseiGroupId, seihinZokuseiKomokuId, this._dispColumnList);
            }

            // 公開ボタンON && 外部利用者
            if (douhyou && isGaibuUser)
            {
                // Publishing runs only after the base result handling and the default update
                // above.
                registerSaibanFolderList(regList);
            }
        }

        /// <summary>
        /// Removes every row whose DELETE checkbox cell reads as true text, one row at a time
        /// through deleteRow.
        /// </summary>
        protected virtual void deleteSelectedRow(object sender, EventArgs e)
        {
            try
            {
                var sheet = Spd_SaibanList.ActiveSheet;

                for (int row = 0; row < sheet.Rows.Count; row++)
                {
                    // 削除フラグにチェックがあったら削除する
                    if (bool.TrueString.Equals(sheet.Cells[row, colIdxList[$"{COLUMNS.DELETE}"]].Text))
                    {
                        // 行削除を行います。
                        this.deleteRow(row, 1);
                        // After a deletion the next row moves up into the same index, so stepping
                        // back makes the loop check it. Without this, two checked rows in a row
                        // would leave the second one undeleted.
                        row--;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Posts a CHECK_NG_PARKING request for PublishFolderId with the current _searchList and
        /// returns true only on success. INIT also stores the publish group and sets
        /// base.prmZokuseiGroupId. REF_FILE checks one file name, and the other types replace
        /// _searchList with the records the server reports in the clear list.
        /// </summary>
        private bool checkGaibuUserDisp(NG_CHECK_TYPE type, string fileName = null)
        {
            using (var dmsWebRequest = new DmsWebRequest(this))
            {
                dmsWebRequest.WebAPI = CustomWebAPI.G0005_Saiban;
                dmsWebRequest.ProcId = ProcDefine.DETAIL;
                dmsWebRequest.ProcName = DmsLanguage.GetText(LabelId.S_LABEL_199);

                dmsWebRequest.SetParams(G0005_SaibanToroku.REQ_PARAMS.PROC_TYPE,
                    PROC_TYPE_PARKING.CHECK_NG_PARKING.ToString());

                dmsWebRequest.SetParams(REQ_PARAMS_P.TargetName,
                        DmsLanguage.GetText(LabelId.S_LABEL_115));

                dmsWebRequest.SetParams(REQ_PARAMS_P.NGCheckType, type.ToString());

                dmsWebRequest.SetParams(ConstValueParking.ReqParams.FolderId, PublishFolderId);

                if (type == NG_CHECK_TYPE.REF_FILE)
                {
                    // For a single-file check, _searchList is rebuilt with one row holding the
                    // file name and a blank RECORD_ID, and this list is sent below.
                    newSearchList();

                    var dataRow = _searchList.NewRow();
                    dataRow[$"{TBW_RECORD.RECORD_ID}"] = "";
                    dataRow[$"{TBW_FILE.FILE_NAME}"] = fileName;
                    _searchList.Rows.Add(dataRow);
                }

                dmsWebRequest.SetParams(G0005_SaibanToroku.REQ_PARAMS.SEL_RECORD_LIST,
                        _searchList);

                var task = dmsWebRequest.DoPostAsync(true);
                if (task.Result)
                {
                    if (string.IsNullOrWhiteSpace(dmsWebRequest.ResMessageId))
                    {
                        // PublishZokuseiGroupIdを格納する
                        if (type == NG_CHECK_TYPE.INIT)
                        {
                            publishZokuseiGroup = dmsWebRequest.DeserializeObject<DataTable>(REQ_PARAMS_P.PublishGroupInfo);
                            // Reads Rows[0] without a count check, so the INIT response must
                            // return at least one group row.
                            publishZokuseiGroupId = publishZokuseiGroup.Rows[0][$"{TBW_ZOKUSEI_GROUP.ZOKUSEI_GROUP_ID}"].ToString();

                            // Assigned before base.getDispData runs, so the base load uses the
                            // publish folder's group.
                            base.prmZokuseiGroupId = publishZokuseiGroupId;
                        }

                        List<DmsRecordFile> dispNGList = dmsWebRequest.DeserializeObject<List<DmsRecordFile>>(REQ_PARAMS_P.DispNGList);
                        var dispClearList = dmsWebRequest.DeserializeObject<DataTable>(REQ_PARAMS_P.DispClearList);

                        if (type == NG_CHECK_TYPE.REF_FILE)
                        {
                            if (dispClearList.Rows.Count > 0)
                            {
                                // The file is accepted as soon as the clear list has any row; the
                                // NG list is not read on this path.
                                return true;
                            }
                            else
                            {
                                // Only the first NG entry's message ID is shown, and this path
                                // assumes the NG list is not empty.
                                var msgId = dispNGList[0].MessageId;
                                DMSMessageBox.ShowMessage(msgId, new object[] { DmsLanguage.GetText(LabelId.S_LABEL_199) });
                                return false;
                            }
                        }
                        else
                        {
                            // 検索リストを入れ替える
                            if (dispClearList.Rows.Count > 0)
                            {
                                // The caller then works only on the cleared records; when none
                                // came back, the list is emptied.
                                _searchList = dispClearList;
                            }
                            else
                            {
                                newSearchList();
                            }

                            // 未公開図番のみ一覧表示
                            if (dispNGList.Count > 0)
                            {
                                // Rejected records are reported in one bulk message, but the
                                // method still returns true; the caller decides from _searchList
                                // whether anything is left.
                                DmsCommand.ShowBulkMessageWithMultiReason(dispNGList,
                                "I0007",
                                DmsLanguage.GetText(LabelId.S_LABEL_99),
                                null);
                            }

                            return true;
                        }
                    }
                }
            }

            // Reached when the post fails or the response carries a message ID.
            return false;
        }

        /// <summary>
        /// Collects the records in regList with SAIBAN_RESULT "1", takes each one's display name
        /// from the sheet, and posts a PUBLISH_PARKING request for PublishFolderId. On failure it
        /// lists all the collected records in one message.
        /// </summary>
        private void registerSaibanFolderList(DataTable regList)
        {
            // 採番できた図番から公開リストを作る
            List<DmsRecordFile> allList = new List<DmsRecordFile>();
            var sheet = Spd_SaibanList.ActiveSheet;

            // レコードのIDの列名
            int idx = colIdxList[$"{TBW_RECORD.RECORD_ID}"];

            for (int i = 0; i < regList.Rows.Count; i++)
            {
                var row = regList.Rows[i];

                // 採番結果が1であれば公開対象に追加する
                if ("1".Equals(row["SAIBAN_RESULT"]))
                {
                    string recordId = row[$"{TBW_RECORD.RECORD_ID}"].ToString();

                    int findRow = -1;
                    int findCol = -1;

                    // Searches the RECORD_ID column over all sheet rows, and findRow gets the
                    // matching sheet row.
                    Spd_SaibanList.Search(0,
                                recordId,
                                true,
                                true,
                                true,
                                false,
                                0,
                                idx,
                                sheet.Rows.Count,
                                idx,
                                ref findRow,
                                ref findCol);

                    // 図面名は選択した図番のものをとる
                    var recordName = sheet.Cells[findRow, recordNoIdx].Text;

                    DmsRecordFile recordObj = new DmsRecordFile()
                    {
                        RECORD_ID = recordId,
                        RECORD_NAME = recordName
                    };

                    allList.Add(recordObj);
                }
            }

            // 公開操作
            bool isComp = false;
            // DelDupOrBlank is applied to the IDs before sending; the unfiltered allList is still
            // used for the failure message.
            var recordList = DmsCommand.DelDupOrBlank(allList.Select(s => s.RECORD_ID).ToArray());
            using (var dmsWebRequest = new DmsWebRequest(this))
            {
                dmsWebRequest.WebAPI = CustomWebAPI.G0005_Saiban;
                dmsWebRequest.ProcId = ProcDefine.NEW;
                dmsWebRequest.ProcName = DmsLanguage.GetText(LabelId.S_LABEL_199);

                dmsWebRequest.SetParams(G0005_SaibanToroku.REQ_PARAMS.PROC_TYPE,
                    PROC_TYPE_PARKING.PUBLISH_PARKING.ToString());

                dmsWebRequest.SetParams(ConstValueParking.ReqParams.RecordIds,
                        recordList);

                dmsWebRequest.SetParams(ConstValueParking.ReqParams.FolderId, PublishFolderId);

                var task = dmsWebRequest.DoPostAsync(true);

                if (task.Result)
                {
                    if (string.IsNullOrWhiteSpace(dmsWebRequest.ResMessageId))
                    {
                        isComp = true;
                    }
                }
            }

            if(!isComp)
            {
                // Shown only when the post fails or the response carries a message ID, listing
                // every collected record.
                DmsCommand.ShowSingleMessageWithBulkList(allList, "IP0003", null, 1);
            }
        }

        /// <summary>
        /// For external users the whole drop list is checked first. Drop handling stops when the
        /// check fails or no record passes, and otherwise runs with per-file checks turned off.
        /// </summary>
        protected override void addDragDropFileListToSpread()
        {
            // 外部公開する場合は、先に図面情報をチェックする
            if (isGaibuUser)
            {
                if(!checkGaibuUserDisp(NG_CHECK_TYPE.DROP_LIST))
                {
                    return;
                }

                // checkGaibuUserDisp has just replaced _searchList with the cleared records, so
                // zero rows means every dropped record was rejected.
                if (_searchList.Rows.Count == 0) return;

                isPreCheckComp = true;
            }

            try
            {
                base.addDragDropFileListToSpread();
            } finally
            {
                // The finally block clears the flag even when the base handling throws, so later
                // single-file lookups still run their check.
                isPreCheckComp = false;
            }
        }

        /// <summary>
        /// For external users a lookup first checks the single file unless a drop-list check
        /// already covered it. On rejection it reports failure and returns an empty table, and does
        /// not search.
        /// </summary>
        protected override DataTable searchSaibanRecordByFileName(string fileName,out bool result)
        {
            // 外部公開する場合は、先に図面情報をチェックする
            if (isGaibuUser && !isPreCheckComp)
            {
                if(!checkGaibuUserDisp(NG_CHECK_TYPE.REF_FILE, fileName))
                {
                    result = false;

                    // 空リストを返す
                    return new DataTable();
                }
            }

            return base.searchSaibanRecordByFileName(fileName, out result);
        }

        /// <summary>
        /// Non-external users get the base combo. External users get only the groups returned by
        /// the INIT check, with no blank first entry.
        /// </summary>
        protected override void setZokuseiGroupCombobox(DmsWebRequest req)
        {
            if (!isGaibuUser)
            {
                base.setZokuseiGroupCombobox(req);
            }
            else
            {
                // initFlg is held true while the items are set and cleared afterwards.
                this.initFlg = true;

                Cmb_ZokuseiGroup.FirstBlank = false;
                Cmb_ZokuseiGroup.setDataTable(publishZokuseiGroup,
                    $"{TBW_ZOKUSEI_GROUP.ZOKUSEI_GROUP_NAME}",
                    $"{TBW_ZOKUSEI_GROUP.ZOKUSEI_GROUP_ID}");

                this.initFlg = false;
            }
        }

        /// <summary>
        /// コントロールの入力活性制御
        /// </summary>
        public override void setEnabledControl()
        {
            // After the base enable rules run, external users cannot change the group, which keeps
            // it equal to the publish group that getDispData checked.
            base.setEnabledControl();

            if (isGaibuUser)
            {
                Cmb_ZokuseiGroup.Enabled = false;
            }
        }

        /// <summary>
        /// Handles only the button whose text equals the S_LABEL_74 label, the one in the check-in
        /// column, and passes every other button to the base. Failures here, including the missing
        /// drawing-kind LogicException, go to DmsSendException and not ShowException.
        /// </summary>
        protected override async void Spd_SaibanList_ButtonClicked(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
        {
            try
            {
                var wkBtnName = e.EditingControl.Text;

                //ボタン種別簡易チェック
                if (!wkBtnName.Equals(DmsLanguage.GetText(LabelId.S_LABEL_74).ToString()))
                {
                    // The base handler runs only when the clicked text differs from the check-in
                    // label; the method then returns here.
                    base.Spd_SaibanList_ButtonClicked(sender, e);
                    return;
                }

                var wkSheet = Spd_SaibanList.ActiveSheet;

                //入力チェック&項目書式化
                Cmb_ZokuseiGroup.ResetErrorColor();
                resetSpreadErrorColor(wkSheet);

                //処理結果判定
                bool brRet = true;

                // The bound DataTable row is read with the sheet row index, so this assumes both
                // share the same row order.
                DataRow regRow = ((DataTable)Spd_SaibanList.DataSource).Rows[e.Row];
                string recordid = regRow[TBW_RECORD.RECORD_ID.ToString()].ToString();

                // CAD変換クラス
                var cad2Pdf = new CadToPdf();

                // チェックインクラス
                var checkInUploadClass = new DmsCheckInUpload_Parking(this);

                // 現在アップロード中のチェックイン
                string localPath = regRow["LOCAL_PATH"].ToString();
                bool checkInReady = !string.IsNullOrWhiteSpace(localPath);

                // pdf変換対象ファイルがあるかどうかを確認
                bool isError = false;
                // If any file needs PDF conversion, the conversion console must exist before
                // anything is uploaded. If the check fails with an error, the click is dropped.
                if (HasCadConvertFiles(checkInUploadClass, new List<DataRow> { regRow }, ref isError))
                {
                    // pdf変換対象ファイルがある場合、変換コンソールが存在しているかどうかを確認
                    // 存在していなかったらはじく
                    if (!cad2Pdf.CheckConsoleExists())
                    {
                        return;
                    }
                }
                else
                {
                    if (isError)
                    {
                        return;
                    }
                }

                //アップロードファイルがある場合
                if (!string.IsNullOrWhiteSpace(regRow["LOCAL_PATH"].ToString()))
                {
                    //図面区分のチェック(バインドされているのを確認
                    string wkkobun = wkSheet.Cells[e.Row, colIdxList[$"{TBW_FILE.KOMOKU_ID_2}"]].Value?.ToString();
                    // A row with a local file needs a drawing kind. The cell is marked and a
                    // LogicException E0002 with the column header text is thrown, and the catch
                    // block below handles it.
                    if (string.IsNullOrWhiteSpace(wkkobun))
                    {
                        // エラー色に変更
                        setSpreadErrorColor(wkSheet, e.Row, colIdxList[$"{TBW_FILE.KOMOKU_ID_2}"]);

                        string messageId = "E0002";
                        object[] parm = { wkSheet.ColumnHeader.Cells[0, colIdxList[$"{TBW_FILE.KOMOKU_ID_2}"]].Text };
                        throw new LogicException(messageId, parm);
                    }

                    //アップロードファイル
                    var fileList = new List<DmsFileUploadItem>();
                    var fileItem = new DmsFileUploadItem(regRow);
                    // D&Dじゃない
                    fileItem.Drag_Drop_Flag = "0";
                    fileList.Add(fileItem);

                    //チェックイン前チェック
                    if (!checkBeforeUpload(wkBtnName, fileList))
                    {
                        return;
                    }

                    // アップロードはしない
                    //ファイルアップロード
                    brRet = uploadFile(wkBtnName, fileList, false);
                }

                //ファイルアップロード成功
                if (brRet)
                {
                    // 図番情報取得
                    string recordId = regRow[TBW_RECORD.RECORD_ID.ToString()].ToString();

                    //チェックイン処理
                    if (checkInRecord(recordId))
                    {
                        // PDF conversion starts only when checkInRecord reports success.
                        checkInUploadClass.UploadPdfConvertFiles(new string[] { recordId }, cad2Pdf);
                    }

                    // Set whenever the upload step succeeds, even if checkInRecord returned false.
                    isTodoRefresh = true;
                }

            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// Checks in every row whose STATUS is "1" or "2" in one run. Each of those rows with a
        /// local file must have a drawing kind. On success the files are uploaded, the records
        /// checked in, PDF conversion started and the window closed.
        /// </summary>
        protected override void Btn_CheckinAll_Click(object sender, EventArgs e)
        {
            try
            {
                //アップロードファイル
                int i = 0;
                var brRet = true;
                var fileList = new List<DmsFileUploadItem>();
                var fileRowList = new List<DataRow>();
                // IDs are built with a leading comma, for example ",R1,R2", which is removed
                // before check-in.
                string recordIds = "";

                foreach (DataRow row in ((DataTable)Spd_SaibanList.DataSource).Rows)
                {
                    if (row[COLUMNS.STATUS.ToString()].ToString().Equals("1") ||
                            (row[COLUMNS.STATUS.ToString()].ToString().Equals("2")))
                    {
                        fileRowList.Add(row);
                        if (!string.IsNullOrWhiteSpace(row["LOCAL_PATH"].ToString()))
                        {
                            //図面区分のチェック(バインドされているのを確認
                            string wkkobun = Spd_SaibanList.ActiveSheet.Cells[i, colIdxList[$"{TBW_FILE.KOMOKU_ID_2}"]].Value?.ToString();
                            if (string.IsNullOrWhiteSpace(wkkobun))
                            {
                                // エラー色に変更
                                setSpreadErrorColor(Spd_SaibanList.ActiveSheet, i, colIdxList[$"{TBW_FILE.KOMOKU_ID_2}"]);

                                string messageId = "E0002";
                                object[] parm = { Spd_SaibanList.ActiveSheet.ColumnHeader.Cells[0, colIdxList[$"{TBW_FILE.KOMOKU_ID_2}"]].Text };
                                throw new LogicException(messageId, parm);
                            }

                            var fileItem = new DmsFileUploadItem(row);
                            // D&Dじゃない
                            fileItem.Drag_Drop_Flag = "0";
                            fileList.Add(fileItem);
                        }
                        // Every selected row adds its ID, whether or not it has a local file, so
                        // records without a new file are checked in too.
                        recordIds = recordIds + "," + row[TBW_RECORD.RECORD_ID.ToString()].ToString();
                    }

                    i++;
                }

                //作成が無い場合
                if (string.IsNullOrWhiteSpace(recordIds))
                {
                    var messageId = "E0090";
                    DMSMessageBox.ShowMessage(messageId);
                    return;
                }

                // チェックインクラス
                var checkInUploadClass = new DmsCheckInUpload_Parking(this);
                // CAD変換クラス
                var cad2Pdf = new CadToPdf();

                // If this ends true, the console is not checked and the upload goes on.
                bool hasError = false;
                // pdf変換対象ファイルがあるかどうかを確認
                if (HasCadConvertFiles(checkInUploadClass, fileRowList, ref hasError))
                {
                    // pdf変換対象ファイルがある場合、変換コンソールが存在しているかどうかを確認
                    // 存在していなかったらはじく
                    if (!cad2Pdf.CheckConsoleExists())
                    {
                        return;
                    }
                }

                //ファイルアップロード
                if (fileList.Count > 0)
                {
                    //チェックイン前チェック
                    if (!checkBeforeUpload(Btn_CheckinAll.Text, fileList))
                    {
                        return;
                    }

                    // アップロードはしない
                    brRet = uploadFile(Btn_CheckinAll.Text, fileList, false);
                }

                //ファイルアップロード成功
                if (brRet)
                {
                    /*先頭のカンマを削除*/
                    recordIds = recordIds.Substring(1, recordIds.Length - 1);

                    //チェックイン処理
                    if (checkInRecord(recordIds))
                    {

                        // PDFの変換
                        string[] recordIdList = DmsCommand.DelDupOrBlank(recordIds.Split(','));
                        checkInUploadClass.UploadPdfConvertFiles(recordIdList, cad2Pdf);

                        // Closing happens only after check-in succeeded; on any earlier stop the
                        // window stays open.
                        isTodoRefresh = true;
                        // 画面を閉じる
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Returns true as soon as a local file has one of the convertible extensions. Otherwise it
        /// asks the checker for each record's convertible files and returns true if any of them
        /// still needs converting. On failure it sets hasError and returns false.
        /// </summary>
        private bool HasCadConvertFiles(DmsCheckInUpload_Parking checker, List<DataRow> rows, ref bool hasError)
        {
            var sheet = Spd_SaibanList.ActiveSheet;

            var recordIdList = new HashSet<string>();
            var fileIdList = new HashSet<string>();

            //拡張子リスト取得
            if (convExtensions == null)
            {
                // If the fetch fails, hasError is set and false is returned before any row is
                // looked at.
                if (!((DmsCommandParking)DmsCommand.GetInstance()).GetCadConvertExtensionList(this, out convExtensions))
                {
                    hasError = true;
                    return false;
                }
            }

            // 図番を取得
            foreach (var row in rows)
            {
                var recordId = row[TBW_RECORD.RECORD_ID.ToString()].ToString();

                var localPath = row["LOCAL_PATH"].ToString();

                //アップロードファイル、存在ファイルを結合したリスト
                recordIdList.Add(recordId);

                if (!string.IsNullOrWhiteSpace(localPath))
                {
                    // GetExtension keeps the dot, and lowering the case makes "B.DWG" become
                    // ".dwg" before the list lookup.
                    var extension = Path.GetExtension(localPath).ToLower();

                    if (convExtensions.Contains(extension))
                    {
                        return true;
                    }

                    // Records whose new local file is not convertible are noted here; their stored
                    // files are treated differently below.
                    fileIdList.Add(recordId);
                }
            }

            //pdf変換する必要があるかどうかをチェックする
            var convertFiles = checker.GetConvertFileData(recordIdList.ToArray(), true);

            // A null reply means the query failed, which is different from an empty table meaning
            // no convertible files.
            if(convertFiles == null)
            {
                hasError = true;

                return false;
            }

            if (convertFiles.Rows.Count > 0)
            {
                foreach (DataRow row in convertFiles.Rows)
                {
                    // A convertible row whose DELETE_FLAG is not "1" always needs conversion.
                    if (!"1".Equals(row[$"{TBW_FILE.DELETE_FLAG}"]?.ToString()))
                    {
                        return true;
                    }

                    var id = row[$"{TBW_FILE.RECORD_ID}"]?.ToString();
                    // A row flagged deleted still counts when its record has no new local file in
                    // this run; only deleted rows of records with a new non-convertible file are
                    // skipped.
                    if (!fileIdList.Contains(id))
                    {
                        return true;
                    }
                }
            }

            // 必要ない
            return false;
        }

        /// <summary>
        /// Disposes the container made in InitializeComponent, then hands over to the base dispose.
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
        /// Creates the components container and turns on ClipboardPasteToFill for the list, so a
        /// paste can fill the selected range.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "G0005P_SaibanToroku";
            // 
            // Spd_SaibanList
            // 
            this.Spd_SaibanList.ClipboardPasteToFill = true;

        }
    }
}
