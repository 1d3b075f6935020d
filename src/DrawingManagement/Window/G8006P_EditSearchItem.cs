/*
 * Edits the ordered filter list with two list boxes: Lst_Komoku holds the attribute items not yet
 * chosen, and Lst_Entry holds the chosen ones in display order. Load reads the current entries and
 * the full item list in two requests built by newRequest, then splits the items between the boxes
 * by ID. Add, Remove, Up and Down only move KomokuItem objects between or within the boxes and
 * never call the server. Regist sends Lst_Entry's order as SORT_KEY 1 to n and closes with OK only
 * when the save succeeds. Cancel closes through its own DialogResult without any request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Message;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 絞込条件編集：検索専用画面に並べる絞込条件（属性項目、最大 20 項目）とその順を選ぶダイアログ。
    /// 開くと今の絞込条件（G8005_SEARCH_ONLY の GET_JOKEN、検索専用画面が読むのと同じ SearchEntryList）と
    /// 選べる属性項目（GET_JOKEN_KOMOKU）を読み、登録で SAVE_JOKEN_ENTRY に送って DialogResult.OK で閉じる。
    /// 検索専用画面は OK のとき GET_JOKEN を読み直して条件欄を作り直す。
    /// </summary>
    public class G8006P_EditSearchItem : DmsBaseForm
    {
        /// <summary>並べられる絞込条件の数（検索専用画面の条件欄 Lbl_Item1～20）</summary>
        public const int MAX_ENTRY = 20;

        /// <summary>
        /// Column and key names shared by the tables read in Load and the entries sent by Regist.
        /// </summary>
        private const string ZOKUSEI_KOMOKU_ID = "ZOKUSEI_KOMOKU_ID";
        private const string ZOKUSEI_KOMOKU_NAME = "ZOKUSEI_KOMOKU_NAME";
        private const string SORT_KEY = "SORT_KEY";

        private readonly DmsLabel Lbl_Komoku;
        private readonly DmsLabel Lbl_Entry;
        private readonly ListBox Lst_Komoku;
        private readonly ListBox Lst_Entry;
        private readonly DmsButton Btn_Add;
        private readonly DmsButton Btn_Remove;
        private readonly DmsButton Btn_Up;
        private readonly DmsButton Btn_Down;
        private readonly DmsButton Btn_Regist;
        private readonly DmsButton Btn_Cancel;

        /// <summary>一覧の 1 行：属性項目</summary>
        private class KomokuItem
        {
            /// <summary>
            /// Id is what Regist sends and what Load matches on to keep a chosen item out of
            /// Lst_Komoku.
            /// </summary>
            public string Id;
            public string Name;
            /// <summary>
            /// A ListBox shows each item's ToString, so an item with no name shows its ID instead.
            /// </summary>
            public override string ToString() { return string.IsNullOrEmpty(Name) ? Id : Name; }
        }

        public G8006P_EditSearchItem()
        {
            this.Name = "G8006P_EditSearchItem";
            this.Text = "絞込条件編集";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(560, 400);

            this.Lbl_Komoku = new DmsLabel { Name = "Lbl_Komoku", Text = "属性項目", Location = new Point(16, 12), Size = new Size(200, 20) };
            this.Lbl_Entry = new DmsLabel { Name = "Lbl_Entry", Text = "絞込条件（最大" + MAX_ENTRY + "項目）", Location = new Point(304, 12), Size = new Size(240, 20) };
            // Several items can be selected here and moved by one Add.
            this.Lst_Komoku = new ListBox { Name = "Lst_Komoku", Location = new Point(16, 36), Size = new Size(200, 300), IntegralHeight = false, SelectionMode = SelectionMode.MultiExtended, TabIndex = 0 };
            this.Btn_Add = new DmsButton { Name = "Btn_Add", Text = "追加 →", Location = new Point(224, 120), Size = new Size(72, 28), TabIndex = 1 };
            this.Btn_Remove = new DmsButton { Name = "Btn_Remove", Text = "← 削除", Location = new Point(224, 156), Size = new Size(72, 28), TabIndex = 2 };
            // Single selection, because Remove and moveEntry each act on one selected item.
            this.Lst_Entry = new ListBox { Name = "Lst_Entry", Location = new Point(304, 36), Size = new Size(200, 300), IntegralHeight = false, TabIndex = 3 };
            this.Btn_Up = new DmsButton { Name = "Btn_Up", Text = "上へ", Location = new Point(510, 120), Size = new Size(40, 28), TabIndex = 4 };
            this.Btn_Down = new DmsButton { Name = "Btn_Down", Text = "下へ", Location = new Point(510, 156), Size = new Size(40, 28), TabIndex = 5 };
            this.Btn_Regist = new DmsButton { Name = "Btn_Regist", Text = "登録", Location = new Point(364, 350), Size = new Size(85, 28), TabIndex = 6 };
            // DialogResult Cancel, together with CancelButton below, closes the dialog on a click
            // or on Esc without saving.
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Location = new Point(459, 350), Size = new Size(85, 28), TabIndex = 7, DialogResult = DialogResult.Cancel };

            this.Btn_Add.Click += new EventHandler(this.Btn_Add_Click);
            this.Btn_Remove.Click += new EventHandler(this.Btn_Remove_Click);
            // Up and Down share moveEntry and differ only in the offset.
            this.Btn_Up.Click += (s, e) => this.moveEntry(-1);
            this.Btn_Down.Click += (s, e) => this.moveEntry(1);
            this.Btn_Regist.Click += new EventHandler(this.Btn_Regist_Click);
            this.Load += new EventHandler(this.G8006P_EditSearchItem_Load);

            this.panel.Controls.AddRange(new Control[] { this.Lbl_Komoku, this.Lbl_Entry, this.Lst_Komoku, this.Btn_Add, this.Btn_Remove,
                this.Lst_Entry, this.Btn_Up, this.Btn_Down, this.Btn_Regist, this.Btn_Cancel });
            this.CancelButton = this.Btn_Cancel;
        }

        /// <summary>
        /// Every request in this dialog goes to G8005_SEARCH_ONLY with the caller's ProcId and
        /// ProcType, and the caller disposes it through using. Load reads with P0004, and Regist
        /// saves with P0003.
        /// </summary>
        private DmsWebRequest newRequest(ProcDefine procId, string procType)
        {
            var req = new DmsWebRequest(this);
            req.WebAPI = WebAPIDefine.G8005_SEARCH_ONLY;
            req.ProcId = procId;
            req.Language = SystemVariable.ApplicationLanguage;
            req.ProcName = DmsLanguage.GetText(LabelId.REQ_P0007);
            req.SetParams("ProcType", procType);
            return req;
        }

        /// <summary>
        /// 今の絞込条件（SORT_KEY 順）と、選べる属性項目（絞込条件にないもの）を並べる
        /// </summary>
        private void G8006P_EditSearchItem_Load(object sender, EventArgs e)
        {
            try
            {
                DataTable entries;
                DataTable komoku;
                using (DmsWebRequest req = this.newRequest(ProcDefine.P0004, "GET_JOKEN"))
                {
                    // If either read fails, or returns a message that IsCanContinuWithoutError
                    // rejects, the close is queued and the method returns. The lists are filled
                    // only after both reads succeed, so a half-filled dialog is never shown.
                    if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        this.BeginInvoke(new Action(this.Close));
                        return;
                    }
                    // A missing list becomes an empty table, so the loops below simply add
                    // nothing.
                    entries = req.DeserializeObject<DataTable>("SearchEntryList") ?? new DataTable();
                }
                using (DmsWebRequest req = this.newRequest(ProcDefine.P0004, "GET_JOKEN_KOMOKU"))
                {
                    if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        this.BeginInvoke(new Action(this.Close));
                        return;
                    }
                    komoku = req.DeserializeObject<DataTable>("ZokuseiKomokuList") ?? new DataTable();
                }

                // Holds the IDs already placed in Lst_Entry. It drops duplicate entries and keeps
                // those items out of Lst_Komoku.
                var chosen = new HashSet<string>();
                IEnumerable<DataRow> sorted = entries.Rows.Cast<DataRow>();
                if (entries.Columns.Contains(SORT_KEY))
                {
                    // SORT_KEY is compared as a number, so 10 sorts after 9 rather than after 1,
                    // and a non-numeric key gets int.MaxValue and goes last. Example: keys 2, x, 1
                    // give the order 1, 2, x. OrderBy is stable, so equal keys, or a table with no
                    // SORT_KEY column, keep the server's order.
                    sorted = sorted.OrderBy(r => int.TryParse(r[SORT_KEY].ToString(), out int n) ? n : int.MaxValue);
                }
                foreach (DataRow row in sorted)
                {
                    var item = new KomokuItem { Id = row[ZOKUSEI_KOMOKU_ID].ToString(), Name = row[ZOKUSEI_KOMOKU_NAME].ToString() };
                    // When an ID repeats, only its first entry in sorted order is shown.
                    if (chosen.Add(item.Id))
                    {
                        this.Lst_Entry.Items.Add(item);
                    }
                }
                foreach (DataRow row in komoku.Rows)
                {
                    string id = row[ZOKUSEI_KOMOKU_ID].ToString();
                    // Items already chosen are skipped, so no ID appears in both boxes.
                    if (!chosen.Contains(id))
                    {
                        this.Lst_Komoku.Items.Add(new KomokuItem { Id = id, Name = row[ZOKUSEI_KOMOKU_NAME].ToString() });
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>選んだ属性項目を絞込条件の最後に加える（最大 MAX_ENTRY 項目）</summary>
        private void Btn_Add_Click(object sender, EventArgs e)
        {
            // ToList copies the selection first, because removing items from Lst_Komoku changes
            // SelectedItems during the loop. Items join the end of Lst_Entry in Lst_Komoku order.
            // Once 20 entries exist, E0041 is shown and the remaining items stay where they are.
            // Example: with 18 entries and 4 selected, two items move and the loop stops at the
            // third.
            foreach (KomokuItem item in this.Lst_Komoku.SelectedItems.Cast<KomokuItem>().ToList())
            {
                if (this.Lst_Entry.Items.Count >= MAX_ENTRY)
                {
                    // The arguments name the 21st item and the add action.
                    DMSMessageBox.ShowMessage(this, "E0041", "絞込条件の" + (MAX_ENTRY + 1) + "項目目", "追加");
                    break;
                }
                this.Lst_Komoku.Items.Remove(item);
                this.Lst_Entry.Items.Add(item);
                // Selecting the last added item leaves it ready for Up and Down.
                this.Lst_Entry.SelectedItem = item;
            }
        }

        /// <summary>選んだ絞込条件を外して属性項目に戻す</summary>
        private void Btn_Remove_Click(object sender, EventArgs e)
        {
            var item = this.Lst_Entry.SelectedItem as KomokuItem;
            if (item == null)
            {
                return;
            }
            this.Lst_Entry.Items.Remove(item);
            // The item returns to the end of Lst_Komoku, not to its old position.
            this.Lst_Komoku.Items.Add(item);
        }

        /// <summary>選んだ絞込条件を上（-1）・下（+1）に動かす</summary>
        private void moveEntry(int offset)
        {
            int index = this.Lst_Entry.SelectedIndex;
            int to = index + offset;
            // Nothing happens with no selection (-1) or a move past either end. Example: with 3
            // entries, Down on index 2 gives to = 3, which is out of range.
            if (index < 0 || to < 0 || to >= this.Lst_Entry.Items.Count)
            {
                return;
            }
            object item = this.Lst_Entry.Items[index];
            this.Lst_Entry.Items.RemoveAt(index);
            this.Lst_Entry.Items.Insert(to, item);
            // Reselecting at the new index lets repeated clicks keep moving the same item.
            this.Lst_Entry.SelectedIndex = to;
        }

        /// <summary>
        /// 登録：絞込条件を並びの順（SORT_KEY = 1 から）で保存する
        /// </summary>
        private void Btn_Regist_Click(object sender, EventArgs e)
        {
            try
            {
                // Each item's position becomes its SORT_KEY, counting from 1, so entries A, B, C
                // are sent as (1, A), (2, B), (3, C). Only IDs and order are sent; names stay
                // local, and an empty list is sent as it is.
                var list = this.Lst_Entry.Items.Cast<KomokuItem>()
                    .Select((item, i) => new Dictionary<string, string> { { SORT_KEY, (i + 1).ToString() }, { ZOKUSEI_KOMOKU_ID, item.Id } })
                    .ToList();
                using (DmsWebRequest req = this.newRequest(ProcDefine.P0003, "SAVE_JOKEN_ENTRY"))
                {
                    req.SetParams("SearchEntryList", list);
                    if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        // On failure the dialog stays open with the user's edits, so Regist can be
                        // pressed again.
                        return;
                    }
                }
                // Reached only after a successful save.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }
    }
}
