/*
 * Fills the copy-request form from the shared header record and keeps the print-setting summary
 * labels in step with the checkboxes. setHeaderInfo is the entry point. It calls setHeaderBasic to
 * reset or load header and fill the basic fields, then overlays values from _oldHeader when
 * oldRyuyoFlg is set. It then calls setSettings, which ticks the option checkboxes from header's
 * code strings and ends by calling setSettingsDisp to turn the ticked state into localized summary
 * text. setHeaderTemplate copies a template's fields into header, reruns setHeaderInfo in template
 * mode and then calls setControls. Because setSettingsDisp reads controls rather than header, the
 * radio buttons and checkboxes must be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using FarPoint.Win.Spread;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using DrawingManagementParking.Data;


namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G8002PA_CopyRequest_N
    /// </summary>
    public partial class G8002PA_CopyRequest_N : DmsBaseForm
    {
        /// <summary>
        /// ヘッダー情報の設定
        /// </summary>
        private void setHeaderInfo(bool isTemplateImport = false)
        {
            //基本情報のヘッダー
            setHeaderBasic(isTemplateImport);

            // Runs after setHeaderBasic, so the copied finishing, note and stamp values replace
            // whatever the reused or template header held. They must be in header before
            // setSettings draws the checkboxes from it.
            if (oldRyuyoFlg)
            {
                header.ORI_KBN = _oldHeader.ORI_KBN;
                header.SHIAGE_HODOME = _oldHeader.SHIAGE_HODOME;
                header.SHIAGE_ANAAKE = _oldHeader.SHIAGE_ANAAKE;
                // No-finishing is derived rather than copied: it is "0" when either HODOME or
                // ANAAKE is "1", else "1". For example, HODOME "1" with ANAAKE "0" gives "0", and
                // both "0" gives "1".
                header.SHIAGE_FUYO = (header.SHIAGE_HODOME == "1" || header.SHIAGE_ANAAKE == "1") ? "0" : "1";
                header.BIKOU = _oldHeader.BIKOU;
                header.IN_HIDUKE = _oldHeader.IN_HIDUKE;
                header.IN_SONAE = _oldHeader.IN_SONAE;
                header.IN_TEIKOU = _oldHeader.IN_TEIKOU;
                header.IN_SANKOU = _oldHeader.IN_SANKOU;
            }
            //印刷設定の設定
            setSettings(isAll: true);

            // Txt_RemainBusu was already filled by setSettings as the three totals minus
            // BUSU_ZUMI, e.g. 5 + 2 + 1 - 3 = 5. BUSU_ALL here may be the _haifuCnt value set in
            // setHeaderBasic.
            Txt_BusuAll.Text = header.BUSU_ALL.ToString();
            Txt_BusuShijisho.Text = header.BUSU_SHIJISHO.ToString();
            Txt_BusuBuhinhyoAndShijisho.Text = header.BUSU_BUHINHYO_SHIJISHO.ToString();

            //ベースの部数情報をセット
            fnc.setBusuCopyCount(header);
        }

        /// <summary>
        /// 基本情報のヘッダーをセットする
        /// </summary>
        private void setHeaderBasic(bool isTemplateImport = false)
        {
            //流用時はヘッダーを初期化
            if (ryuyoFlg)
            {
                // On reuse, header is taken from _ryuyoHeader, and the request number and issuer
                // are blanked, so the record label and issuer box show empty.
                header = _ryuyoHeader;
                header.COPY_REQUEST_NO = "";
                header.HAKKO_NAME = "";

                // Clearing the due date makes setSettings fall back to kiboNoki. Zeroing each
                // per-size count, copy number and progress field resets the reused request to an
                // unprinted state.
                header.KIBO_NOKI = "";
                header.BUSU_ALL_A1 = 0;
                header.BUSU_ALL_A2 = 0;
                header.BUSU_ALL_A3 = 0;
                header.BUSU_ALL_A4 = 0;

                header.BUSU_SHIJISHO_A1 = 0;
                header.BUSU_SHIJISHO_A2 = 0;
                header.BUSU_SHIJISHO_A3 = 0;
                header.BUSU_SHIJISHO_A4 = 0;

                header.BUSU_BUHINHYO_SHIJISHO_A1 = 0;
                header.BUSU_BUHINHYO_SHIJISHO_A2 = 0;
                header.BUSU_BUHINHYO_SHIJISHO_A3 = 0;
                header.BUSU_BUHINHYO_SHIJISHO_A4 = 0;

                header.COPY_NUM_A1 = 0;
                header.COPY_NUM_A2 = 0;
                header.COPY_NUM_A3 = 0;
                header.COPY_NUM_A4 = 0;

                // With BUSU_ZUMI at 0, the remaining count shown by setSettings equals the sum of
                // the three totals. IRAI_STATUS "0" is the key looked up in statusKbnList for the
                // status label.
                header.BUSU_ZUMI = 0;
                header.IRAI_STATUS = "0";
                header.SEIKYU_STATUS = "0";
                header.BRAIN_NG_FLG = "0";
                header.SUETSUKE_REMAIND_PAGE = 0;
            }

            //レコード名:コピー依頼番号
            Lbl_RecordName.Text = header.COPY_REQUEST_NO;

            //依頼状態の設定
            Lbl_Status.Text = statusKbnList.Select("KOMOKU_ID = '" + header.IRAI_STATUS + "'")[0]["KOMOKU_NAME"].ToString();

            //依頼区分
            Rad_IraiCopy.Checked = ("コピー依頼" == header.REQUEST_KBN);
            // A radio is ticked only when REQUEST_KBN equals its literal string. Any other value
            // leaves all three unticked, and setSettingsDisp then shows the full copy summary.
            Rad_IraiSagyo.Checked = ("作業依頼" == header.REQUEST_KBN);
            Rad_IraiRegist.Checked = ("登録依頼" == header.REQUEST_KBN);

            //発行日の設定
            if (!string.IsNullOrEmpty(header.HAKKO_DATE))
            {
                // Parsed with DateTime.Parse under the current culture and shown as yyyy/MM/dd.
                // When HAKKO_DATE is empty, the textbox keeps its previous text.
                Txt_HakkoDate.Text = DateTime.Parse(header.HAKKO_DATE).ToString("yyyy/MM/dd");
            }

            //テンプレート取込以外の場合、指示書の情報をセット
            if (!isTemplateImport)
            {
                // Instruction-sheet values apply only when both _recordID_Shijisho and _sagyo are
                // non-blank. FUTAN_CODE and SAKUBAN both take _sakuban, null becomes empty, and
                // BUSU_ALL takes _haifuCnt.
                if (!(string.IsNullOrWhiteSpace(_recordID_Shijisho) || string.IsNullOrWhiteSpace(_sagyo)))
                {
                    header.FUTAN_CODE = _sakuban?? string.Empty;
                    header.SAKUBAN = _sakuban ?? string.Empty;
                    header.PRODUCT_KBN_VALUE = _seihinKbn ?? string.Empty;
                    header.BUSU_ALL = _haifuCnt;
                }
            }

            //旧依頼から流用する項目
            if (oldRyuyoFlg)
            {
                // Runs after the instruction-sheet values, so with oldRyuyoFlg set, the old
                // request's product kind, SAKUBAN and HAIFUSAKI replace them. Product kind and
                // HAIFUSAKI can still be replaced below by zenkaitiKbn or zenkaitiHaifu.
                header.PRODUCT_KBN_VALUE = _oldHeader.PRODUCT_KBN_VALUE;
                header.SAKUBAN = _oldHeader.SAKUBAN;
                header.HAIFUSAKI = _oldHeader.HAIFUSAKI;
            }

            //発行者
            Txt_HakkoUserName.Text = header.HAKKO_NAME;

            //新規にコピー依頼を作る場合（テンプレート取込の場合含む）
            if (ryuyoFlg | isTemplateImport)
            {
                //発注区分
                Cmb_ProductKbn.Text = header.PRODUCT_KBN_VALUE;
            }
            else
            {
                // Outside reuse and template import, a non-blank zenkaitiKbn replaces the product
                // kind in both the combo box and header, so the saved header matches what is
                // shown.
                if (!string.IsNullOrWhiteSpace(zenkaitiKbn))
                {
                    Cmb_ProductKbn.Text = zenkaitiKbn;
                    header.PRODUCT_KBN_VALUE = zenkaitiKbn;
                }
                else
                {
                    Cmb_ProductKbn.Text = header.PRODUCT_KBN_VALUE;
                }
            }
            //作番
            Txt_Sakuban.Text = header.SAKUBAN;
            //負担コード
            Txt_HutanCode.Text = header.FUTAN_CODE;

            //テンプレート取込の場合
            if (isTemplateImport)
            {
                // Template import shows HAIFUSAKI as it is, with null shown as empty, and ignores
                // zenkaitiHaifu.
                Txt_Tel.Text = header.HAIFUSAKI ?? string.Empty;
            }
            else
            {
                //前回値がある場合は前回の依頼の配付先を参照
                if (!string.IsNullOrWhiteSpace(zenkaitiHaifu))
                {
                    // A non-blank zenkaitiHaifu takes priority over header.HAIFUSAKI and is
                    // written back into header.
                    Txt_Tel.Text = zenkaitiHaifu;
                    header.HAIFUSAKI = zenkaitiHaifu;
                }
                //前回依頼がない場合
                else if (!string.IsNullOrWhiteSpace(header.HAIFUSAKI))
                {
                    // When both values are blank, Txt_Tel keeps its previous text.
                    Txt_Tel.Text = header.HAIFUSAKI;
                }
            }
        }

        /// <summary>
        /// テンプレートの項目からヘッダー情報の各項目を設定する
        /// </summary>
        /// <param name="copyheader"></param>
        private void setHeaderTemplate(CopyRequestHeaderInfo copyheader)
        {
            // Copies the template's request kind, delivery, print, binding, cover, stamp, size,
            // status and count fields into the existing header. Request number, issuer, dates,
            // SAKUBAN, FUTAN_CODE, product kind, FEE_ETC and the per-size counts are not copied,
            // so they stay as header held them.
            header.REQUEST_KBN = copyheader.REQUEST_KBN;
            header.HAIFUSAKI = copyheader.HAIFUSAKI;
            header.HAITATSUSAKI = copyheader.HAITATSUSAKI;
            header.YOUSHI_KBN = copyheader.YOUSHI_KBN;
            header.ORI_KBN = copyheader.ORI_KBN;
            header.SHIAGE_FUYO = copyheader.SHIAGE_FUYO;
            header.SHIAGE_HODOME = copyheader.SHIAGE_HODOME;
            header.SHIAGE_ANAAKE = copyheader.SHIAGE_ANAAKE;
            header.CROSS = copyheader.CROSS;
            header.DAISHI = copyheader.DAISHI;
            header.DAISHI_COLOR = copyheader.DAISHI_COLOR;
            header.OUTPUT_TARGET_ALL = copyheader.OUTPUT_TARGET_ALL;
            header.OUTPUT_TARGET_HONTAI = copyheader.OUTPUT_TARGET_HONTAI;
            header.OUTPUT_TARGET_KOJI = copyheader.OUTPUT_TARGET_KOJI;
            header.OUTPUT_TARGET_HOSYU = copyheader.OUTPUT_TARGET_HOSYU;
            header.HYOJYUNZU = copyheader.HYOJYUNZU;
            header.SAME_ZUMEN_OUTPUT = copyheader.SAME_ZUMEN_OUTPUT; //同一図面の出力

            header.NYUSHUKKO = copyheader.NYUSHUKKO;
            header.HENKYAKU = copyheader.HENKYAKU;
            header.SUETSUKE = copyheader.SUETSUKE;
            header.SEIHON = copyheader.SEIHON;
            header.SEIHON_SHURUI = copyheader.SEIHON_SHURUI;
            header.SEIHON_SIZE = copyheader.SEIHON_SIZE;
            header.HYOSHI_FLG = copyheader.HYOSHI_FLG;
            header.HYOSHI_TITLE = copyheader.HYOSHI_TITLE;
            header.HYOSHI_SAKUBAN = copyheader.HYOSHI_SAKUBAN;
            header.HYOSHI_BUKKEN_NAME = copyheader.HYOSHI_BUKKEN_NAME;
            header.HYOSHI_KATASHIKI = copyheader.HYOSHI_KATASHIKI;
            header.HYOSHI_GOKI = copyheader.HYOSHI_GOKI;
            header.HYOSHI_YOTO = copyheader.HYOSHI_YOTO;

            header.BIKOU = copyheader.BIKOU;
            header.IN_HIDUKE = copyheader.IN_HIDUKE;
            header.IN_SONAE = copyheader.IN_SONAE;
            header.IN_TEIKOU = copyheader.IN_TEIKOU;
            header.IN_SANKOU = copyheader.IN_SANKOU;
            header.IN_EIBUN = copyheader.IN_EIBUN;

            //出力サイズ
            header.SIZE_A1 = copyheader.SIZE_A1;
            header.SIZE_A2 = copyheader.SIZE_A2;
            header.SIZE_A3 = copyheader.SIZE_A3;
            header.SIZE_A4 = copyheader.SIZE_A4;

            // Status and progress fields come from the template, unlike the reuse path in
            // setHeaderBasic, which resets them to zero.
            header.BUSU_ZUMI = copyheader.BUSU_ZUMI;
            header.IRAI_STATUS = copyheader.IRAI_STATUS;
            header.SEIKYU_STATUS = copyheader.SEIKYU_STATUS;
            header.BRAIN_NG_FLG = copyheader.BRAIN_NG_FLG;
            header.SUETSUKE_REMAIND_PAGE = copyheader.SUETSUKE_REMAIND_PAGE;
            header.SETTING_LIST = copyheader.SETTING_LIST;

            //発行枚数の設定
            header.BUSU_ALL = copyheader.BUSU_ALL;
            header.BUSU_SHIJISHO = copyheader.BUSU_SHIJISHO;
            // The totals are set before setHeaderInfo runs with isTemplateImport true. In that
            // mode the instruction-sheet override of BUSU_ALL is skipped, so these totals reach
            // the textboxes and the remaining count. setControls runs only after header and the
            // checkboxes are filled.
            header.BUSU_BUHINHYO_SHIJISHO = copyheader.BUSU_BUHINHYO_SHIJISHO;

            //ヘッダー情報
            setHeaderInfo(isTemplateImport: true);

            //印刷設定
            setControls();
        }

        /// <summary>
        /// 印刷設定の設定
        /// </summary>
        private void setSettings(bool isAll)
        {
            //全設定の設定
            if (isAll)
            {
                //備考
                Txt_Bikou.Text = header.BIKOU;

                //手数料等
                Txt_FeeEtc.Text = (header.FEE_ETC == 0) ? string.Empty : header.FEE_ETC.ToString();
            }

            //希望納期
            if (!string.IsNullOrEmpty(header.KIBO_NOKI))
            {
                // KIBO_NOKI is first tried as an exact 14-digit yyyyMMddHHmmss stamp. Any other
                // form falls back to DateTime.Parse, which throws FormatException on text it
                // cannot read.
                DateTime dt;
                if (!DateTime.TryParseExact(header.KIBO_NOKI, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out dt))
                {
                    dt = DateTime.Parse(header.KIBO_NOKI);
                }
                Txt_DeliveryTime.Text = dt.ToString("yyyy/MM/dd");
            }
            else
            {
                // With no due date in header, the kiboNoki field supplies the shown default, also
                // through DateTime.Parse.
                Txt_DeliveryTime.Text = DateTime.Parse(kiboNoki).ToString("yyyy/MM/dd");
            }

            //折り
            Chk_OriFuyo.Checked = (header.ORI_KBN == "1");
            // Each checkbox is ticked only by its own code, "1", "2" or "4". Any other ORI_KBN,
            // including empty, leaves all three unticked.
            Chk_OriFile.Checked = (header.ORI_KBN == "2");
            Chk_OriNormal.Checked = (header.ORI_KBN == "4");

            //仕上げ
            Chk_ShiageFuyo.Checked = (header.SHIAGE_FUYO == "1");
            // The codes are compared independently, so HODOME and ANAAKE can both be ticked
            // together with ShiageFuyo.
            Chk_Hodome.Checked = (header.SHIAGE_HODOME == "1");
            Chk_AnaAke.Checked = (header.SHIAGE_ANAAKE == "1");

            //台紙
            Chk_DaishiFuyo.Checked = (header.DAISHI == "0");
            // DAISHI codes "0" to "3" each tick one of four checkboxes, and an unmatched code
            // ticks none. The colour text is filled whatever the DAISHI code is.
            Chk_Daishi.Checked = (header.DAISHI == "1");
            Chk_Vinyl.Checked = (header.DAISHI == "2");
            Chk_DaishiFile.Checked = (header.DAISHI == "3");
            Txt_DaishiColor.Text = header.DAISHI_COLOR;

            //入出庫
            Chk_NyushukkoFuyo.Checked = (header.NYUSHUKKO == "0");
            Chk_Nyuko.Checked = (header.NYUSHUKKO == "1");
            Chk_Syukko.Checked = (header.NYUSHUKKO == "2");
            //返却
            Chk_HenkyakuFuyo.Checked = (header.HENKYAKU == "0");
            Chk_HenkyakuYo.Checked = (header.HENKYAKU == "1");

            //同一図面の出力
            Chk_NoPrintSame.Checked = (header.SAME_ZUMEN_OUTPUT == "0");
            // Codes "0", "1" and "2" tick one of three boxes, which setSettingsDisp reads back in
            // the same order. An unmatched code ticks none, and the summary then falls through to
            // the DoPrint label.
            Chk_NoPrintSameBOM.Checked = (header.SAME_ZUMEN_OUTPUT == "1");
            Chk_DoPrintSame.Checked = (header.SAME_ZUMEN_OUTPUT == "2");

            //押印
            Chk_StampDate.Checked = (header.IN_HIDUKE == "1");
            Chk_StampSonae.Checked = (header.IN_SONAE == "1");
            Chk_StampCorrection.Checked = (header.IN_TEIKOU == "1");
            Chk_StampReference.Checked = (header.IN_SANKOU == "1");
            Chk_StampEibun.Checked = (header.IN_EIBUN == "1");

            //出力サイズ
            Chk_PrintPaperSizeA1toA1.Checked = (header.SIZE_A1 == "1");
            // Each source size A1 to A4 holds one target code, "1" to "4", so header ticks at most
            // one target per source. The user can still tick several, and setSettingsDisp lists
            // every ticked one.
            Chk_PrintPaperSizeA1toA2.Checked = (header.SIZE_A1 == "2");
            Chk_PrintPaperSizeA1toA3.Checked = (header.SIZE_A1 == "3");
            Chk_PrintPaperSizeA1toA4.Checked = (header.SIZE_A1 == "4");
            Chk_PrintPaperSizeA2toA1.Checked = (header.SIZE_A2 == "1");
            Chk_PrintPaperSizeA2toA2.Checked = (header.SIZE_A2 == "2");
            Chk_PrintPaperSizeA2toA3.Checked = (header.SIZE_A2 == "3");
            Chk_PrintPaperSizeA2toA4.Checked = (header.SIZE_A2 == "4");
            Chk_PrintPaperSizeA3toA1.Checked = (header.SIZE_A3 == "1");
            Chk_PrintPaperSizeA3toA2.Checked = (header.SIZE_A3 == "2");
            Chk_PrintPaperSizeA3toA3.Checked = (header.SIZE_A3 == "3");
            Chk_PrintPaperSizeA3toA4.Checked = (header.SIZE_A3 == "4");
            Chk_PrintPaperSizeA4toA1.Checked = (header.SIZE_A4 == "1");
            Chk_PrintPaperSizeA4toA2.Checked = (header.SIZE_A4 == "2");
            Chk_PrintPaperSizeA4toA3.Checked = (header.SIZE_A4 == "3");
            Chk_PrintPaperSizeA4toA4.Checked = (header.SIZE_A4 == "4");


            //印刷済み部数
            Txt_CompletePrintBusu.Text = header.BUSU_ZUMI.ToString();
            //未印刷部数
            Txt_RemainBusu.Text = (header.BUSU_ALL + header.BUSU_SHIJISHO + header.BUSU_BUHINHYO_SHIJISHO - header.BUSU_ZUMI).ToString();

            //印刷設定の表示用データ設定
            setSettingsDisp();
        }

        /// <summary>
        /// 印刷設定の表示用データ設定
        /// </summary>
        private void setSettingsDisp()
        {
            // For a registration or work request, every print-related summary shows the asterisk
            // text. A copy request, or a REQUEST_KBN that matched no radio, takes the else branch.
            bool condition = Rad_IraiRegist.Checked || Rad_IraiSagyo.Checked;

            if (condition)
            {
                Lbl_InfoPaperValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                Lbl_InfoOriValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                Lbl_InfoHodomeValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                Lbl_InfoAnaAkeValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                Lbl_InfoDaishiValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                Lbl_InfoColorValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                Lbl_InfoDouitsuValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                Lbl_InfoPaperSizeValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                Lbl_InfoStampValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                if (Rad_IraiSagyo.Checked)
                {
                    // The nested conditionals pick the first ticked box, so with none of the three
                    // ticked the entry/exit summary falls through to SYUKKO. The return summary
                    // shows YO whenever HenkyakuFuyo is unticked.
                    Lbl_InfoNyusyukoValue.Text = DmsLanguage.GetText(Chk_NyushukkoFuyo.Checked ? LabelId.FUYO : Chk_Nyuko.Checked ? LabelId.NYUKO : LabelId.SYUKKO);
                    Lbl_InfoHenkyakuValue.Text = DmsLanguage.GetText(Chk_HenkyakuFuyo.Checked ? LabelId.FUYO : LabelId.YO);
                }
                else
                {
                    Lbl_InfoNyusyukoValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                    Lbl_InfoHenkyakuValue.Text = DmsLanguage.GetText(LabelId.asuterisk);
                }
            }
            else
            {
                //各設定の表示
                Lbl_InfoPaperValue.Text = DmsLanguage.GetText(LabelId.Setting_S_Copy);
                // Paper always shows Setting_S_Copy here. Fold tests Chk_OriFile before
                // Chk_OriNormal and falls back to FUYO, so OriFuyo ticked and nothing ticked show
                // the same text.
                Lbl_InfoOriValue.Text = DmsLanguage.GetText(Chk_OriFile.Checked ? LabelId.FILE : Chk_OriNormal.Checked ? LabelId.Ori_S_Single : LabelId.FUYO);
                Lbl_InfoHodomeValue.Text = DmsLanguage.GetText(Chk_Hodome.Checked ? LabelId.Arri : LabelId.FUYO);
                Lbl_InfoAnaAkeValue.Text = DmsLanguage.GetText(Chk_AnaAke.Checked ? LabelId.Arri : LabelId.FUYO);
                // Tested in the order Chk_DaishiFuyo, Chk_Daishi, Chk_Vinyl, with FILE as the
                // fallback, so no tick at all also shows FILE.
                Lbl_InfoDaishiValue.Text = DmsLanguage.GetText(Chk_DaishiFuyo.Checked ? LabelId.FUYO : Chk_Daishi.Checked ? LabelId.Daishi : Chk_Vinyl.Checked ? LabelId.Vinyl : LabelId.FILE);
                // The colour is shown exactly as typed, not through DmsLanguage, and an empty box
                // shows the uncheck label.
                Lbl_InfoColorValue.Text = string.IsNullOrEmpty(Txt_DaishiColor.Text) ? DmsLanguage.GetText(LabelId.uncheck) : Txt_DaishiColor.Text;
                Lbl_InfoDouitsuValue.Text = DmsLanguage.GetText(Chk_NoPrintSame.Checked ? LabelId.NoPrint : Chk_NoPrintSameBOM.Checked ? LabelId.NoPrintBom : LabelId.DoPrint);
                Lbl_InfoNyusyukoValue.Text = DmsLanguage.GetText(Chk_NyushukkoFuyo.Checked ? LabelId.FUYO : Chk_Nyuko.Checked ? LabelId.NYUKO : LabelId.SYUKKO);
                Lbl_InfoHenkyakuValue.Text = DmsLanguage.GetText(Chk_HenkyakuFuyo.Checked ? LabelId.FUYO : LabelId.YO);

                // 押印設定
                List<string> stampInit = new List<string>();


                // Ticked stamps are collected in the fixed order Date, Sonae, TeiKou, SanKou,
                // Tei_English and joined with "/". For example, Date and SanKou ticked gives the
                // two label texts separated by one slash.
                if (Chk_StampDate.Checked)
                {
                    stampInit.Add(DmsLanguage.GetText(LabelId.Date));
                }
                if (Chk_StampSonae.Checked)
                {
                    stampInit.Add(DmsLanguage.GetText(LabelId.Sonae));
                }
                if (Chk_StampCorrection.Checked)
                {
                    stampInit.Add(DmsLanguage.GetText(LabelId.TeiKou));
                }
                if (Chk_StampReference.Checked)
                {
                    stampInit.Add(DmsLanguage.GetText(LabelId.SanKou));
                }
                if (Chk_StampEibun.Checked)
                {
                    stampInit.Add(DmsLanguage.GetText(LabelId.Tei_English));
                }

                Lbl_InfoStampValue.Text = stampInit.Count == 0 ? DmsLanguage.GetText(LabelId.asuterisk) : string.Join("/", stampInit);

                // 印刷出力サイズ
                List<string> printSize = new List<string>();

                // Sizes are appended source by source, A1 first, with targets A1 to A4 within each
                // source. For example, A1toA3 and A2toA4 ticked gives the A1_Size3 text, "/", then
                // the A2_Size4 text.
                if (Chk_PrintPaperSizeA1toA1.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A1_Size1));
                }
                if (Chk_PrintPaperSizeA1toA2.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A1_Size2));
                }
                if (Chk_PrintPaperSizeA1toA3.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A1_Size3));
                }
                if (Chk_PrintPaperSizeA1toA4.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A1_Size4));
                }

                if (Chk_PrintPaperSizeA2toA1.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A2_Size1));
                }
                if (Chk_PrintPaperSizeA2toA2.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A2_Size2));
                }
                if (Chk_PrintPaperSizeA2toA3.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A2_Size3));
                }
                if (Chk_PrintPaperSizeA2toA4.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A2_Size4));
                }

                if (Chk_PrintPaperSizeA3toA1.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A3_Size1));
                }
                if (Chk_PrintPaperSizeA3toA2.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A3_Size2));
                }
                if (Chk_PrintPaperSizeA3toA3.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A3_Size3));
                }
                if (Chk_PrintPaperSizeA3toA4.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A3_Size4));
                }

                if (Chk_PrintPaperSizeA4toA1.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A4_Size1));
                }
                if (Chk_PrintPaperSizeA4toA2.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A4_Size2));
                }
                if (Chk_PrintPaperSizeA4toA3.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A4_Size3));
                }
                if (Chk_PrintPaperSizeA4toA4.Checked)
                {
                    printSize.Add(DmsLanguage.GetText(LabelId.A4_Size4));
                }

                // An empty list shows the asterisk text, the same marker used for registration and
                // work requests.
                Lbl_InfoPaperSizeValue.Text = printSize.Count == 0 ? DmsLanguage.GetText(LabelId.asuterisk) : string.Join("/", printSize);
            }
        }
    }
}
