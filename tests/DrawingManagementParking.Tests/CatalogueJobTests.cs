/*
 * Drives the Parking windows end to end under NUnit on an STA thread. Each test logs in through
 * UserInfoParking, opens a real form and fills its spread or text boxes. Clicks and file drops are
 * raised by calling the protected Windows Forms handlers through reflection. A test then usually
 * logs in as a second user and checks through DmsCommand, DmsRecordFile or a reopened window what
 * the server kept. Record ids and checkout state therefore carry across the two logins inside one
 * test: a record the first user still holds makes the second user's checkout or upload fail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Form;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>Numbering with check-in (G0005P_SaibanToroku, J6), the drawing catalogue (G8008P_Mokuroku, J16), related files and the check-in with PDF conversion (UcUploadAddedFiles, DmsCheckInUpload_Parking, J17).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CatalogueJobTests
    {
        /// <summary>
        /// Runs before every test, so any form that numbers a record or calls
        /// DmsCommand.GetInstance finds the Parking command object and the numbering API already in
        /// place.
        /// </summary>
        [SetUp]
        public void SetApis()
        {
            // as Program.Main sets them
            CustomWebAPI.G0005_Saiban = WebAPIDefine.API_COMMON_107;
            DmsCommand.SetInstance(new DmsCommandParking());
        }

        /// <summary>
        /// A new UserInfoParking replaces the global instance before each login, so switching from
        /// admin to user1 inside a test authenticates on a fresh object. A refused password fails
        /// the test at once rather than later in a form.
        /// </summary>
        private static void Login(string userId, string password)
        {
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program"), Is.True);
        }

        /// <summary>
        /// Each call writes into its own random folder under the temp path. Two files with the same
        /// name never collide, and the name a form shows is exactly name. The folders are not
        /// removed afterwards.
        /// </summary>
        private static string LocalFile(string name, byte[] bytes)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Takes the first column whose header text in header row 0 equals header.
        /// DefaultIfEmpty(-1) turns no match into -1, which the pattern rejects, so an
        /// AssertionException lists every header text. Example: with headers ID, *品名, *図番,
        /// Column(sheet, "*図番") gives 2.
        /// </summary>
        private static int Column(SheetView sheet, string header) =>
            Enumerable.Range(0, sheet.ColumnCount).Where(c => sheet.ColumnHeader.Cells[0, c].Text == header).DefaultIfEmpty(-1).First() is int i && i >= 0 ? i
                : throw new AssertionException(header + " not in " + string.Join(",", Enumerable.Range(0, sheet.ColumnCount).Select(c => sheet.ColumnHeader.Cells[0, c].Text)));

        /// <summary>The user clicks a cell of the spread (a button cell raises ButtonClicked).</summary>
        private static void ClickCell(DmsSpread spread, int row, int column)
        {
            // Pending window messages are handled first. DmsSpread draws through its first child
            // DataGridView, and the protected OnCellContentClick is invoked on it.
            // DataGridViewCellEventArgs takes the column index before the row, the reverse of this
            // method's parameters.
            Application.DoEvents();
            DataGridView grid = spread.Controls.OfType<DataGridView>().First();
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        /// <summary>
        /// Raises only OnDragDrop, with a FileDrop DataObject holding the paths as a drop from the
        /// file manager would. No DragEnter or DragOver runs, so only the target's DragDrop handler
        /// sees the files.
        /// </summary>
        private static void Drop(Control target, params string[] files) =>
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] {
                new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });

        [Test]
        public void SaibanTorokuParking_NumbersTwoRows_CheckInAllRegistersThemWithTheirFile()
        {
            Login("admin", "Admin12345");
            var frm = new G0005P_SaibanToroku { prmZokuseiGroupId = "G002" }; // 部品図面 (BH-): the PK- numbers are SaibanWindowsTests'
            string[] ids;
            using (var user = new UserActions(f => { }))
            {
                frm.Show();
                var spread = (DmsSpread)frm.Controls.Find("Spd_SaibanList", true)[0];
                SheetView sheet = spread.ActiveSheet;
                spread.ContextMenuStrip.Items[6].PerformClick(); // 行追加
                // The next test fills row 0 without adding any, so the form opens with one row,
                // and 行追加 makes it two.
                Assert.That(sheet.RowCount, Is.EqualTo(2));
                // The button columns are found by their DmsLanguage texts, so the lookup follows
                // the language set at login.
                int hinmei = Column(sheet, "*品名"), zuban = Column(sheet, "*図番"), saiban = Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_10));
                sheet.Cells[0, hinmei].Text = "ゲート";
                sheet.Cells[1, hinmei].Text = "支柱";
                // Clicking each row's numbering button cell asks the server for a number, and the
                // number is written into that row's 図番 cell. The assertions need a BH- number for
                // row 0 and a different number for row 1.
                ClickCell(spread, 0, saiban);
                ClickCell(spread, 1, saiban);
                // UserActions collects every message the form shows. An empty list means neither
                // numbering click was refused.
                Assert.That(user.Messages, Is.Empty);
                string first = sheet.Cells[0, zuban].Text, second = sheet.Cells[1, zuban].Text;
                Assert.That(first, Does.StartWith("BH-"));
                Assert.That(second, Is.Not.Empty.And.Not.EqualTo(first));

                // The local file is named after row 0's new drawing number. The next assertion
                // expects the drop to place that name in row 0's file column.
                string local = LocalFile(first + ".pdf", new byte[] { 1, 5, 9 });
                Drop(spread, local);
                Assert.That(sheet.Cells[0, Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_110))].Text, Is.EqualTo(first + ".pdf"));
                sheet.Cells[0, Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_82))].Value = "01";
                // Column 0 holds the record ids. They are kept because the form goes away and the
                // second login looks the records up by id.
                ids = new[] { sheet.Cells[0, 0].Text, sheet.Cells[1, 0].Text };
                ((Button)frm.Controls.Find("Btn_CheckinAll", true)[0]).PerformClick();
                // A successful check-in of all rows closes or hides the form. Otherwise the
                // collected messages become the failure text.
                Assert.That(frm.IsDisposed || !frm.Visible, Is.True, string.Join(" / ", user.Messages));
            }

            // both are registered and checked in (another user may check them out); the first holds its file
            Login("user1", "User1Pass01");
            using (var form = new DmsBaseForm())
            {
                // GetCurrentInfo gives one row per registered id, so a count of 2 shows that both
                // numbered rows were registered.
                Assert.That(DmsCommand.GetInstance().GetCurrentInfo(form, ids, false).Select(r => r.RECORD_NAME).ToList(), Has.Count.EqualTo(2));
                Assert.That(DmsCommand.GetInstance().ProcCheckout(form, new[] { ids[0] }, false), Is.True, "checked in, so another user may check it out");
                var main = new DmsRecordFile { RECORD_ID = ids[0] };
                // DowonloadSaveTo saves the record's main file under Hidden_FilePath and
                // Hidden_FileName. The bytes 1, 5, 9 show it is the file dropped on row 0.
                Assert.That(main.DowonloadSaveTo(form, false), Is.True);
                Assert.That(File.ReadAllBytes(Path.Combine(main.Hidden_FilePath, main.Hidden_FileName)), Is.EqualTo(new byte[] { 1, 5, 9 }));
            }
        }

        [Test]
        public void SaibanTorokuParking_FileWithoutDrawingKind_IsRefusedBeforeUpload()
        {
            Login("admin", "Admin12345");
            var frm = new G0005P_SaibanToroku { prmZokuseiGroupId = "G002" }; // 部品図面 (BH-): the PK- numbers are SaibanWindowsTests'
            string recordId;
            using (var user = new UserActions(f => { }))
            {
                frm.Show();
                var spread = (DmsSpread)frm.Controls.Find("Spd_SaibanList", true)[0];
                SheetView sheet = spread.ActiveSheet;
                sheet.Cells[0, Column(sheet, "*品名")].Text = "カバー";
                ClickCell(spread, 0, Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_10)));
                recordId = sheet.Cells[0, 0].Text;
                Drop(spread, LocalFile(sheet.Cells[0, Column(sheet, "*図番")].Text + ".pdf", new byte[] { 2 }));
                ClickCell(spread, 0, Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_74))); // the row's check-in, no drawing kind chosen
                // Single requires exactly one message, which must be the E0002 refusal. It also
                // shows the row's check-in stopped before any upload message.
                Assert.That(user.Messages.Single(), Does.Contain("E0002"));
                using (var form = new DmsBaseForm())
                {
                    Assert.That(new DmsRecordFile { RECORD_ID = recordId }.DowonloadSaveTo(form, false), Is.False, "nothing uploaded");
                }
                // Numbering alone leaves the record checked out by admin. The refused check-in
                // must not release it, which the checkout by user1 below relies on.
                frm.Close();
            }
            Login("user1", "User1Pass01");
            using (var form = new DmsBaseForm())
            {
                Assert.That(DmsCommand.GetInstance().ProcCheckout(form, new[] { recordId }, false), Is.False, "still checked out by admin");
            }
        }

        /// <summary>
        /// Searches all descendants and takes the first control with the name. A missing name
        /// throws on the index, and a control of another type throws on the cast.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        private static void Click(Control form, string name) => Find<Button>(form, name).PerformClick();

        /// <summary>The main window after a login, as Program shows it.</summary>
        private static G0002P_Main ShowMain(string userId, string password)
        {
            Login(userId, password);
            var main = new G0002P_Main();
            main.Show();
            // Lets the main window handle its start-up messages before a test uses its menu.
            Application.DoEvents();
            return main;
        }

        /// <summary>登録 → 新規作成 → 図面目録 on the main window: the catalogue window it opens.</summary>
        private static G8008P_Mokuroku OpenNewMokuroku(G0002P_Main main)
        {
            // A local recursive search that walks the menu tree depth first and returns
            // Mnu_NewMokuroku at any depth. Items that are not ToolStripMenuItem, such as
            // separators, are skipped. If nothing matches, the result is null and PerformClick
            // throws.
            ToolStripMenuItem Find(ToolStripItemCollection items) => items.OfType<ToolStripMenuItem>()
                .Select(i => i.Name == "Mnu_NewMokuroku" ? i : Find(i.DropDownItems)).FirstOrDefault(i => i != null);
            Find(main.MainMenuStrip.Items).PerformClick();
            Application.DoEvents();
            // Application.OpenForms keeps opening order, so Last takes the newest catalogue
            // window, even if an earlier one is still open.
            return Application.OpenForms.OfType<G8008P_Mokuroku>().Last();
        }

        /// <summary>A new catalogue from the main window's menu, its fields filled and numbered.</summary>
        private static G8008P_Mokuroku NewNumberedMokuroku(G0002P_Main main, string kanriBangou, string sakuban, string bukken)
        {
            // The fields are filled before Btn_Saiban because numbering with an empty 管理番号 is
            // refused with E0001, as the required-number test shows.
            var frm = OpenNewMokuroku(main);
            Find<TextBox>(frm, "Txt_KanriBangou").Text = kanriBangou;
            Find<TextBox>(frm, "Txt_Sakuban").Text = sakuban;
            Find<TextBox>(frm, "Txt_BukkenNm").Text = bukken;
            Click(frm, "Btn_Saiban");
            return frm;
        }

        [Test]
        public void Mokuroku_NumbersFindsTheJobsSheetsSavesAndChecksInWithItsPdf()
        {
            string recordId, no;
            using (var user = new UserActions(f => { }))
            using (var main = ShowMain("admin", "Admin12345"))
            {
                var frm = NewNumberedMokuroku(main, "KB-T16", "j99001", "試験物件");
                no = Find<Label>(frm, "Lbl_MokurokuNo").Text;
                // After numbering, PARAM_ID holds the new record's id. The second user reopens the
                // window with this id.
                recordId = frm.PARAM_ID;
                Assert.That(no, Does.StartWith("MK-"));
                Find<TextBox>(frm, "Txt_Tokki").Text = "門扉図と一緒に納品";
                // The related file is only added to the control's list here. The reopened window
                // later shows it as uploaded.
                Find<UcUploadAddedFiles>(frm, "ucUploadAddedFiles").addKanrenFile(new[] { LocalFile("工程表.xlsx", new byte[] { 2 }) });

                Click(frm, "Btn_SearchSijisho");
                SheetView sheet = Find<DmsSpread>(frm, "Spr_ShijisyoList").ActiveSheet;
                // 作番 was typed as j99001, yet both sheets found carry J99001. The search therefore
                // matches the number regardless of its case.
                Assert.That(Enumerable.Range(0, sheet.RowCount).Select(r => sheet.Cells[r, 0].Text), Is.EqualTo(new[] { "KS1-J99001-01-001", "KS1-J99001-01-002" }));

                Click(frm, "Btn_Save");
                // Single throws unless exactly one message contains I0001. Comparing the whole
                // list with that one message also rules out any other message.
                Assert.That(user.Messages, Is.EqualTo(new[] { user.Messages.Single(m => m.Contains("I0001")) }), "saved");
                Click(frm, "Btn_CheckIn");
                // Once checked in, the window turns read only, so Save is disabled.
                Assert.That(Find<Button>(frm, "Btn_Save").Enabled, Is.False, "read only after the check-in " + string.Join(" / ", user.Messages));
                frm.Close();
            }

            // another user opens it: what was saved, read only; its main file is the catalogue's PDF
            using (var user = new UserActions(f => { }))
            using (var main = ShowMain("user1", "User1Pass01"))
            {
                // The window is reopened by record id as user1, with no menu involved. Every field
                // asserted below must come from what admin saved.
                var again = new G8008P_Mokuroku(recordId);
                again.Show();
                Assert.That(user.Messages, Is.Empty);
                Assert.That(Find<Label>(again, "Lbl_MokurokuNo").Text, Is.EqualTo(no));
                Assert.That(Find<TextBox>(again, "Txt_BukkenNm").Text, Is.EqualTo("試験物件"));
                Assert.That(Find<TextBox>(again, "Txt_Tokki").Text, Is.EqualTo("門扉図と一緒に納品"));
                Assert.That(Find<DmsSpread>(again, "Spr_ShijisyoList").ActiveSheet.RowCount, Is.EqualTo(2));
                Assert.That(Find<UcUploadAddedFiles>(again, "ucUploadAddedFiles").AllRows.Rows.Cast<DataRow>().Select(r => r["FILE_NAME_DISP"].ToString()),
                    Is.EqualTo(new[] { "工程表.xlsx" }), "the related file 登録 uploaded");
                Assert.That(Find<Button>(again, "Btn_CheckIn").Enabled, Is.False);
                again.Close();
            }
            // This runs after the main window is disposed but still under user1's login.
            using (var form = new DmsBaseForm())
            {
                var main = new DmsRecordFile { RECORD_ID = recordId };
                Assert.That(main.DowonloadSaveTo(form, false), Is.True);
                // The record's main file is the catalogue number plus .pdf. The first four bytes
                // match the PDF file header, so a PDF was produced from the catalogue rather than
                // taken from the related xlsx.
                Assert.That(main.Hidden_FileName, Is.EqualTo(no + ".pdf"));
                Assert.That(File.ReadAllBytes(Path.Combine(main.Hidden_FilePath, main.Hidden_FileName)).Take(4), Is.EqualTo(new byte[] { 0x25, 0x50, 0x44, 0x46 }));
            }
        }

        [Test]
        public void Mokuroku_RequiredNumberAndKnownManagementNumbersAreChecked()
        {
            using (var user = new UserActions(f => { }))
            using (var main = ShowMain("admin", "Admin12345"))
            {
                var frm = OpenNewMokuroku(main);
                Click(frm, "Btn_Save"); // not numbered yet: 目録番号が登録されていません。
                Click(frm, "Btn_Saiban"); // 管理番号 empty: 管理番号を入力してください。
                Assert.That(Find<Label>(frm, "Lbl_MokurokuNo").Text, Is.Empty);
                // Each message is reduced to its code, and the order matters: Save runs first and
                // gives E0106 (not numbered), then Saiban gives E0001 (管理番号 empty). The label
                // staying empty shows that no number was issued.
                Assert.That(user.Messages.Select(m => m.Contains("E0106") ? "E0106" : m.Contains("E0001") ? "E0001" : m), Is.EqualTo(new[] { "E0106", "E0001" }));
                frm.Close();

                // Cleared so that the second half counts only its own messages.
                user.Messages.Clear();
                frm = NewNumberedMokuroku(main, "KB-T16E", "J99002", "確認物件");
                Find<TextBox>(frm, "Txt_DenkiKanriNo").Text = "NO-SUCH-DRAWING";
                Click(frm, "Btn_Save"); // 対象のデータがありません。
                Assert.That(user.Messages.Single(), Does.Contain("E0010"));
                // The id is read after the refused save. It still names the record that numbering
                // created.
                string recordId = frm.PARAM_ID;
                frm.Close();
                using (var again = new G8008P_Mokuroku(recordId))
                {
                    again.Show();
                    // 管理番号 comes back because numbering stored the record with its attributes.
                    // 電気管理No stays empty because the refused save wrote nothing.
                    Assert.That(Find<TextBox>(again, "Txt_KanriBangou").Text, Is.EqualTo("KB-T16E"), "numbered with its attributes");
                    Assert.That(Find<TextBox>(again, "Txt_DenkiKanriNo").Text, Is.Empty, "nothing was saved");
                }
            }
        }

        [Test]
        public void UploadAddedFiles_AddsDeletesAndListsARecordsFiles_ARecordCheckedOutByAnotherIsRefused()
        {
            string recordId;
            using (var user = new UserActions(f => { }))
            using (var main = ShowMain("admin", "Admin12345"))
            {
                var frm = NewNumberedMokuroku(main, "KB-T17", "J99001", "関連ファイル物件");
                recordId = frm.PARAM_ID;
                var files = Find<UcUploadAddedFiles>(frm, "ucUploadAddedFiles");
                files.addKanrenFile(new[] { LocalFile("受結書.pdf", new byte[] { 4, 4 }) });
                Assert.That(files.Upload(), Is.True);
                // AllRows is read only after SetRecordId, so the names checked are those the
                // record has after the upload.
                files.SetRecordId();
                Assert.That(files.AllRows.Rows.Cast<DataRow>().Select(r => r["FILE_NAME_DISP"].ToString()), Is.EqualTo(new[] { "受結書.pdf" }));
                using (var form = new DmsBaseForm())
                {
                    // A DmsRecordFile built from a row of the list downloads that related file,
                    // not the record's main file.
                    var file = new DmsRecordFile(files.AllRows.Rows[0]);
                    Assert.That(file.DowonloadSaveTo(form, false), Is.True);
                    Assert.That(File.ReadAllBytes(Path.Combine(file.Hidden_FilePath, file.Hidden_FileName)), Is.EqualTo(new byte[] { 4, 4 }));
                }

                // the user deletes it from the list (its menu) and adds another
                var menu = (ContextMenuStrip)typeof(UcUploadAddedFiles).GetField("context_subFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(files);
                menu.Items[0].PerformClick();
                files.addKanrenFile(new[] { LocalFile("受結書2.xlsx", new byte[] { 8 }) });
                Assert.That(files.Upload(), Is.True);
                files.SetRecordId();
                // Only the second file remains, so the deletion and the addition both took effect
                // in one upload.
                Assert.That(files.AllRows.Rows.Cast<DataRow>().Select(r => r["FILE_NAME_DISP"].ToString()), Is.EqualTo(new[] { "受結書2.xlsx" }));
                Assert.That(user.Messages, Is.Empty);
                frm.Close();
            }

            using (var user = new UserActions(f => { }))
            using (var main = ShowMain("user1", "User1Pass01"))
            {
                var frm = new G8008P_Mokuroku(recordId);
                frm.Show();
                var files = Find<UcUploadAddedFiles>(frm, "ucUploadAddedFiles");
                files.addKanrenFile(new[] { LocalFile("他人.pdf", new byte[] { 9 }) });
                // The record was numbered by admin and never checked in. The upload by user1 is
                // refused, and the list below still shows admin's file alone.
                Assert.That(files.Upload(), Is.False, "admin has it checked out");
                files.SetRecordId();
                Assert.That(files.AllRows.Rows.Cast<DataRow>().Select(r => r["FILE_NAME_DISP"].ToString()), Is.EqualTo(new[] { "受結書2.xlsx" }));
                frm.Close();
            }
        }

        [Test]
        public void CheckInUploadParking_ConvertsOnlyCadMainFilesOfRecordsNotHeldByAnother()
        {
            Login("admin", "Admin12345");
            using (var form = new DmsBaseForm())
            {
                // Three records are set up: two .dwg main files and one .pdf main file.
                foreach (var (id, name) in new[] { ("R-CV-1", "Zumen1.dwg"), ("R-CV-2", "Zumen2.pdf"), ("R-CV-3", "Zumen3.dwg") })
                {
                    using (var req = new DmsWebRequest(form) { WebAPI = WebAPIDefine.DmsFile })
                    {
                        req.SetParams("ProcType", "UPLOAD");
                        string local = LocalFile(name, new byte[] { 3 });
                        // FILE_NAME has no extension and DOC_KIND_KBN carries it, for example
                        // Zumen1 and .dwg. MAIN_FILE_FLG "1" marks each file as the record's main
                        // file.
                        var item = new DmsFileUploadItem { RECORD_ID = id, FILE_NAME = Path.GetFileNameWithoutExtension(name), DOC_KIND_KBN = Path.GetExtension(name), MAIN_FILE_FLG = "1", LocalPath = local };
                        // Result blocks until the asynchronous upload finishes, so each record
                        // exists before the next step.
                        Assert.That(req.FileuploadAsync(new List<DmsFileUploadItem> { item }, false).Result, Is.True);
                    }
                }
                // Admin's checkout succeeds after the upload. This leaves R-CV-3 held by another
                // user when user1 asks for the files to convert.
                Assert.That(DmsCommand.GetInstance().ProcCheckout(form, new[] { "R-CV-3" }, false), Is.True);
            }
            Login("user1", "User1Pass01");
            using (var form = new DmsBaseForm())
            {
                DataTable targets = new DmsCheckInUpload_Parking(form).GetConvertFileData(new[] { "R-CV-1", "R-CV-2", "R-CV-3" }, true);
                // Each row is written as id:name plus kind, for example R-CV-1:Zumen1.dwg. R-CV-2
                // is dropped because its main file is a PDF, and R-CV-3 because admin holds it,
                // which leaves only R-CV-1.
                Assert.That(targets.Rows.Cast<DataRow>().Select(r => r["RECORD_ID"] + ":" + r["FILE_NAME"] + r["DOC_KIND_KBN"]), Is.EqualTo(new[] { "R-CV-1:Zumen1.dwg" }));
            }
        }
    }
}
