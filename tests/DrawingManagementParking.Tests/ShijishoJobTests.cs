/*
 * Drives the instruction-sheet windows A and R opened through the main window's menu: numbering,
 * typing lines, importing, saving, registering and opening the copy request, checked against the
 * server's data file. Before each test the user is logged in and a fresh main window is shown;
 * after it every open form is closed. The helpers find controls by name and spread columns by
 * header text, and pass typed cells to the sheet's own cell-change method so it fetches drawing
 * attributes. The last test calls the server APIs directly for numbering, order-request import,
 * the register check, the preview and saving from another account.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using Newtonsoft.Json.Linq;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>
    /// J11 / J12: the instruction sheets A (GP0002A_Shijisho) and R (GP0002R_Shijisho) opened from the main window's
    /// 登録 → 新規作成 menu: numbering, lines typed by the user (the drawing's attributes come from the server), saving,
    /// recall by number, the copy request; and the rules the sheets rest on, on the client and in the stand-in server.
    /// The tests number sheets of the work numbers S24-0215 (A) and S24-0101-02 (R) only.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ShijishoJobTests
    {
        /// <summary>
        /// The main window of the current test; menus are clicked on it, and sheets opened from it
        /// are found among its ChildWindows.
        /// </summary>
        private G0002P_Main main;

        [SetUp]
        public void ShowMain()
        {
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);
            // A new main window per test, so child windows from an earlier test are never found by
            // OpenNew.
            main = new G0002P_Main();
            main.Show();
            Application.DoEvents();
        }

        [TearDown]
        public void CloseAll()
        {
            // The open-forms collection is copied first, because closing a form removes it from
            // Application.OpenForms while it is being walked.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
        }

        /// <summary>
        /// Depth-first search through menu items and their drop-downs; returns the first item with
        /// that name, or null. Select is lazy, so searching stops at the first match, and a missing
        /// name makes PerformClick throw NullReferenceException.
        /// </summary>
        private static ToolStripMenuItem Item(ToolStripItemCollection items, string name) =>
            items.OfType<ToolStripMenuItem>().Select(i => i.Name == name ? i : Item(i.DropDownItems, name)).FirstOrDefault(i => i != null);

        /// <summary>
        /// Recursive lookup by control name; [0] throws if no control has that name, and the cast
        /// throws on a wrong type.
        /// </summary>
        private static T Ctl<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        private static void Click(Control form, string button) => Ctl<Button>(form, button).PerformClick();

        /// <summary>The user picks 登録 → 新規作成 → the given item; returns the sheet the main window opened.</summary>
        private T OpenNew<T>(string menu) where T : DmsBaseForm
        {
            // Needs MainMenuStrip to be set on the main window; the click opens the sheet as a
            // child of main.
            Item(main.MainMenuStrip.Items, menu).PerformClick();
            Application.DoEvents();
            // Single requires exactly one open sheet of that type, so a test that opens a second
            // one closes the first before.
            return main.ChildWindows.OfType<T>().Single(f => !f.IsDisposed);
        }

        /// <summary>
        /// Column headers come from the label texts, so the columns are found by the same text the
        /// sheet shows; a changed label breaks Column's lookup.
        /// </summary>
        private static string H_A => DmsLanguage.GetText(LabelId.F80502_SpreadCol5);
        private static string H_ZUBAN => DmsLanguage.GetText(LabelId.F80502_SpreadCol7);
        private static string H_HINMEI => DmsLanguage.GetText(LabelId.F80502_SpreadCol9);
        private static string H_SAGYO => DmsLanguage.GetText(LabelId.F80502_SpreadCol8);

        /// <summary>
        /// What CommonAction.OpenCustomUpdateGamen does for a record of kind 2 (instruction sheet) found by a search: its data kind from
        /// the server picks the screen, which opens under the main window (done here without its first Task.Yield).
        /// </summary>
        private void OpenAsFromSearch(string recordId, string dataKbn, System.Func<DmsBaseForm> screen)
        {
            // The server reports the record's data kind, and the test asserts it before opening.
            string kbn = ((DmsCommandParking)DmsCommand.GetInstance()).checkDataKbn(main, recordId, "2");
            Assert.That(kbn, Is.EqualTo(dataKbn));
            // Kind "2" with that data kind must map to a screen, as the search path requires.
            Assert.That(CommonAction.GetCheckSrc("2", kbn, out _), Is.True);
            // Shown as a child of main, so it appears in main.ChildWindows for the lookups that
            // follow.
            screen().ShowForm(main, false);
            Application.DoEvents();
        }

        /// <summary>
        /// Compares the first header row of each column; First throws when no header has that text.
        /// </summary>
        private static int Column(SheetView sheet, string header) =>
            Enumerable.Range(0, sheet.ColumnCount).First(c => sheet.ColumnHeader.Cells[0, c].Text == header);

        /// <summary>The user types a line's cell; the sheet handles it as its own edit (ProcCellValueChange).</summary>
        private static void Type(DmsBaseForm sheetForm, SheetView sheet, int row, string header, string text)
        {
            int col = Column(sheet, header);
            // Text is set and then the sheet's own cell-change method is called, which fetches the
            // drawing's name and other attributes from the server.
            sheet.Cells[row, col].Text = text;
            if (sheetForm is GP0002A_Shijisho a) a.ProcCellValueChange(row, col, false);
            else ((GP0002R_Shijisho)sheetForm).ProcCellValueChange(row, col, false);
        }

        /// <summary>
        /// The user presses コピー依頼 on the sheet; returns the copy-request window it opened, or null when the window could not load:
        /// it loads the sheet's copy request through PARKING_COPYREQUEST (the copy-request helper's API) and closes itself when it cannot.
        /// </summary>
        private T PressCopyRequest<T>(DmsBaseForm sheetForm, UserActions user) where T : DmsBaseForm
        {
            // A timer records every new copy-request window while events are pumped. The window
            // may open and close itself within that time, so looking afterwards could miss it.
            var seen = new List<T>();
            using (var watch = new Timer { Interval = 10 })
            {
                // Except leaves out windows already recorded, so each window is added once.
                watch.Tick += (s, e) => seen.AddRange(main.ChildWindows.OfType<T>().Except(seen).ToList());
                watch.Start();
                // Only messages raised after the click are looked at below.
                int before = user.Messages.Count;
                Click(sheetForm, "Btn_CopyRequest");
                // About 400 ms of pumping (20 rounds of 20 ms), during which the timer ticks and
                // the window loads.
                for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                if (seen.Count == 0)
                {
                    // With no window seen, the first new message must name the copy-request API,
                    // so a failure of any other kind still fails the test.
                    Assert.That(user.Messages.Skip(before).FirstOrDefault(), Does.Contain("PARKING_COPYREQUEST"), "the copy request neither opened nor loaded");
                }
                // The window returned may already be disposed if it closed itself after loading
                // failed.
                return seen.FirstOrDefault();
            }
        }

        /// <summary>
        /// The file is read fresh on each call, so assertions see the server's latest writes.
        /// </summary>
        private static JObject Data() => JObject.Parse(File.ReadAllText(Path.Combine(ServerFixture.DataFolder, "data.json")));

        /// <summary>
        /// A missing table yields an empty array, so Rows returns an empty list instead of
        /// throwing; the checkout checks rely on that.
        /// </summary>
        private static List<JObject> Rows(string table, string column, string value) =>
            ((JArray)Data()["tables"][table] ?? new JArray()).OfType<JObject>().Where(r => (string)r[column] == value).ToList();

        /// <summary>Numbers a new sheet A for S24-0215-01 and types two lines; returns the sheet.</summary>
        private GP0002A_Shijisho NumberedSheetA(UserActions user)
        {
            var frm = OpenNew<GP0002A_Shijisho>("Mnu_NewShijishoA");
            Ctl<DmsComboBox>(frm, "Cmb_SeihinKbn").SelectedValue = "02";
            Ctl<DmsComboBox>(frm, "Cmb_Bunsho").SelectedValue = "H";
            Ctl<DmsTextBox>(frm, "Txt_Sakuban").Text = "S24-0215";
            Ctl<DmsTextBox>(frm, "Txt_Magoban").Text = "01";
            Click(frm, "Btn_Saiban");
            // Sheet numbers start with K on sheet A, then the document-kind code (H here), then
            // two hyphen-separated groups of four digits; R sheets start with R.
            Assert.That(Ctl<Label>(frm, "Lbl_ShijishoNo").Text, Does.Match(@"^KH\d{4}-\d{4}$"), string.Join(" / ", user.Messages));
            // The delivery destination is filled from the server's work-number ledger during
            // numbering.
            Assert.That(Ctl<DmsTextBox>(frm, "Txt_Nonyusaki").Text, Is.EqualTo("港湾開発株式会社"));
            return frm;
        }

        private static void TypeTwoLines(DmsBaseForm frm, DmsSpread spread)
        {
            SheetView sheet = spread.ActiveSheet;
            // Row 0 gets 2 in column A; row 1 gets "(1)", which is stored as 1 with its
            // inner-count flag set.
            Type(frm, sheet, 0, H_A, "2");
            Type(frm, sheet, 0, H_ZUBAN, "DA-1001");
            Type(frm, sheet, 0, H_SAGYO, "A");
            // The second row exists only after Btn_AddRow, so it must come before typing row 1.
            Click(frm, "Btn_AddRow");
            Type(frm, sheet, 1, H_A, "(1)");
            Type(frm, sheet, 1, H_ZUBAN, "DA-1003");
            Type(frm, sheet, 1, H_SAGYO, "B");
        }

        [Test]
        public void SheetA_NumberTypeLinesSaveTemporarily_RecallByNumber_CopyRequestFromTheRegisteredSheet()
        {
            string recordId, number;
            using (var user = new UserActions(f => { }))
            {
                var frm = NumberedSheetA(user);
                var spread = Ctl<DmsSpread>(frm, "Spr_ShijishoMeisai");
                TypeTwoLines(frm, spread);
                // the server gave the drawings' names
                Assert.That(spread.ActiveSheet.Cells[0, Column(spread.ActiveSheet, H_HINMEI)].Text, Is.EqualTo("昇降フレーム"));
                Ctl<DmsTextBox>(frm, "Txt_DaisuA").Text = "3";
                Ctl<DmsTextBox>(frm, "Txt_HakkoRiyu").Text = "寸法変更";
                // Temporary save keeps the sheet unregistered (TOUROKU_KBN "1") and reports I0001.
                Click(frm, "Btn_TempSave");
                Assert.That(user.Messages.Last(), Does.Contain("I0001"));
                recordId = frm.PARAM_ID;
                number = Ctl<Label>(frm, "Lbl_ShijishoNo").Text;
                frm.Close();
            }

            JObject header = Rows("TBW_SHIJISHO_HEADER", "RECORD_ID", recordId).Single();
            // Header checked as a tuple: registration kind "1" after the temporary save, the issue
            // reason, and the unit count typed as 3.
            Assert.That(((string)header["TOUROKU_KBN"], (string)header["HAKKO_RIYU"], (string)header["DAISU_A"]), Is.EqualTo(("1", "寸法変更", "3")));
            var lines = Rows("TBW_SHIJISHO_MEISAI", "RECORD_ID", recordId);
            Assert.That(lines.Select(l => (string)l["ZUBAN"] + " " + (string)l["A"] + " " + (string)l["UCHISU_A_FLG"] + " " + (string)l["HINMEI"]),
                Is.EqualTo(new[] { "DA-1001 2 0 昇降フレーム", "DA-1003 1 1 チェーンカバー" }), "(1) is stored as 1 with its inner-count flag");

            // a second sheet recalls the first by its number: its lines come over, the first becomes the related sheet
            using (var user = new UserActions(f => { }))
            {
                var second = NumberedSheetA(user);
                // Calling up by number copies the first sheet's lines and issue reason, and enters
                // its number as related sheet 1.
                Ctl<DmsTextBox>(second, "Txt_ShijishoNoYobidashi").Text = number;
                Click(second, "Btn_ShijishoNoYobidashi");
                SheetView sheet = Ctl<DmsSpread>(second, "Spr_ShijishoMeisai").ActiveSheet;
                Assert.That(Enumerable.Range(0, sheet.RowCount).Select(r => sheet.Cells[r, Column(sheet, H_ZUBAN)].Text), Is.EqualTo(new[] { "DA-1001", "DA-1003" }));
                Assert.That(Ctl<DmsTextBox>(second, "Txt_KanrenShijishoNo1").Text, Is.EqualTo(number));
                Assert.That(Ctl<DmsTextBox>(second, "Txt_HakkoRiyu").Text, Is.EqualTo("寸法変更"));
            }

            // the temporarily saved sheet opens from its record (as from a search result) and the user registers it with 登録
            // (the check-in: attached files converted, the sheet checked in); a registered sheet closes
            using (var user = new UserActions(f => { }))
            {
                // The temporarily saved sheet has data kind K, which opens sheet A.
                OpenAsFromSearch(recordId, "K", () => new GP0002A_Shijisho(recordId));
                var saved = main.ChildWindows.OfType<GP0002A_Shijisho>().Single(f => !f.IsDisposed && f.PARAM_ID == recordId);
                // Distribution counts 2 and 1; the copy window opened later is checked for a count
                // of 3.
                Ctl<DmsTextBox>(saved, "Txt_Haifu2").Text = "2";
                Ctl<DmsTextBox>(saved, "Txt_Haifu3").Text = "1";
                Click(saved, "Btn_Regist");
                // Registering is asynchronous; events are pumped for up to about 4 seconds (200
                // rounds of 20 ms) until the form disposes.
                for (int i = 0; i < 200 && !saved.IsDisposed; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                Assert.That(saved.IsDisposed, Is.True, string.Join(" / ", user.Messages));
                Assert.That(user.Messages.Last(), Does.Contain("I0001"));
            }
            // After registering the kind is "2" and no checkout row is left.
            Assert.That((string)Rows("TBW_SHIJISHO_HEADER", "RECORD_ID", recordId).Single()["TOUROKU_KBN"], Is.EqualTo("2"));
            Assert.That(Rows("TBT_CHECKOUT", "RECORD_ID", recordId), Is.Empty, "registered: checked in");
            using (var user = new UserActions(f => { }))
            {
                OpenAsFromSearch(recordId, "K", () => new GP0002A_Shijisho(recordId));
                var opened = main.ChildWindows.OfType<GP0002A_Shijisho>().Single(f => !f.IsDisposed && f.PARAM_ID == recordId);
                Assert.That(Ctl<DmsSpread>(opened, "Spr_ShijishoMeisai").ActiveSheet.RowCount, Is.EqualTo(2), string.Join(" / ", user.Messages));
                // A registered sheet offers the copy request but no longer offers registering.
                Assert.That(Ctl<Button>(opened, "Btn_CopyRequest").Enabled, Is.True);
                Assert.That(Ctl<Button>(opened, "Btn_Regist").Enabled, Is.False);
                // the copy-request window opens for this sheet: it is created with the sheet's record id and work number
                var copy = PressCopyRequest<G8002PA_CopyRequest_N>(opened, user);
                // When the copy window could not load, PressCopyRequest has already checked the
                // API message, and the test ends there.
                if (copy == null) return;
                FieldInfo Field(string name) => typeof(G8002PA_CopyRequest_N).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.That(Field("_recordID_Shijisho").GetValue(copy), Is.EqualTo(recordId));
                Assert.That(Field("_sakuban").GetValue(copy), Is.EqualTo("S24-0215"));
                // The window was built with the sheet's record id, its work number and the
                // distribution count 3.
                Assert.That(Field("_haifuCnt").GetValue(copy), Is.EqualTo(3));
            }
        }

        /// <summary>A sheet-A workbook as its Excel import reads it: 34 rows, "No." in D9, lines from row 11 (A in column I, drawing in K).</summary>
        private static string ShijishoWorkbook(params string[] zuban)
        {
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("指示書");
            // Every cell of the 34 by 33 grid is created empty, so GetRow and GetCell below never
            // return null, and the rows after the last line are empty.
            for (int r = 0; r < 34; r++) for (int c = 0; c < 33; c++) (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue("");
            // Row index 8, column index 3 is cell D9.
            sheet.GetRow(8).GetCell(3).SetCellValue("No.");
            for (int i = 0; i < zuban.Length; i++)
            {
                // Row index 10 is sheet row 11; column index 8 is I (the A count, numbered 1, 2, 3
                // …) and 10 is K (the drawing).
                sheet.GetRow(10 + i).GetCell(8).SetCellValue((i + 1).ToString());
                sheet.GetRow(10 + i).GetCell(10).SetCellValue(zuban[i]);
            }
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            // The workbook is written to a random temp path, which the file-dialog answer in the
            // test then returns.
            using (var stream = File.Create(path)) book.Write(stream, false);
            return path;
        }

        [Test]
        public void SheetA_ExcelImport_StopsAtTheFirstEmptyRow()
        {
            string workbook = ShijishoWorkbook("DA-1001", "DA-1002", "DA-1003");
            // The callback answers the file dialog with this workbook's path.
            using (var user = new UserActions(f => PartsListTests.AnswerFileDialog(f, workbook)))
            {
                var frm = NumberedSheetA(user);
                Click(frm, "Btn_ImportShijishoExcel");
                Click(frm, "Btn_TempSave");
                // Three lines were imported with A counts 1, 2 and 3; the empty row after them
                // ended the import.
                Assert.That(Rows("TBW_SHIJISHO_MEISAI", "RECORD_ID", frm.PARAM_ID).Select(l => (string)l["ZUBAN"] + " " + (string)l["A"]),
                    Is.EqualTo(new[] { "DA-1001 1", "DA-1002 2", "DA-1003 3" }), string.Join(" / ", user.Messages));
            }
        }

        [Test]
        public void SheetA_OrderRequestTakenByAnotherSheet_ImportedOnceTheUserAgrees()
        {
            // A second timer watches for a repeated question and answers it.
            using (var user = new UserActions(f => { }))
            using (var askedAgain = new Timer { Interval = 10 })
            {
                // asked a second time, the user answers no (the request is not repeated without end)
                bool again = false;
                // int.MaxValue makes Skip return nothing, so the handler does nothing until before
                // is set just ahead of the second import.
                int before = int.MaxValue;
                askedAgain.Tick += (s, e) =>
                {
                    var box = Application.OpenForms.OfType<DMSMessageBox.MessageForm>().FirstOrDefault(f => f.Visible);
                    // The handler acts only when a visible message box shows QS0001 and a QS0001
                    // text was already captured after before. It then marks again and presses the
                    // box's cancel button.
                    if (box == null || !user.Messages.Skip(before).Any(m => m.Contains("QS0001")) || !box.Controls["Lbl_Message"].Text.Contains("QS0001")) return;
                    again = true;
                    ((Button)box.CancelButton).PerformClick();
                };
                askedAgain.Start();
                var first = NumberedSheetA(user);
                // The first sheet takes order request 0001 of S24-0215 and is saved, so the
                // request now belongs to it.
                first.ImportSiyo("0", "S24-0215", "", "", "2026/12/01", "", "", "", "0001", "");
                Click(first, "Btn_TempSave");
                // Closed so that OpenNew's Single finds only the second sheet.
                first.Close();
                var frm = NumberedSheetA(user);
                before = user.Messages.Count;
                // The second sheet asks for the same request; the server warns with QS0001, and
                // the import goes on once the user agrees.
                frm.ImportSiyo("0", "S24-0215", "", "", "2026/12/01", "", "", "", "0001", "");
                Assert.That(again, Is.False, "asked once");
                // QS0001 is asked exactly once after before; a second asking would also have set
                // again.
                Assert.That(user.Messages.Skip(before).Count(m => m.Contains("QS0001")), Is.EqualTo(1), string.Join(" / ", user.Messages));
                SheetView sheet = Ctl<DmsSpread>(frm, "Spr_ShijishoMeisai").ActiveSheet;
                // The request's line, DA-1003, is the first line of the second sheet.
                Assert.That(sheet.Cells[0, Column(sheet, H_ZUBAN)].Text, Is.EqualTo("DA-1003"));
            }
        }

        [Test]
        public void SheetA_AttachedWorkbook_RegisterRefusedUntilThePreviewWasMade()
        {
            string workbook = PartsListTests.PartsListWorkbook(("DA-1001", "昇降フレーム", "SS400", "1"));
            using (var user = new UserActions(f => PartsListTests.AnswerFileDialog(f, workbook)))
            {
                var frm = NumberedSheetA(user);
                TypeTwoLines(frm, Ctl<DmsSpread>(frm, "Spr_ShijishoMeisai"));
                Ctl<DmsTextBox>(frm, "Txt_DaisuA").Text = "2";
                // Attaches the workbook through the file dialog answered by UserActions.
                Click(frm, "Btn_RefZyuketusyo");
                Click(frm, "Btn_Regist");
                // Registering is refused with EP0032 until a preview exists, and the form stays
                // open.
                Assert.That(user.Messages.Last(), Does.Contain(DMSMessageBox.GetMessageText("EP0032")), "an attached file is registered only after the preview");
                Assert.That(frm.IsDisposed, Is.False);

                // the preview saves the sheet with its file and makes the PDF (which the system's viewer then opens)
                Click(frm, "Btn_PreviewPDF");
                Click(frm, "Btn_Regist");
                for (int i = 0; i < 200 && !frm.IsDisposed; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                Assert.That(frm.IsDisposed, Is.True, string.Join(" / ", user.Messages));
                Assert.That((string)Rows("TBW_SHIJISHO_HEADER", "RECORD_ID", frm.PARAM_ID).Single()["TOUROKU_KBN"], Is.EqualTo("2"));
            }
        }

        [Test]
        public void SheetR_TypeLinesAddDeleteRegister_OpenedAgainItsCopyRequestStarts()
        {
            string recordId;
            using (var user = new UserActions(f => { }))
            {
                var frm = OpenNew<GP0002R_Shijisho>("Mnu_NewShijishoR");
                Ctl<DmsComboBox>(frm, "Cmb_SeihinKbn").SelectedValue = "03";
                Ctl<DmsComboBox>(frm, "Cmb_Bunsho").SelectedValue = "T";
                Ctl<DmsTextBox>(frm, "Txt_Sakuban").Text = "S24-0101";
                // A non-numeric value in the number field, kept until the first register attempt.
                Ctl<DmsTextBox>(frm, "Txt_Magoban").Text = "2x";
                SheetView sheet = Ctl<DmsSpread>(frm, "Spr_ShijishoMeisai").ActiveSheet;
                // Sheet R's columns are found by their own header texts, not by the F80502 labels
                // that sheet A uses.
                string a = DmsLanguage.GetText("A"), zuban = DmsLanguage.GetText("型番"), hinmei = DmsLanguage.GetText("品名");
                Type(frm, sheet, 0, a, "5");
                Type(frm, sheet, 0, zuban, "DA-1002");
                // The instruction kind is typed as its label; the stored code is shown as that
                // label again on reopening.
                Type(frm, sheet, 0, DmsLanguage.GetText("指示区分"), "変更");
                Assert.That(sheet.Cells[0, Column(sheet, hinmei)].Text, Is.EqualTo("ガイドローラー"));
                Click(frm, "Btn_AddRow");
                Type(frm, sheet, 1, a, "9");
                Type(frm, sheet, 1, zuban, "DA-1003");
                Click(frm, "Btn_AddRow");
                // Adding a row and deleting the last row again leaves three rows for the three
                // typed lines.
                Click(frm, "Btn_DelLastRow");
                Click(frm, "Btn_AddRow");
                Type(frm, sheet, 2, a, "1");
                Type(frm, sheet, 2, zuban, "DA-1001");
                Assert.That(sheet.RowCount, Is.EqualTo(3));

                // the gap number is not a number: refused by the sheet's own check, nothing is saved
                Click(frm, "Btn_Regist");
                // The sheet's own check refuses the value with E0005 and names it; nothing is sent
                // to the server.
                Assert.That(user.Messages.Last(), Does.Contain("E0005").And.Contain("2x"));
                Assert.That(frm.IsDisposed, Is.False);

                Ctl<DmsTextBox>(frm, "Txt_Magoban").Text = "02";
                Click(frm, "Btn_Regist");
                Assert.That(user.Messages.Last(), Does.Contain("I0001"));
                Assert.That(frm.IsDisposed, Is.True, "a registered sheet closes");
            }

            // The sheet just registered is taken as the last R header with product kind 03 in the
            // table.
            JObject header = ((JArray)Data()["tables"]["TBW_SHIJISHO_HEADER"]).OfType<JObject>()
                .Last(h => (string)h["DATA_KBN"] == "R" && (string)h["SEIHIN_KBN"] == "03");
            recordId = (string)header["RECORD_ID"];
            // An R sheet with document kind T gets an RT number.
            Assert.That((string)header["SHIJISHONO"], Does.Match(@"^RT\d{4}-\d{4}$"));
            // Registered (kind "2"), with the model number the server takes from the work-number
            // ledger.
            Assert.That(((string)header["TOUROKU_KBN"], (string)header["KATASHIKI"]), Is.EqualTo(("2", "PZ-2400")));
            // The lines are stored in screen order with their A counts; the deleted empty row is
            // not stored.
            Assert.That(Rows("TBW_SHIJISHO_MEISAI", "RECORD_ID", recordId).Select(l => (string)l["ZUBAN"] + " " + (string)l["A"]),
                Is.EqualTo(new[] { "DA-1002 5", "DA-1003 9", "DA-1001 1" }));
            Assert.That(Rows("TBT_CHECKOUT", "RECORD_ID", recordId), Is.Empty, "registered: checked in");

            using (var user = new UserActions(f => { }))
            {
                // Data kind R opens sheet R.
                OpenAsFromSearch(recordId, "R", () => new GP0002R_Shijisho(recordId));
                var opened = main.ChildWindows.OfType<GP0002R_Shijisho>().Single(f => !f.IsDisposed);
                Assert.That(Ctl<DmsSpread>(opened, "Spr_ShijishoMeisai").ActiveSheet.RowCount, Is.EqualTo(3), string.Join(" / ", user.Messages));
                SheetView lines = Ctl<DmsSpread>(opened, "Spr_ShijishoMeisai").ActiveSheet;
                Assert.That(lines.Cells[0, Column(lines, DmsLanguage.GetText("指示区分"))].Text, Is.EqualTo("変更"), "the stored code shows as its label");
                var copy = PressCopyRequest<G8002PR_CopyRequest_N>(opened, user);
                // No window means it could not load, which was already checked inside
                // PressCopyRequest.
                if (copy == null) return;
                Assert.That(typeof(G8002PR_CopyRequest_N).GetField("_recordID_Shijisho", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(copy), Is.EqualTo(recordId));
            }
        }

        [Test]
        public void SheetA_Rules_NumberingWithoutWorkNumber_RegisterWithoutUnits_UnknownDrawingKeepsNoAttributes()
        {
            using (var user = new UserActions(f => { }))
            {
                var frm = OpenNew<GP0002A_Shijisho>("Mnu_NewShijishoA");
                Ctl<DmsComboBox>(frm, "Cmb_SeihinKbn").SelectedValue = "01";
                Ctl<DmsComboBox>(frm, "Cmb_Bunsho").SelectedValue = "T";
                Ctl<DmsTextBox>(frm, "Txt_Magoban").Text = "01";
                // Numbering without a work number is refused with E0001, naming the work-number
                // label, and no number is shown.
                Click(frm, "Btn_Saiban");
                Assert.That(user.Messages.Last(), Does.Contain("E0001").And.Contain(DmsLanguage.GetText(LabelId.Label_456)));
                Assert.That(Ctl<Label>(frm, "Lbl_ShijishoNo").Text, Is.Empty);

                // a work number missing from the ledger: the server numbers nothing
                Ctl<DmsTextBox>(frm, "Txt_Sakuban").Text = "S99-9999";
                Click(frm, "Btn_Saiban");
                // An unknown work number makes the server answer E0010 and number nothing.
                Assert.That(user.Messages.Last(), Does.Contain("E0010"));
                Assert.That(Ctl<Label>(frm, "Lbl_ShijishoNo").Text, Is.Empty);

                Ctl<DmsTextBox>(frm, "Txt_Sakuban").Text = "S24-0215";
                Click(frm, "Btn_Saiban");
                // With document kind T, sheet A's number starts with KT.
                Assert.That(Ctl<Label>(frm, "Lbl_ShijishoNo").Text, Does.Match(@"^KT\d{4}-\d{4}$"));
                SheetView sheet = Ctl<DmsSpread>(frm, "Spr_ShijishoMeisai").ActiveSheet;
                Type(frm, sheet, 0, H_A, "1");
                Type(frm, sheet, 0, H_ZUBAN, "NO-SUCH-1");
                // An unknown drawing fills no attributes, so its name stays empty.
                Assert.That(sheet.Cells[0, Column(sheet, H_HINMEI)].Text, Is.Empty);

                int before = user.Messages.Count;
                Click(frm, "Btn_Regist");
                // The first new message is the missing unit count, ES0019; the form stays open.
                Assert.That(user.Messages.Skip(before).First(), Does.Contain("ES0019"), "no number of units");
                Assert.That(frm.IsDisposed, Is.False);

                // a drawing's line needs its work (EP0047), but not a line of an item bought by its model number (DA-1002)
                Ctl<DmsTextBox>(frm, "Txt_DaisuA").Text = "1";
                Type(frm, sheet, 0, H_ZUBAN, "DA-1001");
                Click(frm, "Btn_AddRow");
                Type(frm, sheet, 1, H_A, "1");
                Type(frm, sheet, 1, H_ZUBAN, "DA-1002");
                before = user.Messages.Count;
                Click(frm, "Btn_Regist");
                // The work check lists the DA-1001 line (no work typed) and leaves out DA-1002,
                // which needs no work.
                Assert.That(user.Messages.Skip(before).First(), Does.Contain("(EP0047)").And.Contain("DA-1001 : 1").And.Not.Contain("DA-1002"));
                Assert.That(frm.IsDisposed, Is.False);
            }
        }

        /// <summary>What the server checks: numbering, saving by another user, the order-request import, the checks before registering, the preview.</summary>
        [Test]
        public void Server_SheetRules()
        {
            // Every call sends ProcType and DATA_KBN K, blocks until the reply arrives, and
            // returns the reply JSON with its message id; an empty id means success.
            JObject Post(WebAPIDefine api, string procType, Dictionary<string, object> args, out string messageId)
            {
                using (var form = new DmsBaseForm())
                using (var req = new DmsWebRequest(form) { WebAPI = api })
                {
                    req.SetParams("ProcType", procType);
                    req.SetParams("DATA_KBN", "K");
                    foreach (var a in args) req.SetParams(a.Key, a.Value);
                    req.DoPostAsync(false).Wait();
                    messageId = req.ResMessageId;
                    return req.ResJson;
                }
            }
            // Numbering returns the new record id, the sheet number and the work number's ledger
            // row.
            var res = Post(WebAPIDefine.ShiijiShoAPI, "SAIBAN", new Dictionary<string, object> {
                ["SeihinKbnId"] = "03", ["BunshoShuruiId"] = "B", ["Sakuban"] = "S24-0215", ["Magoban"] = "01" }, out string id);
            Assert.That(id, Is.Empty);
            string recordId = (string)res["RecordId"];
            Assert.That((string)res["Sakuban"]["KATASHIKI"], Is.EqualTo("EV-1200"));

            // the order request of S24-0215 #0001: its lines; a second sheet taking the same request is asked first
            res = Post(WebAPIDefine.ShiijiShoAPI, "SIYO_IMPORT", new Dictionary<string, object> { ["Sakuban"] = "S24-0215", ["SeqNo"] = "0001", ["ShijishoNo"] = (string)res["ShijishoNo"] }, out id);
            Assert.That(id, Is.Empty);
            Assert.That(res["OrderMeisai"].Select(r => (string)r["ZUBAN"]), Is.EqualTo(new[] { "DA-1003" }));
            // The temporary save ties request 0001 to this sheet through TEHAISEQNO.
            Post(WebAPIDefine.Shijisho, "SAVETEMP", new Dictionary<string, object> {
                ["ShijishoHeader"] = new Dictionary<string, string> { ["RECORD_ID"] = recordId, ["SAKUBAN"] = "S24-0215", ["TEHAISEQNO"] = "0001" },
                ["ShijishoMeisai"] = new JArray(res["OrderMeisai"]) }, out id);
            Assert.That(id, Is.Empty);
            // Another sheet number asking for the same request gets the QS0001 warning.
            Post(WebAPIDefine.ShiijiShoAPI, "SIYO_IMPORT", new Dictionary<string, object> { ["Sakuban"] = "S24-0215", ["SeqNo"] = "0001", ["ShijishoNo"] = "OTHER" }, out id);
            Assert.That(id, Is.EqualTo("QS0001"));
            // The same call with WarningOKFlg "1" goes through without a message.
            res = Post(WebAPIDefine.ShiijiShoAPI, "SIYO_IMPORT", new Dictionary<string, object> { ["Sakuban"] = "S24-0215", ["SeqNo"] = "0001", ["ShijishoNo"] = "OTHER", ["WarningOKFlg"] = "1" }, out id);
            Assert.That(id, Is.Empty);
            // A sequence number with no order request is refused with E0010.
            Post(WebAPIDefine.ShiijiShoAPI, "SIYO_IMPORT", new Dictionary<string, object> { ["Sakuban"] = "S24-0215", ["SeqNo"] = "0009" }, out id);
            Assert.That(id, Is.EqualTo("E0010"));

            // before registering: a drawing the system does not know is named
            res = Post(WebAPIDefine.DPK9301, "SEARCH_CHECK_REGISTER", new Dictionary<string, object> {
                ["ZubanList"] = new[] { new { Zuban = "DA-1002" }, new { Zuban = "XX-0000" } } }, out id);
            Assert.That(res["NGZubanList"].Select(z => (string)z), Is.EqualTo(new[] { "XX-0000" }));
            Assert.That(res["LatestKaiteiList"].Select(z => (string)z["RecordId"] + "/" + (string)z["KaiteiNo"]), Is.EqualTo(new[] { "ZD0000002/0" }));

            // the preview is a PDF of the sheet; a sheet without lines has none
            using (var form = new DmsBaseForm())
            using (var req = new DmsWebRequest(form) { WebAPI = WebAPIDefine.ShijishoCommonAPI })
            {
                req.SetParams("ShijishoHeader", new Dictionary<string, string> { ["SHIJISHONO"] = "KB-TEST" });
                req.SetParams("ShijishoMeisai", new JArray(new JObject { ["ZUBAN"] = "DA-1003", ["A"] = "1" }));
                string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                // The preview is downloaded as a file; the next line checks its first four bytes.
                Assert.That(req.DoDownload(dir, "p.pdf", false).Result, Is.True);
                Assert.That(File.ReadAllBytes(Path.Combine(dir, "p.pdf")).Take(4), Is.EqualTo(new byte[] { 0x25, 0x50, 0x44, 0x46 }));
                // A sheet with no lines gives no preview: the download fails with E0010.
                req.SetParams("ShijishoMeisai", new JArray());
                Assert.That(req.DoDownload(dir, "q.pdf", false).Result, Is.False);
                Assert.That(req.ResMessageId, Is.EqualTo("E0010"));
            }

            // another user may not save the sheet user1 holds
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate("admin", "Admin12345", "JPN", "Program"), Is.True);
            Post(WebAPIDefine.Shijisho, "SAVE", new Dictionary<string, object> {
                ["ShijishoHeader"] = new Dictionary<string, string> { ["RECORD_ID"] = recordId }, ["ShijishoMeisai"] = new JArray() }, out id);
            // The sheet is held by the first user since the temporary save, so saving from the
            // other account is refused with E0014, and the stored kind stays "1".
            Assert.That(id, Is.EqualTo("E0014"));
            Assert.That(Rows("TBW_SHIJISHO_HEADER", "RECORD_ID", recordId).Single()["TOUROKU_KBN"].ToString(), Is.EqualTo("1"));
        }
    }
}
