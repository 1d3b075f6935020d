namespace DrawingManagementParking.Window
{
    partial class GP0002R_Shijisho
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// 画面は上から 指示書No・状態、指示書ヘッダ（配布先を含む）、作業、特記事項、明細、添付ファイル、ボタンの順。
        /// 見出しの +/- 画像で各枠を開閉する。指示書共通処理（ShijishoCommonFunc）はコントロールを名前で探す。
        /// </summary>
        private void InitializeComponent()
        {
            this.Lbl_Item01 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_ShijishoNo = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Item02 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_TourokuStatusName = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Item03 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_ShoninStatusName = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Item04 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_ShoninDate = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Item05 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_ShijishoNoYobidashi = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_Top = new System.Windows.Forms.FlowLayoutPanel();
            this.Img_ShijishoHeader = new System.Windows.Forms.PictureBox();
            this.Lbl_Item06 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_View_Katashiki = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_View_Katashiki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_HeaderTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.Cmb_SeihinKbn = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_Item07 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Cmb_SeihinKbn = new System.Windows.Forms.FlowLayoutPanel();
            this.Cmb_Bunsho = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_Item08 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Cmb_Bunsho = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_Sakuban = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item09 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_Sakuban = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_Magoban = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item10 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_Magoban = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_Katashiki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item11 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_Katashiki = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_Nonyusaki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item12 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_Nonyusaki = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_HakkoName = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item13 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_HakkoName = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_HakkoRiyu = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item14 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_HakkoRiyu = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item15 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_KanrenShijishoNo1 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_KanrenShijishoNo2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_KanrenShijishoNo3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_Kanren = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_Jisshi = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item16 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_Jisshi = new System.Windows.Forms.FlowLayoutPanel();
            this.Cmb_BadCode = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_Item17 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Cmb_BadCode = new System.Windows.Forms.FlowLayoutPanel();
            this.Date_KiboNoki = new DrawingManagementCommon.FormControl.DmsDate();
            this.Lbl_Item18 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Date_KiboNoki = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item19 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Cmb_MailHaishinGroup = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Chk_MaileHaishin = new DrawingManagementCommon.FormControl.DmsCheckbox();
            this.Lbl_MaileHaishinMessage = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pnl_Mail = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_Tehaiseqno = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item20 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_Tehaiseqno = new System.Windows.Forms.FlowLayoutPanel();
            this.Cmb_AssyCode = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_Item21 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Cmb_AssyCode = new System.Windows.Forms.FlowLayoutPanel();
            this.Cmb_KanriCode = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_Item22 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Cmb_KanriCode = new System.Windows.Forms.FlowLayoutPanel();
            this.Cmb_GenpinShori = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_Item23 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Cmb_GenpinShori = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_HyomenShori = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item24 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_Txt_HyomenShori = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item25 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Rdb_SuetsukeYo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Rdb_SuetsukeHi = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Pnl_Suetsuke = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item26 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Rdb_HoshuYo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Rdb_HoshuHi = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Pnl_Hoshu = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item27 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Rdb_TehaiShiziKanryo = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Rdb_TehaiShiziTotyu = new DrawingManagementCommon.FormControl.DmsRadioButton();
            this.Pnl_TehaiShizi = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item28 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DaisuD = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item29 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DaisuC = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item30 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DaisuB = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item31 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DaisuA = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_Daisu = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item32 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_HaifuHikae = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_HaifuHikae = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu2Name = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu2 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu3Name = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu3 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu4Name = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu4 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu5Name = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu5 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu6Name = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu6 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu7Name = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu7 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu8Name = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu8 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu9Name = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Txt_Haifu9 = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_Haifusaki = new System.Windows.Forms.FlowLayoutPanel();
            this.Lay_Header = new System.Windows.Forms.FlowLayoutPanel();
            this.Grp_ShijishoHeader = new System.Windows.Forms.GroupBox();
            this.Img_Sagyo = new System.Windows.Forms.PictureBox();
            this.Lbl_Item33 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_SagyoTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item34 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_SagyoA_Goki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item35 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_SagyoA_Kanri = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_SagyoA = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item36 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_SagyoB_Goki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item37 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_SagyoB_Kanri = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_SagyoB = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item38 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_SagyoC_Goki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item39 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_SagyoC_Kanri = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_SagyoC = new System.Windows.Forms.FlowLayoutPanel();
            this.Lbl_Item40 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_SagyoD_Goki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Item41 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_SagyoD_Kanri = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_SagyoD = new System.Windows.Forms.FlowLayoutPanel();
            this.Lay_Sagyo = new System.Windows.Forms.FlowLayoutPanel();
            this.Grp_Sagyo = new System.Windows.Forms.GroupBox();
            this.Img_Tokki = new System.Windows.Forms.PictureBox();
            this.Lbl_Item42 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_TokkiTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_Tokki = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Spr_ShijishoMeisai_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.Spr_ShijishoMeisai = new DrawingManagementCommon.FormControl.DmsSpread();
            this.Img_SeisakuOrder = new System.Windows.Forms.PictureBox();
            this.Lbl_Item43 = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lay_SeisakuOrderTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.Con_AddedFiles = new DrawingManagement.Form.UcUploadAddedFiles();
            this.Grp_SeisakuOrder = new System.Windows.Forms.GroupBox();
            this.Btn_AddRow = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_DelLastRow = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_ImportCSV = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_OutputCsv = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_CopyRequest = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Regist = new DrawingManagementCommon.FormControl.DmsButton();
            this.Lay_BtnBase = new System.Windows.Forms.FlowLayoutPanel();
            this.Lay_Display = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_WaitMessage = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_WaitingStatus = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Pgb_Conversion = new System.Windows.Forms.ProgressBar();
            this.Pnl_WaitMessage = new DrawingManagementCommon.FormControl.DmsPanel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Lbl_Item01
            // 
            this.Lbl_Item01.Name = "Lbl_Item01";
            this.Lbl_Item01.Text = "指示書No";
            this.Lbl_Item01.AutoSize = true;
            this.Lbl_Item01.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item01.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item01.TabIndex = 0;
            // 
            // Lbl_ShijishoNo
            // 
            this.Lbl_ShijishoNo.Name = "Lbl_ShijishoNo";
            this.Lbl_ShijishoNo.AutoSize = true;
            this.Lbl_ShijishoNo.Margin = new System.Windows.Forms.Padding(3, 6, 12, 3);
            this.Lbl_ShijishoNo.TabIndex = 1;
            // 
            // Lbl_Item02
            // 
            this.Lbl_Item02.Name = "Lbl_Item02";
            this.Lbl_Item02.Text = "登録状況";
            this.Lbl_Item02.AutoSize = true;
            this.Lbl_Item02.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item02.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item02.TabIndex = 2;
            // 
            // Lbl_TourokuStatusName
            // 
            this.Lbl_TourokuStatusName.Name = "Lbl_TourokuStatusName";
            this.Lbl_TourokuStatusName.AutoSize = true;
            this.Lbl_TourokuStatusName.Margin = new System.Windows.Forms.Padding(3, 6, 12, 3);
            this.Lbl_TourokuStatusName.TabIndex = 3;
            // 
            // Lbl_Item03
            // 
            this.Lbl_Item03.Name = "Lbl_Item03";
            this.Lbl_Item03.Text = "承認状況";
            this.Lbl_Item03.AutoSize = true;
            this.Lbl_Item03.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item03.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item03.TabIndex = 4;
            // 
            // Lbl_ShoninStatusName
            // 
            this.Lbl_ShoninStatusName.Name = "Lbl_ShoninStatusName";
            this.Lbl_ShoninStatusName.AutoSize = true;
            this.Lbl_ShoninStatusName.Margin = new System.Windows.Forms.Padding(3, 6, 12, 3);
            this.Lbl_ShoninStatusName.TabIndex = 5;
            // 
            // Lbl_Item04
            // 
            this.Lbl_Item04.Name = "Lbl_Item04";
            this.Lbl_Item04.Text = "承認日";
            this.Lbl_Item04.AutoSize = true;
            this.Lbl_Item04.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item04.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item04.TabIndex = 6;
            // 
            // Lbl_ShoninDate
            // 
            this.Lbl_ShoninDate.Name = "Lbl_ShoninDate";
            this.Lbl_ShoninDate.AutoSize = true;
            this.Lbl_ShoninDate.Margin = new System.Windows.Forms.Padding(3, 6, 12, 3);
            this.Lbl_ShoninDate.TabIndex = 7;
            // 
            // Lbl_Item05
            // 
            this.Lbl_Item05.Name = "Lbl_Item05";
            this.Lbl_Item05.Text = "指示書呼出";
            this.Lbl_Item05.AutoSize = true;
            this.Lbl_Item05.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item05.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item05.TabIndex = 8;
            // 
            // Txt_ShijishoNoYobidashi
            // 
            this.Txt_ShijishoNoYobidashi.Name = "Txt_ShijishoNoYobidashi";
            this.Txt_ShijishoNoYobidashi.Size = new System.Drawing.Size(120, 24);
            this.Txt_ShijishoNoYobidashi.Leave += new System.EventHandler(this.Txt_ShijishoNoYobidashi_Leave);
            this.Txt_ShijishoNoYobidashi.TabIndex = 9;
            // 
            // Lay_Top
            // 
            this.Lay_Top.Name = "Lay_Top";
            this.Lay_Top.AutoSize = true;
            this.Lay_Top.WrapContents = true;
            this.Lay_Top.TabIndex = 10;
            this.Lay_Top.Controls.Add(this.Lbl_Item01);
            this.Lay_Top.Controls.Add(this.Lbl_ShijishoNo);
            this.Lay_Top.Controls.Add(this.Lbl_Item02);
            this.Lay_Top.Controls.Add(this.Lbl_TourokuStatusName);
            this.Lay_Top.Controls.Add(this.Lbl_Item03);
            this.Lay_Top.Controls.Add(this.Lbl_ShoninStatusName);
            this.Lay_Top.Controls.Add(this.Lbl_Item04);
            this.Lay_Top.Controls.Add(this.Lbl_ShoninDate);
            this.Lay_Top.Controls.Add(this.Lbl_Item05);
            this.Lay_Top.Controls.Add(this.Txt_ShijishoNoYobidashi);
            // 
            // Img_ShijishoHeader
            // 
            this.Img_ShijishoHeader.Name = "Img_ShijishoHeader";
            this.Img_ShijishoHeader.Size = new System.Drawing.Size(16, 16);
            this.Img_ShijishoHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.Img_ShijishoHeader.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Img_ShijishoHeader.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.Img_ShijishoHeader.Click += new System.EventHandler(this.OnToggleDispImageClick);
            this.Img_ShijishoHeader.TabIndex = 11;
            // 
            // Lbl_Item06
            // 
            this.Lbl_Item06.Name = "Lbl_Item06";
            this.Lbl_Item06.Text = "指示書ヘッダ";
            this.Lbl_Item06.AutoSize = true;
            this.Lbl_Item06.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item06.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item06.TabIndex = 12;
            // 
            // Lbl_View_Katashiki
            // 
            this.Lbl_View_Katashiki.Name = "Lbl_View_Katashiki";
            this.Lbl_View_Katashiki.Text = "型式";
            this.Lbl_View_Katashiki.AutoSize = true;
            this.Lbl_View_Katashiki.Margin = new System.Windows.Forms.Padding(12, 6, 3, 3);
            this.Lbl_View_Katashiki.TabIndex = 13;
            // 
            // Txt_View_Katashiki
            // 
            this.Txt_View_Katashiki.Name = "Txt_View_Katashiki";
            this.Txt_View_Katashiki.Size = new System.Drawing.Size(200, 24);
            this.Txt_View_Katashiki.TextChanged += new System.EventHandler(this.Txt_View_Katashiki_TextChanged);
            this.Txt_View_Katashiki.TabIndex = 14;
            // 
            // Lay_HeaderTitle
            // 
            this.Lay_HeaderTitle.Name = "Lay_HeaderTitle";
            this.Lay_HeaderTitle.AutoSize = true;
            this.Lay_HeaderTitle.WrapContents = false;
            this.Lay_HeaderTitle.TabIndex = 15;
            this.Lay_HeaderTitle.Controls.Add(this.Img_ShijishoHeader);
            this.Lay_HeaderTitle.Controls.Add(this.Lbl_Item06);
            this.Lay_HeaderTitle.Controls.Add(this.Lbl_View_Katashiki);
            this.Lay_HeaderTitle.Controls.Add(this.Txt_View_Katashiki);
            // 
            // Cmb_SeihinKbn
            // 
            this.Cmb_SeihinKbn.Name = "Cmb_SeihinKbn";
            this.Cmb_SeihinKbn.Size = new System.Drawing.Size(160, 24);
            this.Cmb_SeihinKbn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_SeihinKbn.TabIndex = 16;
            // 
            // Lbl_Item07
            // 
            this.Lbl_Item07.Name = "Lbl_Item07";
            this.Lbl_Item07.Text = "製品区分";
            this.Lbl_Item07.AutoSize = true;
            this.Lbl_Item07.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item07.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item07.TabIndex = 17;
            // 
            // Lay_Cmb_SeihinKbn
            // 
            this.Lay_Cmb_SeihinKbn.Name = "Lay_Cmb_SeihinKbn";
            this.Lay_Cmb_SeihinKbn.AutoSize = true;
            this.Lay_Cmb_SeihinKbn.WrapContents = false;
            this.Lay_Cmb_SeihinKbn.TabIndex = 18;
            this.Lay_Cmb_SeihinKbn.Controls.Add(this.Lbl_Item07);
            this.Lay_Cmb_SeihinKbn.Controls.Add(this.Cmb_SeihinKbn);
            // 
            // Cmb_Bunsho
            // 
            this.Cmb_Bunsho.Name = "Cmb_Bunsho";
            this.Cmb_Bunsho.Size = new System.Drawing.Size(160, 24);
            this.Cmb_Bunsho.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Bunsho.TabIndex = 19;
            // 
            // Lbl_Item08
            // 
            this.Lbl_Item08.Name = "Lbl_Item08";
            this.Lbl_Item08.Text = "文書種類";
            this.Lbl_Item08.AutoSize = true;
            this.Lbl_Item08.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item08.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item08.TabIndex = 20;
            // 
            // Lay_Cmb_Bunsho
            // 
            this.Lay_Cmb_Bunsho.Name = "Lay_Cmb_Bunsho";
            this.Lay_Cmb_Bunsho.AutoSize = true;
            this.Lay_Cmb_Bunsho.WrapContents = false;
            this.Lay_Cmb_Bunsho.TabIndex = 21;
            this.Lay_Cmb_Bunsho.Controls.Add(this.Lbl_Item08);
            this.Lay_Cmb_Bunsho.Controls.Add(this.Cmb_Bunsho);
            // 
            // Txt_Sakuban
            // 
            this.Txt_Sakuban.Name = "Txt_Sakuban";
            this.Txt_Sakuban.Size = new System.Drawing.Size(100, 24);
            this.Txt_Sakuban.TabIndex = 22;
            // 
            // Lbl_Item09
            // 
            this.Lbl_Item09.Name = "Lbl_Item09";
            this.Lbl_Item09.Text = "作番";
            this.Lbl_Item09.AutoSize = true;
            this.Lbl_Item09.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item09.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item09.TabIndex = 23;
            // 
            // Lay_Txt_Sakuban
            // 
            this.Lay_Txt_Sakuban.Name = "Lay_Txt_Sakuban";
            this.Lay_Txt_Sakuban.AutoSize = true;
            this.Lay_Txt_Sakuban.WrapContents = false;
            this.Lay_Txt_Sakuban.TabIndex = 24;
            this.Lay_Txt_Sakuban.Controls.Add(this.Lbl_Item09);
            this.Lay_Txt_Sakuban.Controls.Add(this.Txt_Sakuban);
            // 
            // Txt_Magoban
            // 
            this.Txt_Magoban.Name = "Txt_Magoban";
            this.Txt_Magoban.Size = new System.Drawing.Size(80, 24);
            this.Txt_Magoban.TabIndex = 25;
            // 
            // Lbl_Item10
            // 
            this.Lbl_Item10.Name = "Lbl_Item10";
            this.Lbl_Item10.Text = "間";
            this.Lbl_Item10.AutoSize = true;
            this.Lbl_Item10.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item10.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item10.TabIndex = 26;
            // 
            // Lay_Txt_Magoban
            // 
            this.Lay_Txt_Magoban.Name = "Lay_Txt_Magoban";
            this.Lay_Txt_Magoban.AutoSize = true;
            this.Lay_Txt_Magoban.WrapContents = false;
            this.Lay_Txt_Magoban.TabIndex = 27;
            this.Lay_Txt_Magoban.Controls.Add(this.Lbl_Item10);
            this.Lay_Txt_Magoban.Controls.Add(this.Txt_Magoban);
            // 
            // Txt_Katashiki
            // 
            this.Txt_Katashiki.Name = "Txt_Katashiki";
            this.Txt_Katashiki.Size = new System.Drawing.Size(200, 24);
            this.Txt_Katashiki.TextChanged += new System.EventHandler(this.Txt_Katashiki_TextChanged);
            this.Txt_Katashiki.TabIndex = 28;
            // 
            // Lbl_Item11
            // 
            this.Lbl_Item11.Name = "Lbl_Item11";
            this.Lbl_Item11.Text = "型式";
            this.Lbl_Item11.AutoSize = true;
            this.Lbl_Item11.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item11.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item11.TabIndex = 29;
            // 
            // Lay_Txt_Katashiki
            // 
            this.Lay_Txt_Katashiki.Name = "Lay_Txt_Katashiki";
            this.Lay_Txt_Katashiki.AutoSize = true;
            this.Lay_Txt_Katashiki.WrapContents = false;
            this.Lay_Txt_Katashiki.TabIndex = 30;
            this.Lay_Txt_Katashiki.Controls.Add(this.Lbl_Item11);
            this.Lay_Txt_Katashiki.Controls.Add(this.Txt_Katashiki);
            // 
            // Txt_Nonyusaki
            // 
            this.Txt_Nonyusaki.Name = "Txt_Nonyusaki";
            this.Txt_Nonyusaki.Size = new System.Drawing.Size(200, 24);
            this.Txt_Nonyusaki.TabIndex = 31;
            // 
            // Lbl_Item12
            // 
            this.Lbl_Item12.Name = "Lbl_Item12";
            this.Lbl_Item12.Text = "納入先";
            this.Lbl_Item12.AutoSize = true;
            this.Lbl_Item12.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item12.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item12.TabIndex = 32;
            // 
            // Lay_Txt_Nonyusaki
            // 
            this.Lay_Txt_Nonyusaki.Name = "Lay_Txt_Nonyusaki";
            this.Lay_Txt_Nonyusaki.AutoSize = true;
            this.Lay_Txt_Nonyusaki.WrapContents = false;
            this.Lay_Txt_Nonyusaki.TabIndex = 33;
            this.Lay_Txt_Nonyusaki.Controls.Add(this.Lbl_Item12);
            this.Lay_Txt_Nonyusaki.Controls.Add(this.Txt_Nonyusaki);
            // 
            // Txt_HakkoName
            // 
            this.Txt_HakkoName.Name = "Txt_HakkoName";
            this.Txt_HakkoName.Size = new System.Drawing.Size(160, 24);
            this.Txt_HakkoName.TabIndex = 34;
            // 
            // Lbl_Item13
            // 
            this.Lbl_Item13.Name = "Lbl_Item13";
            this.Lbl_Item13.Text = "発行者";
            this.Lbl_Item13.AutoSize = true;
            this.Lbl_Item13.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item13.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item13.TabIndex = 35;
            // 
            // Lay_Txt_HakkoName
            // 
            this.Lay_Txt_HakkoName.Name = "Lay_Txt_HakkoName";
            this.Lay_Txt_HakkoName.AutoSize = true;
            this.Lay_Txt_HakkoName.WrapContents = false;
            this.Lay_Txt_HakkoName.TabIndex = 36;
            this.Lay_Txt_HakkoName.Controls.Add(this.Lbl_Item13);
            this.Lay_Txt_HakkoName.Controls.Add(this.Txt_HakkoName);
            // 
            // Txt_HakkoRiyu
            // 
            this.Txt_HakkoRiyu.Name = "Txt_HakkoRiyu";
            this.Txt_HakkoRiyu.Size = new System.Drawing.Size(300, 24);
            this.Txt_HakkoRiyu.TabIndex = 37;
            // 
            // Lbl_Item14
            // 
            this.Lbl_Item14.Name = "Lbl_Item14";
            this.Lbl_Item14.Text = "発行理由";
            this.Lbl_Item14.AutoSize = true;
            this.Lbl_Item14.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item14.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item14.TabIndex = 38;
            // 
            // Lay_Txt_HakkoRiyu
            // 
            this.Lay_Txt_HakkoRiyu.Name = "Lay_Txt_HakkoRiyu";
            this.Lay_Txt_HakkoRiyu.AutoSize = true;
            this.Lay_Txt_HakkoRiyu.WrapContents = false;
            this.Lay_Txt_HakkoRiyu.TabIndex = 39;
            this.Lay_Txt_HakkoRiyu.Controls.Add(this.Lbl_Item14);
            this.Lay_Txt_HakkoRiyu.Controls.Add(this.Txt_HakkoRiyu);
            // 
            // Lbl_Item15
            // 
            this.Lbl_Item15.Name = "Lbl_Item15";
            this.Lbl_Item15.Text = "関連指示書No";
            this.Lbl_Item15.AutoSize = true;
            this.Lbl_Item15.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item15.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item15.TabIndex = 40;
            // 
            // Txt_KanrenShijishoNo1
            // 
            this.Txt_KanrenShijishoNo1.Name = "Txt_KanrenShijishoNo1";
            this.Txt_KanrenShijishoNo1.Size = new System.Drawing.Size(120, 24);
            this.Txt_KanrenShijishoNo1.TabIndex = 41;
            // 
            // Txt_KanrenShijishoNo2
            // 
            this.Txt_KanrenShijishoNo2.Name = "Txt_KanrenShijishoNo2";
            this.Txt_KanrenShijishoNo2.Size = new System.Drawing.Size(120, 24);
            this.Txt_KanrenShijishoNo2.TabIndex = 42;
            // 
            // Txt_KanrenShijishoNo3
            // 
            this.Txt_KanrenShijishoNo3.Name = "Txt_KanrenShijishoNo3";
            this.Txt_KanrenShijishoNo3.Size = new System.Drawing.Size(120, 24);
            this.Txt_KanrenShijishoNo3.TabIndex = 43;
            // 
            // Lay_Kanren
            // 
            this.Lay_Kanren.Name = "Lay_Kanren";
            this.Lay_Kanren.AutoSize = true;
            this.Lay_Kanren.WrapContents = false;
            this.Lay_Kanren.TabIndex = 44;
            this.Lay_Kanren.Controls.Add(this.Lbl_Item15);
            this.Lay_Kanren.Controls.Add(this.Txt_KanrenShijishoNo1);
            this.Lay_Kanren.Controls.Add(this.Txt_KanrenShijishoNo2);
            this.Lay_Kanren.Controls.Add(this.Txt_KanrenShijishoNo3);
            // 
            // Txt_Jisshi
            // 
            this.Txt_Jisshi.Name = "Txt_Jisshi";
            this.Txt_Jisshi.Size = new System.Drawing.Size(200, 24);
            this.Txt_Jisshi.TabIndex = 45;
            // 
            // Lbl_Item16
            // 
            this.Lbl_Item16.Name = "Lbl_Item16";
            this.Lbl_Item16.Text = "実施";
            this.Lbl_Item16.AutoSize = true;
            this.Lbl_Item16.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item16.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item16.TabIndex = 46;
            // 
            // Lay_Txt_Jisshi
            // 
            this.Lay_Txt_Jisshi.Name = "Lay_Txt_Jisshi";
            this.Lay_Txt_Jisshi.AutoSize = true;
            this.Lay_Txt_Jisshi.WrapContents = false;
            this.Lay_Txt_Jisshi.TabIndex = 47;
            this.Lay_Txt_Jisshi.Controls.Add(this.Lbl_Item16);
            this.Lay_Txt_Jisshi.Controls.Add(this.Txt_Jisshi);
            // 
            // Cmb_BadCode
            // 
            this.Cmb_BadCode.Name = "Cmb_BadCode";
            this.Cmb_BadCode.Size = new System.Drawing.Size(100, 24);
            this.Cmb_BadCode.Leave += new System.EventHandler(this.Cmb_BadCode_Leave);
            this.Cmb_BadCode.TabIndex = 48;
            // 
            // Lbl_Item17
            // 
            this.Lbl_Item17.Name = "Lbl_Item17";
            this.Lbl_Item17.Text = "不良コード";
            this.Lbl_Item17.AutoSize = true;
            this.Lbl_Item17.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item17.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item17.TabIndex = 49;
            // 
            // Lay_Cmb_BadCode
            // 
            this.Lay_Cmb_BadCode.Name = "Lay_Cmb_BadCode";
            this.Lay_Cmb_BadCode.AutoSize = true;
            this.Lay_Cmb_BadCode.WrapContents = false;
            this.Lay_Cmb_BadCode.TabIndex = 50;
            this.Lay_Cmb_BadCode.Controls.Add(this.Lbl_Item17);
            this.Lay_Cmb_BadCode.Controls.Add(this.Cmb_BadCode);
            // 
            // Date_KiboNoki
            // 
            this.Date_KiboNoki.Name = "Date_KiboNoki";
            this.Date_KiboNoki.Size = new System.Drawing.Size(130, 24);
            this.Date_KiboNoki.TabIndex = 51;
            // 
            // Lbl_Item18
            // 
            this.Lbl_Item18.Name = "Lbl_Item18";
            this.Lbl_Item18.Text = "希望納期";
            this.Lbl_Item18.AutoSize = true;
            this.Lbl_Item18.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item18.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item18.TabIndex = 52;
            // 
            // Lay_Date_KiboNoki
            // 
            this.Lay_Date_KiboNoki.Name = "Lay_Date_KiboNoki";
            this.Lay_Date_KiboNoki.AutoSize = true;
            this.Lay_Date_KiboNoki.WrapContents = false;
            this.Lay_Date_KiboNoki.TabIndex = 53;
            this.Lay_Date_KiboNoki.Controls.Add(this.Lbl_Item18);
            this.Lay_Date_KiboNoki.Controls.Add(this.Date_KiboNoki);
            // 
            // Lbl_Item19
            // 
            this.Lbl_Item19.Name = "Lbl_Item19";
            this.Lbl_Item19.Text = "メール配信グループ";
            this.Lbl_Item19.AutoSize = true;
            this.Lbl_Item19.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item19.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item19.TabIndex = 54;
            // 
            // Cmb_MailHaishinGroup
            // 
            this.Cmb_MailHaishinGroup.Name = "Cmb_MailHaishinGroup";
            this.Cmb_MailHaishinGroup.Size = new System.Drawing.Size(200, 24);
            this.Cmb_MailHaishinGroup.TabIndex = 55;
            // 
            // Chk_MaileHaishin
            // 
            this.Chk_MaileHaishin.Name = "Chk_MaileHaishin";
            this.Chk_MaileHaishin.Text = "手配指示メール配信";
            this.Chk_MaileHaishin.AutoSize = true;
            this.Chk_MaileHaishin.TabIndex = 56;
            // 
            // Lbl_MaileHaishinMessage
            // 
            this.Lbl_MaileHaishinMessage.Name = "Lbl_MaileHaishinMessage";
            this.Lbl_MaileHaishinMessage.AutoSize = true;
            this.Lbl_MaileHaishinMessage.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_MaileHaishinMessage.TabIndex = 57;
            // 
            // Pnl_Mail
            // 
            this.Pnl_Mail.Name = "Pnl_Mail";
            this.Pnl_Mail.AutoSize = true;
            this.Pnl_Mail.WrapContents = false;
            this.Pnl_Mail.TabIndex = 58;
            this.Pnl_Mail.Controls.Add(this.Lbl_Item19);
            this.Pnl_Mail.Controls.Add(this.Cmb_MailHaishinGroup);
            this.Pnl_Mail.Controls.Add(this.Chk_MaileHaishin);
            this.Pnl_Mail.Controls.Add(this.Lbl_MaileHaishinMessage);
            // 
            // Txt_Tehaiseqno
            // 
            this.Txt_Tehaiseqno.Name = "Txt_Tehaiseqno";
            this.Txt_Tehaiseqno.Size = new System.Drawing.Size(100, 24);
            this.Txt_Tehaiseqno.TabIndex = 59;
            // 
            // Lbl_Item20
            // 
            this.Lbl_Item20.Name = "Lbl_Item20";
            this.Lbl_Item20.Text = "手配SEQNO";
            this.Lbl_Item20.AutoSize = true;
            this.Lbl_Item20.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item20.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item20.TabIndex = 60;
            // 
            // Lay_Txt_Tehaiseqno
            // 
            this.Lay_Txt_Tehaiseqno.Name = "Lay_Txt_Tehaiseqno";
            this.Lay_Txt_Tehaiseqno.AutoSize = true;
            this.Lay_Txt_Tehaiseqno.WrapContents = false;
            this.Lay_Txt_Tehaiseqno.TabIndex = 61;
            this.Lay_Txt_Tehaiseqno.Controls.Add(this.Lbl_Item20);
            this.Lay_Txt_Tehaiseqno.Controls.Add(this.Txt_Tehaiseqno);
            // 
            // Cmb_AssyCode
            // 
            this.Cmb_AssyCode.Name = "Cmb_AssyCode";
            this.Cmb_AssyCode.Size = new System.Drawing.Size(200, 24);
            this.Cmb_AssyCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_AssyCode.TabIndex = 62;
            // 
            // Lbl_Item21
            // 
            this.Lbl_Item21.Name = "Lbl_Item21";
            this.Lbl_Item21.Text = "手配ASSY";
            this.Lbl_Item21.AutoSize = true;
            this.Lbl_Item21.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item21.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item21.TabIndex = 63;
            // 
            // Lay_Cmb_AssyCode
            // 
            this.Lay_Cmb_AssyCode.Name = "Lay_Cmb_AssyCode";
            this.Lay_Cmb_AssyCode.AutoSize = true;
            this.Lay_Cmb_AssyCode.WrapContents = false;
            this.Lay_Cmb_AssyCode.TabIndex = 64;
            this.Lay_Cmb_AssyCode.Controls.Add(this.Lbl_Item21);
            this.Lay_Cmb_AssyCode.Controls.Add(this.Cmb_AssyCode);
            // 
            // Cmb_KanriCode
            // 
            this.Cmb_KanriCode.Name = "Cmb_KanriCode";
            this.Cmb_KanriCode.Size = new System.Drawing.Size(100, 24);
            this.Cmb_KanriCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_KanriCode.TabIndex = 65;
            // 
            // Lbl_Item22
            // 
            this.Lbl_Item22.Name = "Lbl_Item22";
            this.Lbl_Item22.Text = "管理コード";
            this.Lbl_Item22.AutoSize = true;
            this.Lbl_Item22.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item22.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item22.TabIndex = 66;
            // 
            // Lay_Cmb_KanriCode
            // 
            this.Lay_Cmb_KanriCode.Name = "Lay_Cmb_KanriCode";
            this.Lay_Cmb_KanriCode.AutoSize = true;
            this.Lay_Cmb_KanriCode.WrapContents = false;
            this.Lay_Cmb_KanriCode.TabIndex = 67;
            this.Lay_Cmb_KanriCode.Controls.Add(this.Lbl_Item22);
            this.Lay_Cmb_KanriCode.Controls.Add(this.Cmb_KanriCode);
            // 
            // Cmb_GenpinShori
            // 
            this.Cmb_GenpinShori.Name = "Cmb_GenpinShori";
            this.Cmb_GenpinShori.Size = new System.Drawing.Size(160, 24);
            this.Cmb_GenpinShori.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_GenpinShori.TabIndex = 68;
            // 
            // Lbl_Item23
            // 
            this.Lbl_Item23.Name = "Lbl_Item23";
            this.Lbl_Item23.Text = "現品処理";
            this.Lbl_Item23.AutoSize = true;
            this.Lbl_Item23.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item23.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item23.TabIndex = 69;
            // 
            // Lay_Cmb_GenpinShori
            // 
            this.Lay_Cmb_GenpinShori.Name = "Lay_Cmb_GenpinShori";
            this.Lay_Cmb_GenpinShori.AutoSize = true;
            this.Lay_Cmb_GenpinShori.WrapContents = false;
            this.Lay_Cmb_GenpinShori.TabIndex = 70;
            this.Lay_Cmb_GenpinShori.Controls.Add(this.Lbl_Item23);
            this.Lay_Cmb_GenpinShori.Controls.Add(this.Cmb_GenpinShori);
            // 
            // Txt_HyomenShori
            // 
            this.Txt_HyomenShori.Name = "Txt_HyomenShori";
            this.Txt_HyomenShori.Size = new System.Drawing.Size(160, 24);
            this.Txt_HyomenShori.TabIndex = 71;
            // 
            // Lbl_Item24
            // 
            this.Lbl_Item24.Name = "Lbl_Item24";
            this.Lbl_Item24.Text = "表面処理";
            this.Lbl_Item24.AutoSize = true;
            this.Lbl_Item24.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item24.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item24.TabIndex = 72;
            // 
            // Lay_Txt_HyomenShori
            // 
            this.Lay_Txt_HyomenShori.Name = "Lay_Txt_HyomenShori";
            this.Lay_Txt_HyomenShori.AutoSize = true;
            this.Lay_Txt_HyomenShori.WrapContents = false;
            this.Lay_Txt_HyomenShori.TabIndex = 73;
            this.Lay_Txt_HyomenShori.Controls.Add(this.Lbl_Item24);
            this.Lay_Txt_HyomenShori.Controls.Add(this.Txt_HyomenShori);
            // 
            // Lbl_Item25
            // 
            this.Lbl_Item25.Name = "Lbl_Item25";
            this.Lbl_Item25.Text = "据付";
            this.Lbl_Item25.AutoSize = true;
            this.Lbl_Item25.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item25.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item25.TabIndex = 74;
            // 
            // Rdb_SuetsukeYo
            // 
            this.Rdb_SuetsukeYo.Name = "Rdb_SuetsukeYo";
            this.Rdb_SuetsukeYo.AutoSize = true;
            this.Rdb_SuetsukeYo.TabIndex = 75;
            // 
            // Rdb_SuetsukeHi
            // 
            this.Rdb_SuetsukeHi.Name = "Rdb_SuetsukeHi";
            this.Rdb_SuetsukeHi.AutoSize = true;
            this.Rdb_SuetsukeHi.TabIndex = 76;
            // 
            // Pnl_Suetsuke
            // 
            this.Pnl_Suetsuke.Name = "Pnl_Suetsuke";
            this.Pnl_Suetsuke.AutoSize = true;
            this.Pnl_Suetsuke.WrapContents = false;
            this.Pnl_Suetsuke.TabIndex = 77;
            this.Pnl_Suetsuke.Controls.Add(this.Lbl_Item25);
            this.Pnl_Suetsuke.Controls.Add(this.Rdb_SuetsukeYo);
            this.Pnl_Suetsuke.Controls.Add(this.Rdb_SuetsukeHi);
            // 
            // Lbl_Item26
            // 
            this.Lbl_Item26.Name = "Lbl_Item26";
            this.Lbl_Item26.Text = "保守";
            this.Lbl_Item26.AutoSize = true;
            this.Lbl_Item26.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item26.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item26.TabIndex = 78;
            // 
            // Rdb_HoshuYo
            // 
            this.Rdb_HoshuYo.Name = "Rdb_HoshuYo";
            this.Rdb_HoshuYo.AutoSize = true;
            this.Rdb_HoshuYo.TabIndex = 79;
            // 
            // Rdb_HoshuHi
            // 
            this.Rdb_HoshuHi.Name = "Rdb_HoshuHi";
            this.Rdb_HoshuHi.AutoSize = true;
            this.Rdb_HoshuHi.TabIndex = 80;
            // 
            // Pnl_Hoshu
            // 
            this.Pnl_Hoshu.Name = "Pnl_Hoshu";
            this.Pnl_Hoshu.AutoSize = true;
            this.Pnl_Hoshu.WrapContents = false;
            this.Pnl_Hoshu.TabIndex = 81;
            this.Pnl_Hoshu.Controls.Add(this.Lbl_Item26);
            this.Pnl_Hoshu.Controls.Add(this.Rdb_HoshuYo);
            this.Pnl_Hoshu.Controls.Add(this.Rdb_HoshuHi);
            // 
            // Lbl_Item27
            // 
            this.Lbl_Item27.Name = "Lbl_Item27";
            this.Lbl_Item27.Text = "手配指示";
            this.Lbl_Item27.AutoSize = true;
            this.Lbl_Item27.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item27.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item27.TabIndex = 82;
            // 
            // Rdb_TehaiShiziKanryo
            // 
            this.Rdb_TehaiShiziKanryo.Name = "Rdb_TehaiShiziKanryo";
            this.Rdb_TehaiShiziKanryo.AutoSize = true;
            this.Rdb_TehaiShiziKanryo.TabIndex = 83;
            // 
            // Rdb_TehaiShiziTotyu
            // 
            this.Rdb_TehaiShiziTotyu.Name = "Rdb_TehaiShiziTotyu";
            this.Rdb_TehaiShiziTotyu.AutoSize = true;
            this.Rdb_TehaiShiziTotyu.TabIndex = 84;
            // 
            // Pnl_TehaiShizi
            // 
            this.Pnl_TehaiShizi.Name = "Pnl_TehaiShizi";
            this.Pnl_TehaiShizi.AutoSize = true;
            this.Pnl_TehaiShizi.WrapContents = false;
            this.Pnl_TehaiShizi.TabIndex = 85;
            this.Pnl_TehaiShizi.Controls.Add(this.Lbl_Item27);
            this.Pnl_TehaiShizi.Controls.Add(this.Rdb_TehaiShiziKanryo);
            this.Pnl_TehaiShizi.Controls.Add(this.Rdb_TehaiShiziTotyu);
            // 
            // Lbl_Item28
            // 
            this.Lbl_Item28.Name = "Lbl_Item28";
            this.Lbl_Item28.Text = "台数 D";
            this.Lbl_Item28.AutoSize = true;
            this.Lbl_Item28.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item28.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item28.TabIndex = 86;
            // 
            // Txt_DaisuD
            // 
            this.Txt_DaisuD.Name = "Txt_DaisuD";
            this.Txt_DaisuD.Size = new System.Drawing.Size(50, 24);
            this.Txt_DaisuD.TabIndex = 87;
            // 
            // Lbl_Item29
            // 
            this.Lbl_Item29.Name = "Lbl_Item29";
            this.Lbl_Item29.Text = "C";
            this.Lbl_Item29.AutoSize = true;
            this.Lbl_Item29.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item29.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item29.TabIndex = 88;
            // 
            // Txt_DaisuC
            // 
            this.Txt_DaisuC.Name = "Txt_DaisuC";
            this.Txt_DaisuC.Size = new System.Drawing.Size(50, 24);
            this.Txt_DaisuC.TabIndex = 89;
            // 
            // Lbl_Item30
            // 
            this.Lbl_Item30.Name = "Lbl_Item30";
            this.Lbl_Item30.Text = "B";
            this.Lbl_Item30.AutoSize = true;
            this.Lbl_Item30.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item30.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item30.TabIndex = 90;
            // 
            // Txt_DaisuB
            // 
            this.Txt_DaisuB.Name = "Txt_DaisuB";
            this.Txt_DaisuB.Size = new System.Drawing.Size(50, 24);
            this.Txt_DaisuB.TabIndex = 91;
            // 
            // Lbl_Item31
            // 
            this.Lbl_Item31.Name = "Lbl_Item31";
            this.Lbl_Item31.Text = "A";
            this.Lbl_Item31.AutoSize = true;
            this.Lbl_Item31.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item31.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item31.TabIndex = 92;
            // 
            // Txt_DaisuA
            // 
            this.Txt_DaisuA.Name = "Txt_DaisuA";
            this.Txt_DaisuA.Size = new System.Drawing.Size(50, 24);
            this.Txt_DaisuA.TabIndex = 93;
            // 
            // Lay_Daisu
            // 
            this.Lay_Daisu.Name = "Lay_Daisu";
            this.Lay_Daisu.AutoSize = true;
            this.Lay_Daisu.WrapContents = false;
            this.Lay_Daisu.TabIndex = 94;
            this.Lay_Daisu.Controls.Add(this.Lbl_Item28);
            this.Lay_Daisu.Controls.Add(this.Txt_DaisuD);
            this.Lay_Daisu.Controls.Add(this.Lbl_Item29);
            this.Lay_Daisu.Controls.Add(this.Txt_DaisuC);
            this.Lay_Daisu.Controls.Add(this.Lbl_Item30);
            this.Lay_Daisu.Controls.Add(this.Txt_DaisuB);
            this.Lay_Daisu.Controls.Add(this.Lbl_Item31);
            this.Lay_Daisu.Controls.Add(this.Txt_DaisuA);
            // 
            // Lbl_Item32
            // 
            this.Lbl_Item32.Name = "Lbl_Item32";
            this.Lbl_Item32.Text = "配布先";
            this.Lbl_Item32.AutoSize = true;
            this.Lbl_Item32.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item32.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item32.TabIndex = 95;
            // 
            // Lbl_HaifuHikae
            // 
            this.Lbl_HaifuHikae.Name = "Lbl_HaifuHikae";
            this.Lbl_HaifuHikae.Text = "(控)";
            this.Lbl_HaifuHikae.AutoSize = true;
            this.Lbl_HaifuHikae.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_HaifuHikae.TabIndex = 96;
            // 
            // Txt_HaifuHikae
            // 
            this.Txt_HaifuHikae.Name = "Txt_HaifuHikae";
            this.Txt_HaifuHikae.Size = new System.Drawing.Size(40, 24);
            this.Txt_HaifuHikae.TabIndex = 97;
            // 
            // Txt_Haifu2Name
            // 
            this.Txt_Haifu2Name.Name = "Txt_Haifu2Name";
            this.Txt_Haifu2Name.Size = new System.Drawing.Size(80, 24);
            this.Txt_Haifu2Name.TabIndex = 98;
            // 
            // Txt_Haifu2
            // 
            this.Txt_Haifu2.Name = "Txt_Haifu2";
            this.Txt_Haifu2.Size = new System.Drawing.Size(40, 24);
            this.Txt_Haifu2.TabIndex = 99;
            // 
            // Txt_Haifu3Name
            // 
            this.Txt_Haifu3Name.Name = "Txt_Haifu3Name";
            this.Txt_Haifu3Name.Size = new System.Drawing.Size(80, 24);
            this.Txt_Haifu3Name.TabIndex = 100;
            // 
            // Txt_Haifu3
            // 
            this.Txt_Haifu3.Name = "Txt_Haifu3";
            this.Txt_Haifu3.Size = new System.Drawing.Size(40, 24);
            this.Txt_Haifu3.TabIndex = 101;
            // 
            // Txt_Haifu4Name
            // 
            this.Txt_Haifu4Name.Name = "Txt_Haifu4Name";
            this.Txt_Haifu4Name.Size = new System.Drawing.Size(80, 24);
            this.Txt_Haifu4Name.TabIndex = 102;
            // 
            // Txt_Haifu4
            // 
            this.Txt_Haifu4.Name = "Txt_Haifu4";
            this.Txt_Haifu4.Size = new System.Drawing.Size(40, 24);
            this.Txt_Haifu4.TabIndex = 103;
            // 
            // Txt_Haifu5Name
            // 
            this.Txt_Haifu5Name.Name = "Txt_Haifu5Name";
            this.Txt_Haifu5Name.Size = new System.Drawing.Size(80, 24);
            this.Txt_Haifu5Name.TabIndex = 104;
            // 
            // Txt_Haifu5
            // 
            this.Txt_Haifu5.Name = "Txt_Haifu5";
            this.Txt_Haifu5.Size = new System.Drawing.Size(40, 24);
            this.Txt_Haifu5.TabIndex = 105;
            // 
            // Txt_Haifu6Name
            // 
            this.Txt_Haifu6Name.Name = "Txt_Haifu6Name";
            this.Txt_Haifu6Name.Size = new System.Drawing.Size(80, 24);
            this.Txt_Haifu6Name.TabIndex = 106;
            // 
            // Txt_Haifu6
            // 
            this.Txt_Haifu6.Name = "Txt_Haifu6";
            this.Txt_Haifu6.Size = new System.Drawing.Size(40, 24);
            this.Txt_Haifu6.TabIndex = 107;
            // 
            // Txt_Haifu7Name
            // 
            this.Txt_Haifu7Name.Name = "Txt_Haifu7Name";
            this.Txt_Haifu7Name.Size = new System.Drawing.Size(80, 24);
            this.Txt_Haifu7Name.TabIndex = 108;
            // 
            // Txt_Haifu7
            // 
            this.Txt_Haifu7.Name = "Txt_Haifu7";
            this.Txt_Haifu7.Size = new System.Drawing.Size(40, 24);
            this.Txt_Haifu7.TabIndex = 109;
            // 
            // Txt_Haifu8Name
            // 
            this.Txt_Haifu8Name.Name = "Txt_Haifu8Name";
            this.Txt_Haifu8Name.Size = new System.Drawing.Size(80, 24);
            this.Txt_Haifu8Name.TabIndex = 110;
            // 
            // Txt_Haifu8
            // 
            this.Txt_Haifu8.Name = "Txt_Haifu8";
            this.Txt_Haifu8.Size = new System.Drawing.Size(40, 24);
            this.Txt_Haifu8.TabIndex = 111;
            // 
            // Txt_Haifu9Name
            // 
            this.Txt_Haifu9Name.Name = "Txt_Haifu9Name";
            this.Txt_Haifu9Name.Size = new System.Drawing.Size(80, 24);
            this.Txt_Haifu9Name.TabIndex = 112;
            // 
            // Txt_Haifu9
            // 
            this.Txt_Haifu9.Name = "Txt_Haifu9";
            this.Txt_Haifu9.Size = new System.Drawing.Size(40, 24);
            this.Txt_Haifu9.TabIndex = 113;
            // 
            // Lay_Haifusaki
            // 
            this.Lay_Haifusaki.Name = "Lay_Haifusaki";
            this.Lay_Haifusaki.AutoSize = true;
            this.Lay_Haifusaki.WrapContents = true;
            this.Lay_Haifusaki.MaximumSize = new System.Drawing.Size(1100, 0);
            this.Lay_Haifusaki.TabIndex = 114;
            this.Lay_Haifusaki.Controls.Add(this.Lbl_Item32);
            this.Lay_Haifusaki.Controls.Add(this.Lbl_HaifuHikae);
            this.Lay_Haifusaki.Controls.Add(this.Txt_HaifuHikae);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu2Name);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu2);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu3Name);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu3);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu4Name);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu4);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu5Name);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu5);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu6Name);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu6);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu7Name);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu7);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu8Name);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu8);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu9Name);
            this.Lay_Haifusaki.Controls.Add(this.Txt_Haifu9);
            // 
            // Lay_Header
            // 
            this.Lay_Header.Name = "Lay_Header";
            this.Lay_Header.AutoSize = true;
            this.Lay_Header.WrapContents = true;
            this.Lay_Header.MaximumSize = new System.Drawing.Size(1150, 0);
            this.Lay_Header.Location = new System.Drawing.Point(6, 20);
            this.Lay_Header.TabIndex = 115;
            this.Lay_Header.Controls.Add(this.Lay_Cmb_SeihinKbn);
            this.Lay_Header.Controls.Add(this.Lay_Cmb_Bunsho);
            this.Lay_Header.Controls.Add(this.Lay_Txt_Sakuban);
            this.Lay_Header.Controls.Add(this.Lay_Txt_Magoban);
            this.Lay_Header.Controls.Add(this.Lay_Txt_Katashiki);
            this.Lay_Header.Controls.Add(this.Lay_Txt_Nonyusaki);
            this.Lay_Header.Controls.Add(this.Lay_Txt_HakkoName);
            this.Lay_Header.Controls.Add(this.Lay_Txt_HakkoRiyu);
            this.Lay_Header.Controls.Add(this.Lay_Kanren);
            this.Lay_Header.Controls.Add(this.Lay_Txt_Jisshi);
            this.Lay_Header.Controls.Add(this.Lay_Cmb_BadCode);
            this.Lay_Header.Controls.Add(this.Lay_Date_KiboNoki);
            this.Lay_Header.Controls.Add(this.Pnl_Mail);
            this.Lay_Header.Controls.Add(this.Lay_Txt_Tehaiseqno);
            this.Lay_Header.Controls.Add(this.Lay_Cmb_AssyCode);
            this.Lay_Header.Controls.Add(this.Lay_Cmb_KanriCode);
            this.Lay_Header.Controls.Add(this.Lay_Cmb_GenpinShori);
            this.Lay_Header.Controls.Add(this.Lay_Txt_HyomenShori);
            this.Lay_Header.Controls.Add(this.Pnl_Suetsuke);
            this.Lay_Header.Controls.Add(this.Pnl_Hoshu);
            this.Lay_Header.Controls.Add(this.Pnl_TehaiShizi);
            this.Lay_Header.Controls.Add(this.Lay_Daisu);
            this.Lay_Header.Controls.Add(this.Lay_Haifusaki);
            // 
            // Grp_ShijishoHeader
            // 
            this.Grp_ShijishoHeader.Name = "Grp_ShijishoHeader";
            this.Grp_ShijishoHeader.AutoSize = true;
            this.Grp_ShijishoHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Grp_ShijishoHeader.TabIndex = 116;
            this.Grp_ShijishoHeader.Controls.Add(this.Lay_Header);
            // 
            // Img_Sagyo
            // 
            this.Img_Sagyo.Name = "Img_Sagyo";
            this.Img_Sagyo.Size = new System.Drawing.Size(16, 16);
            this.Img_Sagyo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.Img_Sagyo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Img_Sagyo.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.Img_Sagyo.Click += new System.EventHandler(this.OnToggleDispImageClick);
            this.Img_Sagyo.TabIndex = 117;
            // 
            // Lbl_Item33
            // 
            this.Lbl_Item33.Name = "Lbl_Item33";
            this.Lbl_Item33.Text = "作業";
            this.Lbl_Item33.AutoSize = true;
            this.Lbl_Item33.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item33.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item33.TabIndex = 118;
            // 
            // Lay_SagyoTitle
            // 
            this.Lay_SagyoTitle.Name = "Lay_SagyoTitle";
            this.Lay_SagyoTitle.AutoSize = true;
            this.Lay_SagyoTitle.WrapContents = false;
            this.Lay_SagyoTitle.TabIndex = 119;
            this.Lay_SagyoTitle.Controls.Add(this.Img_Sagyo);
            this.Lay_SagyoTitle.Controls.Add(this.Lbl_Item33);
            // 
            // Lbl_Item34
            // 
            this.Lbl_Item34.Name = "Lbl_Item34";
            this.Lbl_Item34.Text = "作業A 号機/作業説明";
            this.Lbl_Item34.AutoSize = true;
            this.Lbl_Item34.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item34.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item34.TabIndex = 120;
            // 
            // Txt_SagyoA_Goki
            // 
            this.Txt_SagyoA_Goki.Name = "Txt_SagyoA_Goki";
            this.Txt_SagyoA_Goki.Size = new System.Drawing.Size(200, 24);
            this.Txt_SagyoA_Goki.TabIndex = 121;
            // 
            // Lbl_Item35
            // 
            this.Lbl_Item35.Name = "Lbl_Item35";
            this.Lbl_Item35.Text = "管理番号";
            this.Lbl_Item35.AutoSize = true;
            this.Lbl_Item35.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item35.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item35.TabIndex = 122;
            // 
            // Txt_SagyoA_Kanri
            // 
            this.Txt_SagyoA_Kanri.Name = "Txt_SagyoA_Kanri";
            this.Txt_SagyoA_Kanri.Size = new System.Drawing.Size(120, 24);
            this.Txt_SagyoA_Kanri.TabIndex = 123;
            // 
            // Lay_SagyoA
            // 
            this.Lay_SagyoA.Name = "Lay_SagyoA";
            this.Lay_SagyoA.AutoSize = true;
            this.Lay_SagyoA.WrapContents = false;
            this.Lay_SagyoA.TabIndex = 124;
            this.Lay_SagyoA.Controls.Add(this.Lbl_Item34);
            this.Lay_SagyoA.Controls.Add(this.Txt_SagyoA_Goki);
            this.Lay_SagyoA.Controls.Add(this.Lbl_Item35);
            this.Lay_SagyoA.Controls.Add(this.Txt_SagyoA_Kanri);
            // 
            // Lbl_Item36
            // 
            this.Lbl_Item36.Name = "Lbl_Item36";
            this.Lbl_Item36.Text = "作業B 号機/作業説明";
            this.Lbl_Item36.AutoSize = true;
            this.Lbl_Item36.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item36.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item36.TabIndex = 125;
            // 
            // Txt_SagyoB_Goki
            // 
            this.Txt_SagyoB_Goki.Name = "Txt_SagyoB_Goki";
            this.Txt_SagyoB_Goki.Size = new System.Drawing.Size(200, 24);
            this.Txt_SagyoB_Goki.TabIndex = 126;
            // 
            // Lbl_Item37
            // 
            this.Lbl_Item37.Name = "Lbl_Item37";
            this.Lbl_Item37.Text = "管理番号";
            this.Lbl_Item37.AutoSize = true;
            this.Lbl_Item37.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item37.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item37.TabIndex = 127;
            // 
            // Txt_SagyoB_Kanri
            // 
            this.Txt_SagyoB_Kanri.Name = "Txt_SagyoB_Kanri";
            this.Txt_SagyoB_Kanri.Size = new System.Drawing.Size(120, 24);
            this.Txt_SagyoB_Kanri.TabIndex = 128;
            // 
            // Lay_SagyoB
            // 
            this.Lay_SagyoB.Name = "Lay_SagyoB";
            this.Lay_SagyoB.AutoSize = true;
            this.Lay_SagyoB.WrapContents = false;
            this.Lay_SagyoB.TabIndex = 129;
            this.Lay_SagyoB.Controls.Add(this.Lbl_Item36);
            this.Lay_SagyoB.Controls.Add(this.Txt_SagyoB_Goki);
            this.Lay_SagyoB.Controls.Add(this.Lbl_Item37);
            this.Lay_SagyoB.Controls.Add(this.Txt_SagyoB_Kanri);
            // 
            // Lbl_Item38
            // 
            this.Lbl_Item38.Name = "Lbl_Item38";
            this.Lbl_Item38.Text = "作業C 号機/作業説明";
            this.Lbl_Item38.AutoSize = true;
            this.Lbl_Item38.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item38.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item38.TabIndex = 130;
            // 
            // Txt_SagyoC_Goki
            // 
            this.Txt_SagyoC_Goki.Name = "Txt_SagyoC_Goki";
            this.Txt_SagyoC_Goki.Size = new System.Drawing.Size(200, 24);
            this.Txt_SagyoC_Goki.TabIndex = 131;
            // 
            // Lbl_Item39
            // 
            this.Lbl_Item39.Name = "Lbl_Item39";
            this.Lbl_Item39.Text = "管理番号";
            this.Lbl_Item39.AutoSize = true;
            this.Lbl_Item39.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item39.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item39.TabIndex = 132;
            // 
            // Txt_SagyoC_Kanri
            // 
            this.Txt_SagyoC_Kanri.Name = "Txt_SagyoC_Kanri";
            this.Txt_SagyoC_Kanri.Size = new System.Drawing.Size(120, 24);
            this.Txt_SagyoC_Kanri.TabIndex = 133;
            // 
            // Lay_SagyoC
            // 
            this.Lay_SagyoC.Name = "Lay_SagyoC";
            this.Lay_SagyoC.AutoSize = true;
            this.Lay_SagyoC.WrapContents = false;
            this.Lay_SagyoC.TabIndex = 134;
            this.Lay_SagyoC.Controls.Add(this.Lbl_Item38);
            this.Lay_SagyoC.Controls.Add(this.Txt_SagyoC_Goki);
            this.Lay_SagyoC.Controls.Add(this.Lbl_Item39);
            this.Lay_SagyoC.Controls.Add(this.Txt_SagyoC_Kanri);
            // 
            // Lbl_Item40
            // 
            this.Lbl_Item40.Name = "Lbl_Item40";
            this.Lbl_Item40.Text = "作業D 号機/作業説明";
            this.Lbl_Item40.AutoSize = true;
            this.Lbl_Item40.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item40.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item40.TabIndex = 135;
            // 
            // Txt_SagyoD_Goki
            // 
            this.Txt_SagyoD_Goki.Name = "Txt_SagyoD_Goki";
            this.Txt_SagyoD_Goki.Size = new System.Drawing.Size(200, 24);
            this.Txt_SagyoD_Goki.TabIndex = 136;
            // 
            // Lbl_Item41
            // 
            this.Lbl_Item41.Name = "Lbl_Item41";
            this.Lbl_Item41.Text = "管理番号";
            this.Lbl_Item41.AutoSize = true;
            this.Lbl_Item41.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item41.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item41.TabIndex = 137;
            // 
            // Txt_SagyoD_Kanri
            // 
            this.Txt_SagyoD_Kanri.Name = "Txt_SagyoD_Kanri";
            this.Txt_SagyoD_Kanri.Size = new System.Drawing.Size(120, 24);
            this.Txt_SagyoD_Kanri.TabIndex = 138;
            // 
            // Lay_SagyoD
            // 
            this.Lay_SagyoD.Name = "Lay_SagyoD";
            this.Lay_SagyoD.AutoSize = true;
            this.Lay_SagyoD.WrapContents = false;
            this.Lay_SagyoD.TabIndex = 139;
            this.Lay_SagyoD.Controls.Add(this.Lbl_Item40);
            this.Lay_SagyoD.Controls.Add(this.Txt_SagyoD_Goki);
            this.Lay_SagyoD.Controls.Add(this.Lbl_Item41);
            this.Lay_SagyoD.Controls.Add(this.Txt_SagyoD_Kanri);
            // 
            // Lay_Sagyo
            // 
            this.Lay_Sagyo.Name = "Lay_Sagyo";
            this.Lay_Sagyo.AutoSize = true;
            this.Lay_Sagyo.WrapContents = true;
            this.Lay_Sagyo.MaximumSize = new System.Drawing.Size(1150, 0);
            this.Lay_Sagyo.Location = new System.Drawing.Point(6, 20);
            this.Lay_Sagyo.TabIndex = 140;
            this.Lay_Sagyo.Controls.Add(this.Lay_SagyoA);
            this.Lay_Sagyo.Controls.Add(this.Lay_SagyoB);
            this.Lay_Sagyo.Controls.Add(this.Lay_SagyoC);
            this.Lay_Sagyo.Controls.Add(this.Lay_SagyoD);
            // 
            // Grp_Sagyo
            // 
            this.Grp_Sagyo.Name = "Grp_Sagyo";
            this.Grp_Sagyo.AutoSize = true;
            this.Grp_Sagyo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Grp_Sagyo.TabIndex = 141;
            this.Grp_Sagyo.Controls.Add(this.Lay_Sagyo);
            // 
            // Img_Tokki
            // 
            this.Img_Tokki.Name = "Img_Tokki";
            this.Img_Tokki.Size = new System.Drawing.Size(16, 16);
            this.Img_Tokki.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.Img_Tokki.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Img_Tokki.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.Img_Tokki.Click += new System.EventHandler(this.OnToggleDispImageClick);
            this.Img_Tokki.TabIndex = 142;
            // 
            // Lbl_Item42
            // 
            this.Lbl_Item42.Name = "Lbl_Item42";
            this.Lbl_Item42.Text = "特記事項";
            this.Lbl_Item42.AutoSize = true;
            this.Lbl_Item42.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item42.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item42.TabIndex = 143;
            // 
            // Lay_TokkiTitle
            // 
            this.Lay_TokkiTitle.Name = "Lay_TokkiTitle";
            this.Lay_TokkiTitle.AutoSize = true;
            this.Lay_TokkiTitle.WrapContents = false;
            this.Lay_TokkiTitle.TabIndex = 144;
            this.Lay_TokkiTitle.Controls.Add(this.Img_Tokki);
            this.Lay_TokkiTitle.Controls.Add(this.Lbl_Item42);
            // 
            // Txt_Tokki
            // 
            this.Txt_Tokki.Name = "Txt_Tokki";
            this.Txt_Tokki.Size = new System.Drawing.Size(800, 24);
            this.Txt_Tokki.Multiline = true;
            this.Txt_Tokki.Height = 60;
            this.Txt_Tokki.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Txt_Tokki.TabIndex = 145;
            // 
            // Spr_ShijishoMeisai
            // 
            this.Spr_ShijishoMeisai.Name = "Spr_ShijishoMeisai";
            this.Spr_ShijishoMeisai.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Spr_ShijishoMeisai.MinimumSize = new System.Drawing.Size(0, 200);
            this.Spr_ShijishoMeisai.Size = new System.Drawing.Size(1150, 260);
            this.Spr_ShijishoMeisai.ButtonClicked += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.Spr_ShijishoMeisai_ButtonClicked);
            this.Spr_ShijishoMeisai.Error += new FarPoint.Win.Spread.ErrorEventHandler(this.Spr_ShijishoMeisai_Error);
            this.Spr_ShijishoMeisai.CellDoubleClick += new FarPoint.Win.Spread.CellClickEventHandler(this.Spr_ShijishoMeisai_CellDoubleClick);
            this.Spr_ShijishoMeisai.TabIndex = 146;
            this.Spr_ShijishoMeisai.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.Spr_ShijishoMeisai_Sheet1});
            this.Spr_ShijishoMeisai_Sheet1.SheetName = "Sheet1";
            // 
            // Img_SeisakuOrder
            // 
            this.Img_SeisakuOrder.Name = "Img_SeisakuOrder";
            this.Img_SeisakuOrder.Size = new System.Drawing.Size(16, 16);
            this.Img_SeisakuOrder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.Img_SeisakuOrder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Img_SeisakuOrder.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.Img_SeisakuOrder.Click += new System.EventHandler(this.OnToggleDispImageClick);
            this.Img_SeisakuOrder.TabIndex = 147;
            // 
            // Lbl_Item43
            // 
            this.Lbl_Item43.Name = "Lbl_Item43";
            this.Lbl_Item43.Text = "製作指示書（添付ファイル）";
            this.Lbl_Item43.AutoSize = true;
            this.Lbl_Item43.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Item43.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.Lbl_Item43.TabIndex = 148;
            // 
            // Lay_SeisakuOrderTitle
            // 
            this.Lay_SeisakuOrderTitle.Name = "Lay_SeisakuOrderTitle";
            this.Lay_SeisakuOrderTitle.AutoSize = true;
            this.Lay_SeisakuOrderTitle.WrapContents = false;
            this.Lay_SeisakuOrderTitle.TabIndex = 149;
            this.Lay_SeisakuOrderTitle.Controls.Add(this.Img_SeisakuOrder);
            this.Lay_SeisakuOrderTitle.Controls.Add(this.Lbl_Item43);
            // 
            // Con_AddedFiles
            // 
            this.Con_AddedFiles.Name = "Con_AddedFiles";
            this.Con_AddedFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Con_AddedFiles.Size = new System.Drawing.Size(1150, 160);
            this.Con_AddedFiles.TabIndex = 150;
            // 
            // Grp_SeisakuOrder
            // 
            this.Grp_SeisakuOrder.Name = "Grp_SeisakuOrder";
            this.Grp_SeisakuOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Grp_SeisakuOrder.Size = new System.Drawing.Size(1150, 190);
            this.Grp_SeisakuOrder.TabIndex = 151;
            this.Grp_SeisakuOrder.Controls.Add(this.Con_AddedFiles);
            // 
            // Btn_AddRow
            // 
            this.Btn_AddRow.Name = "Btn_AddRow";
            this.Btn_AddRow.Text = "行追加";
            this.Btn_AddRow.Size = new System.Drawing.Size(110, 32);
            this.Btn_AddRow.Click += new System.EventHandler(this.Btn_AddRow_Click);
            this.Btn_AddRow.TabIndex = 152;
            // 
            // Btn_DelLastRow
            // 
            this.Btn_DelLastRow.Name = "Btn_DelLastRow";
            this.Btn_DelLastRow.Text = "最終行削除";
            this.Btn_DelLastRow.Size = new System.Drawing.Size(110, 32);
            this.Btn_DelLastRow.Click += new System.EventHandler(this.Btn_DelLastRow_Click);
            this.Btn_DelLastRow.TabIndex = 153;
            // 
            // Btn_ImportCSV
            // 
            this.Btn_ImportCSV.Name = "Btn_ImportCSV";
            this.Btn_ImportCSV.Text = "CSV取込";
            this.Btn_ImportCSV.Size = new System.Drawing.Size(110, 32);
            this.Btn_ImportCSV.Click += new System.EventHandler(this.Btn_ImportCSV_Click);
            this.Btn_ImportCSV.TabIndex = 154;
            // 
            // Btn_OutputCsv
            // 
            this.Btn_OutputCsv.Name = "Btn_OutputCsv";
            this.Btn_OutputCsv.Text = "CSV出力";
            this.Btn_OutputCsv.Size = new System.Drawing.Size(110, 32);
            this.Btn_OutputCsv.Click += new System.EventHandler(this.Btn_OutputCsv_Click);
            this.Btn_OutputCsv.TabIndex = 155;
            // 
            // Btn_CopyRequest
            // 
            this.Btn_CopyRequest.Name = "Btn_CopyRequest";
            this.Btn_CopyRequest.Text = "コピー依頼";
            this.Btn_CopyRequest.Size = new System.Drawing.Size(110, 32);
            this.Btn_CopyRequest.Click += new System.EventHandler(this.Btn_CopyRequest_Click);
            this.Btn_CopyRequest.TabIndex = 156;
            // 
            // Btn_Regist
            // 
            this.Btn_Regist.Name = "Btn_Regist";
            this.Btn_Regist.Text = "登録";
            this.Btn_Regist.Size = new System.Drawing.Size(110, 32);
            this.Btn_Regist.Click += new System.EventHandler(this.Btn_Regist_Click);
            this.Btn_Regist.TabIndex = 157;
            // 
            // Lay_BtnBase
            // 
            this.Lay_BtnBase.Name = "Lay_BtnBase";
            this.Lay_BtnBase.AutoSize = true;
            this.Lay_BtnBase.WrapContents = true;
            this.Lay_BtnBase.TabIndex = 158;
            this.Lay_BtnBase.Controls.Add(this.Btn_AddRow);
            this.Lay_BtnBase.Controls.Add(this.Btn_DelLastRow);
            this.Lay_BtnBase.Controls.Add(this.Btn_ImportCSV);
            this.Lay_BtnBase.Controls.Add(this.Btn_OutputCsv);
            this.Lay_BtnBase.Controls.Add(this.Btn_CopyRequest);
            this.Lay_BtnBase.Controls.Add(this.Btn_Regist);
            // 
            // Lay_Display
            // 
            this.Lay_Display.Name = "Lay_Display";
            this.Lay_Display.ColumnCount = 1;
            this.Lay_Display.RowCount = 11;
            this.Lay_Display.AutoSize = true;
            this.Lay_Display.Dock = System.Windows.Forms.DockStyle.Top;
            this.Lay_Display.TabIndex = 159;
            this.Lay_Display.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Lay_Top, 0, 0);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Lay_HeaderTitle, 0, 1);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Grp_ShijishoHeader, 0, 2);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Lay_SagyoTitle, 0, 3);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Grp_Sagyo, 0, 4);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Lay_TokkiTitle, 0, 5);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Txt_Tokki, 0, 6);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Spr_ShijishoMeisai, 0, 7);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Lay_SeisakuOrderTitle, 0, 8);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Grp_SeisakuOrder, 0, 9);
            this.Lay_Display.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Lay_Display.Controls.Add(this.Lay_BtnBase, 0, 10);
            // 
            // Lbl_WaitMessage
            // 
            this.Lbl_WaitMessage.Name = "Lbl_WaitMessage";
            this.Lbl_WaitMessage.AutoSize = true;
            this.Lbl_WaitMessage.Location = new System.Drawing.Point(12, 12);
            this.Lbl_WaitMessage.TabIndex = 160;
            // 
            // Lbl_WaitingStatus
            // 
            this.Lbl_WaitingStatus.Name = "Lbl_WaitingStatus";
            this.Lbl_WaitingStatus.AutoSize = true;
            this.Lbl_WaitingStatus.Location = new System.Drawing.Point(12, 40);
            this.Lbl_WaitingStatus.TabIndex = 161;
            // 
            // Pgb_Conversion
            // 
            this.Pgb_Conversion.Name = "Pgb_Conversion";
            this.Pgb_Conversion.Location = new System.Drawing.Point(12, 68);
            this.Pgb_Conversion.Size = new System.Drawing.Size(360, 20);
            this.Pgb_Conversion.TabIndex = 162;
            // 
            // Pnl_WaitMessage
            // 
            this.Pnl_WaitMessage.Name = "Pnl_WaitMessage";
            this.Pnl_WaitMessage.Visible = false;
            this.Pnl_WaitMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Pnl_WaitMessage.Size = new System.Drawing.Size(390, 100);
            this.Pnl_WaitMessage.Location = new System.Drawing.Point(380, 260);
            this.Pnl_WaitMessage.TabIndex = 163;
            this.Pnl_WaitMessage.Controls.Add(this.Lbl_WaitMessage);
            this.Pnl_WaitMessage.Controls.Add(this.Lbl_WaitingStatus);
            this.Pnl_WaitMessage.Controls.Add(this.Pgb_Conversion);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.Pnl_WaitMessage);
            this.panel.Controls.Add(this.Lay_Display);
            this.Pnl_WaitMessage.BringToFront();
            // 
            // GP0002R_Shijisho
            // 
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Name = "GP0002R_Shijisho";
            this.Text = "指示書";
            this.Load += new System.EventHandler(this.GP0002R_Shijisho_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GP0002_Shijisho_FormClosing);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item01;
        internal DrawingManagementCommon.FormControl.DmsLabel Lbl_ShijishoNo;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item02;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_TourokuStatusName;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item03;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_ShoninStatusName;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item04;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_ShoninDate;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item05;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_ShijishoNoYobidashi;
        private System.Windows.Forms.FlowLayoutPanel Lay_Top;
        private System.Windows.Forms.PictureBox Img_ShijishoHeader;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item06;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_View_Katashiki;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_View_Katashiki;
        private System.Windows.Forms.FlowLayoutPanel Lay_HeaderTitle;
        internal DrawingManagementCommon.FormControl.DmsComboBox Cmb_SeihinKbn;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item07;
        private System.Windows.Forms.FlowLayoutPanel Lay_Cmb_SeihinKbn;
        internal DrawingManagementCommon.FormControl.DmsComboBox Cmb_Bunsho;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item08;
        private System.Windows.Forms.FlowLayoutPanel Lay_Cmb_Bunsho;
        internal DrawingManagementCommon.FormControl.DmsTextBox Txt_Sakuban;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item09;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_Sakuban;
        internal DrawingManagementCommon.FormControl.DmsTextBox Txt_Magoban;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item10;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_Magoban;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Katashiki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item11;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_Katashiki;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Nonyusaki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item12;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_Nonyusaki;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_HakkoName;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item13;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_HakkoName;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_HakkoRiyu;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item14;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_HakkoRiyu;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item15;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_KanrenShijishoNo1;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_KanrenShijishoNo2;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_KanrenShijishoNo3;
        private System.Windows.Forms.FlowLayoutPanel Lay_Kanren;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Jisshi;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item16;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_Jisshi;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_BadCode;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item17;
        private System.Windows.Forms.FlowLayoutPanel Lay_Cmb_BadCode;
        private DrawingManagementCommon.FormControl.DmsDate Date_KiboNoki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item18;
        private System.Windows.Forms.FlowLayoutPanel Lay_Date_KiboNoki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item19;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_MailHaishinGroup;
        private DrawingManagementCommon.FormControl.DmsCheckbox Chk_MaileHaishin;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_MaileHaishinMessage;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Mail;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Tehaiseqno;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item20;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_Tehaiseqno;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_AssyCode;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item21;
        private System.Windows.Forms.FlowLayoutPanel Lay_Cmb_AssyCode;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_KanriCode;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item22;
        private System.Windows.Forms.FlowLayoutPanel Lay_Cmb_KanriCode;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_GenpinShori;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item23;
        private System.Windows.Forms.FlowLayoutPanel Lay_Cmb_GenpinShori;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_HyomenShori;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item24;
        private System.Windows.Forms.FlowLayoutPanel Lay_Txt_HyomenShori;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item25;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rdb_SuetsukeYo;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rdb_SuetsukeHi;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Suetsuke;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item26;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rdb_HoshuYo;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rdb_HoshuHi;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Hoshu;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item27;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rdb_TehaiShiziKanryo;
        private DrawingManagementCommon.FormControl.DmsRadioButton Rdb_TehaiShiziTotyu;
        private System.Windows.Forms.FlowLayoutPanel Pnl_TehaiShizi;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item28;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DaisuD;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item29;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DaisuC;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item30;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DaisuB;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item31;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DaisuA;
        private System.Windows.Forms.FlowLayoutPanel Lay_Daisu;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item32;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_HaifuHikae;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_HaifuHikae;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu2Name;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu2;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu3Name;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu3;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu4Name;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu4;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu5Name;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu5;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu6Name;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu6;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu7Name;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu7;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu8Name;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu8;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu9Name;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Haifu9;
        internal System.Windows.Forms.FlowLayoutPanel Lay_Haifusaki;
        private System.Windows.Forms.FlowLayoutPanel Lay_Header;
        private System.Windows.Forms.GroupBox Grp_ShijishoHeader;
        private System.Windows.Forms.PictureBox Img_Sagyo;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item33;
        private System.Windows.Forms.FlowLayoutPanel Lay_SagyoTitle;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item34;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_SagyoA_Goki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item35;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_SagyoA_Kanri;
        private System.Windows.Forms.FlowLayoutPanel Lay_SagyoA;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item36;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_SagyoB_Goki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item37;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_SagyoB_Kanri;
        private System.Windows.Forms.FlowLayoutPanel Lay_SagyoB;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item38;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_SagyoC_Goki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item39;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_SagyoC_Kanri;
        private System.Windows.Forms.FlowLayoutPanel Lay_SagyoC;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item40;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_SagyoD_Goki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item41;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_SagyoD_Kanri;
        private System.Windows.Forms.FlowLayoutPanel Lay_SagyoD;
        private System.Windows.Forms.FlowLayoutPanel Lay_Sagyo;
        private System.Windows.Forms.GroupBox Grp_Sagyo;
        private System.Windows.Forms.PictureBox Img_Tokki;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item42;
        private System.Windows.Forms.FlowLayoutPanel Lay_TokkiTitle;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Tokki;
        private FarPoint.Win.Spread.SheetView Spr_ShijishoMeisai_Sheet1;
        internal DrawingManagementCommon.FormControl.DmsSpread Spr_ShijishoMeisai;
        private System.Windows.Forms.PictureBox Img_SeisakuOrder;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Item43;
        private System.Windows.Forms.FlowLayoutPanel Lay_SeisakuOrderTitle;
        internal DrawingManagement.Form.UcUploadAddedFiles Con_AddedFiles;
        private System.Windows.Forms.GroupBox Grp_SeisakuOrder;
        private DrawingManagementCommon.FormControl.DmsButton Btn_AddRow;
        private DrawingManagementCommon.FormControl.DmsButton Btn_DelLastRow;
        private DrawingManagementCommon.FormControl.DmsButton Btn_ImportCSV;
        private DrawingManagementCommon.FormControl.DmsButton Btn_OutputCsv;
        private DrawingManagementCommon.FormControl.DmsButton Btn_CopyRequest;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Regist;
        private System.Windows.Forms.FlowLayoutPanel Lay_BtnBase;
        private System.Windows.Forms.TableLayoutPanel Lay_Display;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_WaitMessage;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_WaitingStatus;
        private System.Windows.Forms.ProgressBar Pgb_Conversion;
        internal DrawingManagementCommon.FormControl.DmsPanel Pnl_WaitMessage;
    }
}
