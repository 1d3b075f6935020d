namespace DrawingManagementParking.Window
{
    partial class GP0001A_Buhinhyo
    {
        /// <summary>
        /// 必要なデザイナー変数です。（破棄は Dispose の fragment が行う）
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// 画面のコントロールを作り、並べ、イベントに結び付ける
        /// （上から ヘッダー／取込／改訂／作業内容／記事／明細／ボタン。開閉エリアの縦位置は adjustMeisaiHeight が決める）
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Lay_Header = new DrawingManagementCommon.FormControl.DmsPanel();
            this.Lbl_CapZuban = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Zuban = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_KaiteiNo = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Status = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_CapSeihin = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Cmb_Seihin = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_CapTechKbn = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Cmb_TechKbn = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_CapHinmei = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Hinmei = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CapKatashiki = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Katashiki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Btn_Saiban = new DrawingManagementCommon.FormControl.DmsButton();
            this.Lbl_CapDraftingName = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DraftingName = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CapDraftingDate = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DraftingDate = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.imgImport = new System.Windows.Forms.PictureBox();
            this.Lay_ImportBase = new System.Windows.Forms.FlowLayoutPanel();
            this.Btn_ImportCSV = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_ImportExcel = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_ImportShijisho = new DrawingManagementCommon.FormControl.DmsButton();
            this.Lbl_CapTempFile = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_TempFile = new DrawingManagementCommon.FormControl.DmsLabel();
            this.ucUploadAddedFiles = new DrawingManagement.Form.UcUploadAddedFiles();
            this.imgKaitei = new System.Windows.Forms.PictureBox();
            this.Lay_Kaitei = new DrawingManagementCommon.FormControl.DmsPanel();
            this.Spr_Kaitei = new DrawingManagementCommon.FormControl.DmsSpread();
            this.imgWork = new System.Windows.Forms.PictureBox();
            this.Lay_WorkBase = new DrawingManagementCommon.FormControl.DmsPanel();
            this.Lay_Work = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_CapWorkA = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_WorkA = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CapWorkB = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_WorkB = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CapWorkC = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_WorkC = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_CapWorkD = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_WorkD = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.imgKiji = new System.Windows.Forms.PictureBox();
            this.Lay_Kiji = new DrawingManagementCommon.FormControl.DmsPanel();
            this.Txt_Kiji = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Spr_Result = new DrawingManagementCommon.FormControl.DmsSpread();
            this.Lay_Buttons = new System.Windows.Forms.FlowLayoutPanel();
            this.Btn_AddRow = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_DelLastRow = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Ryuyo = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_OutputCSV = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_PDFPreview = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_SaveTemp = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_CheckIn = new DrawingManagementCommon.FormControl.DmsButton();
            this.MeisaiMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCopyRow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPasteRow = new System.Windows.Forms.ToolStripMenuItem();
            this.KaiteiMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Spr_Kaitei.Sheets.Add(new FarPoint.Win.Spread.SheetView());
            this.Spr_Result.Sheets.Add(new FarPoint.Win.Spread.SheetView());
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Lay_Header
            // 
            this.Lay_Header.Dock = System.Windows.Forms.DockStyle.Top;
            this.Lay_Header.Name = "Lay_Header";
            this.Lay_Header.Location = new System.Drawing.Point(0, 0);
            this.Lay_Header.Size = new System.Drawing.Size(1180, 100);
            // 
            // Lbl_CapZuban
            // 
            this.Lbl_CapZuban.Name = "Lbl_CapZuban";
            this.Lbl_CapZuban.Location = new System.Drawing.Point(8, 10);
            this.Lbl_CapZuban.Size = new System.Drawing.Size(60, 20);
            this.Lbl_CapZuban.Text = "図番";
            this.Lbl_CapZuban.TabIndex = 0;
            this.Lay_Header.Controls.Add(this.Lbl_CapZuban);
            // 
            // Lbl_Zuban
            // 
            this.Lbl_Zuban.Name = "Lbl_Zuban";
            this.Lbl_Zuban.Location = new System.Drawing.Point(70, 10);
            this.Lbl_Zuban.Size = new System.Drawing.Size(200, 20);
            this.Lbl_Zuban.Text = "";
            this.Lbl_Zuban.TabIndex = 1;
            this.Lay_Header.Controls.Add(this.Lbl_Zuban);
            // 
            // Lbl_KaiteiNo
            // 
            this.Lbl_KaiteiNo.Name = "Lbl_KaiteiNo";
            this.Lbl_KaiteiNo.Location = new System.Drawing.Point(280, 10);
            this.Lbl_KaiteiNo.Size = new System.Drawing.Size(60, 20);
            this.Lbl_KaiteiNo.Text = "";
            this.Lbl_KaiteiNo.TabIndex = 2;
            this.Lay_Header.Controls.Add(this.Lbl_KaiteiNo);
            // 
            // Lbl_Status
            // 
            this.Lbl_Status.Name = "Lbl_Status";
            this.Lbl_Status.Location = new System.Drawing.Point(350, 10);
            this.Lbl_Status.Size = new System.Drawing.Size(200, 20);
            this.Lbl_Status.Text = "";
            this.Lbl_Status.TabIndex = 3;
            this.Lay_Header.Controls.Add(this.Lbl_Status);
            // 
            // Lbl_CapSeihin
            // 
            this.Lbl_CapSeihin.Name = "Lbl_CapSeihin";
            this.Lbl_CapSeihin.Location = new System.Drawing.Point(8, 40);
            this.Lbl_CapSeihin.Size = new System.Drawing.Size(60, 20);
            this.Lbl_CapSeihin.Text = "製品";
            this.Lbl_CapSeihin.TabIndex = 4;
            this.Lay_Header.Controls.Add(this.Lbl_CapSeihin);
            // 
            // Cmb_Seihin
            // 
            this.Cmb_Seihin.Name = "Cmb_Seihin";
            this.Cmb_Seihin.Location = new System.Drawing.Point(70, 38);
            this.Cmb_Seihin.Size = new System.Drawing.Size(200, 24);
            this.Cmb_Seihin.TabIndex = 5;
            this.Lay_Header.Controls.Add(this.Cmb_Seihin);
            // 
            // Lbl_CapTechKbn
            // 
            this.Lbl_CapTechKbn.Name = "Lbl_CapTechKbn";
            this.Lbl_CapTechKbn.Location = new System.Drawing.Point(280, 40);
            this.Lbl_CapTechKbn.Size = new System.Drawing.Size(70, 20);
            this.Lbl_CapTechKbn.Text = "技術区分";
            this.Lbl_CapTechKbn.TabIndex = 6;
            this.Lay_Header.Controls.Add(this.Lbl_CapTechKbn);
            // 
            // Cmb_TechKbn
            // 
            this.Cmb_TechKbn.Name = "Cmb_TechKbn";
            this.Cmb_TechKbn.Location = new System.Drawing.Point(350, 38);
            this.Cmb_TechKbn.Size = new System.Drawing.Size(160, 24);
            this.Cmb_TechKbn.TabIndex = 7;
            this.Lay_Header.Controls.Add(this.Cmb_TechKbn);
            // 
            // Lbl_CapHinmei
            // 
            this.Lbl_CapHinmei.Name = "Lbl_CapHinmei";
            this.Lbl_CapHinmei.Location = new System.Drawing.Point(8, 70);
            this.Lbl_CapHinmei.Size = new System.Drawing.Size(60, 20);
            this.Lbl_CapHinmei.Text = "品名";
            this.Lbl_CapHinmei.TabIndex = 8;
            this.Lay_Header.Controls.Add(this.Lbl_CapHinmei);
            // 
            // Txt_Hinmei
            // 
            this.Txt_Hinmei.Name = "Txt_Hinmei";
            this.Txt_Hinmei.Location = new System.Drawing.Point(70, 68);
            this.Txt_Hinmei.Size = new System.Drawing.Size(300, 24);
            this.Txt_Hinmei.TabIndex = 9;
            this.Lay_Header.Controls.Add(this.Txt_Hinmei);
            // 
            // Lbl_CapKatashiki
            // 
            this.Lbl_CapKatashiki.Name = "Lbl_CapKatashiki";
            this.Lbl_CapKatashiki.Location = new System.Drawing.Point(380, 70);
            this.Lbl_CapKatashiki.Size = new System.Drawing.Size(50, 20);
            this.Lbl_CapKatashiki.Text = "型式";
            this.Lbl_CapKatashiki.TabIndex = 10;
            this.Lay_Header.Controls.Add(this.Lbl_CapKatashiki);
            // 
            // Txt_Katashiki
            // 
            this.Txt_Katashiki.Name = "Txt_Katashiki";
            this.Txt_Katashiki.Location = new System.Drawing.Point(430, 68);
            this.Txt_Katashiki.Size = new System.Drawing.Size(200, 24);
            this.Txt_Katashiki.TabIndex = 11;
            this.Lay_Header.Controls.Add(this.Txt_Katashiki);
            // 
            // Btn_Saiban
            // 
            this.Btn_Saiban.Name = "Btn_Saiban";
            this.Btn_Saiban.Location = new System.Drawing.Point(640, 66);
            this.Btn_Saiban.Size = new System.Drawing.Size(90, 28);
            this.Btn_Saiban.Text = "採番";
            this.Btn_Saiban.TabIndex = 12;
            this.Lay_Header.Controls.Add(this.Btn_Saiban);
            // 
            // Lbl_CapDraftingName
            // 
            this.Lbl_CapDraftingName.Name = "Lbl_CapDraftingName";
            this.Lbl_CapDraftingName.Location = new System.Drawing.Point(760, 40);
            this.Lbl_CapDraftingName.Size = new System.Drawing.Size(60, 20);
            this.Lbl_CapDraftingName.Text = "作成者";
            this.Lbl_CapDraftingName.TabIndex = 13;
            this.Lay_Header.Controls.Add(this.Lbl_CapDraftingName);
            // 
            // Txt_DraftingName
            // 
            this.Txt_DraftingName.Name = "Txt_DraftingName";
            this.Txt_DraftingName.Location = new System.Drawing.Point(820, 38);
            this.Txt_DraftingName.Size = new System.Drawing.Size(160, 24);
            this.Txt_DraftingName.TabIndex = 14;
            this.Lay_Header.Controls.Add(this.Txt_DraftingName);
            // 
            // Lbl_CapDraftingDate
            // 
            this.Lbl_CapDraftingDate.Name = "Lbl_CapDraftingDate";
            this.Lbl_CapDraftingDate.Location = new System.Drawing.Point(760, 70);
            this.Lbl_CapDraftingDate.Size = new System.Drawing.Size(60, 20);
            this.Lbl_CapDraftingDate.Text = "作成日";
            this.Lbl_CapDraftingDate.TabIndex = 15;
            this.Lay_Header.Controls.Add(this.Lbl_CapDraftingDate);
            // 
            // Txt_DraftingDate
            // 
            this.Txt_DraftingDate.Name = "Txt_DraftingDate";
            this.Txt_DraftingDate.Location = new System.Drawing.Point(820, 68);
            this.Txt_DraftingDate.Size = new System.Drawing.Size(110, 24);
            this.Txt_DraftingDate.TabIndex = 16;
            this.Lay_Header.Controls.Add(this.Txt_DraftingDate);
            this.Cmb_Seihin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_TechKbn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // imgImport
            // 
            this.imgImport.Name = "imgImport";
            this.imgImport.Location = new System.Drawing.Point(6, 104);
            this.imgImport.Size = new System.Drawing.Size(16, 16);
            this.imgImport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgImport.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgImport.TabStop = false;
            // 
            // Lay_ImportBase
            // 
            this.Lay_ImportBase.Name = "Lay_ImportBase";
            this.Lay_ImportBase.Location = new System.Drawing.Point(28, 104);
            this.Lay_ImportBase.Size = new System.Drawing.Size(1150, 135);
            this.Lay_ImportBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // Btn_ImportCSV
            // 
            this.Btn_ImportCSV.Name = "Btn_ImportCSV";
            this.Btn_ImportCSV.Location = new System.Drawing.Point(0, 0);
            this.Btn_ImportCSV.Size = new System.Drawing.Size(110, 28);
            this.Btn_ImportCSV.Text = "CSV取込";
            this.Btn_ImportCSV.TabIndex = 17;
            this.Lay_ImportBase.Controls.Add(this.Btn_ImportCSV);
            // 
            // Btn_ImportExcel
            // 
            this.Btn_ImportExcel.Name = "Btn_ImportExcel";
            this.Btn_ImportExcel.Location = new System.Drawing.Point(0, 0);
            this.Btn_ImportExcel.Size = new System.Drawing.Size(110, 28);
            this.Btn_ImportExcel.Text = "Excel取込";
            this.Btn_ImportExcel.TabIndex = 18;
            this.Lay_ImportBase.Controls.Add(this.Btn_ImportExcel);
            // 
            // Btn_ImportShijisho
            // 
            this.Btn_ImportShijisho.Name = "Btn_ImportShijisho";
            this.Btn_ImportShijisho.Location = new System.Drawing.Point(0, 0);
            this.Btn_ImportShijisho.Size = new System.Drawing.Size(130, 28);
            this.Btn_ImportShijisho.Text = "指図書から取込";
            this.Btn_ImportShijisho.TabIndex = 19;
            this.Lay_ImportBase.Controls.Add(this.Btn_ImportShijisho);
            // 
            // Lbl_CapTempFile
            // 
            this.Lbl_CapTempFile.Name = "Lbl_CapTempFile";
            this.Lbl_CapTempFile.Location = new System.Drawing.Point(0, 0);
            this.Lbl_CapTempFile.Size = new System.Drawing.Size(70, 28);
            this.Lbl_CapTempFile.Text = "参照資料";
            this.Lbl_CapTempFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Lay_ImportBase.Controls.Add(this.Lbl_CapTempFile);
            // 
            // Lbl_TempFile
            // 
            this.Lbl_TempFile.Name = "Lbl_TempFile";
            this.Lbl_TempFile.Location = new System.Drawing.Point(0, 0);
            this.Lbl_TempFile.Size = new System.Drawing.Size(300, 28);
            this.Lbl_TempFile.Text = "";
            this.Lbl_TempFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Lay_ImportBase.Controls.Add(this.Lbl_TempFile);
            // 
            // ucUploadAddedFiles
            // 
            this.ucUploadAddedFiles.Name = "ucUploadAddedFiles";
            this.ucUploadAddedFiles.Location = new System.Drawing.Point(0, 0);
            this.ucUploadAddedFiles.Size = new System.Drawing.Size(400, 95);
            this.ucUploadAddedFiles.TabIndex = 20;
            this.Lay_ImportBase.SetFlowBreak(this.Lbl_TempFile, true);
            this.Lay_ImportBase.Controls.Add(this.ucUploadAddedFiles);
            // 
            // imgKaitei
            // 
            this.imgKaitei.Name = "imgKaitei";
            this.imgKaitei.Location = new System.Drawing.Point(6, 243);
            this.imgKaitei.Size = new System.Drawing.Size(16, 16);
            this.imgKaitei.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgKaitei.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgKaitei.TabStop = false;
            // 
            // Lay_Kaitei
            // 
            this.Lay_Kaitei.Name = "Lay_Kaitei";
            this.Lay_Kaitei.Location = new System.Drawing.Point(28, 243);
            this.Lay_Kaitei.Size = new System.Drawing.Size(1150, 110);
            this.Lay_Kaitei.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // Spr_Kaitei
            // 
            this.Spr_Kaitei.Name = "Spr_Kaitei";
            this.Spr_Kaitei.Location = new System.Drawing.Point(0, 0);
            this.Spr_Kaitei.Size = new System.Drawing.Size(1150, 110);
            this.Spr_Kaitei.TabIndex = 21;
            this.Spr_Kaitei.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Spr_Kaitei.ContextMenuStrip = this.KaiteiMenu;
            this.Lay_Kaitei.Controls.Add(this.Spr_Kaitei);
            // 
            // imgWork
            // 
            this.imgWork.Name = "imgWork";
            this.imgWork.Location = new System.Drawing.Point(6, 357);
            this.imgWork.Size = new System.Drawing.Size(16, 16);
            this.imgWork.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgWork.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgWork.TabStop = false;
            // 
            // Lay_WorkBase
            // 
            this.Lay_WorkBase.Name = "Lay_WorkBase";
            this.Lay_WorkBase.Location = new System.Drawing.Point(28, 357);
            this.Lay_WorkBase.Size = new System.Drawing.Size(1150, 36);
            this.Lay_WorkBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // Lay_Work
            // 
            this.Lay_Work.Name = "Lay_Work";
            this.Lay_Work.Location = new System.Drawing.Point(0, 0);
            this.Lay_Work.Size = new System.Drawing.Size(1150, 36);
            this.Lay_Work.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Lay_WorkBase.Controls.Add(this.Lay_Work);
            // 
            // Lbl_CapWorkA
            // 
            this.Lbl_CapWorkA.Name = "Lbl_CapWorkA";
            this.Lbl_CapWorkA.Location = new System.Drawing.Point(0, 0);
            this.Lbl_CapWorkA.Size = new System.Drawing.Size(30, 28);
            this.Lbl_CapWorkA.Text = "【A】";
            this.Lbl_CapWorkA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Lay_Work.Controls.Add(this.Lbl_CapWorkA);
            // 
            // Txt_WorkA
            // 
            this.Txt_WorkA.Name = "Txt_WorkA";
            this.Txt_WorkA.Location = new System.Drawing.Point(0, 0);
            this.Txt_WorkA.Size = new System.Drawing.Size(240, 24);
            this.Txt_WorkA.TabIndex = 22;
            this.Lay_Work.Controls.Add(this.Txt_WorkA);
            // 
            // Lbl_CapWorkB
            // 
            this.Lbl_CapWorkB.Name = "Lbl_CapWorkB";
            this.Lbl_CapWorkB.Location = new System.Drawing.Point(0, 0);
            this.Lbl_CapWorkB.Size = new System.Drawing.Size(30, 28);
            this.Lbl_CapWorkB.Text = "【B】";
            this.Lbl_CapWorkB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Lay_Work.Controls.Add(this.Lbl_CapWorkB);
            // 
            // Txt_WorkB
            // 
            this.Txt_WorkB.Name = "Txt_WorkB";
            this.Txt_WorkB.Location = new System.Drawing.Point(0, 0);
            this.Txt_WorkB.Size = new System.Drawing.Size(240, 24);
            this.Txt_WorkB.TabIndex = 23;
            this.Lay_Work.Controls.Add(this.Txt_WorkB);
            // 
            // Lbl_CapWorkC
            // 
            this.Lbl_CapWorkC.Name = "Lbl_CapWorkC";
            this.Lbl_CapWorkC.Location = new System.Drawing.Point(0, 0);
            this.Lbl_CapWorkC.Size = new System.Drawing.Size(30, 28);
            this.Lbl_CapWorkC.Text = "【C】";
            this.Lbl_CapWorkC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Lay_Work.Controls.Add(this.Lbl_CapWorkC);
            // 
            // Txt_WorkC
            // 
            this.Txt_WorkC.Name = "Txt_WorkC";
            this.Txt_WorkC.Location = new System.Drawing.Point(0, 0);
            this.Txt_WorkC.Size = new System.Drawing.Size(240, 24);
            this.Txt_WorkC.TabIndex = 24;
            this.Lay_Work.Controls.Add(this.Txt_WorkC);
            // 
            // Lbl_CapWorkD
            // 
            this.Lbl_CapWorkD.Name = "Lbl_CapWorkD";
            this.Lbl_CapWorkD.Location = new System.Drawing.Point(0, 0);
            this.Lbl_CapWorkD.Size = new System.Drawing.Size(30, 28);
            this.Lbl_CapWorkD.Text = "【D】";
            this.Lbl_CapWorkD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Lay_Work.Controls.Add(this.Lbl_CapWorkD);
            // 
            // Txt_WorkD
            // 
            this.Txt_WorkD.Name = "Txt_WorkD";
            this.Txt_WorkD.Location = new System.Drawing.Point(0, 0);
            this.Txt_WorkD.Size = new System.Drawing.Size(240, 24);
            this.Txt_WorkD.TabIndex = 25;
            this.Lay_Work.Controls.Add(this.Txt_WorkD);
            // 
            // imgKiji
            // 
            this.imgKiji.Name = "imgKiji";
            this.imgKiji.Location = new System.Drawing.Point(6, 397);
            this.imgKiji.Size = new System.Drawing.Size(16, 16);
            this.imgKiji.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgKiji.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgKiji.TabStop = false;
            // 
            // Lay_Kiji
            // 
            this.Lay_Kiji.Name = "Lay_Kiji";
            this.Lay_Kiji.Location = new System.Drawing.Point(28, 397);
            this.Lay_Kiji.Size = new System.Drawing.Size(1150, 70);
            this.Lay_Kiji.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // Txt_Kiji
            // 
            this.Txt_Kiji.Name = "Txt_Kiji";
            this.Txt_Kiji.Location = new System.Drawing.Point(0, 0);
            this.Txt_Kiji.Size = new System.Drawing.Size(1150, 70);
            this.Txt_Kiji.TabIndex = 26;
            this.Txt_Kiji.Multiline = true;
            this.Txt_Kiji.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Txt_Kiji.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Lay_Kiji.Controls.Add(this.Txt_Kiji);
            // 
            // Spr_Result
            // 
            this.Spr_Result.Name = "Spr_Result";
            this.Spr_Result.Location = new System.Drawing.Point(6, 471);
            this.Spr_Result.Size = new System.Drawing.Size(1172, 230);
            this.Spr_Result.TabIndex = 27;
            this.Spr_Result.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Spr_Result.ContextMenuStrip = this.MeisaiMenu;
            // 
            // Lay_Buttons
            // 
            this.Lay_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Lay_Buttons.Name = "Lay_Buttons";
            this.Lay_Buttons.Location = new System.Drawing.Point(0, 705);
            this.Lay_Buttons.Size = new System.Drawing.Size(1180, 40);
            // 
            // Btn_AddRow
            // 
            this.Btn_AddRow.Name = "Btn_AddRow";
            this.Btn_AddRow.Location = new System.Drawing.Point(0, 0);
            this.Btn_AddRow.Size = new System.Drawing.Size(110, 30);
            this.Btn_AddRow.Text = "行追加";
            this.Btn_AddRow.TabIndex = 28;
            this.Lay_Buttons.Controls.Add(this.Btn_AddRow);
            // 
            // Btn_DelLastRow
            // 
            this.Btn_DelLastRow.Name = "Btn_DelLastRow";
            this.Btn_DelLastRow.Location = new System.Drawing.Point(0, 0);
            this.Btn_DelLastRow.Size = new System.Drawing.Size(110, 30);
            this.Btn_DelLastRow.Text = "末行削除";
            this.Btn_DelLastRow.TabIndex = 29;
            this.Lay_Buttons.Controls.Add(this.Btn_DelLastRow);
            // 
            // Btn_Ryuyo
            // 
            this.Btn_Ryuyo.Name = "Btn_Ryuyo";
            this.Btn_Ryuyo.Location = new System.Drawing.Point(0, 0);
            this.Btn_Ryuyo.Size = new System.Drawing.Size(110, 30);
            this.Btn_Ryuyo.Text = "流用";
            this.Btn_Ryuyo.TabIndex = 30;
            this.Lay_Buttons.Controls.Add(this.Btn_Ryuyo);
            // 
            // Btn_OutputCSV
            // 
            this.Btn_OutputCSV.Name = "Btn_OutputCSV";
            this.Btn_OutputCSV.Location = new System.Drawing.Point(0, 0);
            this.Btn_OutputCSV.Size = new System.Drawing.Size(110, 30);
            this.Btn_OutputCSV.Text = "出力(CSV)";
            this.Btn_OutputCSV.TabIndex = 31;
            this.Lay_Buttons.Controls.Add(this.Btn_OutputCSV);
            // 
            // Btn_PDFPreview
            // 
            this.Btn_PDFPreview.Name = "Btn_PDFPreview";
            this.Btn_PDFPreview.Location = new System.Drawing.Point(0, 0);
            this.Btn_PDFPreview.Size = new System.Drawing.Size(110, 30);
            this.Btn_PDFPreview.Text = "PDFプレビュー";
            this.Btn_PDFPreview.TabIndex = 32;
            this.Lay_Buttons.Controls.Add(this.Btn_PDFPreview);
            // 
            // Btn_SaveTemp
            // 
            this.Btn_SaveTemp.Name = "Btn_SaveTemp";
            this.Btn_SaveTemp.Location = new System.Drawing.Point(0, 0);
            this.Btn_SaveTemp.Size = new System.Drawing.Size(110, 30);
            this.Btn_SaveTemp.Text = "一時保存";
            this.Btn_SaveTemp.TabIndex = 33;
            this.Lay_Buttons.Controls.Add(this.Btn_SaveTemp);
            // 
            // Btn_CheckIn
            // 
            this.Btn_CheckIn.Name = "Btn_CheckIn";
            this.Btn_CheckIn.Location = new System.Drawing.Point(0, 0);
            this.Btn_CheckIn.Size = new System.Drawing.Size(110, 30);
            this.Btn_CheckIn.Text = "登録確定";
            this.Btn_CheckIn.TabIndex = 34;
            this.Lay_Buttons.Controls.Add(this.Btn_CheckIn);
            // 
            // menuCopyRow
            // 
            this.menuCopyRow.Name = "menuCopyRow";
            this.menuCopyRow.Text = "コピー";
            // 
            // menuPasteRow
            // 
            this.menuPasteRow.Name = "menuPasteRow";
            this.menuPasteRow.Text = "貼付";
            // 
            // MeisaiMenu
            // 
            this.MeisaiMenu.Name = "MeisaiMenu";
            // 
            // KaiteiMenu
            // 
            this.KaiteiMenu.Name = "KaiteiMenu";
            // 
            // panel
            // 
            this.panel.Controls.Add(this.Lay_Header);
            this.panel.Controls.Add(this.imgImport);
            this.panel.Controls.Add(this.Lay_ImportBase);
            this.panel.Controls.Add(this.imgKaitei);
            this.panel.Controls.Add(this.Lay_Kaitei);
            this.panel.Controls.Add(this.imgWork);
            this.panel.Controls.Add(this.Lay_WorkBase);
            this.panel.Controls.Add(this.imgKiji);
            this.panel.Controls.Add(this.Lay_Kiji);
            this.panel.Controls.Add(this.Spr_Result);
            this.panel.Controls.Add(this.Lay_Buttons);
            // 
            // GP0001A_Buhinhyo
            // 
            this.ClientSize = new System.Drawing.Size(1184, 771);
            this.GamenId = DrawingManagementCommon.Const.DmsCommonConstValue.FormId.GP0001A;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "GP0001A_Buhinhyo";
            this.Text = "部品表確認・登録";
            // 
            // イベント
            // 
            this.Load += new System.EventHandler(this.GP0001A_Buhinhyo_Load);
            this.Shown += new System.EventHandler(this.GP0001A_Buhinhyo_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GP0001A_Buhinhyo_FormClosing);
            this.SizeChanged += new System.EventHandler(this.GP0001A_Buhinhyo_SizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
            this.Btn_Saiban.Click += new System.EventHandler(this.Btn_Saiban_Click);
            this.Txt_DraftingDate.Leave += new System.EventHandler(this.Txt_DraftingDate_Leave);
            this.imgImport.Click += new System.EventHandler(this.imgImport_Click);
            this.imgKaitei.Click += new System.EventHandler(this.imgKaitei_Click);
            this.imgWork.Click += new System.EventHandler(this.imgWork_Click);
            this.imgKiji.Click += new System.EventHandler(this.imgKiji_Click);
            this.Lay_WorkBase.SizeChanged += new System.EventHandler(this.Lay_WorkBase_SizeChanged);
            this.Btn_ImportCSV.Click += new System.EventHandler(this.Btn_ImportCSV_Click);
            this.Btn_ImportExcel.Click += new System.EventHandler(this.Btn_ImportExcel_Click);
            this.Btn_ImportShijisho.Click += new System.EventHandler(this.Btn_ImportShijisho_Click);
            this.Spr_Kaitei.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.Spr_Kaitei_Change);
            this.Spr_Result.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.Spr_Result_CellClick);
            this.Spr_Result.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.Spr_Result_Change);
            this.Spr_Result.Error += new FarPoint.Win.Spread.ErrorEventHandler(this.Spr_Result_Error);
            this.Btn_AddRow.Click += new System.EventHandler(this.Btn_AddRow_Click);
            this.Btn_DelLastRow.Click += new System.EventHandler(this.Btn_DelLastRow_Click);
            this.Btn_Ryuyo.Click += new System.EventHandler(this.Btn_Ryuyo_Click);
            this.Btn_OutputCSV.Click += new System.EventHandler(this.Btn_OutputCSV_Click);
            this.Btn_PDFPreview.Click += new System.EventHandler(this.Btn_PDFPreview_Click);
            this.Btn_SaveTemp.Click += new System.EventHandler(this.Btn_SaveTemp_Click);
            this.Btn_CheckIn.Click += new System.EventHandler(this.Btn_CheckIn_Click);
            this.menuCopyRow.Click += new System.EventHandler(this.menuCopyRow_Click);
            this.menuPasteRow.Click += new System.EventHandler(this.menuPasteRow_Click);
            this.MeisaiMenu.Opening += new System.ComponentModel.CancelEventHandler(this.MeisaiMenu_Opening);
            this.KaiteiMenu.Opening += new System.ComponentModel.CancelEventHandler(this.KaiteiMenu_Opening);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DrawingManagementCommon.FormControl.DmsPanel Lay_Header;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapZuban;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Zuban;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_KaiteiNo;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Status;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapSeihin;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_Seihin;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapTechKbn;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_TechKbn;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapHinmei;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Hinmei;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapKatashiki;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Katashiki;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Saiban;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapDraftingName;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DraftingName;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapDraftingDate;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DraftingDate;
        private System.Windows.Forms.PictureBox imgImport;
        private System.Windows.Forms.FlowLayoutPanel Lay_ImportBase;
        private DrawingManagementCommon.FormControl.DmsButton Btn_ImportCSV;
        private DrawingManagementCommon.FormControl.DmsButton Btn_ImportExcel;
        private DrawingManagementCommon.FormControl.DmsButton Btn_ImportShijisho;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapTempFile;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_TempFile;
        private DrawingManagement.Form.UcUploadAddedFiles ucUploadAddedFiles;
        private System.Windows.Forms.PictureBox imgKaitei;
        private DrawingManagementCommon.FormControl.DmsPanel Lay_Kaitei;
        private DrawingManagementCommon.FormControl.DmsSpread Spr_Kaitei;
        private System.Windows.Forms.PictureBox imgWork;
        private DrawingManagementCommon.FormControl.DmsPanel Lay_WorkBase;
        private System.Windows.Forms.FlowLayoutPanel Lay_Work;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapWorkA;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_WorkA;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapWorkB;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_WorkB;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapWorkC;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_WorkC;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_CapWorkD;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_WorkD;
        private System.Windows.Forms.PictureBox imgKiji;
        private DrawingManagementCommon.FormControl.DmsPanel Lay_Kiji;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Kiji;
        private DrawingManagementCommon.FormControl.DmsSpread Spr_Result;
        private System.Windows.Forms.FlowLayoutPanel Lay_Buttons;
        private DrawingManagementCommon.FormControl.DmsButton Btn_AddRow;
        private DrawingManagementCommon.FormControl.DmsButton Btn_DelLastRow;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Ryuyo;
        private DrawingManagementCommon.FormControl.DmsButton Btn_OutputCSV;
        private DrawingManagementCommon.FormControl.DmsButton Btn_PDFPreview;
        private DrawingManagementCommon.FormControl.DmsButton Btn_SaveTemp;
        private DrawingManagementCommon.FormControl.DmsButton Btn_CheckIn;
        private System.Windows.Forms.ContextMenuStrip MeisaiMenu;
        private System.Windows.Forms.ToolStripMenuItem menuCopyRow;
        private System.Windows.Forms.ToolStripMenuItem menuPasteRow;
        private System.Windows.Forms.ContextMenuStrip KaiteiMenu;
    }
}
