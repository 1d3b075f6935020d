/*
 * Builds the twenty search-condition rows of the search-only screen, plus the constants the screen
 * uses. Each row is a label, condition combo, keyword box, picker icon and a From–To date pair,
 * all created hidden and appended to that row's FlowLayoutPanel. The combo and the icon take the
 * bare sort key as their Name so that the shared handlers can tell which row raised an event.
 * createControl is the only place the Lbl_Item1…Dtp_To20 fields are assigned, through out
 * parameters, so it must run before any code reads them. The parameterless search passes true to
 * the overload that takes a flag.
 */
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 検索専用画面：検索条件 1～20 の入力欄を作る処理と、画面が使う定数
    /// </summary>
    public partial class G8005P_SearchOnly : DmsBaseForm
    {
        /// <summary>ボタンの処理（値はその処理 ID の ProcDefine）</summary>
        private enum ButtonAttribute
        {
            /// <summary>検索条件を保存して検索（SAVE_JOKEN）</summary>
            SEARCHADD = (int)ProcDefine.P0003,
        }

        /// <summary>CSV 出力の要求パラメータ</summary>
        private enum CSV_OUT_PARAMS
        {
            /// <summary>
            /// No explicit values are given, so these are 0, 1 and 2 in declaration order, and
            /// inserting a member shifts every later value.
            /// </summary>
            Folder_Id,
            Folder_Type,
            GamenType,
        }

        /// <summary>
        /// 検索ボタンの検索：結果は新しいシートに出す
        /// </summary>
        private void search()
        {
            search(true);
        }

        /// <summary>
        /// 検索条件 1～20 の入力欄（項目名・条件・キーワード・選択肢アイコン・期間 From～To）を作り、各行のパネルに並べる。
        /// 条件とアイコンの名前は並び順（SORT_KEY）にする（Cmb_Item_Changed・Ptb_Item_Click が名前で行を探す）。
        /// 表示は initControl が検索項目ごとに切り替える。
        /// </summary>
        private void createControl()
        {
            // The second argument must stay the row number as a string, because it becomes part of
            // every control name in the row and is the whole Name of the combo and icon.
            createItem(Lay_Item1, "1", out Lbl_Item1, out Cmb_Item1, out Txt_Item1, out Ptb_Item1, out Dtp_From1, out Lbl_FromTo1, out Dtp_To1);
            createItem(Lay_Item2, "2", out Lbl_Item2, out Cmb_Item2, out Txt_Item2, out Ptb_Item2, out Dtp_From2, out Lbl_FromTo2, out Dtp_To2);
            createItem(Lay_Item3, "3", out Lbl_Item3, out Cmb_Item3, out Txt_Item3, out Ptb_Item3, out Dtp_From3, out Lbl_FromTo3, out Dtp_To3);
            createItem(Lay_Item4, "4", out Lbl_Item4, out Cmb_Item4, out Txt_Item4, out Ptb_Item4, out Dtp_From4, out Lbl_FromTo4, out Dtp_To4);
            createItem(Lay_Item5, "5", out Lbl_Item5, out Cmb_Item5, out Txt_Item5, out Ptb_Item5, out Dtp_From5, out Lbl_FromTo5, out Dtp_To5);
            createItem(Lay_Item6, "6", out Lbl_Item6, out Cmb_Item6, out Txt_Item6, out Ptb_Item6, out Dtp_From6, out Lbl_FromTo6, out Dtp_To6);
            createItem(Lay_Item7, "7", out Lbl_Item7, out Cmb_Item7, out Txt_Item7, out Ptb_Item7, out Dtp_From7, out Lbl_FromTo7, out Dtp_To7);
            createItem(Lay_Item8, "8", out Lbl_Item8, out Cmb_Item8, out Txt_Item8, out Ptb_Item8, out Dtp_From8, out Lbl_FromTo8, out Dtp_To8);
            createItem(Lay_Item9, "9", out Lbl_Item9, out Cmb_Item9, out Txt_Item9, out Ptb_Item9, out Dtp_From9, out Lbl_FromTo9, out Dtp_To9);
            createItem(Lay_Item10, "10", out Lbl_Item10, out Cmb_Item10, out Txt_Item10, out Ptb_Item10, out Dtp_From10, out Lbl_FromTo10, out Dtp_To10);
            createItem(Lay_Item11, "11", out Lbl_Item11, out Cmb_Item11, out Txt_Item11, out Ptb_Item11, out Dtp_From11, out Lbl_FromTo11, out Dtp_To11);
            createItem(Lay_Item12, "12", out Lbl_Item12, out Cmb_Item12, out Txt_Item12, out Ptb_Item12, out Dtp_From12, out Lbl_FromTo12, out Dtp_To12);
            createItem(Lay_Item13, "13", out Lbl_Item13, out Cmb_Item13, out Txt_Item13, out Ptb_Item13, out Dtp_From13, out Lbl_FromTo13, out Dtp_To13);
            createItem(Lay_Item14, "14", out Lbl_Item14, out Cmb_Item14, out Txt_Item14, out Ptb_Item14, out Dtp_From14, out Lbl_FromTo14, out Dtp_To14);
            createItem(Lay_Item15, "15", out Lbl_Item15, out Cmb_Item15, out Txt_Item15, out Ptb_Item15, out Dtp_From15, out Lbl_FromTo15, out Dtp_To15);
            createItem(Lay_Item16, "16", out Lbl_Item16, out Cmb_Item16, out Txt_Item16, out Ptb_Item16, out Dtp_From16, out Lbl_FromTo16, out Dtp_To16);
            createItem(Lay_Item17, "17", out Lbl_Item17, out Cmb_Item17, out Txt_Item17, out Ptb_Item17, out Dtp_From17, out Lbl_FromTo17, out Dtp_To17);
            createItem(Lay_Item18, "18", out Lbl_Item18, out Cmb_Item18, out Txt_Item18, out Ptb_Item18, out Dtp_From18, out Lbl_FromTo18, out Dtp_To18);
            createItem(Lay_Item19, "19", out Lbl_Item19, out Cmb_Item19, out Txt_Item19, out Ptb_Item19, out Dtp_From19, out Lbl_FromTo19, out Dtp_To19);
            createItem(Lay_Item20, "20", out Lbl_Item20, out Cmb_Item20, out Txt_Item20, out Ptb_Item20, out Dtp_From20, out Lbl_FromTo20, out Dtp_To20);
        }

        /// <summary>
        /// 検索条件 1 行分の入力欄を作る
        /// </summary>
        private void createItem(FlowLayoutPanel lay, string sortKey, out DmsLabel itemName, out DmsComboBox joken, out DmsTextBox keyword,
            out PictureBox icon, out DmsDate dateFrom, out DmsLabel fromTo, out DmsDate dateTo)
        {
            // With AutoSize off and a fixed 160×23 size, the item-name column keeps the same width
            // on every row whatever the text length.
            itemName = new DmsLabel { Name = "Lbl_Item" + sortKey, AutoSize = false, Size = new Size(160, 23), TextAlign = ContentAlignment.MiddleLeft, Visible = false };
            // Unlike the other controls, this Name has no prefix, so in row 3 it is just "3".
            // DropDownList limits input to the listed conditions.
            joken = new DmsComboBox { Name = sortKey, DropDownStyle = ComboBoxStyle.DropDownList, Width = 140, Visible = false };
            keyword = new DmsTextBox { Name = "Txt_Item" + sortKey, Width = 220, Visible = false };
            // The icon gets the same bare Name as the combo in its row, so a lookup by name alone
            // matches both controls.
            icon = new PictureBox
            {
                Name = sortKey,
                Image = DrawingManagementParking.Properties.Resources.search,
                SizeMode = PictureBoxSizeMode.Zoom,
                Size = new Size(23, 23),
                Cursor = Cursors.Hand,
                Visible = false,
            };
            dateFrom = new DmsDate { Name = "Dtp_From" + sortKey, Width = 120, Visible = false };
            // In a FlowLayoutPanel, anchoring only to Left centres the "～" label vertically
            // against the taller date controls on either side.
            fromTo = new DmsLabel { Name = "Lbl_FromTo" + sortKey, AutoSize = true, Text = "～", Anchor = AnchorStyles.Left, Visible = false };
            dateTo = new DmsDate { Name = "Dtp_To" + sortKey, Width = 120, Visible = false };

            // SelectionChangeCommitted fires only when the user commits a choice, not when code
            // sets the selection, so filling or resetting the combo does not run the handler.
            joken.SelectionChangeCommitted += Cmb_Item_Changed;
            icon.Click += Ptb_Item_Click;

            // The array order sets the left-to-right order in the row: name, condition, keyword,
            // icon, From, "～", To.
            lay.Controls.AddRange(new Control[] { itemName, joken, keyword, icon, dateFrom, fromTo, dateTo });
        }
    }
}
