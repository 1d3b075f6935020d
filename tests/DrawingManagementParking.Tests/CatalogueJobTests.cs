using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawingManagement.Common;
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
        [SetUp]
        public void SetApis()
        {
            // as Program.Main sets them
            CustomWebAPI.G0005_Saiban = WebAPIDefine.API_COMMON_107;
            DmsCommand.SetInstance(new DmsCommandParking());
        }

        private static void Login(string userId, string password)
        {
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate(userId, password, "JPN", "Program"), Is.True);
        }

        private static string LocalFile(string name, byte[] bytes)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private static int Column(SheetView sheet, string header) =>
            Enumerable.Range(0, sheet.ColumnCount).Where(c => sheet.ColumnHeader.Cells[0, c].Text == header).DefaultIfEmpty(-1).First() is int i && i >= 0 ? i
                : throw new AssertionException(header + " not in " + string.Join(",", Enumerable.Range(0, sheet.ColumnCount).Select(c => sheet.ColumnHeader.Cells[0, c].Text)));

        /// <summary>The user clicks a cell of the spread (a button cell raises ButtonClicked).</summary>
        private static void ClickCell(DmsSpread spread, int row, int column)
        {
            Application.DoEvents();
            DataGridView grid = spread.Controls.OfType<DataGridView>().First();
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        private static void Drop(Control target, params string[] files) =>
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] {
                new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });

        [Test]
        public void SaibanTorokuParking_NumbersTwoRows_CheckInAllRegistersThemWithTheirFile()
        {
            Login("admin", "Admin12345");
            var frm = new G0005P_SaibanToroku { prmZokuseiGroupId = "G001" };
            string[] ids;
            using (var user = new UserActions(f => { }))
            {
                frm.Show();
                var spread = (DmsSpread)frm.Controls.Find("Spd_SaibanList", true)[0];
                SheetView sheet = spread.ActiveSheet;
                TestContext.Progress.WriteLine(string.Join(",", Enumerable.Range(0, sheet.ColumnCount).Select(c => sheet.ColumnHeader.Cells[0, c].Text + (sheet.Columns[c].Visible ? "" : "(h)"))));
                spread.ContextMenuStrip.Items[6].PerformClick(); // 行追加
                Assert.That(sheet.RowCount, Is.EqualTo(2));
                int hinmei = Column(sheet, "*品名"), zuban = Column(sheet, "*図番"), saiban = Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_10));
                sheet.Cells[0, hinmei].Text = "ゲート";
                sheet.Cells[1, hinmei].Text = "支柱";
                ClickCell(spread, 0, saiban);
                ClickCell(spread, 1, saiban);
                Assert.That(user.Messages, Is.Empty);
                string first = sheet.Cells[0, zuban].Text, second = sheet.Cells[1, zuban].Text;
                Assert.That(first, Does.StartWith("PK-"));
                Assert.That(second, Is.Not.Empty.And.Not.EqualTo(first));

                string local = LocalFile(first + ".pdf", new byte[] { 1, 5, 9 });
                Drop(spread, local);
                Assert.That(sheet.Cells[0, Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_110))].Text, Is.EqualTo(first + ".pdf"));
                sheet.Cells[0, Column(sheet, DmsLanguage.GetText(LabelId.S_LABEL_82))].Value = "01";
                ids = new[] { sheet.Cells[0, 0].Text, sheet.Cells[1, 0].Text };
                ((Button)frm.Controls.Find("Btn_CheckinAll", true)[0]).PerformClick();
                Assert.That(frm.IsDisposed || !frm.Visible, Is.True, string.Join(" / ", user.Messages));
            }
        }
    }
}
