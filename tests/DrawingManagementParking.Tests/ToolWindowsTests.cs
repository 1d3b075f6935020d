/*
 * Tests the drawing merge tool and the CAD upload tool, both opened from the main window's menu.
 * The PreviewData helpers show the main window, make files, upload records and pump messages. Each
 * test seeds its own records on the server, drives the tool's spread and buttons, and checks the
 * message box texts collected by Press. It then checks what the merged file or the server holds
 * afterwards. PreviewData.CloseAll runs after every test, pass or fail, and the PV-M- and PV-C-
 * prefixes keep these records apart from other tests' data.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Window.Mikanryo;
using DrawingManagement.Window.ZumenMerge;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using NUnit.Framework;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DrawingManagementParking.Tests
{
    /// <summary>The main window's tools: J22 (G0008P_ZUMEN_MERGE) and J23 (G0006P_MIKANRYO_CAD_UPLOAD).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ToolWindowsTests
    {
        [TearDown]
        public void CloseWindows() => PreviewData.CloseAll();

        private static T OpenFromMenu<T>(G0002P_Main main, string menu) where T : Form
        {
            // Only second-level menu items are searched, and Single fails the test unless exactly
            // one has the given name.
            main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                .Single(m => m.Name == menu).PerformClick();
            PreviewData.DoEvents();
            // Single also fails if the click opened no window of type T, or more than one.
            return Application.OpenForms.OfType<T>().Single();
        }

        /// <summary>Clicks a button as the user, answering the message boxes it opens; returns their texts.</summary>
        private static List<string> Press(Control form, string button)
        {
            // The empty callback leaves the message boxes to UserActions; Messages is returned
            // after the click and the pumping, so boxes opened by the click's follow-up work are
            // included.
            using (var user = new UserActions(f => { }))
            {
                PreviewData.Find<Button>(form, button).PerformClick();
                PreviewData.DoEvents();
                return user.Messages;
            }
        }

        [Test]
        public void ZumenMerge_ChosenDrawingsInTheUsersOrder_MergedIntoOnePdf()
        {
            G0002P_Main main = PreviewData.ShowMain();
            string folder = PreviewData.NewFolder();
            PreviewData.Upload("PV-M-A", PreviewData.MakePdf(folder, "PV-M-A.pdf", 1, 200));
            PreviewData.Upload("PV-M-B", PreviewData.MakePdf(folder, "PV-M-B.pdf", 2, 300));
            var merge = OpenFromMenu<G0008P_ZUMEN_MERGE>(main, "Mnu_ZumenMerge");
            SheetView sheet = PreviewData.Find<DmsSpread>(merge, "Spr_FileList").ActiveSheet;

            // an unknown record id is refused with its reason and left in the box; the others are listed, chosen
            PreviewData.Find<TextBox>(merge, "Txt_RecordId").Text = "PV-M-A PV-M-B PV-M-X";
            // Three ids are typed, and only PV-M-X was never uploaded, so one message comes back
            // and two rows are listed.
            List<string> messages = Press(merge, "Btn_Add");
            Assert.That(messages.Single(), Does.Contain("PV-M-X : E0112"));
            // The refused id stays in the text box, while the accepted ones are removed from it.
            Assert.That(PreviewData.Find<TextBox>(merge, "Txt_RecordId").Text, Is.EqualTo("PV-M-X"));
            Assert.That(sheet.RowCount, Is.EqualTo(2));

            // B first: select its row and move it up
            sheet.SetActiveCell(1, 1);
            // Row 1 holds B, the second id typed; moving it up swaps it with A.
            PreviewData.Find<Button>(merge, "Btn_Up").PerformClick();
            Assert.That(sheet.Cells[0, 1].Text, Is.EqualTo("PV-M-B"));
            Assert.That(sheet.Cells[1, 1].Text, Is.EqualTo("PV-M-A"));

            // A successful merge shows no message box.
            Assert.That(Press(merge, "Btn_Merge"), Is.Empty);
            using (PdfDocument merged = PdfReader.Open(merge.MergedPdfPath, PdfDocumentOpenMode.Import))
            {
                Assert.That(merged.PageCount, Is.EqualTo(3));
                // Page widths are in points, in merge order: B's two 300-wide pages come first,
                // then A's single 200-wide page, three pages in all.
                Assert.That(merged.Pages.Cast<PdfPage>().Select(p => (int)p.Width.Point), Is.EqualTo(new[] { 300, 300, 200 }));
            }
            Assert.That(PreviewData.Listed(StaticVariable.MultiPreviewList.Single()), Is.EqualTo(new[] { "図面マージ (0)" }), "shown in the preview");

            // nothing chosen: the code's own message, no merge
            string before = merge.MergedPdfPath;
            // Column 6 holds each row's choice check box; clearing it on every row leaves nothing
            // chosen.
            for (int row = 0; row < sheet.RowCount; row++) sheet.Cells[row, 6].Value = false;
            Assert.That(Press(merge, "Btn_Merge").Single(), Does.StartWith("E0002"));
            // The merged path is unchanged, so the refused attempt made no new file.
            Assert.That(merge.MergedPdfPath, Is.EqualTo(before));
        }

        [Test]
        public void MikanryoCadUpload_ListsTheEditedCadFiles_UploadsAndChecksInTheChosenOnes()
        {
            G0002P_Main main = PreviewData.ShowMain();
            string folder = PreviewData.NewFolder();
            foreach (string id in new[] { "PV-C-1", "PV-C-2" })
            {
                File.WriteAllText(Path.Combine(folder, id + ".dwg"), "drawing v1");
                PreviewData.Upload(id, Path.Combine(folder, id + ".dwg"));
            }
            var cmd = (DmsCommandParking)DmsCommand.GetInstance();
            // Both records are checked out by the logged-in user, whom the final RecordStatus
            // assertion expects to be admin.
            Assert.That(cmd.ProcCheckout(main, new[] { "PV-C-1", "PV-C-2" }, false), Is.True);
            // edited in CAD and left there (a note beside them is no CAD file)
            string edit1 = Path.Combine(ServerFixture.DataFolder, "admin", "Edit", "PV-C-1");
            // The folder is not created here, so the checkout must already have made it; the new
            // content replaces what was uploaded.
            File.WriteAllText(Path.Combine(edit1, "PV-C-1.dwg"), "drawing v2");
            File.WriteAllText(Path.Combine(edit1, "memo.txt"), "note");

            var upload = OpenFromMenu<G0006P_MIKANRYO_CAD_UPLOAD>(main, "Mnu_MikanryoCadUpload");
            SheetView sheet = PreviewData.Find<DmsSpread>(upload, "Spr_Property").ActiveSheet;
            // Both checked-out drawings are expected, not only the edited one.
            Assert.That(Listed(sheet), Is.EqualTo(new[] { "PV-C-1.dwg", "PV-C-2.dwg" }));

            // nothing chosen: the code's own message
            var rows = ((DataTable)sheet.DataSource).Rows.Cast<DataRow>().ToList();
            // Column 0 is the choice check box here, and the DataTable rows give the row count.
            for (int row = 0; row < rows.Count; row++) sheet.Cells[row, 0].Value = false;
            Assert.That(Press(upload, "Btn_Upload").Single(), Does.StartWith("E0002"));

            // The DataTable row index is used as the sheet row, so this relies on the sheet
            // showing rows in table order.
            sheet.Cells[rows.FindIndex(r => r["ファイル名"].ToString() == "PV-C-1.dwg"), 0].Value = true;
            Assert.That(Press(upload, "Btn_Upload").Single(), Does.StartWith("I0001"));
            // After the upload, PV-C-1 drops out of the list, while PV-C-2, not chosen, stays.
            Assert.That(Listed(sheet), Is.EqualTo(new[] { "PV-C-2.dwg" }));

            // the server holds the edited drawing and the record is checked in
            var stored = new DmsRecordFile { RECORD_ID = "PV-C-1" };
            Assert.That(stored.DownloadSaveAt(null, folder), Is.True);
            // The downloaded file is read back under the name Hidden_FileName holds after the
            // download.
            Assert.That(File.ReadAllText(Path.Combine(folder, stored.Hidden_FileName)), Is.EqualTo("drawing v2"));
            Assert.That(RecordStatus("PV-C-1"), Is.Empty, "checked in");
            Assert.That(RecordStatus("PV-C-2"), Is.EqualTo("admin"), "still checked out");
        }

        /// <summary>This test's files in the list (other tests' records may lie in the same edit folders).</summary>
        private static string[] Listed(SheetView sheet) =>
            ((DataTable)sheet.DataSource).Rows.Cast<DataRow>().Select(r => r["ファイル名"].ToString()).Where(n => n.StartsWith("PV-C-")).ToArray();

        /// <summary>Who has the record checked out (DmsFile INFO).</summary>
        private static string RecordStatus(string recordId)
        {
            using (var req = DmsRecordFile.NewRequest(null))
            {
                req.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.DmsFile;
                req.SetParams("ProcType", "INFO");
                req.SetParams("RECORD_ID_LIST", new[] { recordId });
                Assert.That(req.DoPostAsync(false).Result, Is.True);
                // Only the first entry of Records is read, since one id was asked for; an empty
                // CHECK_OUT_USER_ID means the record is checked in.
                return req.ResJson["Records"][0]["CHECK_OUT_USER_ID"].ToString();
            }
        }
    }
}
