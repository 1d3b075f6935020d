using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon;

namespace DrawingManagementParking.Tests
{
    /// <summary>
    /// Acts as the user on the windows the program opens modally: every 100 ms it answers an open message box
    /// (pressing its default button, noting its text) or hands another open window to the test. The actions are posted
    /// to the window, so that a message box they open is answered in turn.
    /// </summary>
    public sealed class UserActions : IDisposable
    {
        /// <summary>
        /// A Forms timer ticks on the UI thread, so it keeps firing inside a modal dialog's message
        /// loop.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 100 };
        private bool busy;

        /// <summary>Texts of the message boxes answered, in order.</summary>
        public List<string> Messages { get; } = new List<string>();

        /// <param name="onWindow">called with each open window that is not a message box</param>
        public UserActions(Action<Form> onWindow)
        {
            this.timer.Tick += (s, e) =>
            {
                List<Form> open = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                // The last visible one is the most recently opened box.
                Form box = open.LastOrDefault(f => f is DMSMessageBox.MessageForm);
                if (box != null)
                {
                    // The timer waits until this box is answered, so the same box is not queued
                    // twice.
                    this.timer.Stop();
                    box.BeginInvoke(new Action(() =>
                    {
                        this.Messages.Add(box.Controls["Lbl_Message"].Text);
                        ((Button)box.AcceptButton).PerformClick();
                        // Ticks resume only after the box is answered.
                        this.timer.Start();
                    }));
                    return;
                }
                Form window = open.LastOrDefault();
                // busy allows one onWindow call at a time; ticks keep firing while its actions
                // wait on a modal box and would otherwise hand the window over again.
                if (window != null && !this.busy)
                {
                    this.busy = true;
                    window.BeginInvoke(new Action(() =>
                    {
                        // finally clears busy even if onWindow throws, or no later window would be
                        // handed over.
                        try { onWindow(window); }
                        finally { this.busy = false; }
                    }));
                }
            };
            this.timer.Start();
        }

        /// <summary>
        /// Only the timer is disposed; Messages stays readable after disposal, which EditPassword
        /// relies on.
        /// </summary>
        public void Dispose() => this.timer.Dispose();
    }
}
