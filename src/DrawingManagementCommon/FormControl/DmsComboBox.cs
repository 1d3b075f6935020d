/*
 * A ComboBox whose choices are pairs of display text and value copied from two DataTable columns,
 * optionally after a blank first choice. It also has error-color helpers and a SelectedValue that
 * returns an empty string when nothing matches.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// コンボボックス：DataTable の 2 列（表示・値）を選択肢にする。FirstBlank なら先頭に空の選択肢を置く。
    /// </summary>
    public class DmsComboBox : ComboBox
    {
        /// <summary>全コンボボックスの FlatStyle（起動時に設定）</summary>
        public static FlatStyle GlobalFlatStyle { get; set; } = FlatStyle.Flat;

        public DmsComboBox()
        {
            // The static style is read only here, so changing GlobalFlatStyle later affects only
            // boxes created afterwards.
            this.FlatStyle = GlobalFlatStyle;
        }

        /// <summary>
        /// 選んだ選択肢の値。選択肢があるのに選ばれていない（選択肢に無い文字を入力した）ときは空文字列（画面は SelectedValue.ToString() で読む）。
        /// </summary>
        public new object SelectedValue
        {
            // While bound to a list, an unmatched typed entry gives "" instead of null, so
            // callers' ToString does not throw. An unbound box still returns null.
            get { return base.SelectedValue ?? (this.DataSource != null ? string.Empty : null); }
            set { base.SelectedValue = value; }
        }

        /// <summary>先頭に空の選択肢を置くか</summary>
        public bool FirstBlank { get; set; } = true;

        /// <summary>
        /// 選択肢と選択をすべて消す
        /// </summary>
        public void Init()
        {
            // DataSource must be cleared first, because Items cannot be changed while the box is
            // bound.
            this.DataSource = null;
            this.Items.Clear();
            this.Text = string.Empty;
        }

        /// <summary>入力エラーの色にする</summary>
        public void SetErrorColor()
        {
            this.BackColor = DmsConstColor.ERROR_BACK_COLOR;
        }

        /// <summary>入力エラーの色を戻す</summary>
        public void ResetErrorColor()
        {
            this.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// 選択肢を設定する
        /// </summary>
        /// <param name="table">選択肢の表（null なら選択肢なし）</param>
        /// <param name="displayMember">表示する列</param>
        /// <param name="valueMember">値の列</param>
        public void setDataTable(DataTable table, string displayMember, string valueMember)
        {
            var items = new List<KeyValuePair<string, string>>();
            if (this.FirstBlank)
            {
                items.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
            }
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Values are copied as strings, and DBNull becomes "". A missing column name
                    // throws.
                    items.Add(new KeyValuePair<string, string>(row[displayMember].ToString(), row[valueMember].ToString()));
                }
            }
            // Unbinding before setting DisplayMember and ValueMember lets the new list bind at
            // once to the pairs' Key and Value.
            this.DataSource = null;
            this.DisplayMember = "Key";
            this.ValueMember = "Value";
            this.DataSource = items;
        }
    }
}
