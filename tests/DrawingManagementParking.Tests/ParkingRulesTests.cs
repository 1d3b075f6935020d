/*
 * Exercises the copy-request helpers of CopyRequestCommonFunc, the DataTable DeepCopy extension
 * and the Validator input checks, using in-memory lists, a bare SheetView and a DmsTextBox on a
 * form that is never shown. The copy-request tests call the helpers in the order a screen would.
 * First they drop blank drawing numbers, take the distinct numbers, indent and unindent, and set
 * the document-type sort key. Then they check cells, detect duplicates, correct paper sizes and
 * total the copy counts. Failures surface as LogicException with a MessageId, and the checks also
 * paint the offending cell or control with the error color.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Validation;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using FarPoint.Win.Spread;
using NUnit.Framework;
using Stec.Common.Exception;
using Stec.Common.Extensions;

namespace DrawingManagementParking.Tests
{
    /// <summary>The copy-request rules the copy-request screens (J14, J15) rest on, the DataTable copy of J11 and the input checks of J9-J12.</summary>
    [TestFixture]
    public class ParkingRulesTests
    {
        /// <summary>
        /// Defaults of work A, no document type and level 1 let each case set only the fields it is
        /// about.
        /// </summary>
        private static CopyRequestMeisaiInfo Row(string zuban, string sagyo = "A", string docType = "", int lv = 1)
        {
            return new CopyRequestMeisaiInfo { ZUBAN = zuban, SAGYO = sagyo, DOCUMENT_TYPE = docType, LV = lv };
        }

        [Test]
        public void CopyRequest_RowsAreCleanedIndentedAndSortedByDocumentType()
        {
            var fnc = new CopyRequestCommonFunc("R");
            var meisai = new BindingList<CopyRequestMeisaiInfo>
            {
                Row("Z-100", docType: "図面"), Row("  "), Row("Z-200", docType: "(PF)部品表", lv: 2),
                Row("Z-100", sagyo: "B", docType: "図面"), Row("S-1", docType: "指示書"), Row("Z-300"),
            };

            // Only the row whose number is just spaces goes, so 6 rows become 5; the two Z-100
            // rows with works A and B both stay.
            fnc.deleteBlankZubanRows(meisai);
            Assert.That(meisai.Count, Is.EqualTo(5));
            // Distinct keeps first-seen order, so Z-100 appears once and first even though two
            // rows carry it.
            Assert.That(fnc.getZubanDistinct(meisai), Is.EqualTo(new[] { "Z-100", "Z-200", "S-1", "Z-300" }));

            fnc.addIndentZubanAllRow(meisai);
            // Index 1 is the level-2 Z-200 row; after indenting, its number carries the INDENT
            // prefix.
            Assert.That(meisai[1].ZUBAN, Is.EqualTo(CopyRequestCommonFunc.INDENT + "Z-200"));
            fnc.addIndentZubanAllRow(meisai);
            Assert.That(meisai[1].ZUBAN, Is.EqualTo(CopyRequestCommonFunc.INDENT + "Z-200"), "indenting twice does not add a second indent");
            // Removing the indent restores the bare number, so indent and unindent are inverse for
            // this row.
            fnc.delIndentZubanAllRow(meisai);
            Assert.That(meisai[1].ZUBAN, Is.EqualTo("Z-200"));

            // The sort key orders 指示書 first, then (PF)部品表, then 図面, and rows without a document
            // type last; OrderBy is stable, so Z-100A stays ahead of Z-100B as in the list.
            fnc.setSortKeyDoctypeAllRows(meisai);
            var sorted = meisai.OrderBy(x => x.SORT_KEY_DOCTYPE).Select(x => x.ZUBAN + x.SAGYO);
            Assert.That(sorted, Is.EqualTo(new[] { "S-1A", "Z-200A", "Z-100A", "Z-100B", "Z-300A" }));
        }

        [Test]
        public void CopyRequest_ChecksMarkTheFirstBadRowAndStop()
        {
            var fnc = new CopyRequestCommonFunc("K");
            // Maps column names to sheet columns so the checks can paint a failing cell: drawing
            // number in column 0, work in column 1.
            var cols = new Dictionary<string, int>
            {
                { CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.ZUBAN.ToString(), 0 },
                { CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.SAGYO.ToString(), 1 },
            };
            // Three rows cover every list used below, and a list index is used directly as the
            // sheet row to paint.
            var sheet = new SheetView { RowCount = 3, ColumnCount = 2 };

            // Spaces around a drawing number are accepted by both checks.
            var ok = new List<CopyRequestMeisaiInfo> { Row("Z-1"), Row(" Z-2 ") };
            Assert.DoesNotThrow(() => fnc.checkZubanAllRows(sheet, cols, ok));
            Assert.DoesNotThrow(() => fnc.checkSagyoAllRows(sheet, cols, ok));

            // A full-width drawing number fails with E0065, and only its own cell (row 1, column
            // 0) is painted; row 0 is left alone, so the check stops at the first bad row.
            var wide = new List<CopyRequestMeisaiInfo> { Row("Z-1"), Row("Ｚ－２") };
            var ex = Assert.Throws<LogicException>(() => fnc.checkZubanAllRows(sheet, cols, wide));
            Assert.That(ex.MessageId, Is.EqualTo("E0065"));
            Assert.That(sheet.Cells[1, 0].BackColor, Is.EqualTo(DmsConstColor.ERROR_BACK_COLOR));
            Assert.That(sheet.Cells[0, 0].BackColor, Is.Not.EqualTo(DmsConstColor.ERROR_BACK_COLOR));

            // Row 1 has neither number nor work and is skipped; row 2 has a number but no work, so
            // E0093 is raised and its work cell is painted.
            var noSagyo = new List<CopyRequestMeisaiInfo> { Row("Z-1"), Row("", sagyo: ""), Row("Z-3", sagyo: "") };
            ex = Assert.Throws<LogicException>(() => fnc.checkSagyoAllRows(sheet, cols, noSagyo));
            Assert.That(ex.MessageId, Is.EqualTo("E0093"));
            Assert.That(sheet.Cells[2, 1].BackColor, Is.EqualTo(DmsConstColor.ERROR_BACK_COLOR), "the row without a drawing number is not checked");

            // The static checkSagyo reads the sheet cell rather than a list item: row 0's empty
            // work cell throws until the cell is given the text A.
            Assert.Throws<LogicException>(() => CopyRequestCommonFunc.checkSagyo(sheet, cols, 0));
            sheet.Cells[0, 1].Text = "A";
            Assert.DoesNotThrow(() => CopyRequestCommonFunc.checkSagyo(sheet, cols, 0));
        }

        [Test]
        public void CopyRequest_DuplicatesSizesAndCopyCounts()
        {
            var fnc = new CopyRequestCommonFunc("R");
            // The checker dictionary carries the keys seen so far between calls. R1 with another
            // work counts as a duplicate, and rows without a record id are compared by drawing
            // number with leading spaces ignored, so '  Z-2' duplicates 'Z-2'.
            var checker = new Dictionary<string, object>();
            Assert.That(fnc.checkDuplication(checker, new CopyRequestMeisaiInfo { RECORD_ID = "R1", ZUBAN = "Z-1" }), Is.False);
            Assert.That(fnc.checkDuplication(checker, new CopyRequestMeisaiInfo { RECORD_ID = "R1", ZUBAN = "Z-1", SAGYO = "B" }), Is.True);
            Assert.That(fnc.checkDuplication(checker, new CopyRequestMeisaiInfo { ZUBAN = "Z-2" }), Is.False);
            Assert.That(fnc.checkDuplication(checker, new CopyRequestMeisaiInfo { ZUBAN = "  Z-2" }), Is.True);

            // setModifySize turns the size into 原寸 when the default is M or when no size is set.
            // An explicitly chosen A3 over a default of A1 is kept.
            var mixed = new CopyRequestMeisaiInfo { PAPER_SIZE_DEF = "M", PAPER_SIZE = "A3" };
            var chosen = new CopyRequestMeisaiInfo { PAPER_SIZE_DEF = "A1", PAPER_SIZE = "A3" };
            var unset = new CopyRequestMeisaiInfo { PAPER_SIZE_DEF = "A2", PAPER_SIZE = "" };
            foreach (var item in new[] { mixed, chosen, unset }) fnc.setModifySize(item);
            Assert.That(new[] { mixed.PAPER_SIZE, chosen.PAPER_SIZE, unset.PAPER_SIZE }, Is.EqualTo(new[] { "原寸", "A3", "原寸" }));

            // Worked totals: A3 copies = 4 + 2 + 1 = 7 and A4 copies = 5, while an overall count
            // of 0 becomes 1.
            var header = new CopyRequestHeaderInfo { BUSU_ALL = 0, BUSU_ALL_A3 = 4, BUSU_SHIJISHO_A3 = 2, BUSU_BUHINHYO_SHIJISHO_A3 = 1, BUSU_ALL_A4 = 5 };
            fnc.setBusuCopyCount(header);
            Assert.That(header.BUSU_ALL, Is.EqualTo(1));
            Assert.That(new[] { header.COPY_NUM_A3, header.COPY_NUM_A4 }, Is.EqualTo(new[] { 7, 5 }));

            var rows = new List<CopyRequestMeisaiInfo> { new CopyRequestMeisaiInfo { SHORI_KBN = "出力する", RECORD_ID = "R1", PAGECOUNT_A1 = 2 } };
            // With the flag false, only the processing kind is cleared and the A3 counts fall to
            // zero while the record id stays. With true, the record id and the page counts are
            // cleared as well.
            fnc.resetBuhinCheckInfo(header, rows, false);
            Assert.That(new[] { rows[0].SHORI_KBN, rows[0].RECORD_ID }, Is.EqualTo(new[] { "", "R1" }));
            Assert.That(header.COPY_NUM_A3 + header.BUSU_ALL_A3, Is.EqualTo(0));
            fnc.resetBuhinCheckInfo(header, rows, true);
            Assert.That(new object[] { rows[0].RECORD_ID, rows[0].PAGECOUNT_A1 }, Is.EqualTo(new object[] { "", 0 }));
        }

        [Test]
        public void DeepCopy_CopiesRowsWithoutSharingValues()
        {
            // The byte[] column holds reference values so sharing can be detected. Row 1 is
            // deleted after AcceptChanges, which leaves it in the Deleted state, and the copy is
            // expected to leave it out.
            var table = new DataTable();
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("DATA", typeof(byte[]));
            table.Rows.Add("a", new byte[] { 1, 2 });
            table.Rows.Add("b", new byte[] { 3 });
            table.AcceptChanges();
            table.Rows[1].Delete();

            DataTable copy = table.DeepCopy();
            Assert.That(copy.Rows.Count, Is.EqualTo(1));
            Assert.That(copy.Columns.Cast<DataColumn>().Select(c => c.ColumnName), Is.EqualTo(new[] { "NAME", "DATA" }));

            ((byte[])table.Rows[0]["DATA"])[0] = 9;
            table.Rows[0]["NAME"] = "changed";
            // The copy still reads 'a' and bytes 1, 2 after the source array was changed in place
            // and its name rewritten, so neither value is shared.
            Assert.That(copy.Rows[0]["NAME"], Is.EqualTo("a"));
            Assert.That((byte[])copy.Rows[0]["DATA"], Is.EqualTo(new byte[] { 1, 2 }));
        }

        [Test]
        public void Validator_ChecksAndResetsTheErrorColor()
        {
            // The form gives the text box a parent so ResetErrorColor can reach it through the
            // form's controls.
            using (var form = new Form())
            {
                var text = new DmsTextBox();
                form.Controls.Add(text);

                text.Text = "あいう";   // 6 bytes
                // The limit counts bytes, not characters: three full-width characters measure 6
                // against a limit of 5. The message arguments carry the field name, the limit and
                // the measured length, all as strings.
                var ex = Assert.Throws<LogicException>(() => Validator.ValidateLength("項目", text, 5));
                Assert.That(ex.MessageId, Is.EqualTo("E0004"));
                Assert.That(ex.MessageArgs, Is.EqualTo(new object[] { "項目", "5", "6" }));
                Assert.That(text.BackColor, Is.EqualTo(DmsConstColor.ERROR_BACK_COLOR));

                Validator.ResetErrorColor(form);
                Assert.That(text.BackColor, Is.Not.EqualTo(DmsConstColor.ERROR_BACK_COLOR));

                text.Text = "12a";
                // '12a' is not an integer and fails with E0005, while '-3' passes. '-3' then fails
                // the 0 to 99 range with E0007, and '99' passes, so the upper bound is inclusive.
                Assert.That(Assert.Throws<LogicException>(() => Validator.ValidateInteger("項目", text)).MessageId, Is.EqualTo("E0005"));
                text.Text = "-3";
                Assert.DoesNotThrow(() => Validator.ValidateInteger("項目", text));
                Assert.That(Assert.Throws<LogicException>(() => Validator.ValidateIntegerRange("項目", text, 0, 99, true)).MessageId, Is.EqualTo("E0007"));
                text.Text = "99";
                Assert.DoesNotThrow(() => Validator.ValidateIntegerRange("項目", text, 0, 99, true));

                text.Text = "2026/02/30";
                // The text fits the yyyy/MM/dd pattern but names a day February lacks, so the
                // check parses the date rather than only matching the shape.
                Assert.Throws<LogicException>(() => Validator.ValidateDateFormat("日付", text, "yyyy/MM/dd"));
                text.Text = "2026/02/28";
                Assert.DoesNotThrow(() => Validator.ValidateDateFormat("日付", text, "yyyy/MM/dd"));
            }
        }
    }
}
