/*
 * Drives the administrator's user master, its group tree and the password policy window through
 * their real forms. Each test logs in, opens a window modally, and a UserActions callback fills
 * fields and clicks buttons once the window has loaded; the test then checks the list, a message
 * or the stored data. The callback is called again on every tick while a window stays open, so
 * each one keeps a counter or flag and acts once per stage. Clicks that may open another window
 * are posted through ClickLater, so that window reaches the callback instead of blocking it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using Newtonsoft.Json.Linq;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>J27: the administrator's user master (M0004P_User, M0004P_Dialog); J26: the password policy (M0004P_Policy).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class UserMasterTests
    {
        /// <summary>
        /// A new UserInfoParking replaces the singleton first, so each login starts without the
        /// previous user's state.
        /// </summary>
        private static bool Login(string userId, string password)
        {
            UserInfo.SetInstance(new UserInfoParking());
            return UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program");
        }

        /// <summary>
        /// Searches nested controls too and takes the first match; a missing name throws on the
        /// index and a wrong type throws on the cast.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>Clicks later, so that a window the click opens modally is handed to the test in turn.</summary>
        private static void ClickLater(Form form, string button) => form.BeginInvoke(new Action(() => Find<Button>(form, button).PerformClick()));

        /// <summary>
        /// Null until the master has bound its list, which is why the callbacks test it before
        /// acting on the master.
        /// </summary>
        private static DataTable UserList(Form master) => (DataTable)Find<FpSpread>(master, "Spr_User").DataSource;

        /// <summary>
        /// The index in the bound table is used as the sheet's row index; First throws if the user
        /// is not in the list.
        /// </summary>
        private static int RowOf(Form master, string userId) =>
            UserList(master).Rows.IndexOf(UserList(master).Rows.Cast<DataRow>().First(r => r["USERID"].ToString() == userId));

        [Test]
        public void J27_UserAddedThroughTheMasterIsListedAndLogsIn_RoleFilterHidesUsersWithoutRole()
        {
            Assert.That(Login("admin", "Admin12345"), Is.True);
            var master = new M0004P_User();
            // step 0 opens the add dialog, step 1 waits on every tick until user2 is listed, and
            // from step 2 on the master is left alone.
            int step = 0;
            bool listed = false, hiddenByRoleFilter = false, othersShown = false;
            using (var user = new UserActions(form =>
            {
                if (form is M0004P_Dialog dialog)
                {
                    Find<DmsTextBox>(dialog, "Txt_UserId").Text = "user2";
                    Find<DmsTextBox>(dialog, "Txt_UserName").Text = "二宮 四郎";
                    Find<DmsTextBox>(dialog, "Txt_Password").Text = "User2Pass01";
                    ClickLater(dialog, "Btn_Regist");
                }
                else if (form == master && UserList(master) != null)
                {
                    // step is raised before the posted click, so the next tick does not open a
                    // second dialog.
                    if (step == 0) { step++; ClickLater(master, "Btn_AddUser"); }
                    else if (step == 1 && UserList(master).Rows.Cast<DataRow>().Any(r => r["USERID"].ToString() == "user2"))
                    {
                        step++;
                        listed = true;
                        // user2 was given no role: 権限設定済みのみ hides it, and only it
                        // a click on the check box (CheckBox.OnClick ticks it and raises Click)
                        typeof(CheckBox).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(Find<DmsCheckbox>(master, "Chk_roleConfiguredOnly"), new object[] { EventArgs.Empty });
                        SheetView sheet = Find<FpSpread>(master, "Spr_User").ActiveSheet;
                        // The filter hides rows rather than removing them, so user2's row is still
                        // found through the table.
                        hiddenByRoleFilter = !sheet.Rows[RowOf(master, "user2")].Visible;
                        othersShown = sheet.Rows[RowOf(master, "user1")].Visible;
                        // master.ShowDialog below only returns once the master is closed.
                        ClickLater(master, "Btn_Regist");
                    }
                }
            }))
            {
                master.ShowDialog();
                // Kept inside the using so the answered messages can be added to the failure text.
                Assert.That(listed && hiddenByRoleFilter && othersShown, Is.True, "listed {0}, hidden {1}, others {2}: {3}", listed, hiddenByRoleFilter, othersShown, string.Join(" / ", user.Messages));
            }
            Assert.That(Login("user2", "User2Pass01"), Is.True);
        }

        [Test]
        public void J27_GroupAddedAfterANewOneIsDeleted_IsStoredBesideTheOther()
        {
            Assert.That(Login("admin", "Admin12345"), Is.True);
            var master = new M0004P_User();
            // done keeps the sequence to one run, since the callback fires on every tick.
            bool done = false;
            using (var user = new UserActions(form =>
            {
                if (form == master && UserList(master) != null && !done)
                {
                    done = true;
                    var tree = Find<TreeView>(master, "Tree_Group");
                    // With root selected the second group becomes a sibling of the first; the
                    // first is then deleted and a third added, and the assertion expects that
                    // third to be named 3, not the freed 1.
                    TreeNode root = tree.Nodes[0];
                    Find<Button>(master, "Btn_AddGroup").PerformClick();   // 新しいグループ1
                    TreeNode first = tree.SelectedNode;
                    tree.SelectedNode = root;
                    Find<Button>(master, "Btn_AddGroup").PerformClick();   // 新しいグループ2
                    tree.SelectedNode = first;
                    Find<Button>(master, "Btn_DelGroup").PerformClick();
                    Find<Button>(master, "Btn_AddGroup").PerformClick();   // 新しいグループ3
                    ClickLater(master, "Btn_Regist");
                }
            }))
            {
                master.ShowDialog();
            }
            // A fresh window shown non-modally and pumped once with DoEvents, so the tree is read
            // from what was stored, not from the first window.
            var again = new M0004P_User();
            again.Show();
            Application.DoEvents();
            var names = Find<TreeView>(again, "Tree_Group").Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
            again.Close();
            Assert.That(names, Has.Member("新しいグループ2").And.Member("新しいグループ3").And.No.Member("新しいグループ1"));
        }

        [Test]
        public void EmptyUserName_IsRefusedWithE0001()
        {
            Assert.That(Login("admin", "Admin12345"), Is.True);
            var master = new M0004P_User();
            int tries = 0;
            using (var user = new UserActions(form =>
            {
                if (form is M0004P_Dialog dialog)
                {
                    // The first visit leaves the user name empty; the dialog is still open on the
                    // next visit after the E0001 message, so it is cancelled.
                    if (tries++ == 0)
                    {
                        Find<DmsTextBox>(dialog, "Txt_UserId").Text = "user3";
                        ClickLater(dialog, "Btn_Regist");
                    }
                    else
                    {
                        ClickLater(dialog, "Btn_Cancel");
                    }
                }
                else if (form == master && UserList(master) != null)
                {
                    // Before the dialog has been seen the master opens it; afterwards the master
                    // is closed, which ends ShowDialog.
                    if (tries == 0) ClickLater(master, "Btn_AddUser");
                    else master.Close();
                }
            }))
            {
                master.ShowDialog();
                Assert.That(user.Messages, Has.Some.Contains("(E0001)"));
                // The master is closed but its bound table is still readable, and user3 must not
                // be in it.
                Assert.That(UserList(master).Rows.Cast<DataRow>().Any(r => r["USERID"].ToString() == "user3"), Is.False);
            }
        }

        [Test]
        public void J26_PolicySavedIsReadBack_AndSetsTheValidTermOfAChangedPassword()
        {
            Assert.That(Login("admin", "Admin12345"), Is.True);
            using (new UserActions(form =>
            {
                // Waits until the combo has its items, since the value can only be selected among
                // them.
                if (form is M0004P_Policy policy && Find<DmsComboBox>(policy, "Cmb_NewPassKigen").Items.Count > 0)
                {
                    Find<DmsComboBox>(policy, "Cmb_NewPassKigen").SelectedValue = "30";
                    ClickLater(policy, "Btn_Update");
                }
            }))
            {
                new M0004P_Policy().ShowDialog();
            }
            string readBack = null;
            using (new UserActions(form =>
            {
                if (form is M0004P_Policy policy && Find<DmsComboBox>(policy, "Cmb_NewPassKigen").Items.Count > 0)
                {
                    // The value the second window loaded from the stored policy, e.g. "30" after
                    // the update above.
                    readBack = (string)Find<DmsComboBox>(policy, "Cmb_NewPassKigen").SelectedValue;
                    ClickLater(policy, "Btn_Cancel");
                }
            }))
            {
                new M0004P_Policy().ShowDialog();
            }
            Assert.That(readBack, Is.EqualTo("30"));

            // user1 changes the password: it is valid for the policy's 30 days; one too short is refused first
            Assert.That(Login("user1", "User1Pass01"), Is.True);
            var frm = new M0004P_Dialog { LoginUserEdit = true };
            int tries = 0;
            UserActions user;
            using (user = new UserActions(form =>
            {
                if (form != frm) return;
                // The first try is a too short password, expected to be refused with EP0026; every
                // later try types the valid one.
                Find<DmsTextBox>(frm, "Txt_Password").Text = tries++ == 0 ? "Short1A" : "User1Pass02";
                ClickLater(frm, "Btn_Regist");
            }))
            {
                frm.ShowDialog();
            }
            Assert.That(user.Messages.First(), Does.Contain("(EP0026)"));
            // Reads the server's data file directly; with a 30 day policy a change made today must
            // store today plus 30 days as yyyy/MM/dd.
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(ServerFixture.DataFolder, "data.json")));
            JToken user1 = data["tables"]["TBM_USER"].First(u => (string)u["USERID"] == "user1");
            Assert.That((string)user1["PASSWD_VALIDTERM"], Is.EqualTo(DateTime.Today.AddDays(30).ToString("yyyy/MM/dd")));
        }
    }
}
