/*
 * Read-only property viewer that fetches one record revision's attributes and file list from the
 * server and shows them in two locked spreadsheet grids. Both public constructors funnel into a
 * private one holding parallel lists of record IDs and revision numbers, plus one history number
 * shared by all entries. A combo box, visible only with more than one record, picks which entry
 * loadProperty requests. loadProperty does the web request first and only on success updates
 * RecordId, KaiteiNo, the combo selection and the grids, so a failed load leaves the previous
 * display in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using FarPoint.Win.Spread;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G0004P 履歴のプロパティ（参照のみ）。レコードの指定した改訂（と履歴）の属性とファイルを表示する。
    /// 複数のレコードを渡したときは、一覧で選んだレコードを表示する。
    /// 読み込みは WebAPI G0004P_Property（Search、SearchType RIREKI）。
    /// </summary>
    public class G0004P_Dialog : DmsBaseForm
    {
        /// <summary>[G0004P_Property] RIREKI のパラメータ・結果キー</summary>
        protected enum JSON
        {
            /// <summary>
            /// Members are sent as parameter and result keys through ToString, so renaming one
            /// changes the key used with the server.
            /// </summary>
            SearchType,
            RecordId,
            KaiteiNo,
            RirekiNo,
            Property,
            FileList
        }

        /// <summary>
        /// recordIds and kaiteiNos are matched by index; kaiteiNos may be shorter, and a missing
        /// entry is sent as "".
        /// </summary>
        private readonly List<string> recordIds;
        private readonly List<string> kaiteiNos;
        /// <summary>
        /// Sent as RirekiNo with every request; the multi-record constructor always passes "".
        /// </summary>
        private readonly string rirekiNo;

        private readonly ComboBox Cmb_Record;
        private readonly DmsSpread Spd_Property;
        private readonly DmsSpread Spd_File;
        private readonly DmsButton Btn_Close;

        /// <summary>表示中のレコードID</summary>
        public string RecordId { get; private set; }

        /// <summary>表示中の改訂No</summary>
        public string KaiteiNo { get; private set; }

        /// <summary>表示できる（読み込めた）</summary>
        public bool IsShow { get; private set; }

        /// <summary>
        /// 1 件のレコードの履歴のプロパティ
        /// </summary>
        public G0004P_Dialog(string recordId, string rirekiNo, string kaiteiNo)
            : this(new List<string> { recordId }, new List<string> { kaiteiNo }, 0, rirekiNo)
        {
        }

        /// <summary>
        /// 複数のレコード（と改訂No）の履歴のプロパティ。最初に index 番目を表示する。
        /// </summary>
        public G0004P_Dialog(List<string> recordIds, List<string> kaiteiNos, int index)
            : this(recordIds, kaiteiNos, index, "")
        {
        }

        /// <summary>
        /// Null lists become empty; with no records the dialog shows empty grids, no request is
        /// made and IsShow stays false.
        /// </summary>
        private G0004P_Dialog(List<string> recordIds, List<string> kaiteiNos, int index, string rirekiNo)
        {
            this.recordIds = recordIds ?? new List<string>();
            this.kaiteiNos = kaiteiNos ?? new List<string>();
            this.rirekiNo = rirekiNo ?? "";
            this.Name = "G0004P_Dialog";
            this.SetCustomTitle("プロパティ（履歴）", true, false);
            this.ClientSize = new Size(640, 480);
            this.StartPosition = FormStartPosition.CenterParent;

            this.Cmb_Record = new ComboBox { Name = "Cmb_Record", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            this.Spd_Property = new DmsSpread { Name = "Spd_Property", Dock = DockStyle.Fill };
            this.Spd_Property.Sheets.Add(new SheetView());
            this.Spd_File = new DmsSpread { Name = "Spd_File", Dock = DockStyle.Bottom, Height = 120 };
            this.Spd_File.Sheets.Add(new SheetView());
            this.Btn_Close = new DmsButton { Name = "Btn_Close", Text = "閉じる", Dock = DockStyle.Bottom };
            // Docking works from the last-added control back, so the close button takes the bottom
            // edge, the file grid sits above it, the combo takes the top, and the property grid
            // fills the rest.
            this.panel.Controls.Add(this.Spd_Property);
            this.panel.Controls.Add(this.Cmb_Record);
            this.panel.Controls.Add(this.Spd_File);
            this.panel.Controls.Add(this.Btn_Close);
            this.Btn_Close.Click += (s, e) => this.Close();

            for (int i = 0; i < this.recordIds.Count; i++)
            {
                // E.g. recordIds ["A","B"] with kaiteiNos ["1"] give the entries "A  改訂 1" and "B
                // 改訂 " with nothing after 改訂.
                this.Cmb_Record.Items.Add(string.Format("{0}  改訂 {1}", this.recordIds[i], i < this.kaiteiNos.Count ? this.kaiteiNos[i] : ""));
            }
            // With a single record there is nothing to switch between, so the combo is hidden.
            this.Cmb_Record.Visible = this.recordIds.Count > 1;
            if (this.recordIds.Count == 0)
            {
                return;
            }
            // The index is clamped into range: with 3 records, 7 becomes 2 and -1 becomes 0.
            // IsShow is set only from this first load, so later combo switches never change it.
            this.IsShow = this.loadProperty(Math.Max(0, Math.Min(index, this.recordIds.Count - 1)));
            // Attached after the first load, so the SelectedIndex set inside loadProperty during
            // construction does not start a second request.
            this.Cmb_Record.SelectedIndexChanged += new EventHandler(this.Cmb_Record_SelectedIndexChanged);
        }

        private void Cmb_Record_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.Cmb_Record.SelectedIndex >= 0)
                {
                    // The bool result is not used here; a failed load leaves the grids, RecordId
                    // and KaiteiNo as they were.
                    this.loadProperty(this.Cmb_Record.SelectedIndex);
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// index 番目のレコードの改訂の属性・ファイルを読み込んで表示する
        /// </summary>
        private bool loadProperty(int index)
        {
            string recordId = this.recordIds[index];
            string kaiteiNo = index < this.kaiteiNos.Count ? this.kaiteiNos[index] : "";
            DataTable property;
            DataTable files;
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.G0004P_Property;
                req.ProcId = ProcDefine.Search;
                req.Language = SystemVariable.ApplicationLanguage;
                req.SetParams(JSON.SearchType.ToString(), "RIREKI");
                req.SetParams(JSON.RecordId.ToString(), recordId);
                req.SetParams(JSON.KaiteiNo.ToString(), kaiteiNo);
                req.SetParams(JSON.RirekiNo.ToString(), this.rirekiNo);
                // The post is awaited synchronously through Result; a failed post or an error
                // message ID returns false before anything on screen changes.
                if (!req.DoPostAsync(true, "").Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                // A missing result key becomes an empty table, so bind still adds the expected
                // columns and the grid shows headers with no rows.
                property = req.DeserializeObject<DataTable>(JSON.Property.ToString()) ?? new DataTable();
                files = req.DeserializeObject<DataTable>(JSON.FileList.ToString()) ?? new DataTable();
            }
            this.RecordId = recordId;
            this.KaiteiNo = kaiteiNo;
            // Syncs the combo when the load came from the constructor; when the combo itself
            // triggered the load the indices already match, so no further event is raised.
            if (this.Cmb_Record.SelectedIndex != index && index < this.Cmb_Record.Items.Count)
            {
                this.Cmb_Record.SelectedIndex = index;
            }
            // The property grid binds literal column names, while the file grid takes its names
            // from TBW_FILE.
            this.bind(this.Spd_Property.ActiveSheet, property, new[] { "ZOKUSEI_GROUP_NAME", "ZOKUSEI_KOMOKU_NAME", "ZOKUSEI_VALUE" },
                new[] { "グループ", "項目", "値" });
            this.bind(this.Spd_File.ActiveSheet, files, new[] { TBW_FILE.FILE_NAME.ToString(), TBW_FILE.DOC_KIND_KBN.ToString(), TBW_FILE.MAIN_FILE_FLG.ToString() },
                new[] { "ファイル名", "種類", "メイン" });
            return true;
        }

        /// <summary>表を参照のみでシートに出す（fields の列を headers の見出しで）</summary>
        private void bind(SheetView sheet, DataTable table, string[] fields, string[] headers)
        {
            foreach (string f in fields)
            {
                // A missing field is added as an empty string column so BindDataColumn always
                // finds it; this alters the table passed in.
                if (!table.Columns.Contains(f))
                {
                    table.Columns.Add(f, typeof(string));
                }
            }
            sheet.AutoGenerateColumns = false;
            sheet.DataSource = table;
            // Only the listed fields show, one per column, and headers needs at least as many
            // entries as fields.
            sheet.ColumnCount = fields.Length;
            for (int i = 0; i < fields.Length; i++)
            {
                sheet.BindDataColumn(i, fields[i]);
                sheet.ColumnHeader.Cells[0, i].Text = headers[i];
                // Locking every bound column keeps the grid read-only.
                sheet.Columns[i].Locked = true;
            }
        }
    }
}
