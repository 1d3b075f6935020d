using System.Windows.Forms;
using DrawingManagementCommon.Data;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>J25: the user changes their own password in M0004P_Dialog (the forced change at login).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class UserEditTests
    {
        private static bool Login(string userId, string password)
        {
            // A fresh UserInfoParking each time, so every login starts from no state.
            UserInfo.SetInstance(new UserInfoParking());
            return UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program");
        }

        /// <summary>Shows the dialog modally; the user types each password in turn and registers, and cancels when it stays open after the last.</summary>
        private static UserActions EditPassword(M0004P_Dialog frm, params string[] passwords)
        {
            // Counts the passwords already typed; each time the still-open dialog is handed over,
            // the next one is entered.
            int actions = 0;
            using (var user = new UserActions(form =>
            {
                if (form != frm) return;
                // Once the passwords run out the dialog is cancelled, so ShowDialog returns even
                // when the last one is refused.
                if (actions < passwords.Length)
                {
                    frm.Controls.Find("Txt_Password", true)[0].Text = passwords[actions++];
                    ((Button)frm.Controls.Find("Btn_Regist", true)[0]).PerformClick();
                }
                else
                {
                    ((Button)frm.Controls.Find("Btn_Cancel", true)[0]).PerformClick();
                }
            }))
            {
                frm.ShowDialog();
                // The user is disposed on return; callers read only its Messages.
                return user;
            }
        }

        [Test]
        public void ForcedChange_NewPasswordLogsIn_OldOneNoLonger()
        {
            Assert.That(Login("reset1", "Reset1Pass01"), Is.True);
            Assert.That(((UserInfoParking)UserInfo.GetInstance()).IsNeedForcePasswordReset(), Is.True);

            // as Program.Main opens it
            var frm = new M0004P_Dialog();
            frm.LoginUserEdit = true;
            frm.ForceResetPassword = true;
            UserActions user = EditPassword(frm, "Reset1Pass02");

            // The box texts are put in the failure message to show why the change did not finish.
            Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK), string.Join(" / ", user.Messages));
            Assert.That(Login("reset1", "Reset1Pass02"), Is.True);
            Assert.That(((UserInfoParking)UserInfo.GetInstance()).IsNeedForcePasswordReset(), Is.False);
            // The old password must no longer log in.
            Assert.That(Login("reset1", "Reset1Pass01"), Is.False);
        }

        [Test]
        public void PasswordBreakingThePolicy_IsRefusedWithEP0025()
        {
            Assert.That(Login("user1", "User1Pass01"), Is.True);

            // the current password again: the client's checks pass it, the server's policy refuses it;
            // the dialog stays open with the input, and a valid one typed next is saved
            var frm = new M0004P_Dialog { LoginUserEdit = true };
            // The first password is refused and the second, typed into the still-open dialog, is
            // saved.
            UserActions user = EditPassword(frm, "User1Pass01", "User1Pass02");

            Assert.That(user.Messages, Has.Exactly(1).Contains("(EP0025)"), "shown once: the change is not sent after the check refused it");
            Assert.That(Login("user1", "User1Pass02"), Is.True, "the refused password kept the dialog open for the next");

            // user1's password back for the other tests
            Assert.That(EditPassword(new M0004P_Dialog { LoginUserEdit = true }, "User1Pass01").Messages, Has.None.Contains("(E"));
            Assert.That(Login("user1", "User1Pass01"), Is.True);
        }
    }
}
