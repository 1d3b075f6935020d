/*
 * Moves copy-request header data between the header object and the screen controls.
 * setHeaderBasic, when the request reuses an earlier one, first clears its number, issuer, due
 * date, all counts and statuses. It then fills the basic fields, taking product category and
 * delivery fields from the previously selected values (the zenkaiti fields) when they are present,
 * except on template import. setHeaderTemplate copies the print settings of another header into
 * this one and then refreshes the dependent displays. setSettings turns the header's code strings
 * into checkbox states, one code per box, and computes the remaining copy count.
 */
namespace DrawingManagementParking.Window
{
    using DrawingManagementCommon;
    using DrawingManagementCommon.FormControl;
    using DrawingManagementCommon.Utility;
    using DrawingManagementParking.Data;
    using System;
    using System.Data;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// コピー依頼画面
    /// </summary>
    public partial class G8002PR_CopyRequest_N : DmsBaseForm
    {
        private void setHeaderBasic(bool isTemplateImport = false)
        {
            // 流用の場合
            if (ryuyoFlg)
            {
                // In reuse mode the earlier request's header is taken over, and every identifying
                // field, count and status is reset so it starts as a new request with status "0".
                header = _ryuyoHeader;
                header.COPY_REQUEST_NO = "";
                header.HAKKO_NAME = "";
                // CL. 希望納期クリア
                header.KIBO_NOKI = "";
                // CL. 部数クリア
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
                header.BUSU_ZUMI = 0;
                header.IRAI_STATUS = "0";
                header.SEIKYU_STATUS = "0";
                header.BRAIN_NG_FLG = "0";
                header.SUETSUKE_REMAIND_PAGE = 0;
            }
            Lbl_RecordName.Text = header.COPY_REQUEST_NO;
            // Looks up the status name where KOMOKU_ID equals IRAI_STATUS; if no row matches, the
            // [0] index throws.
            Lbl_Status.Text = statusKbnList.Select("KOMOKU_ID = '" + header.IRAI_STATUS + "'")[0]["KOMOKU_NAME"].ToString();

            // Any other REQUEST_KBN text leaves both radio buttons unchecked.
            Rad_IraiCopy.Checked = "コピー依頼" == header.REQUEST_KBN;
            Rad_IraiSagyo.Checked = "作業依頼" == header.REQUEST_KBN;

            // 発行年月日
            if (!string.IsNullOrEmpty(header.HAKKO_DATE))
            {
                // DateTime.Parse uses the current culture and throws on text it cannot parse; an
                // empty date leaves the text box as it is.
                Txt_HakkoDate.Text = DateTime.Parse(header.HAKKO_DATE).ToString("yyyy/MM/dd");
            }
            // 指示の場合
            if (!isTemplateImport && !string.IsNullOrWhiteSpace(this._recordID_Shijisho) && !string.IsNullOrWhiteSpace(this._sagyo))
            {
                // Launched from an instruction sheet (both _recordID_Shijisho and _sagyo
                // non-blank, not a template import): the launch values replace the header's
                // product category and total count, and a null category becomes empty.
                this.header.PRODUCT_KBN_VALUE = this._seihinKbn ?? string.Empty;
                this.header.BUSU_ALL = this._haifuCnt;
            }

           //////////////　以下は画面の初期表示設定
            Txt_HakkoUserName.Text = this.header.HAKKO_NAME;

            //流用注文の場合、コピー元の製品区分を初期表示させる
            if(ryuyoFlg | isTemplateImport)
            {
                Cmb_ProductKbn.Text = header.PRODUCT_KBN_VALUE;
            }
            //それ以外は初期表示表示処理であるため、前回選択した設定を引き継ぐ
            //なお、前回選択した設定がない場合はコピー元の製品区分を選択する
            else
            {
                //初期表示は前回値を引き継ぐ
                if (!string.IsNullOrWhiteSpace(zenkaitiKbn))
                {
                    // The previous value is written to both the combo box and the header, so the
                    // saved header matches what is shown.
                    Cmb_ProductKbn.Text = zenkaitiKbn;
                    this.header.PRODUCT_KBN_VALUE = zenkaitiKbn;
                }
                else
                {
                    Cmb_ProductKbn.Text = header.PRODUCT_KBN_VALUE;
                }               
            }

            this.Txt_Sakuban.Text = header.SAKUBAN;
            Txt_HutanCode.Text = header.FUTAN_CODE;
            if (isTemplateImport)
            {
                // A template import always takes its delivery fields from the header, with null
                // turned into an empty string.
                Txt_Tel.Text = header.HAIFUSAKI ?? string.Empty;
                Txt_Haitatsusaki.Text = header.HAITATSUSAKI ?? string.Empty;
            }
            else
            {
                // Previous values take priority over the header. If both are blank, the text box
                // keeps its current text.
                if (!string.IsNullOrWhiteSpace(zenkaitiHaifu))
                {
                    Txt_Tel.Text = zenkaitiHaifu;
                    this.header.HAIFUSAKI = zenkaitiHaifu;
                }
                else if (!string.IsNullOrWhiteSpace(header.HAIFUSAKI))
                {
                    Txt_Tel.Text = header.HAIFUSAKI;
                }
                if (!string.IsNullOrWhiteSpace(zenkaitiHaitatsu))
                {
                    Txt_Haitatsusaki.Text = zenkaitiHaitatsu;
                    this.header.HAITATSUSAKI = zenkaitiHaitatsu;
                }
                else if (!string.IsNullOrWhiteSpace(header.HAITATSUSAKI))
                {
                    Txt_Haitatsusaki.Text = header.HAITATSUSAKI;
                }
            }
            // The box is checked only when KAISYU is exactly "1"; comparing with a null field
            // gives false and does not throw.
            Chk_Kaisyu.Checked = "1" == header.KAISYU;

            // 指示書から起動された場合
            if (!isTemplateImport)
            {
                // Overrides the header's SAKUBAN written a few lines above when the form was
                // launched from an instruction sheet.
                if (!string.IsNullOrWhiteSpace(this._recordID_Shijisho) && !string.IsNullOrWhiteSpace(this._sagyo))
                {
                    this.Txt_Sakuban.Text = this._sakuban ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Copies only the listed fields from the template. Request number, issuer, due date,
        /// SAKUBAN and the per-size counts are not copied and keep their current values.
        /// </summary>
        private void setHeaderTemplate(CopyRequestHeaderInfo copyheader)
        {
            // 依頼区分
            header.REQUEST_KBN = copyheader.REQUEST_KBN;
            // 配布先
            header.HAIFUSAKI = copyheader.HAIFUSAKI;
            // 配達先
            header.HAITATSUSAKI = copyheader.HAITATSUSAKI;

            // 用紙区分
            header.YOUSHI_KBN = copyheader.YOUSHI_KBN;

            // 折り
            header.ORI_KBN = copyheader.ORI_KBN;
            // 仕上げ - 不要
            header.SHIAGE_FUYO = copyheader.SHIAGE_FUYO;
            // 仕上げ - ほどめ
            header.SHIAGE_HODOME = copyheader.SHIAGE_HODOME;
            // 仕上げ - 穴開け
            header.SHIAGE_ANAAKE = copyheader.SHIAGE_ANAAKE;
            // 下地
            header.CROSS = copyheader.CROSS;
            // 台紙
            header.DAISHI = copyheader.DAISHI;
            // 台紙 色
            header.DAISHI_COLOR = copyheader.DAISHI_COLOR;

            // 出力対象
            header.OUTPUT_TARGET_ALL = copyheader.OUTPUT_TARGET_ALL;   // ALL
            header.OUTPUT_TARGET_HONTAI = copyheader.OUTPUT_TARGET_HONTAI;   // 本体
            header.OUTPUT_TARGET_KOJI = copyheader.OUTPUT_TARGET_KOJI;   // 工事
            header.OUTPUT_TARGET_HOSYU = copyheader.OUTPUT_TARGET_HOSYU;   // 補修

            // 標準図
            header.HYOJYUNZU = copyheader.HYOJYUNZU;
            // 同一図面出力
            header.SAME_ZUMEN_OUTPUT = copyheader.SAME_ZUMEN_OUTPUT;
            // 入出庫カード
            header.NYUSHUKKO = copyheader.NYUSHUKKO;
            // 返却用カバー
            header.HENKYAKU = copyheader.HENKYAKU;
            // 末付
            header.SUETSUKE = copyheader.SUETSUKE;
            // 清本
            header.SEIHON = copyheader.SEIHON;
            // 清本種類
            header.SEIHON_SHURUI = copyheader.SEIHON_SHURUI;
            // 清本サイズ
            header.SEIHON_SIZE = copyheader.SEIHON_SIZE;

            // 表紙作成
            header.HYOSHI_FLG = copyheader.HYOSHI_FLG;
            header.HYOSHI_TITLE = copyheader.HYOSHI_TITLE;
            header.HYOSHI_SAKUBAN = copyheader.HYOSHI_SAKUBAN;
            header.HYOSHI_BUKKEN_NAME = copyheader.HYOSHI_BUKKEN_NAME;
            header.HYOSHI_KATASHIKI = copyheader.HYOSHI_KATASHIKI;
            header.HYOSHI_GOKI = copyheader.HYOSHI_GOKI;
            header.HYOSHI_YOTO = copyheader.HYOSHI_YOTO;
            header.BIKOU = copyheader.BIKOU;

            // 印
            header.IN_HIDUKE = copyheader.IN_HIDUKE;
            header.IN_SONAE = copyheader.IN_SONAE;
            header.IN_TEIKOU = copyheader.IN_TEIKOU;
            header.IN_SANKOU = copyheader.IN_SANKOU;
            header.IN_EIBUN = copyheader.IN_EIBUN;

            // SIZE(図面サイズA1～A4から選否)
            header.SIZE_A1 = copyheader.SIZE_A1;
            header.SIZE_A2 = copyheader.SIZE_A2;
            header.SIZE_A3 = copyheader.SIZE_A3;
            header.SIZE_A4 = copyheader.SIZE_A4;

            // Unlike the reuse path, which resets statuses and counts, a template copies them as
            // they are.
            header.BUSU_ZUMI = copyheader.BUSU_ZUMI;
            header.IRAI_STATUS = copyheader.IRAI_STATUS;
            header.SEIKYU_STATUS = copyheader.SEIKYU_STATUS;
            header.BRAIN_NG_FLG = copyheader.BRAIN_NG_FLG;
            header.SUETSUKE_REMAIND_PAGE = copyheader.SUETSUKE_REMAIND_PAGE;
            header.SETTING_LIST = copyheader.SETTING_LIST;
            header.BUSU_ALL = copyheader.BUSU_ALL;
            header.BUSU_SHIJISHO = copyheader.BUSU_SHIJISHO;
            header.BUSU_BUHINHYO_SHIJISHO = copyheader.BUSU_BUHINHYO_SHIJISHO;

            // 清本サイズ
            seihonSetting();

            // Runs after all the copies, so these refreshes read the template values.
            setHeaderInfo(true);
            setControls();
        }

        private void setSettings(bool isAll)
        {
            // Remarks and fee are refreshed only when isAll is true; every other control below is
            // refreshed on every call.
            if (isAll)
            {
                Txt_Bikou.Text = header.BIKOU;

                // 手配金額　のテキスト
                Txt_FeeEtc.Text = header.FEE_ETC == 0 ? string.Empty : header.FEE_ETC.ToString();
            }
            // 納期日
            // 日付型でtry
            if (!String.IsNullOrEmpty(header.KIBO_NOKI))
            {
                DateTime dtResult;
                // Tries the exact form yyyyMMddHHmmss first and falls back to a culture-based
                // parse, which throws on unrecognised text.
                if (!DateTime.TryParseExact(header.KIBO_NOKI, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out dtResult))
                {
                    dtResult = System.DateTime.Parse(header.KIBO_NOKI);
                }
                Txt_DeliveryTime.Text = dtResult.ToString("yyyy/MM/dd");
            }
            else
            {
                // When the header has no due date, the form's kiboNoki value is used; it must also
                // be parseable or this throws.
                Txt_DeliveryTime.Text = System.DateTime.Parse(kiboNoki).ToString("yyyy/MM/dd");
            }
            // 背景付折ファイル折方
            Chk_OriFuyo.Checked = "1" == header.ORI_KBN;    // 不要
            Chk_OriFile.Checked = "2" == header.ORI_KBN;    // 袋折付き
            Chk_OriNormal.Checked = "4" == header.ORI_KBN;    // 袋折なし

            // 仕上げ
            Chk_ShiageFuyo.Checked = "1" == header.SHIAGE_FUYO;
            Chk_Hodome.Checked = "1" == header.SHIAGE_HODOME;
            Chk_AnaAke.Checked = "1" == header.SHIAGE_ANAAKE;

            // 台紙
            Chk_DaishiFuyo.Checked = "0" == header.DAISHI;
            // DAISHI codes "0" to "3" each map to one box, so at most one of the four is checked.
            Chk_Daishi.Checked = "1" == header.DAISHI;
            Chk_Vinyl.Checked = "2" == header.DAISHI;
            Chk_DaishiFile.Checked = "3" == header.DAISHI;

            // 色指定
            Txt_DaishiColor.Text = header.DAISHI_COLOR;

            // 指定なし
            Chk_Unspecified.Checked = "1" == header.OUTPUT_TARGET_ALL;
            // 本体
            Chk_Hontai.Checked = "1" == header.OUTPUT_TARGET_HONTAI;
            // 工事
            Chk_Koji.Checked = "1" == header.OUTPUT_TARGET_KOJI;
            // 補修
            Chk_Hosyu.Checked = "1" == header.OUTPUT_TARGET_HOSYU;

            // 標準図
            Chk_HyojunzuFuyo.Checked = "0" == header.HYOJYUNZU;
            Chk_HyojunzuYo.Checked = "1" == header.HYOJYUNZU;

            // 入出庫カード
            Chk_NyushukkoFuyo.Checked = "0" == header.NYUSHUKKO;
            Chk_Nyuko.Checked = "1" == header.NYUSHUKKO;
            Chk_Syukko.Checked = "2" == header.NYUSHUKKO;

            // 返却用カバー
            Chk_HenkyakuFuyo.Checked = "0" == header.HENKYAKU;
            Chk_HenkyakuYo.Checked = "1" == header.HENKYAKU;

            // 同一図面出力
            Chk_NoPrintSame.Checked = "0" == header.SAME_ZUMEN_OUTPUT;
            Chk_NoPrintSameBOM.Checked = "1" == header.SAME_ZUMEN_OUTPUT;
            Chk_DoPrintSame.Checked = "2" == header.SAME_ZUMEN_OUTPUT;

            // 末付
            Chk_Suetsuke.Checked = "1" == header.SUETSUKE;

            // 清本
            Chk_Seihon.Checked = "1" == header.SEIHON;
            // 清本種類
            Chk_CrossSeihon.Checked = "0" == header.SEIHON_SHURUI;
            Chk_SebariSeihon.Checked = "1" == header.SEIHON_SHURUI;
            Chk_Manual.Checked = "2" == header.SEIHON_SHURUI;
            // 清本サイズ
            Chk_SeihonSizeA1.Checked = "1" == header.SEIHON_SIZE;
            Chk_SeihonSizeA2.Checked = "2" == header.SEIHON_SIZE;
            Chk_SeihonSizeA3.Checked = "3" == header.SEIHON_SIZE;

            // 表紙作成
            Lbl_HyoushiSakusei.Text = header.HYOSHI_TITLE;

            // 印有
            Chk_StampDate.Checked = "1" == header.IN_HIDUKE;
            Chk_StampSonae.Checked = "1" == header.IN_SONAE;
            Chk_StampCorrection.Checked = "1" == header.IN_TEIKOU;
            Chk_StampReference.Checked = "1" == header.IN_SANKOU;
            Chk_StampEibun.Checked = "1" == header.IN_EIBUN;

            // 印刷用紙サイズ
            Chk_PrintPaperSizeA1toA1.Checked = "1" == header.SIZE_A1;
            Chk_PrintPaperSizeA1toA2.Checked = "2" == header.SIZE_A1;
            Chk_PrintPaperSizeA1toA3.Checked = "3" == header.SIZE_A1;
            Chk_PrintPaperSizeA1toA4.Checked = "4" == header.SIZE_A1;
            Chk_PrintPaperSizeA2toA1.Checked = "1" == header.SIZE_A2;
            Chk_PrintPaperSizeA2toA2.Checked = "2" == header.SIZE_A2;
            Chk_PrintPaperSizeA2toA3.Checked = "3" == header.SIZE_A2;
            Chk_PrintPaperSizeA2toA4.Checked = "4" == header.SIZE_A2;
            Chk_PrintPaperSizeA3toA1.Checked = "1" == header.SIZE_A3;
            Chk_PrintPaperSizeA3toA2.Checked = "2" == header.SIZE_A3;
            Chk_PrintPaperSizeA3toA3.Checked = "3" == header.SIZE_A3;
            Chk_PrintPaperSizeA3toA4.Checked = "4" == header.SIZE_A3;
            Chk_PrintPaperSizeA4toA1.Checked = "1" == header.SIZE_A4;
            Chk_PrintPaperSizeA4toA2.Checked = "2" == header.SIZE_A4;
            Chk_PrintPaperSizeA4toA3.Checked = "3" == header.SIZE_A4;
            Chk_PrintPaperSizeA4toA4.Checked = "4" == header.SIZE_A4;

            // 出図済部数
            Txt_CompletePrintBusu.Text = header.BUSU_ZUMI.ToString();

            // 残部数
            Txt_RemainBusu.Text = (header.BUSU_ALL + header.BUSU_SHIJISHO + header.BUSU_BUHINHYO_SHIJISHO - header.BUSU_ZUMI).ToString();

            // Called last, after every box has its state.
            setSettingsDisp();
        }
    }
}
