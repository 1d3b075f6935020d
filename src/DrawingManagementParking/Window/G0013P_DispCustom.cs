/*
 * Editor for which columns a search result list shows and in what order, loaded from and saved to
 * the G0013_DispCustom web API. The caller sets ConfigId, AdminFlg, KeyId, IsSearchOnly and
 * optionally ColWidthList before showing the form. newRequest sends the first four with every
 * call, and on Load the GET result is merged with ColWidthList into a checked list of ColumnItem
 * rows. The up and down buttons reorder rows, and Regist posts every row in list order with a
 * width that encodes visibility, then closes on success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 表示カスタマイズ：検索結果の一覧に出す列（属性項目）とその順を選ぶ画面（モードレス）。
    /// 設定は ConfigId（例: SEARCH_INIT）、AdminFlg（"0": ログインユーザーの設定、"1": 全員の設定）、KeyId（フォルダID）、
    /// IsSearchOnly（検索専用画面の設定か）ごとにサーバーに保存する（G0013_DispCustom）。
    /// 列の幅は ColWidthList（呼び出し元の一覧の今の幅：列名 → 幅）を引き継ぐ。幅 0 は表示しない列。
    /// 開いている画面は GamenId（DISP_CUSTOM）と ConfigId・AdminFlg・KeyId で見分けられる。
    /// </summary>
    public class G0013P_DispCustom : DmsBaseForm
    {
        /// <summary>初めて表示する列の幅</summary>
        public const int DEFAULT_WIDTH = 100;

        private readonly DmsLabel Lbl_Guide;
        private readonly CheckedListBox Lst_Column;
        private readonly DmsButton Btn_Up;
        private readonly DmsButton Btn_Down;
        private readonly DmsButton Btn_Regist;
        private readonly DmsButton Btn_Close;

        /// <summary>一覧の 1 行：列（属性項目）と幅</summary>
        private class ColumnItem
        {
            public ZokuseiKomoku Komoku;
            /// <summary>
            /// The width this row is saved with when checked; 0 or less falls back to DEFAULT_WIDTH
            /// on save.
            /// </summary>
            public int Width;
            /// <summary>
            /// The list displays each row through ToString, so the shown text is ColumnHeaderName.
            /// </summary>
            public override string ToString() { return Komoku.ColumnHeaderName(); }
        }

        /// <summary>設定の種類（例: SEARCH_INIT）</summary>
        public string ConfigId { get; set; }

        /// <summary>"0": ログインユーザーの設定、"1": 全員の設定</summary>
        public string AdminFlg { get; set; }

        /// <summary>設定のキー（フォルダID）</summary>
        public string KeyId { get; set; }

        /// <summary>呼び出し元の一覧の今の列幅（列名 → 幅）</summary>
        public Dictionary<string, int> ColWidthList { get; set; }

        /// <summary>検索専用画面の設定か</summary>
        public bool IsSearchOnly { get; set; }

        public G0013P_DispCustom()
        {
            this.Name = "G0013P_DispCustom";
            this.GamenId = DmsCommonConstValue.FormId.DISP_CUSTOM;
            this.Text = "表示カスタマイズ";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 440);

            this.Lbl_Guide = new DmsLabel { Name = "Lbl_Guide", Text = "表示する列に印を付け、並び順を決めてください。", Location = new Point(16, 12), Size = new Size(330, 20) };
            // CheckOnClick toggles a row's check with one click instead of needing a selection
            // click first.
            this.Lst_Column = new CheckedListBox { Name = "Lst_Column", Location = new Point(16, 36), Size = new Size(270, 350), IntegralHeight = false, CheckOnClick = true, TabIndex = 0 };
            this.Btn_Up = new DmsButton { Name = "Btn_Up", Text = "上へ", Location = new Point(294, 150), Size = new Size(52, 28), TabIndex = 1 };
            this.Btn_Down = new DmsButton { Name = "Btn_Down", Text = "下へ", Location = new Point(294, 186), Size = new Size(52, 28), TabIndex = 2 };
            this.Btn_Regist = new DmsButton { Name = "Btn_Regist", Text = "登録", Location = new Point(166, 396), Size = new Size(85, 28), TabIndex = 3 };
            this.Btn_Close = new DmsButton { Name = "Btn_Close", Text = "閉じる", Location = new Point(261, 396), Size = new Size(85, 28), TabIndex = 4 };

            // -1 moves the selected row up and +1 moves it down.
            this.Btn_Up.Click += (s, e) => this.moveColumn(-1);
            this.Btn_Down.Click += (s, e) => this.moveColumn(1);
            this.Btn_Regist.Click += new EventHandler(this.Btn_Regist_Click);
            this.Btn_Close.Click += (s, e) => this.Close();
            // Loading waits for Load, so properties set after construction but before the form is
            // shown are the ones newRequest sends.
            this.Load += new EventHandler(this.G0013P_DispCustom_Load);

            this.panel.Controls.AddRange(new Control[] { this.Lbl_Guide, this.Lst_Column, this.Btn_Up, this.Btn_Down, this.Btn_Regist, this.Btn_Close });
        }

        /// <summary>
        /// The caller disposes the request; each call reads ConfigId, AdminFlg and KeyId as they
        /// are now and sends IsSearchOnly as "1" or "0".
        /// </summary>
        private DmsWebRequest newRequest(string procType)
        {
            var req = new DmsWebRequest(this);
            req.WebAPI = WebAPIDefine.G0013_DispCustom;
            req.Language = SystemVariable.ApplicationLanguage;
            req.ProcName = this.Text;
            req.SetParams("ProcType", procType);
            req.SetParams("CONFIG_ID", this.ConfigId);
            req.SetParams("ADMIN_FLG", this.AdminFlg);
            req.SetParams("KEY_ID", this.KeyId);
            req.SetParams("IsSearchOnly", this.IsSearchOnly ? "1" : "0");
            return req;
        }

        /// <summary>
        /// 列を並べる：サーバーの列（保存した順、幅 0 は表示しない）に、呼び出し元の一覧の今の列と幅を重ねる
        /// </summary>
        private void G0013P_DispCustom_Load(object sender, EventArgs e)
        {
            try
            {
                List<ZokuseiKomoku> columns;
                using (DmsWebRequest req = this.newRequest("GET"))
                {
                    // On failure the close is queued with BeginInvoke, so it runs after this Load
                    // handler returns, leaving the list empty.
                    if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        this.BeginInvoke(new Action(this.Close));
                        return;
                    }
                    // A missing ColumnList becomes an empty list, so only the caller's columns are
                    // listed.
                    columns = req.DeserializeObject<List<ZokuseiKomoku>>("ColumnList") ?? new List<ZokuseiKomoku>();
                }
                var widths = this.ColWidthList ?? new Dictionary<string, int>();
                var listed = new HashSet<string>();
                foreach (ZokuseiKomoku komoku in columns)
                {
                    string name = komoku.BindColumnName();
                    // A repeated bind name is skipped, so the first occurrence keeps its place.
                    if (!listed.Add(name))
                    {
                        continue;
                    }
                    // The caller's current width wins over the saved WIDTH; e.g. saved WIDTH 0 but
                    // the caller's grid shows 80 lists the row checked with 80, while a column the
                    // caller lacks keeps its saved width and is checked only if that is above 0.
                    int width = widths.TryGetValue(name, out int w) ? w : komoku.WIDTH;
                    this.Lst_Column.Items.Add(new ColumnItem { Komoku = komoku, Width = width }, width > 0);
                }
                // 一覧にあってサーバーの列にないもの（固定の列など）も表示中として並べる
                foreach (KeyValuePair<string, int> pair in widths.Where(p => !listed.Contains(p.Key)))
                {
                    // These rows carry only the name as ZOKUSEI_KOMOKU_ID and no group ID, which
                    // is saved as an empty string.
                    var komoku = new ZokuseiKomoku { ZOKUSEI_KOMOKU_ID = pair.Key, WIDTH = pair.Value };
                    this.Lst_Column.Items.Add(new ColumnItem { Komoku = komoku, Width = pair.Value }, pair.Value > 0);
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>選んだ列を上（-1）・下（+1）に動かす（表示の印はそのまま）</summary>
        private void moveColumn(int offset)
        {
            int index = this.Lst_Column.SelectedIndex;
            int to = index + offset;
            // Nothing selected (-1), or a move past either end, does nothing.
            if (index < 0 || to < 0 || to >= this.Lst_Column.Items.Count)
            {
                return;
            }
            object item = this.Lst_Column.Items[index];
            // The check state is read before removal because removing the row drops it; it is
            // re-applied at the new index.
            bool isChecked = this.Lst_Column.GetItemChecked(index);
            this.Lst_Column.Items.RemoveAt(index);
            this.Lst_Column.Items.Insert(to, item);
            this.Lst_Column.SetItemChecked(to, isChecked);
            // The selection follows the moved row, so repeated clicks keep moving the same row.
            this.Lst_Column.SelectedIndex = to;
        }

        /// <summary>
        /// 登録：並びの順に、表示する列は幅（無ければ DEFAULT_WIDTH）、表示しない列は幅 0 で保存する
        /// </summary>
        private void Btn_Regist_Click(object sender, EventArgs e)
        {
            try
            {
                var list = new List<Dictionary<string, object>>();
                // SORT_NO is the 1-based list position; e.g. the third row is saved with SORT_NO
                // 3.
                for (int i = 0; i < this.Lst_Column.Items.Count; i++)
                {
                    var item = (ColumnItem)this.Lst_Column.Items[i];
                    // E.g. a checked row with Width 0 saves 100, and an unchecked row with Width
                    // 120 saves 0.
                    int width = this.Lst_Column.GetItemChecked(i) ? (item.Width > 0 ? item.Width : DEFAULT_WIDTH) : 0;
                    list.Add(new Dictionary<string, object>
                    {
                        { "ZOKUSEI_GROUP_ID", item.Komoku.ZOKUSEI_GROUP_ID ?? string.Empty },
                        { "ZOKUSEI_KOMOKU_ID", item.Komoku.ZOKUSEI_KOMOKU_ID },
                        { "WIDTH", width },
                        { "SORT_NO", i + 1 },
                    });
                }
                using (DmsWebRequest req = this.newRequest("SAVE"))
                {
                    // All rows go in one request, hidden ones included, so the server gets the
                    // full order.
                    req.SetParams("ColumnList", list);
                    if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        // On failure the form stays open with the user's edits intact.
                        return;
                    }
                }
                // Shows the I0001 message with the form title, then closes only after a successful
                // save.
                DMSMessageBox.ShowMessage(this, "I0001", this.Text);
                this.Close();
            }
            catch (Exception ex)
            {
                // Any exception is shown and the form stays open.
                this.ShowException(ex);
            }
        }
    }
}
