/*
 * Drives the G8012P_EditKaiteiNo dialog and the G0004_Property window as a user would. Each test
 * logs in and registers a record through PreviewData. It then opens a window modally, and a
 * UserActions callback edits spread cells and clicks buttons while the window is shown. The
 * assertions check the messages UserActions collected and what the dialog exposes once ShowDialog
 * returns.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>The property window's base (G0004_Property) registering a record, and the revision-number rule of G8012P_EditKaiteiNo.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PropertyWindowsTests
    {
        /// <summary>
        /// Installs the UserInfoParking singleton before authenticating, so windows that later call
        /// UserInfo.GetInstance get this instance; returns whether authentication succeeded.
        /// </summary>
        private static bool Login(string userId, string password)
        {
            UserInfo.SetInstance(new UserInfoParking());
            return UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program");
        }

        /// <summary>
        /// Controls.Find with true also searches nested containers; indexing [0] throws when no
        /// control has the name, and the cast throws when the control is of another type.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>
        /// BeginInvoke queues the click on the form's message loop, so it runs after the current
        /// callback has returned instead of inside it.
        /// </summary>
        private static void ClickLater(Form form, string button) => form.BeginInvoke(new Action(() => Find<Button>(form, button).PerformClick()));

        [Test]
        public void RevisionNo_SixDigitsIsRefused_FiveDigitsIsStoredAndReturned()
        {
            Assert.That(Login("admin", "Admin12345"), Is.True);
            string recordId = PreviewData.RegisterRecord("Z-1001", "架台図");
            Assert.That(recordId, Does.StartWith("R"));

            DataTable result = null;
            string refused = null;
            int step = 0;
            var dialog = new G8012P_EditKaiteiNo(new[] { recordId });
            using (var user = new UserActions(form =>
            {
                // The callback can be handed other forms; only the dialog under test is acted on.
                if (form != dialog) return;
                SheetView sheet = Find<DmsSpread>(dialog, "Spd_Kaitei").ActiveSheet;
                var table = (DataTable)sheet.DataSource;
                // Until the sheet is bound there is nothing to edit, so the callback returns
                // without advancing the step.
                if (table == null) return;
                int col = table.Columns.IndexOf("CHANGE_REVISION_NO");
                // The step counter makes each edit happen once: the first call types six digits
                // and presses OK, the next types "12" and presses OK again.
                if (step == 0)
                {
                    step++;
                    sheet.Cells[0, col].Text = "123456";
                    ClickLater(dialog, "Btn_OK");
                }
                else if (step == 1)
                {
                    step++;
                    sheet.Cells[0, col].Text = "12";
                    ClickLater(dialog, "Btn_OK");
                }
            }))
            {
                dialog.ShowDialog();
                result = dialog.KaiteiTable;
                refused = user.Messages.FirstOrDefault();
            }
            // The first OK is refused with E0007 and the dialog stays open; the second is
            // accepted, so KaiteiTable holds the one record with "12".
            Assert.That(refused, Does.Contain("E0007"));
            Assert.That(result.Rows.Count, Is.EqualTo(1));
            Assert.That(result.Rows[0]["RECORD_ID"].ToString(), Is.EqualTo(recordId));
            Assert.That(result.Rows[0]["CHANGE_REVISION_NO"].ToString(), Is.EqualTo("12"));

            // read back from the server: the dialog lists the stored number
            using (var again = new G8012P_EditKaiteiNo(new[] { recordId }))
            using (new UserActions(form =>
            {
                // Closes the second dialog as soon as its sheet is bound, so ShowDialog returns
                // with the loaded table.
                if (form == again && Find<DmsSpread>(again, "Spd_Kaitei").ActiveSheet.DataSource != null) again.Close();
            }))
            {
                again.ShowDialog();
                var table = (DataTable)Find<DmsSpread>(again, "Spd_Kaitei").ActiveSheet.DataSource;
                Assert.That(table.Rows[0]["REVISION_NO"].ToString(), Is.EqualTo("12"));
            }
        }

        [Test]
        public void DrawingNumber_UpdateDisabledOnceSet_ChangeIsRefused()
        {
            Assert.That(Login("admin", "Admin12345"), Is.True);
            string recordId = PreviewData.RegisterRecord("Z-2001", "基礎図");
            string messages = SaveDrawingNumber(recordId, "Z-2002");
            Assert.That(messages, Does.Contain("E0041").And.Not.Contain("I0001"));
        }

        /// <summary>Changes the (update-disabled) drawing number of a record through the property window; returns the messages shown.</summary>
        private static string SaveDrawingNumber(string recordId, string newZuban)
        {
            var prop = new DrawingManagement.Window.G0004_Property(new[] { recordId });
            prop.RequestLoadData();
            // RequestLoadData must have set isShow before the window is shown.
            Assert.That(prop.isShow, Is.True);
            bool saved = false;
            using (var user = new UserActions(form =>
            {
                // saved makes the edit and the save happen only once, however often the callback
                // runs for this form.
                if (form != prop || saved) return;
                saved = true;
                SheetView sheet = Find<DmsSpread>(prop, "Spd_Common").ActiveSheet;
                var table = (DataTable)sheet.DataSource;
                // Finds the attribute's row by ZOKUSEI_KOMOKU_ID, and column 1 of that sheet row
                // holds its value; First throws if the row is absent.
                int row = table.Rows.IndexOf(table.Rows.Cast<DataRow>().First(r => r["ZOKUSEI_KOMOKU_ID"].ToString() == "ZK0000000001"));
                sheet.Cells[row, 1].Text = newZuban;
                // The save runs synchronously inside the click, and the queued close follows once
                // it and its messages are done.
                Find<Button>(prop, "Btn_Save").PerformClick();
                ClickLater(prop, "Btn_Close");
            }))
            {
                prop.ShowDialog();
                return string.Join(" / ", user.Messages);
            }
        }
    }
}
