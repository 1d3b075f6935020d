/*
 * Exercises G0005_SaibanToroku and the G0017P_CheckCountUp and G0007P_Shinsei dialogs against the
 * server. Helpers write temporary local files and upload them as a record's main file through
 * DmsWebRequest. Other helpers simulate spread clicks and file drops by invoking protected
 * WinForms handlers through reflection. A test logs in as one user to prepare records and acts
 * through a window while UserActions collects the messages shown. It often then logs in as another
 * user to check what the server stored, such as who holds a checkout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Window;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>The numbering window (G0005_SaibanToroku) and the dialogs beside it: revision count-up (G0017P), approval request (G0007P).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SaibanWindowsTests
    {
        /// <summary>
        /// Runs before every test, so no test depends on values another test left in these static
        /// fields.
        /// </summary>
        [SetUp]
        public void SetApis()
        {
            // as Program.Main sets them
            CustomWebAPI.G0005_Saiban = WebAPIDefine.API_COMMON_107;
            CustomWebAPI.G0017_CheckCountUp = WebAPIDefine.API_COMMON_110;
            CustomWebAPI.Shinsei = WebAPIDefine.API_CUSTOM_02;
            // The tests call DmsCommand.GetInstance for GetCurrentInfo and ProcCheckout, so the
            // parking command object is installed here.
            DmsCommand.SetInstance(new DmsCommandParking());
        }

        /// <summary>
        /// Installs the UserInfoParking singleton and fails the test at once if authentication is
        /// refused; calling it again replaces the current user for every following call.
        /// </summary>
        private static void Login(string userId, string password)
        {
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program"), Is.True);
        }

        /// <summary>
        /// A fresh random folder per call lets tests write the same file name without clashing; the
        /// name matters because Upload derives the record file's name and extension from it.
        /// </summary>
        private static string LocalFile(string name, byte[] bytes)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private static void Upload(DmsBaseForm form, string recordId, string localPath)
        {
            using (var req = new DmsWebRequest(form) { WebAPI = WebAPIDefine.DmsFile })
            {
                req.SetParams("ProcType", "UPLOAD");
                // FILE_NAME is the name without extension and DOC_KIND_KBN is the extension with
                // its dot, so "Zumen.dwg" gives "Zumen" and ".dwg"; MAIN_FILE_FLG "1" marks it as
                // the main file.
                var item = new DmsFileUploadItem { RECORD_ID = recordId, FILE_NAME = Path.GetFileNameWithoutExtension(localPath), DOC_KIND_KBN = Path.GetExtension(localPath), MAIN_FILE_FLG = "1", LocalPath = localPath };
                // .Result blocks until the upload task completes, so the file is on the server
                // before the next step.
                Assert.That(req.FileuploadAsync(new List<DmsFileUploadItem> { item }, false).Result, Is.True);
            }
        }

        /// <summary>
        /// Takes the first column whose header text equals the argument. DefaultIfEmpty(-1) turns
        /// no match into -1, which the pattern rejects, and the exception then lists every header.
        /// With headers "ID","*品名","*図番", "*図番" gives 2.
        /// </summary>
        private static int Column(SheetView sheet, string header) =>
            Enumerable.Range(0, sheet.ColumnCount).Where(c => sheet.ColumnHeader.Cells[0, c].Text == header).DefaultIfEmpty(-1).First() is int i && i >= 0 ? i
                : throw new AssertionException(header + " not in " + string.Join(",", Enumerable.Range(0, sheet.ColumnCount).Select(c => sheet.ColumnHeader.Cells[0, c].Text)));

        /// <summary>The user clicks a cell of the spread (a button cell raises ButtonClicked).</summary>
        private static void ClickCell(DmsSpread spread, int row, int column)
        {
            Application.DoEvents(); // the spread draws its sheet after the handlers return
            // The click is raised on the first DataGridView hosted inside the spread; First throws
            // if the spread hosts none.
            DataGridView grid = spread.Controls.OfType<DataGridView>().First();
            // OnCellContentClick is protected, so reflection calls it; DataGridViewCellEventArgs
            // takes the column first, then the row.
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        [Test]
        public void SaibanToroku_NumbersRowsInTurn_DroppedFileGoesToItsRecord_CheckInAllRegisters()
        {
            Login("user1", "User1Pass01");
            var frm = new G0005_SaibanToroku { prmZokuseiGroupId = "G001" };
            string[] ids;
            // The callback is empty because the window is shown modelessly and driven directly;
            // UserActions only collects the messages.
            using (var user = new UserActions(f => { }))
            {
                frm.Show();
                var spread = (DmsSpread)frm.Controls.Find("Spd_SaibanList", true)[0];
                SheetView sheet = spread.ActiveSheet;
                Assert.That(sheet.RowCount, Is.EqualTo(1));
                spread.ContextMenuStrip.Items[4].PerformClick(); // 行追加
                Assert.That(sheet.RowCount, Is.EqualTo(2));
                Assert.That(sheet.Cells[1, Column(sheet, "製品")].Text, Is.EqualTo("標準"));

                int hinmei = Column(sheet, "*品名"), zuban = Column(sheet, "*図番"), saiban = Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_10));
                // Numbering a row whose required name is empty must produce exactly one message
                // and leave its number blank.
                ClickCell(spread, 0, saiban);
                Assert.That(user.Messages, Has.Count.EqualTo(1), "the required name is empty");
                Assert.That(sheet.Cells[0, zuban].Text, Is.Empty);

                sheet.Cells[0, hinmei].Text = "ゲート";
                sheet.Cells[1, hinmei].Text = "支柱";
                // Rows are numbered in the order their buttons are clicked, so row 0 gets
                // PK-000001 and row 1 gets PK-000002.
                ClickCell(spread, 0, saiban);
                ClickCell(spread, 1, saiban);
                Assert.That(new[] { sheet.Cells[0, zuban].Text, sheet.Cells[1, zuban].Text }, Is.EqualTo(new[] { "PK-000001", "PK-000002" }));
                // Row 1's status column then shows the SAIBAN_DONE text.
                Assert.That(sheet.Cells[1, Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_289))].Text, Is.EqualTo(DmsLanguage.GetText("SAIBAN_DONE")));

                // the user drops the drawing named after the first number onto the list
                string local = LocalFile("PK-000001.dwg", new byte[] { 7, 7, 7 });
                // OnDragDrop is protected on Control; a FileDrop DataObject holding one path
                // stands for a file dragged in from the file system.
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(spread, new object[] {
                    new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { local }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
                // The drop adds no row, because the file name PK-000001 matches row 0's number and
                // the file is listed on that row.
                Assert.That(sheet.RowCount, Is.EqualTo(2));
                Assert.That(sheet.Cells[0, Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_110))].Text, Is.EqualTo("PK-000001.dwg"));

                ids = new[] { sheet.Cells[0, 0].Text, sheet.Cells[1, 0].Text }; // the hidden RECORD_ID column
                ((Button)frm.Controls.Find("Btn_CheckinAll", true)[0]).PerformClick();
                // The first message is the earlier refusal, so only later messages are shown if
                // the check-in did not close the window.
                Assert.That(frm.IsDisposed || !frm.Visible, Is.True, string.Join(" / ", user.Messages.Skip(1)));
                Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
            }

            // both records are registered, the first holds the dropped file and is checked in (another user may check it out)
            Login("admin", "Admin12345");
            using (var form = new DmsBaseForm())
            {
                // The records come back in the order of ids, so the names are compared position by
                // position.
                var records = DmsCommand.GetInstance().GetCurrentInfo(form, ids, false);
                Assert.That(records.Select(r => r.RECORD_NAME), Is.EqualTo(new[] { "PK-000001", "PK-000002" }));
                var main = new DmsRecordFile { RECORD_ID = ids[0] };
                // DowonloadSaveTo saves the record's main file to Hidden_FilePath and
                // Hidden_FileName; MessageId explains a failure.
                Assert.That(main.DowonloadSaveTo(form, false), Is.True, "download " + main.MessageId);
                Assert.That(File.ReadAllBytes(Path.Combine(main.Hidden_FilePath, main.Hidden_FileName)), Is.EqualTo(new byte[] { 7, 7, 7 }));
                // admin can check the record out only if CheckinAll left it checked in.
                Assert.That(DmsCommand.GetInstance().ProcCheckout(form, new[] { ids[0] }, false), Is.True, "checkout");
            }

            // numbering in the group 共通: the empty 図面名称 is refused, the number is the record's 図番, which its property window shows and saves
            var common = new G0005_SaibanToroku { prmZokuseiGroupId = "ZG0000000000" };
            string commonId, commonZuban;
            using (var user = new UserActions(f => { }))
            {
                common.Show();
                var spread = (DmsSpread)common.Controls.Find("Spd_SaibanList", true)[0];
                SheetView sheet = spread.ActiveSheet;
                // This group's required column is *図面名称 instead of *品名, which is why columns are
                // found by header text.
                int name = Column(sheet, "*図面名称"), zuban = Column(sheet, "*図番"), saiban = Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_10));
                ClickCell(spread, 0, saiban);
                Assert.That(user.Messages, Has.Count.EqualTo(1), "the required 図面名称 is empty");
                sheet.Cells[0, name].Text = "共通の図面";
                ClickCell(spread, 0, saiban);
                commonZuban = sheet.Cells[0, zuban].Text;
                // Numbers in this group take the form ZU- followed by six digits, for example
                // ZU-000001.
                Assert.That(commonZuban, Does.Match(@"^ZU-\d{6}$"));
                commonId = sheet.Cells[0, 0].Text;
                common.Close();
            }
            var prop = new G0004_Property(new[] { commonId });
            // RequestLoadData loads the record before ShowDialog, and the callback then reads and
            // edits the loaded sheet.
            prop.RequestLoadData();
            string shown = null;
            using (var user = new UserActions(f =>
            {
                // shown doubles as a run-once flag: once the value has been read, the callback
                // does nothing more.
                if (f != prop || shown != null) return;
                SheetView sheet = ((DmsSpread)prop.Controls.Find("Spd_Common", true)[0]).ActiveSheet;
                var rows = ((System.Data.DataTable)sheet.DataSource).Rows.Cast<System.Data.DataRow>().ToList();
                shown = rows.First(r => r["ZOKUSEI_KOMOKU_ID"].ToString() == "ZK0000000001")["ZOKUSEI_VALUE"].ToString();
                // Column 1 is the value column; editing ZK0000000003 gives the save a change to
                // store.
                sheet.Cells[rows.FindIndex(r => r["ZOKUSEI_KOMOKU_ID"].ToString() == "ZK0000000003"), 1].Text = "備考を保存";
                ((Button)prop.Controls.Find("Btn_Save", true)[0]).PerformClick();
                // The close is queued so that the save and its messages complete first.
                prop.BeginInvoke(new System.Action(() => ((Button)prop.Controls.Find("Btn_Close", true)[0]).PerformClick()));
            }))
            {
                prop.ShowDialog();
                Assert.That(shown, Is.EqualTo(commonZuban), "the number taken in 共通 is stored as the record's 図番");
                Assert.That(user.Messages, Has.Some.Contains("I0001"), string.Join(" / ", user.Messages));
            }
        }

        [Test]
        public void CheckCountUp_ChecksOutAndRaisesTheRevisionWithItsFiles_RecordCheckedOutByAnotherIsRefused()
        {
            // One local file serves as the main file of both records.
            string local = LocalFile("Zumen.dwg", new byte[] { 1, 2, 3 });
            Login("admin", "Admin12345");
            using (var form = new DmsBaseForm())
            {
                // As admin, R-CU-2 is uploaded and checked out, so another user holds it when
                // user1 later runs the count-up.
                Upload(form, "R-CU-2", local);
                Assert.That(DmsCommand.GetInstance().ProcCheckout(form, new[] { "R-CU-2" }, false), Is.True);
            }
            Login("user1", "User1Pass01");
            using (var form = new DmsBaseForm())
            {
                Upload(form, "R-CU-1", local);
            }

            // The dialog gets both records, and the callback presses OK as soon as the dialog is
            // shown.
            var frm = new G0017P_CheckCountUp(new[] { "R-CU-1", "R-CU-2" });
            using (var user = new UserActions(f =>
            {
                if (f == frm) ((Button)frm.Controls.Find("Btn_Ok", true)[0]).PerformClick();
            }))
            {
                frm.ShowDialog();
                // There is exactly one message, and it names the refused record; the dialog still
                // ends with OK for the rest.
                Assert.That(user.Messages.Single(), Does.Contain("R-CU-2"), "R-CU-2 is checked out by admin");
            }
            Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
            // Only R-CU-1 ends up checked out, with its KAITEI_NO raised from 0 to 1.
            Assert.That(frm.CheckedOutList.Select(r => r.RECORD_ID + ":" + r.KAITEI_NO), Is.EqualTo(new[] { "R-CU-1:1" }));

            using (var form = new DmsBaseForm())
            {
                // revision 1 holds the file of revision 0
                var main = new DmsRecordFile { RECORD_ID = "R-CU-1", KAITEI_NO = 1 };
                // KAITEI_NO picks which revision's main file is downloaded.
                Assert.That(main.DowonloadSaveTo(form, false), Is.True);
                Assert.That(File.ReadAllBytes(Path.Combine(main.Hidden_FilePath, main.Hidden_FileName)), Is.EqualTo(new byte[] { 1, 2, 3 }));
            }
            Login("admin", "Admin12345");
            using (var form = new DmsBaseForm())
            {
                // admin's checkout of R-CU-1 fails because user1 now holds it through the
                // count-up.
                Assert.That(DmsCommand.GetInstance().ProcCheckout(form, new[] { "R-CU-1" }, false), Is.False);
            }
        }

        [Test]
        public void Shinsei_CheckedOutRecordIsRefused_RequestedRecordCannotBeRequestedAgain()
        {
            string local = LocalFile("Req.dwg", new byte[] { 5 });
            Login("user1", "User1Pass01");
            using (var form = new DmsBaseForm())
            {
                Upload(form, "R-SH-1", local);
                Upload(form, "R-SH-2", local);
                // R-SH-2 is checked out so that the request check refuses it.
                Assert.That(DmsCommand.GetInstance().ProcCheckout(form, new[] { "R-SH-2" }, false), Is.True);
            }

            using (var check = new G0007P_Shinsei(new[] { "R-SH-1", "R-SH-2" }))
            {
                // PreArgsCheck accepts a non-empty id list. PreCheck then lists per-record errors
                // in PreErrorList while PreMessageId stays empty.
                Assert.That(check.PreArgsCheck(), Is.True);
                check.PreCheck();
                Assert.That(check.PreMessageId, Is.Empty);
                Assert.That(check.PreErrorList.Select(r => r.RECORD_ID + ":" + r.MessageId), Is.EqualTo(new[] { "R-SH-2:EW0701" }));
            }
            // An empty id list fails PreArgsCheck.
            Assert.That(new G0007P_Shinsei(new string[0]).PreArgsCheck(), Is.False);

            var frm = new G0007P_Shinsei(new[] { "R-SH-1" });
            // R-SH-1 alone passes the same check with no errors before the dialog is shown.
            frm.PreCheck();
            Assert.That(frm.PreErrorList, Is.Empty);
            using (var user = new UserActions(f =>
            {
                if (f != frm) return;
                ((ComboBox)frm.Controls.Find("Cmb_Approver", true)[0]).SelectedValue = "admin";
                ((Button)frm.Controls.Find("Btn_Shinsei", true)[0]).PerformClick();
            }))
            {
                // The callback picks admin as approver and presses the request button; no message
                // may appear.
                frm.ShowDialog();
                Assert.That(user.Messages, Is.Empty);
            }
            // RequestedList holds the records that were sent.
            Assert.That(frm.RequestedList.Select(r => r.RECORD_ID), Is.EqualTo(new[] { "R-SH-1" }));

            using (var again = new G0007P_Shinsei(new[] { "R-SH-1" }))
            {
                again.PreCheck();
                // Once a record has been requested, asking again is refused with EW0702 instead of
                // EW0701.
                Assert.That(again.PreErrorList.Select(r => r.MessageId), Is.EqualTo(new[] { "EW0702" }));
            }
        }
    }
}
