/*
 * Drives the parking drawing-management preview windows end to end on one STA test thread.
 * PreviewData logs in, builds PDF and TIFF files, uploads them and registers records through the
 * same server requests and windows the screens use. The fixture's tests then open the single TIFF
 * preview, the Excel add-in and the multi-preview selection, and check what their controls show.
 * Awaited continuations are run by a private synchronization context that the tests pump together
 * with the WinForms message loop, so a step that awaits needs a DoEvents call before its result is
 * asserted. Teardown closes all open forms, empties the shared multi-preview list and resets the
 * viewer setting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Window;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using NUnit.Framework;
using PdfSharp.Pdf;

namespace DrawingManagementParking.Tests
{
    /// <summary>Records with files for the preview and tool jobs (J20-J24): made through the server's APIs as the screens do.</summary>
    internal static class PreviewData
    {
        /// <summary>
        /// Sets the parking command and user singletons before authenticating, because the main
        /// window and later calls fetch them through GetInstance; the assert stops the test at once
        /// if the login fails.
        /// </summary>
        public static G0002P_Main ShowMain()
        {
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate("admin", "Admin12345", "JPN", "Program"), Is.True);
            var main = new G0002P_Main();
            main.Show();
            // Pumps messages once so the shown main window finishes loading before the test uses
            // it.
            Application.DoEvents();
            return main;
        }

        public static void CloseAll()
        {
            // Copies the open forms into a list before closing them, because closing a form
            // changes Application.OpenForms while it would be enumerated; reversing closes the
            // most recently opened forms first.
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
            // The multi-preview list is static and outlives the forms, so it is cleared here or
            // the next test's Single() checks would see stale entries.
            StaticVariable.MultiPreviewList.Clear();
            Application.DoEvents();
        }

        /// <summary>Runs what was posted to it on the test's thread, when the test pumps its events.</summary>
        private sealed class PumpContext : System.Threading.SynchronizationContext
        {
            private readonly Queue<Action> posted = new Queue<Action>();
            /// <summary>
            /// Only Post is overridden: callbacks are queued under the lock instead of running, and
            /// wait until Run is called on the test thread.
            /// </summary>
            public override void Post(System.Threading.SendOrPostCallback d, object state) { lock (posted) posted.Enqueue(() => d(state)); }
            public void Run()
            {
                while (true)
                {
                    Action next;
                    // Takes one item at a time under the lock and runs it outside the lock, so a
                    // callback that posts more work adds to the queue and is run in the same loop;
                    // Run returns only when the queue is empty.
                    lock (posted) { if (posted.Count == 0) return; next = posted.Dequeue(); }
                    next();
                }
            }
        }

        /// <summary>
        /// Shared by all tests; Click installs it as the current context so continuations awaited
        /// by the zoom land in this queue.
        /// </summary>
        public static readonly System.Threading.SynchronizationContext Pump = new PumpContext();

        public static void DoEvents(int times = 5)
        {
            // Each round runs queued continuations, then Windows Forms messages, then sleeps 20
            // ms; the default of 5 rounds waits at least 100 ms and gives work that posts more
            // work several chances to finish.
            for (int i = 0; i < times; i++)
            {
                ((PumpContext)Pump).Run();
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Searches all descendants by name; Single throws if no control or more than one has that
        /// name, so a renamed control fails the test at once.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        public static string NewFolder()
        {
            // A random name per call keeps the inputs of different tests and runs apart inside the
            // server's data folder.
            string folder = Path.Combine(ServerFixture.DataFolder, "input-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A PDF whose pages are <paramref name="width"/> points wide.</summary>
        public static string MakePdf(string folder, string name, int pages, int width)
        {
            using (var document = new PdfDocument())
            {
                // Only the width is set; each page keeps the page's default height.
                for (int i = 0; i < pages; i++) document.AddPage().Width = PdfSharp.Drawing.XUnit.FromPoint(width);
                document.Save(Path.Combine(folder, name));
            }
            return Path.Combine(folder, name);
        }

        /// <summary>A multi-page TIFF (60 x 40 pixels a page), drawn by Ghostscript.</summary>
        public static string MakeTiff(string folder, string name, int pages)
        {
            string ps = Path.Combine(folder, name + ".ps");
            // Writes a PostScript program with one fill and showpage per page at a different gray
            // level (0, 0.3 and 0.6 for three pages), so the pages differ; a 60 by 40 page size at
            // 72 dpi gives the 60 by 40 pixel pages the rotation checks rely on.
            File.WriteAllText(ps, "%!PS\n<</PageSize [60 40]>> setpagedevice\n" + string.Concat(Enumerable.Range(0, pages).Select(i => (i * 0.3) + " setgray clippath fill showpage\n")));
            using (var gs = Process.Start(new ProcessStartInfo("gs", $"-q -dSAFER -dBATCH -dNOPAUSE -sDEVICE=tiffgray -r72 -o \"{Path.Combine(folder, name)}\" \"{ps}\"") { UseShellExecute = false }))
            {
                // Waiting for the process makes the TIFF exist on disk before its path is
                // returned.
                gs.WaitForExit();
            }
            return Path.Combine(folder, name);
        }

        /// <summary>Uploads a file as the main file of a record (DmsFile UPLOAD, as the check-in does).</summary>
        public static void Upload(string recordId, string path)
        {
            using (DmsWebRequest req = DmsRecordFile.NewRequest(null))
            {
                req.WebAPI = WebAPIDefine.DmsFile;
                req.SetParams("ProcType", "UPLOAD");
                // MAIN_FILE_FLG "1" makes it the record's main file; both name fields get the name
                // without extension and DOC_KIND_KBN the extension, so "PV-TIF-1.tif" becomes
                // PV-TIF-1 and .tif.
                var item = new DmsFileUploadItem
                {
                    RECORD_ID = recordId, FILE_ID = "", FILE_NAME = Path.GetFileNameWithoutExtension(path), FileName = Path.GetFileNameWithoutExtension(path),
                    DOC_KIND_KBN = Path.GetExtension(path), MAIN_FILE_FLG = "1", LocalPath = path,
                };
                // Blocks on the asynchronous upload's Result; on failure the assert message shows
                // the server's message id, and the next assert fails if the server listed any file
                // in ErrorFiles.
                Assert.That(req.FileuploadAsync(new List<DmsFileUploadItem> { item }, false).Result, Is.True, req.ResMessageId);
                Assert.That(req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles"), Is.Empty);
            }
        }

        /// <summary>Registers a record (its 図番 = the management number) through the property window; returns its record id.</summary>
        public static string RegisterRecord(string zuban, string name)
        {
            // The property window is opened for the single key "TEMP-" plus the number;
            // PreCheckFile and RequestLoadData run before ShowDialog, and isShow confirms the
            // window has something to show.
            var prop = new G0004_Property(new[] { "TEMP-" + zuban }, "", "", false);
            Assert.That(prop.PreCheckFile(), Is.True);
            prop.RequestLoadData();
            Assert.That(prop.isShow, Is.True);
            bool saved = false;
            // The handler returns at once for any form other than the property window and, through
            // the saved flag, fills and saves only once.
            using (var user = new UserActions(form =>
            {
                if (form != prop || saved) return;
                saved = true;
                SheetView sheet = Find<DmsSpread>(prop, "Spd_Common").ActiveSheet;
                var table = (DataTable)sheet.DataSource;
                // Looks up the attribute rows by their ids in the sheet's data table and types the
                // number and the name into their value column, column 1.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    string id = table.Rows[i]["ZOKUSEI_KOMOKU_ID"].ToString();
                    if (id == "ZK0000000001") sheet.Cells[i, 1].Text = zuban;
                    if (id == "ZK0000000002") sheet.Cells[i, 1].Text = name;
                }
                Find<Button>(prop, "Btn_Save").PerformClick();
                // Close is queued with BeginInvoke rather than clicked directly, so it runs only
                // after the save click and its handlers have returned.
                prop.BeginInvoke(new Action(() => Find<Button>(prop, "Btn_Close").PerformClick()));
            }))
            {
                prop.ShowDialog();
                // The messages shown while the dialog ran must include I0001; otherwise all of
                // them are joined into the failure text.
                Assert.That(user.Messages.Any(m => m.Contains("I0001")), Is.True, string.Join(" / ", user.Messages));
            }
            // Single fails if the save produced no record id or more than one.
            return prop._recordIdList.Single();
        }

        /// <summary>The names listed by an open multi-preview.</summary>
        public static string[] Listed(G8001P_MultiZumenPreview preview) =>
            Find<ListBox>(preview, "Lst_Record").Items.Cast<object>().Select(i => i.ToString()).ToArray();
    }

    /// <summary>J20 (GP0004_TifPreview) and J21 (CommonAction.OpenZumenViewer / OpenG8001P, G8001P_MultiZumenPreview, G8001P_SelectZumenPreview).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PreviewWindowsTests
    {
        [TearDown]
        public void CloseWindows()
        {
            PreviewData.CloseAll();
            // Clearing ZumenViewerCustom undoes the selection test's setting so other tests run
            // with the default viewer behaviour.
            DrawingManagementParking.Properties.Settings.Default.ZumenViewerCustom = "";
        }

        [Test]
        public void TifPreview_PagesRotatesZoomsAndPrints_SentToTheMultiPreviewAndTakenOut()
        {
            G0002P_Main main = PreviewData.ShowMain();
            string folder = PreviewData.NewFolder();
            PreviewData.Upload("PV-TIF-1", PreviewData.MakeTiff(folder, "PV-TIF-1.tif", 3));

            // as the search screen's double click does with the single viewer set
            var cmd = (DmsCommandParking)DmsCommand.GetInstance();
            // Downloaded files come back in ok and failed ones in ng; only ok is handed to the
            // preview.
            Assert.That(cmd.DownloadOnlyRefFile(main, new[] { "PV-TIF-1" }, out List<DmsRecordFile> ok, out List<DmsRecordFile> ng), Is.True);
            cmd.OpenGP0004(main, ok);
            PreviewData.DoEvents();
            // Single fails if the open produced no TIFF preview child or more than one.
            GP0004_TifPreview preview = main.ChildWindows.OfType<GP0004_TifPreview>().Single();
            Func<string, Button> button = name => PreviewData.Find<Button>(preview, name);
            TextBox page = PreviewData.Find<TextBox>(preview, "Txt_JumpPage");
            PictureBox picture = PreviewData.Find<PictureBox>(preview, "Pic_Thumbnail");

            // The label keeps the extension, and the page count reads "/ 3" for the three pages
            // made above.
            Assert.That(PreviewData.Find<Label>(preview, "Lbl_FileName").Text, Is.EqualTo("PV-TIF-1.tif"));
            Assert.That(PreviewData.Find<Label>(preview, "Lbl_MaxPage").Text, Is.EqualTo("/ 3"));
            // Walks to both ends: the next button is off on page 3, the previous button off on
            // page 1, and the page box follows each click.
            button("Btn_ToLast").PerformClick();
            Assert.That(page.Text, Is.EqualTo("3"));
            Assert.That(button("Btn_NextPrevPage").Enabled, Is.False, "no page after the last");
            button("Btn_BeforePrevPage").PerformClick();
            Assert.That(page.Text, Is.EqualTo("2"));
            button("Btn_ToFirst").PerformClick();
            Assert.That(page.Text, Is.EqualTo("1"));
            Assert.That(button("Btn_BeforePrevPage").Enabled, Is.False, "no page before the first");
            button("Btn_NextPrevPage").PerformClick();
            Assert.That(page.Text, Is.EqualTo("2"));

            // The pages are 60 by 40, so a quarter turn swaps width and height: 60 becomes 40,
            // stays 40 on the next page, and returns to 60 after the left turn.
            Assert.That(picture.Image.Width, Is.EqualTo(60));
            button("Btn_RightRotate").PerformClick();
            Assert.That(picture.Image.Width, Is.EqualTo(40), "turned a quarter to the right");
            button("Btn_NextPrevPage").PerformClick();
            Assert.That(picture.Image.Width, Is.EqualTo(40), "the next page keeps the turn");
            button("Btn_LeftRotate").PerformClick();
            Assert.That(picture.Image.Width, Is.EqualTo(60));

            // Zoom moves in 10 percent steps: one zoom-in gives 110%, two zoom-outs from there
            // give 90%, and the default image resets to 100%.
            Click(preview, "Img_ZoomIn");
            Label zoom = PreviewData.Find<Label>(preview, "Lbl_ZoomLevelDisp");
            Assert.That(zoom.Text, Is.EqualTo("110%"));
            Click(preview, "Img_ZoomOut");
            Click(preview, "Img_ZoomOut");
            Assert.That(zoom.Text, Is.EqualTo("90%"));
            Click(preview, "Img_ZoomDefault");
            Assert.That(zoom.Text, Is.EqualTo("100%"));

            // print: the print dialog comes up and is cancelled; nothing is printed and no error is shown
            var windows = new List<string>();
            // Cancels each window other than the preview and the main window and records its type
            // name, so the print dialog returns without printing.
            using (var user = new UserActions(form =>
            {
                if (form == preview || form == main) return;
                windows.Add(form.GetType().Name);
                form.DialogResult = DialogResult.Cancel;
            }))
            {
                button("Btn_Print").PerformClick();
                Assert.That(user.Messages, Is.Empty);
            }
            Assert.That(windows, Is.Not.Empty, "the print dialog");

            // send to the multi-preview: the single preview closes and a multi-preview shows it as a child
            ((ToolStripMenuItem)preview.MainMenuStrip.Items[0]).DropDownItems["menuSendToMultiPreview"].PerformClick();
            PreviewData.DoEvents();
            // The single preview may be disposed or only hidden; either passes.
            Assert.That(preview.IsDisposed || !preview.Visible, Is.True);
            G8001P_MultiZumenPreview multi = StaticVariable.MultiPreviewList.Single();
            // The entry is the record id followed by " (0)".
            Assert.That(PreviewData.Listed(multi), Is.EqualTo(new[] { "PV-TIF-1 (0)" }));
            var child = (GP0004_TifPreview)multi.MdiChildren.Single();
            Assert.That(PreviewData.Find<Label>(child, "Lbl_MaxPage").Text, Is.EqualTo("/ 3"));

            // take it out again: a single preview of the same file, the multi-preview's list is empty
            ((ToolStripMenuItem)child.MainMenuStrip.Items[0]).DropDownItems["menuTakeOutFromMultiPreview"].PerformClick();
            PreviewData.DoEvents();
            Assert.That(PreviewData.Listed(multi), Is.Empty);
            // Taking out must leave a visible top-level TIFF preview for the same record; the
            // IsMdiChild filter excludes any child still inside the multi-preview.
            GP0004_TifPreview single = Application.OpenForms.OfType<GP0004_TifPreview>().Single(f => !f.IsMdiChild && f.Visible);
            Assert.That(single.RecordId, Is.EqualTo("PV-TIF-1"));
        }

        /// <summary>Clicks a zoom image and waits for the zoom label to change (the zoom runs after a Task.Yield).</summary>
        private static void Click(Control form, string name)
        {
            Control control = PreviewData.Find<Control>(form, name);
            Label zoom = PreviewData.Find<Label>(form, "Lbl_ZoomLevelDisp");
            string before = zoom.Text;
            // as on the program's UI thread, what the zoom awaits continues on this test's thread (Mono's WindowsFormsSynchronizationContext
            // posts to the thread of the first test that made one)
            System.Threading.SynchronizationContext.SetSynchronizationContext(PreviewData.Pump);
            // OnClick is protected, so reflection calls it to raise the control's Click handlers,
            // since a plain Control has no PerformClick.
            control.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
            // Pumps one round at a time until the label changes, at most 100 rounds, about 2
            // seconds of sleeps; if it never changes the loop ends and the caller's assert reports
            // it.
            for (int i = 0; i < 100 && zoom.Text == before; i++) PreviewData.DoEvents(1);
        }

        [Test]
        public void ExcelAddin_SheetsManagementNumbers_OpenTheirDrawingsInOnePreview_UnknownNumberIsRefused()
        {
            G0002P_Main main = PreviewData.ShowMain();
            string folder = PreviewData.NewFolder();
            // The records get ids from the property window, and the uploads go to those ids: 2
            // pages for the first, 1 for the second.
            string first = PreviewData.RegisterRecord("PV-K-001", "操作盤");
            string second = PreviewData.RegisterRecord("PV-K-002", "昇降装置");
            PreviewData.Upload(first, PreviewData.MakePdf(folder, "PV-K-001.pdf", 2, 200));
            PreviewData.Upload(second, PreviewData.MakePdf(folder, "PV-K-002.pdf", 1, 300));

            // Searches the dropdown items of every top-level menu for the add-in item by name.
            main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                .Single(m => m.Name == "Mnu_ExcelAddin").PerformClick();
            PreviewData.DoEvents();
            G8010P_ExcelAddin addin = Application.OpenForms.OfType<G8010P_ExcelAddin>().Single();
            TextBox sheetNo = PreviewData.Find<TextBox>(addin, "Txt_zuban");

            // the add-in writes the sheet's management number: its drawing opens in a new preview
            sheetNo.Text = "PV-K-001";
            // The preview is only expected after the pump, which lets the add-in finish handling
            // the text change.
            PreviewData.DoEvents();
            G8001P_MultiZumenPreview preview = StaticVariable.MultiPreviewList.Single();
            Assert.That(PreviewData.Listed(preview), Is.EqualTo(new[] { "PV-K-001 (0)" }));
            Assert.That(PreviewData.Find<Label>(preview.MdiChildren.Single(), "Lbl_MaxPage").Text, Is.EqualTo("/ 2"));

            // the next sheet's drawing goes to the open preview (the default: always the open one)
            sheetNo.Text = "PV-K-002";
            PreviewData.DoEvents();
            // The same instance, not a new window: the list still holds one preview and the second
            // drawing is appended to it.
            Assert.That(StaticVariable.MultiPreviewList.Single(), Is.SameAs(preview));
            Assert.That(PreviewData.Listed(preview), Is.EqualTo(new[] { "PV-K-001 (0)", "PV-K-002 (0)" }));

            // an unknown number: the server's message, nothing more opens
            using (var user = new UserActions(form => { }))
            {
                sheetNo.Text = "PV-K-999";
                // Ten rounds instead of five give the refusal time to arrive; exactly one message
                // is expected and it names the unknown number.
                PreviewData.DoEvents(10);
                Assert.That(user.Messages.Single(), Does.Contain("PV-K-999"));
            }
            // The refused number adds nothing: the preview keeps its two entries.
            Assert.That(PreviewData.Listed(preview).Length, Is.EqualTo(2));
        }

        [Test]
        public void OpenG8001P_AskingEachTime_SelectPreviewSendsToTheChosenOneOrANewOne()
        {
            G0002P_Main main = PreviewData.ShowMain();
            string folder = PreviewData.NewFolder();
            foreach (string id in new[] { "PV-S-1", "PV-S-2", "PV-S-3" }) PreviewData.Upload(id, PreviewData.MakePdf(folder, id + ".pdf", 1, 100));
            var cmd = (DmsCommandParking)DmsCommand.GetInstance();
            cmd.DownloadOnlyRefFile(main, new[] { "PV-S-1", "PV-S-2", "PV-S-3" }, out List<DmsRecordFile> files, out List<DmsRecordFile> ng);
            // With ZumenViewerCustom "1", OpenG8001P shows the selection dialog once a preview is
            // open.
            DrawingManagementParking.Properties.Settings.Default.ZumenViewerCustom = "1";

            Assert.That(CommonAction.OpenG8001P(main, new[] { files[0] }), Is.True, "the first opens without asking");
            // The handler reads choice when the selection dialog appears, so setting it before
            // each call picks the entry: 0 for the first entry, a new window, and 1 for the first
            // open preview.
            int choice = 0;
            var offered = new List<string>();
            using (new UserActions(form =>
            {
                if (!(form is G8001P_SelectZumenPreview)) return;
                var list = PreviewData.Find<ListBox>(form, "Lst_Preview");
                offered = list.Items.Cast<object>().Select(i => i.ToString()).ToList();
                list.SelectedIndex = choice;
                PreviewData.Find<Button>(form, "Btn_OK").PerformClick();
            }))
            {
                choice = 0;
                Assert.That(CommonAction.OpenG8001P(main, new[] { files[1] }), Is.True);
                // The dialog offers the new-window entry first and then the open preview by its
                // title; the new preview is numbered 2 after the first one's 1.
                Assert.That(offered, Is.EqualTo(new[] { "新しい画面で開く", StaticVariable.MultiPreviewList[0].Text }));
                Assert.That(StaticVariable.MultiPreviewList.Select(p => p.GamenNo), Is.EqualTo(new[] { 1, 2 }));

                choice = 1;
                Assert.That(CommonAction.OpenG8001P(main, new[] { files[2] }), Is.True);
                PreviewData.DoEvents();
            }
            // PV-S-3 went to the first preview because choice 1 picked it, while PV-S-2 stays
            // alone in the second.
            Assert.That(PreviewData.Listed(StaticVariable.MultiPreviewList[0]), Is.EqualTo(new[] { "PV-S-1 (0)", "PV-S-3 (0)" }));
            Assert.That(PreviewData.Listed(StaticVariable.MultiPreviewList[1]), Is.EqualTo(new[] { "PV-S-2 (0)" }));

            // closing a preview takes it off the list the dialog offers
            StaticVariable.MultiPreviewList[0].Close();
            PreviewData.DoEvents();
            // Closing preview 1 removes it from the shared list; the remaining preview keeps its
            // number 2.
            Assert.That(StaticVariable.MultiPreviewList.Select(p => p.GamenNo), Is.EqualTo(new[] { 2 }));
        }
    }
}
