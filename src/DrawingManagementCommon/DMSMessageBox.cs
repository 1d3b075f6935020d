/*
 * Shows dialogs whose text comes from the message master table, looked up by message ID, with {0},
 * {1} and so on filled from arguments. The first letter of the ID picks the caption, and Q also
 * switches the buttons from OK to Yes/No. Every ID-based ShowMessage overload funnels into the
 * owner-aware one, which raises Generic, builds the text with GetMessageText, appends the ID and
 * hands off to show. show finds a usable owner window and runs MessageForm modally. Exceptions and
 * bulk error lists reuse the same path, and DMSMessageBoxResult lets answers be held as either
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
        /// <summary>
        /// Handler shape for Generic; DMSMessageBox always raises it with a null sender.
        /// </summary>
        public delegate void GenericEventHandler(object sender, DmsGenericEventArgs e);

        /// <summary>メッセージを表示する前に通知する（引数の Data はメッセージ ID）</summary>
        public static event GenericEventHandler Generic;

        public static DialogResult ShowMessage(string messageId)
        {
            // An empty argument array makes GetMessageText return the master text unchanged, or
            // the bare ID when no row matches.
            return ShowMessage(messageId, new object[0]);
        }

        public static DialogResult ShowMessage(string messageId, params object[] args)
        {
            // A null owner lets show choose an open form as the owner.
            return ShowMessage(null, messageId, args);
        }

        /// <summary>
        /// メッセージを owner の画面の前に表示する
        /// </summary>
        /// <param name="owner">前に出す画面（null なら開いている画面）</param>
        /// <param name="messageId">メッセージ ID</param>
        /// <param name="args">本文の {0}, {1} … に差し込む値</param>
        public static DialogResult ShowMessage(IWin32Window owner, string messageId, params object[] args)
        {
            // Raised before the text lookup, for every ID-based message including business
            // exceptions routed through ShowMessage(Exception), but not for bulk error lists or
            // plain system errors.
            Generic?.Invoke(null, new DmsGenericEventArgs(messageId));

            string text = GetMessageText(messageId, args);
            // messageId must not be null, since StartsWith here and caption below both dereference
            // it; only a leading upper-case Q gives Yes/No.
            bool isQuestion = messageId.StartsWith("Q");
            // The ID goes on its own line after the text: text "Saved" with ID "I1" is shown as
            // "Saved", a newline, then "(I1)".
            return show(owner, text + Environment.NewLine + "(" + messageId + ")", caption(messageId),
                isQuestion ? MessageBoxButtons.YesNo : MessageBoxButtons.OK);
        }

        /// <summary>
        /// 一括処理で処理できなかったものの一覧を 1 つのメッセージで表示する。
        /// 1 行に 1 件、「名前：理由」（名前は RECORD_NAME、無ければ FILE_NAME。理由は MessageId のメッセージ本文で、{0} に名前が入る）。
        /// </summary>
        /// <param name="procName">処理名</param>
        /// <param name="errorRecords">処理できなかったもの（DmsRecordFile など）</param>
        public static DialogResult ShowProccessErrorBulk(string procName, IEnumerable errorRecords)
        {
            string text = GetProccessErrorBulkText(procName, errorRecords);
            // Passing the single letter E falls to caption's default branch, so bulk lists always
            // get the plain error caption.
            return show(null, text, caption("E"), MessageBoxButtons.OK);
        }

        /// <summary>
        /// ShowProccessErrorBulk の本文
        /// </summary>
        public static string GetProccessErrorBulkText(string procName, IEnumerable errorRecords)
        {
            var lines = new List<string>();
            // A null collection yields no lines, so the heading reports 0 items; null entries are
            // skipped and not counted.
            foreach (object record in errorRecords ?? new object[0])
            {
                if (record == null)
                {
                    continue;
                }
                // The name falls back from RECORD_NAME to FILE_NAME to the object's ToString, so
                // any object type still produces a line.
                string name = readProperty(record, "RECORD_NAME");
                if (string.IsNullOrEmpty(name))
                {
                    name = readProperty(record, "FILE_NAME");
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = record.ToString();
                }
                string messageId = readProperty(record, "MessageId");
                // With a MessageId the name also fills {0} of the reason: RECORD_NAME "A" and
                // master text "{0} is locked" give "A：A is locked"; without one the line is only
                // the name.
                lines.Add(string.IsNullOrEmpty(messageId) ? name : name + "：" + GetMessageText(messageId, name));
            }
            string head = string.Format("{0}できなかったものがあります（{1}件）。", procName, lines.Count);
            return head + Environment.NewLine + string.Join(Environment.NewLine, lines);
        }

        /// <summary>名前の公開プロパティの値（無ければ null）</summary>
        private static string readProperty(object record, string name)
        {
            // Only public instance properties are matched, by exact name; a missing property and a
            // null value both return null, which the caller treats like an empty string.
            PropertyInfo property = record.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
            {
                return null;
            }
            object value = property.GetValue(record, null);
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// 例外を表示する（業務エラーはそのメッセージ）
        /// </summary>
        public static DialogResult ShowMessage(System.Exception ex)
        {
            // Only the first inner exception of an AggregateException is used, so a LogicException
            // thrown inside a task still shows its own message.
            if (ex is AggregateException agg && agg.InnerException != null)
            {
                ex = agg.InnerException;
            }
            if (ex is LogicException logic)
            {
                return ShowMessage(logic.MessageId, logic.MessageArgs);
            }
            // Other exceptions show their raw Message under a fixed system-error caption, without
            // the message master or the Generic event.
            return show(null, ex.Message, "システムエラー", MessageBoxButtons.OK);
        }

        /// <summary>
        /// メッセージ本文（マスタに無ければ ID と引数）
        /// </summary>
        public static string GetMessageText(string messageId, params object[] args)
        {
            // Null is treated as no arguments, so the Length checks below cannot throw.
            args = args ?? new object[0];
            DataTable messages = SystemTables.Messages;
            // If the master is not loaded or lacks either column, the lookup is skipped and the
            // fallback text is returned.
            if (messages != null && messages.Columns.Contains("MESSAGE_ID") && messages.Columns.Contains("MESSAGE"))
            {
                foreach (DataRow row in messages.Rows)
                {
                    // Linear scan where the first exact match wins, so later rows with the same ID
                    // are never used.
                    if (messageId == row["MESSAGE_ID"].ToString())
                    {
                        string text = row["MESSAGE"].ToString();
                        for (int i = 0; i < args.Length; i++)
                        {
                            // Placeholders are replaced as plain text rather than with
                            // string.Format: other braces need no escaping, extra arguments are
                            // ignored, placeholders without an argument stay as written, and a
                            // null argument becomes an empty string.
                            text = text.Replace("{" + i + "}", Convert.ToString(args[i]));
                        }
                        return text;
                    }
                }
            }
            // Fallback when no row matches: ID "X1" with arguments 5 and "a" gives "X1 5, a"; with
            // no arguments it is just "X1".
            return args.Length == 0 ? messageId : messageId + " " + string.Join(", ", args);
        }

        private static string caption(string messageId)
        {
            // An empty ID maps to a space and so to the generic error caption; the letters are
            // case-sensitive, and any unlisted letter such as E also lands there.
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
        private static DialogResult show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            // A supplied owner is dropped when it is disposed, hidden or created on another
            // thread, since a modal dialog cannot be parented to such a control.
            if (owner is Control ownerControl && (ownerControl.IsDisposed || !ownerControl.Visible || ownerControl.InvokeRequired))
            {
                owner = null;
            }
            if (owner == null)
            {
                // The loop does not stop at the first match, so the last qualifying form in
                // Application.OpenForms becomes the owner; message forms are skipped so one dialog
                // is never parented to another.
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Visible && f.IsHandleCreated && !(f is MessageForm) && !f.InvokeRequired)
                    {
                        owner = f;
                    }
                }
            }
            using (var form = new MessageForm(text, caption, buttons))
            {
                // With no owner the dialog still runs modally, centred on screen; the using block
                // disposes the form once ShowDialog returns.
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

                // 本文の行数に合わせて高さを広げる（一覧のメッセージは長い）
                var label = new Label
                {
                    Name = "Lbl_Message",
                    Text = text,
                    Location = new Point(16, 16),
                    AutoSize = true,
                    MaximumSize = new Size(368, 0),
                };
                this.Controls.Add(label);
                // The label height is clamped to 80–600 pixels and 70 is added for margins and
                // buttons: a 30-pixel label gives a 150-pixel client area, and a 900-pixel label
                // gives 670 with scrolling turned on.
                int textHeight = Math.Min(Math.Max(label.PreferredHeight, 80), 600);
                this.ClientSize = new Size(400, textHeight + 70);
                if (label.PreferredHeight > textHeight)
                {
                    this.AutoScroll = true;
                }

                // Through AcceptButton and CancelButton, Enter answers Yes or OK and Escape
                // answers No; the OK-only form sets no CancelButton.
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
                // Buttons sit 42 pixels above the client bottom, so ClientSize must already be
                // final when this runs; names come from the DialogResult name, such as Btn_Yes.
                var button = new Button
                {
                    Name = "Btn_" + result,
                    Text = text,
                    DialogResult = result,
                    Location = new Point(x, this.ClientSize.Height - 42),
                    Size = new Size(88, 28),
                };
                this.Controls.Add(button);
                return button;
            }
        }
    }

    /// <summary>
    /// メッセージの応答（DialogResult と相互に代入・比較できる）
    /// </summary>
    public struct DMSMessageBoxResult : IEquatable<DMSMessageBoxResult>
    {
        /// <summary>
        /// Ready-made answers matching DialogResult members; a default-initialised value holds
        /// DialogResult.None.
        /// </summary>
        public static readonly DMSMessageBoxResult Yes = new DMSMessageBoxResult(DialogResult.Yes);
        public static readonly DMSMessageBoxResult No = new DMSMessageBoxResult(DialogResult.No);
        public static readonly DMSMessageBoxResult OK = new DMSMessageBoxResult(DialogResult.OK);
        public static readonly DMSMessageBoxResult Cancel = new DMSMessageBoxResult(DialogResult.Cancel);

        private readonly DialogResult value;

        private DMSMessageBoxResult(DialogResult value)
        {
            this.value = value;
        }

        /// <summary>
        /// Implicit conversions in both directions let a DialogResult be assigned to this type and
        /// back without casts.
        /// </summary>
        public static implicit operator DMSMessageBoxResult(DialogResult value)
        {
            return new DMSMessageBoxResult(value);
        }

        public static implicit operator DialogResult(DMSMessageBoxResult result)
        {
            return result.value;
        }

        public static bool operator ==(DMSMessageBoxResult a, DMSMessageBoxResult b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(DMSMessageBoxResult a, DMSMessageBoxResult b)
        {
            return a.value != b.value;
        }

        public bool Equals(DMSMessageBoxResult other)
        {
            return this.value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is DMSMessageBoxResult other && this.Equals(other);
        }

        /// <summary>
        /// The hash is the enum's numeric value, which stays consistent with equality comparing
        /// only that value.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)this.value;
        }

        public override string ToString()
        {
            return this.value.ToString();
        }
    }
}
