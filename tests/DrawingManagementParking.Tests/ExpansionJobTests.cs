using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Window;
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
using Newtonsoft.Json.Linq;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>
    /// J7 forward expansion (G0009P_SeiTenkai), J8 reverse expansion (G0010P_GyakuTenkai), J18 work links (GP0008_SagyoLink,
    /// GP0008_SagyoExpand), opened as the program opens them under the main window, on records linked through G0011_Link.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ExpansionJobTests
    {
        private G0002P_Main main;
        private SynchronizationContext savedContext;

        /// <summary>
        /// Posts the screens' continuations (after an await) to this test thread's main window, as the program's one UI thread does.
        /// Mono's WindowsFormsSynchronizationContext posts through one control made on the first thread that made one, which in a
        /// test run may be another test's thread.
        /// </summary>
        private sealed class MainWindowContext : SynchronizationContext
        {
            private readonly Control control;

            public MainWindowContext(Control control) { this.control = control; }

            /// <summary>
            /// BeginInvoke only queues the callback on the main window's thread, so a continuation
            /// runs the next time that thread pumps messages. This is why every wait below calls
            /// Application.DoEvents rather than just sleeping.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => this.control.BeginInvoke(d, state);

            public override void Send(SendOrPostCallback d, object state) => this.control.Invoke(d, state);

            /// <summary>
            /// Returning this keeps captured copies posting to the same window. The base CreateCopy
            /// would hand back a plain context that posts to the thread pool.
            /// </summary>
            public override SynchronizationContext CreateCopy() => this;
        }

        [SetUp]
        public void ShowMain()
        {
            // as Program.InitializeApplicationAsync maps them
            CustomWebAPI.G0009_SeiTenkai = WebAPIDefine.API_COMMON_108;
            CustomWebAPI.SeiTenkai = WebAPIDefine.API_CUSTOM_61;
            CustomWebAPI.G0010_GyakuTenkai = WebAPIDefine.API_CUSTOM_60;
            CustomWebAPI.GyakuTenkai = WebAPIDefine.API_CUSTOM_62;
            CustomWebAPI.G0017_CheckCountUp = WebAPIDefine.API_COMMON_110;
            CustomWebAPI.GetCurrentRecordInfoAPI = WebAPIDefine.API_CUSTOM_68;
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            // The language chosen here decides the menu texts and Japanese column headers the
            // tests look up. The user id must match the "user1" that CheckedOut compares against.
            Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);
            this.main = new G0002P_Main();
            this.main.Show();
            Application.DoEvents();
            // Kept so TearDown can put back whatever context this thread had before the test.
            this.savedContext = SynchronizationContext.Current;
            // Without this, every new form would install its own
            // WindowsFormsSynchronizationContext over the one set next. That must happen after
            // Show, which creates the window handle that BeginInvoke needs.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new MainWindowContext(this.main));
        }

        [TearDown]
        public void CloseAll()
        {
            // Copied to a list first, because closing a form removes it from OpenForms while the
            // loop would still be enumerating it.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            Application.DoEvents();
            SynchronizationContext.SetSynchronizationContext(this.savedContext);
            // Restored so forms made by later tests install their own context again.
            WindowsFormsSynchronizationContext.AutoInstall = true;
        }

        /// <summary>Lets the windows work (their loads post asynchronously) until the condition holds.</summary>
        private static void WaitFor(Func<bool> condition, string what, UserActions user = null)
        {
            var watch = Stopwatch.StartNew();
            // Pumps messages between checks, since the screens load through posted callbacks. The
            // 15 second limit fails the test with the messages shown so far and the open windows,
            // hidden ones marked.
            while (!condition())
            {
                Assert.That(watch.ElapsedMilliseconds, Is.LessThan(15000), "waiting for " + what + (user == null ? "" : ": " + string.Join(" / ", user.Messages))
                    + " open: " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "" : "(hidden)"))));
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // One more pump lets callbacks queued by the last step run before the caller reads the
            // screen.
            Application.DoEvents();
        }

        /// <summary>
        /// Takes the most recently opened visible match. Closed or hidden instances of the same
        /// form type are skipped.
        /// </summary>
        private static T Open<T>(Func<T, bool> match = null) where T : Form =>
            Application.OpenForms.OfType<T>().LastOrDefault(f => !f.IsDisposed && f.Visible && (match == null || match(f)));

        /// <summary>Makes a record exist on the server by uploading one PDF to it.</summary>
        private static void CreateRecord(string recordId)
        {
            // The random part keeps repeated runs from reusing a file. The name without ".pdf"
            // becomes FILE_NAME.
            string local = Path.Combine(Path.GetTempPath(), recordId + "_" + Path.GetRandomFileName() + ".pdf");
            using (var document = new PdfSharp.Pdf.PdfDocument())
            {
                document.AddPage();
                document.Save(local);
            }
            using (var form = new DmsBaseForm())
            using (var req = new DmsWebRequest(form) { WebAPI = WebAPIDefine.DmsFile })
            {
                req.SetParams("ProcType", "UPLOAD");
                var item = new DmsFileUploadItem
                {
                    RECORD_ID = recordId, FILE_NAME = Path.GetFileNameWithoutExtension(local), DOC_KIND_KBN = ".pdf", MAIN_FILE_FLG = "1", LocalPath = local,
                };
                Assert.That(req.FileuploadAsync(new List<DmsFileUploadItem> { item }, false).Result, Is.True);
            }
        }

        /// <summary>Links the children below the parent through the link window (G0011_Link), as a user types them.</summary>
        private static void Link(string parent, params string[] children)
        {
            using (var window = new G0011_Link { pRecordId = parent })
            {
                window.Show();
                foreach (var child in children)
                {
                    window.Controls.Find("Txt_ChildId", true)[0].Text = child;
                    ((Button)window.Controls.Find("Btn_Add", true)[0]).PerformClick();
                }
            }
        }

        /// <summary>Makes the records of a test: TOP has MID1 and MID2 below it, MID1 has LOW below it.</summary>
        private static void CreateTree(string prefix)
        {
            // Every record must exist on the server before Link refers to it.
            foreach (var s in new[] { "TOP", "MID1", "MID2", "LOW" }) CreateRecord(prefix + s);
            Link(prefix + "TOP", prefix + "MID1", prefix + "MID2");
            Link(prefix + "MID1", prefix + "LOW");
        }

        /// <summary>Record ids of the rows of an expansion screen (the hidden id column follows the display columns).</summary>
        private static List<string> RowIds(TenkaiBaseForm form)
        {
            SheetView sheet = Spread(form).ActiveSheet;
            // The record id sits five columns from the end; with 12 columns that is column 7.
            int idColumn = sheet.ColumnCount - 5;
            return Enumerable.Range(0, sheet.RowCount).Select(r => sheet.Cells[r, idColumn].Text).ToList();
        }

        private static DmsSpread Spread(Form form) => (DmsSpread)form.Controls.Find("Spr_Result", true)[0];

        /// <summary>The user presses the left mouse button on a cell.</summary>
        private static void MouseDown(DmsSpread spread, int row, int column)
        {
            Application.DoEvents();
            DataGridView grid = spread.Controls.OfType<DataGridView>().First();
            // The constructor takes the column before the row. The 2,2 is a point inside the cell.
            var e = new DataGridViewCellMouseEventArgs(column, row, 2, 2, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            // The grid has no public way to raise a mouse down, so its protected handler is called
            // by reflection. This throws if the method is absent.
            typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { e });
        }

        /// <summary>The user clicks a button / link cell.</summary>
        private static void ClickCell(DmsSpread spread, int row, int column)
        {
            Application.DoEvents();
            // The active cell is set first, as a real click would set it.
            spread.ActiveSheet.SetActiveCell(row, column);
            DataGridView grid = spread.Controls.OfType<DataGridView>().First();
            typeof(FpSpread).GetMethod("Grid_CellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(spread, new object[] { grid, new DataGridViewCellEventArgs(column, row) });
        }

        /// <summary>The user ticks a check box cell (the spread raises ButtonClicked).</summary>
        private static void Check(DmsSpread spread, int row, int column)
        {
            Application.DoEvents();
            spread.ActiveSheet.SetActiveCell(row, column);
            DataGridView grid = spread.Controls.OfType<DataGridView>().First();
            typeof(FpSpread).GetMethod("Grid_CellValuePushed", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(spread, new object[] { grid, new DataGridViewCellValueEventArgs(column, row) { Value = true } });
        }

        /// <summary>Selects one row and picks a context-menu item by its text (in the menu or in a submenu).</summary>
        private static void ContextMenu(Form form, int row, LabelId label)
        {
            DmsSpread spread = Spread(form);
            // Cleared first so the menu acts on this one row only, not on rows selected before.
            spread.ActiveSheet.ClearSelection();
            spread.ActiveSheet.SetActiveCell(row, 2);
            spread.ActiveSheet.AddSelection(row, 0, 1, 1);
            ToolStripItem item = spread.ContextMenuStrip.Items.OfType<ToolStripMenuItem>()
                .SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>())).First(i => i.Text == DmsLanguage.GetText(label));
            item.PerformClick();
        }

        private static JObject Post(string api, string procId, params (string key, object value)[] pars)
        {
            using (var form = new DmsBaseForm())
            using (var req = new DmsWebRequest(form) { WebAPI = (WebAPIDefine)Enum.Parse(typeof(WebAPIDefine), api) })
            {
                // A null procId leaves ProcId unset. Enum.Parse throws on a name that is not
                // defined.
                if (procId != null) req.ProcId = (ProcDefine)Enum.Parse(typeof(ProcDefine), procId);
                foreach (var p in pars) req.SetParams(p.key, p.value);
                req.DoPostAsync(false).Wait();
                return req.ResJson;
            }
        }

        [Test]
        public void J7_SeiTenkai_ListsTheRecordsBelow_OpensARowOnClick_AndRowActionsOpenTheirScreens()
        {
            CreateTree("J7-");
            // T14-SHIJI-01 is a seeded record, used so MID2 has a child whose row offers the
            // instruction sheet update.
            Link("J7-MID2", "T14-SHIJI-01");
            using (var user = new UserActions(f => { }))
            {
                CommonAction.OpenG0009("J7-TOP", false).Wait();
                var tenkai = Open<G0009P_SeiTenkai>();
                Assert.That(tenkai, Is.Not.Null);
                // Three rows: TOP itself plus its two direct children. LOW shows only once MID1 is
                // opened.
                WaitFor(() => RowIds(tenkai).Count == 3, "the children of the record");
                Assert.That(RowIds(tenkai), Is.EqualTo(new[] { "J7-TOP", "J7-MID1", "J7-MID2" }));
                Assert.That(this.main.ChildWindows, Does.Contain(tenkai));

                // the user opens MID1 (its expansion check box) and closes it again
                MouseDown(Spread(tenkai), 1, 1);
                WaitFor(() => RowIds(tenkai).Count == 4, "the child of MID1");
                Assert.That(RowIds(tenkai), Is.EqualTo(new[] { "J7-TOP", "J7-MID1", "J7-LOW", "J7-MID2" }));
                // Closing is checked at once, without waiting, so the rows are expected to go away
                // synchronously.
                MouseDown(Spread(tenkai), 1, 1);
                Assert.That(RowIds(tenkai), Is.EqualTo(new[] { "J7-TOP", "J7-MID1", "J7-MID2" }));

                // the update screen of an instruction sheet below MID2, and the properties of that row
                MouseDown(Spread(tenkai), 2, 1);
                // MID1 is closed again, so MID2 is row 2 and its child lands at row 3.
                WaitFor(() => RowIds(tenkai).Count == 4, "the child of MID2");
                Assert.That(RowIds(tenkai)[3], Is.EqualTo("T14-SHIJI-01"));
                ContextMenu(tenkai, 3, LabelId.GO_TO_ORDER_SHEET_UPDATE);
                WaitFor(() => Open<GP0002A_Shijisho>(f => f.PARAM_ID == "T14-SHIJI-01") != null, "the instruction sheet screen", user);
                // Closed so the property check below is not looking at this window.
                Open<GP0002A_Shijisho>().Close();
                ContextMenu(tenkai, 3, LabelId.TENKAI_PROPERTIES);
                WaitFor(() => Open<G0004P_Property>() != null, "the property window", user);
                Assert.That(Open<G0004P_Property>()._recordIdList, Is.EqualTo(new[] { "T14-SHIJI-01" }));

                // the link window of a row (to link more records below it), and the drawing viewer of a row's PDF
                ContextMenu(tenkai, 1, LabelId.TENKAI_LINK);
                WaitFor(() => Open<G0011_Link>() != null, "the link window", user);
                Assert.That(Open<G0011_Link>().pRecordId, Is.EqualTo("J7-MID1"));
                ContextMenu(tenkai, 2, LabelId.DRAWING_VIEWER);
                WaitFor(() => Open<G8001P_MultiZumenPreview>() != null, "the drawing viewer", user);

                // the work link window of a row, and the reverse expansion
                ContextMenu(tenkai, 1, LabelId.GO_TO_WORK_LINK);
                WaitFor(() => Open<GP0008_SagyoLink>() != null, "the work link window");
                Assert.That(((TextBox)Open<GP0008_SagyoLink>().Controls.Find("Txt_Zuban", true)[0]).Text, Is.EqualTo("J7-MID1"));
                ContextMenu(tenkai, 1, LabelId.ID349);
                WaitFor(() => Open<G0010P_GyakuTenkai>() != null, "the reverse expansion of MID1");
                Assert.That(Open<G0010P_GyakuTenkai>().pRecordId, Is.EqualTo("J7-MID1"));
            }
        }

        [Test]
        public void J8_GyakuTenkai_OpensAllRowsUpToTheTop_AndChecksOutARow()
        {
            CreateTree("J8-");
            // With LOW below both MID rows, the reverse expansion has two paths to TOP.
            Link("J8-MID2", "J8-LOW"); // LOW is used in two places
            using (var user = new UserActions(f =>
            {
                // The user answers the count-up dialog with OK whenever it opens.
                if (f is G0017P_CheckCountUp check) ((Button)check.Controls.Find("Btn_Ok", true)[0]).PerformClick();
            }))
            {
                CommonAction.OpenG0010("J8-LOW", false).Wait();
                var tenkai = Open<G0010P_GyakuTenkai>();
                Assert.That(tenkai, Is.Not.Null);
                Assert.That(RowIds(tenkai), Is.EqualTo(new[] { "J8-LOW" }), string.Join(" / ", user.Messages));

                ContextMenu(tenkai, 0, LabelId.TENKAI_EXPAND_ALL);
                WaitFor(() => RowIds(tenkai).Count == 5, "all rows up to the top");
                // TOP appears once per path, so five rows are expected.
                Assert.That(RowIds(tenkai), Is.EqualTo(new[] { "J8-LOW", "J8-MID1", "J8-TOP", "J8-MID2", "J8-TOP" }));

                // check out the second row (MID1): the count-up dialog, then the server holds the check-out
                ContextMenu(tenkai, 1, LabelId.LABEL0352);
                // && binds tighter than ||. The wait also ends when the dialog closed and a
                // message came, so the asserts can report a refused check-out instead of timing
                // out.
                WaitFor(() => Open<G0017P_CheckCountUp>() == null && user.Messages.Count > 0 || CheckedOut("J8-MID1"), "the check-out");
                Assert.That(CheckedOut("J8-MID1"), Is.True, string.Join(" / ", user.Messages));
                Assert.That(CheckedOut("J8-TOP"), Is.False);
            }
        }

        private static bool CheckedOut(string recordId)
        {
            var res = Post("DmsFile", null, ("ProcType", "INFO"), ("RECORD_ID_LIST", new[] { recordId }));
            // A record counts as checked out only when the server names the logged-in user1 as its
            // holder.
            return ((JArray)res["Records"]).OfType<JObject>().Any(r => (string)r["CHECK_OUT_USER_ID"] == "user1");
        }

        /// <summary>Column of a spread by its header text.</summary>
        private static int Column(DmsSpread spread, string header) =>
            Enumerable.Range(0, spread.ActiveSheet.ColumnCount).First(c => spread.ActiveSheet.ColumnHeader.Cells[0, c].Text == header);

        /// <summary>The button columns of the work link window (▼展開, ▲展開: the button shows the name, the header is blank).</summary>
        private static List<int> ButtonColumns(DmsSpread spread) =>
            Enumerable.Range(0, spread.ActiveSheet.ColumnCount).Where(c => spread.ActiveSheet.ColumnHeader.Cells[0, c].Text == " ").ToList();

        /// <summary>
        /// The seed's work links: instruction sheet T14-SHIJI-01 (TK2001) work A → parts list T14-BUHIN-01 (TK1001) work A →
        /// drawings T14-ZU-01 (TK5001) and T14-ZU-02 (TK5002) work A; T14-BUHIN-01 work B → T14-ZU-02 work B.
        /// </summary>
        [Test]
        public void J18_SagyoLink_SearchesTheWorksOfRecords_UpdatesMakerData_AndTheWorkExpansionsOpenTheLinkedRecords()
        {
            using (var user = new UserActions(f => { }))
            {
                var link = new GP0008_SagyoLink("T14-BUHIN-01");
                link.ShowForm(this.main, false);
                WaitFor(() => link.Visible, "the work link window");
                var zuban = (TextBox)link.Controls.Find("Txt_Zuban", true)[0];
                Assert.That(zuban.Text, Is.EqualTo("TK1001"));

                // every work of the records whose drawing number starts with tk (upper-cased), then work A only
                zuban.Text = "tk";
                var search = (Button)link.Controls.Find("Btn_Search", true)[0];
                search.PerformClick();
                DmsSpread spread = Spread(link);
                WaitFor(() => spread.ActiveSheet.RowCount > 0, "the found works", user);
                Func<List<string>> found = () => ((DataTable)spread.DataSource).Rows.Cast<DataRow>()
                    .Where(r => r["RECORD_ID"].ToString().StartsWith("T14-")).Select(r => r["ZUBAN"] + " " + r["SAGYO"]).ToList();
                Assert.That(found(), Is.EqualTo(new[] { "TK1001 A", "TK1001 B", "TK2001 A", "TK5001 A", "TK5002 A", "TK5002 B" }));
                var sagyo = (ComboBox)link.Controls.Find("Cmb_Sagyo", true)[0];
                // IndexOf gives -1 if the list has no "A", which leaves nothing selected.
                sagyo.SelectedIndex = sagyo.Items.Cast<object>().Select(sagyo.GetItemText).ToList().IndexOf("A");
                search.PerformClick();
                WaitFor(() => found().Count == 4, "the works A", user);
                Assert.That(found(), Is.EqualTo(new[] { "TK1001 A", "TK2001 A", "TK5001 A", "TK5002 A" }));

                // the user types the maker of TK5001's work A and updates; searching by maker finds only that work
                var table = (DataTable)spread.DataSource;
                int row = table.Rows.IndexOf(table.Rows.Cast<DataRow>().First(r => r["RECORD_ID"].ToString() == "T14-ZU-01"));
                spread.ActiveSheet.Cells[row, Column(spread, "メーカーA")].Text = "東洋パーキング";
                // Setting the cell text here does not raise the spread's Change, so the row's edit
                // flag and the button's state are set by hand.
                table.Rows[row]["EDIT_FLG"] = "1";
                var update = (Button)link.Controls.Find("Btn_Update", true)[0];
                update.Enabled = true;
                update.PerformClick();
                // The wait relies on the window disabling 更新 once the update has finished.
                WaitFor(() => !update.Enabled, "the update", user);
                ((TextBox)link.Controls.Find("Txt_Zaishitsu", true)[0]).Text = "東洋";
                search.PerformClick();
                WaitFor(() => spread.ActiveSheet.RowCount == 1, "the work with that maker", user);
                Assert.That(((DataTable)spread.DataSource).Rows[0]["RECORD_ID"], Is.EqualTo("T14-ZU-01"));
                ((TextBox)link.Controls.Find("Txt_Zaishitsu", true)[0]).Text = "";

                // ▼展開 of the parts list's work A: the parts list, then its drawings (with the maker) when the user opens it
                zuban.Text = "TK1001";
                search.PerformClick();
                WaitFor(() => spread.ActiveSheet.RowCount == 1, "TK1001 A", user);
                ClickCell(spread, 0, ButtonColumns(spread)[0]); // ▼展開
                WaitFor(() => Open<GP0008_SagyoExpand>() != null, "the forward work expansion", user);
                var down = Open<GP0008_SagyoExpand>();
                // PARAM_SEIGYAKU is "1" for the forward expansion; the reverse one below is found
                // by "0".
                Assert.That(new[] { down.PARAM_ID, down.PARAM_SAGYO, down.PARAM_SEIGYAKU }, Is.EqualTo(new[] { "T14-BUHIN-01", "A", "1" }));
                DmsSpread tree = Spread(down);
                WaitFor(() => tree.ActiveSheet.RowCount == 1, "the root row", user);
                Check(tree, 0, Column(tree, "図番"));
                var rows = (DataTable)tree.DataSource;
                // Three rows: the parts list plus its two drawings of work A.
                WaitFor(() => rows.Rows.Count == 3, "the drawings of the parts list", user);
                // the rows added under it leave the parts list's own row as it was drawn (its 図番 beside the open tree's box)
                Assert.That(((FarPoint.Win.Spread.CellType.CheckBoxCellType)tree.ActiveSheet.Cells[0, Column(tree, "図番")].CellType).Caption, Is.EqualTo("TK1001"));
                Assert.That(rows.Rows.Cast<DataRow>().Select(r => r["RECORD_ID"] + " " + r["SAGYO"] + " " + r["MAKER_NAME_A"]),
                    Is.EqualTo(new[] { "T14-BUHIN-01 A ", "T14-ZU-01 A 東洋パーキング", "T14-ZU-02 A " }));

                // ▲展開 of the parts list's work A: the instruction sheet above it, whose 表示 link opens the instruction sheet screen
                ClickCell(spread, 0, ButtonColumns(spread)[1]); // ▲展開
                WaitFor(() => Open<GP0008_SagyoExpand>(f => f.PARAM_SEIGYAKU == "0") != null, "the reverse work expansion", user);
                tree = Spread(Open<GP0008_SagyoExpand>(f => f.PARAM_SEIGYAKU == "0"));
                WaitFor(() => tree.ActiveSheet.RowCount == 1, "the root row", user);
                Check(tree, 0, Column(tree, "図番"));
                rows = (DataTable)tree.DataSource;
                WaitFor(() => rows.Rows.Count == 2, "the instruction sheet above", user);
                // The root row is row 0, so the record above it is row 1.
                Assert.That(rows.Rows[1]["RECORD_ID"], Is.EqualTo("T14-SHIJI-01"));
                Assert.That(rows.Rows[1]["BUNSHO_KUBUN"], Is.EqualTo("指示書"));
                ClickCell(tree, 1, Column(tree, "表示"));
                WaitFor(() => Open<GP0002A_Shijisho>(f => f.PARAM_ID == "T14-SHIJI-01") != null, "the instruction sheet", user);
            }
        }

        /// <summary>Opens the work link window of a record and searches its work B; returns the window.</summary>
        private GP0008_SagyoLink SearchWorkB(string recordId)
        {
            var link = new GP0008_SagyoLink(recordId);
            link.ShowForm(this.main, false);
            WaitFor(() => link.Visible, "the work link window");
            var sagyo = (ComboBox)link.Controls.Find("Cmb_Sagyo", true)[0];
            sagyo.SelectedIndex = sagyo.Items.Cast<object>().Select(sagyo.GetItemText).ToList().IndexOf("B");
            ((Button)link.Controls.Find("Btn_Search", true)[0]).PerformClick();
            WaitFor(() => Spread(link).ActiveSheet.RowCount == 1, "the record's work B");
            return link;
        }

        /// <summary>Types a maker into the first row's メーカーA, marks the row edited (as the spread's Change does) and presses 更新.</summary>
        private static void UpdateMaker(GP0008_SagyoLink link, string maker)
        {
            DmsSpread spread = Spread(link);
            spread.ActiveSheet.Cells[0, Column(spread, "メーカーA")].Text = maker;
            ((DataTable)spread.DataSource).Rows[0]["EDIT_FLG"] = "1";
            var update = (Button)link.Controls.Find("Btn_Update", true)[0];
            update.Enabled = true;
            update.PerformClick();
            Application.DoEvents();
        }

        /// <summary>The stored maker A of a record's work (what a new search of the window shows).</summary>
        private static string StoredMaker(string recordId, string sagyo)
        {
            var res = Post("APIC105", "ProcId_SL030", ("ProcType", "SEARCH"), ("ZUBAN", ""), ("SAGYO", sagyo), ("HINMEI", ""),
                ("MAKER_NAME", ""), ("MODEL_NUMBER", ""), ("DATA_KBN", "A"));
            // Single throws unless the search returns exactly one row for the record's work.
            return (string)((JArray)res["SearchResult"]).OfType<JObject>().Single(r => (string)r["RECORD_ID"] == recordId)["MAKER_NAME_A"];
        }

        [Test]
        public void SagyoLink_MakerLongerThanItsBytes_IsRefused_AClearedMakerIsRemoved()
        {
            using (var user = new UserActions(f => { }))
            {
                var link = SearchWorkB("T14-ZU-02");

                // 31 full-width characters are 62 bytes: the maker A allows 60
                UpdateMaker(link, new string('駐', 31));
                WaitFor(() => user.Messages.Any(m => m.Contains("(E0004)")), "the length message", user);
                Assert.That(user.Messages.Last(), Does.Contain("60").And.Contain("62"));
                // The refused update must leave the stored maker as it was, which the test expects
                // to be empty.
                Assert.That(StoredMaker("T14-ZU-02", "B"), Is.Empty);

                UpdateMaker(link, new string('駐', 30));
                WaitFor(() => StoredMaker("T14-ZU-02", "B") == new string('駐', 30), "the stored maker", user);

                // An empty maker must remove the stored value, not leave the old one.
                UpdateMaker(link, "");
                WaitFor(() => StoredMaker("T14-ZU-02", "B") == "", "the removed maker", user);
            }
        }

        [Test]
        public void Expansions_OfARecordThatDoesNotExist_SayNoDataAndDoNotStayOpen()
        {
            using (var user = new UserActions(f => { }))
            {
                CommonAction.OpenG0009("R-NONE-14", false).Wait();
                // The counts are cumulative: each refused open adds exactly one message.
                WaitFor(() => user.Messages.Count == 1 && Open<G0009P_SeiTenkai>() == null, "the forward expansion to close", user);
                CommonAction.OpenG0010("R-NONE-14", false).Wait();
                WaitFor(() => user.Messages.Count == 2 && Open<G0010P_GyakuTenkai>() == null, "the reverse expansion to close", user);
                // The work link window is expected to close by itself for an unknown record.
                new GP0008_SagyoLink("R-NONE-14").ShowForm(this.main, false);
                WaitFor(() => user.Messages.Count == 3 && Open<GP0008_SagyoLink>() == null, "the work link window to close", user);
                Assert.That(user.Messages, Has.All.Contain("(E0010)"));
            }
        }
    }
}
