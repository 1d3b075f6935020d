using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Files;
using DrawingManagementParking.Window;
using NUnit.Framework;
using PdfSharp.Pdf;

namespace DrawingManagementParking.Tests
{
    /// <summary>J21: the PDF preview of one or several drawings (G8001P_MultiZumenPreview).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PreviewWindowsTests
    {
        private static DmsRecordFile downloadedPdf(string folder, string name, int pages)
        {
            using (var document = new PdfDocument())
            {
                for (int i = 0; i < pages; i++)
                {
                    document.AddPage();
                }
                document.Save(Path.Combine(folder, name));
            }
            return new DmsRecordFile { RECORD_ID = name, KAITEI_NO = 0, RECORD_NAME = name, Hidden_PdfPath = folder, Hidden_PdfFileName = name };
        }

        private static Control find(Control parent, string name) => parent.Controls.Find(name, true).Single();

        [Test]
        public void MultiPreview_PagesAndZoomsEachDrawing_ListsThemAndLeavesTheOpenListWhenClosed()
        {
            string folder = Path.Combine(Path.GetTempPath(), "preview-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var missing = new DmsRecordFile { RECORD_ID = "none", Hidden_PdfPath = folder, Hidden_PdfFileName = "none.pdf" };
            Assert.That(new G8001P_MultiZumenPreview(new[] { missing }, 1).IsOpen, Is.False, "nothing to show");

            var preview = new G8001P_MultiZumenPreview(new[] { downloadedPdf(folder, "A-001.pdf", 2) }, 1);
            Assert.That(preview.IsOpen, Is.True);
            preview.Show();
            StaticVariable.MultiPreviewList.Add(preview);
            Application.DoEvents();

            Form first = preview.MdiChildren.Single();
            var picture = (PictureBox)find(first, "Pic_Thumbnail");
            int width = picture.Image.Width;
            Assert.That(find(first, "Lbl_Page").Text, Is.EqualTo("1 / 2"));
            ((Button)find(first, "Btn_NextPrevPage")).PerformClick();
            Assert.That(find(first, "Lbl_Page").Text, Is.EqualTo("2 / 2"));
            Assert.That(find(first, "Btn_NextPrevPage").Enabled, Is.False, "no page after the last");
            ((Button)find(first, "Btn_ZoomIn")).PerformClick();
            Assert.That(picture.Image.Width, Is.GreaterThan(width));
            Assert.That(find(first, "Lbl_ZoomLevelDisp").Text, Is.EqualTo("125%"));

            preview.addChildForm(new[] { downloadedPdf(folder, "B-002.pdf", 1) });
            Application.DoEvents();
            var list = (ListBox)find(preview, "Lst_Record");
            Assert.That(list.Items.Cast<object>().Select(i => i.ToString()), Is.EqualTo(new[] { "A-001.pdf (0)", "B-002.pdf (0)" }));

            first.Close();
            Application.DoEvents();
            Assert.That(list.Items.Cast<object>().Select(i => i.ToString()), Is.EqualTo(new[] { "B-002.pdf (0)" }));

            preview.Close();
            Application.DoEvents();
            Assert.That(StaticVariable.MultiPreviewList, Is.Empty);
            Assert.That(preview.IsOpen, Is.False);
            Directory.Delete(folder, true);
        }
    }
}
