/*
 * Drives the parking main window through its menu and a shortcut key, and checks how
 * CommonAction.GetCheckSrc maps a record kind and data kind to a screen. ShowMain installs the
 * parking command and user singletons, logs in, shows the window and pumps messages. The two
 * window tests then click or press a key, pump messages again and inspect Application.OpenForms.
 * Each closes every open form in finally, so the next test starts with none. The GetCheckSrc test
 * needs no window.
 */
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>J2: the main window's menu opens the screens (direct search through SetShortcutKeys), and a record's kind picks its screen.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class MainMenuTests
    {
        /// <summary>
        /// The parking implementations are registered before Authenticate runs on
        /// UserInfo.GetInstance(), and the login must succeed or the test stops here.
        /// </summary>
        private static G0002P_Main ShowMain(string userId, string password)
        {
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program"), Is.True);
            var main = new G0002P_Main();
            main.Show();
            // Pumps the messages queued by Show so the window's startup handling has run before
            // the test reads the menu.
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// Looks only at top-level items and their direct drop-down children; Single throws when
        /// the name is missing or appears twice, so a deeper or renamed item fails the lookup.
        /// </summary>
        private static ToolStripMenuItem Item(G0002P_Main main, string name) =>
            main.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .SelectMany(top => new[] { top }.Concat(top.DropDownItems.OfType<ToolStripMenuItem>()))
                .Single(item => item.Name == name);

        [Test]
        public void DirectSearchMenu_OpensTheDirectSearchUnderTheMainWindow()
        {
            G0002P_Main main = ShowMain("admin", "Admin12345");
            try
            {
                Assert.That(Item(main, "Mnu_Search").Visible, Is.True);
                Item(main, "Mnu_DirectSearch").PerformClick();
                Application.DoEvents();

                // Disposed forms are filtered out so a leftover closed window can't count; exactly
                // one live direct-search window is expected after the click.
                var opened = Application.OpenForms.OfType<G8004P_DirectSearch>().Where(f => !f.IsDisposed).ToList();
                Assert.That(opened.Count, Is.EqualTo(1));
                // Being open is not enough: the window must also be registered among the main
                // window's ChildWindows.
                Assert.That(main.ChildWindows, Does.Contain(opened[0]));
            }
            finally
            {
                // ToList takes a snapshot first, because closing a form removes it from OpenForms
                // and would break enumeration of the live collection.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            }
        }

        [Test]
        public void ExternalUser_SearchMenuHidden_DirectSearchKeyOpensNothing()
        {
            // With this account the search menu is expected hidden, and the Ctrl+O shortcut passed
            // to SetShortcutKeys must open no direct-search window either.
            G0002P_Main main = ShowMain("gaibu1", "Gaibu1Pass01");
            try
            {
                Assert.That(Item(main, "Mnu_Search").Visible, Is.False);
                SetShortcutKeys.ShortcutKeyOpen(new KeyEventArgs(Keys.Control | Keys.O));
                Application.DoEvents();
                Assert.That(Application.OpenForms.OfType<G8004P_DirectSearch>().Any(), Is.False);
            }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            }
        }

        [Test]
        public void GetCheckSrc_KindAndDataKbnPickTheScreen_UnknownPairsPickNone()
        {
            DmsCommonConstValue.FormId id;
            // Because && short-circuits, the out id is compared only when GetCheckSrc returned
            // true; each known pair yields exactly one form id, e.g. kind 4 with R picks
            // G8008P_MOKUROKU_E.
            Assert.That(CommonAction.GetCheckSrc("1", "K", out id) && id == DmsCommonConstValue.FormId.GP0001A_BUHINHYO_EDIT, Is.True);
            Assert.That(CommonAction.GetCheckSrc("2", "R", out id) && id == DmsCommonConstValue.FormId.GP0002R_SHIJISHO_EDIT_R, Is.True);
            Assert.That(CommonAction.GetCheckSrc("3", "OLD", out id) && id == DmsCommonConstValue.FormId.GP0003_COPYREQUEST_EDIT, Is.True);
            Assert.That(CommonAction.GetCheckSrc("4", "R", out id) && id == DmsCommonConstValue.FormId.G8008P_MOKUROKU_E, Is.True);
            // The same kind 4 is refused with K, and kind 1 is refused with OLD, so the data kind
            // takes part in the choice as well as the record kind.
            Assert.That(CommonAction.GetCheckSrc("4", "K", out id), Is.False);
            Assert.That(CommonAction.GetCheckSrc("1", "OLD", out id), Is.False);
        }
    }
}
