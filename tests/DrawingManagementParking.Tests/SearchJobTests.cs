/*
 * Drives the main window and its search window as a user would, against the records the server
 * starts with. Each test logs in through ShowMain, which replaces the static DmsCommand and
 * UserInfo instances. It then opens the search window from the main menu, types into controls
 * found by name and reads the results out of the spread's DataTable. The lookups use Single, so a
 * missing or doubled control, menu item or form fails the test instead of acting on the wrong one.
 * Every test closes all open forms in finally, so the next test starts with none of this one's
 * windows.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Window;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>
    /// J3 (and J2's Ctrl+F): the search window G8005P_SearchOnly opened from the main window searches the seeded records
    /// (S9000001 KB-1001 K, S9000002 RS-2001 R, S9000003 RM-3001 R) by the conditions typed on screen.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SearchJobTests
    {
        private static G0002P_Main ShowMain(string userId, string password)
        {
            // The parking command and user objects are installed before authenticating and before
            // the main window is built, so both use these instances rather than ones left by an
            // earlier test.
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            // A failed login stops the test here, before any window is opened.
            Assert.That(UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program"), Is.True);
            var main = new G0002P_Main();
            main.Show();
            // Pumps the message queue once so messages queued by Show are handled before the test
            // goes on.
            Application.DoEvents();
            return main;
        }

        private static void MenuSearch(G0002P_Main main)
        {
            // Only the second menu level, the drop-down items of each top menu, is searched;
            // Single throws if no item, or more than one, is named Mnu_SearchOnly.
            main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(top => top.DropDownItems.OfType<ToolStripMenuItem>())
                .Single(item => item.Name == "Mnu_SearchOnly").PerformClick();
            // Five rounds of message pumping let the click's follow-up work run before the caller
            // looks for the search window.
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        /// <summary>
        /// Searches all nested controls; Single throws unless exactly one control has the name, and
        /// the cast throws if it is of another type.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        private static void CloseAll()
        {
            // The open forms are copied into a list first, because closing a form removes it from
            // Application.OpenForms while the loop would still be enumerating it.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            Application.DoEvents();
        }

        /// <summary>the result list of the active sheet: the records' names</summary>
        private static string[] ResultNames(G8005P_SearchOnly search)
        {
            // The names come back in the DataTable's row order, and the assertions compare them in
            // that order.
            var table = (DataTable)Find<DmsSpread>(search, "Spd_SearchOnly").DataSource;
            return table.Rows.Cast<DataRow>().Select(r => r["RECORD_NAME"].ToString()).ToArray();
        }

        [Test]
        public void SearchMenu_SearchesByTheConditionsOnScreen_SecondMenuClickReusesTheWindow()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            try
            {
                MenuSearch(main);
                // Single also checks that the menu click opened exactly one search window.
                var search = Application.OpenForms.OfType<G8005P_SearchOnly>().Single();
                Assert.That(search.Visible, Is.True);
                Assert.That(main.ChildWindows, Does.Contain(search));

                // 図番 で始まる "KB;RS"（「;」は OR）
                Find<DmsTextBox>(search, "Txt_Item1").Text = "KB;RS";
                // Of the three seeded records, "KB;RS" matches KB-1001 and RS-2001; RM-3001 starts
                // with neither.
                Find<DmsButton>(search, "Btn_Search").PerformClick();
                Assert.That(ResultNames(search), Is.EqualTo(new[] { "KB-1001", "RS-2001" }));

                // 製品区分 立駐 (R) only, in a new sheet
                Find<DmsRadioButton>(search, "Rdb_Ritchu").Checked = true;
                // Txt_Item1 still holds "KB;RS", so both conditions apply: of KB-1001 (K) and
                // RS-2001 (R), only RS-2001 is R.
                Find<DmsButton>(search, "Btn_Search").PerformClick();
                Assert.That(ResultNames(search), Is.EqualTo(new[] { "RS-2001" }));
                // Each search leaves its own sheet: two searches, two sheets.
                Assert.That(Find<DmsSpread>(search, "Spd_SearchOnly").Sheets.Count, Is.EqualTo(2));

                // Ctrl+F again (the menu): the open window is reused
                MenuSearch(main);
                // Only forms not yet disposed are counted, so exactly one live search window must
                // remain after the second menu click.
                Assert.That(Application.OpenForms.OfType<G8005P_SearchOnly>().Count(f => !f.IsDisposed), Is.EqualTo(1));
            }
            finally
            {
                // Runs even when an assertion fails, so no window stays open into the next test.
                CloseAll();
            }
        }

        /// <summary>selects the result rows of the given records as a right click does (the menu acts on them)</summary>
        private static void SelectRecords(G8005P_SearchOnly search, params string[] names)
        {
            var spread = Find<DmsSpread>(search, "Spd_SearchOnly");
            spread.ActiveSheet.ClearSelection();
            string[] all = ResultNames(search);
            // Each name's row index in the current results becomes a one-cell selection in column
            // 1, so every name passed must be among the results.
            foreach (string name in names) spread.ActiveSheet.AddSelection(Array.IndexOf(all, name), 1, 1, 1);
            // GetMethod returns null if the name or binding flags no longer match a method, and
            // Invoke then throws, failing the test.
            typeof(G8005P_SearchOnly).GetMethod("getSelectedRecordIds", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(search, new object[] { true });
        }

        /// <summary>
        /// The item is matched by its shown text, looked up from DmsLanguage by label id, rather
        /// than by a control name.
        /// </summary>
        private static ToolStripItem MenuItem(G8005P_SearchOnly search, string labelId) =>
            Find<DmsSpread>(search, "Spd_SearchOnly").ContextMenuStrip.Items.Cast<ToolStripItem>()
                .Single(i => i.Text == DrawingManagementCommon.Lang.DmsLanguage.GetText(labelId));

        [Test]
        public void SearchRules_NoCondition_DateRange_ProhibitCancelOfAFreeRecord()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            // UserActions with an empty callback is used here for its Messages, the texts of the
            // message boxes the clicks open.
            using (var user = new UserActions(w => { }))
            {
                try
                {
                    MenuSearch(main);
                    var search = Application.OpenForms.OfType<G8005P_SearchOnly>().Single();

                    // no condition: refused with the screen's own message (E0001 検索結果を入力してください。), no sheet is made
                    Find<DmsButton>(search, "Btn_Search").PerformClick();
                    // Last() takes the most recent message, so earlier entries in the list do not
                    // affect this check.
                    Assert.That(user.Messages.Last(), Does.Contain("(E0001)"));
                    Assert.That(Find<DmsSpread>(search, "Spd_SearchOnly").Sheets.Count, Is.EqualTo(0));

                    // 登録日 from 2026/11/03: KB-1001 (11/02) drops out
                    Find<DmsTextBox>(search, "Txt_Item1").Text = "KB;RS";
                    // The From date is later than KB-1001's registration, so only RS-2001 remains;
                    // Txt_Item1 still limits the search to KB and RS.
                    Find<DmsDate>(search, "Dtp_From4").Value = new DateTime(2026, 11, 3);
                    Find<DmsButton>(search, "Btn_Search").PerformClick();
                    Assert.That(ResultNames(search), Is.EqualTo(new[] { "RS-2001" }));

                    // 出図禁止解除 of a record that is not prohibited: the status check refuses it (E0041, 出図禁止でないデータ)
                    SelectRecords(search, "RS-2001");
                    MenuItem(search, "Cmn_752").PerformClick();
                    // The same five rounds of pumping as MenuSearch, so the refusal's message box
                    // has appeared before Messages is read.
                    for (int i = 0; i < 5; i++) Application.DoEvents();
                    // Both the error code and L0576 must appear in the same message.
                    Assert.That(user.Messages.Last(), Does.Contain("(E0041)").And.Contain("L0576"));
                }
                finally
                {
                    CloseAll();
                }
            }
        }

        [Test]
        public void Delete_RefusedWhileAnotherUserHasItCheckedOut_ThenDeletedAndGoneFromTheList()
        {
            // user1 checks RM-3001 out
            G0002P_Main first = ShowMain("user1", "User1Pass01");
            // S9000003 is RM-3001; user1 checks it out through the command object ShowMain
            // installed, before admin logs in.
            DmsCommand.GetInstance().ProcCheckout(first, new[] { "S9000003" }, false);
            first.Close();
            // This login replaces the UserInfo instance, so later calls act as admin until it is
            // replaced again.
            G0002P_Main main = ShowMain("admin", "Admin12345");
            using (var user = new UserActions(w => { }))
            {
                try
                {
                    MenuSearch(main);
                    var search = Application.OpenForms.OfType<G8005P_SearchOnly>().Single();
                    Find<DmsTextBox>(search, "Txt_Item1").Text = "RM";
                    Find<DmsButton>(search, "Btn_Search").PerformClick();
                    Assert.That(ResultNames(search), Is.EqualTo(new[] { "RM-3001" }));

                    SelectRecords(search, "RM-3001");
                    MenuItem(search, "Cmn_156").PerformClick();
                    // With RM-3001 checked out by user1, the delete is refused, and the message
                    // names the record and E0151.
                    Assert.That(user.Messages.Last(), Does.Contain("RM-3001").And.Contain("E0151"));

                    // user1 gives it back; admin deletes it and the refreshed list no longer holds it
                    UserInfo.SetInstance(new UserInfoParking());
                    // The checkout cancel runs as whoever UserInfo holds, so user1 logs in again
                    // to give back the checkout, and admin logs back in afterwards for the delete.
                    Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);
                    Assert.That(DmsCommand.GetInstance().ProcCheckoutCancel(search, new[] { "S9000003" }, false), Is.True);
                    UserInfo.SetInstance(new UserInfoParking());
                    Assert.That(UserInfo.GetInstance().Authenticate("admin", "Admin12345", "JPN", "Program"), Is.True);
                    // The selection is made again after the login switches, before the second
                    // delete.
                    SelectRecords(search, "RM-3001");
                    MenuItem(search, "Cmn_156").PerformClick();
                    // An empty result table shows the delete went through and RM-3001 is gone from
                    // the list.
                    Assert.That(ResultNames(search), Is.Empty);
                }
                finally
                {
                    CloseAll();
                }
            }
        }

        [Test]
        public void RecordKind_PicksItsScreen_FromTheServersDataKbn()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            try
            {
                var cmd = (DmsCommandParking)DmsCommand.GetInstance();
                DmsCommonConstValue.FormId id;
                // S9000002 is seeded as kind R, and checkDataKbn's answer must match that.
                Assert.That(cmd.checkDataKbn(main, "S9000002", "2"), Is.EqualTo("R"));
                // With &&, the id is compared only when GetCheckSrc returns true, so an unmapped
                // pair fails the assertion directly.
                Assert.That(CommonAction.GetCheckSrc("2", cmd.checkDataKbn(main, "S9000002", "2"), out id) && id == DmsCommonConstValue.FormId.GP0002R_SHIJISHO_EDIT_R, Is.True);
                // The second argument is the kind checkDataKbn returns for S9000001, so the chosen
                // form depends on the server's answer as well as on "1".
                Assert.That(CommonAction.GetCheckSrc("1", cmd.checkDataKbn(main, "S9000001", "1"), out id) && id == DmsCommonConstValue.FormId.GP0001A_BUHINHYO_EDIT, Is.True);
            }
            finally
            {
                CloseAll();
            }
        }
    }
}
