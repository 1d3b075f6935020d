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
        private DataTable savedLabels, savedMessages;

        [SetUp]
        public void SetUp()
        {
            // the labels and messages the program reads at its start (API_COMMON_03)
            savedLabels = SystemTables.Labels;
            savedMessages = SystemTables.Messages;
            JObject startup = Post(WebAPIDefine.API_COMMON_03, ProcDefine.Common);
            SystemTables.Labels = startup["labels"].ToObject<DataTable>();
            SystemTables.Messages = startup["messages"].ToObject<DataTable>();
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);
        }

        [TearDown]
        public void TearDown()
        {
            SystemTables.Labels = savedLabels;
            SystemTables.Messages = savedMessages;
        }

        private static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        private static void Click(Control form, string name) => Find<Button>(form, name).PerformClick();

        /// <summary>The column whose data field is the name (the spread binds the DataTable's columns).</summary>
        private static int Col(DmsSpread spread, string field) =>
            Enumerable.Range(0, spread.ActiveSheet.ColumnCount).First(c => spread.ActiveSheet.Columns[c].DataField == field);

        /// <summary>The user clicks a cell of the spread (a button cell raises ButtonClicked).</summary>
        private static void ClickCell(DmsSpread spread, int row, int column)
        {
            Application.DoEvents();
            DataGridView grid = spread.Controls.OfType<DataGridView>().First();
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        /// <summary>Posts to the server as a screen does and returns the answer.</summary>
        private static JObject Post(WebAPIDefine api, ProcDefine procId, params (string Key, object Value)[] ps)
        {
            using (var form = new DmsBaseForm())
            using (var req = new DmsWebRequest(form) { WebAPI = api, ProcId = procId })
            {
                foreach (var p in ps) req.SetParams(p.Key, p.Value);
                req.DoPostAsync(false).Wait();
                return req.ResJson ?? new JObject { ["MessageId"] = req.ResMessageId };
            }
        }

        private static bool ServerHas(WebAPIDefine api) =>
            Post(api, ProcDefine.Common, ("RECORD_ID_LIST", new string[0]))["MessageId"]?.ToString() != "E0999";

        /// <summary>The parts lines the sheet shows (zuban / name), in order.</summary>
        private static List<string> Lines(DmsSpread spread)
        {
            SheetView sheet = spread.ActiveSheet;
            int zuban = Col(spread, "ZUBAN"), hinmei = Col(spread, "HINMEI"), status = Col(spread, "MEISAI_STATUS");
            return Enumerable.Range(0, sheet.RowCount)
                .Where(r => sheet.Cells[r, status].Text == "0" && (sheet.Cells[r, zuban].Text != "" || sheet.Cells[r, hinmei].Text != ""))
                .Select(r => sheet.Cells[r, zuban].Text + "/" + sheet.Cells[r, hinmei].Text).ToList();
        }

        [Test]
        public void PartsListA_NumberEditImportInstructionSheetSaveReopen_AndCheckIn()
        {
            var frm = new GP0001A_Buhinhyo(string.Empty);   // 登録→新規作成→資材補給依頼書（変更）
            string recordId;
            using (var user = new UserActions(f =>
            {
                if (f is GP0001_Dialog dialog)
                {
                    // the user looks up the instruction sheets of sakuban S24-0101 and takes the first
                    Find<TextBox>(dialog, "Txt_Sakuban").Text = "s24-0101";
                    Click(dialog, "Btn_ShijishoSearch");
                    var found = Find<DmsSpread>(dialog, "Spr_Result");
                    Assert.That(found.ActiveSheet.RowCount, Is.EqualTo(1));
                    int select = Enumerable.Range(0, found.ActiveSheet.ColumnCount).First(c => found.ActiveSheet.Columns[c].CellType is FarPoint.Win.Spread.CellType.ButtonCellType);
                    ClickCell(found, 0, select);
                }
            }))
            {
                frm.Show();
                Application.DoEvents();
                var seihin = Find<DmsComboBox>(frm, "Cmb_Seihin");
                Assert.That(Find<Label>(frm, "Lbl_Status").Text, Is.EqualTo("【未採番】"));

                // numbering without a product is refused with the code's message
                Click(frm, "Btn_Saiban");
                Assert.That(user.Messages.Last(), Does.Contain("製品を選択してください"));
                Assert.That(Find<Label>(frm, "Lbl_Zuban").Text, Is.Empty);

                seihin.SelectedValue = "PZ";
                Find<DmsComboBox>(frm, "Cmb_TechKbn").SelectedValue = "01";
                Find<TextBox>(frm, "Txt_Hinmei").Text = "昇降パレット部品表";
                Find<TextBox>(frm, "Txt_Katashiki").Text = "PZ-2400";
                Click(frm, "Btn_Saiban");
                string zuban = Find<Label>(frm, "Lbl_Zuban").Text;
                Assert.That(zuban, Does.Match(@"^BAPZ-\d{5}$"));
                recordId = frm.PARAM_ID;

                var spread = Find<DmsSpread>(frm, "Spr_Result");
                SheetView sheet = spread.ActiveSheet;
                Assert.That(sheet.RowCount, Is.EqualTo(15), "5 assembly rows and 10 parts rows");

                // the user types two parts lines, then imports the instruction sheet's lines into the empty parts rows
                int zubanCol = Col(spread, "ZUBAN"), hinmeiCol = Col(spread, "HINMEI"), kumizuCol = Col(spread, "KUMIZU");
                int first = Enumerable.Range(0, sheet.RowCount).First(r => sheet.Cells[r, kumizuCol].Text == "1");
                sheet.Cells[first, zubanCol].Text = "PK-900001";
                sheet.Cells[first, hinmeiCol].Text = "パレット受け金具";
                Click(frm, "Btn_ImportShijisho");
                Assert.That(Lines(spread), Is.EqualTo(new[] { "PK-900001/パレット受け金具", "PK-900001/パレット受け金具", "/アンカーボルト", "/ボルト・ナット" }));

                Find<TextBox>(frm, "Txt_WorkA").Text = "据付";
                Click(frm, "Btn_SaveTemp");
                Assert.That(user.Messages.Last(), Does.Contain("完了"));
                frm.Close();
            }

            // the server keeps what was saved; opening the record again shows it
            JObject load = Post(WebAPIDefine.GP0001A_LOAD, ProcDefine.PROC_GP0001, ("ProcType", "UPDATE"), ("RECORD_ID", recordId), ("DataKbn", "K"));
            Assert.That(load["Header"][0]["HINMEI"].ToString(), Is.EqualTo("昇降パレット部品表"));
            Assert.That(load["Meisai"].Select(m => m["HINMEI"].ToString()).Where(h => h != ""), Is.EqualTo(new[] { "パレット受け金具", "パレット受け金具", "アンカーボルト", "ボルト・ナット" }));

            var again = new GP0001A_Buhinhyo(recordId);
            using (var user = new UserActions(f => { }))
            {
                again.Show();
                Application.DoEvents();
                Assert.That(Find<TextBox>(again, "Txt_WorkA").Text, Is.EqualTo("据付"));
                Assert.That(Find<Label>(again, "Lbl_Status").Text, Is.EqualTo("【チェックアウト中】"));
                Assert.That(Lines(Find<DmsSpread>(again, "Spr_Result")), Has.Count.EqualTo(4));

                Assume.That(ServerHas(WebAPIDefine.get_DataFiles_Record_Checkin_Common), "the check-in APIs of DmsCheckInUpload_Parking (issue 13) are not in this server");
                Click(again, "Btn_CheckIn");
                Assert.That(again.IsDisposed, Is.True, string.Join(" / ", user.Messages));
            }

            // checked in: the parts-list PDF is the record's main file and the record is no longer checked out
            load = Post(WebAPIDefine.GP0001A_LOAD, ProcDefine.PROC_GP0001, ("ProcType", "UPDATE"), ("RECORD_ID", recordId), ("DataKbn", "K"));
            Assert.That(load["Record"]["CHECK_OUT_USER"].ToString(), Is.Empty);
            Assert.That(load["Record"]["STATUS"].ToString(), Is.EqualTo("2"));
            var main = new DrawingManagementCommon.Files.DmsRecordFile { RECORD_ID = recordId };
            using (var form = new DmsBaseForm())
            {
                Assert.That(main.DowonloadSaveTo(form, false), Is.True);
            }
            Assert.That(File.ReadAllBytes(Path.Combine(main.Hidden_FilePath, main.Hidden_FileName)).Take(4), Is.EqualTo(new byte[] { 0x25, 0x50, 0x44, 0x46 }));
        }
    }
}
