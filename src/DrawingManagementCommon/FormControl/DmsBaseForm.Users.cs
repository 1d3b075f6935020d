using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Const;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 画面の基底クラス：ユーザーマスタ（M0004P_User）・ポリシー設定（M0004P_Policy）が使うもの
    /// （画面ID、画面の土台パネル、使用可否、画面の排他）
    /// </summary>
    public partial class DmsBaseForm
    {
        /// <summary>画面の排他：鍵（種類 + キー）→ 持っている画面</summary>
        private static readonly Dictionary<string, DmsBaseForm> haitaHolders = new Dictionary<string, DmsBaseForm>();

        /// <summary>この画面が求めた排他の鍵</summary>
        private readonly List<string> haitaKeys = new List<string>();

        private Panel basePanel;

        /// <summary>画面ID（権限・排他の単位）</summary>
        public DmsCommonConstValue.FormId GamenId { get; set; }

        /// <summary>画面の土台パネル（画面全体）</summary>
        protected Panel panel
        {
            get
            {
                if (this.basePanel == null)
                {
                    this.basePanel = new Panel { Name = "panel", Dock = DockStyle.Fill };
                    this.Controls.Add(this.basePanel);
                    this.basePanel.BringToFront();
                }
                return this.basePanel;
            }
        }

        /// <summary>
        /// 画面の部品の使用可否をまとめて切り替える
        /// </summary>
        /// <param name="enabled">使えるようにするか</param>
        /// <param name="readOnly">テキストを読み取り専用にするか</param>
        protected void SetEnabled(bool enabled, bool readOnly)
        {
            foreach (Control c in allControls(this.Controls))
            {
                if (c is TextBoxBase textBox)
                {
                    textBox.ReadOnly = readOnly;
                }
                if (c is ButtonBase || c is TextBoxBase || c is ComboBox || c is ListControl)
                {
                    c.Enabled = enabled;
                }
            }
        }

        private static IEnumerable<Control> allControls(Control.ControlCollection controls)
        {
            foreach (Control c in controls)
            {
                yield return c;
                foreach (Control child in allControls(c.Controls))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// 画面の排他を取る（isEdit のとき）。鍵を他の開いている画面が持っていれば取れない（参照モード）。
        /// 取った鍵は画面を閉じると放す。
        /// </summary>
        protected void HaitaLock(object kind, string[] keys, bool isEdit)
        {
            if (!isEdit)
            {
                return;
            }
            lock (haitaHolders)
            {
                if (this.haitaKeys.Count == 0)
                {
                    this.FormClosed += (s, e) => this.haitaRelease();
                }
                foreach (string key in keys.Select(k => kind + "/" + k))
                {
                    this.haitaKeys.Add(key);
                    if (!haitaHolders.TryGetValue(key, out DmsBaseForm holder) || holder.IsDisposed)
                    {
                        haitaHolders[key] = this;
                    }
                }
            }
        }

        /// <summary>求めた排他をすべてこの画面が持っているか（編集できるか）</summary>
        protected bool isHaitaEditable()
        {
            lock (haitaHolders)
            {
                return this.haitaKeys.All(k => haitaHolders.TryGetValue(k, out DmsBaseForm holder) && holder == this);
            }
        }

        private void haitaRelease()
        {
            lock (haitaHolders)
            {
                foreach (string key in this.haitaKeys)
                {
                    if (haitaHolders.TryGetValue(key, out DmsBaseForm holder) && holder == this)
                    {
                        haitaHolders.Remove(key);
                    }
                }
                this.haitaKeys.Clear();
            }
        }
    }
}
