using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using Stec.Common.Exception;

namespace DrawingManagementCommon
{
    /// <summary>
    /// メッセージの表示。本文はメッセージマスタ（SystemTables.Messages: MESSAGE_ID, MESSAGE）から引き、
    /// {0}, {1} … に引数を差し込む。ID の先頭で種類を決める：Q（確認）ははい／いいえ、それ以外は OK。
    /// </summary>
    public static class DMSMessageBox
    {
        public delegate void GenericEventHandler(object sender, DmsGenericEventArgs e);

        /// <summary>メッセージを表示する前に通知する（引数の Data はメッセージ ID）</summary>
        public static event GenericEventHandler Generic;

        public static DialogResult ShowMessage(string messageId)
        {
            return ShowMessage(messageId, new object[0]);
        }

        public static DialogResult ShowMessage(string messageId, params object[] args)
        {
            Generic?.Invoke(null, new DmsGenericEventArgs(messageId));

            string text = GetMessageText(messageId, args);
            bool isQuestion = messageId.StartsWith("Q");
            return show(text + Environment.NewLine + "(" + messageId + ")", caption(messageId),
                isQuestion ? MessageBoxButtons.YesNo : MessageBoxButtons.OK);
        }

        /// <summary>
        /// 例外を表示する（業務エラーはそのメッセージ）
        /// </summary>
        public static DialogResult ShowMessage(System.Exception ex)
        {
            if (ex is AggregateException agg && agg.InnerException != null)
            {
                ex = agg.InnerException;
            }
            if (ex is LogicException logic)
            {
                return ShowMessage(logic.MessageId, logic.MessageArgs);
            }
            return show(ex.Message, "システムエラー", MessageBoxButtons.OK);
        }

        /// <summary>
        /// メッセージ本文（マスタに無ければ ID と引数）
        /// </summary>
        public static string GetMessageText(string messageId, params object[] args)
        {
            args = args ?? new object[0];
            DataTable messages = SystemTables.Messages;
            if (messages != null && messages.Columns.Contains("MESSAGE_ID") && messages.Columns.Contains("MESSAGE"))
            {
                foreach (DataRow row in messages.Rows)
                {
                    if (messageId == row["MESSAGE_ID"].ToString())
                    {
                        string text = row["MESSAGE"].ToString();
                        for (int i = 0; i < args.Length; i++)
                        {
                            text = text.Replace("{" + i + "}", Convert.ToString(args[i]));
                        }
                        return text;
                    }
                }
            }
            return args.Length == 0 ? messageId : messageId + " " + string.Join(", ", args);
        }

        private static string caption(string messageId)
        {
            switch (messageId.Length > 0 ? messageId[0] : ' ')
            {
                case 'I':
                case 'S':
                    return "情報";
                case 'Q':
                    return "確認";
                case 'W':
                    return "警告";
                case 'C':
                    return "重大なエラー";
                default:
                    return "エラー";
            }
        }

        /// <summary>
        /// メッセージ画面をモーダルで表示する（開いている画面の前に。別スレッドから呼ばれたら単独で）
        /// </summary>
        private static DialogResult show(string text, string caption, MessageBoxButtons buttons)
        {
            Form owner = null;
            foreach (Form f in Application.OpenForms)
            {
                if (f.Visible && f.IsHandleCreated && !(f is MessageForm) && !f.InvokeRequired)
                {
                    owner = f;
                }
            }
            using (var form = new MessageForm(text, caption, buttons))
            {
                return owner != null ? form.ShowDialog(owner) : form.ShowDialog();
            }
        }

        /// <summary>
        /// メッセージ画面
        /// </summary>
        public class MessageForm : Form
        {
            public MessageForm(string text, string caption, MessageBoxButtons buttons)
            {
                this.Text = caption;
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.StartPosition = FormStartPosition.CenterScreen;
                this.MinimizeBox = false;
                this.MaximizeBox = false;
                this.ShowInTaskbar = false;
                this.TopMost = true;
                this.ClientSize = new Size(400, 150);

                var label = new Label
                {
                    Name = "Lbl_Message",
                    Text = text,
                    Location = new Point(16, 16),
                    Size = new Size(368, 80),
                };
                this.Controls.Add(label);

                if (buttons == MessageBoxButtons.YesNo)
                {
                    this.AcceptButton = addButton("はい", DialogResult.Yes, 200);
                    this.CancelButton = addButton("いいえ", DialogResult.No, 296);
                }
                else
                {
                    this.AcceptButton = addButton("OK", DialogResult.OK, 296);
                }
            }

            private Button addButton(string text, DialogResult result, int x)
            {
                var button = new Button
                {
                    Name = "Btn_" + result,
                    Text = text,
                    DialogResult = result,
                    Location = new Point(x, 108),
                    Size = new Size(88, 28),
                };
                this.Controls.Add(button);
                return button;
            }
        }
    }
}
