/*
 * Prohibits output for one record ID in two steps. PreCheck must run before the dialog is shown:
 * it resets its three outputs, then on failure fills only PreMessageId and PreMessageArgs, and on
 * success fills RcordStatus and preloads the reason text and the record name. Btn_Regist posts
 * PROHIBIT_LOCK with the reason, shows an info message and closes with OK. Any failure keeps the
 * dialog open. OnFormClosed releases the BikouProhibit lock for this record however the form is
 * closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 出図禁止ダイアログ：1 件のレコードを出図禁止にする（理由を備考に残す）。
    /// 開く前に検索画面が PreCheck でレコードの状態（RcordStatus）を読み、開けるかを判定する
    /// （サーバーのメッセージがあれば PreMessageId / PreMessageArgs）。
    /// 登録すると UpdateRecordStatus（ProcType=PROHIBIT_LOCK）で出図禁止にし、DialogResult.OK で閉じる。
    /// 解除は検索画面の出図禁止解除（PROHIBIT_UNLOCK）。閉じるとき、検索画面が取った排他を解除する。
    /// </summary>
    public class G8007P_Prohibit : DmsBaseForm
    {
        /// <summary>出図禁止にする処理区分（解除は PROHIBIT_UNLOCK）</summary>
        public const string PROHIBIT_LOCK = "PROHIBIT_LOCK";
        /// <summary>応答: レコードの状態</summary>
        public const string RECORD_STATUS = "RECORD_STATUS";
        /// <summary>要求・応答: 出図禁止の理由（備考）</summary>
        public const string BIKOU = "BIKOU";

        /// <summary>
        /// The single record this dialog acts on. It is set once and is sent by both requests and
        /// by the lock release.
        /// </summary>
        private readonly string recordId;

        private readonly DmsLabel Lbl_Record;
        private readonly DmsLabel Lbl_Bikou;
        private readonly DmsTextBox Txt_Bikou;
        private readonly DmsButton Btn_Regist;
        private readonly DmsButton Btn_Cancel;

        /// <summary>事前確認でサーバーが返したメッセージ ID（無ければ空）</summary>
        public string PreMessageId { get; private set; } = string.Empty;

        /// <summary>事前確認でサーバーが返したメッセージの引数</summary>
        public string[] PreMessageArgs { get; private set; } = new string[0];

        /// <summary>事前確認で読んだレコードの状態</summary>
        public string RcordStatus { get; private set; } = string.Empty;

        /// <param name="recordId">出図禁止にするレコードの識別子</param>
        public G8007P_Prohibit(string recordId)
        {
            this.recordId = recordId;

            this.Name = "G8007P_Prohibit";
            this.Text = "出図禁止";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 230);

            // Shows the raw ID until a successful PreCheck replaces it with the record name.
            this.Lbl_Record = new DmsLabel { Name = "Lbl_Record", Text = recordId, Location = new Point(20, 14), Size = new Size(380, 20) };
            this.Lbl_Bikou = new DmsLabel { Name = "Lbl_Bikou", Text = "出図禁止の理由", Location = new Point(20, 42), Size = new Size(380, 20) };
            // MaxLength 500 limits what the user can type as the reason.
            this.Txt_Bikou = new DmsTextBox { Name = "Txt_Bikou", Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(20, 64), Size = new Size(380, 100), MaxLength = 500, TabIndex = 0 };
            this.Btn_Regist = new DmsButton { Name = "Btn_Regist", Text = "登録", Location = new Point(220, 180), Size = new Size(85, 28), TabIndex = 1 };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Location = new Point(315, 180), Size = new Size(85, 28), TabIndex = 2, DialogResult = DialogResult.Cancel };
            this.Btn_Regist.Click += new EventHandler(this.Btn_Regist_Click);

            this.panel.Controls.Add(this.Lbl_Record);
            this.panel.Controls.Add(this.Lbl_Bikou);
            this.panel.Controls.Add(this.Txt_Bikou);
            this.panel.Controls.Add(this.Btn_Regist);
            this.panel.Controls.Add(this.Btn_Cancel);
            this.CancelButton = this.Btn_Cancel;
        }

        /// <summary>
        /// 事前確認：レコードの状態（と、出図禁止中なら今の理由）を読む。
        /// サーバーがメッセージを返したら PreMessageId / PreMessageArgs に持つ。
        /// </summary>
        public void PreCheck()
        {
            // Outputs are reset first, so a repeated PreCheck never keeps results from an earlier
            // call.
            this.PreMessageId = string.Empty;
            this.PreMessageArgs = new string[0];
            this.RcordStatus = string.Empty;

            using (DmsWebRequest webReq = new DmsWebRequest(this))
            {
                webReq.WebAPI = WebAPIDefine.GetRecordStatus;
                webReq.Language = SystemVariable.ApplicationLanguage;
                webReq.ProcName = DmsLanguage.GetText(LabelId.L0875);
                webReq.SetParams(TBW_RECORD.RECORD_ID.ToString(), this.recordId);
                bool ok = webReq.DoPostAsync(false).Result;

                // On a failed post the message ID is copied as the request holds it and may be
                // blank. In every failure case RcordStatus stays empty.
                if (!ok || !string.IsNullOrWhiteSpace(webReq.ResMessageId))
                {
                    this.PreMessageId = webReq.ResMessageId;
                    this.PreMessageArgs = webReq.ResMessageArgs;
                    return;
                }
                // Missing values become empty text, and a missing record name falls back to the
                // record ID, so the label keeps showing the ID.
                this.RcordStatus = webReq.DeserializeObject<string>(RECORD_STATUS) ?? string.Empty;
                this.Txt_Bikou.Text = webReq.DeserializeObject<string>(BIKOU) ?? string.Empty;
                this.Lbl_Record.Text = webReq.DeserializeObject<string>(TBW_RECORD.RECORD_NAME.ToString()) ?? this.recordId;
            }
        }

        /// <summary>
        /// 登録：出図禁止にする
        /// </summary>
        private void Btn_Regist_Click(object sender, EventArgs e)
        {
            try
            {
                using (DmsWebRequest webReq = new DmsWebRequest(this))
                {
                    webReq.WebAPI = WebAPIDefine.UpdateRecordStatus;
                    webReq.ProcId = ProcDefine.Update;
                    webReq.Language = SystemVariable.ApplicationLanguage;
                    webReq.ProcName = DmsLanguage.GetText(LabelId.L0875);
                    webReq.SetParams("ProcType", PROHIBIT_LOCK);
                    webReq.SetParams(TBW_RECORD.RECORD_ID.ToString(), this.recordId);
                    webReq.SetParams(BIKOU, this.Txt_Bikou.Text);

                    // A server message is shown and the dialog stays open. A failed post with no
                    // message returns here without showing anything.
                    if (!webReq.DoPostAsync(false).Result || !string.IsNullOrWhiteSpace(webReq.ResMessageId))
                    {
                        if (!string.IsNullOrWhiteSpace(webReq.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(this, webReq.ResMessageId, webReq.ResMessageArgs);
                        }
                        return;
                    }
                }
                // I0001 is shown with the dialog title as its argument before the dialog closes
                // with OK.
                DMSMessageBox.ShowMessage(this, "I0001", this.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 閉じるとき、検索画面が開く前に取った出図禁止の排他（BikouProhibit）を解除する
        /// （開かなかったときは検索画面が自分で解除する）
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Runs after the base close handling on every way of closing, whether OK, Cancel or
            // the title bar, so the lock is released each time this form closes.
            base.OnFormClosed(e);
            this.HaitaRelese(DmsCommonConstValue.MenuMode.BikouProhibit, new string[] { this.recordId }, false);
        }
    }
}
