/*
 * Runs the parking client's main window against the server fixture and checks both the windows and
 * the stored data. ShowMain installs the parking command and user singletons, logs in and shows
 * G0002P_Main. The tests open the direct search through its menu, property windows through
 * CommonAction or the search, and the send dialog through DmsCommandParking. UserActions collects
 * the messages and runs callbacks on dialogs, while ServerData rereads the fixture's data.json to
 * show what was stored. CloseAll closes every window after each test, and the custom-setting test
 * resets the settings it saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Node;
using DrawingManagementCommon.Lang;
using DrawingManagement.Form;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using FarPoint.Win.Spread;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using PdfSharp.Pdf;

namespace DrawingManagementParking.Tests
{
    /// <summary>
    /// Jobs J4 (direct search by management number, its custom key settings), J5 (the property window:
    /// attributes and an edited main file saved) and J19 (records sent to a public folder). The records are the seed's
    /// DS-0901 (R000000901), DS-0902 (R000000902) and DS-0903 (R000000903).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SearchDirectPropertyPublishTests
    {
        /// <summary>
        /// Installs both singletons before G0002P_Main is created, so the window is built with the
        /// parking command and a logged-in user; DoEvents lets the shown window process its pending
        /// messages before the test acts.
        /// </summary>
        private static G0002P_Main ShowMain(string userId, string password)
        {
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program"), Is.True);
            var main = new G0002P_Main();
            main.Show();
            Application.DoEvents();
            return main;
        }

        [TearDown]
        public void CloseAll()
        {
            // a window with unsaved changes asks before it closes: the user answers
            using (new UserActions(f => { }))
            {
                // OpenForms is copied into a list because closing a form removes it from that
                // collection; reversing it closes later-opened windows before the main one.
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                // DoEvents lets queued close work run while UserActions is still there to answer
                // any prompt.
                Application.DoEvents();
            }
        }

        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>
        /// Looks at top-level items and their direct drop-down items only, one level deep; Single
        /// throws if no item, or more than one, has the name.
        /// </summary>
        private static ToolStripMenuItem Item(G0002P_Main main, string name) =>
            main.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .SelectMany(top => new[] { top }.Concat(top.DropDownItems.OfType<ToolStripMenuItem>()))
                .Single(item => item.Name == name);

        private static G8004P_DirectSearch OpenDirectSearch(G0002P_Main main)
        {
            Item(main, "Mnu_DirectSearch").PerformClick();
            Application.DoEvents();
            // Single with the IsDisposed filter fails unless exactly one live search window is
            // open.
            return Application.OpenForms.OfType<G8004P_DirectSearch>().Single(f => !f.IsDisposed);
        }

        private static List<G0004P_Property> OpenProperties() => Application.OpenForms.OfType<G0004P_Property>().Where(f => !f.IsDisposed).ToList();

        /// <summary>
        /// The file is read from disk on every call, so the result reflects what was stored at that
        /// moment.
        /// </summary>
        private static JObject ServerData() => JObject.Parse(File.ReadAllText(Path.Combine(ServerFixture.DataFolder, "data.json")));

        /// <summary>
        /// A table absent from "tables" yields no rows instead of failing.
        /// </summary>
        private static IEnumerable<JObject> Rows(JObject data, string table) => (data["tables"][table] as JArray ?? new JArray()).OfType<JObject>();

        /// <summary>
        /// The last matching row wins, and the result is null when the record has no value for the
        /// item, as the required-attribute test expects.
        /// </summary>
        private static string Zokusei(JObject data, string recordId, string komokuId) =>
            Rows(data, "TBW_ZOKUSEI").Where(z => (string)z["RECORD_ID"] == recordId && (string)z["ZOKUSEI_KOMOKU_ID"] == komokuId)
                .Select(z => (string)z["ZOKUSEI_VALUE"]).LastOrDefault();

        /// <summary>The user types a value into an attribute's cell, on whichever tab shows it.</summary>
        private static void SetAttribute(Form prop, string komokuId, string value)
        {
            // Searches Spd_Common first, then Spd_Zokusei1 to Spd_Zokusei5; Controls.Find returns
            // nothing for a name the window lacks, so missing tabs are simply skipped.
            foreach (DmsSpread spread in prop.Controls.Find("Spd_Common", true).Concat(Enumerable.Range(1, 5).SelectMany(g => prop.Controls.Find("Spd_Zokusei" + g, true))).OfType<DmsSpread>())
            {
                SheetView sheet = spread.ActiveSheet;
                var table = sheet.DataSource as DataTable;
                // Row i of the bound table is taken as row i of the sheet, with column 1 holding
                // the value; a sheet without a DataTable is passed over.
                for (int i = 0; table != null && i < table.Rows.Count; i++)
                {
                    if (table.Rows[i]["ZOKUSEI_KOMOKU_ID"].ToString() == komokuId)
                    {
                        sheet.Cells[i, 1].Text = value;
                        // Stops at the first match, so an item shown on two sheets is set only on
                        // the first.
                        return;
                    }
                }
            }
            // Reached only when no shown sheet lists the item.
            Assert.Fail(komokuId + " is not shown");
        }

        /// <summary>A record's main file, as the numbering window registers it.</summary>
        private static void UploadMainFile(string recordId, string name, byte[] bytes)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            // The request is built from the current UserInfo and a name instead of a form, so it
            // can run before any window is open.
            using (var req = new DmsWebRequest(UserInfo.GetInstance(), "SearchDirectPropertyPublishTests") { WebAPI = WebAPIDefine.DmsFile })
            {
                req.SetParams("ProcType", "UPLOAD");
                var item = new DmsFileUploadItem { RECORD_ID = recordId, FILE_NAME = Path.GetFileNameWithoutExtension(path), DOC_KIND_KBN = Path.GetExtension(path), MAIN_FILE_FLG = "1", LocalPath = path };
                // ResMessageId becomes the failure text if the upload is refused.
                Assert.That(req.FileuploadAsync(new List<DmsFileUploadItem> { item }, false).Result, Is.True, req.ResMessageId);
            }
        }

        private static byte[] OnePagePdf()
        {
            var doc = new PdfDocument();
            doc.AddPage();
            using (var stream = new MemoryStream())
            {
                // Passing false leaves the MemoryStream open, so ToArray can still read it; the
                // result is a blank one-page PDF.
                doc.Save(stream, false);
                return stream.ToArray();
            }
        }

        // ---------- J4: direct search ----------

        [Test]
        public void J4_DirectSearch_ManagementNumberFindsTheRecord_PropertyButtonShowsIt_DrawingButtonPreviewsItsPdf()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            // DS-0902 is given a PDF main file so the drawing button has something to preview.
            UploadMainFile("R000000902", "DS-0902.pdf", OnePagePdf());
            G8004P_DirectSearch search = OpenDirectSearch(main);
            using (var user = new UserActions(f => { }))
            {
                // 英字の大小・前後の空白は問わない
                Find<TextBox>(search, "Txt_KanriNo").Text = " ds-0901 ";
                Find<Button>(search, "Btn_PropertyDisplay").PerformClick();
                Application.DoEvents();
                Assert.That(user.Messages, Is.Empty);
                // The one property window that opened holds exactly R000000901.
                Assert.That(OpenProperties().Select(p => p._recordIdList.Single()), Is.EqualTo(new[] { "R000000901" }));

                Find<TextBox>(search, "Txt_KanriNo").Text = "DS-0902";
                Find<Button>(search, "Btn_DrawingDisplay").PerformClick();
                Application.DoEvents();
                Assert.That(user.Messages, Is.Empty);
                // Exactly one preview window is open, and it lists one record.
                var preview = Application.OpenForms.OfType<G8001P_MultiZumenPreview>().Single(f => !f.IsDisposed);
                Assert.That(preview.Controls.Find("Lst_Record", true).OfType<ListBox>().Single().Items.Count, Is.EqualTo(1));
                Assert.That(search.Visible, Is.True, "no custom setting closes the direct search");
            }
        }

        [Test]
        public void J4_CustomSettings_SavedThenUsed_EnterOpensThePropertiesAndClosesTheSearch()
        {
            // Settings.Default is shared by the whole process and is saved to the user's settings
            // store, hence the reset in finally.
            var settings = DrawingManagementParking.Properties.Settings.Default;
            try
            {
                // エンター押下：属性表示にフォーカスして実行、実行後に閉じる。アクティブ時：管理Noにフォーカスしてクリア
                settings.DirectSearchCustomEnter = "2";
                settings.DirectSearchCustomExecute = "1";
                settings.DirectSearchCustomClose = "1";
                settings.DirectSearchCustomForcus = "1";
                settings.DirectSearchCustomClearKanriNo = "1";
                // Save followed by Reload shows the values persist before CustomSettingsFunc reads
                // them.
                settings.Save();
                settings.Reload();
                Assert.That(CustomSettingsFunc.IsCustomEnterPropertyForcus() && CustomSettingsFunc.IsCustomEnterExecute() && CustomSettingsFunc.IsCustomClose(), Is.True);

                G0002P_Main main = ShowMain("user1", "User1Pass01");
                G8004P_DirectSearch search = OpenDirectSearch(main);
                var txt = Find<TextBox>(search, "Txt_KanriNo");
                txt.Text = "DS-0903";
                // the direct search made active again (Ctrl+O with it open): focus on the number, cleared
                search.setFocusCustom();
                Application.DoEvents();
                Assert.That(txt.Text, Is.Empty);

                txt.Text = "DS-0903";
                search.Activate();
                txt.Focus();
                Application.DoEvents();
                // Enter is sent only after this confirms the text box holds the focus.
                Assert.That(txt.Focused, Is.True);
                // OnKeyDown is protected, so reflection raises the Return key on the text box as a
                // keystroke would.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(txt, new object[] { new KeyEventArgs(Keys.Return) });
                Application.DoEvents();

                Assert.That(OpenProperties().Select(p => p._recordIdList.Single()), Is.EqualTo(new[] { "R000000903" }));
                // With these settings, Enter opens the properties of DS-0903 and disposes the
                // search.
                Assert.That(search.IsDisposed, Is.True, "closed after the property window opened");
            }
            finally
            {
                // The chained assignment sets all three to "", and Save stores the reset even when
                // an assertion has failed.
                settings.DirectSearchCustomEnter = settings.DirectSearchCustomExecute = settings.DirectSearchCustomClose = "";
                settings.DirectSearchCustomForcus = settings.DirectSearchCustomClearKanriNo = "";
                settings.Save();
            }
        }

        [Test]
        public void J4_DirectSearch_EmptyNumberIsRefused_UnknownNumberIsNotFound_NoPdfIsReported()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            G8004P_DirectSearch search = OpenDirectSearch(main);
            using (var user = new UserActions(f => { }))
            {
                // Pressing the button with an empty number must give exactly one E0001 message;
                // clearing the list between cases keeps each check to its own message.
                Find<Button>(search, "Btn_PropertyDisplay").PerformClick();
                Application.DoEvents();
                Assert.That(user.Messages.Single(), Does.Contain("E0001"));

                user.Messages.Clear();
                Find<TextBox>(search, "Txt_KanriNo").Text = "DS-9999";
                Find<Button>(search, "Btn_DrawingDisplay").PerformClick();
                Application.DoEvents();
                // The message for an unknown number contains the number itself.
                Assert.That(user.Messages.Single(), Does.Contain("E0112").And.Contains("DS-9999"));

                user.Messages.Clear();
                Find<TextBox>(search, "Txt_KanriNo").Text = "DS-0903"; // no file
                Find<Button>(search, "Btn_DrawingDisplay").PerformClick();
                Application.DoEvents();
                // DS-0903 exists but has no file, so the drawing button reports E0099 and neither
                // window opens.
                Assert.That(user.Messages.Single(), Does.Contain("E0099"));
                Assert.That(OpenProperties(), Is.Empty);
                Assert.That(Application.OpenForms.OfType<G8001P_MultiZumenPreview>().Where(f => !f.IsDisposed), Is.Empty);
            }
        }
        // ---------- J5: the property window ----------

        [Test]
        public void J5_Property_AttributesAndTheEditedMainFile_AreCheckedIn()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            // The record gets a main file with known bytes before it is checked out.
            UploadMainFile("R000000901", "DS-0901.txt", new byte[] { 1, 2, 3 });
            Assert.That(DmsCommand.GetInstance().ProcCheckout(main, new[] { "R000000901" }, false), Is.True);
            // Checkout places the file under PrivateDataFileFolder, user1, Edit and the record id;
            // the test then overwrites it with new bytes.
            string edited = Path.Combine(DrawingManagementCommon.Data.SystemVariable.PrivateDataFileFolder, "user1", "Edit", "R000000901", "DS-0901.txt");
            Assert.That(File.Exists(edited), Is.True, "checked out into the edit folder");
            File.WriteAllBytes(edited, new byte[] { 9, 8, 7, 6 });

            using (var user = new UserActions(f => { }))
            {
                // Wait blocks until OpenProperty finishes, and DoEvents then lets the new window
                // finish showing.
                CommonAction.OpenProperty(new[] { "R000000901" }, false).Wait();
                Application.DoEvents();
                G0004P_Property prop = OpenProperties().Single();
                Assert.That(user.Messages, Is.Empty);
                SetAttribute(prop, "SEIHIN", "MT-300");
                SetAttribute(prop, "ZK0000000003", "J5 改訂前");
                // Check-in stores both attributes and uploads the edited file.
                Find<Button>(prop, "Btn_CheckIn").PerformClick();
                Application.DoEvents();
                // (then DmsCheckInUpload_Parking looks for CAD files to convert: get_DataFiles_Record_Checkin_Common, not this job's API)
                Assert.That(user.Messages.First(), Does.Contain("I0001"), string.Join(" / ", user.Messages));
            }

            JObject data = ServerData();
            Assert.That(Zokusei(data, "R000000901", "SEIHIN"), Is.EqualTo("MT-300"));
            Assert.That(Zokusei(data, "R000000901", "ZK0000000003"), Is.EqualTo("J5 改訂前"));
            // The current main file is the row with MAIN_FILE_FLG "1" and DEL_FLG other than "1";
            // Single fails if an older copy was left undeleted.
            JObject mainFile = Rows(data, "TBW_FILE").Single(f => (string)f["RECORD_ID"] == "R000000901" && (string)f["MAIN_FILE_FLG"] == "1" && (string)f["DEL_FLG"] != "1");
            // The stored bytes sit in the fixture's files folder, in a file named by FILE_ID.
            Assert.That(File.ReadAllBytes(Path.Combine(ServerFixture.DataFolder, "files", (string)mainFile["FILE_ID"])), Is.EqualTo(new byte[] { 9, 8, 7, 6 }));
            // No TBT_CHECKOUT row may remain for the record.
            Assert.That(Rows(data, "TBT_CHECKOUT").Any(c => (string)c["RECORD_ID"] == "R000000901"), Is.False, "checked in");
            Assert.That(File.Exists(edited), Is.False, "the uploaded edit file is removed");
        }

        [Test]
        public void J5_Property_RequiredAttributeLeftEmpty_IsRefusedAndNothingStored()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            using (var user = new UserActions(f => { }))
            {
                CommonAction.OpenProperty(new[] { "R000000903" }, false).Wait();
                Application.DoEvents();
                G0004P_Property prop = OpenProperties().Single();
                Assert.That(user.Messages, Is.Empty);
                // A single space counts as empty for the required HINMEI, so the save is refused
                // with E0001 naming 品名.
                SetAttribute(prop, "HINMEI", " ");
                SetAttribute(prop, "ZK0000000003", "not stored");
                Find<Button>(prop, "Btn_Save").PerformClick();
                Application.DoEvents();
                Assert.That(user.Messages.Single(), Does.Contain("E0001").And.Contains("品名"));
            }
            JObject data = ServerData();
            // The seed value remains, and the other edit never reached the server.
            Assert.That(Zokusei(data, "R000000903", "HINMEI"), Is.EqualTo("パレット 溶接図"));
            Assert.That(Zokusei(data, "R000000903", "ZK0000000003"), Is.Null);
        }

        // ---------- J19: send to a public folder ----------

        private static DmsNodeItem Folder(UcCommonTree tree, string folderId) =>
            Flatten(tree.TreeNode).OfType<DmsNodeItem>().Single(n => n.FOLDER_ID == folderId);

        /// <summary>
        /// Flattens the whole tree depth first, each node before its children.
        /// </summary>
        private static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes)));

        /// <summary>Opens the send dialog for the records (as the search list's menu does) and lets the user act on it.</summary>
        private static List<string> SendToPublish(G0002P_Main main, string[] recordIds, Action<G0002P_DialogSendPublish> act)
        {
            // The callback acts only on a visible send dialog; other forms, and the dialog before
            // it is shown, are ignored.
            using (var user = new UserActions(f =>
            {
                if (f is G0002P_DialogSendPublish dialog && dialog.Visible) act(dialog);
            }))
            {
                ((DmsCommandParking)DmsCommand.GetInstance()).OpenSendToPublish(main, recordIds, string.Empty, "0");
                // The collected messages are returned after OpenSendToPublish has returned.
                return user.Messages;
            }
        }

        [Test]
        public void J19_SendToPublish_ChosenRecordsGoToThePickedFolder()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            string shownRoot = null;
            List<string> messages = SendToPublish(main, new[] { "R000000902", "R000000903" }, dialog =>
            {
                // shownRoot is a run-once flag: the first call records the root's text, selects
                // folder 9002 and queues OK.
                if (shownRoot != null) return;
                var tree = Find<UcCommonTree>(dialog, "Tree_Publish");
                shownRoot = tree.TreeNode[0].Text;
                tree.SelectedNode = Folder(tree, "9002");
                dialog.BeginInvoke(new Action(() => Find<Button>(dialog, "Btn_OK").PerformClick()));
            });
            Assert.That(shownRoot, Is.EqualTo(DmsLanguage.GetText(LabelId.ZumenelveTankyuKuiki)));
            Assert.That(messages.Count, Is.EqualTo(2), string.Join(" / ", messages));
            Assert.That(messages[0], Does.Contain("Q0001"));
            Assert.That(messages[1], Does.Contain("I0001"));
            // TBW_PUBLISH rows with FOLDER_ID 9002 must list both records, in any order.
            var sent = Rows(ServerData(), "TBW_PUBLISH").Where(r => (string)r["FOLDER_ID"] == "9002").Select(r => (string)r["RECORD_ID"]);
            Assert.That(sent, Is.EquivalentTo(new[] { "R000000902", "R000000903" }));
        }

        [Test]
        public void J19_SendToPublish_NoFolderOrTheRootIsRefused()
        {
            G0002P_Main main = ShowMain("user1", "User1Pass01");
            // step advances on each call: 0 clears the selection and presses OK, 1 selects the
            // root folder "0" and presses OK, and any later call presses Cancel.
            int step = 0;
            List<string> messages = SendToPublish(main, new[] { "R000000901" }, dialog =>
            {
                var tree = Find<UcCommonTree>(dialog, "Tree_Publish");
                if (step == 0) tree.SelectedNode = null;
                else if (step == 1) tree.SelectedNode = Folder(tree, "0");
                else { dialog.BeginInvoke(new Action(() => Find<Button>(dialog, "Btn_Cancel").PerformClick())); return; }
                step++;
                dialog.BeginInvoke(new Action(() => Find<Button>(dialog, "Btn_OK").PerformClick()));
            });
            // Both OK presses are refused, E0002 with no folder and E0041 for the root, and the
            // Cancel adds no message.
            Assert.That(messages.Count, Is.EqualTo(2), string.Join(" / ", messages));
            Assert.That(messages[0], Does.Contain("E0002"));
            Assert.That(messages[1], Does.Contain("E0041"));
            // No TBW_PUBLISH row exists for R000000901.
            Assert.That(Rows(ServerData(), "TBW_PUBLISH").Any(r => (string)r["RECORD_ID"] == "R000000901"), Is.False);
        }
    }
}
