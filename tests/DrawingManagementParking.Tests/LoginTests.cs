/*
 * Logs in through UserInfoParking the way the program does and checks what the login leaves
 * behind: the ticket, the error message ID, the forced-change and external-user flags, and the
 * second-factor dialog. Each login replaces the shared UserInfo instance. The second-factor test
 * answers the dialog through UserActions, reading the key from the test server's outbox file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Data;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>J1: log in as Program does (UserInfoParking), the flags read back, the second factor.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class LoginTests
    {
        private static UserInfoParking Login(string userId, string password, out bool isLogin)
        {
            UserInfo.SetInstance(new UserInfoParking());
            isLogin = UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program");
            // Cast back so tests can read the parking-specific flags and fields of the instance
            // just used.
            return (UserInfoParking)UserInfo.GetInstance();
        }

        [Test]
        public void Login_TakesTheRightPassword_RefusesAWrongOne()
        {
            UserInfoParking user = Login("user1", "User1Pass01", out bool isLogin);
            Assert.That(isLogin, Is.True);
            Assert.That(user.UserId, Is.EqualTo("user1"));
            Assert.That(user.Ticket, Is.Not.Empty);

            user = Login("user1", "User1Pass02", out isLogin);
            Assert.That(isLogin, Is.False);
            // A refused login leaves no ticket and an error ID beginning with E.
            Assert.That(user.Ticket, Is.Empty);
            Assert.That(user.LoginMessageId, Does.StartWith("E"));
        }

        /// <summary>
        /// One row per account kind: a plain user, one that must change its password, and an
        /// external user.
        /// </summary>
        [TestCase("user1", "User1Pass01", false, false)]
        [TestCase("reset1", "Reset1Pass01", true, false)]
        [TestCase("gaibu1", "Gaibu1Pass01", false, true)]
        public void Login_ReadsForcedChangeAndExternalUser(string userId, string password, bool forceReset, bool external)
        {
            UserInfoParking user = Login(userId, password, out bool isLogin);
            Assert.That(isLogin, Is.True);
            Assert.That(user.IsNeedForcePasswordReset(), Is.EqualTo(forceReset));
            Assert.That(user.IsExternalUser(), Is.EqualTo(external));
        }

        [Test]
        public void SecondFactor_RefusesAWrongKey_PassesWithTheMailedKey()
        {
            int tries = 0;
            using (var user = new UserActions(form =>
            {
                // The handler runs for each form shown; only the key dialog is answered.
                if (!(form is G8003P_Authenticate)) return;
                // first a wrong key, then the key the server "mailed" (its outbox)
                string key = File.ReadAllLines(Path.Combine(ServerFixture.DataFolder, "outbox.txt")).Last(l => l.Contains(" nidan1 ")).Split(' ')[2];
                // The first try is sure to be wrong: 000000, or 111111 when the real key is
                // 000000; every later try sends the real key.
                form.Controls.Find("Txt_AuthKey", true)[0].Text = tries++ == 0 ? (key == "000000" ? "111111" : "000000") : key;
                ((Button)form.Controls.Find("Btn_OK", true)[0]).PerformClick();
            }))
            {
                UserInfoParking info = Login("nidan1", "Nidan1Pass01", out bool isLogin);

                Assert.That(isLogin, Is.True);
                // Two submissions: the refused key, then the accepted one.
                Assert.That(tries, Is.EqualTo(2));
                Assert.That(user.Messages, Has.Count.EqualTo(1), "the wrong key is refused with a message");
                Assert.That(info.UserId, Is.EqualTo("nidan1"));
                Assert.That(info.Ticket, Is.Not.Empty);
            }
        }
    }
}
