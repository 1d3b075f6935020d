/*
 * Checks the item-selection window for a CSV import. It must offer only the items a CSV can carry,
 * with all of them checked at first. After a scripted user leaves two checked and presses OK,
 * ShijishoImportTargetList must expose exactly those two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Data;
using DrawingManagementParking.Const;
using DrawingManagementParking.Data;
using DrawingManagementParking.Window;
using NUnit.Framework;

namespace DrawingManagementParking.Tests
{
    /// <summary>J12: the items the user picks for an instruction-sheet R import (GP0002R_SelectImportItem, read by ShijishoCommonFunc).</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ShijishoWindowsTests
    {
        [Test]
        public void CsvImport_OffersTheCsvItems_AndReturnsThePickedOnes()
        {
            // A logged-in user is set up before the window is constructed.
            UserInfo.SetInstance(new UserInfoParking());
            Assert.That(UserInfo.GetInstance().Authenticate("user1", "User1Pass01", "JPN", "Program"), Is.True);

            // false is passed to the constructor; the assertions below show it gives the CSV item
            // list.
            using (var frm = new GP0002R_SelectImportItem(false))
            {
                Assert.That(frm.HasError, Is.False);
                var list = (CheckedListBox)frm.Controls.Find("Lst_Item", true)[0];
                List<string> names = list.Items.Cast<string>().ToList();
                // the CSV has no model or delivery place: only the recall by number offers them
                Assert.That(names, Has.Member("関連指示書番号").And.Member("明細").And.Member("希望納期").And.Member("特記事項"));
                Assert.That(names, Has.No.Member("型式").And.No.Member("納入先"));
                // Every offered item must start checked; IndexOf maps each name back to its list
                // position.
                Assert.That(names.All(n => list.GetItemChecked(names.IndexOf(n))), Is.True);

                DialogResult result = DialogResult.None;
                using (new UserActions(form =>
                {
                    // The callback returns at once for any other form, so only this dialog is
                    // operated.
                    if (form != frm) return;
                    ((Button)frm.Controls.Find("Btn_AllOff", true)[0]).PerformClick();
                    // After all items are cleared, only these two are checked again, so the result
                    // must hold exactly 明細 and 希望納期.
                    list.SetItemChecked(names.IndexOf("明細"), true);
                    list.SetItemChecked(names.IndexOf("希望納期"), true);
                    ((Button)frm.Controls.Find("Btn_OK", true)[0]).PerformClick();
                }))
                {
                    // ShowDialog returns only once the dialog closes; the callback is what presses
                    // OK.
                    result = frm.ShowDialog();
                }

                Assert.That(result, Is.EqualTo(DialogResult.OK));
                // what the import checks with Contains: the picked items, as their own enum values
                Assert.That(frm.ShijishoImportTargetList.Count, Is.EqualTo(2));
                Assert.That(frm.ShijishoImportTargetList.Contains(ConstValueParking.SHIJISHO_IMPORT_TARGET.MEISAI), Is.True);
                // The two picks come back as values of two different enum types, the import
                // constant for 明細 and the header column for 希望納期.
                Assert.That(frm.ShijishoImportTargetList.Contains(TBW_SHIJISHO_HEADER.KIBO_NOKI), Is.True);
            }
        }
    }
}
