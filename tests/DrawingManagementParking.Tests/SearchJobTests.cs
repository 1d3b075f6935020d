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
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program"), Is.True);
            var main = new G0002P_Main();
            main.Show();
            Application.DoEvents();
            return main;
        }

        private static void MenuSearch(G0002P_Main main)
        {
            main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(top => top.DropDownItems.OfType<ToolStripMenuItem>())
                .Single(item => item.Name == "Mnu_SearchOnly").PerformClick();
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        private static void CloseAll()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            Application.DoEvents();
        }

        /// <summary>the result list of the active sheet: the records' names</summary>
        private static string[] ResultNames(G8005P_SearchOnly search)
        {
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
                var search = Application.OpenForms.OfType<G8005P_SearchOnly>().Single();
                Assert.That(search.Visible, Is.True);
                Assert.That(main.ChildWindows, Does.Contain(search));

                // 図番 で始まる "KB;RS"（「;」は OR）
                Find<DmsTextBox>(search, "Txt_Item1").Text = "KB;RS";
                Find<DmsButton>(search, "Btn_Search").PerformClick();
                Assert.That(ResultNames(search), Is.EqualTo(new[] { "KB-1001", "RS-2001" }));

                // 製品区分 立駐 (R) only, in a new sheet
                Find<DmsRadioButton>(search, "Rdb_Ritchu").Checked = true;
                Find<DmsButton>(search, "Btn_Search").PerformClick();
                Assert.That(ResultNames(search), Is.EqualTo(new[] { "RS-2001" }));
                Assert.That(Find<DmsSpread>(search, "Spd_SearchOnly").Sheets.Count, Is.EqualTo(2));

                // Ctrl+F again (the menu): the open window is reused
                MenuSearch(main);
                Assert.That(Application.OpenForms.OfType<G8005P_SearchOnly>().Count(f => !f.IsDisposed), Is.EqualTo(1));
            }
            finally
            {
                CloseAll();
            }
        }
    }
}
