/*
 * Dialog listing "open in a new window" first, then each open multi-preview form's title in
 * StaticVariable.MultiPreviewList order, so list position i ≥ 1 maps to list entry i − 1. OK sets
 * IsOpenNew or TargetIndex and closes with DialogResult.OK, while Cancel leaves IsOpenNew false
 * and TargetIndex -1. The choices are read once in the constructor, so forms opened or closed
 * while the dialog is up are not reflected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 図面プレビューの選択：開いている図面プレビュー（StaticVariable.MultiPreviewList）のどれに図面を送るか、
    /// 新しい画面で開くかを選ぶダイアログ。
    /// OK で閉じたとき、新しい画面なら IsOpenNew が true、そうでなければ TargetIndex が MultiPreviewList の位置。
    /// 一覧を作れなかったときは IsOpen が false で、理由が ErrorMessage。
    /// </summary>
    public class G8001P_SelectZumenPreview : DmsBaseForm
    {
        private readonly DmsLabel Lbl_Guide;
        private readonly ListBox Lst_Preview;
        private readonly DmsButton Btn_OK;
        private readonly DmsButton Btn_Cancel;

        /// <summary>選択肢を作れたか（false なら ErrorMessage が理由）</summary>
        public bool IsOpen { get; private set; }

        /// <summary>選択肢を作れなかった理由</summary>
        public string ErrorMessage { get; private set; }

        /// <summary>新しい図面プレビューで開くか</summary>
        public bool IsOpenNew { get; private set; }

        /// <summary>送り先の図面プレビューの位置（StaticVariable.MultiPreviewList の添字）</summary>
        public int TargetIndex { get; private set; } = -1;

        public G8001P_SelectZumenPreview()
        {
            this.Name = "G8001P_SelectZumenPreview";
            this.Text = "図面プレビューの選択";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(340, 260);

            this.Lbl_Guide = new DmsLabel { Name = "Lbl_Guide", Text = "図面を表示する画面を選んでください。", Location = new Point(16, 12), Size = new Size(310, 20) };
            this.Lst_Preview = new ListBox { Name = "Lst_Preview", Location = new Point(16, 38), Size = new Size(308, 160), IntegralHeight = false, TabIndex = 0 };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "OK", Location = new Point(144, 210), Size = new Size(85, 28), TabIndex = 1 };
            // This DialogResult closes the dialog on Cancel without a click handler.
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Location = new Point(239, 210), Size = new Size(85, 28), TabIndex = 2, DialogResult = DialogResult.Cancel };
            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            // Double-clicking an item takes the same path as OK.
            this.Lst_Preview.DoubleClick += new EventHandler(this.Btn_OK_Click);

            this.panel.Controls.Add(this.Lbl_Guide);
            this.panel.Controls.Add(this.Lst_Preview);
            this.panel.Controls.Add(this.Btn_OK);
            this.panel.Controls.Add(this.Btn_Cancel);
            this.AcceptButton = this.Btn_OK;
            this.CancelButton = this.Btn_Cancel;

            try
            {
                // 先頭が「新しい画面」、続いて開いている図面プレビューを MultiPreviewList の順に
                this.Lst_Preview.Items.Add("新しい画面で開く");
                // Any exception while reading the list is caught below and kept in ErrorMessage
                // instead of escaping the constructor.
                foreach (G8001P_MultiZumenPreview preview in StaticVariable.MultiPreviewList)
                {
                    this.Lst_Preview.Items.Add(preview.Text);
                }
                // 初めは最後に開いた図面プレビューを選んでおく
                this.Lst_Preview.SelectedIndex = this.Lst_Preview.Items.Count - 1;
                this.IsOpen = true;
            }
            catch (Exception ex)
            {
                this.IsOpen = false;
                this.ErrorMessage = ex.Message;
            }
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            int index = this.Lst_Preview.SelectedIndex;
            // With nothing selected, OK does nothing and the dialog stays open.
            if (index < 0)
            {
                return;
            }
            // Index 0 gives IsOpenNew true and TargetIndex -1; index 2 gives IsOpenNew false and
            // TargetIndex 1.
            this.IsOpenNew = index == 0;
            this.TargetIndex = index - 1;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
