/*
 * Runs the parts-list screens A and R and the CAD-to-PDF conversion end to end against a live
 * server, through the same web request class the screens use. SetUp loads the server's labels and
 * messages into SystemTables, installs the parking singletons and logs in as user1, and TearDown
 * puts the earlier tables back. Each test shows a form, sets controls found by name, clicks
 * buttons, and lets a UserActions callback answer the windows the screen opens. Results are
 * checked on screen, then by posting load or list requests and by reading files written to
 * temporary folders.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using Newtonsoft.Json.Linq;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>The parts lists A (GP0001A_Buhinhyo with GP0001_Dialog) and R (GP0001R_Buhinhyo), and CadToPdf (jobs J9, J10).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PartsListTests
    {
        /// <summary>
        /// Holds the static tables found before SetUp so TearDown can restore them for other
        /// fixtures that read SystemTables.
        /// </summary>
        private DataTable savedLabels, savedMessages;

        [SetUp]
        public void SetUp()
        {
            // the labels and messages the program reads at its start (API_COMMON_03)
            savedLabels = SystemTables.Labels;
            savedMessages = SystemTables.Messages;
            // The startup request answers with labels and messages as JSON tables, which replace
            // the static tables so screens show the server's texts during the test.
            JObject startup = Post(WebAPIDefine.API_COMMON_03, ProcDefine.Common);
            SystemTables.Labels = startup["labels"].ToObject<DataTable>();
            SystemTables.Messages = startup["messages"].ToObject<DataTable>();
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            // Login comes after the singletons are set, so GetInstance returns the parking user
            // object that Authenticate runs on.
            Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);
        }

        [TearDown]
        public void TearDown()
        {
            SystemTables.Labels = savedLabels;
            SystemTables.Messages = savedMessages;
        }

        /// <summary>
        /// Searches all descendants; indexing [0] throws when no control has the name, and the cast
        /// throws when it has another type.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        private static void Click(Control form, string name) => Find<Button>(form, name).PerformClick();

        /// <summary>The column whose data field is the name (the spread binds the DataTable's columns).</summary>
        private static int Col(DmsSpread spread, string field) =>
            Enumerable.Range(0, spread.ActiveSheet.ColumnCount).First(c => spread.ActiveSheet.Columns[c].DataField == field);

        /// <summary>The user clicks a cell of the spread (a button cell raises ButtonClicked).</summary>
        private static void ClickCell(DmsSpread spread, int row, int column)
        {
            // Pending messages are handled first so the hosted grid exists and reflects the sheet
            // before it is clicked.
            Application.DoEvents();
            // The spread is expected to host a DataGridView; its protected OnCellContentClick is
            // invoked by reflection in place of a mouse click, and the event args take the column
            // first, then the row.
            DataGridView grid = spread.Controls.OfType<DataGridView>().First();
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        /// <summary>Posts to the server as a screen does and returns the answer.</summary>
        private static JObject Post(WebAPIDefine api, ProcDefine procId, params (string Key, object Value)[] ps)
        {
            // A throwaway base form owns the request, and both are disposed once the answer has
            // been read.
            using (var form = new DmsBaseForm())
            using (var req = new DmsWebRequest(form) { WebAPI = api, ProcId = procId })
            {
                foreach (var p in ps) req.SetParams(p.Key, p.Value);
                // Waits synchronously, so the test thread blocks until the post has finished.
                req.DoPostAsync(false).Wait();
                // When the server returned no JSON, the message id alone is wrapped in a JObject,
                // so callers can always index MessageId.
                return req.ResJson ?? new JObject { ["MessageId"] = req.ResMessageId };
            }
        }

        private static bool ServerHas(WebAPIDefine api) =>
            Post(api, ProcDefine.Common, ("RECORD_ID_LIST", new string[0]))["MessageId"]?.ToString() != "E0999";

        /// <summary>Answers the open/save file dialog (Mono's FileDialog form) with the path, as the user types it and presses the button.</summary>
        internal static bool AnswerFileDialog(Form f, string path, string savePath = null)
        {
            // Reads the form's private owner field; forms without it, or whose owner is not a
            // FileDialog, are left alone, and false tells the caller to try its other handling.
            var owner = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as FileDialog;
            if (owner == null) return false;
            // Save dialogs take savePath when one is given, so one callback can answer both an
            // open dialog and a later save dialog.
            if (owner is SaveFileDialog && savePath != null) path = savePath;
            var name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            var button = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            // Filling the file-name box and pressing the open/save button mirrors the user typing
            // the path and confirming.
            name.Text = path;
            button.PerformClick();
            return true;
        }

        private static string TempPath(string name)
        {
            // Each call makes a fresh random subfolder, so files with the same name from different
            // tests don't collide and the file name itself stays as given.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>A parts-list workbook as GP0001A imports it (title cell Z1, 作業内容 and 記事 blocks, lines under 項番).</summary>
        internal static string PartsListWorkbook(params (string Zuban, string Hinmei, string Zaishitsu, string Suryo)[] lines)
        {
            string path = TempPath("部品表.xlsx");
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("部品表");
            // Cells are keyed by (row, column): Z1 is row 0, column 25, the work names sit in
            // column 3 from row 4, the note is beside 記事 on row 8, and the 項番 header is row 12.
            var cells = new Dictionary<(int, int), string> {
                [(0, 25)] = "M-BOM", [(1, 1)] = "記号", [(4, 1)] = "作業内容", [(4, 3)] = "溶接", [(5, 3)] = "塗装",
                [(8, 18)] = "記事", [(8, 19)] = "溶接後に塗装", [(12, 1)] = "項番",
            };
            // Lines start at row 14; with two lines, rows 14 and 15 get item numbers 1 and 2,
            // quantity in column 6, drawing in 9, name in 16 and material in 22.
            for (int i = 0; i < lines.Length; i++)
            {
                cells[(14 + i, 1)] = (i + 1).ToString();
                cells[(14 + i, 6)] = lines[i].Suryo;
                cells[(14 + i, 9)] = lines[i].Zuban;
                cells[(14 + i, 16)] = lines[i].Hinmei;
                cells[(14 + i, 22)] = lines[i].Zaishitsu;
            }
            // Every row up to the last line gets 32 cells, written empty where the dictionary has
            // nothing, so blank cells exist rather than being absent.
            for (int r = 0; r < 14 + lines.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < 32; c++) row.CreateCell(c).SetCellValue(cells.TryGetValue((r, c), out string v) ? v : "");
            }
            using (var stream = File.Create(path)) book.Write(stream, false);
            return path;
        }

        /// <summary>A parking-equipment specification workbook as GP0001R imports it: sheets 表紙 (cover) and 明細 (lines).</summary>
        private static string SpecificationWorkbook(params string[][] lines)
        {
            string path = TempPath("機器仕様書.xlsx");
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            // Writes each string array as one row, padded with empty strings to the given width so
            // each row has the same cell count.
            void Rows(NPOI.SS.UserModel.ISheet sheet, IEnumerable<string[]> rows, int width)
            {
                int r = 0;
                foreach (string[] cells in rows)
                {
                    var row = sheet.CreateRow(r++);
                    for (int c = 0; c < width; c++) row.CreateCell(c).SetCellValue(c < cells.Length ? cells[c] : "");
                }
            }
            // The cover has the name and model in column 1, a revision block between 改訂履歴 and
            // 改訂履歴終, work codes A and B, and a note under 記事, each row padded to 8 columns.
            Rows(book.CreateSheet("表紙"), new[] {
                new[] { "品名", "立体駐車装置 機器仕様", "", "", "", "", "作成者", "山田" },
                new[] { "型式", "TW-3000", "", "", "", "", "作成日", "2024/05/01" },
                new[] { "改訂履歴" }, new[] { "記号", "来歴" }, new[] { "01-A", "初版", "SJ-240101", "", "2024/05/01", "山田", "" },
                new[] { "改訂履歴終" }, new[] { "作業内容" }, new[] { "作業", "内容" }, new[] { "A", "据付" }, new[] { "B", "保守" },
                new[] { "記事" }, new[] { "塗装は現場で行う" },
            }, 8);
            // The detail sheet frames the lines between 明細 and 明細終 after a 項 header row, each row
            // padded to 41 columns.
            var rows = new List<string[]> { new[] { "明細" }, new[] { "項" } };
            rows.AddRange(lines);
            rows.Add(new[] { "明細終" });
            Rows(book.CreateSheet("明細"), rows, 41);
            using (var stream = File.Create(path)) book.Write(stream, false);
            return path;
        }

        /// <summary>A line of the 明細 sheet: item no., drawing, work, name, material, size and the quantity for work A.</summary>
        private static string[] SpecLine(string koban, string zuban, string sagyo, string hinmei, string zaishitsu, string sunpou, string suryoA)
        {
            // Laid out for the 41-column detail sheet: item number in 0, quantity for work A in
            // 27, drawing 29, work 31, name 32, material 33, size 34; column 36 is set to 1 on
            // every line.
            var cells = Enumerable.Repeat("", 41).ToArray();
            cells[0] = koban; cells[27] = suryoA; cells[29] = zuban; cells[31] = sagyo; cells[32] = hinmei; cells[33] = zaishitsu; cells[34] = sunpou;
            cells[36] = "1";
            return cells;
        }

        /// <summary>The parts lines the sheet shows (zuban / name), in order.</summary>
        private static List<string> Lines(DmsSpread spread)
        {
            SheetView sheet = spread.ActiveSheet;
            // Columns are found by data field, so a change in column order doesn't break the
            // helper.
            int zuban = Col(spread, "ZUBAN"), hinmei = Col(spread, "HINMEI"), status = Col(spread, "MEISAI_STATUS");
            // Only rows whose MEISAI_STATUS text is 0 count, so a replaced line drops out. Rows
            // with neither drawing nor name are skipped, and each line reads drawing/name, e.g.
            // /チェーン for a line with no drawing.
            return Enumerable.Range(0, sheet.RowCount)
                .Where(r => sheet.Cells[r, status].Text == "0" && (sheet.Cells[r, zuban].Text != "" || sheet.Cells[r, hinmei].Text != ""))
                .Select(r => sheet.Cells[r, zuban].Text + "/" + sheet.Cells[r, hinmei].Text).ToList();
        }

        [Test]
        public void PartsListA_NumberEditImportInstructionSheetSaveReopen_AndCheckIn()
        {
            var frm = new GP0001A_Buhinhyo(string.Empty);   // 登録→新規作成→資材補給依頼書（変更）
            string recordId;
            // The callback handles the instruction-sheet dialog when the screen opens it, and
            // user.Messages is read below for the texts the screen showed.
            using (var user = new UserActions(f =>
            {
                if (f is GP0001_Dialog dialog)
                {
                    // the user looks up the instruction sheets of sakuban S24-0101 and takes the first
                    Find<TextBox>(dialog, "Txt_Sakuban").Text = "s24-0101";
                    Click(dialog, "Btn_ShijishoSearch");
                    var found = Find<DmsSpread>(dialog, "Spr_Result");
                    Assert.That(found.ActiveSheet.RowCount, Is.EqualTo(1));
                    // The select column is found by its button cell type rather than by position.
                    int select = Enumerable.Range(0, found.ActiveSheet.ColumnCount).First(c => found.ActiveSheet.Columns[c].CellType is FarPoint.Win.Spread.CellType.ButtonCellType);
                    ClickCell(found, 0, select);
                }
            }))
            {
                frm.Show();
                Application.DoEvents();
                var seihin = Find<DmsComboBox>(frm, "Cmb_Seihin");
                // A new form starts in the unnumbered state.
                Assert.That(Find<Label>(frm, "Lbl_Status").Text, Is.EqualTo("【未採番】"));

                // numbering without a product is refused with the code's message (the user empties the product the screen proposes)
                seihin.SelectedIndex = -1;
                seihin.Text = "";
                // Numbering without a product shows the product prompt and leaves the drawing
                // label empty.
                Click(frm, "Btn_Saiban");
                Assert.That(user.Messages.Last(), Does.Contain("製品を選択してください"));
                Assert.That(Find<Label>(frm, "Lbl_Zuban").Text, Is.Empty);

                // With product PZ and technology kind 01, the number must be BAPZ- followed by
                // five digits.
                seihin.SelectedValue = "PZ";
                Find<DmsComboBox>(frm, "Cmb_TechKbn").SelectedValue = "01";
                Find<TextBox>(frm, "Txt_Hinmei").Text = "昇降パレット部品表";
                Find<TextBox>(frm, "Txt_Katashiki").Text = "PZ-2400";
                Click(frm, "Btn_Saiban");
                string zuban = Find<Label>(frm, "Lbl_Zuban").Text;
                Assert.That(zuban, Does.Match(@"^BAPZ-\d{5}$"));
                // PARAM_ID holds the new record's id once numbering has succeeded; the later loads
                // and the reopen use it.
                recordId = frm.PARAM_ID;

                var spread = Find<DmsSpread>(frm, "Spr_Result");
                SheetView sheet = spread.ActiveSheet;
                Assert.That(sheet.RowCount, Is.EqualTo(15), "5 assembly rows and 10 parts rows");

                // the user types two parts lines, then imports the instruction sheet's lines into the empty parts rows
                int zubanCol = Col(spread, "ZUBAN"), hinmeiCol = Col(spread, "HINMEI"), kumizuCol = Col(spread, "KUMIZU");
                // KUMIZU is 1 on assembly rows, and the first such row gets the typed drawing and
                // name.
                int first = Enumerable.Range(0, sheet.RowCount).First(r => sheet.Cells[r, kumizuCol].Text == "1");
                sheet.Cells[first, zubanCol].Text = "HN-900001";
                sheet.Cells[first, hinmeiCol].Text = "パレット受け金具";
                // The instruction sheet's lines are imported into the empty parts rows; Lines
                // reads the sheet in row order, giving four lines with the typed one first.
                Click(frm, "Btn_ImportShijisho");
                Assert.That(Lines(spread), Is.EqualTo(new[] { "HN-900001/パレット受け金具", "HN-900001/パレット受け金具", "/アンカーボルト", "/ボルト・ナット" }));

                Find<TextBox>(frm, "Txt_WorkA").Text = "据付";
                // Temporary save, which must end with a message containing 完了.
                Click(frm, "Btn_SaveTemp");
                Assert.That(user.Messages.Last(), Does.Contain("完了"));
                frm.Close();
            }

            // the server keeps what was saved; opening the record again shows it
            JObject load = Post(WebAPIDefine.GP0001A_LOAD, ProcDefine.PROC_GP0001, ("ProcType", "UPDATE"), ("RECORD_ID", recordId), ("DataKbn", "K"));
            Assert.That(load["Header"][0]["HINMEI"].ToString(), Is.EqualTo("昇降パレット部品表"));
            Assert.That(load["Meisai"].Select(m => m["HINMEI"].ToString()).Where(h => h != ""), Is.EqualTo(new[] { "パレット受け金具", "パレット受け金具", "アンカーボルト", "ボルト・ナット" }));

            // Reopening by id must show the saved work text, the checked-out status and the same
            // four lines.
            var again = new GP0001A_Buhinhyo(recordId);
            using (var user = new UserActions(f => { }))
            {
                again.Show();
                Application.DoEvents();
                Assert.That(Find<TextBox>(again, "Txt_WorkA").Text, Is.EqualTo("据付"));
                Assert.That(Find<Label>(again, "Lbl_Status").Text, Is.EqualTo("【チェックアウト中】"));
                Assert.That(Lines(Find<DmsSpread>(again, "Spr_Result")), Has.Count.EqualTo(4));

                // Assume marks the test inconclusive rather than failed when the check-in API
                // answers E0999.
                Assume.That(ServerHas(WebAPIDefine.get_DataFiles_Record_Checkin_Common), "the check-in APIs of DmsCheckInUpload_Parking are not in this server");
                Click(again, "Btn_CheckIn");
                // A successful check-in disposes the form, and the joined messages become the
                // failure text when it does not.
                Assert.That(again.IsDisposed, Is.True, string.Join(" / ", user.Messages));
            }

            // checked in: the parts-list PDF is the record's main file and the record is no longer checked out
            load = Post(WebAPIDefine.GP0001A_LOAD, ProcDefine.PROC_GP0001, ("ProcType", "UPDATE"), ("RECORD_ID", recordId), ("DataKbn", "K"));
            // After check-in the record has no check-out user and its status is 2.
            Assert.That(load["Record"]["CHECK_OUT_USER"].ToString(), Is.Empty);
            Assert.That(load["Record"]["STATUS"].ToString(), Is.EqualTo("2"));
            var main = new DrawingManagementCommon.Files.DmsRecordFile { RECORD_ID = recordId };
            using (var form = new DmsBaseForm())
            {
                // Downloads the record's main file into its hidden path, and its first four bytes
                // are then compared with a fixed signature.
                Assert.That(main.DowonloadSaveTo(form, false), Is.True);
            }
            Assert.That(File.ReadAllBytes(Path.Combine(main.Hidden_FilePath, main.Hidden_FileName)).Take(4), Is.EqualTo(new byte[] { 0x25, 0x50, 0x44, 0x46 }));
        }

        [Test]
        public void PartsListR_NumberImportExcelSaveCheckIn_ThenEditRevisionNoAndOpenTheViewer()
        {
            // The drawing number is written in lower case in the workbook, while the sheet is
            // expected to show HN-900001.
            string[] first = SpecLine("1", "hn-900001", "A", "パレット受け金具", "SS400", "t9x120x200", "4");
            first[35] = "備考 日本語テキスト φ12（ｱ①）";   // 備考 (the import keeps it as RTF)
            string workbook = SpecificationWorkbook(first, SpecLine("2", "", "A", "チェーン", "SCM440", "RS80", "2"));
            // csv is handed to AnswerFileDialog as the save path, while open dialogs get the
            // workbook.
            string csv = TempPath("spec.csv");
            var frm = new GP0001R_Buhinhyo(string.Empty);   // 登録→新規作成→資材補給依頼書（発生）
            string recordId;
            using (var user = new UserActions(f =>
            {
                // File dialogs are answered first; any other window with an accept button, except
                // the parts-list form itself, is confirmed.
                if (AnswerFileDialog(f, workbook, csv)) return;
                if (f.AcceptButton is Button ok && f != frm) ok.PerformClick();   // the sheet selection (all sheets checked), the revision-change list
            }))
            {
                frm.Show();
                Application.DoEvents();
                Find<DmsComboBox>(frm, "Cmb_Seihin").SelectedValue = "TW";
                Find<TextBox>(frm, "Txt_Hinmei").Text = "機器仕様書";
                // The first numbering attempt has no document kind and must be refused.
                Click(frm, "Btn_Saiban");
                Assert.That(user.Messages.Last(), Does.Contain("文書を選択してください"), "the document kind is required to number");
                Assert.That(Find<Label>(frm, "Lbl_Zuban").Text, Is.Empty);

                // With document kind 02 and product TW, the number takes the form BRTW- followed
                // by five digits.
                Find<DmsComboBox>(frm, "Cmb_Bunsho").SelectedValue = "02";
                Click(frm, "Btn_Saiban");
                Assert.That(Find<Label>(frm, "Lbl_Zuban").Text, Does.Match(@"^BRTW-\d{5}$"));
                recordId = frm.PARAM_ID;

                // The import fills Txt_Katashiki from the cover's model and the sheet from the
                // detail lines; the second line has no drawing, so it shows only its name.
                Click(frm, "Btn_ImportExcel");
                Assert.That(Find<TextBox>(frm, "Txt_Katashiki").Text, Is.EqualTo("TW-3000"));
                var spread = Find<DmsSpread>(frm, "Spr_Result");
                Assert.That(Lines(spread), Is.EqualTo(new[] { "HN-900001/パレット受け金具", "/チェーン" }));
                SheetView sheet = spread.ActiveSheet;
                Assert.That(sheet.Cells[0, Col(spread, "RECORD_ID")].Text, Is.EqualTo("R90000001"), "the drawing of the line was looked up");
                Assert.That(sheet.Cells[0, Col(spread, "BIKOU")].Text, Is.EqualTo("備考 日本語テキスト φ12（ｱ①）"));
                Find<TextBox>(frm, "Txt_WorkV").Text = "V 溶接";
                Find<TextBox>(frm, "Txt_WorkW").Text = "W 塗装";

                Click(frm, "Btn_SaveTemp");
                Assert.That(user.Messages.Last(), Does.Contain("完了"));
                // The CSV goes to csv through the save dialog and must quote both the document
                // name and the second line's name.
                Click(frm, "Btn_OutputCSV");
                Assert.That(File.ReadAllText(csv), Does.Contain("\"機器仕様書\"").And.Contains("\"チェーン\""));

                Click(frm, "Btn_CheckIn");
                Assert.That(frm.IsDisposed, Is.True, string.Join(" / ", user.Messages));
            }

            // checked in: the workbook is the main file, the PDF of its sheets sits beside it, the lines are stored
            JObject load = Post(WebAPIDefine.WPI_D_GP0001R, ProcDefine.PROCID_GP0001R, ("ProcType", "UPDATE"), ("RECORD_ID", recordId), ("DataKbn", "R"));
            Assert.That(load["Record"]["STATUS"].ToString(), Is.EqualTo("2"));
            Assert.That(load["DocType"].ToString(), Is.EqualTo("02"));
            Assert.That(load["Header"][0]["SAGYONAIYO_V"] + "/" + load["Header"][0]["SAGYONAIYO_W"], Is.EqualTo("V 溶接/W 塗装"), "each work box is stored in its own column");
            Assert.That(load["Meisai"].Select(m => m["HINMEI"].ToString()), Is.EqualTo(new[] { "パレット受け金具", "チェーン" }));
            Assert.That(load["Meisai"][0]["BIKOU"].ToString(), Is.EqualTo("備考 日本語テキスト φ12（ｱ①）"), "the Japanese 備考 is stored as written");
            // Each file reads as name, extension, ':' and main flag, sorted; the workbook is the
            // main file (1) and the PDF is not (0).
            JObject files = Post(WebAPIDefine.DmsFile, ProcDefine.Common, ("ProcType", "LIST"), ("RECORD_ID_LIST", new[] { recordId }));
            Assert.That(files["Files"].Select(f => f["FILE_NAME"] + f["DOC_KIND_KBN"].ToString() + ":" + f["MAIN_FILE_FLG"]).OrderBy(x => x),
                Is.EqualTo(new[] { "機器仕様書.pdf:0", "機器仕様書.xlsx:1" }));

            // the drawing of the first line has a PDF to view
            string pdf = TempPath("HN-900001.pdf");
            // A one-page PDF is built and uploaded as the main file of record R90000001, the
            // drawing the first line refers to, so the viewer has a file to open.
            var doc = new PdfSharp.Pdf.PdfDocument();
            doc.AddPage();
            doc.Save(pdf);
            using (var form = new DmsBaseForm())
            using (var req = new DmsWebRequest(form) { WebAPI = WebAPIDefine.DmsFile })
            {
                req.SetParams("ProcType", "UPLOAD");
                var item = new DrawingManagementCommon.Files.DmsFileUploadItem { RECORD_ID = "R90000001", FILE_NAME = "HN-900001", DOC_KIND_KBN = ".pdf", MAIN_FILE_FLG = "1", LocalPath = pdf };
                // Result blocks until the upload finishes, and the upload must report true.
                Assert.That(req.FileuploadAsync(new List<DrawingManagementCommon.Files.DmsFileUploadItem> { item }, false).Result, Is.True);
            }

            // opened again (read only): the user changes the revision number of the drawing on the first line and views the drawing
            var again = new GP0001R_Buhinhyo(recordId);
            using (var user = new UserActions(f =>
            {
                if (f is G8012P_EditKaiteiNo edit)
                {
                    // The revision list's last column takes the new number; when the list is empty
                    // the dialog is closed and the later assertion fails instead.
                    var list = Find<DmsSpread>(edit, "Spd_Kaitei").ActiveSheet;
                    if (list.RowCount == 0)
                    {
                        edit.Close();   // nothing to change (the test's assertion below reports it)
                        return;
                    }
                    // Row 0, last column, gets 3 before Btn_OK confirms the change.
                    list.Cells[0, list.ColumnCount - 1].Text = "3";
                    Click(edit, "Btn_OK");
                }
            }))
            {
                again.Show();
                Application.DoEvents();
                var spread = Find<DmsSpread>(again, "Spr_Result");
                // The first line's drawing cell is made active and selected so the context menu
                // acts on that line.
                spread.ActiveSheet.SetActiveCell(0, Col(spread, "ZUBAN"));
                spread.ActiveSheet.AddSelection(0, 0, 1, 1);
                spread.ContextMenuStrip.Items[1].PerformClick();   // 改訂情報変更
                // The edited revision number shows in DELTA_NO at once, without a reload.
                Assert.That(spread.ActiveSheet.Cells[0, Col(spread, "DELTA_NO")].Text, Is.EqualTo("3"));

                spread.ContextMenuStrip.Items[2].PerformClick();   // ドローイングビュワー
                // The newest MultiPreviewList entry is taken as the viewer just opened, and it is
                // closed and removed so the static list doesn't keep it.
                var viewer = StaticVariable.MultiPreviewList.LastOrDefault();
                Assert.That(viewer, Is.Not.Null, string.Join(" / ", user.Messages));
                Assert.That(viewer.Visible, Is.True);
                viewer.Close();
                StaticVariable.MultiPreviewList.Remove(viewer);
                again.Close();
            }
            // The server confirms revision number 3 for the drawing's record.
            JObject kaitei = Post(WebAPIDefine.G8012P_EditKaiteiNo, ProcDefine.Search, ("RecordIdList", new[] { "R90000001" }));
            Assert.That(kaitei["Records"][0]["REVISION_NO"].ToString(), Is.EqualTo("3"));
        }

        /// <summary>Numbers a new parts list A and returns the open form.</summary>
        private static GP0001A_Buhinhyo NewPartsListA(string hinmei)
        {
            // Shows a new form, picks product MP, fills name and model and numbers it; the caller
            // owns the open form and must close it.
            var frm = new GP0001A_Buhinhyo(string.Empty);
            frm.Show();
            Application.DoEvents();
            Find<DmsComboBox>(frm, "Cmb_Seihin").SelectedValue = "MP";
            Find<TextBox>(frm, "Txt_Hinmei").Text = hinmei;
            Find<TextBox>(frm, "Txt_Katashiki").Text = "MP-100";
            Click(frm, "Btn_Saiban");
            return frm;
        }

        [Test]
        public void PartsListA_LineCopyPasteDeleteSwap_CsvOutputImportsBack_PreviewCombinesThePdf()
        {
            // csv is both where the lines are exported and the first file imported back.
            string csv = TempPath("parts.csv");
            string workbook = PartsListWorkbook(("HN-900001", "パレット受け金具", "SS400", "2"), ("", "ワイヤーロープ", "SWRH", "4"));
            // The callback captures the variable open, so assigning it a new path later changes
            // what file dialogs are answered with.
            string open = csv;
            using (var user = new UserActions(f => AnswerFileDialog(f, open)))
            {
                var frm = NewPartsListA("多段式部品表");
                var spread = Find<DmsSpread>(frm, "Spr_Result");
                SheetView sheet = spread.ActiveSheet;
                int zuban = Col(spread, "ZUBAN"), hinmei = Col(spread, "HINMEI"), kumizu = Col(spread, "KUMIZU"), kigo = Col(spread, "KAITEI_KIGO");
                // Parts rows are the rows whose KUMIZU text is 0.
                int[] parts = Enumerable.Range(0, sheet.RowCount).Where(r => sheet.Cells[r, kumizu].Text == "0").ToArray();
                sheet.Cells[parts[0], hinmei].Text = "ガイドレール";
                sheet.Cells[parts[1], hinmei].Text = "ストッパー";
                sheet.Cells[parts[2], hinmei].Text = "スペーサー";
                var menu = spread.ContextMenuStrip;

                // Copy from the first parts row, then paste onto the fourth: the copied name
                // appears there as a fourth line.
                sheet.SetActiveCell(parts[0], hinmei);
                menu.Items[3].PerformClick();                   // コピー
                sheet.SetActiveCell(parts[3], hinmei);
                menu.Items[4].PerformClick();                   // 貼付
                Assert.That(Lines(spread), Is.EqualTo(new[] { "/ガイドレール", "/ストッパー", "/スペーサー", "/ガイドレール" }));

                // Deleting an unsaved line removes it from the list entirely.
                int row = Enumerable.Range(0, sheet.RowCount).First(r => sheet.Cells[r, hinmei].Text == "スペーサー");
                sheet.SetActiveCell(row, hinmei);
                menu.Items[6].PerformClick();                   // 明細削除（未登録の行）
                Assert.That(Lines(spread), Is.EqualTo(new[] { "/ガイドレール", "/ストッパー", "/ガイドレール" }));

                // Saving first registers the lines, so the replace that follows keeps the old line
                // with a changed status instead of dropping it.
                Click(frm, "Btn_SaveTemp");
                // a saved line is replaced (入替): the old one is struck out, the new copy carries the revision symbol
                row = Enumerable.Range(0, sheet.RowCount).First(r => sheet.Cells[r, hinmei].Text == "ストッパー");
                sheet.SetActiveCell(row, hinmei);
                menu.Items[8].PerformClick();                   // 入替
                // Last finds the new copy, which must sit on another row and carry a revision
                // symbol, while the original row no longer has status 0.
                int added = Enumerable.Range(0, sheet.RowCount).Last(r => sheet.Cells[r, hinmei].Text == "ストッパー");
                Assert.That(added, Is.Not.EqualTo(row));
                Assert.That(sheet.Cells[row, Col(spread, "MEISAI_STATUS")].Text, Is.Not.EqualTo("0"));
                Assert.That(sheet.Cells[added, kigo].Text, Is.Not.Empty);

                menu.Items[0].PerformClick();                   // 組図行追加
                // Adding an assembly row raises the count of KUMIZU 1 rows from five to six.
                Assert.That(Enumerable.Range(0, sheet.RowCount).Count(r => sheet.Cells[r, kumizu].Text == "1"), Is.EqualTo(6));

                Find<TextBox>(frm, "Txt_WorkA").Text = "組立";
                // Kept to compare with the lines read back from the CSV into the other form.
                List<string> exported = Lines(spread);
                Assert.That(exported.OrderBy(l => l), Is.EqualTo(new[] { "/ガイドレール", "/ガイドレール", "/ストッパー" }));
                Click(frm, "Btn_OutputCSV");
                // The export must start with the quoted 部品表データ marker and contain the line name
                // and the text 【A】.
                Assert.That(File.ReadAllText(csv), Does.StartWith("\"部品表データ\"").And.Contains("\"ガイドレール\"").And.Contains("\"【A】\""));

                // the preview: the server's parts-list sheet joined into one PDF under the user's folder
                Click(frm, "Btn_PDFPreview");
                // The preview is looked for in the private data folder, under user1 and the
                // drawing number, and exactly one *_preview*.pdf must be there.
                string folder = Path.Combine(DrawingManagementCommon.Data.SystemVariable.PrivateDataFileFolder, "user1", Find<Label>(frm, "Lbl_Zuban").Text);
                string preview = Directory.GetFiles(folder, "*_preview*.pdf").Single();
                using (var doc = PdfSharp.Pdf.IO.PdfReader.Open(preview, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                {
                    Assert.That(doc.PageCount, Is.GreaterThanOrEqualTo(1));
                }
                frm.Close();

                // another parts list takes the lines back from the CSV
                var other = NewPartsListA("多段式部品表（写）");
                // The import dialog is answered with csv again and must bring back the same lines
                // and the work A text.
                Click(other, "Btn_ImportCSV");
                Assert.That(user.Messages.Last(), Does.Contain("CSV取込が完了しました"));
                Assert.That(Lines(Find<DmsSpread>(other, "Spr_Result")), Is.EqualTo(exported));
                Assert.That(Find<TextBox>(other, "Txt_WorkA").Text, Is.EqualTo("組立"));

                // an Excel parts list replaces the lines and takes the work names and notes
                open = workbook;
                // The Excel import replaces the CSV lines with the workbook's two lines and puts
                // the second work name, 塗装, into work B.
                Click(other, "Btn_ImportExcel");
                Assert.That(user.Messages.Last(), Does.Contain("Excel取込が完了しました"));
                Assert.That(Lines(Find<DmsSpread>(other, "Spr_Result")), Is.EqualTo(new[] { "HN-900001/パレット受け金具", "/ワイヤーロープ" }));
                Assert.That(Find<TextBox>(other, "Txt_WorkB").Text, Is.EqualTo("塗装"));
                other.Close();
            }
        }

        [Test]
        public void CadToPdf_DownloadsScriptsAndPlotSettings_TheConsoleWritesThePdfOfTheDrawing_AMissingDrawingIsAnError()
        {
            // the program runs in its own folder: the console's path (App.config) and the plot folder (server) are relative to it
            string root = TestContext.CurrentContext.TestDirectory;
            while (!File.Exists(Path.Combine(root, "DrawingManagementParking.slnx"))) root = Path.GetDirectoryName(root);
            // The current directory is saved and restored in finally, because the console path and
            // the plot folder resolve against it.
            string saved = System.Environment.CurrentDirectory;
            System.Environment.CurrentDirectory = Path.Combine(root, "src", "bin", "Debug", "net48");
            try
            {
                // Both static lists are cleared so the downloaded paths are not appended to
                // leftovers from earlier runs.
                StaticVariable.CADToPDFScript.Clear();
                StaticVariable.AutoCadPlotFilePath.Clear();
                var cad = new CadToPdf();
                // The script download must succeed; GetInitFile then fills the plot settings list,
                // expected to hold four scripts, A1 to A4, and two plot files.
                Assert.That(cad.GetPdfConvertScript(), Is.True);
                cad.GetInitFile();
                Assert.That(StaticVariable.CADToPDFScript.Select(Path.GetFileName), Is.EqualTo(new[] { "A1.scr", "A2.scr", "A3.scr", "A4.scr" }));
                Assert.That(StaticVariable.AutoCadPlotFilePath.Select(Path.GetFileName), Is.EqualTo(new[] { "DWG To PDF.pc3", "Synchro.ctb" }));
                // The A3 script is read as Shift_JIS, and its fifth line must name the A3 paper
                // size.
                Assert.That(File.ReadAllLines(StaticVariable.CADToPDFScript[2], System.Text.Encoding.GetEncoding("Shift_JIS"))[4], Is.EqualTo("ISO 全紙 A3 (420.00 x 297.00 MM)"));
                Assert.That(cad.CheckConsoleExists(), Is.True);

                string drawing = TempPath("KIKAI-01.dwg");
                File.WriteAllBytes(drawing, new byte[] { 1, 2, 3 });
                // The missing drawing's path lies in a fresh temporary folder where it was never
                // written.
                string missing = Path.Combine(Path.GetDirectoryName(TempPath("x")), "NAI-01.dwg");
                // targets pairs records with file ids and names, info gives each record a
                // management number and a document type, and paths maps file ids to local
                // drawings.
                var targets = new DataTable();
                foreach (var c in new[] { "RECORD_ID", "FILE_ID", "FILE_NAME" }) targets.Columns.Add(c);
                targets.Rows.Add("R-CAD-1", "F-CAD-1", "KIKAI-01");
                targets.Rows.Add("R-CAD-2", "F-CAD-2", "NAI-01");
                var info = new DataTable();
                foreach (var c in new[] { "RECORD_ID", "KANRI_NO", "DOC_TYPE" }) info.Columns.Add(c);
                info.Rows.Add("R-CAD-1", "K-001", "A3図面");
                info.Rows.Add("R-CAD-2", "K-002", "A4図面");
                var paths = new Dictionary<string, string> { ["F-CAD-1"] = drawing, ["F-CAD-2"] = missing };
                var errors = new Dictionary<string, string>();
                var converted = new List<DrawingManagementCommon.Files.DmsFileUploadItem>();
                var toDelete = new List<DrawingManagementCommon.Files.DmsFileUploadItem>();
                // errors, converted and toDelete are passed by ref and are filled by the
                // conversion.
                cad.ConvertCadToPdf(paths, targets, info, ref errors, ref converted, ref toDelete);

                // Only the drawing that exists converts, and its upload item carries the record
                // id, the file id and .pdf.
                Assert.That(converted.Select(f => f.RECORD_ID + ":" + f.FILE_ID + ":" + f.DOC_KIND_KBN), Is.EqualTo(new[] { "R-CAD-1:F-CAD-1:.pdf" }));
                using (var doc = PdfSharp.Pdf.IO.PdfReader.Open(converted[0].LocalPath, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                {
                    Assert.That(doc.Pages[0].Width.Millimeter, Is.EqualTo(420).Within(1), "A3 landscape, as the A3 script says");
                }
                // The missing drawing yields one error keyed by its record id, and the message
                // includes its management number K-002.
                Assert.That(errors.Keys, Is.EqualTo(new[] { "R-CAD-2" }));
                Assert.That(errors["R-CAD-2"], Does.Contain("K-002"));
            }
            finally
            {
                System.Environment.CurrentDirectory = saved;
            }
        }

        [Test]
        public void PartsListA_RelatedFiles_BrowseTakesExcelAndPdfOnly_UploadedOnSaveAndListedOnReopen()
        {
            // Three files with different extensions; their content only needs to exist.
            string pdf = TempPath("関連図.pdf"), xlsx = TempPath("仕様.xlsx"), txt = TempPath("メモ.txt");
            File.WriteAllBytes(pdf, new byte[] { 0x25, 0x50, 0x44, 0x46 });
            File.WriteAllBytes(xlsx, new byte[] { 0x50, 0x4B });
            File.WriteAllText(txt, "memo");
            // The queue gives one answer per file dialog, in order, and an answer is removed only
            // when a file dialog actually took it.
            var answers = new Queue<string>(new[] { pdf, xlsx, txt });
            // Reads the display names from the row table of the related-files control.
            List<string> Listed(Control form) => Find<DrawingManagement.Form.UcUploadAddedFiles>(form, "ucUploadAddedFiles").AllRows.Rows
                .Cast<DataRow>().Select(r => r["FILE_NAME_DISP"].ToString()).ToList();

            var frm = new GP0001A_Buhinhyo(string.Empty);
            string recordId;
            using (var user = new UserActions(f => { if (answers.Count > 0 && AnswerFileDialog(f, answers.Peek())) answers.Dequeue(); }))
            {
                frm.Show();
                Application.DoEvents();
                Find<DmsComboBox>(frm, "Cmb_Seihin").SelectedValue = "PZ";
                Find<DmsComboBox>(frm, "Cmb_TechKbn").SelectedValue = "01";
                Find<TextBox>(frm, "Txt_Hinmei").Text = "関連資料つき部品表";
                Click(frm, "Btn_Saiban");
                recordId = frm.PARAM_ID;

                // 参照 three times: the PDF and the workbook are listed, the text file is not a file the parts list takes
                for (int i = 0; i < 3; i++) Click(frm, "Btn_RefZyuketusyo");
                Assert.That(answers, Is.Empty);
                Assert.That(Listed(frm), Is.EqualTo(new[] { "関連図.pdf", "仕様.xlsx" }));

                // The temporary save also uploads the listed files.
                Click(frm, "Btn_SaveTemp");
                Assert.That(user.Messages.Last(), Does.Contain("完了"));
                frm.Close();
            }

            // uploaded with the temporary save (R0033): the reopened record lists them (R0032)
            var again = new GP0001A_Buhinhyo(recordId);
            using (new UserActions(f => { }))
            {
                again.Show();
                Application.DoEvents();
                // The reopened record lists the same two files in the same order.
                Assert.That(Listed(again), Is.EqualTo(new[] { "関連図.pdf", "仕様.xlsx" }));
                again.Close();
            }
        }

        [Test]
        public void PartsListR_ReopenedRecord_PreviewConvertsItsSavedWorkbook()
        {
            // A single line without a drawing is enough for the workbook to import and save.
            string workbook = SpecificationWorkbook(SpecLine("1", "", "A", "ガイドレール", "SS400", "L3000", "2"));
            var frm = new GP0001R_Buhinhyo(string.Empty);
            string recordId;
            using (var user = new UserActions(f =>
            {
                if (AnswerFileDialog(f, workbook)) return;
                if (f.AcceptButton is Button ok && f != frm) ok.PerformClick();
            }))
            {
                frm.Show();
                Application.DoEvents();
                Find<DmsComboBox>(frm, "Cmb_Seihin").SelectedValue = "TW";
                Find<DmsComboBox>(frm, "Cmb_Bunsho").SelectedValue = "02";
                Find<TextBox>(frm, "Txt_Hinmei").Text = "プレビュー用仕様書";
                Click(frm, "Btn_Saiban");
                recordId = frm.PARAM_ID;
                Assert.That(Find<Button>(frm, "Btn_PDFPreview").Enabled, Is.False, "the preview is disabled after numbering");
                Click(frm, "Btn_ImportExcel");
                Click(frm, "Btn_SaveTemp");
                Assert.That(user.Messages.Last(), Does.Contain("完了"));
                frm.Close();
            }

            // reopened (checked out): the load fetches the saved workbook, the preview converts the chosen sheets into the record's PDF folder
            var pdfFolder = new DrawingManagementCommon.Files.DmsRecordFile { RECORD_ID = recordId, KAITEI_NO = 1 };
            pdfFolder.SetHiddenPath(false);
            foreach (string old in Directory.GetFiles(pdfFolder.Hidden_PdfPath)) File.Delete(old);
            var again = new GP0001R_Buhinhyo(recordId);
            // Any window with an accept button that the load or the preview opens is confirmed.
            using (var user = new UserActions(f => { if (f.AcceptButton is Button ok && f != again) ok.PerformClick(); }))
            {
                again.Show();
                Application.DoEvents();
                Click(again, "Btn_PDFPreview");   // ends in opening the PDF with the system's viewer (none on a test machine)
                again.Close();
            }
            // Single fails when the preview wrote no PDF or more than one, and the file must start
            // with the same fixed signature checked earlier.
            string pdf = Directory.GetFiles(pdfFolder.Hidden_PdfPath, "*.pdf").Single();
            Assert.That(File.ReadAllBytes(pdf).Take(4), Is.EqualTo(new byte[] { 0x25, 0x50, 0x44, 0x46 }));
        }
    }
}
