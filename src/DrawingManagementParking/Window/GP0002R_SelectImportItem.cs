/*
 * Shows a checklist of import items that the server supplies, and returns the ones the user leaves
 * checked. Each row's item code is turned into a value of one of two enums; rows whose code
 * matches neither are dropped. For a CSV import the two call-only header items are dropped as
 * well, and every kept item starts out checked. The constructor loads the list, and HasError is
 * set when the request fails, when no table comes back, or when no usable item remains. OK gathers
 * the checked items into ShijishoImportTargetList. Cancel closes and leaves that property as an
 * empty set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Const;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 取込項目選択（指示書 R）：CSV などから指示書に取り込む項目を選ぶ（ShijishoCommonFunc の CSV 取込から開く）。
    /// 取込項目はサーバーの区分（ShijishoDialogAPI / IMPORT_TARGET: 項目コードと名前）から作る。項目コードは
    /// ConstValueParking.SHIJISHO_IMPORT_TARGET か TBW_SHIJISHO_HEADER の名前で、選んだ項目をその値の集合
    /// （ShijishoImportTargetList）で返す。区分を読めなかったときは HasError（呼び出し元は取込をやめる）。
    /// </summary>
    public class GP0002R_SelectImportItem : DmsBaseForm
    {
        /// <summary>指示書番号呼出の取込にだけある項目（CSV には無い項目）</summary>
        private static readonly HashSet<Enum> YOBIDASHI_ONLY = new HashSet<Enum>
        {
            TBW_SHIJISHO_HEADER.KATASHIKI,
            TBW_SHIJISHO_HEADER.NONYUSAKI,
        };

        /// <summary>
        /// Kept in step with Lst_Item.Items: both are appended together in loadTargetList, so list
        /// position i is always targetList[i]. Btn_OK_Click relies on this.
        /// </summary>
        private readonly List<Enum> targetList = new List<Enum>();

        private CheckedListBox Lst_Item;
        private FlowLayoutPanel Lay_Button;
        private DmsButton Btn_OK;
        private DmsButton Btn_Cancel;
        private DmsButton Btn_AllOn;
        private DmsButton Btn_AllOff;

        /// <summary>
        /// コンストラクタ：取込項目を読み込む
        /// </summary>
        /// <param name="isYobidashi">true: 指示書番号呼出からの取込（型式・納入先も選べる） / false: CSV からの取込</param>
        public GP0002R_SelectImportItem(bool isYobidashi)
        {
            this.InitializeComponent();
            // The load runs in the constructor, before the form is shown, so the caller can check
            // HasError and skip ShowDialog.
            this.HasError = !this.loadTargetList(isYobidashi);
        }

        /// <summary>取込項目を読み込めなかった</summary>
        public bool HasError { get; private set; }

        /// <summary>選んだ取込項目（OK で閉じたときの値）</summary>
        public HashSet<Enum> ShijishoImportTargetList { get; private set; } = new HashSet<Enum>();

        private void InitializeComponent()
        {
            this.Lst_Item = new CheckedListBox { Name = "Lst_Item", Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Size = new Size(90, 28) };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "取込", Size = new Size(90, 28) };
            this.Btn_AllOff = new DmsButton { Name = "Btn_AllOff", Text = "全解除", Size = new Size(90, 28) };
            this.Btn_AllOn = new DmsButton { Name = "Btn_AllOn", Text = "全選択", Size = new Size(90, 28) };
            this.Lay_Button.Controls.AddRange(new Control[] { this.Btn_Cancel, this.Btn_OK, this.Btn_AllOff, this.Btn_AllOn });

            this.Controls.Add(this.Lst_Item);
            this.Controls.Add(this.Lay_Button);
            this.Lst_Item.BringToFront();

            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
            this.Btn_AllOn.Click += (s, e) => this.setAllChecked(true);
            this.Btn_AllOff.Click += (s, e) => this.setAllChecked(false);
            this.CancelButton = this.Btn_Cancel;
            this.Name = "GP0002R_SelectImportItem";
            this.Text = "取込項目選択";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 480);
        }

        /// <summary>
        /// 取込項目をサーバーの区分から読み込み、すべて選んだ状態で並べる
        /// </summary>
        /// <returns>読み込めたか（項目が 1 つも無いときも false）</returns>
        private bool loadTargetList(bool isYobidashi)
        {
            DataTable items;
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.ShijishoDialogAPI;
                req.ProcName = this.Text;
                req.SetParams("ProcType", "IMPORT_TARGET");
                // A failed post or a message id that does not allow continuing returns false,
                // which the constructor turns into HasError = true.
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                items = req.DeserializeObject<DataTable>("ImportTargetList");
            }
            if (items == null)
            {
                return false;
            }
            foreach (DataRow row in items.Rows)
            {
                // A code that matches neither enum gives null, and the row is skipped without a
                // message.
                Enum target = toTarget(row["KOMOKU_CD"].ToString());
                // For example, with isYobidashi false a row with code KATASHIKI is skipped, while
                // the same row is kept when isYobidashi is true.
                if (target == null || (!isYobidashi && YOBIDASHI_ONLY.Contains(target)))
                {
                    continue;
                }
                this.targetList.Add(target);
                // Added with the checked flag true, so every item starts selected.
                this.Lst_Item.Items.Add(row["KOMOKU_NAME"].ToString(), true);
            }
            // A table whose rows were all skipped counts as a failure, the same as a failed
            // request.
            return this.targetList.Count > 0;
        }

        /// <summary>項目コードを取込対象の値にする（SHIJISHO_IMPORT_TARGET、無ければ TBW_SHIJISHO_HEADER。どちらでもなければ null）</summary>
        private static Enum toTarget(string code)
        {
            ConstValueParking.SHIJISHO_IMPORT_TARGET importTarget;
            // IsDefined with the string is needed because Enum.TryParse also accepts numeric
            // strings such as "3" and comma-joined names. This way only an exact, case-sensitive
            // member name passes. SHIJISHO_IMPORT_TARGET is tried first, so a name defined in both
            // enums maps to its import-target value.
            if (Enum.TryParse(code, false, out importTarget) && Enum.IsDefined(typeof(ConstValueParking.SHIJISHO_IMPORT_TARGET), code))
            {
                return importTarget;
            }
            TBW_SHIJISHO_HEADER header;
            if (Enum.TryParse(code, false, out header) && Enum.IsDefined(typeof(TBW_SHIJISHO_HEADER), code))
            {
                return header;
            }
            return null;
        }

        private void setAllChecked(bool isChecked)
        {
            for (int i = 0; i < this.Lst_Item.Items.Count; i++)
            {
                // Used by 全選択 and 全解除 to check or clear every row at once.
                this.Lst_Item.SetItemChecked(i, isChecked);
            }
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            HashSet<Enum> selected = new HashSet<Enum>();
            // Each checked list index maps straight to targetList at the same index; the HashSet
            // drops any duplicate value.
            foreach (int index in this.Lst_Item.CheckedIndices)
            {
                selected.Add(this.targetList[index]);
            }
            // The property is replaced only on OK, so closing any other way leaves the initial
            // empty set.
            this.ShijishoImportTargetList = selected;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
