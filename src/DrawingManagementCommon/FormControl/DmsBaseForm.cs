using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 画面の基底クラス。画面から開いた子画面（ChildWindows）、開いた元の画面（OwnerForm）、
    /// 下部のステータス表示（StatusMessage）と例外の表示を持つ。
    /// </summary>
    public partial class DmsBaseForm : Form
    {
        private readonly StatusStrip statusStrip;
        private readonly ToolStripStatusLabel statusLabel;

        public DmsBaseForm()
        {
            this.statusLabel = new ToolStripStatusLabel { Name = "Lbl_Status", Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            this.statusStrip = new StatusStrip { Name = "Sts_Status", SizingGrip = false };
            this.statusStrip.Items.Add(this.statusLabel);
            this.Controls.Add(this.statusStrip);
            if (SystemVariable.ClientIcon != null)
            {
                this.Icon = SystemVariable.ClientIcon;
            }
        }

        /// <summary>この画面から開いている子画面</summary>
        public List<DmsBaseForm> ChildWindows { get; } = new List<DmsBaseForm>();

        /// <summary>この画面を開いた画面</summary>
        public DmsBaseForm OwnerForm { get; set; }

        /// <summary>画面下部のステータス表示</summary>
        public string StatusMessage
        {
            get { return this.statusLabel.Text; }
            set { this.statusLabel.Text = value; }
        }

        /// <summary>
        /// 画面をモーダルで開く（開いている間は owner の子画面）
        /// </summary>
        public DialogResult ShowDialogForm(DmsBaseForm owner)
        {
            this.OwnerForm = owner;
            owner.ChildWindows.Add(this);
            try
            {
                return this.ShowDialog(owner);
            }
            finally
            {
                owner.ChildWindows.Remove(this);
            }
        }

        /// <summary>
        /// 例外を記録して表示する
        /// </summary>
        public void ShowException(Exception ex)
        {
            DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
        }
    }
}
