/*
 * Drives the copy-request windows (A, R and the older form) as a user would, and checks both what
 * the screens show and the record the server wrote to its data file. The helpers reach private
 * fields and event handlers by reflection, press buttons through PerformClick and write spread
 * cells before calling the change handler themselves. A one-time setup swaps the label and message
 * tables in SystemTables for the ones the server returns, and the one-time teardown puts the
 * earlier tables back. Before each test the parking command and user singletons are installed
 * again and a login is made. Message-box texts are read back through UserActions.Messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using Newtonsoft.Json.Linq;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>
    /// J13-J15: the copy requests — old form GP0003, copy request A (G8002PA, also from an instruction sheet) and R (G8002PR).
    /// The seed holds the drawings the requests list (CP-SHIJI-001 instruction sheet with parts list CP-BUHIN-100, ...) and their work links.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CopyRequestTests
    {
        /// <summary>
        /// Binding flags for the reflection helpers: public and non-public instance members, so
        /// private fields such as meisai and private handlers such as menuTenkaiShiji_Click are
        /// found.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>
        /// The tables SystemTables held before this fixture replaced them, kept so the teardown can
        /// restore them for later fixtures.
        /// </summary>
        private System.Data.DataTable savedLabels, savedMessages;

        /// <summary>The label and message texts, as Program loads them at start (API_COMMON_03); put back afterwards.</summary>
        [OneTimeSetUp]
        public void LoadTexts()
        {
            // The current tables are saved before the server's are assigned, so PutTextsBack can
            // restore exactly what was there.
            savedLabels = SystemTables.Labels;
            savedMessages = SystemTables.Messages;
            using (var req = new DrawingManagementCommon.Trans.DmsWebRequest(new UserInfoParking(), "Program") { WebAPI = DrawingManagementCommon.Const.WebAPIDefine.API_COMMON_03 })
            {
                // Blocks on the post; if the text API fails, the whole fixture stops here and the
                // tables stay unchanged.
                Assert.That(req.DoPostAsync(false, "").Result, Is.True);
                // The response carries the tables as JSON under "labels" and "messages". Each is
                // deserialized into a DataTable, which is the form the screens read their texts
                // from.
                SystemTables.Labels = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Data.DataTable>(req.ResJson["labels"].ToString());
                SystemTables.Messages = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Data.DataTable>(req.ResJson["messages"].ToString());
            }
        }

        [OneTimeTearDown]
        public void PutTextsBack()
        {
            SystemTables.Labels = savedLabels;
            SystemTables.Messages = savedMessages;
        }

        [SetUp]
        public void Login()
        {
            // Both singletons are replaced in every test, so an earlier test's login or command
            // object cannot leak into the next one.
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);
        }

        /// <summary>
        /// Reads a field of the form's runtime type. A private field declared in a base class is
        /// not found this way, and GetField then returns null, so the GetValue call throws
        /// NullReferenceException. The cast throws when T does not match the field's type.
        /// </summary>
        private static T Get<T>(object form, string name) => (T)form.GetType().GetField(name, Any).GetValue(form);

        /// <summary>
        /// Picks the first method whose name and parameter count both match, so overloads with the
        /// same count are chosen by reflection order. First throws when none matches, and an
        /// exception raised inside the handler arrives wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object form, string name, params object[] args) =>
            form.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);

        /// <summary>The user clicks a menu item or button whose handler is (sender, EventArgs).</summary>
        private static void Click(object form, string handler) => Call(form, handler, null, EventArgs.Empty);

        /// <summary>
        /// Controls.Find searches nested containers, and [0] throws when no control has that name.
        /// PerformClick raises Click only when the button can be selected, so the form must be
        /// shown and the button enabled.
        /// </summary>
        private static void Press(Form form, string button) => ((Button)form.Controls.Find(button, true)[0]).PerformClick();

        /// <summary>
        /// Trims each drawing number, because expanded lines carry leading spaces for their level,
        /// and drops blank numbers, such as a trailing empty line. A line whose ZUBAN is null would
        /// throw here.
        /// </summary>
        private static List<string> Zubans(IEnumerable<CopyRequestMeisaiInfo> meisai) =>
            meisai.Select(m => m.ZUBAN.Trim()).Where(z => z != "").ToList();

        /// <summary>What the server stored for a copy request (its data file).</summary>
        private static JObject Stored(string recordId) =>
            JObject.Parse(File.ReadAllText(Path.Combine(ServerFixture.DataFolder, "data.json")))["tables"]["TBW_COPY_REQUEST"]
                .OfType<JObject>().Single(r => (string)r["RECORD_ID"] == recordId);

        /// <summary>The user types into a cell of the old form's lines (the spread raises Change).</summary>
        private static void TypeCell(GP0003_CopyRequest form, SheetView sheet, int row, int column, string text)
        {
            // Writing Value from code does not run the form's own edit handling, so the next line
            // calls onDetailChange with the same row and column the spread's Change event would
            // pass.
            sheet.Cells[row, column].Value = text;
            Call(form, "onDetailChange", null, new ChangeEventArgs(null, row, column));
        }

        /// <summary>
        /// Shows the form and pumps the message queue once, so Load handlers and deferred
        /// initialisation have run before the test reads fields or clicks buttons.
        /// </summary>
        private static T Show<T>(T form) where T : Form
        {
            // Show is needed before any Press, since PerformClick does nothing on a button that is
            // not visible.
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Test]
        public void CopyRequestA_FromInstructionSheet_Registers_ThenReopenedExpandsSortsChecksAndUpdates()
        {
            // The callback passed to UserActions does nothing here; other tests use it to answer a
            // file dialog. The using block ends the message capture when the test leaves.
            using (var user = new UserActions(f => { }))
            {
                // the instruction sheet A's copy request button: sheet record, work A, job number, product kind, copies
                var frm = Show(new G8002PA_CopyRequest_N("CPR-SHIJI-1", "A", "S24-0101", "立体駐車場", 2));
                // The same BindingList instance is kept by the form until a sort replaces it, so
                // later checks read it without fetching it again.
                var meisai = Get<BindingList<CopyRequestMeisaiInfo>>(frm, "meisai");
                Assert.That(Zubans(meisai), Is.EqualTo(new[] { "CP-SHIJI-001" }));
                Assert.That(meisai[0].DOCUMENT_TYPE, Is.EqualTo("指示書"));
                // The check runs before registering; without it the lines have no processing kind
                // set.
                Press(frm, "Btn_Check");
                Press(frm, "Btn_Regist");
                Assert.That(user.Messages.Last(), Does.StartWith("登録が完了しました"));
                // Registering disposes the form, but PARAM_ID stays readable on the disposed
                // instance and names the new record.
                Assert.That(frm.IsDisposed, Is.True, "the form closes after registering");
                string recordId = frm.PARAM_ID;
                JObject stored = Stored(recordId);
                Assert.That((string)stored["DATA_KBN"], Is.EqualTo("K"));
                Assert.That((string)stored["HEADER"]["SAKUBAN"], Is.EqualTo("S24-0101"));
                // The request number starts with K, the current year and a hyphen, so a run in a
                // new year still matches.
                Assert.That((string)stored["HEADER"]["COPY_REQUEST_NO"], Does.StartWith("K" + DateTime.Today.Year + "-"));

                // the record opens in this screen (kind 3, data kbn K), in update mode: the lines' menu (expand, add, delete) is offered there
                Assert.That(CommonAction.GetCheckSrc("3", new DmsCommandParking().checkDataKbn(frm, recordId, "3"), out var formId), Is.True);
                Assert.That(formId, Is.EqualTo(DrawingManagementCommon.Const.DmsCommonConstValue.FormId.G8002PA_COPYREQUEST_N_E));
                // Opening by record id alone loads the stored request, which is why the mode read
                // next is UPDATE and not new.
                frm = Show(new G8002PA_CopyRequest_N(recordId));
                Assert.That(Get<CopyRequestCommonFunc.MODE>(frm, "gamenMode"), Is.EqualTo(CopyRequestCommonFunc.MODE.UPDATE));
                meisai = Get<BindingList<CopyRequestMeisaiInfo>>(frm, "meisai");
                SheetView sheet = ((DmsSpread)frm.Controls.Find("Spr_Detail", true)[0]).ActiveSheet;
                Assert.That(Zubans(meisai), Is.EqualTo(new[] { "CP-SHIJI-001" }));

                // 流用 of a work request issued earlier: the new request shows the kind and date it takes over
                var header = Get<CopyRequestHeaderInfo>(frm, "header");
                // The header is the form's own object, so changing it here is what the reuse
                // button copies.
                header.REQUEST_KBN = "作業依頼";
                header.HAKKO_DATE = "2026/01/05 09:00:00";
                Press(frm, "Btn_Ryuyou");
                // The reuse window is the only other open, undisposed instance of this form;
                // Single throws if the button opened none or more than one.
                var reuse = Application.OpenForms.OfType<G8002PA_CopyRequest_N>().Single(f => f != frm && !f.IsDisposed);
                Assert.That(Get<CopyRequestHeaderInfo>(reuse, "header").REQUEST_KBN, Is.EqualTo(header.REQUEST_KBN).And.Not.Empty);
                // Exactly one of the two request-kind radio buttons is checked, the one matching
                // the header's REQUEST_KBN.
                Assert.That(((RadioButton)reuse.Controls.Find("Rad_IraiCopy", true)[0]).Checked, Is.EqualTo(header.REQUEST_KBN == "コピー依頼"));
                Assert.That(((RadioButton)reuse.Controls.Find("Rad_IraiSagyo", true)[0]).Checked, Is.EqualTo(header.REQUEST_KBN == "作業依頼"));
                // Only the date part of the issue timestamp is shown, formatted yyyy/MM/dd; the
                // time is dropped.
                Assert.That(reuse.Controls.Find("Txt_HakkoDate", true)[0].Text, Is.EqualTo(DateTime.Parse(header.HAKKO_DATE).ToString("yyyy/MM/dd")));
                // An empty record name shows that the reused request is a new record, not the old
                // one opened again.
                Assert.That(((Label)reuse.Controls.Find("Lbl_RecordName", true)[0]).Text, Is.Empty);
                reuse.Close();

                // expand the instruction sheet, then the parts list it holds (one level: the omitted drawing stays out)
                sheet.SetActiveCell(0, 4);
                Click(frm, "menuTenkaiShiji_Click");
                // Expanding inserts the sheet's lines directly below it. The parts list's own
                // lines are not brought in yet, and the omitted drawing stays out.
                Assert.That(Zubans(meisai), Is.EqualTo(new[] { "CP-SHIJI-001", "CP-BUHIN-100", "CP-ZU-101" }));
                Application.DoEvents();
                // Events are pumped first so the spread has caught up with the list; its row count
                // must equal the list's count.
                Assert.That(sheet.RowCount, Is.EqualTo(meisai.Count), "the spread shows the expanded lines");
                // The sheet itself is level 1, so its lines come in at level 2.
                Assert.That(meisai[1].LV, Is.EqualTo(2));
                sheet.SetActiveCell(1, 4);
                Click(frm, "menuTenkaiBuhin_Click");
                // The parts list's two drawings go in right after row 1. CP-ZU-101 therefore
                // appears twice: at index 2 from the parts list (level 3) and at index 4 from the
                // sheet (level 2).
                Assert.That(Zubans(meisai), Is.EqualTo(new[] { "CP-SHIJI-001", "CP-BUHIN-100", "CP-ZU-101", "CP-ZU-102", "CP-ZU-101" }));
                Assert.That(meisai[2].LV, Is.EqualTo(3));
                // The raw number holds four leading spaces at level 3, which is why Zubans trims
                // before comparing.
                Assert.That(meisai[2].ZUBAN, Is.EqualTo("    CP-ZU-101"), "indented by level");

                // add a line and delete it again
                int count = meisai.Count;
                // Adds one line, and deleting the last line then removes exactly that one, so the
                // count returns to its earlier value.
                Click(frm, "Btn_AddRow_Click");
                Assert.That(meisai.Count, Is.EqualTo(count + 1));
                Click(frm, "Btn_DelLastRow_Click");
                Assert.That(meisai.Count, Is.EqualTo(count));

                // sort by document type: instruction sheet, parts list, drawings; then back in the order of the forms (parts list order)
                Click(frm, "menuSortDocumentType_Click");
                // Sorting puts a new list in the field, so the reference is fetched again; the old
                // one would show the unsorted order.
                meisai = Get<BindingList<CopyRequestMeisaiInfo>>(frm, "meisai");
                Assert.That(meisai.Select(m => m.DOCUMENT_TYPE).Take(3), Is.EqualTo(new[] { "指示書", "部品表", "図面" }));
                Click(frm, "menuSortBuhyo_Click");
                meisai = Get<BindingList<CopyRequestMeisaiInfo>>(frm, "meisai");
                // Sorting back by parts-list order keeps all five drawing lines, the duplicate
                // included.
                Assert.That(Zubans(meisai).Count, Is.EqualTo(5));

                // parts check (confirmed), then update: drawings without a file are to be registered (that comes before the duplicate rule)
                Press(frm, "Btn_Check");
                // After the check, Distinct leaves a single value: every line is marked for
                // registration. Lines without a file get this kind before the duplicate rule could
                // mark the second CP-ZU-101.
                Assert.That(meisai.Select(m => m.SHORI_KBN).Distinct(), Is.EqualTo(new[] { "登録依頼する" }));
                Press(frm, "Btn_Regist");
                Assert.That(user.Messages.Last(), Does.StartWith("登録が完了しました"));
                stored = Stored(recordId);
                // Stored lines are sorted before comparing, so only the set of numbers counts, and
                // both copies of CP-ZU-101 must be stored.
                Assert.That(stored["MEISAI"].Select(m => (string)m["ZUBAN"]).OrderBy(z => z),
                    Is.EqualTo(new[] { "CP-BUHIN-100", "CP-SHIJI-001", "CP-ZU-101", "CP-ZU-101", "CP-ZU-102" }));
            }
        }

        [Test]
        public void CopyRequestA_Templates_SaveApplyAutomaticCallAndDelete()
        {
            using (var user = new UserActions(f => { }))
            {
                // An empty record id opens a new request with no source sheet.
                var frm = Show(new G8002PA_CopyRequest_N(string.Empty));
                var combo = (DmsComboBox)frm.Controls.Find("Cmb_CallSetting", true)[0];
                var auto = (CheckBox)frm.Controls.Find("Chk_AutomaticallyCall", true)[0];
                // The remark is set on the header so that the saved template carries it and it can
                // be seen coming back later.
                Get<CopyRequestHeaderInfo>(frm, "header").BIKOU = "製本は別途";
                combo.SelectedIndex = -1; // a new name typed into the box selects no choice
                combo.Text = "T-J14 製本";
                auto.Checked = true;
                // Saving stores the screen's settings under the combo text. With the box ticked,
                // the template is also marked to be called by itself on new requests.
                Press(frm, "Btn_SaveSetting");
                Assert.That(user.Messages.Last(), Does.Contain("登録が完了しました"));
                // After saving, the combo's selected value is the new template's id, which is
                // compared with mainId on the next form.
                string id = combo.SelectedValue.ToString();
                Assert.That(id, Is.Not.Empty);
                frm.Close();

                // a new request calls the automatic template by itself; "apply" brings its settings back after a change
                var next = Show(new G8002PA_CopyRequest_N(string.Empty));
                Assert.That(Get<CopyRequestHeaderInfo>(next, "header").BIKOU, Is.EqualTo("製本は別途"));
                // mainId holds the id of the template the form called on opening, here the
                // automatic one just saved.
                Assert.That(Get<string>(next, "mainId"), Is.EqualTo(id));
                Get<CopyRequestHeaderInfo>(next, "header").BIKOU = "";
                var nextCombo = (DmsComboBox)next.Controls.Find("Cmb_CallSetting", true)[0];
                // Reflect finds the template by the name in the box and writes its settings back
                // over the cleared remark.
                nextCombo.Text = "T-J14 製本";
                Press(next, "Btn_ReflectSetting");
                Assert.That(Get<CopyRequestHeaderInfo>(next, "header").BIKOU, Is.EqualTo("製本は別途"));

                // delete it: the list keeps only its empty line, no template is called any more
                Press(next, "Btn_DeleteSetting");
                Assert.That(user.Messages.Last(), Does.Contain("削除が完了しました"));
                // Deleting the only template empties settingList, leaves the combo with its own
                // empty choice and clears mainId.
                Assert.That(Get<System.Data.DataTable>(next, "settingList").Rows.Count, Is.EqualTo(0));
                Assert.That(nextCombo.Items.Count, Is.EqualTo(1), "only the combo's own empty choice");
                Assert.That(Get<string>(next, "mainId"), Is.Empty);
                next.Close();
            }
        }

        [Test]
        public void CopyRequestA_NewRequest_ShowsTheAutomaticSettingOverTheDefaults()
        {
            using (var user = new UserActions(f => { }))
            {
                // A new request form opens with the default fold, and the test changes it before
                // saving.
                var frm = Show(new G8002PA_CopyRequest_N(string.Empty));
                ((RadioButton)frm.Controls.Find("Chk_OriNormal", true)[0]).PerformClick(); // 単折 instead of the default ファイル折
                var combo = (DmsComboBox)frm.Controls.Find("Cmb_CallSetting", true)[0];
                combo.SelectedIndex = -1;
                combo.Text = "T-J14 単折";
                ((CheckBox)frm.Controls.Find("Chk_AutomaticallyCall", true)[0]).Checked = true;
                Press(frm, "Btn_SaveSetting");
                // The second form opens while the automatic template still exists, so it calls it.
                // It is deleted right after, through the first form, so later tests open new
                // requests with no automatic template.
                var next = Show(new G8002PA_CopyRequest_N(string.Empty));
                Press(frm, "Btn_DeleteSetting");
                frm.Close();

                // The second form shows the template's fold over its default, together with the
                // template's name and its automatic flag.
                Assert.That(((RadioButton)next.Controls.Find("Chk_OriNormal", true)[0]).Checked, Is.True);
                Assert.That(next.Controls.Find("Cmb_CallSetting", true)[0].Text, Is.EqualTo("T-J14 単折"));
                Assert.That(((CheckBox)next.Controls.Find("Chk_AutomaticallyCall", true)[0]).Checked, Is.True);
                next.Close();
            }
        }

        [Test]
        public void CopyRequestA_FullExpansion_StoresEachLinesOwnParent()
        {
            using (var user = new UserActions(f => { }))
            {
                // Same sheet as the first test, asked for one copy.
                var frm = Show(new G8002PA_CopyRequest_N("CPR-SHIJI-1", "A", "S24-0101", "立体駐車場", 1));
                SheetView sheet = ((DmsSpread)frm.Controls.Find("Spr_Detail", true)[0]).ActiveSheet;
                sheet.SetActiveCell(0, 4);
                Click(frm, "menuTenkaiShiji_Click");
                sheet.SetActiveCell(1, 4); // CP-BUHIN-100: CP-BUHIN-110 comes in below it, and CP-ZU-111 below that
                // Full expansion brings in nested parts lists and their drawings, each one level
                // deeper than its parent.
                Click(frm, "menuTenkaiBuhinAll_Click");
                Press(frm, "Btn_Check");
                Press(frm, "Btn_Regist");
                // Registering closes the form; PARAM_ID still names the stored record.
                JObject stored = Stored(frm.PARAM_ID);
                // Looks up the first stored line with that number and returns its P_ZUBAN; First
                // throws if the number is missing.
                string parent(string zuban) => (string)stored["MEISAI"].First(m => (string)m["ZUBAN"] == zuban)["P_ZUBAN"];
                // Each line keeps its direct parent, not the top parts list: CP-ZU-111 points at
                // CP-BUHIN-110, and that one at CP-BUHIN-100.
                Assert.That(parent("CP-ZU-111"), Is.EqualTo("CP-BUHIN-110"));
                Assert.That(parent("CP-BUHIN-110"), Is.EqualTo("CP-BUHIN-100"));
            }
        }

        [Test]
        public void CopyRequestR_FromInstructionSheet_ChecksData_CallsSetting_AndRegisters()
        {
            using (var user = new UserActions(f => { }))
            {
                // The R form opened from sheet R with work A, its job number, product kind and one
                // copy.
                var frm = Show(new G8002PR_CopyRequest_N("CPR-SHIJI-R", "A", "S24-0215", "機械式駐車場", 1));
                var meisai = Get<BindingList<CopyRequestMeisaiInfo>>(frm, "meisai");
                Assert.That(Zubans(meisai), Is.EqualTo(new[] { "CP-SHIJI-R01" }));
                // Lines added straight to the list skip the screen's input handling; the check
                // later decides their kind.
                meisai.Add(new CopyRequestMeisaiInfo { ZUBAN = "CP-ZU-102", SAGYO = "A" });
                meisai.Add(new CopyRequestMeisaiInfo { ZUBAN = "CP-NONE-9", SAGYO = "A" });

                // save the settings under a name, change them, call the setting back
                var combo = (DmsComboBox)frm.Controls.Find("Cmb_CallSetting", true)[0];
                // Local helper for looking up radio buttons by name; also used for the
                // request-kind radio button.
                RadioButton ori(string name) => (RadioButton)frm.Controls.Find(name, true)[0];
                Get<CopyRequestHeaderInfo>(frm, "header").HAITATSUSAKI = "第二工場";
                // The screen shows the file fold at the moment the setting is saved, so that is
                // the fold the setting stores.
                ori("Chk_OriFile").Checked = true;
                combo.Text = "T-J15 工場";
                Press(frm, "Btn_SaveSetting");
                Get<CopyRequestHeaderInfo>(frm, "header").HAITATSUSAKI = "";
                ori("Chk_OriNormal").Checked = true;
                // Reflect brings back the saved delivery place and fold over the values changed
                // after saving.
                Press(frm, "Btn_ReflectSetting");
                Assert.That(Get<CopyRequestHeaderInfo>(frm, "header").HAITATSUSAKI, Is.EqualTo("第二工場"));
                Assert.That(ori("Chk_OriFile").Checked, Is.True, "the fold the screen showed when the setting was saved");
                // the setting changes the print settings only: the job number from the sheet stays
                Assert.That(frm.Controls.Find("Txt_Sakuban", true)[0].Text, Is.EqualTo("S24-0215"));

                // the data check: a drawing the server does not know is an error line, known drawings without a file are to be registered
                Press(frm, "Btn_Check");
                // The check may replace the list, so it is fetched again before reading the
                // processing kinds.
                meisai = Get<BindingList<CopyRequestMeisaiInfo>>(frm, "meisai");
                // A drawing the server does not know gets the error kind, while a known drawing
                // without a file is to be registered.
                Assert.That(meisai.Single(m => m.ZUBAN.Trim() == "CP-NONE-9").SHORI_KBN, Is.EqualTo("エラー"));
                Assert.That(meisai.Single(m => m.ZUBAN.Trim() == "CP-ZU-102").SHORI_KBN, Is.EqualTo("登録依頼する"));
                // the kind of request: 作業依頼 asks no copies (no copy counts to enter) and is registered as such
                ori("Rad_IraiSagyo").PerformClick();
                // With the work-request kind chosen, the copy-count panel is disabled, as no
                // copies are asked.
                Assert.That(frm.Controls.Find("Pnl_BusuInfo", true)[0].Enabled, Is.False);
                Press(frm, "Btn_Regist");
                // On failure the assertion shows every captured message, so the cause of a refused
                // registration can be seen.
                Assert.That(frm.IsDisposed, Is.True, string.Join(" / ", user.Messages));
                JObject stored = Stored(frm.PARAM_ID);
                Assert.That((string)stored["DATA_KBN"], Is.EqualTo("R"));
                Assert.That((string)stored["HEADER"]["REQUEST_KBN"], Is.EqualTo("作業依頼"));
                // Three stored lines: the sheet's own line and both added lines, the error line
                // included.
                Assert.That(stored["MEISAI"].Count(), Is.EqualTo(3));
            }
        }

        [Test]
        public void OldCopyRequest_EditLinesAndPost_ThenReopen()
        {
            using (var user = new UserActions(f => { }))
            {
                // The older form, new record (empty id).
                var frm = Show(new GP0003_CopyRequest(string.Empty));
                var product = (DmsComboBox)frm.Controls.Find("Cmb_ProductKbn", true)[0];
                // Product kind is chosen by value; the stored header keeps its label, checked
                // below.
                product.SelectedValue = "02";
                frm.Controls.Find("Txt_Sakuban", true)[0].Text = "SK-OLD1";
                frm.Controls.Find("Txt_Tel", true)[0].Text = "03-1234-5678";
                frm.Controls.Find("Txt_DeliveryTime", true)[0].Text = "2027/01/15";
                SheetView sheet = ((DmsSpread)frm.Controls.Find("Spr_Detail", true)[0]).ActiveSheet;
                // Each cell goes through TypeCell, so the form's change handler sees it as typed;
                // columns 0 and 1 are the drawing number and its work.
                TypeCell(frm, sheet, 0, 0, "CP-ZU-101");
                TypeCell(frm, sheet, 0, 1, "A");
                TypeCell(frm, sheet, 1, 0, "CP-ZU-102");
                TypeCell(frm, sheet, 1, 1, "B");
                // The older form registers in one step, with no separate check button.
                Press(frm, "Btn_Regist");
                Assert.That(user.Messages.Last(), Does.Contain("コピー依頼が完了しました"));
                JObject stored = Stored(frm.PARAM_ID);
                Assert.That((string)stored["DATA_KBN"], Is.EqualTo("OLD"));
                Assert.That((string)stored["HEADER"]["PRODUCT_KBN_VALUE"], Is.EqualTo("機械式駐車場"));
                // The delivery date is stored as 14 digits (year, month, day, then hour, minute
                // and second on the 24-hour clock), with the time at zero when only a date is
                // typed.
                Assert.That((string)stored["HEADER"]["KIBO_NOKI"], Is.EqualTo("20270115000000"), "the delivery day is stored on the 24-hour clock");
                // The lines are stored in the order they were typed, each number with its work.
                Assert.That(stored["MEISAI"].Select(m => (string)m["ZUBAN"] + "/" + (string)m["SAGYO"]), Is.EqualTo(new[] { "CP-ZU-101/A", "CP-ZU-102/B" }));

                // the record (kind 3, data kbn OLD) opens in the old form
                Assert.That(CommonAction.GetCheckSrc("3", new DmsCommandParking().checkDataKbn(frm, frm.PARAM_ID, "3"), out var formId), Is.True);
                Assert.That(formId, Is.EqualTo(DrawingManagementCommon.Const.DmsCommonConstValue.FormId.GP0003_COPYREQUEST_EDIT));
                var reopened = Show(new GP0003_CopyRequest(frm.PARAM_ID));
                Assert.That(reopened.Controls.Find("Txt_Sakuban", true)[0].Text, Is.EqualTo("SK-OLD1"));
                // Row 1, column 0 of the reopened spread holds the second typed drawing, so the
                // stored line order comes back on screen.
                Assert.That(((DmsSpread)reopened.Controls.Find("Spr_Detail", true)[0]).ActiveSheet.Cells[1, 0].Text, Is.EqualTo("CP-ZU-102"));
                reopened.Close();
            }
        }

        /// <summary>A drawing's PDF of two pages, A3 landscape and A4 portrait.</summary>
        private const string TwoPagePdf = "%PDF-1.4\n1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n2 0 obj\n<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>\nendobj\n"
            + "3 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 1191 842] >>\nendobj\n4 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>\nendobj\ntrailer\n<< /Root 1 0 R >>\n%%EOF\n";

        [Test]
        public void OldCopyRequest_OutputToBrainTech_ChecksPagesDownloadsTheDrawing_AndCompletes()
        {
            using (var user = new UserActions(f => { }))
            {
                var frm = Show(new GP0003_CopyRequest(string.Empty));
                // A random file name in the temp folder, so repeated runs do not collide.
                string local = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
                File.WriteAllText(local, TwoPagePdf);
                // Uploads the PDF as the main file of drawing CP-ZU-201 through the file API
                // before the request is made, so that output finds a file to download and count
                // pages in.
                using (var req = new DrawingManagementCommon.Trans.DmsWebRequest(frm) { WebAPI = DrawingManagementCommon.Const.WebAPIDefine.DmsFile })
                {
                    req.SetParams("ProcType", "UPLOAD");
                    var item = new DrawingManagementCommon.Files.DmsFileUploadItem { RECORD_ID = "CPR-ZU-201", FILE_NAME = "CP-ZU-201", DOC_KIND_KBN = ".pdf", MAIN_FILE_FLG = "1", LocalPath = local };
                    // The upload must succeed; otherwise the page and size checks below have
                    // nothing to read.
                    Assert.That(req.FileuploadAsync(new List<DrawingManagementCommon.Files.DmsFileUploadItem> { item }, false).Result, Is.True);
                }

                ((DmsComboBox)frm.Controls.Find("Cmb_ProductKbn", true)[0]).SelectedValue = "01";
                frm.Controls.Find("Txt_Sakuban", true)[0].Text = "S24-0101";
                frm.Controls.Find("Txt_DeliveryTime", true)[0].Text = "2027/02/01";
                SheetView sheet = ((DmsSpread)frm.Controls.Find("Spr_Detail", true)[0]).ActiveSheet;
                // The same drawing and work are typed on two lines, so the second becomes the
                // duplicate that is not output again.
                TypeCell(frm, sheet, 0, 0, "CP-ZU-201");
                TypeCell(frm, sheet, 0, 1, "A");
                TypeCell(frm, sheet, 1, 0, "CP-ZU-201");
                TypeCell(frm, sheet, 1, 1, "A");

                // output to machine 1: parts check (pages from the PDF), the drawing downloaded, then "register?" answered yes
                Press(frm, "Btn_Output1");
                // The confirmation text appears somewhere among the messages; the last message is
                // the completion.
                Assert.That(user.Messages, Has.Some.StartWith("印刷をコピー依頼します。よろしいですか？"));
                Assert.That(user.Messages.Last(), Does.StartWith("コピー依頼が完了しました。"));
                JObject stored = Stored(frm.PARAM_ID);
                Assert.That((string)stored["HEADER"]["IRAI_STATUS"], Is.EqualTo("4"));
                // The first line is output, and the second, a repeat of the same drawing and work,
                // gets the duplicate kind.
                Assert.That(stored["MEISAI"].Select(m => (string)m["SHORI_KBN"]), Is.EqualTo(new[] { "出力する", "同一図面未出力" }));
                // The page total of 2 comes from the PDF's two pages.
                Assert.That((int)stored["MEISAI"][0]["PAGECOUNT_TOTAL"], Is.EqualTo(2));
                // One wide page and one narrow page give the mixed-size kind, and the line is then
                // printed at its own size.
                Assert.That((string)stored["MEISAI"][0]["PAPER_SIZE_DEF"], Is.EqualTo("M"), "A3 and A4 pages: mixed sizes");
                Assert.That((string)stored["MEISAI"][0]["PAPER_SIZE"], Is.EqualTo("原寸"));
            }
        }

        [Test]
        public void Expansion_ReadsTheLinesTheInstructionSheetAndPartsListScreensSaved()
        {
            using (var user = new UserActions(f => { }))
            {
                // a sheet as GP0002A saves it (DOC_TYPE SHIJISHO, lines in TBW_SHIJISHO_MEISAI) holding a parts list as GP0001A numbers it (GAMEN_KBN 1, lines in TBW_E_BOM_MEISAI)
                var frm = Show(new G8002PA_CopyRequest_N("CPR-SHIJI-3", "A", "S24-0101", "立体駐車場", 1));
                var meisai = Get<BindingList<CopyRequestMeisaiInfo>>(frm, "meisai");
                SheetView sheet = ((DmsSpread)frm.Controls.Find("Spr_Detail", true)[0]).ActiveSheet;
                Assert.That(meisai[0].DOCUMENT_TYPE, Is.EqualTo("指示書"));
                sheet.SetActiveCell(0, 4);
                Click(frm, "menuTenkaiShiji_Click");
                // The two lines after the sheet line come from the sheet's line table, each with
                // its work and document type.
                Assert.That(meisai.Skip(1).Take(2).Select(m => m.ZUBAN.Trim() + "/" + m.SAGYO + "/" + m.DOCUMENT_TYPE),
                    Is.EqualTo(new[] { "CP-BUHIN-300/A/部品表", "CP-ZU-102/B/図面" }));
                sheet.SetActiveCell(1, 4);
                // Row 1 is the parts list; expanding it inserts its drawings at level 3 right
                // after it.
                Click(frm, "menuTenkaiBuhin_Click");
                // Skip(2) skips the sheet and the parts list, so the next two are the parts list's
                // own drawings, each with its work.
                Assert.That(meisai.Skip(2).Take(2).Select(m => m.ZUBAN.Trim() + "/" + m.SAGYO + "/" + m.LV),
                    Is.EqualTo(new[] { "CP-ZU-101/A/3", "CP-ZU-111/C/3" }));
                frm.Close();
            }
        }

        // ---------- the rules and error paths the jobs rest on ----------

        [Test]
        public void Rules_MissingWork_WrongDrawingNumber_UnknownTemplate_BadDate_AreRefusedWithTheCodesMessages()
        {
            using (var user = new UserActions(f => { }))
            {
                // A new request with one empty line, typed into directly through the list.
                var frm = Show(new G8002PA_CopyRequest_N(string.Empty));
                var meisai = Get<BindingList<CopyRequestMeisaiInfo>>(frm, "meisai");
                SheetView sheet = ((DmsSpread)frm.Controls.Find("Spr_Detail", true)[0]).ActiveSheet;
                meisai[0].ZUBAN = "CP-BUHIN-100";

                // expanding needs the line's work
                sheet.SetActiveCell(0, 4);
                // The line has a drawing number but no work, so expansion is refused with the work
                // message and nothing is added.
                Click(frm, "menuTenkaiBuhinAll_Click");
                Assert.That(user.Messages.Last(), Does.StartWith("作業を入力してください。"));

                // expand all: the omitted drawing and the nested parts list come in too, one level deeper each
                meisai[0].SAGYO = "A";
                Click(frm, "menuTenkaiBuhinAll_Click");
                // Expand all takes the omitted drawing CP-ZU-103 and the nested CP-BUHIN-110 with
                // its CP-ZU-111, each one level below its parent.
                Assert.That(Zubans(meisai), Is.EqualTo(new[] { "CP-BUHIN-100", "CP-ZU-101", "CP-ZU-102", "CP-ZU-103", "CP-BUHIN-110", "CP-ZU-111" }));
                Assert.That(meisai.Single(m => m.ZUBAN.Trim() == "CP-ZU-111").LV, Is.EqualTo(3));

                // registering refuses a line without work, and a full-width drawing number
                meisai[1].SAGYO = "";
                Press(frm, "Btn_Regist");
                Assert.That(user.Messages.Last(), Does.StartWith("作業が選択されていない行があります。"));
                meisai[1].SAGYO = "A";
                // Full-width letters and digits in a drawing number are refused; the work was
                // restored first so this is the only fault left.
                meisai[2].ZUBAN = "ＣＰ－１";
                Press(frm, "Btn_Regist");
                Assert.That(user.Messages.Last(), Does.StartWith("図番は半角文字で入力してください。"));

                // a template name that is not in the list cannot be deleted
                ((DmsComboBox)frm.Controls.Find("Cmb_CallSetting", true)[0]).Text = "ない雛形";
                Press(frm, "Btn_DeleteSetting");
                Assert.That(user.Messages.Last(), Does.StartWith("レイアウトテンプレートコードテンプレートが存在しません。"));
                frm.Close();

                // the old form: a delivery date that is not a date
                var old = Show(new GP0003_CopyRequest(string.Empty));
                ((DmsComboBox)old.Controls.Find("Cmb_ProductKbn", true)[0]).SelectedValue = "01";
                TypeCell(old, ((DmsSpread)old.Controls.Find("Spr_Detail", true)[0]).ActiveSheet, 0, 0, "CP-ZU-101");
                // Text that does not parse as a date makes the older form ask for the delivery
                // date again, just as an empty field would.
                old.Controls.Find("Txt_DeliveryTime", true)[0].Text = "来週";
                Press(old, "Btn_Regist");
                Assert.That(user.Messages.Last(), Does.StartWith("希望納期を入力してください。"));
                old.Close();
            }
        }
    }
}
