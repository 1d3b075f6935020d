namespace DrawingManagementParking.Window
{
    partial class G8002PR_CopyRequest_N
    {
        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Pnl_Display = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_Title = new System.Windows.Forms.FlowLayoutPanel();
            this.Pnl_BasicInfoTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.Pnl_BasicInfo = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_Template = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_Settings = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_SimpleInfo = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_BusuTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.Pnl_BusuInfo = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_PrintBusu = new System.Windows.Forms.FlowLayoutPanel();
            this.Pnl_MeisaiTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.Pnl_RowControl = new System.Windows.Forms.FlowLayoutPanel();
            this.Spr_Detail = new DrawingManagementCommon.FormControl.DmsSpread();
            this.Pnl_Btn = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_RecordName = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Status = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_BasicInfo = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Caution = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_RequestType = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_RequestKbn = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_HakkoDate = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_HakkoDate = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_HakkoUserName = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_HakkoUserName = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_ProductKbn = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Cmb_ProductKbn = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_Sakuban = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Sakuban = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_HutanCode = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_HutanCode = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Tel = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Tel = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Haitatsusaki = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Haitatsusaki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Chk_Kaisyu = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Btn_SearchGroup = new DrawingManagementCommon.FormControl.DmsButton();
            this.Rad_IraiCopy = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Rad_IraiSagyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_CallSetting = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Cmb_CallSetting = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Chk_AutomaticallyCall = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Btn_ReflectSetting = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_SaveSetting = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_DeleteSetting = new DrawingManagementCommon.FormControl.DmsButton();
            this.Lbl_Paper = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_PaperType = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_PaperType = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Ori = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Ori = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_OriFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_OriSlash1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_OriFile = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_OriSlash2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_OriNormal = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_Shiage = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Shiage = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_ShiageFuyo = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_ShiageSlash1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Hodome = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_ShiageSlash2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_AnaAke = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_Daishi = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Daishi = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_DaishiFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_DaishiSlash1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Daishi = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_DaishiSlash2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Vinyl = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_DaishiSlash3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_DaishiFile = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_DaishiLeftKakko = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_DaishiColor = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DaishiColor = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_DaishiRightKakko = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_OutputTarget = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_OutputTarget = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_Unspecified = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_OutputTargetSlash1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Hontai = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_OutputTargetSlash2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Koji = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_OutputTargetSlash3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Hosyu = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_Hyojyunzu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Hyojunzu = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_HyojunzuFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_HyojunzuSlash = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_HyojunzuYo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_Douitsu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_PrintSame = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_NoPrintSame = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_SlashPrintSame = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_NoPrintSameBOM = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_SlashPrintSame2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_DoPrintSame = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_Nyushukko = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Nyushukko = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_NyushukkoFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_NyushukkoSlash = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Nyuko = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_NyushukkoSlash2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Syukko = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_Henkyaku = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Henkyaku = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_HenkyakuFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_HenkyakuSlash = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_HenkyakuYo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_HenkyakuMessage = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Suetsuke = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_SuetsukeComment = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Seihon = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Pnl_Seihon = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_CrossSeihon = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_SeihonSlash1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_SebariSeihon = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_SeihonSlash2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_Manual = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_SeihonSize = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_SeihonSize = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_SeihonSizeA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_SeihonSizeSlash1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_SeihonSizeA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_SeihonSizeSlash2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_SeihonSizeA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_SeihonSizeSlash3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_HyoshiSakusei = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_HyoushiSakusei = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_Stamp = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Stamp = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_StampDate = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_StampSlash1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_StampSonae = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_StampSlash2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_StampCorrection = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_StampSlash3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_StampReference = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_StampSlash4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_StampEibun = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_InsatsuyoshiSize = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_SizeColumn = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_SizeRow = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_PrintPaperSize = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_DeliveryDate = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DeliveryTime = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Bikou = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Bikou = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_FeeEtc = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_FeeEtc = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Btn_Sakusei = new DrawingManagementCommon.FormControl.DmsButton();
            this.Lbl_HyoushiSakusei = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_ColumnA1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_MoveRightA1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_RowA1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_PrintPaperSizeA1toA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA1toA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA1toA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA1toA4 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_ColumnA2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_MoveRightA2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_RowA2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_PrintPaperSizeA2toA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA2toA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA2toA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA2toA4 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_ColumnA3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_MoveRightA3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_RowA3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_PrintPaperSizeA3toA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA3toA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA3toA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA3toA4 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_ColumnA4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_MoveRightA4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_RowA4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Chk_PrintPaperSizeA4toA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA4toA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA4toA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA4toA4 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Pnl_SettingInfo = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_InfoPaperTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoPaperValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoOriTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoOriValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoHodomeTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoHodomeValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoAnaAkeTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoAnaAkeValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoDaishiTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoDaishiValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoBuhinhyoTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoBuhinhyoValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoHyojyunzuTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoHyojyunzuValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoDouitsuTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoDouitsuValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoNyusyukoTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoNyusyukoValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoHenkyakuTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoHenkyakuValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoSuetsukeTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoSuetsukeValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoSeihonShuruiTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoSeihonShuruiValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoSeihonSizeTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoSeihonSizeValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoPaperSizeTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoPaperSizeValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoStampTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoStampValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoColorTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoColorValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Busu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_MeisaiPrintBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuAll = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_MeisaiBusuMeisai = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_MeisaiPrintBusu_A1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuAll_A1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_MeisaiPrintBusu_A2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuAll_A2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_MeisaiPrintBusu_A3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuAll_A3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_MeisaiPrintBusu_A4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuAll_A4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_ShijishoPrintBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuShijisho = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_ShijishoBusuMeisai = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_ShijishoPrintBusu_A1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuShijisho_A1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_ShijishoPrintBusu_A2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuShijisho_A2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_ShijishoPrintBusu_A3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuShijisho_A3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_ShijishoPrintBusu_A4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuShijisho_A4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_BuhinhyoShijishoPrintBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuBuhinhyoAndShijisho = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_BuhinhyoShijishoBusuMeisai = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_BuhinhyoShijishoPrintBusu_A1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuBuhinhyoAndShijisho_A1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_BuhinhyoShijishoPrintBusu_A2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuBuhinhyoAndShijisho_A2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_BuhinhyoShijishoPrintBusu_A3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuBuhinhyoAndShijisho_A3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_BuhinhyoShijishoPrintBusu_A4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuBuhinhyoAndShijisho_A4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_TotalPrintCount = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_CountA1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_CountA1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CountA2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_CountA2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CountA3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_CountA3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CountA4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_CountA4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_GenzukoMenu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_GenzukoKomoku = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_PrintBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_PrintBusu = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CompletePrintBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_CompletePrintBusu = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_RemainBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_RemainBusu = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Pnl_TalraBex = new System.Windows.Forms.FlowLayoutPanel();
            this.Btn_Output1 = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Output2 = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Print = new DrawingManagementCommon.FormControl.DmsButton();
            this.Lbl_Meisai = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_AllSelect = new System.Windows.Forms.Panel();
            this.Lbl_RowAddDel = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Btn_AddRow = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_DelLastRow = new DrawingManagementCommon.FormControl.DmsButton();
            this.Pnl_ConfigExCol = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_AllSelect = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Img_Config = new System.Windows.Forms.PictureBox();
            this.Lbl_Config = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_BtnBase = new System.Windows.Forms.FlowLayoutPanel();
            this.Pnl_BtnRegist = new System.Windows.Forms.FlowLayoutPanel();
            this.Btn_Ryuyou = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Check = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_DelSameSonae = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Regist = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_NyukoRegist = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_NyukoConfirm = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_CompBookBinding = new DrawingManagementCommon.FormControl.DmsButton();
            this.Spr_Detail_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.context = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itemTenkai = new DrawingManagementCommon.FormControl.DmsToolStripMenuItem();
            this.itemSort = new DrawingManagementCommon.FormControl.DmsToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Detail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Detail_Sheet1)).BeginInit();
            this.panel.SuspendLayout();
            this.Pnl_Display.SuspendLayout();
            this.Pnl_Title.SuspendLayout();
            this.Pnl_BasicInfoTitle.SuspendLayout();
            this.Pnl_BasicInfo.SuspendLayout();
            this.Pnl_Template.SuspendLayout();
            this.Pnl_Settings.SuspendLayout();
            this.Pnl_SimpleInfo.SuspendLayout();
            this.Pnl_BusuTitle.SuspendLayout();
            this.Pnl_BusuInfo.SuspendLayout();
            this.Pnl_PrintBusu.SuspendLayout();
            this.Pnl_MeisaiTitle.SuspendLayout();
            this.Pnl_RowControl.SuspendLayout();
            this.Pnl_Btn.SuspendLayout();
            this.Pnl_RequestKbn.SuspendLayout();
            this.Pnl_PaperType.SuspendLayout();
            this.Pnl_Ori.SuspendLayout();
            this.Pnl_Shiage.SuspendLayout();
            this.Pnl_Daishi.SuspendLayout();
            this.Pnl_OutputTarget.SuspendLayout();
            this.Pnl_Hyojunzu.SuspendLayout();
            this.Pnl_PrintSame.SuspendLayout();
            this.Pnl_Nyushukko.SuspendLayout();
            this.Pnl_Henkyaku.SuspendLayout();
            this.Pnl_Seihon.SuspendLayout();
            this.Pnl_SeihonSize.SuspendLayout();
            this.Pnl_HyoushiSakusei.SuspendLayout();
            this.Pnl_Stamp.SuspendLayout();
            this.Pnl_SizeColumn.SuspendLayout();
            this.Pnl_SizeRow.SuspendLayout();
            this.Pnl_PrintPaperSize.SuspendLayout();
            this.Pnl_SettingInfo.SuspendLayout();
            this.Pnl_TalraBex.SuspendLayout();
            this.Pnl_AllSelect.SuspendLayout();
            this.Pnl_ConfigExCol.SuspendLayout();
            this.Pnl_BtnBase.SuspendLayout();
            this.Pnl_BtnRegist.SuspendLayout();
            this.SuspendLayout();
            // 
            // Pnl_Display
            // 
            this.Pnl_Display.Controls.Add(this.Pnl_Title, 0, 0);
            this.Pnl_Display.Controls.Add(this.Pnl_BasicInfoTitle, 0, 1);
            this.Pnl_Display.Controls.Add(this.Pnl_BasicInfo, 0, 2);
            this.Pnl_Display.Controls.Add(this.Pnl_Template, 0, 3);
            this.Pnl_Display.Controls.Add(this.Pnl_Settings, 0, 4);
            this.Pnl_Display.Controls.Add(this.Pnl_SimpleInfo, 0, 5);
            this.Pnl_Display.Controls.Add(this.Pnl_BusuTitle, 0, 6);
            this.Pnl_Display.Controls.Add(this.Pnl_BusuInfo, 0, 7);
            this.Pnl_Display.Controls.Add(this.Pnl_PrintBusu, 0, 8);
            this.Pnl_Display.Controls.Add(this.Pnl_MeisaiTitle, 0, 9);
            this.Pnl_Display.Controls.Add(this.Pnl_RowControl, 0, 10);
            this.Pnl_Display.Controls.Add(this.Spr_Detail, 0, 11);
            this.Pnl_Display.Controls.Add(this.Pnl_Btn, 0, 12);
            this.Pnl_Display.Name = "Pnl_Display";
            this.Pnl_Display.TabIndex = 1;
            this.Pnl_Display.AutoSize = true;
            this.Pnl_Display.ColumnCount = 1;
            this.Pnl_Display.RowCount = 13;
            this.Pnl_Display.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pnl_Display.AutoScroll = true;
            this.Pnl_Display.AutoSize = false;
            // 
            // Pnl_Title
            // 
            this.Pnl_Title.Controls.Add(this.Lbl_RecordName);
            this.Pnl_Title.Controls.Add(this.Lbl_Status);
            this.Pnl_Title.Name = "Pnl_Title";
            this.Pnl_Title.TabIndex = 2;
            this.Pnl_Title.AutoSize = true;
            this.Pnl_Title.WrapContents = false;
            // 
            // Pnl_BasicInfoTitle
            // 
            this.Pnl_BasicInfoTitle.Controls.Add(this.Lbl_BasicInfo);
            this.Pnl_BasicInfoTitle.Controls.Add(this.Lbl_Caution);
            this.Pnl_BasicInfoTitle.Name = "Pnl_BasicInfoTitle";
            this.Pnl_BasicInfoTitle.TabIndex = 3;
            this.Pnl_BasicInfoTitle.AutoSize = true;
            this.Pnl_BasicInfoTitle.WrapContents = false;
            // 
            // Pnl_BasicInfo
            // 
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_RequestType, 0, 0);
            this.Pnl_BasicInfo.Controls.Add(this.Pnl_RequestKbn, 1, 0);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_HakkoDate, 0, 1);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_HakkoDate, 1, 1);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_HakkoUserName, 0, 2);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_HakkoUserName, 1, 2);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_ProductKbn, 0, 3);
            this.Pnl_BasicInfo.Controls.Add(this.Cmb_ProductKbn, 1, 3);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_Sakuban, 0, 4);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_Sakuban, 1, 4);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_HutanCode, 0, 5);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_HutanCode, 1, 5);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_Tel, 0, 6);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_Tel, 1, 6);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_Haitatsusaki, 0, 7);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_Haitatsusaki, 1, 7);
            this.Pnl_BasicInfo.Controls.Add(this.Chk_Kaisyu, 0, 8);
            this.Pnl_BasicInfo.Controls.Add(this.Btn_SearchGroup, 1, 8);
            this.Pnl_BasicInfo.Name = "Pnl_BasicInfo";
            this.Pnl_BasicInfo.TabIndex = 4;
            this.Pnl_BasicInfo.AutoSize = true;
            this.Pnl_BasicInfo.ColumnCount = 2;
            this.Pnl_BasicInfo.RowCount = 9;
            // 
            // Pnl_Template
            // 
            this.Pnl_Template.Controls.Add(this.Lbl_CallSetting, 0, 0);
            this.Pnl_Template.Controls.Add(this.Cmb_CallSetting, 1, 0);
            this.Pnl_Template.Controls.Add(this.Chk_AutomaticallyCall, 2, 0);
            this.Pnl_Template.Controls.Add(this.Btn_ReflectSetting, 3, 0);
            this.Pnl_Template.Controls.Add(this.Btn_SaveSetting, 4, 0);
            this.Pnl_Template.Controls.Add(this.Btn_DeleteSetting, 5, 0);
            this.Pnl_Template.Name = "Pnl_Template";
            this.Pnl_Template.TabIndex = 5;
            this.Pnl_Template.AutoSize = true;
            this.Pnl_Template.ColumnCount = 6;
            this.Pnl_Template.RowCount = 1;
            // 
            // Pnl_Settings
            // 
            this.Pnl_Settings.Controls.Add(this.Lbl_Paper, 0, 0);
            this.Pnl_Settings.Controls.Add(this.Pnl_PaperType, 1, 0);
            this.Pnl_Settings.Controls.Add(this.Lbl_Ori, 0, 1);
            this.Pnl_Settings.Controls.Add(this.Pnl_Ori, 1, 1);
            this.Pnl_Settings.Controls.Add(this.Lbl_Shiage, 0, 2);
            this.Pnl_Settings.Controls.Add(this.Pnl_Shiage, 1, 2);
            this.Pnl_Settings.Controls.Add(this.Lbl_Daishi, 0, 3);
            this.Pnl_Settings.Controls.Add(this.Pnl_Daishi, 1, 3);
            this.Pnl_Settings.Controls.Add(this.Lbl_OutputTarget, 0, 4);
            this.Pnl_Settings.Controls.Add(this.Pnl_OutputTarget, 1, 4);
            this.Pnl_Settings.Controls.Add(this.Lbl_Hyojyunzu, 0, 5);
            this.Pnl_Settings.Controls.Add(this.Pnl_Hyojunzu, 1, 5);
            this.Pnl_Settings.Controls.Add(this.Lbl_Douitsu, 0, 6);
            this.Pnl_Settings.Controls.Add(this.Pnl_PrintSame, 1, 6);
            this.Pnl_Settings.Controls.Add(this.Lbl_Nyushukko, 0, 7);
            this.Pnl_Settings.Controls.Add(this.Pnl_Nyushukko, 1, 7);
            this.Pnl_Settings.Controls.Add(this.Lbl_Henkyaku, 0, 8);
            this.Pnl_Settings.Controls.Add(this.Pnl_Henkyaku, 1, 8);
            this.Pnl_Settings.Controls.Add(this.Chk_Suetsuke, 0, 9);
            this.Pnl_Settings.Controls.Add(this.Lbl_SuetsukeComment, 1, 9);
            this.Pnl_Settings.Controls.Add(this.Chk_Seihon, 0, 10);
            this.Pnl_Settings.Controls.Add(this.Pnl_Seihon, 1, 10);
            this.Pnl_Settings.Controls.Add(this.Lbl_SeihonSize, 0, 11);
            this.Pnl_Settings.Controls.Add(this.Pnl_SeihonSize, 1, 11);
            this.Pnl_Settings.Controls.Add(this.Lbl_HyoshiSakusei, 0, 12);
            this.Pnl_Settings.Controls.Add(this.Pnl_HyoushiSakusei, 1, 12);
            this.Pnl_Settings.Controls.Add(this.Lbl_Stamp, 0, 13);
            this.Pnl_Settings.Controls.Add(this.Pnl_Stamp, 1, 13);
            this.Pnl_Settings.Controls.Add(this.Lbl_InsatsuyoshiSize, 0, 14);
            this.Pnl_Settings.Controls.Add(this.Pnl_SizeColumn, 1, 14);
            this.Pnl_Settings.Controls.Add(this.Pnl_SizeRow, 0, 15);
            this.Pnl_Settings.Controls.Add(this.Pnl_PrintPaperSize, 1, 15);
            this.Pnl_Settings.Controls.Add(this.Lbl_DeliveryDate, 0, 16);
            this.Pnl_Settings.Controls.Add(this.Txt_DeliveryTime, 1, 16);
            this.Pnl_Settings.Controls.Add(this.Lbl_Bikou, 0, 17);
            this.Pnl_Settings.Controls.Add(this.Txt_Bikou, 1, 17);
            this.Pnl_Settings.Controls.Add(this.Lbl_FeeEtc, 0, 18);
            this.Pnl_Settings.Controls.Add(this.Txt_FeeEtc, 1, 18);
            this.Pnl_Settings.Name = "Pnl_Settings";
            this.Pnl_Settings.TabIndex = 6;
            this.Pnl_Settings.AutoSize = true;
            this.Pnl_Settings.ColumnCount = 2;
            this.Pnl_Settings.RowCount = 19;
            // 
            // Pnl_SimpleInfo
            // 
            this.Pnl_SimpleInfo.Controls.Add(this.Pnl_SettingInfo, 0, 0);
            this.Pnl_SimpleInfo.Name = "Pnl_SimpleInfo";
            this.Pnl_SimpleInfo.TabIndex = 7;
            this.Pnl_SimpleInfo.AutoSize = true;
            this.Pnl_SimpleInfo.ColumnCount = 1;
            this.Pnl_SimpleInfo.RowCount = 1;
            // 
            // Pnl_BusuTitle
            // 
            this.Pnl_BusuTitle.Controls.Add(this.Lbl_Busu);
            this.Pnl_BusuTitle.Name = "Pnl_BusuTitle";
            this.Pnl_BusuTitle.TabIndex = 8;
            this.Pnl_BusuTitle.AutoSize = true;
            this.Pnl_BusuTitle.WrapContents = false;
            // 
            // Pnl_BusuInfo
            // 
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_MeisaiPrintBusu, 0, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll, 1, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_MeisaiBusuMeisai, 2, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_MeisaiPrintBusu_A1, 3, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll_A1, 4, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_MeisaiPrintBusu_A2, 5, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll_A2, 6, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_MeisaiPrintBusu_A3, 7, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll_A3, 8, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_MeisaiPrintBusu_A4, 9, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll_A4, 10, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_ShijishoPrintBusu, 0, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho, 1, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_ShijishoBusuMeisai, 2, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_ShijishoPrintBusu_A1, 3, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho_A1, 4, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_ShijishoPrintBusu_A2, 5, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho_A2, 6, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_ShijishoPrintBusu_A3, 7, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho_A3, 8, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_ShijishoPrintBusu_A4, 9, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho_A4, 10, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BuhinhyoShijishoPrintBusu, 0, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho, 1, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BuhinhyoShijishoBusuMeisai, 2, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BuhinhyoShijishoPrintBusu_A1, 3, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho_A1, 4, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BuhinhyoShijishoPrintBusu_A2, 5, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho_A2, 6, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BuhinhyoShijishoPrintBusu_A3, 7, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho_A3, 8, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BuhinhyoShijishoPrintBusu_A4, 9, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho_A4, 10, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_TotalPrintCount, 0, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_CountA1, 3, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_CountA1, 4, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_CountA2, 5, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_CountA2, 6, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_CountA3, 7, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_CountA3, 8, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_CountA4, 9, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_CountA4, 10, 3);
            this.Pnl_BusuInfo.Name = "Pnl_BusuInfo";
            this.Pnl_BusuInfo.TabIndex = 9;
            this.Pnl_BusuInfo.AutoSize = true;
            this.Pnl_BusuInfo.ColumnCount = 11;
            this.Pnl_BusuInfo.RowCount = 4;
            // 
            // Pnl_PrintBusu
            // 
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_GenzukoMenu);
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_GenzukoKomoku);
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_PrintBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Txt_PrintBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_CompletePrintBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Txt_CompletePrintBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_RemainBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Txt_RemainBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Pnl_TalraBex);
            this.Pnl_PrintBusu.Name = "Pnl_PrintBusu";
            this.Pnl_PrintBusu.TabIndex = 10;
            this.Pnl_PrintBusu.AutoSize = true;
            this.Pnl_PrintBusu.WrapContents = false;
            // 
            // Pnl_MeisaiTitle
            // 
            this.Pnl_MeisaiTitle.Controls.Add(this.Lbl_Meisai);
            this.Pnl_MeisaiTitle.Name = "Pnl_MeisaiTitle";
            this.Pnl_MeisaiTitle.TabIndex = 11;
            this.Pnl_MeisaiTitle.AutoSize = true;
            this.Pnl_MeisaiTitle.WrapContents = false;
            // 
            // Pnl_RowControl
            // 
            this.Pnl_RowControl.Controls.Add(this.Pnl_AllSelect);
            this.Pnl_RowControl.Controls.Add(this.Lbl_RowAddDel);
            this.Pnl_RowControl.Controls.Add(this.Btn_AddRow);
            this.Pnl_RowControl.Controls.Add(this.Btn_DelLastRow);
            this.Pnl_RowControl.Controls.Add(this.Pnl_ConfigExCol);
            this.Pnl_RowControl.Name = "Pnl_RowControl";
            this.Pnl_RowControl.TabIndex = 12;
            this.Pnl_RowControl.AutoSize = true;
            this.Pnl_RowControl.WrapContents = false;
            // 
            // Spr_Detail
            // 
            this.Spr_Detail.Name = "Spr_Detail";
            this.Spr_Detail.TabIndex = 13;
            this.Spr_Detail.Size = new System.Drawing.Size(1100, 300);
            this.Spr_Detail.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this.Spr_Detail_Sheet1 });
            // 
            // Pnl_Btn
            // 
            this.Pnl_Btn.Controls.Add(this.Pnl_BtnBase, 0, 0);
            this.Pnl_Btn.Controls.Add(this.Pnl_BtnRegist, 1, 0);
            this.Pnl_Btn.Controls.Add(this.Btn_Ryuyou, 2, 0);
            this.Pnl_Btn.Name = "Pnl_Btn";
            this.Pnl_Btn.TabIndex = 14;
            this.Pnl_Btn.AutoSize = true;
            this.Pnl_Btn.ColumnCount = 3;
            this.Pnl_Btn.RowCount = 1;
            // 
            // Lbl_RecordName
            // 
            this.Lbl_RecordName.Name = "Lbl_RecordName";
            this.Lbl_RecordName.TabIndex = 15;
            this.Lbl_RecordName.AutoSize = true;
            this.Lbl_RecordName.Text = "";
            // 
            // Lbl_Status
            // 
            this.Lbl_Status.Name = "Lbl_Status";
            this.Lbl_Status.TabIndex = 16;
            this.Lbl_Status.AutoSize = true;
            this.Lbl_Status.Text = "";
            // 
            // Lbl_BasicInfo
            // 
            this.Lbl_BasicInfo.Name = "Lbl_BasicInfo";
            this.Lbl_BasicInfo.TabIndex = 17;
            this.Lbl_BasicInfo.AutoSize = true;
            this.Lbl_BasicInfo.Text = "基本情報";
            // 
            // Lbl_Caution
            // 
            this.Lbl_Caution.Name = "Lbl_Caution";
            this.Lbl_Caution.TabIndex = 18;
            this.Lbl_Caution.AutoSize = true;
            this.Lbl_Caution.Text = "";
            // 
            // Lbl_RequestType
            // 
            this.Lbl_RequestType.Name = "Lbl_RequestType";
            this.Lbl_RequestType.TabIndex = 19;
            this.Lbl_RequestType.AutoSize = true;
            this.Lbl_RequestType.Text = "依頼区分";
            // 
            // Pnl_RequestKbn
            // 
            this.Pnl_RequestKbn.Controls.Add(this.Rad_IraiCopy);
            this.Pnl_RequestKbn.Controls.Add(this.Rad_IraiSagyo);
            this.Pnl_RequestKbn.Name = "Pnl_RequestKbn";
            this.Pnl_RequestKbn.TabIndex = 20;
            this.Pnl_RequestKbn.AutoSize = true;
            this.Pnl_RequestKbn.WrapContents = false;
            // 
            // Lbl_HakkoDate
            // 
            this.Lbl_HakkoDate.Name = "Lbl_HakkoDate";
            this.Lbl_HakkoDate.TabIndex = 21;
            this.Lbl_HakkoDate.AutoSize = true;
            this.Lbl_HakkoDate.Text = "発行日";
            // 
            // Txt_HakkoDate
            // 
            this.Txt_HakkoDate.Name = "Txt_HakkoDate";
            this.Txt_HakkoDate.TabIndex = 22;
            this.Txt_HakkoDate.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_HakkoUserName
            // 
            this.Lbl_HakkoUserName.Name = "Lbl_HakkoUserName";
            this.Lbl_HakkoUserName.TabIndex = 23;
            this.Lbl_HakkoUserName.AutoSize = true;
            this.Lbl_HakkoUserName.Text = "発行者";
            // 
            // Txt_HakkoUserName
            // 
            this.Txt_HakkoUserName.Name = "Txt_HakkoUserName";
            this.Txt_HakkoUserName.TabIndex = 24;
            this.Txt_HakkoUserName.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_ProductKbn
            // 
            this.Lbl_ProductKbn.Name = "Lbl_ProductKbn";
            this.Lbl_ProductKbn.TabIndex = 25;
            this.Lbl_ProductKbn.AutoSize = true;
            this.Lbl_ProductKbn.Text = "製品区分";
            // 
            // Cmb_ProductKbn
            // 
            this.Cmb_ProductKbn.Name = "Cmb_ProductKbn";
            this.Cmb_ProductKbn.TabIndex = 26;
            this.Cmb_ProductKbn.Size = new System.Drawing.Size(220, 23);
            // 
            // Lbl_Sakuban
            // 
            this.Lbl_Sakuban.Name = "Lbl_Sakuban";
            this.Lbl_Sakuban.TabIndex = 27;
            this.Lbl_Sakuban.AutoSize = true;
            this.Lbl_Sakuban.Text = "作番";
            // 
            // Txt_Sakuban
            // 
            this.Txt_Sakuban.Name = "Txt_Sakuban";
            this.Txt_Sakuban.TabIndex = 28;
            this.Txt_Sakuban.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_HutanCode
            // 
            this.Lbl_HutanCode.Name = "Lbl_HutanCode";
            this.Lbl_HutanCode.TabIndex = 29;
            this.Lbl_HutanCode.AutoSize = true;
            this.Lbl_HutanCode.Text = "負担コード";
            // 
            // Txt_HutanCode
            // 
            this.Txt_HutanCode.Name = "Txt_HutanCode";
            this.Txt_HutanCode.TabIndex = 30;
            this.Txt_HutanCode.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_Tel
            // 
            this.Lbl_Tel.Name = "Lbl_Tel";
            this.Lbl_Tel.TabIndex = 31;
            this.Lbl_Tel.AutoSize = true;
            this.Lbl_Tel.Text = "配付先";
            // 
            // Txt_Tel
            // 
            this.Txt_Tel.Name = "Txt_Tel";
            this.Txt_Tel.TabIndex = 32;
            this.Txt_Tel.Size = new System.Drawing.Size(400, 23);
            // 
            // Lbl_Haitatsusaki
            // 
            this.Lbl_Haitatsusaki.Name = "Lbl_Haitatsusaki";
            this.Lbl_Haitatsusaki.TabIndex = 33;
            this.Lbl_Haitatsusaki.AutoSize = true;
            this.Lbl_Haitatsusaki.Text = "配達先";
            // 
            // Txt_Haitatsusaki
            // 
            this.Txt_Haitatsusaki.Name = "Txt_Haitatsusaki";
            this.Txt_Haitatsusaki.TabIndex = 34;
            this.Txt_Haitatsusaki.Size = new System.Drawing.Size(400, 23);
            // 
            // Chk_Kaisyu
            // 
            this.Chk_Kaisyu.Name = "Chk_Kaisyu";
            this.Chk_Kaisyu.TabIndex = 35;
            this.Chk_Kaisyu.AutoSize = true;
            this.Chk_Kaisyu.Text = "回収";
            // 
            // Btn_SearchGroup
            // 
            this.Btn_SearchGroup.Name = "Btn_SearchGroup";
            this.Btn_SearchGroup.TabIndex = 36;
            this.Btn_SearchGroup.Text = "グループ検索";
            this.Btn_SearchGroup.Size = new System.Drawing.Size(110, 28);
            // 
            // Rad_IraiCopy
            // 
            this.Rad_IraiCopy.Name = "Rad_IraiCopy";
            this.Rad_IraiCopy.TabIndex = 37;
            this.Rad_IraiCopy.AutoSize = true;
            this.Rad_IraiCopy.Text = "コピー依頼";
            // 
            // Rad_IraiSagyo
            // 
            this.Rad_IraiSagyo.Name = "Rad_IraiSagyo";
            this.Rad_IraiSagyo.TabIndex = 38;
            this.Rad_IraiSagyo.AutoSize = true;
            this.Rad_IraiSagyo.Text = "作業依頼";
            // 
            // Lbl_CallSetting
            // 
            this.Lbl_CallSetting.Name = "Lbl_CallSetting";
            this.Lbl_CallSetting.TabIndex = 39;
            this.Lbl_CallSetting.AutoSize = true;
            this.Lbl_CallSetting.Text = "依頼内容";
            // 
            // Cmb_CallSetting
            // 
            this.Cmb_CallSetting.Name = "Cmb_CallSetting";
            this.Cmb_CallSetting.TabIndex = 40;
            this.Cmb_CallSetting.Size = new System.Drawing.Size(220, 23);
            // 
            // Chk_AutomaticallyCall
            // 
            this.Chk_AutomaticallyCall.Name = "Chk_AutomaticallyCall";
            this.Chk_AutomaticallyCall.TabIndex = 41;
            this.Chk_AutomaticallyCall.AutoSize = true;
            this.Chk_AutomaticallyCall.Text = "自動呼出";
            // 
            // Btn_ReflectSetting
            // 
            this.Btn_ReflectSetting.Name = "Btn_ReflectSetting";
            this.Btn_ReflectSetting.TabIndex = 42;
            this.Btn_ReflectSetting.Text = "反映";
            this.Btn_ReflectSetting.Size = new System.Drawing.Size(110, 28);
            // 
            // Btn_SaveSetting
            // 
            this.Btn_SaveSetting.Name = "Btn_SaveSetting";
            this.Btn_SaveSetting.TabIndex = 43;
            this.Btn_SaveSetting.Text = "保存";
            this.Btn_SaveSetting.Size = new System.Drawing.Size(110, 28);
            // 
            // Btn_DeleteSetting
            // 
            this.Btn_DeleteSetting.Name = "Btn_DeleteSetting";
            this.Btn_DeleteSetting.TabIndex = 44;
            this.Btn_DeleteSetting.Text = "削除";
            this.Btn_DeleteSetting.Size = new System.Drawing.Size(110, 28);
            // 
            // Lbl_Paper
            // 
            this.Lbl_Paper.Name = "Lbl_Paper";
            this.Lbl_Paper.TabIndex = 45;
            this.Lbl_Paper.AutoSize = true;
            this.Lbl_Paper.Text = "用紙";
            // 
            // Pnl_PaperType
            // 
            this.Pnl_PaperType.Controls.Add(this.Lbl_PaperType);
            this.Pnl_PaperType.Name = "Pnl_PaperType";
            this.Pnl_PaperType.TabIndex = 46;
            this.Pnl_PaperType.AutoSize = true;
            this.Pnl_PaperType.WrapContents = false;
            // 
            // Lbl_PaperType
            // 
            this.Lbl_PaperType.Name = "Lbl_PaperType";
            this.Lbl_PaperType.TabIndex = 47;
            this.Lbl_PaperType.AutoSize = true;
            this.Lbl_PaperType.Text = "コピー用紙";
            // 
            // Lbl_Ori
            // 
            this.Lbl_Ori.Name = "Lbl_Ori";
            this.Lbl_Ori.TabIndex = 48;
            this.Lbl_Ori.AutoSize = true;
            this.Lbl_Ori.Text = "折り";
            // 
            // Pnl_Ori
            // 
            this.Pnl_Ori.Controls.Add(this.Chk_OriFuyo);
            this.Pnl_Ori.Controls.Add(this.Lbl_OriSlash1);
            this.Pnl_Ori.Controls.Add(this.Chk_OriFile);
            this.Pnl_Ori.Controls.Add(this.Lbl_OriSlash2);
            this.Pnl_Ori.Controls.Add(this.Chk_OriNormal);
            this.Pnl_Ori.Name = "Pnl_Ori";
            this.Pnl_Ori.TabIndex = 49;
            this.Pnl_Ori.AutoSize = true;
            this.Pnl_Ori.WrapContents = false;
            // 
            // Chk_OriFuyo
            // 
            this.Chk_OriFuyo.Name = "Chk_OriFuyo";
            this.Chk_OriFuyo.TabIndex = 50;
            this.Chk_OriFuyo.AutoSize = true;
            this.Chk_OriFuyo.Text = "不要";
            // 
            // Lbl_OriSlash1
            // 
            this.Lbl_OriSlash1.Name = "Lbl_OriSlash1";
            this.Lbl_OriSlash1.TabIndex = 51;
            this.Lbl_OriSlash1.AutoSize = true;
            this.Lbl_OriSlash1.Text = "／";
            // 
            // Chk_OriFile
            // 
            this.Chk_OriFile.Name = "Chk_OriFile";
            this.Chk_OriFile.TabIndex = 52;
            this.Chk_OriFile.AutoSize = true;
            this.Chk_OriFile.Text = "ファイル折";
            // 
            // Lbl_OriSlash2
            // 
            this.Lbl_OriSlash2.Name = "Lbl_OriSlash2";
            this.Lbl_OriSlash2.TabIndex = 53;
            this.Lbl_OriSlash2.AutoSize = true;
            this.Lbl_OriSlash2.Text = "／";
            // 
            // Chk_OriNormal
            // 
            this.Chk_OriNormal.Name = "Chk_OriNormal";
            this.Chk_OriNormal.TabIndex = 54;
            this.Chk_OriNormal.AutoSize = true;
            this.Chk_OriNormal.Text = "単折";
            // 
            // Lbl_Shiage
            // 
            this.Lbl_Shiage.Name = "Lbl_Shiage";
            this.Lbl_Shiage.TabIndex = 55;
            this.Lbl_Shiage.AutoSize = true;
            this.Lbl_Shiage.Text = "仕上げ";
            // 
            // Pnl_Shiage
            // 
            this.Pnl_Shiage.Controls.Add(this.Chk_ShiageFuyo);
            this.Pnl_Shiage.Controls.Add(this.Lbl_ShiageSlash1);
            this.Pnl_Shiage.Controls.Add(this.Chk_Hodome);
            this.Pnl_Shiage.Controls.Add(this.Lbl_ShiageSlash2);
            this.Pnl_Shiage.Controls.Add(this.Chk_AnaAke);
            this.Pnl_Shiage.Name = "Pnl_Shiage";
            this.Pnl_Shiage.TabIndex = 56;
            this.Pnl_Shiage.AutoSize = true;
            this.Pnl_Shiage.WrapContents = false;
            // 
            // Chk_ShiageFuyo
            // 
            this.Chk_ShiageFuyo.Name = "Chk_ShiageFuyo";
            this.Chk_ShiageFuyo.TabIndex = 57;
            this.Chk_ShiageFuyo.AutoSize = true;
            this.Chk_ShiageFuyo.Text = "不要";
            // 
            // Lbl_ShiageSlash1
            // 
            this.Lbl_ShiageSlash1.Name = "Lbl_ShiageSlash1";
            this.Lbl_ShiageSlash1.TabIndex = 58;
            this.Lbl_ShiageSlash1.AutoSize = true;
            this.Lbl_ShiageSlash1.Text = "／";
            // 
            // Chk_Hodome
            // 
            this.Chk_Hodome.Name = "Chk_Hodome";
            this.Chk_Hodome.TabIndex = 59;
            this.Chk_Hodome.AutoSize = true;
            this.Chk_Hodome.Text = "穂留め";
            // 
            // Lbl_ShiageSlash2
            // 
            this.Lbl_ShiageSlash2.Name = "Lbl_ShiageSlash2";
            this.Lbl_ShiageSlash2.TabIndex = 60;
            this.Lbl_ShiageSlash2.AutoSize = true;
            this.Lbl_ShiageSlash2.Text = "／";
            // 
            // Chk_AnaAke
            // 
            this.Chk_AnaAke.Name = "Chk_AnaAke";
            this.Chk_AnaAke.TabIndex = 61;
            this.Chk_AnaAke.AutoSize = true;
            this.Chk_AnaAke.Text = "穴開け";
            // 
            // Lbl_Daishi
            // 
            this.Lbl_Daishi.Name = "Lbl_Daishi";
            this.Lbl_Daishi.TabIndex = 62;
            this.Lbl_Daishi.AutoSize = true;
            this.Lbl_Daishi.Text = "台紙";
            // 
            // Pnl_Daishi
            // 
            this.Pnl_Daishi.Controls.Add(this.Chk_DaishiFuyo);
            this.Pnl_Daishi.Controls.Add(this.Lbl_DaishiSlash1);
            this.Pnl_Daishi.Controls.Add(this.Chk_Daishi);
            this.Pnl_Daishi.Controls.Add(this.Lbl_DaishiSlash2);
            this.Pnl_Daishi.Controls.Add(this.Chk_Vinyl);
            this.Pnl_Daishi.Controls.Add(this.Lbl_DaishiSlash3);
            this.Pnl_Daishi.Controls.Add(this.Chk_DaishiFile);
            this.Pnl_Daishi.Controls.Add(this.Lbl_DaishiLeftKakko);
            this.Pnl_Daishi.Controls.Add(this.Lbl_DaishiColor);
            this.Pnl_Daishi.Controls.Add(this.Txt_DaishiColor);
            this.Pnl_Daishi.Controls.Add(this.Lbl_DaishiRightKakko);
            this.Pnl_Daishi.Name = "Pnl_Daishi";
            this.Pnl_Daishi.TabIndex = 63;
            this.Pnl_Daishi.AutoSize = true;
            this.Pnl_Daishi.WrapContents = false;
            // 
            // Chk_DaishiFuyo
            // 
            this.Chk_DaishiFuyo.Name = "Chk_DaishiFuyo";
            this.Chk_DaishiFuyo.TabIndex = 64;
            this.Chk_DaishiFuyo.AutoSize = true;
            this.Chk_DaishiFuyo.Text = "不要";
            // 
            // Lbl_DaishiSlash1
            // 
            this.Lbl_DaishiSlash1.Name = "Lbl_DaishiSlash1";
            this.Lbl_DaishiSlash1.TabIndex = 65;
            this.Lbl_DaishiSlash1.AutoSize = true;
            this.Lbl_DaishiSlash1.Text = "／";
            // 
            // Chk_Daishi
            // 
            this.Chk_Daishi.Name = "Chk_Daishi";
            this.Chk_Daishi.TabIndex = 66;
            this.Chk_Daishi.AutoSize = true;
            this.Chk_Daishi.Text = "台紙";
            // 
            // Lbl_DaishiSlash2
            // 
            this.Lbl_DaishiSlash2.Name = "Lbl_DaishiSlash2";
            this.Lbl_DaishiSlash2.TabIndex = 67;
            this.Lbl_DaishiSlash2.AutoSize = true;
            this.Lbl_DaishiSlash2.Text = "／";
            // 
            // Chk_Vinyl
            // 
            this.Chk_Vinyl.Name = "Chk_Vinyl";
            this.Chk_Vinyl.TabIndex = 68;
            this.Chk_Vinyl.AutoSize = true;
            this.Chk_Vinyl.Text = "ビニール";
            // 
            // Lbl_DaishiSlash3
            // 
            this.Lbl_DaishiSlash3.Name = "Lbl_DaishiSlash3";
            this.Lbl_DaishiSlash3.TabIndex = 69;
            this.Lbl_DaishiSlash3.AutoSize = true;
            this.Lbl_DaishiSlash3.Text = "／";
            // 
            // Chk_DaishiFile
            // 
            this.Chk_DaishiFile.Name = "Chk_DaishiFile";
            this.Chk_DaishiFile.TabIndex = 70;
            this.Chk_DaishiFile.AutoSize = true;
            this.Chk_DaishiFile.Text = "ファイル";
            // 
            // Lbl_DaishiLeftKakko
            // 
            this.Lbl_DaishiLeftKakko.Name = "Lbl_DaishiLeftKakko";
            this.Lbl_DaishiLeftKakko.TabIndex = 71;
            this.Lbl_DaishiLeftKakko.AutoSize = true;
            this.Lbl_DaishiLeftKakko.Text = "（";
            // 
            // Lbl_DaishiColor
            // 
            this.Lbl_DaishiColor.Name = "Lbl_DaishiColor";
            this.Lbl_DaishiColor.TabIndex = 72;
            this.Lbl_DaishiColor.AutoSize = true;
            this.Lbl_DaishiColor.Text = "色";
            // 
            // Txt_DaishiColor
            // 
            this.Txt_DaishiColor.Name = "Txt_DaishiColor";
            this.Txt_DaishiColor.TabIndex = 73;
            this.Txt_DaishiColor.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_DaishiRightKakko
            // 
            this.Lbl_DaishiRightKakko.Name = "Lbl_DaishiRightKakko";
            this.Lbl_DaishiRightKakko.TabIndex = 74;
            this.Lbl_DaishiRightKakko.AutoSize = true;
            this.Lbl_DaishiRightKakko.Text = "）";
            // 
            // Lbl_OutputTarget
            // 
            this.Lbl_OutputTarget.Name = "Lbl_OutputTarget";
            this.Lbl_OutputTarget.TabIndex = 75;
            this.Lbl_OutputTarget.AutoSize = true;
            this.Lbl_OutputTarget.Text = "出力対象";
            // 
            // Pnl_OutputTarget
            // 
            this.Pnl_OutputTarget.Controls.Add(this.Chk_Unspecified);
            this.Pnl_OutputTarget.Controls.Add(this.Lbl_OutputTargetSlash1);
            this.Pnl_OutputTarget.Controls.Add(this.Chk_Hontai);
            this.Pnl_OutputTarget.Controls.Add(this.Lbl_OutputTargetSlash2);
            this.Pnl_OutputTarget.Controls.Add(this.Chk_Koji);
            this.Pnl_OutputTarget.Controls.Add(this.Lbl_OutputTargetSlash3);
            this.Pnl_OutputTarget.Controls.Add(this.Chk_Hosyu);
            this.Pnl_OutputTarget.Name = "Pnl_OutputTarget";
            this.Pnl_OutputTarget.TabIndex = 76;
            this.Pnl_OutputTarget.AutoSize = true;
            this.Pnl_OutputTarget.WrapContents = false;
            // 
            // Chk_Unspecified
            // 
            this.Chk_Unspecified.Name = "Chk_Unspecified";
            this.Chk_Unspecified.TabIndex = 77;
            this.Chk_Unspecified.AutoSize = true;
            this.Chk_Unspecified.Text = "指定なし";
            // 
            // Lbl_OutputTargetSlash1
            // 
            this.Lbl_OutputTargetSlash1.Name = "Lbl_OutputTargetSlash1";
            this.Lbl_OutputTargetSlash1.TabIndex = 78;
            this.Lbl_OutputTargetSlash1.AutoSize = true;
            this.Lbl_OutputTargetSlash1.Text = "／";
            // 
            // Chk_Hontai
            // 
            this.Chk_Hontai.Name = "Chk_Hontai";
            this.Chk_Hontai.TabIndex = 79;
            this.Chk_Hontai.AutoSize = true;
            this.Chk_Hontai.Text = "本体";
            // 
            // Lbl_OutputTargetSlash2
            // 
            this.Lbl_OutputTargetSlash2.Name = "Lbl_OutputTargetSlash2";
            this.Lbl_OutputTargetSlash2.TabIndex = 80;
            this.Lbl_OutputTargetSlash2.AutoSize = true;
            this.Lbl_OutputTargetSlash2.Text = "／";
            // 
            // Chk_Koji
            // 
            this.Chk_Koji.Name = "Chk_Koji";
            this.Chk_Koji.TabIndex = 81;
            this.Chk_Koji.AutoSize = true;
            this.Chk_Koji.Text = "工事";
            // 
            // Lbl_OutputTargetSlash3
            // 
            this.Lbl_OutputTargetSlash3.Name = "Lbl_OutputTargetSlash3";
            this.Lbl_OutputTargetSlash3.TabIndex = 82;
            this.Lbl_OutputTargetSlash3.AutoSize = true;
            this.Lbl_OutputTargetSlash3.Text = "／";
            // 
            // Chk_Hosyu
            // 
            this.Chk_Hosyu.Name = "Chk_Hosyu";
            this.Chk_Hosyu.TabIndex = 83;
            this.Chk_Hosyu.AutoSize = true;
            this.Chk_Hosyu.Text = "補修";
            // 
            // Lbl_Hyojyunzu
            // 
            this.Lbl_Hyojyunzu.Name = "Lbl_Hyojyunzu";
            this.Lbl_Hyojyunzu.TabIndex = 84;
            this.Lbl_Hyojyunzu.AutoSize = true;
            this.Lbl_Hyojyunzu.Text = "標準図";
            // 
            // Pnl_Hyojunzu
            // 
            this.Pnl_Hyojunzu.Controls.Add(this.Chk_HyojunzuFuyo);
            this.Pnl_Hyojunzu.Controls.Add(this.Lbl_HyojunzuSlash);
            this.Pnl_Hyojunzu.Controls.Add(this.Chk_HyojunzuYo);
            this.Pnl_Hyojunzu.Name = "Pnl_Hyojunzu";
            this.Pnl_Hyojunzu.TabIndex = 85;
            this.Pnl_Hyojunzu.AutoSize = true;
            this.Pnl_Hyojunzu.WrapContents = false;
            // 
            // Chk_HyojunzuFuyo
            // 
            this.Chk_HyojunzuFuyo.Name = "Chk_HyojunzuFuyo";
            this.Chk_HyojunzuFuyo.TabIndex = 86;
            this.Chk_HyojunzuFuyo.AutoSize = true;
            this.Chk_HyojunzuFuyo.Text = "不要";
            // 
            // Lbl_HyojunzuSlash
            // 
            this.Lbl_HyojunzuSlash.Name = "Lbl_HyojunzuSlash";
            this.Lbl_HyojunzuSlash.TabIndex = 87;
            this.Lbl_HyojunzuSlash.AutoSize = true;
            this.Lbl_HyojunzuSlash.Text = "／";
            // 
            // Chk_HyojunzuYo
            // 
            this.Chk_HyojunzuYo.Name = "Chk_HyojunzuYo";
            this.Chk_HyojunzuYo.TabIndex = 88;
            this.Chk_HyojunzuYo.AutoSize = true;
            this.Chk_HyojunzuYo.Text = "要";
            // 
            // Lbl_Douitsu
            // 
            this.Lbl_Douitsu.Name = "Lbl_Douitsu";
            this.Lbl_Douitsu.TabIndex = 89;
            this.Lbl_Douitsu.AutoSize = true;
            this.Lbl_Douitsu.Text = "同一図面";
            // 
            // Pnl_PrintSame
            // 
            this.Pnl_PrintSame.Controls.Add(this.Chk_NoPrintSame);
            this.Pnl_PrintSame.Controls.Add(this.Lbl_SlashPrintSame);
            this.Pnl_PrintSame.Controls.Add(this.Chk_NoPrintSameBOM);
            this.Pnl_PrintSame.Controls.Add(this.Lbl_SlashPrintSame2);
            this.Pnl_PrintSame.Controls.Add(this.Chk_DoPrintSame);
            this.Pnl_PrintSame.Name = "Pnl_PrintSame";
            this.Pnl_PrintSame.TabIndex = 90;
            this.Pnl_PrintSame.AutoSize = true;
            this.Pnl_PrintSame.WrapContents = false;
            // 
            // Chk_NoPrintSame
            // 
            this.Chk_NoPrintSame.Name = "Chk_NoPrintSame";
            this.Chk_NoPrintSame.TabIndex = 91;
            this.Chk_NoPrintSame.AutoSize = true;
            this.Chk_NoPrintSame.Text = "出力しない";
            // 
            // Lbl_SlashPrintSame
            // 
            this.Lbl_SlashPrintSame.Name = "Lbl_SlashPrintSame";
            this.Lbl_SlashPrintSame.TabIndex = 92;
            this.Lbl_SlashPrintSame.AutoSize = true;
            this.Lbl_SlashPrintSame.Text = "／";
            // 
            // Chk_NoPrintSameBOM
            // 
            this.Chk_NoPrintSameBOM.Name = "Chk_NoPrintSameBOM";
            this.Chk_NoPrintSameBOM.TabIndex = 93;
            this.Chk_NoPrintSameBOM.AutoSize = true;
            this.Chk_NoPrintSameBOM.Text = "部品表のみ出力";
            // 
            // Lbl_SlashPrintSame2
            // 
            this.Lbl_SlashPrintSame2.Name = "Lbl_SlashPrintSame2";
            this.Lbl_SlashPrintSame2.TabIndex = 94;
            this.Lbl_SlashPrintSame2.AutoSize = true;
            this.Lbl_SlashPrintSame2.Text = "／";
            // 
            // Chk_DoPrintSame
            // 
            this.Chk_DoPrintSame.Name = "Chk_DoPrintSame";
            this.Chk_DoPrintSame.TabIndex = 95;
            this.Chk_DoPrintSame.AutoSize = true;
            this.Chk_DoPrintSame.Text = "出力する";
            // 
            // Lbl_Nyushukko
            // 
            this.Lbl_Nyushukko.Name = "Lbl_Nyushukko";
            this.Lbl_Nyushukko.TabIndex = 96;
            this.Lbl_Nyushukko.AutoSize = true;
            this.Lbl_Nyushukko.Text = "入出庫";
            // 
            // Pnl_Nyushukko
            // 
            this.Pnl_Nyushukko.Controls.Add(this.Chk_NyushukkoFuyo);
            this.Pnl_Nyushukko.Controls.Add(this.Lbl_NyushukkoSlash);
            this.Pnl_Nyushukko.Controls.Add(this.Chk_Nyuko);
            this.Pnl_Nyushukko.Controls.Add(this.Lbl_NyushukkoSlash2);
            this.Pnl_Nyushukko.Controls.Add(this.Chk_Syukko);
            this.Pnl_Nyushukko.Name = "Pnl_Nyushukko";
            this.Pnl_Nyushukko.TabIndex = 97;
            this.Pnl_Nyushukko.AutoSize = true;
            this.Pnl_Nyushukko.WrapContents = false;
            // 
            // Chk_NyushukkoFuyo
            // 
            this.Chk_NyushukkoFuyo.Name = "Chk_NyushukkoFuyo";
            this.Chk_NyushukkoFuyo.TabIndex = 98;
            this.Chk_NyushukkoFuyo.AutoSize = true;
            this.Chk_NyushukkoFuyo.Text = "不要";
            // 
            // Lbl_NyushukkoSlash
            // 
            this.Lbl_NyushukkoSlash.Name = "Lbl_NyushukkoSlash";
            this.Lbl_NyushukkoSlash.TabIndex = 99;
            this.Lbl_NyushukkoSlash.AutoSize = true;
            this.Lbl_NyushukkoSlash.Text = "／";
            // 
            // Chk_Nyuko
            // 
            this.Chk_Nyuko.Name = "Chk_Nyuko";
            this.Chk_Nyuko.TabIndex = 100;
            this.Chk_Nyuko.AutoSize = true;
            this.Chk_Nyuko.Text = "入庫";
            // 
            // Lbl_NyushukkoSlash2
            // 
            this.Lbl_NyushukkoSlash2.Name = "Lbl_NyushukkoSlash2";
            this.Lbl_NyushukkoSlash2.TabIndex = 101;
            this.Lbl_NyushukkoSlash2.AutoSize = true;
            this.Lbl_NyushukkoSlash2.Text = "／";
            // 
            // Chk_Syukko
            // 
            this.Chk_Syukko.Name = "Chk_Syukko";
            this.Chk_Syukko.TabIndex = 102;
            this.Chk_Syukko.AutoSize = true;
            this.Chk_Syukko.Text = "出庫";
            // 
            // Lbl_Henkyaku
            // 
            this.Lbl_Henkyaku.Name = "Lbl_Henkyaku";
            this.Lbl_Henkyaku.TabIndex = 103;
            this.Lbl_Henkyaku.AutoSize = true;
            this.Lbl_Henkyaku.Text = "返却";
            // 
            // Pnl_Henkyaku
            // 
            this.Pnl_Henkyaku.Controls.Add(this.Chk_HenkyakuFuyo);
            this.Pnl_Henkyaku.Controls.Add(this.Lbl_HenkyakuSlash);
            this.Pnl_Henkyaku.Controls.Add(this.Chk_HenkyakuYo);
            this.Pnl_Henkyaku.Controls.Add(this.Lbl_HenkyakuMessage);
            this.Pnl_Henkyaku.Name = "Pnl_Henkyaku";
            this.Pnl_Henkyaku.TabIndex = 104;
            this.Pnl_Henkyaku.AutoSize = true;
            this.Pnl_Henkyaku.WrapContents = false;
            // 
            // Chk_HenkyakuFuyo
            // 
            this.Chk_HenkyakuFuyo.Name = "Chk_HenkyakuFuyo";
            this.Chk_HenkyakuFuyo.TabIndex = 105;
            this.Chk_HenkyakuFuyo.AutoSize = true;
            this.Chk_HenkyakuFuyo.Text = "不要";
            // 
            // Lbl_HenkyakuSlash
            // 
            this.Lbl_HenkyakuSlash.Name = "Lbl_HenkyakuSlash";
            this.Lbl_HenkyakuSlash.TabIndex = 106;
            this.Lbl_HenkyakuSlash.AutoSize = true;
            this.Lbl_HenkyakuSlash.Text = "／";
            // 
            // Chk_HenkyakuYo
            // 
            this.Chk_HenkyakuYo.Name = "Chk_HenkyakuYo";
            this.Chk_HenkyakuYo.TabIndex = 107;
            this.Chk_HenkyakuYo.AutoSize = true;
            this.Chk_HenkyakuYo.Text = "要";
            // 
            // Lbl_HenkyakuMessage
            // 
            this.Lbl_HenkyakuMessage.Name = "Lbl_HenkyakuMessage";
            this.Lbl_HenkyakuMessage.TabIndex = 108;
            this.Lbl_HenkyakuMessage.AutoSize = true;
            this.Lbl_HenkyakuMessage.Text = "返却が要の場合は返却予定日を入力してください";
            // 
            // Chk_Suetsuke
            // 
            this.Chk_Suetsuke.Name = "Chk_Suetsuke";
            this.Chk_Suetsuke.TabIndex = 109;
            this.Chk_Suetsuke.AutoSize = true;
            this.Chk_Suetsuke.Text = "末付";
            // 
            // Lbl_SuetsukeComment
            // 
            this.Lbl_SuetsukeComment.Name = "Lbl_SuetsukeComment";
            this.Lbl_SuetsukeComment.TabIndex = 110;
            this.Lbl_SuetsukeComment.AutoSize = true;
            this.Lbl_SuetsukeComment.Text = "末付の場合は製本サイズを選択してください";
            // 
            // Chk_Seihon
            // 
            this.Chk_Seihon.Name = "Chk_Seihon";
            this.Chk_Seihon.TabIndex = 111;
            this.Chk_Seihon.AutoSize = true;
            this.Chk_Seihon.Text = "製本";
            // 
            // Pnl_Seihon
            // 
            this.Pnl_Seihon.Controls.Add(this.Chk_CrossSeihon);
            this.Pnl_Seihon.Controls.Add(this.Lbl_SeihonSlash1);
            this.Pnl_Seihon.Controls.Add(this.Chk_SebariSeihon);
            this.Pnl_Seihon.Controls.Add(this.Lbl_SeihonSlash2);
            this.Pnl_Seihon.Controls.Add(this.Chk_Manual);
            this.Pnl_Seihon.Name = "Pnl_Seihon";
            this.Pnl_Seihon.TabIndex = 112;
            this.Pnl_Seihon.AutoSize = true;
            this.Pnl_Seihon.WrapContents = false;
            // 
            // Chk_CrossSeihon
            // 
            this.Chk_CrossSeihon.Name = "Chk_CrossSeihon";
            this.Chk_CrossSeihon.TabIndex = 113;
            this.Chk_CrossSeihon.AutoSize = true;
            this.Chk_CrossSeihon.Text = "クロス製本";
            // 
            // Lbl_SeihonSlash1
            // 
            this.Lbl_SeihonSlash1.Name = "Lbl_SeihonSlash1";
            this.Lbl_SeihonSlash1.TabIndex = 114;
            this.Lbl_SeihonSlash1.AutoSize = true;
            this.Lbl_SeihonSlash1.Text = "／";
            // 
            // Chk_SebariSeihon
            // 
            this.Chk_SebariSeihon.Name = "Chk_SebariSeihon";
            this.Chk_SebariSeihon.TabIndex = 115;
            this.Chk_SebariSeihon.AutoSize = true;
            this.Chk_SebariSeihon.Text = "背貼り製本";
            // 
            // Lbl_SeihonSlash2
            // 
            this.Lbl_SeihonSlash2.Name = "Lbl_SeihonSlash2";
            this.Lbl_SeihonSlash2.TabIndex = 116;
            this.Lbl_SeihonSlash2.AutoSize = true;
            this.Lbl_SeihonSlash2.Text = "／";
            // 
            // Chk_Manual
            // 
            this.Chk_Manual.Name = "Chk_Manual";
            this.Chk_Manual.TabIndex = 117;
            this.Chk_Manual.AutoSize = true;
            this.Chk_Manual.Text = "手作業";
            // 
            // Lbl_SeihonSize
            // 
            this.Lbl_SeihonSize.Name = "Lbl_SeihonSize";
            this.Lbl_SeihonSize.TabIndex = 118;
            this.Lbl_SeihonSize.AutoSize = true;
            this.Lbl_SeihonSize.Text = "製本サイズ";
            // 
            // Pnl_SeihonSize
            // 
            this.Pnl_SeihonSize.Controls.Add(this.Chk_SeihonSizeA1);
            this.Pnl_SeihonSize.Controls.Add(this.Lbl_SeihonSizeSlash1);
            this.Pnl_SeihonSize.Controls.Add(this.Chk_SeihonSizeA2);
            this.Pnl_SeihonSize.Controls.Add(this.Lbl_SeihonSizeSlash2);
            this.Pnl_SeihonSize.Controls.Add(this.Chk_SeihonSizeA3);
            this.Pnl_SeihonSize.Controls.Add(this.Lbl_SeihonSizeSlash3);
            this.Pnl_SeihonSize.Name = "Pnl_SeihonSize";
            this.Pnl_SeihonSize.TabIndex = 119;
            this.Pnl_SeihonSize.AutoSize = true;
            this.Pnl_SeihonSize.WrapContents = false;
            // 
            // Chk_SeihonSizeA1
            // 
            this.Chk_SeihonSizeA1.Name = "Chk_SeihonSizeA1";
            this.Chk_SeihonSizeA1.TabIndex = 120;
            this.Chk_SeihonSizeA1.AutoSize = true;
            this.Chk_SeihonSizeA1.Text = "A1";
            // 
            // Lbl_SeihonSizeSlash1
            // 
            this.Lbl_SeihonSizeSlash1.Name = "Lbl_SeihonSizeSlash1";
            this.Lbl_SeihonSizeSlash1.TabIndex = 121;
            this.Lbl_SeihonSizeSlash1.AutoSize = true;
            this.Lbl_SeihonSizeSlash1.Text = "／";
            // 
            // Chk_SeihonSizeA2
            // 
            this.Chk_SeihonSizeA2.Name = "Chk_SeihonSizeA2";
            this.Chk_SeihonSizeA2.TabIndex = 122;
            this.Chk_SeihonSizeA2.AutoSize = true;
            this.Chk_SeihonSizeA2.Text = "A2";
            // 
            // Lbl_SeihonSizeSlash2
            // 
            this.Lbl_SeihonSizeSlash2.Name = "Lbl_SeihonSizeSlash2";
            this.Lbl_SeihonSizeSlash2.TabIndex = 123;
            this.Lbl_SeihonSizeSlash2.AutoSize = true;
            this.Lbl_SeihonSizeSlash2.Text = "／";
            // 
            // Chk_SeihonSizeA3
            // 
            this.Chk_SeihonSizeA3.Name = "Chk_SeihonSizeA3";
            this.Chk_SeihonSizeA3.TabIndex = 124;
            this.Chk_SeihonSizeA3.AutoSize = true;
            this.Chk_SeihonSizeA3.Text = "A3";
            // 
            // Lbl_SeihonSizeSlash3
            // 
            this.Lbl_SeihonSizeSlash3.Name = "Lbl_SeihonSizeSlash3";
            this.Lbl_SeihonSizeSlash3.TabIndex = 125;
            this.Lbl_SeihonSizeSlash3.AutoSize = true;
            this.Lbl_SeihonSizeSlash3.Text = "／";
            // 
            // Lbl_HyoshiSakusei
            // 
            this.Lbl_HyoshiSakusei.Name = "Lbl_HyoshiSakusei";
            this.Lbl_HyoshiSakusei.TabIndex = 126;
            this.Lbl_HyoshiSakusei.AutoSize = true;
            this.Lbl_HyoshiSakusei.Text = "表紙作成";
            // 
            // Pnl_HyoushiSakusei
            // 
            this.Pnl_HyoushiSakusei.Controls.Add(this.Btn_Sakusei, 0, 0);
            this.Pnl_HyoushiSakusei.Controls.Add(this.Lbl_HyoushiSakusei, 1, 0);
            this.Pnl_HyoushiSakusei.Name = "Pnl_HyoushiSakusei";
            this.Pnl_HyoushiSakusei.TabIndex = 127;
            this.Pnl_HyoushiSakusei.AutoSize = true;
            this.Pnl_HyoushiSakusei.ColumnCount = 2;
            this.Pnl_HyoushiSakusei.RowCount = 1;
            // 
            // Lbl_Stamp
            // 
            this.Lbl_Stamp.Name = "Lbl_Stamp";
            this.Lbl_Stamp.TabIndex = 128;
            this.Lbl_Stamp.AutoSize = true;
            this.Lbl_Stamp.Text = "押印";
            // 
            // Pnl_Stamp
            // 
            this.Pnl_Stamp.Controls.Add(this.Chk_StampDate);
            this.Pnl_Stamp.Controls.Add(this.Lbl_StampSlash1);
            this.Pnl_Stamp.Controls.Add(this.Chk_StampSonae);
            this.Pnl_Stamp.Controls.Add(this.Lbl_StampSlash2);
            this.Pnl_Stamp.Controls.Add(this.Chk_StampCorrection);
            this.Pnl_Stamp.Controls.Add(this.Lbl_StampSlash3);
            this.Pnl_Stamp.Controls.Add(this.Chk_StampReference);
            this.Pnl_Stamp.Controls.Add(this.Lbl_StampSlash4);
            this.Pnl_Stamp.Controls.Add(this.Chk_StampEibun);
            this.Pnl_Stamp.Name = "Pnl_Stamp";
            this.Pnl_Stamp.TabIndex = 129;
            this.Pnl_Stamp.AutoSize = true;
            this.Pnl_Stamp.WrapContents = false;
            // 
            // Chk_StampDate
            // 
            this.Chk_StampDate.Name = "Chk_StampDate";
            this.Chk_StampDate.TabIndex = 130;
            this.Chk_StampDate.AutoSize = true;
            this.Chk_StampDate.Text = "日付";
            // 
            // Lbl_StampSlash1
            // 
            this.Lbl_StampSlash1.Name = "Lbl_StampSlash1";
            this.Lbl_StampSlash1.TabIndex = 131;
            this.Lbl_StampSlash1.AutoSize = true;
            this.Lbl_StampSlash1.Text = "／";
            // 
            // Chk_StampSonae
            // 
            this.Chk_StampSonae.Name = "Chk_StampSonae";
            this.Chk_StampSonae.TabIndex = 132;
            this.Chk_StampSonae.AutoSize = true;
            this.Chk_StampSonae.Text = "備";
            // 
            // Lbl_StampSlash2
            // 
            this.Lbl_StampSlash2.Name = "Lbl_StampSlash2";
            this.Lbl_StampSlash2.TabIndex = 133;
            this.Lbl_StampSlash2.AutoSize = true;
            this.Lbl_StampSlash2.Text = "／";
            // 
            // Chk_StampCorrection
            // 
            this.Chk_StampCorrection.Name = "Chk_StampCorrection";
            this.Chk_StampCorrection.TabIndex = 134;
            this.Chk_StampCorrection.AutoSize = true;
            this.Chk_StampCorrection.Text = "訂";
            // 
            // Lbl_StampSlash3
            // 
            this.Lbl_StampSlash3.Name = "Lbl_StampSlash3";
            this.Lbl_StampSlash3.TabIndex = 135;
            this.Lbl_StampSlash3.AutoSize = true;
            this.Lbl_StampSlash3.Text = "／";
            // 
            // Chk_StampReference
            // 
            this.Chk_StampReference.Name = "Chk_StampReference";
            this.Chk_StampReference.TabIndex = 136;
            this.Chk_StampReference.AutoSize = true;
            this.Chk_StampReference.Text = "参考";
            // 
            // Lbl_StampSlash4
            // 
            this.Lbl_StampSlash4.Name = "Lbl_StampSlash4";
            this.Lbl_StampSlash4.TabIndex = 137;
            this.Lbl_StampSlash4.AutoSize = true;
            this.Lbl_StampSlash4.Text = "／";
            // 
            // Chk_StampEibun
            // 
            this.Chk_StampEibun.Name = "Chk_StampEibun";
            this.Chk_StampEibun.TabIndex = 138;
            this.Chk_StampEibun.AutoSize = true;
            this.Chk_StampEibun.Text = "英文";
            // 
            // Lbl_InsatsuyoshiSize
            // 
            this.Lbl_InsatsuyoshiSize.Name = "Lbl_InsatsuyoshiSize";
            this.Lbl_InsatsuyoshiSize.TabIndex = 139;
            this.Lbl_InsatsuyoshiSize.AutoSize = true;
            this.Lbl_InsatsuyoshiSize.Text = "印刷用紙サイズ";
            // 
            // Pnl_SizeColumn
            // 
            this.Pnl_SizeColumn.Controls.Add(this.Lbl_ColumnA1, 0, 0);
            this.Pnl_SizeColumn.Controls.Add(this.Lbl_MoveRightA1, 1, 0);
            this.Pnl_SizeColumn.Controls.Add(this.Lbl_ColumnA2, 2, 0);
            this.Pnl_SizeColumn.Controls.Add(this.Lbl_MoveRightA2, 3, 0);
            this.Pnl_SizeColumn.Controls.Add(this.Lbl_ColumnA3, 4, 0);
            this.Pnl_SizeColumn.Controls.Add(this.Lbl_MoveRightA3, 5, 0);
            this.Pnl_SizeColumn.Controls.Add(this.Lbl_ColumnA4, 6, 0);
            this.Pnl_SizeColumn.Controls.Add(this.Lbl_MoveRightA4, 7, 0);
            this.Pnl_SizeColumn.Name = "Pnl_SizeColumn";
            this.Pnl_SizeColumn.TabIndex = 140;
            this.Pnl_SizeColumn.AutoSize = true;
            this.Pnl_SizeColumn.ColumnCount = 8;
            this.Pnl_SizeColumn.RowCount = 1;
            // 
            // Pnl_SizeRow
            // 
            this.Pnl_SizeRow.Controls.Add(this.Lbl_RowA1, 0, 0);
            this.Pnl_SizeRow.Controls.Add(this.Lbl_RowA2, 0, 1);
            this.Pnl_SizeRow.Controls.Add(this.Lbl_RowA3, 0, 2);
            this.Pnl_SizeRow.Controls.Add(this.Lbl_RowA4, 0, 3);
            this.Pnl_SizeRow.Name = "Pnl_SizeRow";
            this.Pnl_SizeRow.TabIndex = 141;
            this.Pnl_SizeRow.AutoSize = true;
            this.Pnl_SizeRow.ColumnCount = 1;
            this.Pnl_SizeRow.RowCount = 4;
            // 
            // Pnl_PrintPaperSize
            // 
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA1toA1, 0, 0);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA1toA2, 1, 0);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA1toA3, 2, 0);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA1toA4, 3, 0);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA2toA1, 0, 1);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA2toA2, 1, 1);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA2toA3, 2, 1);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA2toA4, 3, 1);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA3toA1, 0, 2);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA3toA2, 1, 2);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA3toA3, 2, 2);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA3toA4, 3, 2);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA4toA1, 0, 3);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA4toA2, 1, 3);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA4toA3, 2, 3);
            this.Pnl_PrintPaperSize.Controls.Add(this.Chk_PrintPaperSizeA4toA4, 3, 3);
            this.Pnl_PrintPaperSize.Name = "Pnl_PrintPaperSize";
            this.Pnl_PrintPaperSize.TabIndex = 142;
            this.Pnl_PrintPaperSize.AutoSize = true;
            this.Pnl_PrintPaperSize.ColumnCount = 4;
            this.Pnl_PrintPaperSize.RowCount = 4;
            // 
            // Lbl_DeliveryDate
            // 
            this.Lbl_DeliveryDate.Name = "Lbl_DeliveryDate";
            this.Lbl_DeliveryDate.TabIndex = 143;
            this.Lbl_DeliveryDate.AutoSize = true;
            this.Lbl_DeliveryDate.Text = "希望納期";
            // 
            // Txt_DeliveryTime
            // 
            this.Txt_DeliveryTime.Name = "Txt_DeliveryTime";
            this.Txt_DeliveryTime.TabIndex = 144;
            this.Txt_DeliveryTime.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_Bikou
            // 
            this.Lbl_Bikou.Name = "Lbl_Bikou";
            this.Lbl_Bikou.TabIndex = 145;
            this.Lbl_Bikou.AutoSize = true;
            this.Lbl_Bikou.Text = "備考";
            // 
            // Txt_Bikou
            // 
            this.Txt_Bikou.Name = "Txt_Bikou";
            this.Txt_Bikou.TabIndex = 146;
            this.Txt_Bikou.Size = new System.Drawing.Size(500, 46);
            this.Txt_Bikou.Multiline = true;
            // 
            // Lbl_FeeEtc
            // 
            this.Lbl_FeeEtc.Name = "Lbl_FeeEtc";
            this.Lbl_FeeEtc.TabIndex = 147;
            this.Lbl_FeeEtc.AutoSize = true;
            this.Lbl_FeeEtc.Text = "手数料等";
            // 
            // Txt_FeeEtc
            // 
            this.Txt_FeeEtc.Name = "Txt_FeeEtc";
            this.Txt_FeeEtc.TabIndex = 148;
            this.Txt_FeeEtc.Size = new System.Drawing.Size(120, 23);
            // 
            // Btn_Sakusei
            // 
            this.Btn_Sakusei.Name = "Btn_Sakusei";
            this.Btn_Sakusei.TabIndex = 149;
            this.Btn_Sakusei.Text = "作成";
            this.Btn_Sakusei.Size = new System.Drawing.Size(110, 28);
            // 
            // Lbl_HyoushiSakusei
            // 
            this.Lbl_HyoushiSakusei.Name = "Lbl_HyoushiSakusei";
            this.Lbl_HyoushiSakusei.TabIndex = 150;
            this.Lbl_HyoushiSakusei.AutoSize = true;
            this.Lbl_HyoushiSakusei.Text = "";
            // 
            // Lbl_ColumnA1
            // 
            this.Lbl_ColumnA1.Name = "Lbl_ColumnA1";
            this.Lbl_ColumnA1.TabIndex = 151;
            this.Lbl_ColumnA1.AutoSize = true;
            this.Lbl_ColumnA1.Text = "A1";
            // 
            // Lbl_MoveRightA1
            // 
            this.Lbl_MoveRightA1.Name = "Lbl_MoveRightA1";
            this.Lbl_MoveRightA1.TabIndex = 152;
            this.Lbl_MoveRightA1.AutoSize = true;
            this.Lbl_MoveRightA1.Text = "→";
            // 
            // Lbl_RowA1
            // 
            this.Lbl_RowA1.Name = "Lbl_RowA1";
            this.Lbl_RowA1.TabIndex = 153;
            this.Lbl_RowA1.AutoSize = true;
            this.Lbl_RowA1.Text = "A1";
            // 
            // Chk_PrintPaperSizeA1toA1
            // 
            this.Chk_PrintPaperSizeA1toA1.Name = "Chk_PrintPaperSizeA1toA1";
            this.Chk_PrintPaperSizeA1toA1.TabIndex = 154;
            this.Chk_PrintPaperSizeA1toA1.AutoSize = true;
            this.Chk_PrintPaperSizeA1toA1.Text = "A1→A1";
            // 
            // Chk_PrintPaperSizeA1toA2
            // 
            this.Chk_PrintPaperSizeA1toA2.Name = "Chk_PrintPaperSizeA1toA2";
            this.Chk_PrintPaperSizeA1toA2.TabIndex = 155;
            this.Chk_PrintPaperSizeA1toA2.AutoSize = true;
            this.Chk_PrintPaperSizeA1toA2.Text = "A1→A2";
            // 
            // Chk_PrintPaperSizeA1toA3
            // 
            this.Chk_PrintPaperSizeA1toA3.Name = "Chk_PrintPaperSizeA1toA3";
            this.Chk_PrintPaperSizeA1toA3.TabIndex = 156;
            this.Chk_PrintPaperSizeA1toA3.AutoSize = true;
            this.Chk_PrintPaperSizeA1toA3.Text = "A1→A3";
            // 
            // Chk_PrintPaperSizeA1toA4
            // 
            this.Chk_PrintPaperSizeA1toA4.Name = "Chk_PrintPaperSizeA1toA4";
            this.Chk_PrintPaperSizeA1toA4.TabIndex = 157;
            this.Chk_PrintPaperSizeA1toA4.AutoSize = true;
            this.Chk_PrintPaperSizeA1toA4.Text = "A1→A4";
            // 
            // Lbl_ColumnA2
            // 
            this.Lbl_ColumnA2.Name = "Lbl_ColumnA2";
            this.Lbl_ColumnA2.TabIndex = 158;
            this.Lbl_ColumnA2.AutoSize = true;
            this.Lbl_ColumnA2.Text = "A2";
            // 
            // Lbl_MoveRightA2
            // 
            this.Lbl_MoveRightA2.Name = "Lbl_MoveRightA2";
            this.Lbl_MoveRightA2.TabIndex = 159;
            this.Lbl_MoveRightA2.AutoSize = true;
            this.Lbl_MoveRightA2.Text = "→";
            // 
            // Lbl_RowA2
            // 
            this.Lbl_RowA2.Name = "Lbl_RowA2";
            this.Lbl_RowA2.TabIndex = 160;
            this.Lbl_RowA2.AutoSize = true;
            this.Lbl_RowA2.Text = "A2";
            // 
            // Chk_PrintPaperSizeA2toA1
            // 
            this.Chk_PrintPaperSizeA2toA1.Name = "Chk_PrintPaperSizeA2toA1";
            this.Chk_PrintPaperSizeA2toA1.TabIndex = 161;
            this.Chk_PrintPaperSizeA2toA1.AutoSize = true;
            this.Chk_PrintPaperSizeA2toA1.Text = "A2→A1";
            // 
            // Chk_PrintPaperSizeA2toA2
            // 
            this.Chk_PrintPaperSizeA2toA2.Name = "Chk_PrintPaperSizeA2toA2";
            this.Chk_PrintPaperSizeA2toA2.TabIndex = 162;
            this.Chk_PrintPaperSizeA2toA2.AutoSize = true;
            this.Chk_PrintPaperSizeA2toA2.Text = "A2→A2";
            // 
            // Chk_PrintPaperSizeA2toA3
            // 
            this.Chk_PrintPaperSizeA2toA3.Name = "Chk_PrintPaperSizeA2toA3";
            this.Chk_PrintPaperSizeA2toA3.TabIndex = 163;
            this.Chk_PrintPaperSizeA2toA3.AutoSize = true;
            this.Chk_PrintPaperSizeA2toA3.Text = "A2→A3";
            // 
            // Chk_PrintPaperSizeA2toA4
            // 
            this.Chk_PrintPaperSizeA2toA4.Name = "Chk_PrintPaperSizeA2toA4";
            this.Chk_PrintPaperSizeA2toA4.TabIndex = 164;
            this.Chk_PrintPaperSizeA2toA4.AutoSize = true;
            this.Chk_PrintPaperSizeA2toA4.Text = "A2→A4";
            // 
            // Lbl_ColumnA3
            // 
            this.Lbl_ColumnA3.Name = "Lbl_ColumnA3";
            this.Lbl_ColumnA3.TabIndex = 165;
            this.Lbl_ColumnA3.AutoSize = true;
            this.Lbl_ColumnA3.Text = "A3";
            // 
            // Lbl_MoveRightA3
            // 
            this.Lbl_MoveRightA3.Name = "Lbl_MoveRightA3";
            this.Lbl_MoveRightA3.TabIndex = 166;
            this.Lbl_MoveRightA3.AutoSize = true;
            this.Lbl_MoveRightA3.Text = "→";
            // 
            // Lbl_RowA3
            // 
            this.Lbl_RowA3.Name = "Lbl_RowA3";
            this.Lbl_RowA3.TabIndex = 167;
            this.Lbl_RowA3.AutoSize = true;
            this.Lbl_RowA3.Text = "A3";
            // 
            // Chk_PrintPaperSizeA3toA1
            // 
            this.Chk_PrintPaperSizeA3toA1.Name = "Chk_PrintPaperSizeA3toA1";
            this.Chk_PrintPaperSizeA3toA1.TabIndex = 168;
            this.Chk_PrintPaperSizeA3toA1.AutoSize = true;
            this.Chk_PrintPaperSizeA3toA1.Text = "A3→A1";
            // 
            // Chk_PrintPaperSizeA3toA2
            // 
            this.Chk_PrintPaperSizeA3toA2.Name = "Chk_PrintPaperSizeA3toA2";
            this.Chk_PrintPaperSizeA3toA2.TabIndex = 169;
            this.Chk_PrintPaperSizeA3toA2.AutoSize = true;
            this.Chk_PrintPaperSizeA3toA2.Text = "A3→A2";
            // 
            // Chk_PrintPaperSizeA3toA3
            // 
            this.Chk_PrintPaperSizeA3toA3.Name = "Chk_PrintPaperSizeA3toA3";
            this.Chk_PrintPaperSizeA3toA3.TabIndex = 170;
            this.Chk_PrintPaperSizeA3toA3.AutoSize = true;
            this.Chk_PrintPaperSizeA3toA3.Text = "A3→A3";
            // 
            // Chk_PrintPaperSizeA3toA4
            // 
            this.Chk_PrintPaperSizeA3toA4.Name = "Chk_PrintPaperSizeA3toA4";
            this.Chk_PrintPaperSizeA3toA4.TabIndex = 171;
            this.Chk_PrintPaperSizeA3toA4.AutoSize = true;
            this.Chk_PrintPaperSizeA3toA4.Text = "A3→A4";
            // 
            // Lbl_ColumnA4
            // 
            this.Lbl_ColumnA4.Name = "Lbl_ColumnA4";
            this.Lbl_ColumnA4.TabIndex = 172;
            this.Lbl_ColumnA4.AutoSize = true;
            this.Lbl_ColumnA4.Text = "A4";
            // 
            // Lbl_MoveRightA4
            // 
            this.Lbl_MoveRightA4.Name = "Lbl_MoveRightA4";
            this.Lbl_MoveRightA4.TabIndex = 173;
            this.Lbl_MoveRightA4.AutoSize = true;
            this.Lbl_MoveRightA4.Text = "→";
            // 
            // Lbl_RowA4
            // 
            this.Lbl_RowA4.Name = "Lbl_RowA4";
            this.Lbl_RowA4.TabIndex = 174;
            this.Lbl_RowA4.AutoSize = true;
            this.Lbl_RowA4.Text = "A4";
            // 
            // Chk_PrintPaperSizeA4toA1
            // 
            this.Chk_PrintPaperSizeA4toA1.Name = "Chk_PrintPaperSizeA4toA1";
            this.Chk_PrintPaperSizeA4toA1.TabIndex = 175;
            this.Chk_PrintPaperSizeA4toA1.AutoSize = true;
            this.Chk_PrintPaperSizeA4toA1.Text = "A4→A1";
            // 
            // Chk_PrintPaperSizeA4toA2
            // 
            this.Chk_PrintPaperSizeA4toA2.Name = "Chk_PrintPaperSizeA4toA2";
            this.Chk_PrintPaperSizeA4toA2.TabIndex = 176;
            this.Chk_PrintPaperSizeA4toA2.AutoSize = true;
            this.Chk_PrintPaperSizeA4toA2.Text = "A4→A2";
            // 
            // Chk_PrintPaperSizeA4toA3
            // 
            this.Chk_PrintPaperSizeA4toA3.Name = "Chk_PrintPaperSizeA4toA3";
            this.Chk_PrintPaperSizeA4toA3.TabIndex = 177;
            this.Chk_PrintPaperSizeA4toA3.AutoSize = true;
            this.Chk_PrintPaperSizeA4toA3.Text = "A4→A3";
            // 
            // Chk_PrintPaperSizeA4toA4
            // 
            this.Chk_PrintPaperSizeA4toA4.Name = "Chk_PrintPaperSizeA4toA4";
            this.Chk_PrintPaperSizeA4toA4.TabIndex = 178;
            this.Chk_PrintPaperSizeA4toA4.AutoSize = true;
            this.Chk_PrintPaperSizeA4toA4.Text = "A4→A4";
            // 
            // Pnl_SettingInfo
            // 
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoPaperTitle, 0, 0);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoPaperValue, 1, 0);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoOriTitle, 0, 1);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoOriValue, 1, 1);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoHodomeTitle, 0, 2);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoHodomeValue, 1, 2);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoAnaAkeTitle, 0, 3);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoAnaAkeValue, 1, 3);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoDaishiTitle, 0, 4);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoDaishiValue, 1, 4);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoBuhinhyoTitle, 0, 5);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoBuhinhyoValue, 1, 5);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoHyojyunzuTitle, 0, 6);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoHyojyunzuValue, 1, 6);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoDouitsuTitle, 0, 7);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoDouitsuValue, 1, 7);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoNyusyukoTitle, 0, 8);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoNyusyukoValue, 1, 8);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoHenkyakuTitle, 0, 9);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoHenkyakuValue, 1, 9);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoSuetsukeTitle, 0, 10);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoSuetsukeValue, 1, 10);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoSeihonShuruiTitle, 0, 11);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoSeihonShuruiValue, 1, 11);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoSeihonSizeTitle, 0, 12);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoSeihonSizeValue, 1, 12);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoPaperSizeTitle, 0, 13);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoPaperSizeValue, 1, 13);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoStampTitle, 0, 14);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoStampValue, 1, 14);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoColorTitle, 0, 15);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoColorValue, 1, 15);
            this.Pnl_SettingInfo.Name = "Pnl_SettingInfo";
            this.Pnl_SettingInfo.TabIndex = 179;
            this.Pnl_SettingInfo.AutoSize = true;
            this.Pnl_SettingInfo.ColumnCount = 2;
            this.Pnl_SettingInfo.RowCount = 16;
            this.Pnl_SettingInfo.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            // 
            // Lbl_InfoPaperTitle
            // 
            this.Lbl_InfoPaperTitle.Name = "Lbl_InfoPaperTitle";
            this.Lbl_InfoPaperTitle.TabIndex = 180;
            this.Lbl_InfoPaperTitle.AutoSize = true;
            this.Lbl_InfoPaperTitle.Text = "用紙";
            // 
            // Lbl_InfoPaperValue
            // 
            this.Lbl_InfoPaperValue.Name = "Lbl_InfoPaperValue";
            this.Lbl_InfoPaperValue.TabIndex = 181;
            this.Lbl_InfoPaperValue.AutoSize = true;
            this.Lbl_InfoPaperValue.Text = "";
            // 
            // Lbl_InfoOriTitle
            // 
            this.Lbl_InfoOriTitle.Name = "Lbl_InfoOriTitle";
            this.Lbl_InfoOriTitle.TabIndex = 182;
            this.Lbl_InfoOriTitle.AutoSize = true;
            this.Lbl_InfoOriTitle.Text = "折り";
            // 
            // Lbl_InfoOriValue
            // 
            this.Lbl_InfoOriValue.Name = "Lbl_InfoOriValue";
            this.Lbl_InfoOriValue.TabIndex = 183;
            this.Lbl_InfoOriValue.AutoSize = true;
            this.Lbl_InfoOriValue.Text = "";
            // 
            // Lbl_InfoHodomeTitle
            // 
            this.Lbl_InfoHodomeTitle.Name = "Lbl_InfoHodomeTitle";
            this.Lbl_InfoHodomeTitle.TabIndex = 184;
            this.Lbl_InfoHodomeTitle.AutoSize = true;
            this.Lbl_InfoHodomeTitle.Text = "穂留め";
            // 
            // Lbl_InfoHodomeValue
            // 
            this.Lbl_InfoHodomeValue.Name = "Lbl_InfoHodomeValue";
            this.Lbl_InfoHodomeValue.TabIndex = 185;
            this.Lbl_InfoHodomeValue.AutoSize = true;
            this.Lbl_InfoHodomeValue.Text = "";
            // 
            // Lbl_InfoAnaAkeTitle
            // 
            this.Lbl_InfoAnaAkeTitle.Name = "Lbl_InfoAnaAkeTitle";
            this.Lbl_InfoAnaAkeTitle.TabIndex = 186;
            this.Lbl_InfoAnaAkeTitle.AutoSize = true;
            this.Lbl_InfoAnaAkeTitle.Text = "穴開け";
            // 
            // Lbl_InfoAnaAkeValue
            // 
            this.Lbl_InfoAnaAkeValue.Name = "Lbl_InfoAnaAkeValue";
            this.Lbl_InfoAnaAkeValue.TabIndex = 187;
            this.Lbl_InfoAnaAkeValue.AutoSize = true;
            this.Lbl_InfoAnaAkeValue.Text = "";
            // 
            // Lbl_InfoDaishiTitle
            // 
            this.Lbl_InfoDaishiTitle.Name = "Lbl_InfoDaishiTitle";
            this.Lbl_InfoDaishiTitle.TabIndex = 188;
            this.Lbl_InfoDaishiTitle.AutoSize = true;
            this.Lbl_InfoDaishiTitle.Text = "台紙";
            // 
            // Lbl_InfoDaishiValue
            // 
            this.Lbl_InfoDaishiValue.Name = "Lbl_InfoDaishiValue";
            this.Lbl_InfoDaishiValue.TabIndex = 189;
            this.Lbl_InfoDaishiValue.AutoSize = true;
            this.Lbl_InfoDaishiValue.Text = "";
            // 
            // Lbl_InfoBuhinhyoTitle
            // 
            this.Lbl_InfoBuhinhyoTitle.Name = "Lbl_InfoBuhinhyoTitle";
            this.Lbl_InfoBuhinhyoTitle.TabIndex = 190;
            this.Lbl_InfoBuhinhyoTitle.AutoSize = true;
            this.Lbl_InfoBuhinhyoTitle.Text = "部品表";
            // 
            // Lbl_InfoBuhinhyoValue
            // 
            this.Lbl_InfoBuhinhyoValue.Name = "Lbl_InfoBuhinhyoValue";
            this.Lbl_InfoBuhinhyoValue.TabIndex = 191;
            this.Lbl_InfoBuhinhyoValue.AutoSize = true;
            this.Lbl_InfoBuhinhyoValue.Text = "";
            // 
            // Lbl_InfoHyojyunzuTitle
            // 
            this.Lbl_InfoHyojyunzuTitle.Name = "Lbl_InfoHyojyunzuTitle";
            this.Lbl_InfoHyojyunzuTitle.TabIndex = 192;
            this.Lbl_InfoHyojyunzuTitle.AutoSize = true;
            this.Lbl_InfoHyojyunzuTitle.Text = "標準図";
            // 
            // Lbl_InfoHyojyunzuValue
            // 
            this.Lbl_InfoHyojyunzuValue.Name = "Lbl_InfoHyojyunzuValue";
            this.Lbl_InfoHyojyunzuValue.TabIndex = 193;
            this.Lbl_InfoHyojyunzuValue.AutoSize = true;
            this.Lbl_InfoHyojyunzuValue.Text = "";
            // 
            // Lbl_InfoDouitsuTitle
            // 
            this.Lbl_InfoDouitsuTitle.Name = "Lbl_InfoDouitsuTitle";
            this.Lbl_InfoDouitsuTitle.TabIndex = 194;
            this.Lbl_InfoDouitsuTitle.AutoSize = true;
            this.Lbl_InfoDouitsuTitle.Text = "同一図面";
            // 
            // Lbl_InfoDouitsuValue
            // 
            this.Lbl_InfoDouitsuValue.Name = "Lbl_InfoDouitsuValue";
            this.Lbl_InfoDouitsuValue.TabIndex = 195;
            this.Lbl_InfoDouitsuValue.AutoSize = true;
            this.Lbl_InfoDouitsuValue.Text = "";
            // 
            // Lbl_InfoNyusyukoTitle
            // 
            this.Lbl_InfoNyusyukoTitle.Name = "Lbl_InfoNyusyukoTitle";
            this.Lbl_InfoNyusyukoTitle.TabIndex = 196;
            this.Lbl_InfoNyusyukoTitle.AutoSize = true;
            this.Lbl_InfoNyusyukoTitle.Text = "入出庫";
            // 
            // Lbl_InfoNyusyukoValue
            // 
            this.Lbl_InfoNyusyukoValue.Name = "Lbl_InfoNyusyukoValue";
            this.Lbl_InfoNyusyukoValue.TabIndex = 197;
            this.Lbl_InfoNyusyukoValue.AutoSize = true;
            this.Lbl_InfoNyusyukoValue.Text = "";
            // 
            // Lbl_InfoHenkyakuTitle
            // 
            this.Lbl_InfoHenkyakuTitle.Name = "Lbl_InfoHenkyakuTitle";
            this.Lbl_InfoHenkyakuTitle.TabIndex = 198;
            this.Lbl_InfoHenkyakuTitle.AutoSize = true;
            this.Lbl_InfoHenkyakuTitle.Text = "返却";
            // 
            // Lbl_InfoHenkyakuValue
            // 
            this.Lbl_InfoHenkyakuValue.Name = "Lbl_InfoHenkyakuValue";
            this.Lbl_InfoHenkyakuValue.TabIndex = 199;
            this.Lbl_InfoHenkyakuValue.AutoSize = true;
            this.Lbl_InfoHenkyakuValue.Text = "";
            // 
            // Lbl_InfoSuetsukeTitle
            // 
            this.Lbl_InfoSuetsukeTitle.Name = "Lbl_InfoSuetsukeTitle";
            this.Lbl_InfoSuetsukeTitle.TabIndex = 200;
            this.Lbl_InfoSuetsukeTitle.AutoSize = true;
            this.Lbl_InfoSuetsukeTitle.Text = "末付";
            // 
            // Lbl_InfoSuetsukeValue
            // 
            this.Lbl_InfoSuetsukeValue.Name = "Lbl_InfoSuetsukeValue";
            this.Lbl_InfoSuetsukeValue.TabIndex = 201;
            this.Lbl_InfoSuetsukeValue.AutoSize = true;
            this.Lbl_InfoSuetsukeValue.Text = "";
            // 
            // Lbl_InfoSeihonShuruiTitle
            // 
            this.Lbl_InfoSeihonShuruiTitle.Name = "Lbl_InfoSeihonShuruiTitle";
            this.Lbl_InfoSeihonShuruiTitle.TabIndex = 202;
            this.Lbl_InfoSeihonShuruiTitle.AutoSize = true;
            this.Lbl_InfoSeihonShuruiTitle.Text = "製本種類";
            // 
            // Lbl_InfoSeihonShuruiValue
            // 
            this.Lbl_InfoSeihonShuruiValue.Name = "Lbl_InfoSeihonShuruiValue";
            this.Lbl_InfoSeihonShuruiValue.TabIndex = 203;
            this.Lbl_InfoSeihonShuruiValue.AutoSize = true;
            this.Lbl_InfoSeihonShuruiValue.Text = "";
            // 
            // Lbl_InfoSeihonSizeTitle
            // 
            this.Lbl_InfoSeihonSizeTitle.Name = "Lbl_InfoSeihonSizeTitle";
            this.Lbl_InfoSeihonSizeTitle.TabIndex = 204;
            this.Lbl_InfoSeihonSizeTitle.AutoSize = true;
            this.Lbl_InfoSeihonSizeTitle.Text = "製本サイズ";
            // 
            // Lbl_InfoSeihonSizeValue
            // 
            this.Lbl_InfoSeihonSizeValue.Name = "Lbl_InfoSeihonSizeValue";
            this.Lbl_InfoSeihonSizeValue.TabIndex = 205;
            this.Lbl_InfoSeihonSizeValue.AutoSize = true;
            this.Lbl_InfoSeihonSizeValue.Text = "";
            // 
            // Lbl_InfoPaperSizeTitle
            // 
            this.Lbl_InfoPaperSizeTitle.Name = "Lbl_InfoPaperSizeTitle";
            this.Lbl_InfoPaperSizeTitle.TabIndex = 206;
            this.Lbl_InfoPaperSizeTitle.AutoSize = true;
            this.Lbl_InfoPaperSizeTitle.Text = "出力サイズ";
            // 
            // Lbl_InfoPaperSizeValue
            // 
            this.Lbl_InfoPaperSizeValue.Name = "Lbl_InfoPaperSizeValue";
            this.Lbl_InfoPaperSizeValue.TabIndex = 207;
            this.Lbl_InfoPaperSizeValue.AutoSize = true;
            this.Lbl_InfoPaperSizeValue.Text = "";
            // 
            // Lbl_InfoStampTitle
            // 
            this.Lbl_InfoStampTitle.Name = "Lbl_InfoStampTitle";
            this.Lbl_InfoStampTitle.TabIndex = 208;
            this.Lbl_InfoStampTitle.AutoSize = true;
            this.Lbl_InfoStampTitle.Text = "押印";
            // 
            // Lbl_InfoStampValue
            // 
            this.Lbl_InfoStampValue.Name = "Lbl_InfoStampValue";
            this.Lbl_InfoStampValue.TabIndex = 209;
            this.Lbl_InfoStampValue.AutoSize = true;
            this.Lbl_InfoStampValue.Text = "";
            // 
            // Lbl_InfoColorTitle
            // 
            this.Lbl_InfoColorTitle.Name = "Lbl_InfoColorTitle";
            this.Lbl_InfoColorTitle.TabIndex = 210;
            this.Lbl_InfoColorTitle.AutoSize = true;
            this.Lbl_InfoColorTitle.Text = "台紙色";
            // 
            // Lbl_InfoColorValue
            // 
            this.Lbl_InfoColorValue.Name = "Lbl_InfoColorValue";
            this.Lbl_InfoColorValue.TabIndex = 211;
            this.Lbl_InfoColorValue.AutoSize = true;
            this.Lbl_InfoColorValue.Text = "";
            // 
            // Lbl_Busu
            // 
            this.Lbl_Busu.Name = "Lbl_Busu";
            this.Lbl_Busu.TabIndex = 212;
            this.Lbl_Busu.AutoSize = true;
            this.Lbl_Busu.Text = "部数";
            // 
            // Lbl_MeisaiPrintBusu
            // 
            this.Lbl_MeisaiPrintBusu.Name = "Lbl_MeisaiPrintBusu";
            this.Lbl_MeisaiPrintBusu.TabIndex = 213;
            this.Lbl_MeisaiPrintBusu.AutoSize = true;
            this.Lbl_MeisaiPrintBusu.Text = "全体";
            // 
            // Txt_BusuAll
            // 
            this.Txt_BusuAll.Name = "Txt_BusuAll";
            this.Txt_BusuAll.TabIndex = 214;
            this.Txt_BusuAll.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_MeisaiBusuMeisai
            // 
            this.Lbl_MeisaiBusuMeisai.Name = "Lbl_MeisaiBusuMeisai";
            this.Lbl_MeisaiBusuMeisai.TabIndex = 215;
            this.Lbl_MeisaiBusuMeisai.AutoSize = true;
            this.Lbl_MeisaiBusuMeisai.Text = "部";
            // 
            // Lbl_MeisaiPrintBusu_A1
            // 
            this.Lbl_MeisaiPrintBusu_A1.Name = "Lbl_MeisaiPrintBusu_A1";
            this.Lbl_MeisaiPrintBusu_A1.TabIndex = 216;
            this.Lbl_MeisaiPrintBusu_A1.AutoSize = true;
            this.Lbl_MeisaiPrintBusu_A1.Text = "A1";
            // 
            // Txt_BusuAll_A1
            // 
            this.Txt_BusuAll_A1.Name = "Txt_BusuAll_A1";
            this.Txt_BusuAll_A1.TabIndex = 217;
            this.Txt_BusuAll_A1.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_MeisaiPrintBusu_A2
            // 
            this.Lbl_MeisaiPrintBusu_A2.Name = "Lbl_MeisaiPrintBusu_A2";
            this.Lbl_MeisaiPrintBusu_A2.TabIndex = 218;
            this.Lbl_MeisaiPrintBusu_A2.AutoSize = true;
            this.Lbl_MeisaiPrintBusu_A2.Text = "A2";
            // 
            // Txt_BusuAll_A2
            // 
            this.Txt_BusuAll_A2.Name = "Txt_BusuAll_A2";
            this.Txt_BusuAll_A2.TabIndex = 219;
            this.Txt_BusuAll_A2.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_MeisaiPrintBusu_A3
            // 
            this.Lbl_MeisaiPrintBusu_A3.Name = "Lbl_MeisaiPrintBusu_A3";
            this.Lbl_MeisaiPrintBusu_A3.TabIndex = 220;
            this.Lbl_MeisaiPrintBusu_A3.AutoSize = true;
            this.Lbl_MeisaiPrintBusu_A3.Text = "A3";
            // 
            // Txt_BusuAll_A3
            // 
            this.Txt_BusuAll_A3.Name = "Txt_BusuAll_A3";
            this.Txt_BusuAll_A3.TabIndex = 221;
            this.Txt_BusuAll_A3.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_MeisaiPrintBusu_A4
            // 
            this.Lbl_MeisaiPrintBusu_A4.Name = "Lbl_MeisaiPrintBusu_A4";
            this.Lbl_MeisaiPrintBusu_A4.TabIndex = 222;
            this.Lbl_MeisaiPrintBusu_A4.AutoSize = true;
            this.Lbl_MeisaiPrintBusu_A4.Text = "A4";
            // 
            // Txt_BusuAll_A4
            // 
            this.Txt_BusuAll_A4.Name = "Txt_BusuAll_A4";
            this.Txt_BusuAll_A4.TabIndex = 223;
            this.Txt_BusuAll_A4.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_ShijishoPrintBusu
            // 
            this.Lbl_ShijishoPrintBusu.Name = "Lbl_ShijishoPrintBusu";
            this.Lbl_ShijishoPrintBusu.TabIndex = 224;
            this.Lbl_ShijishoPrintBusu.AutoSize = true;
            this.Lbl_ShijishoPrintBusu.Text = "指示書";
            // 
            // Txt_BusuShijisho
            // 
            this.Txt_BusuShijisho.Name = "Txt_BusuShijisho";
            this.Txt_BusuShijisho.TabIndex = 225;
            this.Txt_BusuShijisho.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_ShijishoBusuMeisai
            // 
            this.Lbl_ShijishoBusuMeisai.Name = "Lbl_ShijishoBusuMeisai";
            this.Lbl_ShijishoBusuMeisai.TabIndex = 226;
            this.Lbl_ShijishoBusuMeisai.AutoSize = true;
            this.Lbl_ShijishoBusuMeisai.Text = "部";
            // 
            // Lbl_ShijishoPrintBusu_A1
            // 
            this.Lbl_ShijishoPrintBusu_A1.Name = "Lbl_ShijishoPrintBusu_A1";
            this.Lbl_ShijishoPrintBusu_A1.TabIndex = 227;
            this.Lbl_ShijishoPrintBusu_A1.AutoSize = true;
            this.Lbl_ShijishoPrintBusu_A1.Text = "A1";
            // 
            // Txt_BusuShijisho_A1
            // 
            this.Txt_BusuShijisho_A1.Name = "Txt_BusuShijisho_A1";
            this.Txt_BusuShijisho_A1.TabIndex = 228;
            this.Txt_BusuShijisho_A1.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_ShijishoPrintBusu_A2
            // 
            this.Lbl_ShijishoPrintBusu_A2.Name = "Lbl_ShijishoPrintBusu_A2";
            this.Lbl_ShijishoPrintBusu_A2.TabIndex = 229;
            this.Lbl_ShijishoPrintBusu_A2.AutoSize = true;
            this.Lbl_ShijishoPrintBusu_A2.Text = "A2";
            // 
            // Txt_BusuShijisho_A2
            // 
            this.Txt_BusuShijisho_A2.Name = "Txt_BusuShijisho_A2";
            this.Txt_BusuShijisho_A2.TabIndex = 230;
            this.Txt_BusuShijisho_A2.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_ShijishoPrintBusu_A3
            // 
            this.Lbl_ShijishoPrintBusu_A3.Name = "Lbl_ShijishoPrintBusu_A3";
            this.Lbl_ShijishoPrintBusu_A3.TabIndex = 231;
            this.Lbl_ShijishoPrintBusu_A3.AutoSize = true;
            this.Lbl_ShijishoPrintBusu_A3.Text = "A3";
            // 
            // Txt_BusuShijisho_A3
            // 
            this.Txt_BusuShijisho_A3.Name = "Txt_BusuShijisho_A3";
            this.Txt_BusuShijisho_A3.TabIndex = 232;
            this.Txt_BusuShijisho_A3.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_ShijishoPrintBusu_A4
            // 
            this.Lbl_ShijishoPrintBusu_A4.Name = "Lbl_ShijishoPrintBusu_A4";
            this.Lbl_ShijishoPrintBusu_A4.TabIndex = 233;
            this.Lbl_ShijishoPrintBusu_A4.AutoSize = true;
            this.Lbl_ShijishoPrintBusu_A4.Text = "A4";
            // 
            // Txt_BusuShijisho_A4
            // 
            this.Txt_BusuShijisho_A4.Name = "Txt_BusuShijisho_A4";
            this.Txt_BusuShijisho_A4.TabIndex = 234;
            this.Txt_BusuShijisho_A4.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_BuhinhyoShijishoPrintBusu
            // 
            this.Lbl_BuhinhyoShijishoPrintBusu.Name = "Lbl_BuhinhyoShijishoPrintBusu";
            this.Lbl_BuhinhyoShijishoPrintBusu.TabIndex = 235;
            this.Lbl_BuhinhyoShijishoPrintBusu.AutoSize = true;
            this.Lbl_BuhinhyoShijishoPrintBusu.Text = "部品表・指示書";
            // 
            // Txt_BusuBuhinhyoAndShijisho
            // 
            this.Txt_BusuBuhinhyoAndShijisho.Name = "Txt_BusuBuhinhyoAndShijisho";
            this.Txt_BusuBuhinhyoAndShijisho.TabIndex = 236;
            this.Txt_BusuBuhinhyoAndShijisho.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_BuhinhyoShijishoBusuMeisai
            // 
            this.Lbl_BuhinhyoShijishoBusuMeisai.Name = "Lbl_BuhinhyoShijishoBusuMeisai";
            this.Lbl_BuhinhyoShijishoBusuMeisai.TabIndex = 237;
            this.Lbl_BuhinhyoShijishoBusuMeisai.AutoSize = true;
            this.Lbl_BuhinhyoShijishoBusuMeisai.Text = "部";
            // 
            // Lbl_BuhinhyoShijishoPrintBusu_A1
            // 
            this.Lbl_BuhinhyoShijishoPrintBusu_A1.Name = "Lbl_BuhinhyoShijishoPrintBusu_A1";
            this.Lbl_BuhinhyoShijishoPrintBusu_A1.TabIndex = 238;
            this.Lbl_BuhinhyoShijishoPrintBusu_A1.AutoSize = true;
            this.Lbl_BuhinhyoShijishoPrintBusu_A1.Text = "A1";
            // 
            // Txt_BusuBuhinhyoAndShijisho_A1
            // 
            this.Txt_BusuBuhinhyoAndShijisho_A1.Name = "Txt_BusuBuhinhyoAndShijisho_A1";
            this.Txt_BusuBuhinhyoAndShijisho_A1.TabIndex = 239;
            this.Txt_BusuBuhinhyoAndShijisho_A1.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_BuhinhyoShijishoPrintBusu_A2
            // 
            this.Lbl_BuhinhyoShijishoPrintBusu_A2.Name = "Lbl_BuhinhyoShijishoPrintBusu_A2";
            this.Lbl_BuhinhyoShijishoPrintBusu_A2.TabIndex = 240;
            this.Lbl_BuhinhyoShijishoPrintBusu_A2.AutoSize = true;
            this.Lbl_BuhinhyoShijishoPrintBusu_A2.Text = "A2";
            // 
            // Txt_BusuBuhinhyoAndShijisho_A2
            // 
            this.Txt_BusuBuhinhyoAndShijisho_A2.Name = "Txt_BusuBuhinhyoAndShijisho_A2";
            this.Txt_BusuBuhinhyoAndShijisho_A2.TabIndex = 241;
            this.Txt_BusuBuhinhyoAndShijisho_A2.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_BuhinhyoShijishoPrintBusu_A3
            // 
            this.Lbl_BuhinhyoShijishoPrintBusu_A3.Name = "Lbl_BuhinhyoShijishoPrintBusu_A3";
            this.Lbl_BuhinhyoShijishoPrintBusu_A3.TabIndex = 242;
            this.Lbl_BuhinhyoShijishoPrintBusu_A3.AutoSize = true;
            this.Lbl_BuhinhyoShijishoPrintBusu_A3.Text = "A3";
            // 
            // Txt_BusuBuhinhyoAndShijisho_A3
            // 
            this.Txt_BusuBuhinhyoAndShijisho_A3.Name = "Txt_BusuBuhinhyoAndShijisho_A3";
            this.Txt_BusuBuhinhyoAndShijisho_A3.TabIndex = 243;
            this.Txt_BusuBuhinhyoAndShijisho_A3.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_BuhinhyoShijishoPrintBusu_A4
            // 
            this.Lbl_BuhinhyoShijishoPrintBusu_A4.Name = "Lbl_BuhinhyoShijishoPrintBusu_A4";
            this.Lbl_BuhinhyoShijishoPrintBusu_A4.TabIndex = 244;
            this.Lbl_BuhinhyoShijishoPrintBusu_A4.AutoSize = true;
            this.Lbl_BuhinhyoShijishoPrintBusu_A4.Text = "A4";
            // 
            // Txt_BusuBuhinhyoAndShijisho_A4
            // 
            this.Txt_BusuBuhinhyoAndShijisho_A4.Name = "Txt_BusuBuhinhyoAndShijisho_A4";
            this.Txt_BusuBuhinhyoAndShijisho_A4.TabIndex = 245;
            this.Txt_BusuBuhinhyoAndShijisho_A4.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_TotalPrintCount
            // 
            this.Lbl_TotalPrintCount.Name = "Lbl_TotalPrintCount";
            this.Lbl_TotalPrintCount.TabIndex = 246;
            this.Lbl_TotalPrintCount.AutoSize = true;
            this.Lbl_TotalPrintCount.Text = "コピー枚数";
            // 
            // Lbl_CountA1
            // 
            this.Lbl_CountA1.Name = "Lbl_CountA1";
            this.Lbl_CountA1.TabIndex = 247;
            this.Lbl_CountA1.AutoSize = true;
            this.Lbl_CountA1.Text = "A1";
            // 
            // Txt_CountA1
            // 
            this.Txt_CountA1.Name = "Txt_CountA1";
            this.Txt_CountA1.TabIndex = 248;
            this.Txt_CountA1.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_CountA2
            // 
            this.Lbl_CountA2.Name = "Lbl_CountA2";
            this.Lbl_CountA2.TabIndex = 249;
            this.Lbl_CountA2.AutoSize = true;
            this.Lbl_CountA2.Text = "A2";
            // 
            // Txt_CountA2
            // 
            this.Txt_CountA2.Name = "Txt_CountA2";
            this.Txt_CountA2.TabIndex = 250;
            this.Txt_CountA2.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_CountA3
            // 
            this.Lbl_CountA3.Name = "Lbl_CountA3";
            this.Lbl_CountA3.TabIndex = 251;
            this.Lbl_CountA3.AutoSize = true;
            this.Lbl_CountA3.Text = "A3";
            // 
            // Txt_CountA3
            // 
            this.Txt_CountA3.Name = "Txt_CountA3";
            this.Txt_CountA3.TabIndex = 252;
            this.Txt_CountA3.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_CountA4
            // 
            this.Lbl_CountA4.Name = "Lbl_CountA4";
            this.Lbl_CountA4.TabIndex = 253;
            this.Lbl_CountA4.AutoSize = true;
            this.Lbl_CountA4.Text = "A4";
            // 
            // Txt_CountA4
            // 
            this.Txt_CountA4.Name = "Txt_CountA4";
            this.Txt_CountA4.TabIndex = 254;
            this.Txt_CountA4.Size = new System.Drawing.Size(60, 23);
            // 
            // Lbl_GenzukoMenu
            // 
            this.Lbl_GenzukoMenu.Name = "Lbl_GenzukoMenu";
            this.Lbl_GenzukoMenu.TabIndex = 255;
            this.Lbl_GenzukoMenu.AutoSize = true;
            this.Lbl_GenzukoMenu.Text = "【原図庫】";
            this.Lbl_GenzukoMenu.Visible = false;
            // 
            // Lbl_GenzukoKomoku
            // 
            this.Lbl_GenzukoKomoku.Name = "Lbl_GenzukoKomoku";
            this.Lbl_GenzukoKomoku.TabIndex = 256;
            this.Lbl_GenzukoKomoku.AutoSize = true;
            this.Lbl_GenzukoKomoku.Text = "";
            this.Lbl_GenzukoKomoku.Visible = false;
            // 
            // Lbl_PrintBusu
            // 
            this.Lbl_PrintBusu.Name = "Lbl_PrintBusu";
            this.Lbl_PrintBusu.TabIndex = 257;
            this.Lbl_PrintBusu.AutoSize = true;
            this.Lbl_PrintBusu.Text = "印刷部数";
            this.Lbl_PrintBusu.Visible = false;
            // 
            // Txt_PrintBusu
            // 
            this.Txt_PrintBusu.Name = "Txt_PrintBusu";
            this.Txt_PrintBusu.TabIndex = 258;
            this.Txt_PrintBusu.Size = new System.Drawing.Size(60, 23);
            this.Txt_PrintBusu.Visible = false;
            // 
            // Lbl_CompletePrintBusu
            // 
            this.Lbl_CompletePrintBusu.Name = "Lbl_CompletePrintBusu";
            this.Lbl_CompletePrintBusu.TabIndex = 259;
            this.Lbl_CompletePrintBusu.AutoSize = true;
            this.Lbl_CompletePrintBusu.Text = "印刷済部数";
            this.Lbl_CompletePrintBusu.Visible = false;
            // 
            // Txt_CompletePrintBusu
            // 
            this.Txt_CompletePrintBusu.Name = "Txt_CompletePrintBusu";
            this.Txt_CompletePrintBusu.TabIndex = 260;
            this.Txt_CompletePrintBusu.Size = new System.Drawing.Size(60, 23);
            this.Txt_CompletePrintBusu.Visible = false;
            // 
            // Lbl_RemainBusu
            // 
            this.Lbl_RemainBusu.Name = "Lbl_RemainBusu";
            this.Lbl_RemainBusu.TabIndex = 261;
            this.Lbl_RemainBusu.AutoSize = true;
            this.Lbl_RemainBusu.Text = "未印刷部数";
            this.Lbl_RemainBusu.Visible = false;
            // 
            // Txt_RemainBusu
            // 
            this.Txt_RemainBusu.Name = "Txt_RemainBusu";
            this.Txt_RemainBusu.TabIndex = 262;
            this.Txt_RemainBusu.Size = new System.Drawing.Size(60, 23);
            this.Txt_RemainBusu.Visible = false;
            // 
            // Pnl_TalraBex
            // 
            this.Pnl_TalraBex.Controls.Add(this.Btn_Output1);
            this.Pnl_TalraBex.Controls.Add(this.Btn_Output2);
            this.Pnl_TalraBex.Controls.Add(this.Btn_Print);
            this.Pnl_TalraBex.Name = "Pnl_TalraBex";
            this.Pnl_TalraBex.TabIndex = 263;
            this.Pnl_TalraBex.AutoSize = true;
            this.Pnl_TalraBex.WrapContents = false;
            // 
            // Btn_Output1
            // 
            this.Btn_Output1.Name = "Btn_Output1";
            this.Btn_Output1.TabIndex = 264;
            this.Btn_Output1.Text = "出力（1号機）";
            this.Btn_Output1.Size = new System.Drawing.Size(110, 28);
            this.Btn_Output1.Visible = false;
            // 
            // Btn_Output2
            // 
            this.Btn_Output2.Name = "Btn_Output2";
            this.Btn_Output2.TabIndex = 265;
            this.Btn_Output2.Text = "出力（2号機）";
            this.Btn_Output2.Size = new System.Drawing.Size(110, 28);
            this.Btn_Output2.Visible = false;
            // 
            // Btn_Print
            // 
            this.Btn_Print.Name = "Btn_Print";
            this.Btn_Print.TabIndex = 266;
            this.Btn_Print.Text = "印刷";
            this.Btn_Print.Size = new System.Drawing.Size(110, 28);
            this.Btn_Print.Visible = false;
            // 
            // Lbl_Meisai
            // 
            this.Lbl_Meisai.Name = "Lbl_Meisai";
            this.Lbl_Meisai.TabIndex = 267;
            this.Lbl_Meisai.AutoSize = true;
            this.Lbl_Meisai.Text = "明細";
            // 
            // Pnl_AllSelect
            // 
            this.Pnl_AllSelect.Controls.Add(this.Chk_AllSelect);
            this.Pnl_AllSelect.Name = "Pnl_AllSelect";
            this.Pnl_AllSelect.TabIndex = 268;
            this.Pnl_AllSelect.AutoSize = true;
            // 
            // Lbl_RowAddDel
            // 
            this.Lbl_RowAddDel.Name = "Lbl_RowAddDel";
            this.Lbl_RowAddDel.TabIndex = 269;
            this.Lbl_RowAddDel.AutoSize = true;
            this.Lbl_RowAddDel.Text = "行";
            // 
            // Btn_AddRow
            // 
            this.Btn_AddRow.Name = "Btn_AddRow";
            this.Btn_AddRow.TabIndex = 270;
            this.Btn_AddRow.Text = "行追加";
            this.Btn_AddRow.Size = new System.Drawing.Size(110, 28);
            // 
            // Btn_DelLastRow
            // 
            this.Btn_DelLastRow.Name = "Btn_DelLastRow";
            this.Btn_DelLastRow.TabIndex = 271;
            this.Btn_DelLastRow.Text = "最終行削除";
            this.Btn_DelLastRow.Size = new System.Drawing.Size(110, 28);
            // 
            // Pnl_ConfigExCol
            // 
            this.Pnl_ConfigExCol.Controls.Add(this.Img_Config);
            this.Pnl_ConfigExCol.Controls.Add(this.Lbl_Config);
            this.Pnl_ConfigExCol.Name = "Pnl_ConfigExCol";
            this.Pnl_ConfigExCol.TabIndex = 272;
            this.Pnl_ConfigExCol.AutoSize = true;
            this.Pnl_ConfigExCol.WrapContents = false;
            // 
            // Chk_AllSelect
            // 
            this.Chk_AllSelect.Name = "Chk_AllSelect";
            this.Chk_AllSelect.TabIndex = 273;
            this.Chk_AllSelect.AutoSize = true;
            this.Chk_AllSelect.Text = "全選択";
            // 
            // Img_Config
            // 
            this.Img_Config.Name = "Img_Config";
            this.Img_Config.TabIndex = 274;
            this.Img_Config.Size = new System.Drawing.Size(24, 24);
            this.Img_Config.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // Lbl_Config
            // 
            this.Lbl_Config.Name = "Lbl_Config";
            this.Lbl_Config.TabIndex = 275;
            this.Lbl_Config.AutoSize = true;
            this.Lbl_Config.Text = "追加列";
            // 
            // Pnl_BtnBase
            // 
            this.Pnl_BtnBase.Controls.Add(this.Btn_Check);
            this.Pnl_BtnBase.Controls.Add(this.Btn_DelSameSonae);
            this.Pnl_BtnBase.Controls.Add(this.Btn_Regist);
            this.Pnl_BtnBase.Name = "Pnl_BtnBase";
            this.Pnl_BtnBase.TabIndex = 276;
            this.Pnl_BtnBase.AutoSize = true;
            this.Pnl_BtnBase.WrapContents = false;
            // 
            // Pnl_BtnRegist
            // 
            this.Pnl_BtnRegist.Controls.Add(this.Btn_NyukoRegist);
            this.Pnl_BtnRegist.Controls.Add(this.Btn_NyukoConfirm);
            this.Pnl_BtnRegist.Controls.Add(this.Btn_CompBookBinding);
            this.Pnl_BtnRegist.Name = "Pnl_BtnRegist";
            this.Pnl_BtnRegist.TabIndex = 277;
            this.Pnl_BtnRegist.AutoSize = true;
            this.Pnl_BtnRegist.WrapContents = false;
            // 
            // Btn_Ryuyou
            // 
            this.Btn_Ryuyou.Name = "Btn_Ryuyou";
            this.Btn_Ryuyou.TabIndex = 278;
            this.Btn_Ryuyou.Text = "流用";
            this.Btn_Ryuyou.Size = new System.Drawing.Size(110, 28);
            // 
            // Btn_Check
            // 
            this.Btn_Check.Name = "Btn_Check";
            this.Btn_Check.TabIndex = 279;
            this.Btn_Check.Text = "部品照合";
            this.Btn_Check.Size = new System.Drawing.Size(110, 28);
            // 
            // Btn_DelSameSonae
            // 
            this.Btn_DelSameSonae.Name = "Btn_DelSameSonae";
            this.Btn_DelSameSonae.TabIndex = 280;
            this.Btn_DelSameSonae.Text = "同一・備付削除";
            this.Btn_DelSameSonae.Size = new System.Drawing.Size(110, 28);
            // 
            // Btn_Regist
            // 
            this.Btn_Regist.Name = "Btn_Regist";
            this.Btn_Regist.TabIndex = 281;
            this.Btn_Regist.Text = "登録";
            this.Btn_Regist.Size = new System.Drawing.Size(110, 28);
            // 
            // Btn_NyukoRegist
            // 
            this.Btn_NyukoRegist.Name = "Btn_NyukoRegist";
            this.Btn_NyukoRegist.TabIndex = 282;
            this.Btn_NyukoRegist.Text = "入庫登録";
            this.Btn_NyukoRegist.Size = new System.Drawing.Size(110, 28);
            this.Btn_NyukoRegist.Visible = false;
            // 
            // Btn_NyukoConfirm
            // 
            this.Btn_NyukoConfirm.Name = "Btn_NyukoConfirm";
            this.Btn_NyukoConfirm.TabIndex = 283;
            this.Btn_NyukoConfirm.Text = "入庫確認";
            this.Btn_NyukoConfirm.Size = new System.Drawing.Size(110, 28);
            this.Btn_NyukoConfirm.Visible = false;
            // 
            // Btn_CompBookBinding
            // 
            this.Btn_CompBookBinding.Name = "Btn_CompBookBinding";
            this.Btn_CompBookBinding.TabIndex = 284;
            this.Btn_CompBookBinding.Text = "完了・製本依頼";
            this.Btn_CompBookBinding.Size = new System.Drawing.Size(110, 28);
            this.Btn_CompBookBinding.Visible = false;
            // 
            // Spr_Detail_Sheet1
            // 
            this.Spr_Detail_Sheet1.SheetName = "Sheet1";
            this.Spr_Detail_Sheet1.AutoGenerateColumns = false;
            // 
            // context
            // 
            this.context.Name = "context";
            this.context.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.itemTenkai, this.itemSort });
            // 
            // itemTenkai
            // 
            this.itemTenkai.Text = "展開";
            // 
            // itemSort
            // 
            this.itemSort.Text = "並替";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.Pnl_Display);
            // 
            // G8002PR_CopyRequest_N
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1160, 900);
            this.Name = "G8002PR_CopyRequest_N";
            this.Text = "コピー依頼";
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Detail_Sheet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Detail)).EndInit();
            this.Pnl_BtnRegist.ResumeLayout(false);
            this.Pnl_BtnRegist.PerformLayout();
            this.Pnl_BtnBase.ResumeLayout(false);
            this.Pnl_BtnBase.PerformLayout();
            this.Pnl_ConfigExCol.ResumeLayout(false);
            this.Pnl_ConfigExCol.PerformLayout();
            this.Pnl_AllSelect.ResumeLayout(false);
            this.Pnl_AllSelect.PerformLayout();
            this.Pnl_TalraBex.ResumeLayout(false);
            this.Pnl_TalraBex.PerformLayout();
            this.Pnl_SettingInfo.ResumeLayout(false);
            this.Pnl_SettingInfo.PerformLayout();
            this.Pnl_PrintPaperSize.ResumeLayout(false);
            this.Pnl_PrintPaperSize.PerformLayout();
            this.Pnl_SizeRow.ResumeLayout(false);
            this.Pnl_SizeRow.PerformLayout();
            this.Pnl_SizeColumn.ResumeLayout(false);
            this.Pnl_SizeColumn.PerformLayout();
            this.Pnl_Stamp.ResumeLayout(false);
            this.Pnl_Stamp.PerformLayout();
            this.Pnl_HyoushiSakusei.ResumeLayout(false);
            this.Pnl_HyoushiSakusei.PerformLayout();
            this.Pnl_SeihonSize.ResumeLayout(false);
            this.Pnl_SeihonSize.PerformLayout();
            this.Pnl_Seihon.ResumeLayout(false);
            this.Pnl_Seihon.PerformLayout();
            this.Pnl_Henkyaku.ResumeLayout(false);
            this.Pnl_Henkyaku.PerformLayout();
            this.Pnl_Nyushukko.ResumeLayout(false);
            this.Pnl_Nyushukko.PerformLayout();
            this.Pnl_PrintSame.ResumeLayout(false);
            this.Pnl_PrintSame.PerformLayout();
            this.Pnl_Hyojunzu.ResumeLayout(false);
            this.Pnl_Hyojunzu.PerformLayout();
            this.Pnl_OutputTarget.ResumeLayout(false);
            this.Pnl_OutputTarget.PerformLayout();
            this.Pnl_Daishi.ResumeLayout(false);
            this.Pnl_Daishi.PerformLayout();
            this.Pnl_Shiage.ResumeLayout(false);
            this.Pnl_Shiage.PerformLayout();
            this.Pnl_Ori.ResumeLayout(false);
            this.Pnl_Ori.PerformLayout();
            this.Pnl_PaperType.ResumeLayout(false);
            this.Pnl_PaperType.PerformLayout();
            this.Pnl_RequestKbn.ResumeLayout(false);
            this.Pnl_RequestKbn.PerformLayout();
            this.Pnl_Btn.ResumeLayout(false);
            this.Pnl_Btn.PerformLayout();
            this.Pnl_RowControl.ResumeLayout(false);
            this.Pnl_RowControl.PerformLayout();
            this.Pnl_MeisaiTitle.ResumeLayout(false);
            this.Pnl_MeisaiTitle.PerformLayout();
            this.Pnl_PrintBusu.ResumeLayout(false);
            this.Pnl_PrintBusu.PerformLayout();
            this.Pnl_BusuInfo.ResumeLayout(false);
            this.Pnl_BusuInfo.PerformLayout();
            this.Pnl_BusuTitle.ResumeLayout(false);
            this.Pnl_BusuTitle.PerformLayout();
            this.Pnl_SimpleInfo.ResumeLayout(false);
            this.Pnl_SimpleInfo.PerformLayout();
            this.Pnl_Settings.ResumeLayout(false);
            this.Pnl_Settings.PerformLayout();
            this.Pnl_Template.ResumeLayout(false);
            this.Pnl_Template.PerformLayout();
            this.Pnl_BasicInfo.ResumeLayout(false);
            this.Pnl_BasicInfo.PerformLayout();
            this.Pnl_BasicInfoTitle.ResumeLayout(false);
            this.Pnl_BasicInfoTitle.PerformLayout();
            this.Pnl_Title.ResumeLayout(false);
            this.Pnl_Title.PerformLayout();
            this.Pnl_Display.ResumeLayout(false);
            this.Pnl_Display.PerformLayout();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
