/*
 * Builds and handles the right-click menu of the search-only spreadsheet form and runs the actions
 * its entries start. Menu_Opening runs each time the menu opens: it sets visibility, turns every
 * entry on as a baseline, then turns entries off according to whether the grid is empty, the
 * user's access levels, how many records are in selectedIds, and the per-record flags returned by
 * getRecordDocType. The click handlers read the same selectedIds that the menu was built for and
 * pass them to DmsCommand, cmd or CommonAction, which do the opening, downloading and form
 * launching. Every handler catches its own exceptions and shows them with ShowException.
 */
using DrawingManagement.Common;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Message;
using System;
using System.Windows.Forms;
using DrawingManagement.Window;
using DrawingManagementParking.Common;
using DrawingManagementParking.Window;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Validation;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Option;
using System.Collections.Generic;
using System.Linq;
using FarPoint.Win.Spread;
using DrawingManagementCommon.Data;
using System.Threading.Tasks;
using DrawingManagementCommon.Trans;

namespace DrawingManagement.Window
{
    public partial class G8005P_SearchOnly : DmsBaseForm
    {
        #region 右クリックメニュー

        /// <summary>右クリック時のメニュー制御</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void Menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any exception raised while setting up the menu is shown through ShowException rather
            // than leaving the Opening event. This includes a failed cast, a missing dictionary
            // key or an error from a service call. Cancel is never set, so the menu still opens
            // with whatever item states were set before the failure.
            try
            {
                // Main items are found through mainContextIdxList, which maps each
                // SPR_CONTEXT_MENU value to its position in Items. The indexes therefore follow
                // that map and not the numeric order of the enum.
                ContextMenuStrip menu = (ContextMenuStrip)sender;
                // These visibility settings run before the empty-grid check, so they apply even
                // when the early return below is taken. Self-approval depends only on the option
                // setting, and the publish entries depend only on canPublishSendto.
                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SELF_APPROVAL]].Visible = OptionSettings.IsSelfApproval();
                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.BAR_PARKING_2]].Visible = canPublishSendto;
                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEND_TO_PUBLISH]].Visible = canPublishSendto;
                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEND_TO_PUBLISH_BOM]].Visible = canPublishSendto;

                // The inner try/finally puts the default cursor back on every path, including the
                // early return for an empty grid and any exception that the outer catch then
                // shows.
                try
                {
                    // カーソルを砂時計にする
                    Cursor.Current = Cursors.WaitCursor;

                    // スプレッドにデータが無ければ開く以外の右クリックメニューを使用不可にする
                    if (Spd_SearchOnly.Sheets.Count < 1 || Spd_SearchOnly.ActiveSheet.RowCount < 1 || selectedIds.Length < 1)
                    {
                        // Sheets.Count is tested first, so ActiveSheet is not read when there are
                        // no sheets. In this case only ADD is left usable. The cSubMenuOpen
                        // entries are not touched on this path, so they keep whatever state the
                        // previous opening gave them.
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.ADD]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.OPEN]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PRINT]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROPERTIES]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SAVEAS]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.UPLOAD]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.UPLOADREL]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SENDWORK]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SENDCOMMON]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEITENKAI]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.GYAKUTENKAI]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.LINK]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKOUT]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKIN]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKOUT_CANCEL]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SHINSEI]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SELF_APPROVAL]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.DELETE]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CSV]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.DISPCUSTOM]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.REFRESH]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT_CANCEL]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.EDIT_KAITEI_NO]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEND_TO_PUBLISH]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEND_TO_PUBLISH_BOM]].Enabled = false;
                        return;
                    }
                    else
                    {
                        // Every entry is enabled first, and each later step only narrows this set.
                        // Because each opening starts from this baseline, items disabled for an
                        // earlier selection do not carry over. EDIT_KAITEI_NO and
                        // SEND_TO_PUBLISH_BOM start off disabled; only the single- and
                        // multi-selection logic below can turn them on.
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.OPEN]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PRINT]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROPERTIES]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SAVEAS]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.UPLOAD]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.UPLOADREL]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SENDWORK]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SENDCOMMON]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEITENKAI]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.GYAKUTENKAI]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.LINK]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKOUT]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKIN]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKOUT_CANCEL]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SHINSEI]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SELF_APPROVAL]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.DELETE]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CSV]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.DISPCUSTOM]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.REFRESH]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT_CANCEL]].Enabled = true;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.EDIT_KAITEI_NO]].Enabled = false;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEND_TO_PUBLISH]].Enabled = canPublishSendto;
                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEND_TO_PUBLISH_BOM]].Enabled = false;

                        // The entries added to cSubMenuOpen sit after its first
                        // originalContextMenuCount entries, so each one is reached by adding the
                        // enum offset. For example, if originalContextMenuCount were 3 and an
                        // entry's SPR_CONTEXT_MENU_PARKING value were 2, the entry would be
                        // DropDownItems[5].
                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMEN].Enabled = true;
                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = true;
                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = true;
                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = true;
                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = true;
                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = true;

                        // 共通フォルダで無ければ共通フォルダ送付を不可能にする
                        if (!OptionSettings.IsCommonFolderTree())
                        {
                            // The entry is hidden here, not disabled, so it is gone from the menu
                            // instead of being greyed out.
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SENDCOMMON]].Visible = false;
                        }

                        // 採番登録権限が無ければ新規登録を不可能にする処理
                        if (!DmsCommand.GetInstance().HasSaibanAuth(this))
                        {
                            // ADD is never re-enabled on this path; it is only switched off when
                            // the numbering-registration check fails.
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.ADD]].Enabled = false;
                        }

                        // One check-in permission controls check-in, check-out and check-out
                        // cancel together, so a user without it loses all three.
                        if (!DmsCommand.GetInstance().HasCheckInAuth(this))
                        {
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKIN]].Enabled = false;
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKOUT]].Enabled = false;
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKOUT_CANCEL]].Enabled = false;
                        }

                        // 削除権限が無ければ削除を不可能にする処理
                        if (!UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.G8005, DmsCommonConstValue.SECURITY.DELETE))
                        {
                            // checkAccessLevelOver is used for the permission tests that turn
                            // entries off when they return false. The display-customise test below
                            // uses checkAccessLevel instead, with the opposite sense.
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.DELETE]].Enabled = false;
                        }

                        // 図面承認/図面登録モードで無ければ表示カスタマイズを不可能にする
                        if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G1008, DmsCommonConstValue.SECURITY.VIEW))
                        {
                            // Unlike the checks around it, this condition is not negated.
                            // DISPCUSTOM is disabled when checkAccessLevel for G1008 at VIEW
                            // returns true.
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.DISPCUSTOM]].Enabled = false;
                        }

                        // 図面登録権限が無ければ還元申請を不可能にする処理
                        if (!UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.G8001, DmsCommonConstValue.SECURITY.EDIT))
                        {
                            // Return application and self-approval share the G8001 edit
                            // permission, so both are disabled together.
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SHINSEI]].Enabled = false;
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SELF_APPROVAL]].Enabled = false;
                        }

                        // The per-record flags are looked up only when exactly one record is
                        // selected. A selection of more than one falls to the else branch and then
                        // to the multi-select block.
                        if (selectedIds.Length == 1)
                        {
                            string recordId = selectedIds[0];

                            Dictionary<string, string> outRow;
                            string docType = string.Empty;
                            bool hasLink = false;
                            string dataKbn = string.Empty;
                            bool cKaitei = false;
                            bool cHaizu = false;
                            bool cHaizuKaijo = false;

                            // When the lookup returns false, the else branch disables every custom
                            // entry except ZUMEN. When it returns true, the values are read with
                            // the indexer, so a key missing from outRow throws
                            // KeyNotFoundException, which the outer catch shows. A flag counts as
                            // true only when its value is exactly "1"; "0", an empty string or any
                            // other value gives false.
                            if (this.getRecordDocType(recordId, out outRow))
                            {
                                docType = outRow[DrawingManagementParking.Const.ConstValueParking.GET_RECORDTYPE_PARKING.docType.ToString()];
                                hasLink = "1".Equals(outRow[DrawingManagementParking.Const.ConstValueParking.GET_RECORDTYPE_PARKING.hasLink.ToString()]);
                                dataKbn = outRow[DrawingManagementParking.Const.ConstValueParking.GET_RECORDTYPE_PARKING.dataKbn.ToString()];
                                cKaitei = "1".Equals(outRow[DrawingManagementParking.Const.ConstValueParking.GET_RECORDTYPE_PARKING.changeableKaitei.ToString()]);
                                cHaizu = "1".Equals(outRow[DrawingManagementParking.Const.ConstValueParking.GET_RECORDTYPE_PARKING.enableHaizu.ToString()]);
                                cHaizuKaijo = "1".Equals(outRow[DrawingManagementParking.Const.ConstValueParking.GET_RECORDTYPE_PARKING.enableHaizuKaijo.ToString()]);

                                // カスタムメニュー初期化
                                switch (docType)
                                {
                                    // The switch on docType sets the custom entries each document
                                    // type allows. A docType outside "0"–"5" matches no case and
                                    // leaves them all enabled. For example, docType "2" disables
                                    // BUHIN, COPY and ZUMENMOKUROKU and check-in, which leaves
                                    // ZUMEN, SHIJI and SAGYOLINK on. The later dataKbn and access
                                    // checks only ever set Enabled to false, so they can narrow
                                    // this result but never restore an entry the switch turned
                                    // off.
                                    case "1":
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKIN]].Enabled = false;
                                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEND_TO_PUBLISH_BOM]].Enabled = canPublishSendto;
                                        break;
                                    case "2":
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKIN]].Enabled = false;
                                        break;
                                    case "3":
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKIN]].Enabled = false;
                                        break;
                                    case "4":
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                        menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKIN]].Enabled = false;
                                        break;
                                    case "5":
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                        break;
                                    case "0":
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                        break;
                                }
                                // These assignments come after the switch and override the earlier
                                // baseline. SAGYOLINK follows hasLink, EDIT_KAITEI_NO follows
                                // cKaitei, and the two prohibit entries follow their own flags.
                                // For example, cHaizu "0" disables PROHIBIT even though the
                                // baseline enabled it.
                                cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = hasLink;
                                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.EDIT_KAITEI_NO]].Enabled = cKaitei;
                                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT]].Enabled = cHaizu;
                                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT_CANCEL]].Enabled = cHaizuKaijo;

                                // 権限が無い場合、表示しない
                                if (!string.IsNullOrWhiteSpace(dataKbn))
                                {
                                    if (dataKbn == "K")
                                    {
                                        if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8041, DmsCommonConstValue.SECURITY.VIEW))
                                        {
                                            cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                        }
                                    }
                                    else if (dataKbn == "R")
                                    {
                                        if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8042, DmsCommonConstValue.SECURITY.VIEW))
                                        {
                                            cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                        }
                                    }
                                    else
                                    {
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                    }
                                }
                                else
                                {
                                    cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                }

                                // 管理/履歴
                                if (dataKbn == "K")
                                {
                                    if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8068, DmsCommonConstValue.SECURITY.VIEW))
                                    {
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                    }
                                }
                                else if (dataKbn == "R")
                                {
                                    if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8069, DmsCommonConstValue.SECURITY.VIEW))
                                    {
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                    }
                                }
                                else if (string.IsNullOrWhiteSpace(dataKbn))
                                {
                                    cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                }

                                // 旧/通常
                                if (dataKbn == "OLD")
                                {
                                    if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8043, DmsCommonConstValue.SECURITY.VIEW))
                                    {
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                    }
                                }
                                else if (dataKbn == "K")
                                {
                                    if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8055, DmsCommonConstValue.SECURITY.VIEW))
                                    {
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                    }
                                }
                                else if (dataKbn == "R")
                                {
                                    if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8056, DmsCommonConstValue.SECURITY.VIEW))
                                    {
                                        cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                    }
                                }
                                else
                                {
                                    cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                }

                                // 訂正書Excel
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8059, DmsCommonConstValue.SECURITY.VIEW))
                                {
                                    cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                }

                                // 部品表
                                if (UserInfo.GetInstance().checkAccessLevel(DmsCommonConstValue.FormId.G8045, DmsCommonConstValue.SECURITY.VIEW))
                                {
                                    cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;
                                }

                                // 図番編集権限なしの場合、図番編集を出来ないようにする
                                if (!UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.G8004, DmsCommonConstValue.SECURITY.EDIT))
                                {
                                    menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.EDIT_KAITEI_NO]].Enabled = false;
                                }

                                // HM確認/使用禁止権限なしの場合、HM確認/使用禁止を出来ないようにする
                                if (!UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.G8053, DmsCommonConstValue.SECURITY.EDIT))
                                {
                                    menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT]].Enabled = false;
                                    menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT_CANCEL]].Enabled = false;
                                }
                            }
                            else
                            {
                                // When the record's type data cannot be fetched, only ZUMEN is
                                // left among the custom entries.
                                cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                                cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                                cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                                cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                                cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SAGYOLINK].Enabled = false;   // 部品表出力
                            }
                        }
                        else
                        {
                            // This branch covers more than one selected record. ZUMEN and
                            // SAGYOLINK are not touched here, so they stay enabled from the
                            // baseline. The other custom entries work on one record and are
                            // disabled.
                            cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.BUHIN].Enabled = false;
                            cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.SHIJI].Enabled = false;
                            cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.ZUMENMOKUROKU].Enabled = false;
                            cSubMenuOpen.DropDownItems[originalContextMenuCount + (int)SPR_CONTEXT_MENU_PARKING.COPY].Enabled = false;
                        }

                        // 選択複数の場合の右クリックメニュー制御
                        if (selectedIds.Length > 1)
                        {
                            // 改訂更新、逆展開、リンク出力、画面カスタマイズ、部品表出力は無効にする
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SEITENKAI]].Enabled = false;
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.GYAKUTENKAI]].Enabled = false;
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.LINK]].Enabled = false;
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.DISPCUSTOM]].Enabled = false;
                            // This adds related upload to the entries that are disabled when
                            // several records are selected.
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.UPLOADREL]].Enabled = false;

                            // A service call decides whether any selected record is parking data.
                            // If one is, check-in is disabled for the whole selection.
                            if (isContainsParking(selectedIds))
                            {
                                // チェックインを出来ないようにする
                                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.CHECKIN]].Enabled = false;
                            }

                            // 図番編集権限ありの場合、図番編集可否を判定する
                            if (UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.G8004, DmsCommonConstValue.SECURITY.EDIT))
                            {
                                // Without the G8004 edit permission this call is skipped, and
                                // EDIT_KAITEI_NO keeps the false it got from the baseline. With
                                // the permission, the service decides for the whole selection.
                                bool ret = DmsCommandParking.isChangeEditKaiteiNo(this, selectedIds);
                                menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.EDIT_KAITEI_NO]].Enabled = ret;
                            }

                            // The prohibit entries depend on per-record flags, which are fetched
                            // only for a single selection, so they are always disabled when
                            // several records are selected.
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT]].Enabled = false;
                            menu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PROHIBIT_CANCEL]].Enabled = false;
                        }

                        // These entries are read from this.cMenu rather than from the sender. The
                        // casts expect the SAVEAS and OPEN entries to be ToolStripMenuItem, and a
                        // failed cast is handled by the outer catch.
                        ToolStripMenuItem saveasMenu = (ToolStripMenuItem)this.cMenu.Items[mainContextIdxList[SPR_CONTEXT_MENU.SAVEAS]];
                        ToolStripMenuItem openMenu = (ToolStripMenuItem)this.cMenu.Items[mainContextIdxList[SPR_CONTEXT_MENU.OPEN]];

                        // Two separate user checks are made. IsUserCanPrint gates save-as and
                        // print as a whole, and IsUserPrintOk gates the first sub-entry under both
                        // open and save-as.
                        bool allowPrint = cmd.IsUserPrintOk();
                        bool allowAccess = cmd.IsUserCanPrint();

                        // These lines run last on the non-empty path, so they override the
                        // baseline that enabled SAVEAS and PRINT.
                        saveasMenu.Enabled = allowAccess;
                        cMenu.Items[mainContextIdxList[SPR_CONTEXT_MENU.PRINT]].Enabled = allowAccess;
                        // DropDownItems[0] assumes each of these entries has at least one
                        // sub-entry.
                        openMenu.DropDownItems[0].Enabled = allowPrint;
                        saveasMenu.DropDownItems[0].Enabled = allowPrint;
                    }
                }
                finally
                {
                    // カーソルを元に戻す
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 図番管理テーブルのドキュメント種別データを取得する
        /// </summary>
        /// <param name="recordId">取得対象とする図番ID</param>
        /// <param name="resultList">取得データ</param>
        /// <returns></returns>
        public bool getRecordDocType(string recordId, out Dictionary<string, string> resultList)
        {
            // The record type data comes from cmd.GetParkingCustomType. Menu_Opening reads six
            // keys by name from the returned dictionary, named after the GET_RECORDTYPE_PARKING
            // values, and treats a false return as "no type data".
            return cmd.GetParkingCustomType(this, recordId, out resultList);
        }

        /// <summary>
        /// 選択レコードの中にイメージ番図が含まれてるかどうかの判定
        /// </summary>
        /// <param name="recordIds">対象レコードID</param>
        /// <returns>true:含まれる、false:含まれない</returns>
        public bool isContainsParking(string[] recordIds)
        {
            // Returns what cmd.GetContainsParkingData reports for the whole set of record IDs.
            // Menu_Opening uses it only for multi-record selections.
            return cmd.GetContainsParkingData(this, recordIds);
        }

        /// <summary>
        /// データ区分の判定
        /// </summary>
        /// <param name="recordId">データID</param>
        /// <param name="gamenKbn">OPEN:[画面を開く][ファイルを開く], DL:[ファイルを保存],[名前を付けて保存], UL:[システムにアップロード]</param>
        /// <returns>データ区分(N:通常／G:管理／R:履歴／O:旧）</returns>
        public string checkDataKbn(string recordId, string gamenKbn)
        {
            // Passes the record ID and the gamenKbn code straight to cmd.checkDataKbn and returns
            // its result unchanged.
            return cmd.checkDataKbn(this, recordId, gamenKbn);
        }

        /// <summary>
        ///  メニュー　新規採番登録クリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // ステータスバーをクリアする
                this.StatusMessage = "";

                // An empty attribute group ID is passed, so the numbering-registration form opens
                // without a preset group.
                string groupId = "";
                // 採番登録画面へ遷移
                G0005P_SaibanToroku window = new G0005P_SaibanToroku();
                window.prmZokuseiGroupId = groupId;
                window.ShowDialogForm(this);
                // The window is disposed once ShowDialogForm returns, which releases it before
                // this handler ends.
                window.Dispose();
            }
            catch (Exception ex)
            {
                // エラー表示
                this.ShowException(ex);
            }
        }

        /// <summary>
        ///  メニュー　開くクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // ステータスバーをクリアする
                this.StatusMessage = "";

                // ①開く(CATIA file)
                DmsCommand.GetInstance().OpenMainFile(this, selectedIds);
            }
            catch (Exception ex)
            {
                // エラー表示
                this.ShowException(ex);
            }
        }

        /// <summary>
        ///  メニュー　開く(PDF file)クリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuOpenPDF_Click(object sender, EventArgs e)
        {
            try
            {
                // ステータスバーをクリアする
                this.StatusMessage = "";

                // ②開く(PDF file)
                DmsCommand.GetInstance().OpenRefFile(this, selectedIds);
            }
            catch (Exception ex)
            {
                // エラー表示
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// ファイル情報取得処理
        /// </summary>
        /// <param name="recordID"></param>
        /// <returns></returns>
        private string getNewFileInformation(string recordID, bool recordIDflg)
        {
            // The result stays empty unless the request succeeds and its message ID allows
            // continuing, so callers get an empty string on any failure.
            string ret = string.Empty;

            // The using block disposes the request on every path, including an exception from the
            // post or from deserialising.
            using (DmsWebRequest request = new DmsWebRequest(this))
            {
                // WebAPI前設定
                request.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.GET_FILEID;

                // WebAPI引数設定
                request.SetParams(TBW_RECORD.RECORDID.ToString(), recordID);

                // Webサービス呼出し
                Task<bool> rettask = request.DoPostAsync(true, "");

                // Reading Result blocks the calling thread until DoPostAsync finishes, which makes
                // this method synchronous.
                if (rettask.Result)
                {
                    if (DmsMessage.IsCanContinu(request.ResMessageId))
                    {
                        // recordIDflg chooses which field to return: true returns FILEID, and
                        // false returns FILEID_REF.
                        if (recordIDflg)
                        {
                            ret = request.DeserializeObject<string>(TBW_FILE.FILEID.ToString());
                        }
                        else
                        {
                            ret = request.DeserializeObject<string>(TBW_FILE.FILEID_REF.ToString());
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// メニュー　図面展開クリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDrawingViewer_Click(object sender, EventArgs e)
        {
            try
            {
                // ステータスバーをクリアする
                this.StatusMessage = "";

                // 未選択時、何もしない
                if (this.selectedIds == null || selectedIds.Length == 0)
                {
                    // With nothing selected the handler returns without downloading or opening
                    // anything.
                    return;
                }

                List<DmsRecordFile> fileDatas;
                List<DmsRecordFile> errList;

                // A false return stops the handler only when fileDatas is null. If some files were
                // downloaded, it carries on with them, and the failures are reported through
                // errList.
                if (!this.cmd.DownloadOnlyRefFile(this, selectedIds, out fileDatas, out errList))
                {
                    if (fileDatas == null)
                    {
                        return;
                    }
                }

                // ダウンロードに失敗があれば警告表示
                if (errList.Count > 0)
                {
                    // The second argument is always true here, because an empty selection already
                    // returned above. After any failures are shown, the drawing viewer form is
                    // opened with the files that were downloaded.
                    DmsCommand.ShowError(errList, selectedIds.Length != 0);
                }

                // 図面展開画面起動
                CommonAction.OpenG8001P(this, fileDatas.ToArray());
            }
            catch (Exception ex)
            {
                // エラー表示
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// This is an async void event handler. Because the await sits inside the try, an exception
        /// thrown by OpenCustomUpdateGamen is caught and shown rather than escaping to the message
        /// loop.
        /// </summary>
        protected async void menuUpdateBuhin_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the first selected ID is used. Menu_Opening disables BUHIN when more than
                // one record is selected, and this handler targets the parts-description custom
                // type.
                string recordId = selectedIds[0];
                await CommonAction.OpenCustomUpdateGamen(this, recordId, DrawingManagementParking.Const.ConstValueParking.CustomType.BuhinSetsumeisyo.valString);
            }
            catch (Exception ex)
            {
                // エラー表示
                this.ShowException(ex);
            }
        }

        protected async void menuUpdateShiji_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the first selected record, like the other custom-update handlers, but with
                // the work-instruction type. SHIJI is disabled for multi-record selections.
                string recordId = selectedIds[0];
                await CommonAction.OpenCustomUpdateGamen(this, recordId, DrawingManagementParking.Const.ConstValueParking.CustomType.SagyoShijisyo.valString);
            }
            catch (Exception ex)
            {
                // エラー表示
                this.ShowException(ex);
            }
        }

        protected async void menuUpdateCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the custom update form for the first selected record with the
                // component-parts-description type.
                string recordId = selectedIds[0];
                await CommonAction.OpenCustomUpdateGamen(this, recordId, DrawingManagementParking.Const.ConstValueParking.CustomType.KoseiBuhinSetsumeisyo.valString);
            }
            catch (Exception ex)
            {
                // エラー表示
                this.ShowException(ex);
            }
        }

        protected async void menuUpdateMokuroku_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the custom update form for the first selected record with the drawing-list
                // type. Both ZUMENMOKUROKU and COPY are disabled when more than one record is
                // selected.
                string recordId = selectedIds[0];
                await CommonAction.OpenCustomUpdateGamen(this, recordId, DrawingManagementParking.Const.ConstValueParking.CustomType.ZumenMokuroku.valString);
            }
            catch (Exception ex)
            {
                // エラー表示
                this.ShowException(ex);
            }
        }
        #endregion
    }
}
