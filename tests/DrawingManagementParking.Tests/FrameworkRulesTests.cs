/*
 * Pins the conversion and input-check rules of the shared utilities the screens call. These are
 * ConvertUtility's fallbacks, the integer and half-width checks of NumberUtility and
 * StringUtility, and how a ZokuseiKomoku attribute item maps to a bound column name and an input
 * type. The last test drives a real screen: it logs in, opens sheet R from the main window's menu,
 * fills it and registers. It then checks that the server's refusal shows as one message while the
 * sheet stays open. That test installs the DmsCommand and UserInfo singletons itself and closes
 * every open form in finally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Zokusei;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using NUnit.Framework;
using Stec.Common.Utility;

namespace DrawingManagementParking.Tests
{
    /// <summary>The framework's conversion and check rules the screens rest on (J9-J12 input checks, J3/J6 columns), and how a screen reads the server's answer.</summary>
    [TestFixture]
    public class FrameworkRulesTests
    {
        [Test]
        public void ConvertUtility_ConvertsScreenAndJsonValues()
        {
            // Booleans map to 1 and 0 and ignore the default; text is trimmed before parsing;
            // unparsable text and DBNull return the default.
            Assert.That(ConvertUtility.ToInt(true, 0), Is.EqualTo(1));
            Assert.That(ConvertUtility.ToInt(false, 9), Is.EqualTo(0));
            Assert.That(ConvertUtility.ToInt(" 12 ", 0), Is.EqualTo(12));
            Assert.That(ConvertUtility.ToInt("abc", 7), Is.EqualTo(7));
            Assert.That(ConvertUtility.ToInt(DBNull.Value, 3), Is.EqualTo(3));

            // Both 1 and True read as true; 0, empty text and null read as false.
            Assert.That(ConvertUtility.ToBoolean("1"), Is.True);
            Assert.That(ConvertUtility.ToBoolean("True"), Is.True);
            Assert.That(ConvertUtility.ToBoolean("0"), Is.False);
            Assert.That(ConvertUtility.ToBoolean(""), Is.False);
            Assert.That(ConvertUtility.ToBoolean(null), Is.False);

            // Null takes the given default, while DBNull becomes an empty string even without one.
            Assert.That(ConvertUtility.ToString(null, "-"), Is.EqualTo("-"));
            Assert.That(ConvertUtility.ToString(DBNull.Value), Is.EqualTo(""));
            Assert.That(ConvertUtility.ToString(5), Is.EqualTo("5"));
        }

        [Test]
        public void NumberUtility_IsIntParse_AcceptsOnlyHalfWidthIntegers()
        {
            Assert.That(NumberUtility.IsIntParse("123"), Is.True);
            Assert.That(NumberUtility.IsIntParse("-5"), Is.True);
            Assert.That(NumberUtility.IsIntParse("1.5"), Is.False);
            Assert.That(NumberUtility.IsIntParse("１２"), Is.False);
            // 99999999999 is above the Int32 maximum of 2147483647, so it fails even though every
            // character is a digit; full-width digits and the decimal point fail too.
            Assert.That(NumberUtility.IsIntParse("99999999999"), Is.False);
            Assert.That(NumberUtility.IsIntParse(""), Is.False);
        }

        [Test]
        public void StringUtility_ChecksHalfWidthCharacters()
        {
            Assert.That(StringUtility.IsHalfAlphaNumber("AB12z"), Is.True);
            Assert.That(StringUtility.IsHalfAlphaNumber(""), Is.False);
            Assert.That(StringUtility.IsHalfAlphaNumber("ＡＢ１"), Is.False);
            // Only letters and digits pass: the hyphen fails, and so does empty text.
            Assert.That(StringUtility.IsHalfAlphaNumber("A-1"), Is.False);

            // the half-width check the instruction-sheet screens use (alphanumerics, symbols, half-width kana, space)
            const string halfWidth = "^[!-~ｦ-ﾟ ]*$";
            // The class covers ! to ~ (printable ASCII), ｦ to ﾟ (half-width katakana) and the
            // space; full-width アイウ falls outside it.
            Assert.That(StringUtility.IsMatch("ｱｲｳ A-1", halfWidth), Is.True);
            Assert.That(StringUtility.IsMatch("アイウ", halfWidth), Is.False);
            // Null counts as a match, and empty text matches too under the * quantifier.
            Assert.That(StringUtility.IsMatch(null, halfWidth), Is.True);
        }

        [Test]
        public void ZokuseiKomoku_BindNameAndTypeFollowTheServerCodes()
        {
            var grouped = new ZokuseiKomoku { ZOKUSEI_GROUP_ID = "G01", ZOKUSEI_KOMOKU_ID = "K05", INPUT_TYPE = "4" };
            var plain = new ZokuseiKomoku { ZOKUSEI_KOMOKU_ID = "STATUS_NAME", INPUT_TYPE = "" };

            // With a group, the column name joins the group and item IDs with an underscore (G01
            // and K05 give G01_K05); without one it is the item ID alone.
            Assert.That(grouped.BindColumnName(), Is.EqualTo("G01_K05"));
            Assert.That(plain.BindColumnName(), Is.EqualTo("STATUS_NAME"));
            // Code 4 maps to a value equal to both CHECKBOX and Checkbox; an empty code gives
            // STRING, and 2 gives DateRadio.
            Assert.That(grouped.getType(), Is.EqualTo(DmsZokuseiType.CHECKBOX).And.EqualTo(DmsZokuseiType.Checkbox));
            Assert.That(plain.getType(), Is.EqualTo(DmsZokuseiType.STRING));
            Assert.That(new ZokuseiKomoku { INPUT_TYPE = "2" }.getType(), Is.EqualTo(DmsZokuseiType.DateRadio));
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void DoPostAsync_AnErrorTheServerAnswers_IsReadByTheCallerInsideItsResult()
        {
            // sheet R's register (DoPostAsync(false), the server's message read inside if (retResult.Result)):
            // a work number the ledger does not hold is refused by the server with E0010, which the sheet shows
            DmsCommand.SetInstance(new DmsCommandParking());
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);
            var main = new G0002P_Main();
            try
            {
                main.Show();
                // The handler ignores every form shown; the messages UserActions collects are
                // checked after the register click.
                using (var user = new UserActions(f => { }))
                {
                    // The item sits two drop-down levels below the top menu, so both levels are
                    // flattened and it is picked by name.
                    main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                        .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(m => m.Name == "Mnu_NewShijishoR").PerformClick();
                    // Lets the click's pending window messages run so the sheet window exists
                    // before it is looked up.
                    Application.DoEvents();
                    var frm = main.ChildWindows.OfType<GP0002R_Shijisho>().Single(f => !f.IsDisposed);
                    ((DmsComboBox)frm.Controls.Find("Cmb_SeihinKbn", true)[0]).SelectedValue = "03";
                    ((DmsComboBox)frm.Controls.Find("Cmb_Bunsho", true)[0]).SelectedValue = "T";
                    frm.Controls.Find("Txt_Sakuban", true)[0].Text = "S99-9999";
                    frm.Controls.Find("Txt_Magoban", true)[0].Text = "01";
                    var sheet = ((DmsSpread)frm.Controls.Find("Spr_ShijishoMeisai", true)[0]).ActiveSheet;
                    // The model-number column is found by its localised header text, not by a
                    // fixed index.
                    int zuban = Enumerable.Range(0, sheet.ColumnCount).First(c => sheet.ColumnHeader.Cells[0, c].Text == DmsLanguage.GetText("型番"));
                    sheet.Cells[0, zuban].Text = "DA-1002";
                    // Runs the sheet's cell-change handling for the edited cell in row 0.
                    frm.ProcCellValueChange(0, zuban, false);
                    ((Button)frm.Controls.Find("Btn_Regist", true)[0]).PerformClick();

                    // Exactly one message carries E0010, and the sheet is still open afterwards.
                    Assert.That(user.Messages, Has.Exactly(1).Contains("(E0010)"));
                    Assert.That(frm.IsDisposed, Is.False);
                }
            }
            finally
            {
                // Copied to a list first, because closing a form removes it from
                // Application.OpenForms while it is being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            }
        }
    }
}
