/*
 * Checks every input on the instruction-sheet form before a save and, in check-in mode, also
 * checks the sheet's drawing numbers against data fetched through fnc. ValidateSave first checks
 * the header fields, then each non-empty detail row of Spr_ShijishoMeisai, and in check-in mode
 * ends with the drawing-number lookups. The local helpers all follow one pattern: read the cell or
 * control text, skip empty input where allowed, then on failure colour the cell or control, move
 * focus to it and throw LogicException with a message code and its arguments. The first failed
 * helper check therefore ends the whole validation. The lookup stage instead shows its own
 * messages and returns false. Btn_Regist_Click starts the check-in save and closes the window when
 * DoSaveProcess returns true.
 */
using System;
using System.Collections.Generic;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;

namespace DrawingManagementParking.Window {
    partial class GP0002A_Shijisho {
        /// <summary>
        /// 入力チェックを行います。
        /// </summary>
        /// <param name="type">0:処理ボタン,1:チェックインボタン</param>
        /// <returns>チェック結果</returns>
        private bool ValidateSave(Common.ShijishoCommonFunc.SAVE_TYPE type) {
            //採番可否チェック
            ValidateSaiban();

            // In CHECKIN mode extra rules apply: character-class checks, the quantity and name
            // requirements, the 0–99 ranges and the drawing-number lookups at the end. Any other
            // SAVE_TYPE gets only the length and integer checks.
            Boolean isCheckIn = (type == Common.ShijishoCommonFunc.SAVE_TYPE.CHECKIN);
            // Optional header fields are checked only when they hold text, so an empty field never
            // fails its length check; most header checks below use the same guard.
            if (!string.IsNullOrEmpty(this.Txt_HakkoName.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_Label1.ToString()), this.Txt_HakkoName, 80);
            }

            if (!string.IsNullOrEmpty(this.Txt_HakkoRiyu.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_Label2.ToString()), this.Txt_HakkoRiyu, 256);
            }

            // ２．変更指示書Noのチェック
            // null、空白チェック
            // 半角英数チェック
            DmsTextBox txtKanrenShijishoNo;
            // The three related-instruction-number boxes are found by the composed names
            // Txt_KanrenShijishoNo1 to 3 inside the parent container of Lbl_KanrenShijishoTitle.
            // Each one that holds text is length-checked against 15 in every mode.
            for (int i = 1; i <= 3; i++) {
                txtKanrenShijishoNo = fnc.GetControl<DmsTextBox>(this.Lbl_KanrenShijishoTitle.Parent, "Txt_KanrenShijishoNo" + i);
                if (!string.IsNullOrEmpty(txtKanrenShijishoNo.Text)) {
                    if (isCheckIn) {
                        // The character-class rule applies to these numbers only in check-in mode;
                        // otherwise any characters pass as long as the length fits.
                        ValidateHalfsizeAlphanumericSymbol(Lbl_KanrenShijishoTitle.Text, txtKanrenShijishoNo);
                    }
                    DrawingManagementCommon.Validation.Validator.ValidateLength(Lbl_KanrenShijishoTitle.Text, txtKanrenShijishoNo, 15);
                }
            }


            // 26．実施(合議なし)のチェック
            // 桁数チェック(30桁まで)
            if (!string.IsNullOrEmpty(Txt_Jisshi.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(Lbl_JisshiTitle.Text, Txt_Jisshi, 30);
            }

            // 17．故障コードのチェック
            // 桁数チェック(6桁まで)
            // 文字種(半角数英大文字，「-，~」)
            if (!string.IsNullOrEmpty(this.Cmb_BadCode.Text)) {
                // The failure code is tied to the combo box text rather than the control, so this
                // length check receives the text string.
                DrawingManagementCommon.Validation.Validator.ValidateLength(this.Lbl_FuryoCode.Text, this.Cmb_BadCode.Text, 6);
                // The pattern allows only digits, upper- and lower-case letters, "~" and "-". For
                // example "AB-12" passes, while "AB 12" fails on the space and raises ES0023 after
                // the combo is coloured and focused.
                if (!Stec.Common.Utility.StringUtility.IsMatch(Cmb_BadCode.Text, "^[0-9a-zA-Z~-]*$")) {
                    Cmb_BadCode.SetErrorColor();
                    Cmb_BadCode.Focus();
                    throw new Stec.Common.Exception.LogicException("ES0023", LabelId.F80502_Label4.ToString());
                }
            }

            // 19．部品表Noのチェック
            // 桁数チェック(30桁まで)
            if (!string.IsNullOrEmpty(Txt_BuhinhyoNo.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(this.Lbl_BuhinhyoNo.Text, this.Txt_BuhinhyoNo, 30);
            }

            // 28．備考のチェック
            // 桁数チェック(256桁)
            // 改行数が4以下？？
            if (!string.IsNullOrEmpty(Txt_Biko.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(Lbl_BikoTitle.Text, Txt_Biko, 256);
                // Lines.Length is the number of lines in the note. A note of five lines (four line
                // breaks) exceeds 4 and raises EP0046 with the item label, the limit 4 and the
                // actual count 5.
                var linecount = Txt_Biko.Lines.Length;
                if (linecount > 4) {
                    Txt_Biko.SetErrorColor();
                    throw new Stec.Common.Exception.LogicException("EP0046", Lbl_BikoTitle.Text, 4.ToString(), linecount.ToString());
                }
            }

            // The mail checks work in both directions: a ticked mail checkbox requires a selected
            // group, and a group typed or selected with the box unticked fails through
            // CheckboxValidateRequired.
            if (Chk_MaileHaishin.Checked) {
                DrawingManagementCommon.Validation.Validator.ValidateRequiredSelected(Lbl_mailTehaiGroup.Text, Cmb_MailHaishinGroup);
            }
            if (!string.IsNullOrEmpty(Cmb_MailHaishinGroup.Text)) {
                CheckboxValidateRequired(Lbl_maileHaishin.Text, Chk_MaileHaishin);
            }

            // 32．製作台数のチェック
            // 桁数チェック(5桁まで)
            // 半角数字チェック
            bool daisuNoValidFlag = true;
            // i from 0 to 3 gives the letters A to D, so the loop visits Txt_DaisuA to Txt_DaisuD.
            // The item name joins the title label with the language text for that letter.
            for (int i = 0; i < 4; i++) {
                char letter = (char)('A' + i);
                var txtDaisu = fnc.GetControl<DmsTextBox>(this.Lbl_DaisuTitle.Parent, "Txt_Daisu" + letter);
                // Any non-empty quantity box clears daisuNoValidFlag, so the flag stays true only
                // when all four boxes are empty.
                if (!string.IsNullOrEmpty(txtDaisu.Text)) {
                    var itemName = Lbl_DaisuTitle.Text + DrawingManagementCommon.Lang.DmsLanguage.GetText(letter.ToString());
                    DrawingManagementCommon.Validation.Validator.ValidateInteger(itemName, txtDaisu);
                    DrawingManagementCommon.Validation.Validator.ValidateLength(itemName, txtDaisu, 5);
                    daisuNoValidFlag = false;
                }
            }
            // チェックイン指示書の場合 台数が０件になっていた場合
            if (isCheckIn && daisuNoValidFlag) {
                // In check-in mode with all four quantity boxes empty, all four are coloured and
                // focus goes to A before ES0019 is thrown.
                Txt_DaisuD.SetErrorColor();
                Txt_DaisuC.SetErrorColor();
                Txt_DaisuB.SetErrorColor();
                Txt_DaisuA.SetErrorColor();
                Txt_DaisuA.Focus();
                throw new Stec.Common.Exception.LogicException("ES0019");
            }

            // 35．希望納期のチェック
            // 桁数チェック(256桁)
            if (!string.IsNullOrEmpty(Date_KiboNoki.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80301_Label21.ToString()), Date_KiboNoki, 256);
            }

            // 36．配布先控数のチェック
            // 半角数字チェック
            // 桁数チェック(2桁まで)
            if (!string.IsNullOrEmpty(Txt_HaifuHikae.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateInteger(Lbl_HaifuHikae.Text, Txt_HaifuHikae);
                DrawingManagementCommon.Validation.Validator.ValidateLength(Lbl_HaifuHikae.Text, Txt_HaifuHikae, 2);
                // Whatever the mode, the copy count must be an integer of at most 2 characters;
                // the 0–99 range check is added only for check-in.
                if (isCheckIn) {
                    DrawingManagementCommon.Validation.Validator.ValidateIntegerRange(Lbl_HaifuHikae.Text, Txt_HaifuHikae, 0, 99, true);
                }
            }

            // 40～45．配布先部数、名称のチェック
            // 半角数字チェック
            // 配布先部数必須
            const int HAIFU_SAKI_MAX_CHECK = 7;
            // Destinations 2 to 7 are checked, six in all. Each item name comes from the language
            // keys haifu2 to haifu7, and the name and count boxes are found by composed names
            // inside Lay_Haifusaki.
            for (int i = 2; i <= HAIFU_SAKI_MAX_CHECK; i++) {
                var itemName = DrawingManagementCommon.Lang.DmsLanguage.GetText(string.Format("haifu{0}", i));
                var txtHaifuName = fnc.GetControl<DmsTextBox>(this.Lay_Haifusaki, "Txt_Haifu" + i + "Name");
                var txtHaifu = fnc.GetControl<DmsTextBox>(this.Lay_Haifusaki, "Txt_Haifu" + i);
                if (!string.IsNullOrEmpty(txtHaifuName.Text)) {
                    DrawingManagementCommon.Validation.Validator.ValidateLength(itemName, txtHaifuName, 12);
                }
                // A destination name is limited to 12 whenever it has text. The count box's checks
                // run only when that box is non-empty.
                if (!string.IsNullOrEmpty(txtHaifu.Text)) {
                    DrawingManagementCommon.Validation.Validator.ValidateInteger(itemName, txtHaifu);
                    DrawingManagementCommon.Validation.Validator.ValidateLength(itemName, txtHaifu, 2);
                    // 入力時指示種別が変更指示書の場合
                    if (isCheckIn) {
                        DrawingManagementCommon.Validation.Validator.ValidateIntegerRange(itemName, txtHaifu, 0, 99, true);
                        // int.Parse here relies on the integer and range checks just above having
                        // already stopped the method for non-numeric text.
                        var hantei = int.Parse(txtHaifu.Text);

                        //配布先部数が0の場合はなにもしない(配布無し)
                        if (hantei != 0) {
                            // In check-in mode a non-zero count requires a destination name. For
                            // example Txt_Haifu3 = "2" with an empty Txt_Haifu3Name fails, while
                            // "0" with no name passes.
                            DrawingManagementCommon.Validation.Validator.ValidateRequired(itemName, txtHaifuName);
                        }
                    }
                }
            }

            // 51．指示書添付図面_型式のチェック
            // 桁数チェック(100桁まで)
            if (!string.IsNullOrEmpty(this.Txt_Katashiki.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80301_Label41.ToString()), this.Txt_Katashiki, 100);
            }

            // 52．指示書添付図面_納入先のチェック
            // 桁数チェック(200桁まで)
            if (!string.IsNullOrEmpty(this.Txt_Nonyusaki.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80301_Label22.ToString()), this.Txt_Nonyusaki, 200);
            }

            if (!string.IsNullOrEmpty(this.Txt_Tokki.Text)) {
                DrawingManagementCommon.Validation.Validator.ValidateLength(Lbl_Tokki.Text, this.Txt_Tokki, 3000);
            }

            // The detail rows are checked against the active sheet. Each row is handed to
            // RemoveLineCodes before the empty-row test, so even rows that are then skipped go
            // through that call.
            FarPoint.Win.Spread.SheetView sheet = this.Spr_ShijishoMeisai.ActiveSheet;
            for (int row = 0; row < sheet.RowCount; row++) {
                //削除しておこう
                fnc.RemoveLineCodes(row);

                // Rows that IsEmptyMeisaiRecord reports as empty skip every cell check below.
                if (fnc.IsEmptyMeisaiRecord(row)) {
                    continue;
                }

                // D、C、B、A
                ValidateIntegerRange(Spr_ShijishoMeisai, row, meisaiColumnIndex.D, -999999, 999999, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol2), true, true);
                ValidateIntegerRange(Spr_ShijishoMeisai, row, meisaiColumnIndex.C, -999999, 999999, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol3), true, true);
                ValidateIntegerRange(Spr_ShijishoMeisai, row, meisaiColumnIndex.B, -999999, 999999, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol4), true, true);
                ValidateIntegerRange(Spr_ShijishoMeisai, row, meisaiColumnIndex.A, -999999, 999999, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol5), true, true);

                // CODE
                ValidateLength(Spr_ShijishoMeisai, row, meisaiColumnIndex.CODE, 3, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.code), true);

                // 図番
                ValidateLength(Spr_ShijishoMeisai, row, meisaiColumnIndex.ZUBAN, 20, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol7), true);
                // チェックインのみ
                if (isCheckIn) {
                    // The drawing number must pass the half-width check only in check-in mode;
                    // every mode gets the 20-unit limit.
                    validateSpreadHalfAlphaNumberKigou(Spr_ShijishoMeisai, row, meisaiColumnIndex.ZUBAN, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol7));
                }

                // 作業(チェックイン指示書の場合のみ)
                if (isCheckIn) {
                    // In check-in mode the work column must be empty or a single "A"–"Z" or "-".
                    // The 1-unit length check that follows applies in every mode.
                    ValidateSagyo(Spr_ShijishoMeisai, row, meisaiColumnIndex.SAGYO, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol8));
                }

                // 作業
                ValidateLength(Spr_ShijishoMeisai, row, meisaiColumnIndex.SAGYO, 1, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol8), true);

                // 品名
                if (isCheckIn) {
                    // The product name becomes required only for check-in; otherwise it may stay
                    // empty and is only length-checked.
                    ValidateRequired(Spr_ShijishoMeisai, row, meisaiColumnIndex.HINMEI, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol9));
                }
                // チェックインの場合はrequired
                ValidateLength(Spr_ShijishoMeisai, row, meisaiColumnIndex.HINMEI, 80, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol9), true);

                // 材質
                ValidateLength(Spr_ShijishoMeisai, row, meisaiColumnIndex.ZAISHITSU, 60, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80502_SpreadCol10), true);

                // 型式
                ValidateLength(Spr_ShijishoMeisai, row, meisaiColumnIndex.KATASHIKI, 120, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80301_Label41), true);

                // 図番が存在しない場合は
                // 図番型式の半角英数字記号チェック
                string tmpZuban = fnc.GetCellText(row, meisaiColumnIndex.ZUBAN);
                // The zuban and katashiki values are read through fnc.GetCellText, so the blank
                // tests that follow use that helper's view of the cells.
                string tmpKatashiki = fnc.GetCellText(row, meisaiColumnIndex.KATASHIKI);

                if (isCheckIn) {
                    // The model-code half-width check runs only in check-in mode and only when the
                    // drawing number is blank or whitespace and the model code has text. A drawing
                    // number of spaces alone therefore counts as absent.
                    if (string.IsNullOrWhiteSpace(tmpZuban) && !string.IsNullOrWhiteSpace(tmpKatashiki)) {
                        validateSpreadHalfAlphaNumberKigou(Spr_ShijishoMeisai, row, meisaiColumnIndex.KATASHIKI, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F80301_Label41));
                    }
                }

                // 備考
                ValidateLength(Spr_ShijishoMeisai, row, meisaiColumnIndex.BIKO, 1208, DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.remarks), true);
                // 属性改訂Noチェック
                if (!String.IsNullOrWhiteSpace(fnc.GetCellText(row, meisaiColumnIndex.ZOKUSEI_KAITEI_NO))) {
                    // A non-blank attribute revision number must be an integer from 0 to 99999;
                    // for example "100000" raises E0007. No number formatting is applied here
                    // (isUchisu false).
                    ValidateIntegerRange(Spr_ShijishoMeisai, row
                        , meisaiColumnIndex.ZOKUSEI_KAITEI_NO, 0, 99999
                        , DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F40201_SpreadCol2), true
                        , false);
                }
            }

            // Outside check-in mode the field and row checks are the whole validation.
            if (!isCheckIn) return true;

            //指示書に登録されている図番をリスト化する
            var zubanList = fnc.GetZubanList(0, -1);
            // With no drawing numbers on the sheet there is nothing to look up, and the check-in
            // validation passes.
            if (zubanList.Count == 0) return true;

            //チェックイン対象の図番がが図番マスタに存在するかを確認する
            Dictionary<Enum, object> dicRetShiji;
            // A false result from the pre-check-in lookup ends validation with false; no
            // dictionary values are read in that case.
            if (!fnc.GetBeforeCheckInInfo(zubanList, out dicRetShiji)) return false;

            // The lookup result is a dictionary keyed by REQ_SHIJI values. These casts expect the
            // NG list, the checked-out table and the latest-revision list under their keys.
            List<string> NGZubanList = (List<string>)dicRetShiji[Common.ShijishoCommonFunc.REQ_SHIJI.NGZubanList];
            //チェックイン不可図番(例：出庫中等)
            var dtCheckOutZuban = (System.Data.DataTable)dicRetShiji[Common.ShijishoCommonFunc.REQ_SHIJI.OnCheckOutZubanList];
            //図番の改定情報
            var kaiteiZubanList = (List<Common.ShijishoCommonFunc.LatestKaiteiInfo>)dicRetShiji[Common.ShijishoCommonFunc.REQ_SHIJI.LatestKaiteiList];
            //チェックインする図番の改定情報を取得する
            var dtValueKaitei = fnc.SetLatestKaiteiInfo(kaiteiZubanList, false, true, 0, -1);
            // 履歴情報がある場合はメッセージ表示
            if (dtValueKaitei.Rows.Count > 0) {
                // The revision-change list is only displayed here; by itself it does not fail the
                // validation.
                fnc.ShowKaiteiChangeList(dtValueKaitei);
            }

            //エラーがあったらfalse
            Boolean retValue = false;
            // retValue is set true whenever a problem is found, and it then makes the method
            // return false. All three checks run before that return, so every message that applies
            // is shown in one pass.
            if (NGZubanList.Count > 0) {
                //該当なしの図番
                fnc.DispNGZubanMessage(NGZubanList);
                retValue = true;
            }
            if (dtCheckOutZuban.Rows.Count > 0) {
                //チェックインできない図番
                fnc.DispCheckOutZubanMessage(dtCheckOutZuban);
                retValue = true;
            }
            // A drawing number reported by HasEmptySagyoZuban also blocks check-in, but no message
            // is shown from this method for it.
            if (fnc.HasEmptySagyoZuban(kaiteiZubanList)) {
                //作業が入力されていない行（型番品でない図番）
                retValue = true;
            }
            // Any of the three problems above stops validation before the revision difference
            // check.
            if (retValue) return false;

            //改訂情報の内、表示対象区分=0の物があったら、差異がないかを確認する
            if (dtValueKaitei.Rows.Count > 0) {
                // The procurement-difference check runs only when revision rows exist, and its
                // false result becomes the method's result.
                if (!fnc.CheckHasKaiteiDiffTehai(dtValueKaitei,meisaiColumnIndex))
                    return false;
            }

            // True is reached only when every field, row and lookup check has passed.
            return true;
        }

        // ユーティリティ系
        /// <summary>
        /// 指定されたコントロールに入力されている値の検証（半角英数字記号チェック）を行います。
        /// </summary>
        /// <param name="itemName">ラベル名称</param>
        /// <param name="control">入力コントロール</param>
        public static void ValidateHalfsizeAlphanumericSymbol(string itemName, Object control) {
            // A null control or one that is not a DmsTextBox passes without any check. In the
            // pattern, the range "!-~" covers printable ASCII and already includes the digits and
            // letters, so a space fails while an empty text matches.
            string text = string.Empty; // 検証するコントロールの値
            if (control != null) {
                if (control is DmsTextBox) {
                    text = ((DmsTextBox)control).Text;

                    // 「1」以上の半角英数字記号の文字が入力されているか確認(エラー：ES0023)
                    if (!Stec.Common.Utility.StringUtility.IsMatch(text, "^[0-9a-zA-Z!-~]*$")) {
                        ((DmsTextBox)control).SetErrorColor();
                        ((DmsTextBox)control).Focus();
                        // {0}は半角英数字記号で入力してください。
                        throw new Stec.Common.Exception.LogicException("ES0023", itemName);
                    }
                }
            }
        }


        /// <summary>
        /// 指定されたチェックボックスがチェックされているかの検証（必須チェック）を行います。
        /// </summary>
        /// <param name="itemName">項目名称</param>
        /// <param name="control">チェックボックス</param>
        public static void CheckboxValidateRequired(string itemName, Object control) {
            // 入力するコントロールの値
            bool checkbox = false;

            // Only a DmsCheckbox can fail: an unticked box is coloured and focused and raises
            // E0001. A null or any other control passes.
            if (control != null) {
                if (control is DmsCheckbox) {
                    checkbox = ((DmsCheckbox)control).Checked;

                    // チェックされているか確認(エラー：E0001)
                    if (!checkbox) {
                        ((DmsCheckbox)control).SetErrorColor();
                        ((DmsCheckbox)control).Focus();
                        throw new Stec.Common.Exception.LogicException("E0001", itemName);
                    }
                }
            }
        }


        /// <summary>
        /// 指定されたスプレッド項目に入力されている値の検証（型チェック）を行います。
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIndex">行</param>
        /// <param name="columnIndex">列</param>
        /// <param name="itemName">項目名称</param>
        /// </summary>
        /// <param name="isEmptyOK">スプレッドに設定されている値が未入力の場合のOK/NG</param>
        /// <param name="isUchisu"></param>
        private void ValidateInteger(DmsSpread spread, int rowIndex, int columnIndex, string itemName, bool isEmptyOK = true, bool isUchisu = false) {
            // With isUchisu the cell text goes through InspectionNumberFormat, and a non-empty
            // result replaces the raw text. An empty result leaves the raw cell text to be
            // validated.
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet;

            // 配置数の場合は内枠数回処理を行う
            string text = sheet.Cells[rowIndex, columnIndex].Text; // スプレッドに入力されている値
            if (isUchisu) {
                if (!InspectionNumberFormat(sheet.Cells[rowIndex, columnIndex].Text, true).Equals(string.Empty)) {
                    text = InspectionNumberFormat(sheet.Cells[rowIndex, columnIndex].Text, true);
                }
            }

            // 入力済み未チェック、もしくは入力している値が未入力チェックの場合には検証を行わない
            if (isEmptyOK && string.IsNullOrEmpty(text)) {
                return;
            }

            // 整数が入力されているか確認(エラー：E0006)
            if (!Stec.Common.Utility.NumberUtility.IsIntParse(text)) {
                // On failure the cell turns to the error colour and becomes the active cell, and
                // the sheet scrolls it into view before E0006 reports the item name and the
                // rejected text.
                sheet.Cells[rowIndex, columnIndex].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                // 該当セルにフォーカスを移動
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                throw new Stec.Common.Exception.LogicException("E0006", itemName, text);
            }
        }

        /// <summary>
        /// 指定されたスプレッド項目に入力されている値の検証（範囲チェック）を行います。
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIndex">行</param>
        /// <param name="columnIndex">列</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <param name="itemName">項目名称</param>
        /// </summary>
        /// <param name="isEmptyOK">スプレッドに設定されている値が未入力の場合のOK/NG</param>
        /// <param name="isUchisu"></param>
        private void ValidateIntegerRange(DmsSpread spread, int rowIndex, int columnIndex, int min, int max, string itemName, bool isEmptyOK = true, bool isUchisu = false) {
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet;

            // The integer check runs first, so a non-numeric cell fails with E0006 before the
            // range logic is reached.
            ValidateInteger(spread, rowIndex, columnIndex, itemName, isEmptyOK, isUchisu);

            // 配置数の場合は内枠数回処理を行う
            string text = sheet.Cells[rowIndex, columnIndex].Text; // スプレッドに入力されている値
            // Here the formatted value is used even when it is empty; with isEmptyOK such a cell
            // then returns at the empty test below.
            if (isUchisu) {
                text = InspectionNumberFormat(sheet.Cells[rowIndex, columnIndex].Text, true); // スプレッドに入力されている値
            }

            // 入力済み未チェック、もしくは入力している値が未入力チェックの場合には検証を行わない
            if (isEmptyOK && string.IsNullOrEmpty(text)) {
                return;
            }

            // int.Parse relies on ValidateInteger having thrown for text that IsIntParse rejects.
            int checkValue = int.Parse(text);

            // 入力値の範囲が min より大きく、 max より小さいか確認(エラー：E0007)
            if (checkValue < min || checkValue > max) {
                // A value outside min to max, both ends included, fails. For the detail column D,
                // "-1000000" raises E0007 with the item name, -999999, 999999 and the text.
                sheet.Cells[rowIndex, columnIndex].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                // 該当セルにフォーカスを移動
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                throw new Stec.Common.Exception.LogicException("E0007", itemName, min.ToString(), max.ToString(), text);
            }
        }

        /// <summary>
        /// 指定されたスプレッド項目に入力されている値の検証（桁数チェック）を行います。
        /// </summary>
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIndex">行</param>
        /// <param name="columnIndex">列</param>
        /// <param name="length">桁数</param>
        /// <param name="itemName">項目名称</param>
        /// <param name="isEmptyOK">スプレッドに設定されている値が未入力の場合のOK/NG</param>
        private void ValidateLength(DmsSpread spread, int rowIndex, int columnIndex, int length, string itemName, bool isEmptyOK = true) {
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet;
            // The value is the cell's display text, and the limit is compared with GetByteCount of
            // that text rather than its character count.
            string text = sheet.Cells[rowIndex, columnIndex].Text; // 入力するコントロールの値

            // 入力済み未チェック、もしくは入力している値が未入力チェックの場合には検証を行わない
            if (isEmptyOK && string.IsNullOrEmpty(text)) {
                return;
            }

            // 指定された長さ以内であるかを確認(エラー：E0004)
            if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(text) > length) {
                // E0004 carries the limit and the measured byte count, so the message shows both
                // numbers.
                sheet.Cells[rowIndex, columnIndex].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                // 該当セルにフォーカスを移動
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                throw new Stec.Common.Exception.LogicException("E0004", itemName, length.ToString(), DrawingManagementCommon.Utility.StringUtility.GetByteCount(text).ToString());
            }
        }

        /// <summary>
        /// スプレッドの値の検証（半角英数字記号チェック）を行います。
        /// </summary>
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIdx">行</param>
        /// <param name="colIdx">列</param>
        private void validateSpreadHalfAlphaNumberKigou(DmsSpread spread, int rowIdx, int colIdx, string itemName) {
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet; // スプレッドに設定されているSheetView
            // Unlike the other spread helpers this check has no empty-cell guard, but an empty
            // text has equal byte and character counts and passes.
            string wkText = sheet.Cells[rowIdx, colIdx].Text;      // 処理中列のテキスト

            //byteCount と strLen が同じかどうかで半角かどうか判断
            int byteCount = DrawingManagementCommon.Utility.StringUtility.GetByteCount(wkText);
            // Equal byte and character counts mean every character counted as one byte, and the
            // text passes without a pattern check, spaces included. Only text with multi-byte
            // characters goes on to the katakana test.
            if (byteCount != wkText.Length) {   // 半角ではない。 
                // Text with multi-byte characters still passes if it matches
                // checkHalfKatakanaOnly. Otherwise the cell is coloured, scrolled into view
                // through the sheet's own FpSpread and E0065 is raised.
                if (!checkHalfKatakanaOnly(wkText)) {  //　チェックした結果、半角ｶﾅだけではなければ、ここでNG.
                    sheet.Cells[rowIdx, colIdx].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                    // 該当セルにフォーカスを移動
                    sheet.SetActiveCell(rowIdx, colIdx);
                    sheet.FpSpread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                    throw new Stec.Common.Exception.LogicException("E0065", itemName);
                }
            }

            return;
        }

        /// <summary>
        /// 半角カナ文字だけかどうかのチェック
        /// </summary>
        /// <param name="text">入力文字列</param>
        /// <returns></returns>
        private bool checkHalfKatakanaOnly(string text) {
            // The pattern accepts printable ASCII, the half-width katakana range and the space.
            // Because of "*", an empty string also matches.
            bool rtn = false;
            // 「1」文字以上の半角カナと半角スペースが入力されているか
            rtn = Stec.Common.Utility.StringUtility.IsMatch(text, "^[!-~ｦ-ﾟ ]*$");
            return rtn;
        }

        /// <summary>
        /// 指定されたスプレッド項目に入力されている値の検証（半角英数字チェック）を行います。
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIndex">行</param>
        /// <param name="columnIndex">列</param>
        /// <param name="itemName">項目名称</param>
        /// </summary>
        /// <param name="isEmptyOK">スプレッドに設定されている値が未入力の場合のOK/NG</param>
        private void ValidateHalfsizeAlphanumeric(DmsSpread spread, int rowIndex, int columnIndex, string itemName, bool isEmptyOK = true) {
            // With isEmptyOK left at true an empty cell passes. Otherwise the text must satisfy
            // StringUtility.IsHalfAlphaNumber or E0023 is raised.
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet;
            string text = sheet.Cells[rowIndex, columnIndex].Text; // スプレッドに入力されている値

            // 入力済み未チェック、もしくは入力している値が未入力チェックの場合には検証を行わない
            if (isEmptyOK && string.IsNullOrEmpty(text)) {
                return;
            }

            // 「1」文字以上の半角英数字が入力されているか(エラー：E0023)
            if (!Stec.Common.Utility.StringUtility.IsHalfAlphaNumber(text)) {
                sheet.Cells[rowIndex, columnIndex].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                // 該当セルにフォーカスを移動
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                throw new Stec.Common.Exception.LogicException("E0023", itemName);
            }
        }

        /// <summary>
        /// 指定されたスプレッドの値の検証（半角英数字記号チェック）を行います。
        /// </summary>
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIndex">行</param>
        /// <param name="columnIndex">列</param>
        /// <param name="itemName">項目名称</param>
        /// <param name="isEmptyOK">必須チェック</param>
        public static void ValidateHalfsizeAlphanumericSymbol(DmsSpread spread, int rowIndex, int columnIndex, string itemName, bool isEmptyOK = true) {
            // This is the spread form of the static text-box check and uses the same pattern:
            // printable ASCII without the space. An empty cell is skipped unless isEmptyOK is
            // false.
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet;
            string text = sheet.Cells[rowIndex, columnIndex].Text; // スプレッドに入力されている値

            // 入力済み未チェック、もしくは入力している値が未入力チェックの場合には検証を行わない
            if (isEmptyOK && string.IsNullOrEmpty(text)) {
                return;
            }

            // 「1」文字以上の半角英数字記号が入力されているか(エラー：ES0023)
            if (!Stec.Common.Utility.StringUtility.IsMatch(text, "^[0-9a-zA-Z!-~]*$")) {
                sheet.Cells[rowIndex, columnIndex].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                // 該当セルにフォーカスを移動
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                throw new Stec.Common.Exception.LogicException("ES0023", itemName);
            }
        }

        /// <summary>
        /// 指定されたスプレッド項目に入力されている値の必須チェックを行います。
        /// </summary>
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIndex">行</param>
        /// <param name="columnIndex">列</param>
        /// <param name="itemName">項目名称</param>
        private void ValidateRequired(DmsSpread spread, int rowIndex, int columnIndex, string itemName) {
            // Unlike the other spread helpers there is no isEmptyOK switch, so an empty cell
            // always raises E0001. Whitespace alone counts as input.
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet;
            string text = sheet.Cells[rowIndex, columnIndex].Text; // スプレッドに入力されている値

            // 「1」以上の文字が入力されているか確認(エラー：E0001)
            if (string.IsNullOrEmpty(text)) {
                sheet.Cells[rowIndex, columnIndex].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                // 該当セルにフォーカスを移動
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                throw new Stec.Common.Exception.LogicException("E0001", itemName);
            }
        }

        /// <summary>
        /// 指定されたスプレッド項目に「A～Z」または「-」の1文字が入力されているか、もしくは未入力かの検証を行います。
        /// </summary>
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIndex">行</param>
        /// <param name="columnIndex">列</param>
        /// <param name="itemName">項目名称</param>
        private void ValidateSagyo(DmsSpread spread, int rowIndex, int columnIndex, string itemName) {
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet;
            // For example "A" and "-" pass, "a" fails the A–Z class, and "AB" fails on length. The
            // unanchored patterns are enough only because the length is first required to be
            // exactly 1.
            string text = sheet.Cells[rowIndex, columnIndex].Text; // スプレッドに入力されている値

            // 入力済み未チェック、もしくは入力している値が未入力チェックの場合には検証を行わない
            if (string.IsNullOrEmpty(text)) {
                return;
            }

            // 1文字の半角英大文字または「-」が入力されているかの確認（エラー：E0025）
            if ((text.Length != 1) || (!Stec.Common.Utility.StringUtility.IsMatch(text, "[A-Z]") && !Stec.Common.Utility.StringUtility.IsMatch(text, "[-]"))) {
                sheet.Cells[rowIndex, columnIndex].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                // 該入力要素にフォーカスを移動
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                throw new Stec.Common.Exception.LogicException("E0025", itemName, "A", "Z");
            }
        }

        /// <summary>
        /// チェックイン指示書のとき、品名名称が図番未記入かどうかの検証を行います。
        /// </summary>
        /// <param name="spread">スプレッド</param>
        /// <param name="rowIndex">行</param>
        private void ValidateZuban(DmsSpread spread, int rowIndex) {
            // Rows that already carry a detail record ID are skipped. On a row without one, a
            // filled drawing number together with a filled work value raises E0106 on the
            // drawing-number cell.
            FarPoint.Win.Spread.SheetView sheet = spread.ActiveSheet;

            // 明細Ｎｏが入力されていたら検証を行わない
            string recordId = sheet.Cells[rowIndex, meisaiColumnIndex.RECORD_ID_MEISAI].Text; // スプレッドに入力されている値
            if (!string.IsNullOrEmpty(recordId)) {
                return;
            }

            string text = sheet.Cells[rowIndex, meisaiColumnIndex.ZUBAN].Text; // スプレッドに入力されている値
            string sagyo = sheet.Cells[rowIndex, meisaiColumnIndex.SAGYO].Text; // スプレッドに入力されている値

            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(sagyo)) {
                sheet.Cells[rowIndex, meisaiColumnIndex.ZUBAN].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
                // 該当セルにフォーカスを移動
                sheet.SetActiveCell(rowIndex, meisaiColumnIndex.ZUBAN);
                spread.ShowActiveCell(FarPoint.Win.Spread.VerticalPosition.Nearest, FarPoint.Win.Spread.HorizontalPosition.Nearest);
                throw new Stec.Common.Exception.LogicException("E0106", DrawingManagementCommon.Lang.DmsLanguage.GetText(LabelId.F40201_Label5));
            }
        }

        /// <summary>
        /// async void is the event-handler form here, so any exception must be caught inside the
        /// handler; the catch hands it to the shared error sender.
        /// </summary>
        private async void Btn_Regist_Click(object sender, EventArgs e) {
            try {
                // A false result from the check-in save leaves the window open; only a successful
                // save closes it.
                if (!DoSaveProcess(Common.ShijishoCommonFunc.SAVE_TYPE.CHECKIN, true)) return;
                Close();
            } catch (Exception ex) { // 例外が検出された場合
                // The exception is reported together with the current user's ID and this form's
                // Name.
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, Name); // 集約エラーハンドラに処理を依頼する
            }
        }
    }
}
