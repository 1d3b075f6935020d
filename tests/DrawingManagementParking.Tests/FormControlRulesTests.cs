/*
 * Exercises the shared screen controls and helpers without a server: the date and half-width text
 * fields, the number field's key filter, message lookup and the bulk error text, enum
 * descriptions, PDF page counting and rendering through PDFiumApi, and the folder tree built from
 * a flat list. The message test swaps the global SystemTables.Messages table and restores it in
 * finally, so other tests see the original. The PDF test writes its own two-page file with
 * PdfSharp and deletes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using DrawingManagement.Form;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Node;
using NUnit.Framework;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DrawingManagementParking.Tests
{
    /// <summary>The rules the screen controls and messages carry (date and half-width input, message texts, folder tree).</summary>
    [TestFixture]
    public class FormControlRulesTests
    {
        [Test]
        public void DmsDate_TextAndValueConvert_BlankAndNonDateTextAreKept()
        {
            using (var date = new DmsDate())
            {
                Assert.That(date.Text, Is.EqualTo(""), "a new date field is blank");

                // A date without zero padding is normalised on set: 2025/1/2 reads back as
                // 2025/01/02, and Value becomes 2 January 2025.
                date.Text = "2025/1/2";
                Assert.That(date.Text, Is.EqualTo("2025/01/02"));
                Assert.That(date.Value, Is.EqualTo(new DateTime(2025, 1, 2)));

                // an imported value that is no date stays as text, for the format check to reject
                date.Text = "来月";
                Assert.That(date.Text, Is.EqualTo("来月"));

                // Setting Value writes the same padded yyyy/MM/dd text.
                date.Value = new DateTime(2024, 12, 31);
                Assert.That(date.Text, Is.EqualTo("2024/12/31"));

                date.Text = "";
                Assert.That(date.Text, Is.EqualTo(""));
            }
        }

        [Test]
        public void HalfWidthFields_DropFullWidthCharacters_NumberFieldTakesDigitsOnly()
        {
            // Only ASCII, half-width kana and the space survive: the hiragana, the full-width
            // letter and digit and the kanji are dropped, leaving "A-1ｱ ".
            Assert.That(DmsTextBox.RemoveFullWidthChars("A-1ｱあＢ２ 漢"), Is.EqualTo("A-1ｱ "));

            using (var box = new DmsTextBox { AllowFullWithCharacter = false })
            {
                // The filter runs in the Text setter, not only on typing, so 12Ａ34 loses the
                // full-width Ａ and reads back as 1234.
                box.Text = "12Ａ34";
                Assert.That(box.Text, Is.EqualTo("1234"), "pasted full-width characters are removed");
            }

            Assert.That(DmsNumber.IsAcceptChar('7'), Is.True);
            // Backspace is accepted so deleting still works; the full-width ７ is refused like a
            // letter.
            Assert.That(DmsNumber.IsAcceptChar('\b'), Is.True);
            Assert.That(DmsNumber.IsAcceptChar('a'), Is.False);
            Assert.That(DmsNumber.IsAcceptChar('７'), Is.False);
        }

        /// <summary>
        /// Has the property names the bulk error text is fed: a label in RECORD_NAME or FILE_NAME
        /// and an optional MessageId.
        /// </summary>
        private class FailedRecord
        {
            public string RECORD_NAME { get; set; }
            public string FILE_NAME { get; set; }
            public string MessageId { get; set; }
        }

        [Test]
        public void Messages_FillArguments_AndListEachFailedRecord()
        {
            DataTable saved = SystemTables.Messages;
            var messages = new DataTable();
            messages.Columns.Add("MESSAGE_ID");
            messages.Columns.Add("MESSAGE");
            messages.Rows.Add("SP0001", "{0}を受け付けました");
            messages.Rows.Add("E0099", "ファイルが見つかりません: {0}");
            SystemTables.Messages = messages;
            try
            {
                // The argument fills {0} and the message ID is appended in brackets.
                Assert.That(DmsMessage.GetMessageWithId("SP0001", "更新"), Is.EqualTo("更新を受け付けました(SP0001)"));

                string text = DMSMessageBox.GetProccessErrorBulkText("登録", new List<FailedRecord>
                {
                    new FailedRecord { RECORD_NAME = "ZU-001", MessageId = "E0099" },
                    new FailedRecord { FILE_NAME = "b.pdf" },
                });
                // Expected lines: a header with the process name and the count (2); ZU-001 with
                // its E0099 text, whose {0} is filled with the record name; and b.pdf alone, since
                // it has no MessageId.
                Assert.That(text.Split(new[] { Environment.NewLine }, StringSplitOptions.None),
                    Is.EqualTo(new[] { "登録できなかったものがあります（2件）。", "ZU-001：ファイルが見つかりません: ZU-001", "b.pdf" }));
            }
            finally
            {
                SystemTables.Messages = saved;
            }

            Assert.That(DmsCommonConstValue.SECURITY.KOUKAI.GetDescription(), Is.EqualTo("公開"));
            // KOUKAI's description is its Japanese label, while ADD's description reads the same
            // as its member name.
            Assert.That(EnumUtility.GetDescription(DmsCommonConstValue.SECURITY.ADD), Is.EqualTo("ADD"));
        }

        [Test]
        public void PDFiumApi_CountsPagesAndDrawsOnePage()
        {
            string path = Path.Combine(Path.GetTempPath(), "fc-rules-" + Path.GetRandomFileName() + ".pdf");
            using (var document = new PdfDocument())
            {
                // Page one is 200 points wide; page two is 300 by 100 points.
                document.AddPage().Width = XUnit.FromPoint(200);
                PdfPage second = document.AddPage();
                second.Width = XUnit.FromPoint(300);
                second.Height = XUnit.FromPoint(100);
                document.Save(path);
            }
            try
            {
                Assert.That(PDFiumApi.GetMaxPage(path), Is.EqualTo(2));
                // A missing file gives a count of 0 rather than an exception.
                Assert.That(PDFiumApi.GetMaxPage(path + ".missing"), Is.EqualTo(0));
                // Page index 1 is the second page; scale 2 takes 72 points per inch to 144 dpi, so
                // 300 by 100 points becomes 600 by 200 pixels.
                using (Image page = PDFiumApi.GetPDFPageImage(path, 1, 2d))
                {
                    Assert.That(page.Size, Is.EqualTo(new Size(600, 200)), "the second page at 144 dpi");
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Test]
        public void UcCommonTree_NestsFoldersUnderTheirParents()
        {
            using (var tree = new UcCommonTree())
            {
                // Child 2 is listed before its parent 1, so the nesting cannot depend on list
                // order; the empty PARENT_FOLDER_ID marks the one top-level node.
                tree.setTempFolderTree(new List<DmsNode>
                {
                    new DmsNode { FOLDER_ID = "0", PARENT_FOLDER_ID = "", FOLDER_NAME = "root" },
                    new DmsNode { FOLDER_ID = "2", PARENT_FOLDER_ID = "1", FOLDER_NAME = "child" },
                    new DmsNode { FOLDER_ID = "1", PARENT_FOLDER_ID = "0", FOLDER_NAME = "parent" },
                });

                Assert.That(tree.TreeNode.Count, Is.EqualTo(1));
                var root = (DmsNodeItem)tree.TreeNode[0];
                Assert.That(root.FOLDER_ID, Is.EqualTo("0"));
                var parent = (DmsNodeItem)root.Nodes[0];
                Assert.That(parent.Text, Is.EqualTo("parent"));
                Assert.That(((DmsNodeItem)parent.Nodes[0]).FOLDER_ID, Is.EqualTo("2"));
                Assert.That(root.ContextMenuStrip.Items.Count, Is.GreaterThan(1), "the refresh entry is the last of the node menu");
            }
        }
    }
}
