namespace DrawingManagementParking.Window
{
    partial class G8002PA_CopyRequest_N
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Pnl_Display = new System.Windows.Forms.TableLayoutPanel();
            this.Pnl_Title = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_RecordName = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Status = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_BasicInfo = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_RequestType = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_RequestKbn = new System.Windows.Forms.FlowLayoutPanel();
            this.Rad_IraiCopy = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Rad_IraiSagyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Rad_IraiRegist = new DrawingManagementCommon.FormControl.DmsRadioButton();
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
            this.Pnl_Template = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_CallSetting = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Cmb_CallSetting = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Chk_AutomaticallyCall = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Btn_ReflectSetting = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_SaveSetting = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_DeleteSetting = new DrawingManagementCommon.FormControl.DmsButton();
            this.Pnl_Settings = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_Ori = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Ori = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_OriFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_OriFile = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_OriNormal = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_Shiage = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Shiage = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_ShiageFuyo = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_Hodome = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_AnaAke = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_Daishi = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Daishi = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_DaishiFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_Daishi = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_Vinyl = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_DaishiFile = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Txt_DaishiColor = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Douitsu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_PrintSame = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_NoPrintSame = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_NoPrintSameBOM = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_DoPrintSame = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_Nyushukko = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Nyushukko = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_NyushukkoFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_Nyuko = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_Syukko = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_Henkyaku = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Henkyaku = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_HenkyakuFuyo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Chk_HenkyakuYo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Lbl_HenkyakuMessage = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Stamp = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Stamp = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_StampDate = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_StampSonae = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_StampCorrection = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_StampReference = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_StampEibun = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_PaperSize = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_PrintPaperSize = new System.Windows.Forms.TableLayoutPanel();
            this.Chk_PrintPaperSizeA1toA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA1toA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA1toA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA1toA4 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA2toA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA2toA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA2toA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA2toA4 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA3toA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA3toA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA3toA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA3toA4 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA4toA1 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA4toA2 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA4toA3 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Chk_PrintPaperSizeA4toA4 = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_DeliveryDate = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DeliveryTime = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Bikou = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Bikou = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_FeeEtc = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_FeeEtc = new DrawingManagementCommon.FormControl.DmsTextBox();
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
            this.Lbl_InfoColorTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoColorValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoDouitsuTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoDouitsuValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoNyusyukoTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoNyusyukoValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoHenkyakuTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoHenkyakuValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoStampTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoStampValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoPaperSizeTitle = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_InfoPaperSizeValue = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_BusuInfo = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_BusuHead1 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_BusuHead2 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_BusuHead3 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_BusuHead4 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_BusuHead5 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_BusuAll = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuAll = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuAll_A1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuAll_A2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuAll_A3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuAll_A4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_BusuShijisho = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuShijisho = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuShijisho_A1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuShijisho_A2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuShijisho_A3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuShijisho_A4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_BusuBuhinhyoAndShijisho = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_BusuBuhinhyoAndShijisho = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuBuhinhyoAndShijisho_A1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuBuhinhyoAndShijisho_A2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuBuhinhyoAndShijisho_A3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_BusuBuhinhyoAndShijisho_A4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Count = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_CountA1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_CountA2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_CountA3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_CountA4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Pnl_PrintBusu = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_GenzukoKomoku = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_PrintBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_PrintBusu = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CompletePrintBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_CompletePrintBusu = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_RemainBusu = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_RemainBusu = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Btn_Print = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Output1 = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Output2 = new DrawingManagementCommon.FormControl.DmsButton();
            this.Pnl_RowControl = new System.Windows.Forms.FlowLayoutPanel();
            this.Chk_AllSelect = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Btn_AddRow = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_DelLastRow = new DrawingManagementCommon.FormControl.DmsButton();
            this.Img_Config = new System.Windows.Forms.PictureBox();
            this.Spr_Detail = new DrawingManagementCommon.FormControl.DmsSpread();
            this.Spr_Detail_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.Pnl_Btn = new System.Windows.Forms.FlowLayoutPanel();
            this.Pnl_BtnBase = new System.Windows.Forms.FlowLayoutPanel();
            this.Btn_Check = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_DelSameSonae = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Regist = new DrawingManagementCommon.FormControl.DmsButton();
            this.Pnl_BtnRegist = new System.Windows.Forms.FlowLayoutPanel();
            this.Btn_NyukoRegist = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_NyukoConfirm = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_CompBookBinding = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Ryuyou = new DrawingManagementCommon.FormControl.DmsButton();
            this.itemTenkai = new DrawingManagementCommon.FormControl.DmsToolStripMenuItem();
            this.itemSort = new DrawingManagementCommon.FormControl.DmsToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Detail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Detail_Sheet1)).BeginInit();
            this.panel.SuspendLayout();
            this.Pnl_Display.SuspendLayout();
            this.Pnl_Title.SuspendLayout();
            this.Pnl_BasicInfo.SuspendLayout();
            this.Pnl_RequestKbn.SuspendLayout();
            this.Pnl_Template.SuspendLayout();
            this.Pnl_Settings.SuspendLayout();
            this.Pnl_Ori.SuspendLayout();
            this.Pnl_Shiage.SuspendLayout();
            this.Pnl_Daishi.SuspendLayout();
            this.Pnl_PrintSame.SuspendLayout();
            this.Pnl_Nyushukko.SuspendLayout();
            this.Pnl_Henkyaku.SuspendLayout();
            this.Pnl_Stamp.SuspendLayout();
            this.Pnl_PrintPaperSize.SuspendLayout();
            this.Pnl_SettingInfo.SuspendLayout();
            this.Pnl_BusuInfo.SuspendLayout();
            this.Pnl_PrintBusu.SuspendLayout();
            this.Pnl_RowControl.SuspendLayout();
            this.Pnl_Btn.SuspendLayout();
            this.Pnl_BtnBase.SuspendLayout();
            this.Pnl_BtnRegist.SuspendLayout();
            this.SuspendLayout();
            // 
            // Pnl_Display
            // 
            this.Pnl_Display.Controls.Add(this.Pnl_Title, 0, 0);
            this.Pnl_Display.Controls.Add(this.Pnl_BasicInfo, 0, 1);
            this.Pnl_Display.Controls.Add(this.Pnl_Template, 0, 2);
            this.Pnl_Display.Controls.Add(this.Pnl_Settings, 0, 3);
            this.Pnl_Display.Controls.Add(this.Pnl_SettingInfo, 0, 4);
            this.Pnl_Display.Controls.Add(this.Pnl_BusuInfo, 0, 5);
            this.Pnl_Display.Controls.Add(this.Pnl_PrintBusu, 0, 6);
            this.Pnl_Display.Controls.Add(this.Pnl_RowControl, 0, 7);
            this.Pnl_Display.Controls.Add(this.Spr_Detail, 0, 8);
            this.Pnl_Display.Controls.Add(this.Pnl_Btn, 0, 9);
            this.Pnl_Display.Name = "Pnl_Display";
            this.Pnl_Display.TabIndex = 1;
            this.Pnl_Display.AutoSize = true;
            this.Pnl_Display.ColumnCount = 1;
            this.Pnl_Display.RowCount = 10;
            this.Pnl_Display.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pnl_Display.AutoScroll = true;
            this.Pnl_Display.AutoSize = false;
            this.Pnl_Display.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.Pnl_Display_CellPaint);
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
            // Lbl_RecordName
            // 
            this.Lbl_RecordName.Name = "Lbl_RecordName";
            this.Lbl_RecordName.TabIndex = 3;
            this.Lbl_RecordName.AutoSize = true;
            this.Lbl_RecordName.Text = "";
            this.Lbl_RecordName.Font = new System.Drawing.Font("Meiryo UI", 12F, System.Drawing.FontStyle.Bold);
            // 
            // Lbl_Status
            // 
            this.Lbl_Status.Name = "Lbl_Status";
            this.Lbl_Status.TabIndex = 4;
            this.Lbl_Status.AutoSize = true;
            this.Lbl_Status.Text = "";
            // 
            // Pnl_BasicInfo
            // 
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_RequestType, 0, 0);
            this.Pnl_BasicInfo.Controls.Add(this.Pnl_RequestKbn, 1, 0);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_HakkoDate, 2, 0);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_HakkoDate, 3, 0);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_HakkoUserName, 0, 1);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_HakkoUserName, 1, 1);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_ProductKbn, 2, 1);
            this.Pnl_BasicInfo.Controls.Add(this.Cmb_ProductKbn, 3, 1);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_Sakuban, 0, 2);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_Sakuban, 1, 2);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_HutanCode, 2, 2);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_HutanCode, 3, 2);
            this.Pnl_BasicInfo.Controls.Add(this.Lbl_Tel, 0, 3);
            this.Pnl_BasicInfo.Controls.Add(this.Txt_Tel, 1, 3);
            this.Pnl_BasicInfo.Name = "Pnl_BasicInfo";
            this.Pnl_BasicInfo.TabIndex = 5;
            this.Pnl_BasicInfo.AutoSize = true;
            this.Pnl_BasicInfo.ColumnCount = 4;
            this.Pnl_BasicInfo.RowCount = 4;
            // 
            // Lbl_RequestType
            // 
            this.Lbl_RequestType.Name = "Lbl_RequestType";
            this.Lbl_RequestType.TabIndex = 6;
            this.Lbl_RequestType.AutoSize = true;
            this.Lbl_RequestType.Text = "依頼区分";
            // 
            // Pnl_RequestKbn
            // 
            this.Pnl_RequestKbn.Controls.Add(this.Rad_IraiCopy);
            this.Pnl_RequestKbn.Controls.Add(this.Rad_IraiSagyo);
            this.Pnl_RequestKbn.Controls.Add(this.Rad_IraiRegist);
            this.Pnl_RequestKbn.Name = "Pnl_RequestKbn";
            this.Pnl_RequestKbn.TabIndex = 7;
            this.Pnl_RequestKbn.AutoSize = true;
            this.Pnl_RequestKbn.WrapContents = false;
            // 
            // Rad_IraiCopy
            // 
            this.Rad_IraiCopy.Name = "Rad_IraiCopy";
            this.Rad_IraiCopy.TabIndex = 8;
            this.Rad_IraiCopy.AutoSize = true;
            this.Rad_IraiCopy.Text = "コピー依頼";
            this.Rad_IraiCopy.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Rad_IraiSagyo
            // 
            this.Rad_IraiSagyo.Name = "Rad_IraiSagyo";
            this.Rad_IraiSagyo.TabIndex = 9;
            this.Rad_IraiSagyo.AutoSize = true;
            this.Rad_IraiSagyo.Text = "作業依頼";
            this.Rad_IraiSagyo.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Rad_IraiRegist
            // 
            this.Rad_IraiRegist.Name = "Rad_IraiRegist";
            this.Rad_IraiRegist.TabIndex = 10;
            this.Rad_IraiRegist.AutoSize = true;
            this.Rad_IraiRegist.Text = "登録依頼";
            this.Rad_IraiRegist.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Lbl_HakkoDate
            // 
            this.Lbl_HakkoDate.Name = "Lbl_HakkoDate";
            this.Lbl_HakkoDate.TabIndex = 11;
            this.Lbl_HakkoDate.AutoSize = true;
            this.Lbl_HakkoDate.Text = "発行日";
            // 
            // Txt_HakkoDate
            // 
            this.Txt_HakkoDate.Name = "Txt_HakkoDate";
            this.Txt_HakkoDate.TabIndex = 12;
            this.Txt_HakkoDate.Size = new System.Drawing.Size(120, 23);
            this.Txt_HakkoDate.ReadOnly = true;
            // 
            // Lbl_HakkoUserName
            // 
            this.Lbl_HakkoUserName.Name = "Lbl_HakkoUserName";
            this.Lbl_HakkoUserName.TabIndex = 13;
            this.Lbl_HakkoUserName.AutoSize = true;
            this.Lbl_HakkoUserName.Text = "発行者";
            // 
            // Txt_HakkoUserName
            // 
            this.Txt_HakkoUserName.Name = "Txt_HakkoUserName";
            this.Txt_HakkoUserName.TabIndex = 14;
            this.Txt_HakkoUserName.Size = new System.Drawing.Size(200, 23);
            this.Txt_HakkoUserName.ReadOnly = true;
            // 
            // Lbl_ProductKbn
            // 
            this.Lbl_ProductKbn.Name = "Lbl_ProductKbn";
            this.Lbl_ProductKbn.TabIndex = 15;
            this.Lbl_ProductKbn.AutoSize = true;
            this.Lbl_ProductKbn.Text = "製品区分";
            // 
            // Cmb_ProductKbn
            // 
            this.Cmb_ProductKbn.Name = "Cmb_ProductKbn";
            this.Cmb_ProductKbn.TabIndex = 16;
            this.Cmb_ProductKbn.Size = new System.Drawing.Size(200, 23);
            this.Cmb_ProductKbn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_ProductKbn.Leave += new System.EventHandler(this.onFocusLeaveCmb);
            // 
            // Lbl_Sakuban
            // 
            this.Lbl_Sakuban.Name = "Lbl_Sakuban";
            this.Lbl_Sakuban.TabIndex = 17;
            this.Lbl_Sakuban.AutoSize = true;
            this.Lbl_Sakuban.Text = "作番";
            // 
            // Txt_Sakuban
            // 
            this.Txt_Sakuban.Name = "Txt_Sakuban";
            this.Txt_Sakuban.TabIndex = 18;
            this.Txt_Sakuban.Size = new System.Drawing.Size(120, 23);
            this.Txt_Sakuban.Leave += new System.EventHandler(this.onFocusLeaveText);
            // 
            // Lbl_HutanCode
            // 
            this.Lbl_HutanCode.Name = "Lbl_HutanCode";
            this.Lbl_HutanCode.TabIndex = 19;
            this.Lbl_HutanCode.AutoSize = true;
            this.Lbl_HutanCode.Text = "負担コード";
            // 
            // Txt_HutanCode
            // 
            this.Txt_HutanCode.Name = "Txt_HutanCode";
            this.Txt_HutanCode.TabIndex = 20;
            this.Txt_HutanCode.Size = new System.Drawing.Size(80, 23);
            this.Txt_HutanCode.Leave += new System.EventHandler(this.onFocusLeaveText);
            // 
            // Lbl_Tel
            // 
            this.Lbl_Tel.Name = "Lbl_Tel";
            this.Lbl_Tel.TabIndex = 21;
            this.Lbl_Tel.AutoSize = true;
            this.Lbl_Tel.Text = "配付先";
            // 
            // Txt_Tel
            // 
            this.Txt_Tel.Name = "Txt_Tel";
            this.Txt_Tel.TabIndex = 22;
            this.Txt_Tel.Size = new System.Drawing.Size(400, 23);
            this.Txt_Tel.Leave += new System.EventHandler(this.onFocusLeaveText);
            // 
            // Pnl_Template
            // 
            this.Pnl_Template.Controls.Add(this.Lbl_CallSetting);
            this.Pnl_Template.Controls.Add(this.Cmb_CallSetting);
            this.Pnl_Template.Controls.Add(this.Chk_AutomaticallyCall);
            this.Pnl_Template.Controls.Add(this.Btn_ReflectSetting);
            this.Pnl_Template.Controls.Add(this.Btn_SaveSetting);
            this.Pnl_Template.Controls.Add(this.Btn_DeleteSetting);
            this.Pnl_Template.Name = "Pnl_Template";
            this.Pnl_Template.TabIndex = 23;
            this.Pnl_Template.AutoSize = true;
            this.Pnl_Template.WrapContents = false;
            // 
            // Lbl_CallSetting
            // 
            this.Lbl_CallSetting.Name = "Lbl_CallSetting";
            this.Lbl_CallSetting.TabIndex = 24;
            this.Lbl_CallSetting.AutoSize = true;
            this.Lbl_CallSetting.Text = "依頼内容";
            // 
            // Cmb_CallSetting
            // 
            this.Cmb_CallSetting.Name = "Cmb_CallSetting";
            this.Cmb_CallSetting.TabIndex = 25;
            this.Cmb_CallSetting.Size = new System.Drawing.Size(240, 23);
            this.Cmb_CallSetting.SelectedIndexChanged += new System.EventHandler(this.Cmb_CallSetting_SelectedIndexChanged);
            this.Cmb_CallSetting.Leave += new System.EventHandler(this.onFocusLeaveCmb);
            // 
            // Chk_AutomaticallyCall
            // 
            this.Chk_AutomaticallyCall.Name = "Chk_AutomaticallyCall";
            this.Chk_AutomaticallyCall.TabIndex = 26;
            this.Chk_AutomaticallyCall.AutoSize = true;
            this.Chk_AutomaticallyCall.Text = "自動呼出";
            // 
            // Btn_ReflectSetting
            // 
            this.Btn_ReflectSetting.Name = "Btn_ReflectSetting";
            this.Btn_ReflectSetting.TabIndex = 27;
            this.Btn_ReflectSetting.Text = "反映";
            this.Btn_ReflectSetting.Size = new System.Drawing.Size(80, 28);
            this.Btn_ReflectSetting.Click += new System.EventHandler(this.Btn_ReflectSetting_Click);
            // 
            // Btn_SaveSetting
            // 
            this.Btn_SaveSetting.Name = "Btn_SaveSetting";
            this.Btn_SaveSetting.TabIndex = 28;
            this.Btn_SaveSetting.Text = "保存";
            this.Btn_SaveSetting.Size = new System.Drawing.Size(80, 28);
            this.Btn_SaveSetting.Click += new System.EventHandler(this.Btn_SaveSetting_Click);
            // 
            // Btn_DeleteSetting
            // 
            this.Btn_DeleteSetting.Name = "Btn_DeleteSetting";
            this.Btn_DeleteSetting.TabIndex = 29;
            this.Btn_DeleteSetting.Text = "削除";
            this.Btn_DeleteSetting.Size = new System.Drawing.Size(80, 28);
            this.Btn_DeleteSetting.Click += new System.EventHandler(this.Btn_DeleteSetting_Click);
            // 
            // Pnl_Settings
            // 
            this.Pnl_Settings.Controls.Add(this.Lbl_Ori, 0, 0);
            this.Pnl_Settings.Controls.Add(this.Pnl_Ori, 1, 0);
            this.Pnl_Settings.Controls.Add(this.Lbl_Shiage, 0, 1);
            this.Pnl_Settings.Controls.Add(this.Pnl_Shiage, 1, 1);
            this.Pnl_Settings.Controls.Add(this.Lbl_Daishi, 0, 2);
            this.Pnl_Settings.Controls.Add(this.Pnl_Daishi, 1, 2);
            this.Pnl_Settings.Controls.Add(this.Lbl_Douitsu, 0, 3);
            this.Pnl_Settings.Controls.Add(this.Pnl_PrintSame, 1, 3);
            this.Pnl_Settings.Controls.Add(this.Lbl_Nyushukko, 0, 4);
            this.Pnl_Settings.Controls.Add(this.Pnl_Nyushukko, 1, 4);
            this.Pnl_Settings.Controls.Add(this.Lbl_Henkyaku, 0, 5);
            this.Pnl_Settings.Controls.Add(this.Pnl_Henkyaku, 1, 5);
            this.Pnl_Settings.Controls.Add(this.Lbl_HenkyakuMessage, 2, 5);
            this.Pnl_Settings.Controls.Add(this.Lbl_Stamp, 0, 6);
            this.Pnl_Settings.Controls.Add(this.Pnl_Stamp, 1, 6);
            this.Pnl_Settings.Controls.Add(this.Lbl_PaperSize, 0, 7);
            this.Pnl_Settings.Controls.Add(this.Pnl_PrintPaperSize, 1, 7);
            this.Pnl_Settings.Controls.Add(this.Lbl_DeliveryDate, 0, 8);
            this.Pnl_Settings.Controls.Add(this.Txt_DeliveryTime, 1, 8);
            this.Pnl_Settings.Controls.Add(this.Lbl_Bikou, 0, 9);
            this.Pnl_Settings.Controls.Add(this.Txt_Bikou, 1, 9);
            this.Pnl_Settings.Controls.Add(this.Lbl_FeeEtc, 0, 10);
            this.Pnl_Settings.Controls.Add(this.Txt_FeeEtc, 1, 10);
            this.Pnl_Settings.Name = "Pnl_Settings";
            this.Pnl_Settings.TabIndex = 30;
            this.Pnl_Settings.AutoSize = true;
            this.Pnl_Settings.ColumnCount = 3;
            this.Pnl_Settings.RowCount = 11;
            // 
            // Lbl_Ori
            // 
            this.Lbl_Ori.Name = "Lbl_Ori";
            this.Lbl_Ori.TabIndex = 31;
            this.Lbl_Ori.AutoSize = true;
            this.Lbl_Ori.Text = "折り";
            // 
            // Pnl_Ori
            // 
            this.Pnl_Ori.Controls.Add(this.Chk_OriFuyo);
            this.Pnl_Ori.Controls.Add(this.Chk_OriFile);
            this.Pnl_Ori.Controls.Add(this.Chk_OriNormal);
            this.Pnl_Ori.Name = "Pnl_Ori";
            this.Pnl_Ori.TabIndex = 32;
            this.Pnl_Ori.AutoSize = true;
            this.Pnl_Ori.WrapContents = false;
            // 
            // Chk_OriFuyo
            // 
            this.Chk_OriFuyo.Name = "Chk_OriFuyo";
            this.Chk_OriFuyo.TabIndex = 33;
            this.Chk_OriFuyo.AutoSize = true;
            this.Chk_OriFuyo.Text = "不要";
            this.Chk_OriFuyo.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_OriFile
            // 
            this.Chk_OriFile.Name = "Chk_OriFile";
            this.Chk_OriFile.TabIndex = 34;
            this.Chk_OriFile.AutoSize = true;
            this.Chk_OriFile.Text = "ファイル折";
            this.Chk_OriFile.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_OriNormal
            // 
            this.Chk_OriNormal.Name = "Chk_OriNormal";
            this.Chk_OriNormal.TabIndex = 35;
            this.Chk_OriNormal.AutoSize = true;
            this.Chk_OriNormal.Text = "単折";
            this.Chk_OriNormal.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Lbl_Shiage
            // 
            this.Lbl_Shiage.Name = "Lbl_Shiage";
            this.Lbl_Shiage.TabIndex = 36;
            this.Lbl_Shiage.AutoSize = true;
            this.Lbl_Shiage.Text = "仕上げ";
            // 
            // Pnl_Shiage
            // 
            this.Pnl_Shiage.Controls.Add(this.Chk_ShiageFuyo);
            this.Pnl_Shiage.Controls.Add(this.Chk_Hodome);
            this.Pnl_Shiage.Controls.Add(this.Chk_AnaAke);
            this.Pnl_Shiage.Name = "Pnl_Shiage";
            this.Pnl_Shiage.TabIndex = 37;
            this.Pnl_Shiage.AutoSize = true;
            this.Pnl_Shiage.WrapContents = false;
            // 
            // Chk_ShiageFuyo
            // 
            this.Chk_ShiageFuyo.Name = "Chk_ShiageFuyo";
            this.Chk_ShiageFuyo.TabIndex = 38;
            this.Chk_ShiageFuyo.AutoSize = true;
            this.Chk_ShiageFuyo.Text = "不要";
            this.Chk_ShiageFuyo.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_Hodome
            // 
            this.Chk_Hodome.Name = "Chk_Hodome";
            this.Chk_Hodome.TabIndex = 39;
            this.Chk_Hodome.AutoSize = true;
            this.Chk_Hodome.Text = "穂留め";
            this.Chk_Hodome.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_AnaAke
            // 
            this.Chk_AnaAke.Name = "Chk_AnaAke";
            this.Chk_AnaAke.TabIndex = 40;
            this.Chk_AnaAke.AutoSize = true;
            this.Chk_AnaAke.Text = "穴開け";
            this.Chk_AnaAke.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Lbl_Daishi
            // 
            this.Lbl_Daishi.Name = "Lbl_Daishi";
            this.Lbl_Daishi.TabIndex = 41;
            this.Lbl_Daishi.AutoSize = true;
            this.Lbl_Daishi.Text = "台紙";
            // 
            // Pnl_Daishi
            // 
            this.Pnl_Daishi.Controls.Add(this.Chk_DaishiFuyo);
            this.Pnl_Daishi.Controls.Add(this.Chk_Daishi);
            this.Pnl_Daishi.Controls.Add(this.Chk_Vinyl);
            this.Pnl_Daishi.Controls.Add(this.Chk_DaishiFile);
            this.Pnl_Daishi.Controls.Add(this.Txt_DaishiColor);
            this.Pnl_Daishi.Name = "Pnl_Daishi";
            this.Pnl_Daishi.TabIndex = 42;
            this.Pnl_Daishi.AutoSize = true;
            this.Pnl_Daishi.WrapContents = false;
            // 
            // Chk_DaishiFuyo
            // 
            this.Chk_DaishiFuyo.Name = "Chk_DaishiFuyo";
            this.Chk_DaishiFuyo.TabIndex = 43;
            this.Chk_DaishiFuyo.AutoSize = true;
            this.Chk_DaishiFuyo.Text = "不要";
            this.Chk_DaishiFuyo.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_Daishi
            // 
            this.Chk_Daishi.Name = "Chk_Daishi";
            this.Chk_Daishi.TabIndex = 44;
            this.Chk_Daishi.AutoSize = true;
            this.Chk_Daishi.Text = "台紙";
            this.Chk_Daishi.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_Vinyl
            // 
            this.Chk_Vinyl.Name = "Chk_Vinyl";
            this.Chk_Vinyl.TabIndex = 45;
            this.Chk_Vinyl.AutoSize = true;
            this.Chk_Vinyl.Text = "ビニール";
            this.Chk_Vinyl.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_DaishiFile
            // 
            this.Chk_DaishiFile.Name = "Chk_DaishiFile";
            this.Chk_DaishiFile.TabIndex = 46;
            this.Chk_DaishiFile.AutoSize = true;
            this.Chk_DaishiFile.Text = "ファイル";
            this.Chk_DaishiFile.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Txt_DaishiColor
            // 
            this.Txt_DaishiColor.Name = "Txt_DaishiColor";
            this.Txt_DaishiColor.TabIndex = 47;
            this.Txt_DaishiColor.Size = new System.Drawing.Size(100, 23);
            this.Txt_DaishiColor.Leave += new System.EventHandler(this.onFocusLeaveText);
            // 
            // Lbl_Douitsu
            // 
            this.Lbl_Douitsu.Name = "Lbl_Douitsu";
            this.Lbl_Douitsu.TabIndex = 48;
            this.Lbl_Douitsu.AutoSize = true;
            this.Lbl_Douitsu.Text = "同一図面";
            // 
            // Pnl_PrintSame
            // 
            this.Pnl_PrintSame.Controls.Add(this.Chk_NoPrintSame);
            this.Pnl_PrintSame.Controls.Add(this.Chk_NoPrintSameBOM);
            this.Pnl_PrintSame.Controls.Add(this.Chk_DoPrintSame);
            this.Pnl_PrintSame.Name = "Pnl_PrintSame";
            this.Pnl_PrintSame.TabIndex = 49;
            this.Pnl_PrintSame.AutoSize = true;
            this.Pnl_PrintSame.WrapContents = false;
            // 
            // Chk_NoPrintSame
            // 
            this.Chk_NoPrintSame.Name = "Chk_NoPrintSame";
            this.Chk_NoPrintSame.TabIndex = 50;
            this.Chk_NoPrintSame.AutoSize = true;
            this.Chk_NoPrintSame.Text = "出力しない";
            this.Chk_NoPrintSame.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_NoPrintSameBOM
            // 
            this.Chk_NoPrintSameBOM.Name = "Chk_NoPrintSameBOM";
            this.Chk_NoPrintSameBOM.TabIndex = 51;
            this.Chk_NoPrintSameBOM.AutoSize = true;
            this.Chk_NoPrintSameBOM.Text = "部品表のみ出力";
            this.Chk_NoPrintSameBOM.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_DoPrintSame
            // 
            this.Chk_DoPrintSame.Name = "Chk_DoPrintSame";
            this.Chk_DoPrintSame.TabIndex = 52;
            this.Chk_DoPrintSame.AutoSize = true;
            this.Chk_DoPrintSame.Text = "出力する";
            this.Chk_DoPrintSame.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Lbl_Nyushukko
            // 
            this.Lbl_Nyushukko.Name = "Lbl_Nyushukko";
            this.Lbl_Nyushukko.TabIndex = 53;
            this.Lbl_Nyushukko.AutoSize = true;
            this.Lbl_Nyushukko.Text = "入出庫";
            // 
            // Pnl_Nyushukko
            // 
            this.Pnl_Nyushukko.Controls.Add(this.Chk_NyushukkoFuyo);
            this.Pnl_Nyushukko.Controls.Add(this.Chk_Nyuko);
            this.Pnl_Nyushukko.Controls.Add(this.Chk_Syukko);
            this.Pnl_Nyushukko.Name = "Pnl_Nyushukko";
            this.Pnl_Nyushukko.TabIndex = 54;
            this.Pnl_Nyushukko.AutoSize = true;
            this.Pnl_Nyushukko.WrapContents = false;
            // 
            // Chk_NyushukkoFuyo
            // 
            this.Chk_NyushukkoFuyo.Name = "Chk_NyushukkoFuyo";
            this.Chk_NyushukkoFuyo.TabIndex = 55;
            this.Chk_NyushukkoFuyo.AutoSize = true;
            this.Chk_NyushukkoFuyo.Text = "不要";
            this.Chk_NyushukkoFuyo.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_Nyuko
            // 
            this.Chk_Nyuko.Name = "Chk_Nyuko";
            this.Chk_Nyuko.TabIndex = 56;
            this.Chk_Nyuko.AutoSize = true;
            this.Chk_Nyuko.Text = "入庫";
            this.Chk_Nyuko.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_Syukko
            // 
            this.Chk_Syukko.Name = "Chk_Syukko";
            this.Chk_Syukko.TabIndex = 57;
            this.Chk_Syukko.AutoSize = true;
            this.Chk_Syukko.Text = "出庫";
            this.Chk_Syukko.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Lbl_Henkyaku
            // 
            this.Lbl_Henkyaku.Name = "Lbl_Henkyaku";
            this.Lbl_Henkyaku.TabIndex = 58;
            this.Lbl_Henkyaku.AutoSize = true;
            this.Lbl_Henkyaku.Text = "返却";
            // 
            // Pnl_Henkyaku
            // 
            this.Pnl_Henkyaku.Controls.Add(this.Chk_HenkyakuFuyo);
            this.Pnl_Henkyaku.Controls.Add(this.Chk_HenkyakuYo);
            this.Pnl_Henkyaku.Name = "Pnl_Henkyaku";
            this.Pnl_Henkyaku.TabIndex = 59;
            this.Pnl_Henkyaku.AutoSize = true;
            this.Pnl_Henkyaku.WrapContents = false;
            // 
            // Chk_HenkyakuFuyo
            // 
            this.Chk_HenkyakuFuyo.Name = "Chk_HenkyakuFuyo";
            this.Chk_HenkyakuFuyo.TabIndex = 60;
            this.Chk_HenkyakuFuyo.AutoSize = true;
            this.Chk_HenkyakuFuyo.Text = "不要";
            this.Chk_HenkyakuFuyo.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Chk_HenkyakuYo
            // 
            this.Chk_HenkyakuYo.Name = "Chk_HenkyakuYo";
            this.Chk_HenkyakuYo.TabIndex = 61;
            this.Chk_HenkyakuYo.AutoSize = true;
            this.Chk_HenkyakuYo.Text = "要";
            this.Chk_HenkyakuYo.Click += new System.EventHandler(this.onRadioButtonClick);
            // 
            // Lbl_HenkyakuMessage
            // 
            this.Lbl_HenkyakuMessage.Name = "Lbl_HenkyakuMessage";
            this.Lbl_HenkyakuMessage.TabIndex = 62;
            this.Lbl_HenkyakuMessage.AutoSize = true;
            this.Lbl_HenkyakuMessage.Text = "返却が要の場合は返却予定日を入力してください";
            // 
            // Lbl_Stamp
            // 
            this.Lbl_Stamp.Name = "Lbl_Stamp";
            this.Lbl_Stamp.TabIndex = 63;
            this.Lbl_Stamp.AutoSize = true;
            this.Lbl_Stamp.Text = "押印";
            // 
            // Pnl_Stamp
            // 
            this.Pnl_Stamp.Controls.Add(this.Chk_StampDate);
            this.Pnl_Stamp.Controls.Add(this.Chk_StampSonae);
            this.Pnl_Stamp.Controls.Add(this.Chk_StampCorrection);
            this.Pnl_Stamp.Controls.Add(this.Chk_StampReference);
            this.Pnl_Stamp.Controls.Add(this.Chk_StampEibun);
            this.Pnl_Stamp.Name = "Pnl_Stamp";
            this.Pnl_Stamp.TabIndex = 64;
            this.Pnl_Stamp.AutoSize = true;
            this.Pnl_Stamp.WrapContents = false;
            // 
            // Chk_StampDate
            // 
            this.Chk_StampDate.Name = "Chk_StampDate";
            this.Chk_StampDate.TabIndex = 65;
            this.Chk_StampDate.AutoSize = true;
            this.Chk_StampDate.Text = "日付";
            this.Chk_StampDate.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_StampSonae
            // 
            this.Chk_StampSonae.Name = "Chk_StampSonae";
            this.Chk_StampSonae.TabIndex = 66;
            this.Chk_StampSonae.AutoSize = true;
            this.Chk_StampSonae.Text = "備";
            this.Chk_StampSonae.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_StampCorrection
            // 
            this.Chk_StampCorrection.Name = "Chk_StampCorrection";
            this.Chk_StampCorrection.TabIndex = 67;
            this.Chk_StampCorrection.AutoSize = true;
            this.Chk_StampCorrection.Text = "訂";
            this.Chk_StampCorrection.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_StampReference
            // 
            this.Chk_StampReference.Name = "Chk_StampReference";
            this.Chk_StampReference.TabIndex = 68;
            this.Chk_StampReference.AutoSize = true;
            this.Chk_StampReference.Text = "参考";
            this.Chk_StampReference.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_StampEibun
            // 
            this.Chk_StampEibun.Name = "Chk_StampEibun";
            this.Chk_StampEibun.TabIndex = 69;
            this.Chk_StampEibun.AutoSize = true;
            this.Chk_StampEibun.Text = "英文";
            this.Chk_StampEibun.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Lbl_PaperSize
            // 
            this.Lbl_PaperSize.Name = "Lbl_PaperSize";
            this.Lbl_PaperSize.TabIndex = 70;
            this.Lbl_PaperSize.AutoSize = true;
            this.Lbl_PaperSize.Text = "出力サイズ（原図→出力）";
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
            this.Pnl_PrintPaperSize.TabIndex = 71;
            this.Pnl_PrintPaperSize.AutoSize = true;
            this.Pnl_PrintPaperSize.ColumnCount = 4;
            this.Pnl_PrintPaperSize.RowCount = 4;
            // 
            // Chk_PrintPaperSizeA1toA1
            // 
            this.Chk_PrintPaperSizeA1toA1.Name = "Chk_PrintPaperSizeA1toA1";
            this.Chk_PrintPaperSizeA1toA1.TabIndex = 72;
            this.Chk_PrintPaperSizeA1toA1.AutoSize = true;
            this.Chk_PrintPaperSizeA1toA1.Text = "A1→A1";
            this.Chk_PrintPaperSizeA1toA1.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA1toA2
            // 
            this.Chk_PrintPaperSizeA1toA2.Name = "Chk_PrintPaperSizeA1toA2";
            this.Chk_PrintPaperSizeA1toA2.TabIndex = 73;
            this.Chk_PrintPaperSizeA1toA2.AutoSize = true;
            this.Chk_PrintPaperSizeA1toA2.Text = "A1→A2";
            this.Chk_PrintPaperSizeA1toA2.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA1toA3
            // 
            this.Chk_PrintPaperSizeA1toA3.Name = "Chk_PrintPaperSizeA1toA3";
            this.Chk_PrintPaperSizeA1toA3.TabIndex = 74;
            this.Chk_PrintPaperSizeA1toA3.AutoSize = true;
            this.Chk_PrintPaperSizeA1toA3.Text = "A1→A3";
            this.Chk_PrintPaperSizeA1toA3.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA1toA4
            // 
            this.Chk_PrintPaperSizeA1toA4.Name = "Chk_PrintPaperSizeA1toA4";
            this.Chk_PrintPaperSizeA1toA4.TabIndex = 75;
            this.Chk_PrintPaperSizeA1toA4.AutoSize = true;
            this.Chk_PrintPaperSizeA1toA4.Text = "A1→A4";
            this.Chk_PrintPaperSizeA1toA4.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA2toA1
            // 
            this.Chk_PrintPaperSizeA2toA1.Name = "Chk_PrintPaperSizeA2toA1";
            this.Chk_PrintPaperSizeA2toA1.TabIndex = 76;
            this.Chk_PrintPaperSizeA2toA1.AutoSize = true;
            this.Chk_PrintPaperSizeA2toA1.Text = "A2→A1";
            this.Chk_PrintPaperSizeA2toA1.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA2toA2
            // 
            this.Chk_PrintPaperSizeA2toA2.Name = "Chk_PrintPaperSizeA2toA2";
            this.Chk_PrintPaperSizeA2toA2.TabIndex = 77;
            this.Chk_PrintPaperSizeA2toA2.AutoSize = true;
            this.Chk_PrintPaperSizeA2toA2.Text = "A2→A2";
            this.Chk_PrintPaperSizeA2toA2.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA2toA3
            // 
            this.Chk_PrintPaperSizeA2toA3.Name = "Chk_PrintPaperSizeA2toA3";
            this.Chk_PrintPaperSizeA2toA3.TabIndex = 78;
            this.Chk_PrintPaperSizeA2toA3.AutoSize = true;
            this.Chk_PrintPaperSizeA2toA3.Text = "A2→A3";
            this.Chk_PrintPaperSizeA2toA3.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA2toA4
            // 
            this.Chk_PrintPaperSizeA2toA4.Name = "Chk_PrintPaperSizeA2toA4";
            this.Chk_PrintPaperSizeA2toA4.TabIndex = 79;
            this.Chk_PrintPaperSizeA2toA4.AutoSize = true;
            this.Chk_PrintPaperSizeA2toA4.Text = "A2→A4";
            this.Chk_PrintPaperSizeA2toA4.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA3toA1
            // 
            this.Chk_PrintPaperSizeA3toA1.Name = "Chk_PrintPaperSizeA3toA1";
            this.Chk_PrintPaperSizeA3toA1.TabIndex = 80;
            this.Chk_PrintPaperSizeA3toA1.AutoSize = true;
            this.Chk_PrintPaperSizeA3toA1.Text = "A3→A1";
            this.Chk_PrintPaperSizeA3toA1.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA3toA2
            // 
            this.Chk_PrintPaperSizeA3toA2.Name = "Chk_PrintPaperSizeA3toA2";
            this.Chk_PrintPaperSizeA3toA2.TabIndex = 81;
            this.Chk_PrintPaperSizeA3toA2.AutoSize = true;
            this.Chk_PrintPaperSizeA3toA2.Text = "A3→A2";
            this.Chk_PrintPaperSizeA3toA2.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA3toA3
            // 
            this.Chk_PrintPaperSizeA3toA3.Name = "Chk_PrintPaperSizeA3toA3";
            this.Chk_PrintPaperSizeA3toA3.TabIndex = 82;
            this.Chk_PrintPaperSizeA3toA3.AutoSize = true;
            this.Chk_PrintPaperSizeA3toA3.Text = "A3→A3";
            this.Chk_PrintPaperSizeA3toA3.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA3toA4
            // 
            this.Chk_PrintPaperSizeA3toA4.Name = "Chk_PrintPaperSizeA3toA4";
            this.Chk_PrintPaperSizeA3toA4.TabIndex = 83;
            this.Chk_PrintPaperSizeA3toA4.AutoSize = true;
            this.Chk_PrintPaperSizeA3toA4.Text = "A3→A4";
            this.Chk_PrintPaperSizeA3toA4.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA4toA1
            // 
            this.Chk_PrintPaperSizeA4toA1.Name = "Chk_PrintPaperSizeA4toA1";
            this.Chk_PrintPaperSizeA4toA1.TabIndex = 84;
            this.Chk_PrintPaperSizeA4toA1.AutoSize = true;
            this.Chk_PrintPaperSizeA4toA1.Text = "A4→A1";
            this.Chk_PrintPaperSizeA4toA1.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA4toA2
            // 
            this.Chk_PrintPaperSizeA4toA2.Name = "Chk_PrintPaperSizeA4toA2";
            this.Chk_PrintPaperSizeA4toA2.TabIndex = 85;
            this.Chk_PrintPaperSizeA4toA2.AutoSize = true;
            this.Chk_PrintPaperSizeA4toA2.Text = "A4→A2";
            this.Chk_PrintPaperSizeA4toA2.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA4toA3
            // 
            this.Chk_PrintPaperSizeA4toA3.Name = "Chk_PrintPaperSizeA4toA3";
            this.Chk_PrintPaperSizeA4toA3.TabIndex = 86;
            this.Chk_PrintPaperSizeA4toA3.AutoSize = true;
            this.Chk_PrintPaperSizeA4toA3.Text = "A4→A3";
            this.Chk_PrintPaperSizeA4toA3.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Chk_PrintPaperSizeA4toA4
            // 
            this.Chk_PrintPaperSizeA4toA4.Name = "Chk_PrintPaperSizeA4toA4";
            this.Chk_PrintPaperSizeA4toA4.TabIndex = 87;
            this.Chk_PrintPaperSizeA4toA4.AutoSize = true;
            this.Chk_PrintPaperSizeA4toA4.Text = "A4→A4";
            this.Chk_PrintPaperSizeA4toA4.Click += new System.EventHandler(this.onCheckBoxClick);
            // 
            // Lbl_DeliveryDate
            // 
            this.Lbl_DeliveryDate.Name = "Lbl_DeliveryDate";
            this.Lbl_DeliveryDate.TabIndex = 88;
            this.Lbl_DeliveryDate.AutoSize = true;
            this.Lbl_DeliveryDate.Text = "希望納期";
            // 
            // Txt_DeliveryTime
            // 
            this.Txt_DeliveryTime.Name = "Txt_DeliveryTime";
            this.Txt_DeliveryTime.TabIndex = 89;
            this.Txt_DeliveryTime.Size = new System.Drawing.Size(120, 23);
            this.Txt_DeliveryTime.Leave += new System.EventHandler(this.onFocusLeaveText);
            // 
            // Lbl_Bikou
            // 
            this.Lbl_Bikou.Name = "Lbl_Bikou";
            this.Lbl_Bikou.TabIndex = 90;
            this.Lbl_Bikou.AutoSize = true;
            this.Lbl_Bikou.Text = "備考";
            // 
            // Txt_Bikou
            // 
            this.Txt_Bikou.Name = "Txt_Bikou";
            this.Txt_Bikou.TabIndex = 91;
            this.Txt_Bikou.Size = new System.Drawing.Size(500, 46);
            this.Txt_Bikou.Multiline = true;
            this.Txt_Bikou.Leave += new System.EventHandler(this.onFocusLeaveText);
            // 
            // Lbl_FeeEtc
            // 
            this.Lbl_FeeEtc.Name = "Lbl_FeeEtc";
            this.Lbl_FeeEtc.TabIndex = 92;
            this.Lbl_FeeEtc.AutoSize = true;
            this.Lbl_FeeEtc.Text = "手数料等";
            // 
            // Txt_FeeEtc
            // 
            this.Txt_FeeEtc.Name = "Txt_FeeEtc";
            this.Txt_FeeEtc.TabIndex = 93;
            this.Txt_FeeEtc.Size = new System.Drawing.Size(80, 23);
            this.Txt_FeeEtc.Enter += new System.EventHandler(this.onFocusEnter);
            this.Txt_FeeEtc.Leave += new System.EventHandler(this.onFocusLeave);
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
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoColorTitle, 0, 5);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoColorValue, 1, 5);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoDouitsuTitle, 0, 6);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoDouitsuValue, 1, 6);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoNyusyukoTitle, 0, 7);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoNyusyukoValue, 1, 7);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoHenkyakuTitle, 0, 8);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoHenkyakuValue, 1, 8);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoStampTitle, 0, 9);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoStampValue, 1, 9);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoPaperSizeTitle, 0, 10);
            this.Pnl_SettingInfo.Controls.Add(this.Lbl_InfoPaperSizeValue, 1, 10);
            this.Pnl_SettingInfo.Name = "Pnl_SettingInfo";
            this.Pnl_SettingInfo.TabIndex = 94;
            this.Pnl_SettingInfo.AutoSize = true;
            this.Pnl_SettingInfo.ColumnCount = 2;
            this.Pnl_SettingInfo.RowCount = 12;
            this.Pnl_SettingInfo.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.Pnl_SettingInfo.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.Pnl_SettingInfo_CellPaint);
            // 
            // Lbl_InfoPaperTitle
            // 
            this.Lbl_InfoPaperTitle.Name = "Lbl_InfoPaperTitle";
            this.Lbl_InfoPaperTitle.TabIndex = 95;
            this.Lbl_InfoPaperTitle.AutoSize = true;
            this.Lbl_InfoPaperTitle.Text = "用紙";
            this.Lbl_InfoPaperTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoPaperValue
            // 
            this.Lbl_InfoPaperValue.Name = "Lbl_InfoPaperValue";
            this.Lbl_InfoPaperValue.TabIndex = 96;
            this.Lbl_InfoPaperValue.AutoSize = true;
            this.Lbl_InfoPaperValue.Text = "";
            this.Lbl_InfoPaperValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoOriTitle
            // 
            this.Lbl_InfoOriTitle.Name = "Lbl_InfoOriTitle";
            this.Lbl_InfoOriTitle.TabIndex = 97;
            this.Lbl_InfoOriTitle.AutoSize = true;
            this.Lbl_InfoOriTitle.Text = "折り";
            this.Lbl_InfoOriTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoOriValue
            // 
            this.Lbl_InfoOriValue.Name = "Lbl_InfoOriValue";
            this.Lbl_InfoOriValue.TabIndex = 98;
            this.Lbl_InfoOriValue.AutoSize = true;
            this.Lbl_InfoOriValue.Text = "";
            this.Lbl_InfoOriValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoHodomeTitle
            // 
            this.Lbl_InfoHodomeTitle.Name = "Lbl_InfoHodomeTitle";
            this.Lbl_InfoHodomeTitle.TabIndex = 99;
            this.Lbl_InfoHodomeTitle.AutoSize = true;
            this.Lbl_InfoHodomeTitle.Text = "穂留め";
            this.Lbl_InfoHodomeTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoHodomeValue
            // 
            this.Lbl_InfoHodomeValue.Name = "Lbl_InfoHodomeValue";
            this.Lbl_InfoHodomeValue.TabIndex = 100;
            this.Lbl_InfoHodomeValue.AutoSize = true;
            this.Lbl_InfoHodomeValue.Text = "";
            this.Lbl_InfoHodomeValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoAnaAkeTitle
            // 
            this.Lbl_InfoAnaAkeTitle.Name = "Lbl_InfoAnaAkeTitle";
            this.Lbl_InfoAnaAkeTitle.TabIndex = 101;
            this.Lbl_InfoAnaAkeTitle.AutoSize = true;
            this.Lbl_InfoAnaAkeTitle.Text = "穴開け";
            this.Lbl_InfoAnaAkeTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoAnaAkeValue
            // 
            this.Lbl_InfoAnaAkeValue.Name = "Lbl_InfoAnaAkeValue";
            this.Lbl_InfoAnaAkeValue.TabIndex = 102;
            this.Lbl_InfoAnaAkeValue.AutoSize = true;
            this.Lbl_InfoAnaAkeValue.Text = "";
            this.Lbl_InfoAnaAkeValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoDaishiTitle
            // 
            this.Lbl_InfoDaishiTitle.Name = "Lbl_InfoDaishiTitle";
            this.Lbl_InfoDaishiTitle.TabIndex = 103;
            this.Lbl_InfoDaishiTitle.AutoSize = true;
            this.Lbl_InfoDaishiTitle.Text = "台紙";
            this.Lbl_InfoDaishiTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoDaishiValue
            // 
            this.Lbl_InfoDaishiValue.Name = "Lbl_InfoDaishiValue";
            this.Lbl_InfoDaishiValue.TabIndex = 104;
            this.Lbl_InfoDaishiValue.AutoSize = true;
            this.Lbl_InfoDaishiValue.Text = "";
            this.Lbl_InfoDaishiValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoColorTitle
            // 
            this.Lbl_InfoColorTitle.Name = "Lbl_InfoColorTitle";
            this.Lbl_InfoColorTitle.TabIndex = 105;
            this.Lbl_InfoColorTitle.AutoSize = true;
            this.Lbl_InfoColorTitle.Text = "台紙色";
            this.Lbl_InfoColorTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoColorValue
            // 
            this.Lbl_InfoColorValue.Name = "Lbl_InfoColorValue";
            this.Lbl_InfoColorValue.TabIndex = 106;
            this.Lbl_InfoColorValue.AutoSize = true;
            this.Lbl_InfoColorValue.Text = "";
            this.Lbl_InfoColorValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoDouitsuTitle
            // 
            this.Lbl_InfoDouitsuTitle.Name = "Lbl_InfoDouitsuTitle";
            this.Lbl_InfoDouitsuTitle.TabIndex = 107;
            this.Lbl_InfoDouitsuTitle.AutoSize = true;
            this.Lbl_InfoDouitsuTitle.Text = "同一図面";
            this.Lbl_InfoDouitsuTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoDouitsuValue
            // 
            this.Lbl_InfoDouitsuValue.Name = "Lbl_InfoDouitsuValue";
            this.Lbl_InfoDouitsuValue.TabIndex = 108;
            this.Lbl_InfoDouitsuValue.AutoSize = true;
            this.Lbl_InfoDouitsuValue.Text = "";
            this.Lbl_InfoDouitsuValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoNyusyukoTitle
            // 
            this.Lbl_InfoNyusyukoTitle.Name = "Lbl_InfoNyusyukoTitle";
            this.Lbl_InfoNyusyukoTitle.TabIndex = 109;
            this.Lbl_InfoNyusyukoTitle.AutoSize = true;
            this.Lbl_InfoNyusyukoTitle.Text = "入出庫";
            this.Lbl_InfoNyusyukoTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoNyusyukoValue
            // 
            this.Lbl_InfoNyusyukoValue.Name = "Lbl_InfoNyusyukoValue";
            this.Lbl_InfoNyusyukoValue.TabIndex = 110;
            this.Lbl_InfoNyusyukoValue.AutoSize = true;
            this.Lbl_InfoNyusyukoValue.Text = "";
            this.Lbl_InfoNyusyukoValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoHenkyakuTitle
            // 
            this.Lbl_InfoHenkyakuTitle.Name = "Lbl_InfoHenkyakuTitle";
            this.Lbl_InfoHenkyakuTitle.TabIndex = 111;
            this.Lbl_InfoHenkyakuTitle.AutoSize = true;
            this.Lbl_InfoHenkyakuTitle.Text = "返却";
            this.Lbl_InfoHenkyakuTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoHenkyakuValue
            // 
            this.Lbl_InfoHenkyakuValue.Name = "Lbl_InfoHenkyakuValue";
            this.Lbl_InfoHenkyakuValue.TabIndex = 112;
            this.Lbl_InfoHenkyakuValue.AutoSize = true;
            this.Lbl_InfoHenkyakuValue.Text = "";
            this.Lbl_InfoHenkyakuValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoStampTitle
            // 
            this.Lbl_InfoStampTitle.Name = "Lbl_InfoStampTitle";
            this.Lbl_InfoStampTitle.TabIndex = 113;
            this.Lbl_InfoStampTitle.AutoSize = true;
            this.Lbl_InfoStampTitle.Text = "押印";
            this.Lbl_InfoStampTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoStampValue
            // 
            this.Lbl_InfoStampValue.Name = "Lbl_InfoStampValue";
            this.Lbl_InfoStampValue.TabIndex = 114;
            this.Lbl_InfoStampValue.AutoSize = true;
            this.Lbl_InfoStampValue.Text = "";
            this.Lbl_InfoStampValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoPaperSizeTitle
            // 
            this.Lbl_InfoPaperSizeTitle.Name = "Lbl_InfoPaperSizeTitle";
            this.Lbl_InfoPaperSizeTitle.TabIndex = 115;
            this.Lbl_InfoPaperSizeTitle.AutoSize = true;
            this.Lbl_InfoPaperSizeTitle.Text = "出力サイズ";
            this.Lbl_InfoPaperSizeTitle.BackColor = System.Drawing.Color.Transparent;
            // 
            // Lbl_InfoPaperSizeValue
            // 
            this.Lbl_InfoPaperSizeValue.Name = "Lbl_InfoPaperSizeValue";
            this.Lbl_InfoPaperSizeValue.TabIndex = 116;
            this.Lbl_InfoPaperSizeValue.AutoSize = true;
            this.Lbl_InfoPaperSizeValue.Text = "";
            this.Lbl_InfoPaperSizeValue.BackColor = System.Drawing.Color.Transparent;
            // 
            // Pnl_BusuInfo
            // 
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BusuHead1, 1, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BusuHead2, 2, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BusuHead3, 3, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BusuHead4, 4, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BusuHead5, 5, 0);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BusuAll, 0, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll, 1, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll_A1, 2, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll_A2, 3, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll_A3, 4, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuAll_A4, 5, 1);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BusuShijisho, 0, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho, 1, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho_A1, 2, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho_A2, 3, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho_A3, 4, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuShijisho_A4, 5, 2);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_BusuBuhinhyoAndShijisho, 0, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho, 1, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho_A1, 2, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho_A2, 3, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho_A3, 4, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_BusuBuhinhyoAndShijisho_A4, 5, 3);
            this.Pnl_BusuInfo.Controls.Add(this.Lbl_Count, 0, 4);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_CountA1, 2, 4);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_CountA2, 3, 4);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_CountA3, 4, 4);
            this.Pnl_BusuInfo.Controls.Add(this.Txt_CountA4, 5, 4);
            this.Pnl_BusuInfo.Name = "Pnl_BusuInfo";
            this.Pnl_BusuInfo.TabIndex = 117;
            this.Pnl_BusuInfo.AutoSize = true;
            this.Pnl_BusuInfo.ColumnCount = 6;
            this.Pnl_BusuInfo.RowCount = 5;
            // 
            // Lbl_BusuHead1
            // 
            this.Lbl_BusuHead1.Name = "Lbl_BusuHead1";
            this.Lbl_BusuHead1.TabIndex = 118;
            this.Lbl_BusuHead1.AutoSize = true;
            this.Lbl_BusuHead1.Text = "部数";
            // 
            // Lbl_BusuHead2
            // 
            this.Lbl_BusuHead2.Name = "Lbl_BusuHead2";
            this.Lbl_BusuHead2.TabIndex = 119;
            this.Lbl_BusuHead2.AutoSize = true;
            this.Lbl_BusuHead2.Text = "A1";
            // 
            // Lbl_BusuHead3
            // 
            this.Lbl_BusuHead3.Name = "Lbl_BusuHead3";
            this.Lbl_BusuHead3.TabIndex = 120;
            this.Lbl_BusuHead3.AutoSize = true;
            this.Lbl_BusuHead3.Text = "A2";
            // 
            // Lbl_BusuHead4
            // 
            this.Lbl_BusuHead4.Name = "Lbl_BusuHead4";
            this.Lbl_BusuHead4.TabIndex = 121;
            this.Lbl_BusuHead4.AutoSize = true;
            this.Lbl_BusuHead4.Text = "A3";
            // 
            // Lbl_BusuHead5
            // 
            this.Lbl_BusuHead5.Name = "Lbl_BusuHead5";
            this.Lbl_BusuHead5.TabIndex = 122;
            this.Lbl_BusuHead5.AutoSize = true;
            this.Lbl_BusuHead5.Text = "A4";
            // 
            // Lbl_BusuAll
            // 
            this.Lbl_BusuAll.Name = "Lbl_BusuAll";
            this.Lbl_BusuAll.TabIndex = 123;
            this.Lbl_BusuAll.AutoSize = true;
            this.Lbl_BusuAll.Text = "全体";
            // 
            // Txt_BusuAll
            // 
            this.Txt_BusuAll.Name = "Txt_BusuAll";
            this.Txt_BusuAll.TabIndex = 124;
            this.Txt_BusuAll.Size = new System.Drawing.Size(50, 23);
            this.Txt_BusuAll.Enter += new System.EventHandler(this.onFocusEnter);
            this.Txt_BusuAll.Leave += new System.EventHandler(this.onFocusLeave);
            // 
            // Txt_BusuAll_A1
            // 
            this.Txt_BusuAll_A1.Name = "Txt_BusuAll_A1";
            this.Txt_BusuAll_A1.TabIndex = 125;
            this.Txt_BusuAll_A1.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuAll_A1.ReadOnly = true;
            // 
            // Txt_BusuAll_A2
            // 
            this.Txt_BusuAll_A2.Name = "Txt_BusuAll_A2";
            this.Txt_BusuAll_A2.TabIndex = 126;
            this.Txt_BusuAll_A2.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuAll_A2.ReadOnly = true;
            // 
            // Txt_BusuAll_A3
            // 
            this.Txt_BusuAll_A3.Name = "Txt_BusuAll_A3";
            this.Txt_BusuAll_A3.TabIndex = 127;
            this.Txt_BusuAll_A3.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuAll_A3.ReadOnly = true;
            // 
            // Txt_BusuAll_A4
            // 
            this.Txt_BusuAll_A4.Name = "Txt_BusuAll_A4";
            this.Txt_BusuAll_A4.TabIndex = 128;
            this.Txt_BusuAll_A4.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuAll_A4.ReadOnly = true;
            // 
            // Lbl_BusuShijisho
            // 
            this.Lbl_BusuShijisho.Name = "Lbl_BusuShijisho";
            this.Lbl_BusuShijisho.TabIndex = 129;
            this.Lbl_BusuShijisho.AutoSize = true;
            this.Lbl_BusuShijisho.Text = "指示書";
            // 
            // Txt_BusuShijisho
            // 
            this.Txt_BusuShijisho.Name = "Txt_BusuShijisho";
            this.Txt_BusuShijisho.TabIndex = 130;
            this.Txt_BusuShijisho.Size = new System.Drawing.Size(50, 23);
            this.Txt_BusuShijisho.Enter += new System.EventHandler(this.onFocusEnter);
            this.Txt_BusuShijisho.Leave += new System.EventHandler(this.onFocusLeave);
            // 
            // Txt_BusuShijisho_A1
            // 
            this.Txt_BusuShijisho_A1.Name = "Txt_BusuShijisho_A1";
            this.Txt_BusuShijisho_A1.TabIndex = 131;
            this.Txt_BusuShijisho_A1.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuShijisho_A1.ReadOnly = true;
            // 
            // Txt_BusuShijisho_A2
            // 
            this.Txt_BusuShijisho_A2.Name = "Txt_BusuShijisho_A2";
            this.Txt_BusuShijisho_A2.TabIndex = 132;
            this.Txt_BusuShijisho_A2.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuShijisho_A2.ReadOnly = true;
            // 
            // Txt_BusuShijisho_A3
            // 
            this.Txt_BusuShijisho_A3.Name = "Txt_BusuShijisho_A3";
            this.Txt_BusuShijisho_A3.TabIndex = 133;
            this.Txt_BusuShijisho_A3.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuShijisho_A3.ReadOnly = true;
            // 
            // Txt_BusuShijisho_A4
            // 
            this.Txt_BusuShijisho_A4.Name = "Txt_BusuShijisho_A4";
            this.Txt_BusuShijisho_A4.TabIndex = 134;
            this.Txt_BusuShijisho_A4.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuShijisho_A4.ReadOnly = true;
            // 
            // Lbl_BusuBuhinhyoAndShijisho
            // 
            this.Lbl_BusuBuhinhyoAndShijisho.Name = "Lbl_BusuBuhinhyoAndShijisho";
            this.Lbl_BusuBuhinhyoAndShijisho.TabIndex = 135;
            this.Lbl_BusuBuhinhyoAndShijisho.AutoSize = true;
            this.Lbl_BusuBuhinhyoAndShijisho.Text = "部品表・指示書";
            // 
            // Txt_BusuBuhinhyoAndShijisho
            // 
            this.Txt_BusuBuhinhyoAndShijisho.Name = "Txt_BusuBuhinhyoAndShijisho";
            this.Txt_BusuBuhinhyoAndShijisho.TabIndex = 136;
            this.Txt_BusuBuhinhyoAndShijisho.Size = new System.Drawing.Size(50, 23);
            this.Txt_BusuBuhinhyoAndShijisho.Enter += new System.EventHandler(this.onFocusEnter);
            this.Txt_BusuBuhinhyoAndShijisho.Leave += new System.EventHandler(this.onFocusLeave);
            // 
            // Txt_BusuBuhinhyoAndShijisho_A1
            // 
            this.Txt_BusuBuhinhyoAndShijisho_A1.Name = "Txt_BusuBuhinhyoAndShijisho_A1";
            this.Txt_BusuBuhinhyoAndShijisho_A1.TabIndex = 137;
            this.Txt_BusuBuhinhyoAndShijisho_A1.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuBuhinhyoAndShijisho_A1.ReadOnly = true;
            // 
            // Txt_BusuBuhinhyoAndShijisho_A2
            // 
            this.Txt_BusuBuhinhyoAndShijisho_A2.Name = "Txt_BusuBuhinhyoAndShijisho_A2";
            this.Txt_BusuBuhinhyoAndShijisho_A2.TabIndex = 138;
            this.Txt_BusuBuhinhyoAndShijisho_A2.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuBuhinhyoAndShijisho_A2.ReadOnly = true;
            // 
            // Txt_BusuBuhinhyoAndShijisho_A3
            // 
            this.Txt_BusuBuhinhyoAndShijisho_A3.Name = "Txt_BusuBuhinhyoAndShijisho_A3";
            this.Txt_BusuBuhinhyoAndShijisho_A3.TabIndex = 139;
            this.Txt_BusuBuhinhyoAndShijisho_A3.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuBuhinhyoAndShijisho_A3.ReadOnly = true;
            // 
            // Txt_BusuBuhinhyoAndShijisho_A4
            // 
            this.Txt_BusuBuhinhyoAndShijisho_A4.Name = "Txt_BusuBuhinhyoAndShijisho_A4";
            this.Txt_BusuBuhinhyoAndShijisho_A4.TabIndex = 140;
            this.Txt_BusuBuhinhyoAndShijisho_A4.Size = new System.Drawing.Size(60, 23);
            this.Txt_BusuBuhinhyoAndShijisho_A4.ReadOnly = true;
            // 
            // Lbl_Count
            // 
            this.Lbl_Count.Name = "Lbl_Count";
            this.Lbl_Count.TabIndex = 141;
            this.Lbl_Count.AutoSize = true;
            this.Lbl_Count.Text = "コピー枚数";
            // 
            // Txt_CountA1
            // 
            this.Txt_CountA1.Name = "Txt_CountA1";
            this.Txt_CountA1.TabIndex = 142;
            this.Txt_CountA1.Size = new System.Drawing.Size(60, 23);
            this.Txt_CountA1.ReadOnly = true;
            // 
            // Txt_CountA2
            // 
            this.Txt_CountA2.Name = "Txt_CountA2";
            this.Txt_CountA2.TabIndex = 143;
            this.Txt_CountA2.Size = new System.Drawing.Size(60, 23);
            this.Txt_CountA2.ReadOnly = true;
            // 
            // Txt_CountA3
            // 
            this.Txt_CountA3.Name = "Txt_CountA3";
            this.Txt_CountA3.TabIndex = 144;
            this.Txt_CountA3.Size = new System.Drawing.Size(60, 23);
            this.Txt_CountA3.ReadOnly = true;
            // 
            // Txt_CountA4
            // 
            this.Txt_CountA4.Name = "Txt_CountA4";
            this.Txt_CountA4.TabIndex = 145;
            this.Txt_CountA4.Size = new System.Drawing.Size(60, 23);
            this.Txt_CountA4.ReadOnly = true;
            // 
            // Pnl_PrintBusu
            // 
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_GenzukoKomoku);
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_PrintBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Txt_PrintBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_CompletePrintBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Txt_CompletePrintBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Lbl_RemainBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Txt_RemainBusu);
            this.Pnl_PrintBusu.Controls.Add(this.Btn_Print);
            this.Pnl_PrintBusu.Controls.Add(this.Btn_Output1);
            this.Pnl_PrintBusu.Controls.Add(this.Btn_Output2);
            this.Pnl_PrintBusu.Name = "Pnl_PrintBusu";
            this.Pnl_PrintBusu.TabIndex = 146;
            this.Pnl_PrintBusu.AutoSize = true;
            this.Pnl_PrintBusu.WrapContents = false;
            // 
            // Lbl_GenzukoKomoku
            // 
            this.Lbl_GenzukoKomoku.Name = "Lbl_GenzukoKomoku";
            this.Lbl_GenzukoKomoku.TabIndex = 147;
            this.Lbl_GenzukoKomoku.AutoSize = true;
            this.Lbl_GenzukoKomoku.Text = "【原図庫】";
            this.Lbl_GenzukoKomoku.Visible = false;
            // 
            // Lbl_PrintBusu
            // 
            this.Lbl_PrintBusu.Name = "Lbl_PrintBusu";
            this.Lbl_PrintBusu.TabIndex = 148;
            this.Lbl_PrintBusu.AutoSize = true;
            this.Lbl_PrintBusu.Text = "印刷部数";
            this.Lbl_PrintBusu.Visible = false;
            // 
            // Txt_PrintBusu
            // 
            this.Txt_PrintBusu.Name = "Txt_PrintBusu";
            this.Txt_PrintBusu.TabIndex = 149;
            this.Txt_PrintBusu.Size = new System.Drawing.Size(50, 23);
            this.Txt_PrintBusu.Visible = false;
            this.Txt_PrintBusu.Enter += new System.EventHandler(this.onFocusEnter);
            this.Txt_PrintBusu.Leave += new System.EventHandler(this.onFocusLeave);
            // 
            // Lbl_CompletePrintBusu
            // 
            this.Lbl_CompletePrintBusu.Name = "Lbl_CompletePrintBusu";
            this.Lbl_CompletePrintBusu.TabIndex = 150;
            this.Lbl_CompletePrintBusu.AutoSize = true;
            this.Lbl_CompletePrintBusu.Text = "印刷済部数";
            this.Lbl_CompletePrintBusu.Visible = false;
            // 
            // Txt_CompletePrintBusu
            // 
            this.Txt_CompletePrintBusu.Name = "Txt_CompletePrintBusu";
            this.Txt_CompletePrintBusu.TabIndex = 151;
            this.Txt_CompletePrintBusu.Size = new System.Drawing.Size(50, 23);
            this.Txt_CompletePrintBusu.Visible = false;
            this.Txt_CompletePrintBusu.ReadOnly = true;
            // 
            // Lbl_RemainBusu
            // 
            this.Lbl_RemainBusu.Name = "Lbl_RemainBusu";
            this.Lbl_RemainBusu.TabIndex = 152;
            this.Lbl_RemainBusu.AutoSize = true;
            this.Lbl_RemainBusu.Text = "未印刷部数";
            this.Lbl_RemainBusu.Visible = false;
            // 
            // Txt_RemainBusu
            // 
            this.Txt_RemainBusu.Name = "Txt_RemainBusu";
            this.Txt_RemainBusu.TabIndex = 153;
            this.Txt_RemainBusu.Size = new System.Drawing.Size(50, 23);
            this.Txt_RemainBusu.Visible = false;
            this.Txt_RemainBusu.ReadOnly = true;
            // 
            // Btn_Print
            // 
            this.Btn_Print.Name = "Btn_Print";
            this.Btn_Print.TabIndex = 154;
            this.Btn_Print.Text = "印刷";
            this.Btn_Print.Size = new System.Drawing.Size(100, 28);
            this.Btn_Print.Visible = false;
            this.Btn_Print.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_Output1
            // 
            this.Btn_Output1.Name = "Btn_Output1";
            this.Btn_Output1.TabIndex = 155;
            this.Btn_Output1.Text = "出力（1号機）";
            this.Btn_Output1.Size = new System.Drawing.Size(110, 28);
            this.Btn_Output1.Visible = false;
            this.Btn_Output1.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_Output2
            // 
            this.Btn_Output2.Name = "Btn_Output2";
            this.Btn_Output2.TabIndex = 156;
            this.Btn_Output2.Text = "出力（2号機）";
            this.Btn_Output2.Size = new System.Drawing.Size(110, 28);
            this.Btn_Output2.Visible = false;
            this.Btn_Output2.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Pnl_RowControl
            // 
            this.Pnl_RowControl.Controls.Add(this.Chk_AllSelect);
            this.Pnl_RowControl.Controls.Add(this.Btn_AddRow);
            this.Pnl_RowControl.Controls.Add(this.Btn_DelLastRow);
            this.Pnl_RowControl.Controls.Add(this.Img_Config);
            this.Pnl_RowControl.Name = "Pnl_RowControl";
            this.Pnl_RowControl.TabIndex = 157;
            this.Pnl_RowControl.AutoSize = true;
            this.Pnl_RowControl.WrapContents = false;
            // 
            // Chk_AllSelect
            // 
            this.Chk_AllSelect.Name = "Chk_AllSelect";
            this.Chk_AllSelect.TabIndex = 158;
            this.Chk_AllSelect.AutoSize = true;
            this.Chk_AllSelect.Text = "全選択";
            this.Chk_AllSelect.CheckedChanged += new System.EventHandler(this.Chk_AllSelect_CheckedChanged);
            // 
            // Btn_AddRow
            // 
            this.Btn_AddRow.Name = "Btn_AddRow";
            this.Btn_AddRow.TabIndex = 159;
            this.Btn_AddRow.Text = "行追加";
            this.Btn_AddRow.Size = new System.Drawing.Size(80, 28);
            this.Btn_AddRow.Click += new System.EventHandler(this.Btn_AddRow_Click);
            // 
            // Btn_DelLastRow
            // 
            this.Btn_DelLastRow.Name = "Btn_DelLastRow";
            this.Btn_DelLastRow.TabIndex = 160;
            this.Btn_DelLastRow.Text = "最終行削除";
            this.Btn_DelLastRow.Size = new System.Drawing.Size(100, 28);
            this.Btn_DelLastRow.Click += new System.EventHandler(this.Btn_DelLastRow_Click);
            // 
            // Img_Config
            // 
            this.Img_Config.Name = "Img_Config";
            this.Img_Config.TabIndex = 161;
            this.Img_Config.Size = new System.Drawing.Size(24, 24);
            this.Img_Config.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Img_Config.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Img_Config.Click += new System.EventHandler(this.Img_Config_Click);
            // 
            // Spr_Detail
            // 
            this.Spr_Detail.Name = "Spr_Detail";
            this.Spr_Detail.TabIndex = 162;
            this.Spr_Detail.Size = new System.Drawing.Size(1100, 300);
            this.Spr_Detail.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this.Spr_Detail_Sheet1 });
            this.Spr_Detail.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.Spd_Detail_CellClick);
            this.Spr_Detail.ButtonClicked += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.Spr_Detail_ButtonClicked);
            this.Spr_Detail.EditModeStarting += new FarPoint.Win.Spread.EditModeStartingEventHandler(this.Spr_Detail_EditModeStarting);
            this.Spr_Detail.EditModeOn += new System.EventHandler(this.Spd_Detail_EditModeOn);
            this.Spr_Detail.EditModeOff += new System.EventHandler(this.Spd_Detail_EditModeOff);
            this.Spr_Detail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Spr_Detail_KeyDown);
            // 
            // Spr_Detail_Sheet1
            // 
            this.Spr_Detail_Sheet1.SheetName = "Sheet1";
            this.Spr_Detail_Sheet1.AutoGenerateColumns = false;
            // 
            // Pnl_Btn
            // 
            this.Pnl_Btn.Controls.Add(this.Pnl_BtnBase);
            this.Pnl_Btn.Controls.Add(this.Pnl_BtnRegist);
            this.Pnl_Btn.Name = "Pnl_Btn";
            this.Pnl_Btn.TabIndex = 163;
            this.Pnl_Btn.AutoSize = true;
            this.Pnl_Btn.WrapContents = false;
            // 
            // Pnl_BtnBase
            // 
            this.Pnl_BtnBase.Controls.Add(this.Btn_Check);
            this.Pnl_BtnBase.Controls.Add(this.Btn_DelSameSonae);
            this.Pnl_BtnBase.Controls.Add(this.Btn_Regist);
            this.Pnl_BtnBase.Name = "Pnl_BtnBase";
            this.Pnl_BtnBase.TabIndex = 164;
            this.Pnl_BtnBase.AutoSize = true;
            this.Pnl_BtnBase.WrapContents = false;
            // 
            // Btn_Check
            // 
            this.Btn_Check.Name = "Btn_Check";
            this.Btn_Check.TabIndex = 165;
            this.Btn_Check.Text = "部品照合";
            this.Btn_Check.Size = new System.Drawing.Size(100, 28);
            this.Btn_Check.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_DelSameSonae
            // 
            this.Btn_DelSameSonae.Name = "Btn_DelSameSonae";
            this.Btn_DelSameSonae.TabIndex = 166;
            this.Btn_DelSameSonae.Text = "同一・備付削除";
            this.Btn_DelSameSonae.Size = new System.Drawing.Size(120, 28);
            this.Btn_DelSameSonae.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_Regist
            // 
            this.Btn_Regist.Name = "Btn_Regist";
            this.Btn_Regist.TabIndex = 167;
            this.Btn_Regist.Text = "登録";
            this.Btn_Regist.Size = new System.Drawing.Size(100, 28);
            this.Btn_Regist.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Pnl_BtnRegist
            // 
            this.Pnl_BtnRegist.Controls.Add(this.Btn_NyukoRegist);
            this.Pnl_BtnRegist.Controls.Add(this.Btn_NyukoConfirm);
            this.Pnl_BtnRegist.Controls.Add(this.Btn_CompBookBinding);
            this.Pnl_BtnRegist.Controls.Add(this.Btn_Ryuyou);
            this.Pnl_BtnRegist.Name = "Pnl_BtnRegist";
            this.Pnl_BtnRegist.TabIndex = 168;
            this.Pnl_BtnRegist.AutoSize = true;
            this.Pnl_BtnRegist.WrapContents = false;
            // 
            // Btn_NyukoRegist
            // 
            this.Btn_NyukoRegist.Name = "Btn_NyukoRegist";
            this.Btn_NyukoRegist.TabIndex = 169;
            this.Btn_NyukoRegist.Text = "入庫登録";
            this.Btn_NyukoRegist.Size = new System.Drawing.Size(100, 28);
            this.Btn_NyukoRegist.Visible = false;
            this.Btn_NyukoRegist.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_NyukoConfirm
            // 
            this.Btn_NyukoConfirm.Name = "Btn_NyukoConfirm";
            this.Btn_NyukoConfirm.TabIndex = 170;
            this.Btn_NyukoConfirm.Text = "入庫確認";
            this.Btn_NyukoConfirm.Size = new System.Drawing.Size(100, 28);
            this.Btn_NyukoConfirm.Visible = false;
            this.Btn_NyukoConfirm.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_CompBookBinding
            // 
            this.Btn_CompBookBinding.Name = "Btn_CompBookBinding";
            this.Btn_CompBookBinding.TabIndex = 171;
            this.Btn_CompBookBinding.Text = "完了・製本依頼";
            this.Btn_CompBookBinding.Size = new System.Drawing.Size(120, 28);
            this.Btn_CompBookBinding.Visible = false;
            this.Btn_CompBookBinding.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_Ryuyou
            // 
            this.Btn_Ryuyou.Name = "Btn_Ryuyou";
            this.Btn_Ryuyou.TabIndex = 172;
            this.Btn_Ryuyou.Text = "流用";
            this.Btn_Ryuyou.Size = new System.Drawing.Size(100, 28);
            this.Btn_Ryuyou.Click += new System.EventHandler(this.onButtonClick);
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
            // G8002PA_CopyRequest_N
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1160, 900);
            this.KeyPreview = true;
            this.Name = "G8002PA_CopyRequest_N";
            this.Text = "コピー依頼";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
            this.Shown += new System.EventHandler(this.G8002PA_CopyRequest_N_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.G8002PA_CopyRequest_N_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Detail_Sheet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Detail)).EndInit();
            this.Pnl_BtnRegist.ResumeLayout(false);
            this.Pnl_BtnRegist.PerformLayout();
            this.Pnl_BtnBase.ResumeLayout(false);
            this.Pnl_BtnBase.PerformLayout();
            this.Pnl_Btn.ResumeLayout(false);
            this.Pnl_Btn.PerformLayout();
            this.Pnl_RowControl.ResumeLayout(false);
            this.Pnl_RowControl.PerformLayout();
            this.Pnl_PrintBusu.ResumeLayout(false);
            this.Pnl_PrintBusu.PerformLayout();
            this.Pnl_BusuInfo.ResumeLayout(false);
            this.Pnl_BusuInfo.PerformLayout();
            this.Pnl_SettingInfo.ResumeLayout(false);
            this.Pnl_SettingInfo.PerformLayout();
            this.Pnl_PrintPaperSize.ResumeLayout(false);
            this.Pnl_PrintPaperSize.PerformLayout();
            this.Pnl_Stamp.ResumeLayout(false);
            this.Pnl_Stamp.PerformLayout();
            this.Pnl_Henkyaku.ResumeLayout(false);
            this.Pnl_Henkyaku.PerformLayout();
            this.Pnl_Nyushukko.ResumeLayout(false);
            this.Pnl_Nyushukko.PerformLayout();
            this.Pnl_PrintSame.ResumeLayout(false);
            this.Pnl_PrintSame.PerformLayout();
            this.Pnl_Daishi.ResumeLayout(false);
            this.Pnl_Daishi.PerformLayout();
            this.Pnl_Shiage.ResumeLayout(false);
            this.Pnl_Shiage.PerformLayout();
            this.Pnl_Ori.ResumeLayout(false);
            this.Pnl_Ori.PerformLayout();
            this.Pnl_Settings.ResumeLayout(false);
            this.Pnl_Settings.PerformLayout();
            this.Pnl_Template.ResumeLayout(false);
            this.Pnl_Template.PerformLayout();
            this.Pnl_RequestKbn.ResumeLayout(false);
            this.Pnl_RequestKbn.PerformLayout();
            this.Pnl_BasicInfo.ResumeLayout(false);
            this.Pnl_BasicInfo.PerformLayout();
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

        private System.Windows.Forms.TableLayoutPanel Pnl_Display;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Title;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_RecordName;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Status;
        private System.Windows.Forms.TableLayoutPanel Pnl_BasicInfo;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_RequestType;
        private System.Windows.Forms.FlowLayoutPanel Pnl_RequestKbn;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rad_IraiCopy;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rad_IraiSagyo;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rad_IraiRegist;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_HakkoDate;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_HakkoDate;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_HakkoUserName;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_HakkoUserName;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_ProductKbn;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_ProductKbn;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Sakuban;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Sakuban;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_HutanCode;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_HutanCode;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Tel;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Tel;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Template;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CallSetting;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_CallSetting;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_AutomaticallyCall;
        private DrawingManagementCommon.FormControl.DmsButton Btn_ReflectSetting;
        private DrawingManagementCommon.FormControl.DmsButton Btn_SaveSetting;
        private DrawingManagementCommon.FormControl.DmsButton Btn_DeleteSetting;
        private System.Windows.Forms.TableLayoutPanel Pnl_Settings;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Ori;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Ori;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_OriFuyo;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_OriFile;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_OriNormal;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Shiage;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Shiage;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_ShiageFuyo;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_Hodome;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_AnaAke;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Daishi;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Daishi;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_DaishiFuyo;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_Daishi;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_Vinyl;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_DaishiFile;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DaishiColor;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Douitsu;
        private System.Windows.Forms.FlowLayoutPanel Pnl_PrintSame;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_NoPrintSame;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_NoPrintSameBOM;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_DoPrintSame;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Nyushukko;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Nyushukko;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_NyushukkoFuyo;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_Nyuko;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_Syukko;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Henkyaku;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Henkyaku;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_HenkyakuFuyo;
        private DrawingManagementCommon.FormControl.DmsRadioButton Chk_HenkyakuYo;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_HenkyakuMessage;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Stamp;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Stamp;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_StampDate;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_StampSonae;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_StampCorrection;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_StampReference;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_StampEibun;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_PaperSize;
        private System.Windows.Forms.TableLayoutPanel Pnl_PrintPaperSize;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA1toA1;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA1toA2;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA1toA3;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA1toA4;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA2toA1;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA2toA2;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA2toA3;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA2toA4;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA3toA1;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA3toA2;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA3toA3;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA3toA4;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA4toA1;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA4toA2;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA4toA3;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_PrintPaperSizeA4toA4;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_DeliveryDate;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DeliveryTime;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Bikou;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Bikou;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_FeeEtc;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_FeeEtc;
        private System.Windows.Forms.TableLayoutPanel Pnl_SettingInfo;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoPaperTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoPaperValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoOriTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoOriValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoHodomeTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoHodomeValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoAnaAkeTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoAnaAkeValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoDaishiTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoDaishiValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoColorTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoColorValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoDouitsuTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoDouitsuValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoNyusyukoTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoNyusyukoValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoHenkyakuTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoHenkyakuValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoStampTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoStampValue;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoPaperSizeTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_InfoPaperSizeValue;
        private System.Windows.Forms.TableLayoutPanel Pnl_BusuInfo;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_BusuHead1;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_BusuHead2;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_BusuHead3;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_BusuHead4;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_BusuHead5;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_BusuAll;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuAll;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuAll_A1;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuAll_A2;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuAll_A3;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuAll_A4;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_BusuShijisho;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuShijisho;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuShijisho_A1;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuShijisho_A2;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuShijisho_A3;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuShijisho_A4;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_BusuBuhinhyoAndShijisho;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuBuhinhyoAndShijisho;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuBuhinhyoAndShijisho_A1;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuBuhinhyoAndShijisho_A2;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuBuhinhyoAndShijisho_A3;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_BusuBuhinhyoAndShijisho_A4;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Count;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_CountA1;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_CountA2;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_CountA3;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_CountA4;
        private System.Windows.Forms.FlowLayoutPanel Pnl_PrintBusu;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_GenzukoKomoku;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_PrintBusu;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_PrintBusu;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CompletePrintBusu;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_CompletePrintBusu;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_RemainBusu;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_RemainBusu;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Print;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Output1;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Output2;
        private System.Windows.Forms.FlowLayoutPanel Pnl_RowControl;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_AllSelect;
        private DrawingManagementCommon.FormControl.DmsButton Btn_AddRow;
        private DrawingManagementCommon.FormControl.DmsButton Btn_DelLastRow;
        private System.Windows.Forms.PictureBox Img_Config;
        private DrawingManagementCommon.FormControl.DmsSpread Spr_Detail;
        private FarPoint.Win.Spread.SheetView Spr_Detail_Sheet1;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Btn;
        private System.Windows.Forms.FlowLayoutPanel Pnl_BtnBase;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Check;
        private DrawingManagementCommon.FormControl.DmsButton Btn_DelSameSonae;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Regist;
        private System.Windows.Forms.FlowLayoutPanel Pnl_BtnRegist;
        private DrawingManagementCommon.FormControl.DmsButton Btn_NyukoRegist;
        private DrawingManagementCommon.FormControl.DmsButton Btn_NyukoConfirm;
        private DrawingManagementCommon.FormControl.DmsButton Btn_CompBookBinding;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Ryuyou;
        private DrawingManagementCommon.FormControl.DmsToolStripMenuItem itemTenkai;
        protected System.Windows.Forms.ContextMenuStrip context;
        private DrawingManagementCommon.FormControl.DmsToolStripMenuItem itemSort;
    }
}
