/*
 * Shows one attribute item's choice values in a checked list and writes the chosen KEYs back,
 * joined by ';'. They go either into a target text box or through the opener's public
 * SetSelectValue(string), found by reflection. keyList runs parallel to the list items: item i
 * shows VALUE and keyList[i] is its KEY, so checked indices map straight to keys. In single-select
 * mode the constructor pre-checks at most one item and the ItemCheck handler clears any other
 * check, so at most one key comes back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 属性選択肢ダイアログ：検索条件の属性項目の値を選択肢マスタ（TBM_ZOKUSEI_SELECT: KEY, VALUE）から選ぶ
    /// （検索画面 G8005P_SearchOnly の項目ボタンから開く）。
    /// 今の条件（";" 区切りの KEY）の選択肢に印を付けて開き、決定で選んだ KEY を ";" 区切りにして条件欄に返す：
    /// 書き込むテキストが渡されていればそこへ、無ければ開いた画面の SetSelectValue(string) へ。
    /// </summary>
    public class G0003P_Dialog : DmsBaseForm
    {
        /// <summary>選んだ値の区切り（呼び出し元が条件欄の値を分ける文字）</summary>
        public const char SEPARATOR = ';';

        private readonly DmsTextBox targetText;
        private readonly DmsBaseForm ownerForm;
        private readonly bool isMultiSelect;
        /// <summary>
        /// Filled in the same loop as Lst_Select.Items and never reordered, so index i here always
        /// matches list item i.
        /// </summary>
        private readonly List<string> keyList = new List<string>();

        private DmsLabel Lbl_KomokuName;
        private CheckedListBox Lst_Select;
        private FlowLayoutPanel Lay_Button;
        private DmsButton Btn_OK;
        private DmsButton Btn_Cancel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="targetText">選んだ値を書き込むテキスト（null なら ownerForm の SetSelectValue に渡す）</param>
        /// <param name="komokuName">属性項目名（見出し）</param>
        /// <param name="selectList">選択肢（KEY, VALUE）</param>
        /// <param name="selectedKeys">今選ばれている KEY</param>
        /// <param name="ownerForm">開いた画面</param>
        /// <param name="isMultiSelect">true: 複数選べる / false: 1 つだけ</param>
        public G0003P_Dialog(DmsTextBox targetText, string komokuName, DataTable selectList, List<string> selectedKeys, DmsBaseForm ownerForm, bool isMultiSelect)
        {
            this.targetText = targetText;
            this.ownerForm = ownerForm;
            this.isMultiSelect = isMultiSelect;
            this.InitializeComponent();
            this.Lbl_KomokuName.Text = komokuName;

            // A null selectedKeys becomes an empty set, and empty strings are dropped so an empty
            // key never pre-checks a choice.
            HashSet<string> selected = new HashSet<string>((selectedKeys ?? new List<string>()).Where(k => !string.IsNullOrEmpty(k)));
            if (selectList != null)
            {
                foreach (DataRow row in selectList.Rows)
                {
                    string key = row[TBM_ZOKUSEI_SELECT.KEY.ToString()].ToString();
                    // In single-select mode only the first row whose KEY is selected gets checked,
                    // because CheckedItems.Count is nonzero after that; e.g. selected {"A","B"}
                    // with rows A, B checks only A.
                    bool isChecked = selected.Contains(key) && (this.isMultiSelect || this.Lst_Select.CheckedItems.Count == 0);
                    this.keyList.Add(key);
                    this.Lst_Select.Items.Add(row[TBM_ZOKUSEI_SELECT.VALUE.ToString()].ToString(), isChecked);
                }
            }
            // Attached only after the rows are loaded, so the initial check states are not run
            // through the single-select handler.
            this.Lst_Select.ItemCheck += new ItemCheckEventHandler(this.Lst_Select_ItemCheck);
        }

        /// <summary>
        /// Lst_Select is brought to front so that, docking last, it fills only the space left
        /// between the label and the button bar; Btn_Cancel is added before Btn_OK because the bar
        /// flows right to left.
        /// </summary>
        private void InitializeComponent()
        {
            this.Lbl_KomokuName = new DmsLabel { Name = "Lbl_KomokuName", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            this.Lst_Select = new CheckedListBox { Name = "Lst_Select", Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Size = new Size(90, 28) };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "決定", Size = new Size(90, 28) };
            this.Lay_Button.Controls.AddRange(new Control[] { this.Btn_Cancel, this.Btn_OK });

            this.Controls.Add(this.Lst_Select);
            this.Controls.Add(this.Lbl_KomokuName);
            this.Controls.Add(this.Lay_Button);
            this.Lst_Select.BringToFront();

            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
            this.CancelButton = this.Btn_Cancel;
            this.Name = "G0003P_Dialog";
            this.Text = "選択肢";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 420);
        }

        /// <summary>1 つだけ選ぶときは、印を付けた項目のほかの印を外す</summary>
        private void Lst_Select_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Work is needed only for a new check in single-select mode; unchecks, and every
            // change in multi-select mode, pass through.
            if (this.isMultiSelect || e.NewValue != CheckState.Checked)
            {
                return;
            }
            // CheckedIndices is copied with ToList because SetItemChecked changes it during the
            // loop; ItemCheck fires before the new state applies, and the index test skips the
            // item being checked.
            foreach (int index in this.Lst_Select.CheckedIndices.Cast<int>().ToList())
            {
                if (index != e.Index)
                {
                    this.Lst_Select.SetItemChecked(index, false);
                }
            }
        }

        /// <summary>決定：選んだ KEY を ";" 区切りにして条件欄に返す</summary>
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // Keys follow list order, not click order; e.g. checked items 0 and 2 with keys
                // "K1" and "K3" give "K1;K3", and nothing checked gives an empty string, which is
                // still written back.
                string value = string.Join(SEPARATOR.ToString(), this.Lst_Select.CheckedIndices.Cast<int>().Select(i => this.keyList[i]));
                if (this.targetText != null)
                {
                    this.targetText.Text = value;
                }
                else if (this.ownerForm != null)
                {
                    // The lookup uses the opener's runtime type and needs a public method named
                    // SetSelectValue that takes exactly one string.
                    MethodInfo setSelectValue = this.ownerForm.GetType().GetMethod("SetSelectValue", new[] { typeof(string) });
                    if (setSelectValue == null)
                    {
                        // The catch below shows this error and the dialog stays open.
                        throw new MissingMethodException(this.ownerForm.GetType().FullName, "SetSelectValue");
                    }
                    setSelectValue.Invoke(this.ownerForm, new object[] { value });
                }
                // If both targetText and ownerForm are null, the value goes nowhere but the dialog
                // still closes with OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown inside SetSelectValue (wrapped by Invoke in a
                // TargetInvocationException), is shown, and the dialog stays open with its checks
                // intact.
                this.ShowException(ex);
            }
        }
    }
}
