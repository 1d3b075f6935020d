/*
 * Startup splash window with a title, a message line and a 0–100 progress bar, all at fixed
 * positions. Startup code calls UpdateProgress from any thread. Off the UI thread, the call is
 * marshalled back through Invoke before any control is touched. Each update pumps pending messages
 * so the window repaints while startup work keeps the UI thread busy.
 */
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Data;

namespace DrawingManagement.Popup
{
    /// <summary>
    /// 起動中画面：起動処理の進み具合（プログレスバー）と処理中のメッセージを表示する
    /// </summary>
    public class P0006_SplashScreen : System.Windows.Forms.Form
    {
        private readonly Label Lbl_Title;
        private readonly Label Lbl_Message;
        private readonly ProgressBar Prg_Progress;

        public P0006_SplashScreen()
        {
            this.Name = "P0006_SplashScreen";
            this.Text = "SYNCHRO-P";
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            // ControlBox false removes the close button, so the splash stays up until the code
            // that showed it closes it.
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = true;
            this.ClientSize = new Size(420, 140);
            // The icon is set only when one has been loaded; otherwise the default form icon
            // remains.
            if (SystemVariable.ClientIcon != null)
            {
                this.Icon = SystemVariable.ClientIcon;
            }

            this.Lbl_Title = new Label
            {
                Name = "Lbl_Title",
                Text = "SYNCHRO-P",
                Font = new Font(FontFamily.GenericSansSerif, 16F, FontStyle.Bold),
                Location = new Point(16, 12),
                Size = new Size(388, 36),
            };
            this.Lbl_Message = new Label
            {
                Name = "Lbl_Message",
                Location = new Point(16, 60),
                Size = new Size(388, 24),
            };
            this.Prg_Progress = new ProgressBar
            {
                Name = "Prg_Progress",
                Location = new Point(16, 92),
                Size = new Size(388, 24),
                Minimum = 0,
                Maximum = 100,
            };
            this.Controls.Add(this.Lbl_Title);
            this.Controls.Add(this.Lbl_Message);
            this.Controls.Add(this.Prg_Progress);
        }

        /// <summary>
        /// 進み具合とメッセージを更新する（UI スレッド以外からも呼べる）
        /// </summary>
        /// <param name="percent">進み具合（0～100）</param>
        /// <param name="id">表示するメッセージの ID</param>
        public void UpdateProgress(int percent, string id)
        {
            if (this.InvokeRequired)
            {
                // Invoke waits for the UI thread to run the update before it returns, so updates
                // appear in the order they were called.
                this.Invoke(new MethodInvoker(() => this.UpdateProgress(percent, id)));
                return;
            }
            // ProgressBar.Value throws outside Minimum..Maximum, so the value is clamped first:
            // 150 shows as 100 and -5 as 0.
            this.Prg_Progress.Value = System.Math.Max(0, System.Math.Min(100, percent));
            this.Lbl_Message.Text = DMSMessageBox.GetMessageText(id);
            // 起動処理は UI スレッドで進むので、ここで描画させる
            Application.DoEvents();
        }
    }
}
