using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DrawingManagement.Window;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Data;
using FarPoint.Win.Spread;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>The link setting window (G0011_Link) the expansion screens (J7, J8) walk: the links must stay a tree without circles.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class TenkaiWindowsTests
    {
        /// <summary>Makes a record exist on the server by uploading one file to it.</summary>
        private static void CreateRecord(DmsBaseForm form, string recordId)
        {
            // The random part keeps repeated runs from colliding on the same temp file.
            string local = Path.Combine(Path.GetTempPath(), recordId + "_" + Path.GetRandomFileName() + ".pdf");
            // A bare PDF header and end marker, just enough bytes for a .pdf upload.
            File.WriteAllBytes(local, Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n"));
            using (var req = new DmsWebRequest(form) { WebAPI = WebAPIDefine.DmsFile })
            {
                req.SetParams("ProcType", "UPLOAD");
                var item = new DmsFileUploadItem
                {
                    RECORD_ID = recordId,
                    FILE_NAME = Path.GetFileNameWithoutExtension(local),
                    DOC_KIND_KBN = ".pdf",
                    MAIN_FILE_FLG = "1",
                    LocalPath = local,
                };
                Assert.That(req.FileuploadAsync(new List<DmsFileUploadItem> { item }, false).Result, Is.True);
            }
        }

        /// <summary>Types a child record id into the link window and presses 追加; returns the linked children shown.</summary>
        private static List<string> AddChild(G0011_Link window, string childId)
        {
            // The returned list is read from the sheet after the click, so a refused add shows as
            // an unchanged list.
            window.Controls.Find("Txt_ChildId", true)[0].Text = childId;
            ((Button)window.Controls.Find("Btn_Add", true)[0]).PerformClick();
            SheetView sheet = ((DmsSpread)window.Controls.Find("Spr_Link", true)[0]).ActiveSheet;
            // Column 0 of each row holds the child record id.
            return Enumerable.Range(0, sheet.RowCount).Select(r => sheet.Cells[r, 0].Text).ToList();
        }

        [Test]
        public void LinkWindow_AddsAChild_AndRefusesALinkThatWouldCloseACircle()
        {
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);
            using (var form = new DmsBaseForm())
            {
                // All three records are created first, because linking to a record that does not
                // exist is refused.
                CreateRecord(form, "R-LINK-TOP");
                CreateRecord(form, "R-LINK-MID");
                CreateRecord(form, "R-LINK-LOW");
            }

            // An empty handler only answers message boxes and records their texts, so a refusal
            // box cannot block the click.
            using (var user = new UserActions(w => { }))
            using (var top = new G0011_Link { pRecordId = "R-LINK-TOP" })
            using (var mid = new G0011_Link { pRecordId = "R-LINK-MID" })
            using (var low = new G0011_Link { pRecordId = "R-LINK-LOW" })
            {
                // The windows are shown because Button.PerformClick does nothing on a button that
                // cannot be selected.
                top.Show();
                mid.Show();
                low.Show();
                Assert.That(AddChild(top, "R-LINK-MID"), Is.EqualTo(new[] { "R-LINK-MID" }));
                Assert.That(AddChild(mid, "R-LINK-LOW"), Is.EqualTo(new[] { "R-LINK-LOW" }));

                // the top record is an ancestor of the low one: linking it below would make a circle
                Assert.That(AddChild(low, "R-LINK-TOP"), Is.Empty);
                // Exactly one box so far: the refusal just above.
                Assert.That(user.Messages, Has.Count.EqualTo(1));
                Assert.That(user.Messages[0], Does.Contain("R-LINK-TOP").And.Contain("リンク"));

                // a record that does not exist is refused too
                Assert.That(AddChild(low, "R-LINK-NONE"), Is.Empty);
                // The second refusal adds its own message, taking the count to two.
                Assert.That(user.Messages, Has.Count.EqualTo(2));
            }
        }
    }
}
