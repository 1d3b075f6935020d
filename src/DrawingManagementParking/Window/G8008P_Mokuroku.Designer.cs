using DrawingManagement.Form;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    partial class G8008P_Mokuroku
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
        /// 上から順に：目録番号・改訂番号と採番、基本情報、改訂一覧、指示書一覧、目次（各図書の管理番号・名称・備考）、
        /// 特記事項、添付ファイル、プレビュー・登録・チェックインのボタン。画面（panel）は縦にスクロールする。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_MokurokuNo = new DmsLabel();
            this.Lbl_KaiteiNo = new DmsLabel();
            this.Btn_Saiban = new DmsButton();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_KanriBangou = new DmsLabel();
            this.Txt_KanriBangou = new DmsTextBox();
            this.Lbl_Sakuban = new DmsLabel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.Txt_Sakuban = new DmsTextBox();
            this.Btn_SearchSijisho = new DmsButton();
            this.Lbl_BukkenNm = new DmsLabel();
            this.Txt_BukkenNm = new DmsTextBox();
            this.Lbl_Katashiki = new DmsLabel();
            this.Txt_Katashiki = new DmsTextBox();
            this.Lbl_KojiNm = new DmsLabel();
            this.Txt_KojiNm = new DmsTextBox();
            this.Lbl_KojiYmd = new DmsLabel();
            this.Date_KojiYmd = new DmsDate();
            this.Lbl_KaishuNm = new DmsLabel();
            this.Txt_KaishuNm = new DmsTextBox();
            this.Lbl_KaishuYmd = new DmsLabel();
            this.Date_KaishuYmd = new DmsDate();
            this.Lbl_Sakusei = new DmsLabel();
            this.Txt_SakuseiUser = new DmsTextBox();
            this.Txt_SakuseiYmd = new DmsTextBox();
            this.Lbl_Kenzu = new DmsLabel();
            this.Txt_KenzuUser = new DmsTextBox();
            this.Txt_KenzuYmd = new DmsTextBox();
            this.Lbl_Shinsa = new DmsLabel();
            this.Txt_SinsaUser = new DmsTextBox();
            this.Txt_SinsaYmd = new DmsTextBox();
            this.Lbl_Shonin = new DmsLabel();
            this.Txt_ShoninUser = new DmsTextBox();
            this.Txt_ShoninYmd = new DmsTextBox();
            this.Lbl_KaiteiInfo = new DmsLabel();
            this.Spr_Kaitei = new DmsSpread();
            this.Spr_Kaitei_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.Lbl_ShijisyoList = new DmsLabel();
            this.Spr_ShijisyoList = new DmsSpread();
            this.Spr_ShijisyoList_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.Lbl_Mokuji = new DmsLabel();
            this.Pnl_Mokuji = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_Koban = new DmsLabel();
            this.Lbl_Koumoku = new DmsLabel();
            this.Lbl_KanriNo = new DmsLabel();
            this.Lbl_Name = new DmsLabel();
            this.Lbl_Biko = new DmsLabel();
            this.Lbl_Koban01 = new DmsLabel();
            this.Lbl_Koumoku01 = new DmsLabel();
            this.Txt_JuketuBiko = new DmsTextBox();
            this.Lbl_Koban02 = new DmsLabel();
            this.Lbl_Koumoku02 = new DmsLabel();
            this.Txt_SekoKanriNo = new DmsTextBox();
            this.Lbl_SekoKanriName = new DmsLabel();
            this.Txt_SekoBiko = new DmsTextBox();
            this.Lbl_Koban03 = new DmsLabel();
            this.Lbl_Koumoku03 = new DmsLabel();
            this.Txt_KikaiKanriNo = new DmsTextBox();
            this.Lbl_KikaiKanriName = new DmsLabel();
            this.Txt_KikaiBiko = new DmsTextBox();
            this.Lbl_Koban04 = new DmsLabel();
            this.Lbl_Koumoku04 = new DmsLabel();
            this.Txt_DenkiKanriNo = new DmsTextBox();
            this.Lbl_DenkiKanriName = new DmsLabel();
            this.Txt_DenkiBiko = new DmsTextBox();
            this.Lbl_Koban05 = new DmsLabel();
            this.Lbl_Koumoku05 = new DmsLabel();
            this.Txt_KenchikuKanriNo = new DmsTextBox();
            this.Lbl_KenchikuKanriName = new DmsLabel();
            this.Txt_KenchikuBiko = new DmsTextBox();
            this.Lbl_Koban06 = new DmsLabel();
            this.Lbl_Koumoku06 = new DmsLabel();
            this.Txt_ManualKanriNo = new DmsTextBox();
            this.Lbl_ManualKanriName = new DmsLabel();
            this.Lbl_Tokki = new DmsLabel();
            this.Txt_Tokki = new DmsTextBox();
            this.ucUploadAddedFiles = new UcUploadAddedFiles();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.Btn_Preview = new DmsButton();
            this.Btn_Save = new DmsButton();
            this.Btn_CheckIn = new DmsButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.Pnl_Mokuji.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Kaitei)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Kaitei_Sheet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_ShijisyoList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_ShijisyoList_Sheet1)).BeginInit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowCount = 12;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Lbl_KaiteiInfo, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Spr_Kaitei, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.Lbl_ShijisyoList, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.Spr_ShijisyoList, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.Lbl_Mokuji, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.Pnl_Mokuji, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.Lbl_Tokki, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.Txt_Tokki, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.ucUploadAddedFiles, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel9, 0, 11);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.Controls.Add(this.Lbl_MokurokuNo, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.Lbl_KaiteiNo, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.Btn_Saiban, 2, 0);
            // 
            // Lbl_MokurokuNo
            // 
            this.Lbl_MokurokuNo.AutoSize = true;
            this.Lbl_MokurokuNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_MokurokuNo.Name = "Lbl_MokurokuNo";
            this.Lbl_MokurokuNo.Text = "";
            this.Lbl_MokurokuNo.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            // 
            // Lbl_KaiteiNo
            // 
            this.Lbl_KaiteiNo.AutoSize = true;
            this.Lbl_KaiteiNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KaiteiNo.Name = "Lbl_KaiteiNo";
            this.Lbl_KaiteiNo.Text = "";
            this.Lbl_KaiteiNo.Font = new System.Drawing.Font(this.Font.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            // 
            // Btn_Saiban
            // 
            this.Btn_Saiban.AutoSize = true;
            this.Btn_Saiban.Name = "Btn_Saiban";
            this.Btn_Saiban.Text = "採番";
            this.Btn_Saiban.UseVisualStyleBackColor = true;
            this.Btn_Saiban.Click += new System.EventHandler(this.Btn_Saiban_Click);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.ColumnCount = 3;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowCount = 12;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.Controls.Add(this.Lbl_KanriBangou, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.Txt_KanriBangou, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_Sakuban, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.flowLayoutPanel1, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_BukkenNm, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.Txt_BukkenNm, 1, 2);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_Katashiki, 0, 3);
            this.tableLayoutPanel5.Controls.Add(this.Txt_Katashiki, 1, 3);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_KojiNm, 0, 4);
            this.tableLayoutPanel5.Controls.Add(this.Txt_KojiNm, 1, 4);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_KojiYmd, 0, 5);
            this.tableLayoutPanel5.Controls.Add(this.Date_KojiYmd, 1, 5);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_KaishuNm, 0, 6);
            this.tableLayoutPanel5.Controls.Add(this.Txt_KaishuNm, 1, 6);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_KaishuYmd, 0, 7);
            this.tableLayoutPanel5.Controls.Add(this.Date_KaishuYmd, 1, 7);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_Sakusei, 0, 8);
            this.tableLayoutPanel5.Controls.Add(this.Txt_SakuseiUser, 1, 8);
            this.tableLayoutPanel5.Controls.Add(this.Txt_SakuseiYmd, 2, 8);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_Kenzu, 0, 9);
            this.tableLayoutPanel5.Controls.Add(this.Txt_KenzuUser, 1, 9);
            this.tableLayoutPanel5.Controls.Add(this.Txt_KenzuYmd, 2, 9);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_Shinsa, 0, 10);
            this.tableLayoutPanel5.Controls.Add(this.Txt_SinsaUser, 1, 10);
            this.tableLayoutPanel5.Controls.Add(this.Txt_SinsaYmd, 2, 10);
            this.tableLayoutPanel5.Controls.Add(this.Lbl_Shonin, 0, 11);
            this.tableLayoutPanel5.Controls.Add(this.Txt_ShoninUser, 1, 11);
            this.tableLayoutPanel5.Controls.Add(this.Txt_ShoninYmd, 2, 11);
            // 
            // Lbl_KanriBangou
            // 
            this.Lbl_KanriBangou.AutoSize = true;
            this.Lbl_KanriBangou.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KanriBangou.Name = "Lbl_KanriBangou";
            this.Lbl_KanriBangou.Text = "管理番号";
            // 
            // Txt_KanriBangou
            // 
            this.Txt_KanriBangou.Name = "Txt_KanriBangou";
            this.Txt_KanriBangou.Size = new System.Drawing.Size(300, 23);
            // 
            // Lbl_Sakuban
            // 
            this.Lbl_Sakuban.AutoSize = true;
            this.Lbl_Sakuban.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Sakuban.Name = "Lbl_Sakuban";
            this.Lbl_Sakuban.Text = "作番";
            // 
            // Lbl_BukkenNm
            // 
            this.Lbl_BukkenNm.AutoSize = true;
            this.Lbl_BukkenNm.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_BukkenNm.Name = "Lbl_BukkenNm";
            this.Lbl_BukkenNm.Text = "物件名称";
            // 
            // Txt_BukkenNm
            // 
            this.Txt_BukkenNm.Name = "Txt_BukkenNm";
            this.Txt_BukkenNm.Size = new System.Drawing.Size(300, 23);
            // 
            // Lbl_Katashiki
            // 
            this.Lbl_Katashiki.AutoSize = true;
            this.Lbl_Katashiki.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Katashiki.Name = "Lbl_Katashiki";
            this.Lbl_Katashiki.Text = "型式";
            // 
            // Txt_Katashiki
            // 
            this.Txt_Katashiki.Name = "Txt_Katashiki";
            this.Txt_Katashiki.Size = new System.Drawing.Size(300, 23);
            // 
            // Lbl_KojiNm
            // 
            this.Lbl_KojiNm.AutoSize = true;
            this.Lbl_KojiNm.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KojiNm.Name = "Lbl_KojiNm";
            this.Lbl_KojiNm.Text = "工事名";
            // 
            // Txt_KojiNm
            // 
            this.Txt_KojiNm.Name = "Txt_KojiNm";
            this.Txt_KojiNm.Size = new System.Drawing.Size(300, 23);
            // 
            // Lbl_KojiYmd
            // 
            this.Lbl_KojiYmd.AutoSize = true;
            this.Lbl_KojiYmd.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KojiYmd.Name = "Lbl_KojiYmd";
            this.Lbl_KojiYmd.Text = "工事完成日";
            // 
            // Lbl_KaishuNm
            // 
            this.Lbl_KaishuNm.AutoSize = true;
            this.Lbl_KaishuNm.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KaishuNm.Name = "Lbl_KaishuNm";
            this.Lbl_KaishuNm.Text = "改修名";
            // 
            // Txt_KaishuNm
            // 
            this.Txt_KaishuNm.Name = "Txt_KaishuNm";
            this.Txt_KaishuNm.Size = new System.Drawing.Size(300, 23);
            // 
            // Lbl_KaishuYmd
            // 
            this.Lbl_KaishuYmd.AutoSize = true;
            this.Lbl_KaishuYmd.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KaishuYmd.Name = "Lbl_KaishuYmd";
            this.Lbl_KaishuYmd.Text = "改修完成日";
            // 
            // Lbl_Sakusei
            // 
            this.Lbl_Sakusei.AutoSize = true;
            this.Lbl_Sakusei.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Sakusei.Name = "Lbl_Sakusei";
            this.Lbl_Sakusei.Text = "作成";
            // 
            // Txt_SakuseiUser
            // 
            this.Txt_SakuseiUser.Name = "Txt_SakuseiUser";
            this.Txt_SakuseiUser.Size = new System.Drawing.Size(200, 23);
            // 
            // Txt_SakuseiYmd
            // 
            this.Txt_SakuseiYmd.Name = "Txt_SakuseiYmd";
            this.Txt_SakuseiYmd.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_Kenzu
            // 
            this.Lbl_Kenzu.AutoSize = true;
            this.Lbl_Kenzu.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Kenzu.Name = "Lbl_Kenzu";
            this.Lbl_Kenzu.Text = "検図";
            // 
            // Txt_KenzuUser
            // 
            this.Txt_KenzuUser.Name = "Txt_KenzuUser";
            this.Txt_KenzuUser.Size = new System.Drawing.Size(200, 23);
            // 
            // Txt_KenzuYmd
            // 
            this.Txt_KenzuYmd.Name = "Txt_KenzuYmd";
            this.Txt_KenzuYmd.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_Shinsa
            // 
            this.Lbl_Shinsa.AutoSize = true;
            this.Lbl_Shinsa.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Shinsa.Name = "Lbl_Shinsa";
            this.Lbl_Shinsa.Text = "審査";
            // 
            // Txt_SinsaUser
            // 
            this.Txt_SinsaUser.Name = "Txt_SinsaUser";
            this.Txt_SinsaUser.Size = new System.Drawing.Size(200, 23);
            // 
            // Txt_SinsaYmd
            // 
            this.Txt_SinsaYmd.Name = "Txt_SinsaYmd";
            this.Txt_SinsaYmd.Size = new System.Drawing.Size(120, 23);
            // 
            // Lbl_Shonin
            // 
            this.Lbl_Shonin.AutoSize = true;
            this.Lbl_Shonin.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Shonin.Name = "Lbl_Shonin";
            this.Lbl_Shonin.Text = "承認";
            // 
            // Txt_ShoninUser
            // 
            this.Txt_ShoninUser.Name = "Txt_ShoninUser";
            this.Txt_ShoninUser.Size = new System.Drawing.Size(200, 23);
            // 
            // Txt_ShoninYmd
            // 
            this.Txt_ShoninYmd.Name = "Txt_ShoninYmd";
            this.Txt_ShoninYmd.Size = new System.Drawing.Size(120, 23);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Controls.Add(this.Txt_Sakuban);
            this.flowLayoutPanel1.Controls.Add(this.Btn_SearchSijisho);
            // 
            // Txt_Sakuban
            // 
            this.Txt_Sakuban.Name = "Txt_Sakuban";
            this.Txt_Sakuban.Size = new System.Drawing.Size(200, 23);
            // 
            // Btn_SearchSijisho
            // 
            this.Btn_SearchSijisho.AutoSize = true;
            this.Btn_SearchSijisho.Name = "Btn_SearchSijisho";
            this.Btn_SearchSijisho.Text = "指示書検索";
            this.Btn_SearchSijisho.UseVisualStyleBackColor = true;
            this.Btn_SearchSijisho.Click += new System.EventHandler(this.Btn_SearchSijisho_Click);
            // 
            // Date_KojiYmd
            // 
            this.Date_KojiYmd.Name = "Date_KojiYmd";
            this.Date_KojiYmd.Size = new System.Drawing.Size(150, 23);
            // 
            // Date_KaishuYmd
            // 
            this.Date_KaishuYmd.Name = "Date_KaishuYmd";
            this.Date_KaishuYmd.Size = new System.Drawing.Size(150, 23);
            // 
            // Lbl_KaiteiInfo
            // 
            this.Lbl_KaiteiInfo.AutoSize = true;
            this.Lbl_KaiteiInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KaiteiInfo.Name = "Lbl_KaiteiInfo";
            this.Lbl_KaiteiInfo.Text = "改訂履歴";
            // 
            // Lbl_ShijisyoList
            // 
            this.Lbl_ShijisyoList.AutoSize = true;
            this.Lbl_ShijisyoList.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_ShijisyoList.Name = "Lbl_ShijisyoList";
            this.Lbl_ShijisyoList.Text = "指示書一覧";
            // 
            // Lbl_Mokuji
            // 
            this.Lbl_Mokuji.AutoSize = true;
            this.Lbl_Mokuji.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Mokuji.Name = "Lbl_Mokuji";
            this.Lbl_Mokuji.Text = "目次";
            // 
            // Spr_Kaitei
            // 
            this.Spr_Kaitei.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Spr_Kaitei.Name = "Spr_Kaitei";
            this.Spr_Kaitei.Size = new System.Drawing.Size(860, 150);
            this.Spr_Kaitei.MinimumSize = new System.Drawing.Size(0, 150);
            this.Spr_Kaitei.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this.Spr_Kaitei_Sheet1 });
            this.Spr_Kaitei_Sheet1.SheetName = "Sheet1";
            // 
            // Spr_ShijisyoList
            // 
            this.Spr_ShijisyoList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Spr_ShijisyoList.Name = "Spr_ShijisyoList";
            this.Spr_ShijisyoList.Size = new System.Drawing.Size(860, 150);
            this.Spr_ShijisyoList.MinimumSize = new System.Drawing.Size(0, 150);
            this.Spr_ShijisyoList.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this.Spr_ShijisyoList_Sheet1 });
            this.Spr_ShijisyoList_Sheet1.SheetName = "Sheet1";
            this.Spr_ShijisyoList.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.Spr_ShijisyoList_Change);
            this.Spr_ShijisyoList.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.Spr_ShijisyoList_CellClick);
            // 
            // Pnl_Mokuji
            // 
            this.Pnl_Mokuji.AutoSize = true;
            this.Pnl_Mokuji.ColumnCount = 5;
            this.Pnl_Mokuji.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.RowCount = 7;
            this.Pnl_Mokuji.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.Pnl_Mokuji.Dock = System.Windows.Forms.DockStyle.Top;
            this.Pnl_Mokuji.Name = "Pnl_Mokuji";
            this.Pnl_Mokuji.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.Pnl_Mokuji.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.Pnl_Mokuji_CellPaint);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koban, 0, 0);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koumoku, 1, 0);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_KanriNo, 2, 0);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Name, 3, 0);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Biko, 4, 0);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koban01, 0, 1);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koumoku01, 1, 1);
            this.Pnl_Mokuji.Controls.Add(this.Txt_JuketuBiko, 4, 1);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koban02, 0, 2);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koumoku02, 1, 2);
            this.Pnl_Mokuji.Controls.Add(this.Txt_SekoKanriNo, 2, 2);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_SekoKanriName, 3, 2);
            this.Pnl_Mokuji.Controls.Add(this.Txt_SekoBiko, 4, 2);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koban03, 0, 3);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koumoku03, 1, 3);
            this.Pnl_Mokuji.Controls.Add(this.Txt_KikaiKanriNo, 2, 3);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_KikaiKanriName, 3, 3);
            this.Pnl_Mokuji.Controls.Add(this.Txt_KikaiBiko, 4, 3);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koban04, 0, 4);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koumoku04, 1, 4);
            this.Pnl_Mokuji.Controls.Add(this.Txt_DenkiKanriNo, 2, 4);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_DenkiKanriName, 3, 4);
            this.Pnl_Mokuji.Controls.Add(this.Txt_DenkiBiko, 4, 4);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koban05, 0, 5);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koumoku05, 1, 5);
            this.Pnl_Mokuji.Controls.Add(this.Txt_KenchikuKanriNo, 2, 5);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_KenchikuKanriName, 3, 5);
            this.Pnl_Mokuji.Controls.Add(this.Txt_KenchikuBiko, 4, 5);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koban06, 0, 6);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_Koumoku06, 1, 6);
            this.Pnl_Mokuji.Controls.Add(this.Txt_ManualKanriNo, 2, 6);
            this.Pnl_Mokuji.Controls.Add(this.Lbl_ManualKanriName, 3, 6);
            // 
            // Lbl_Koban
            // 
            this.Lbl_Koban.AutoSize = true;
            this.Lbl_Koban.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koban.Name = "Lbl_Koban";
            this.Lbl_Koban.Text = "項番";
            // 
            // Lbl_Koumoku
            // 
            this.Lbl_Koumoku.AutoSize = true;
            this.Lbl_Koumoku.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koumoku.Name = "Lbl_Koumoku";
            this.Lbl_Koumoku.Text = "項目";
            // 
            // Lbl_KanriNo
            // 
            this.Lbl_KanriNo.AutoSize = true;
            this.Lbl_KanriNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KanriNo.Name = "Lbl_KanriNo";
            this.Lbl_KanriNo.Text = "管理番号";
            // 
            // Lbl_Name
            // 
            this.Lbl_Name.AutoSize = true;
            this.Lbl_Name.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Name.Name = "Lbl_Name";
            this.Lbl_Name.Text = "名称";
            // 
            // Lbl_Biko
            // 
            this.Lbl_Biko.AutoSize = true;
            this.Lbl_Biko.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Biko.Name = "Lbl_Biko";
            this.Lbl_Biko.Text = "備考";
            // 
            // Lbl_Koban01
            // 
            this.Lbl_Koban01.AutoSize = true;
            this.Lbl_Koban01.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koban01.Name = "Lbl_Koban01";
            this.Lbl_Koban01.Text = "1";
            // 
            // Lbl_Koumoku01
            // 
            this.Lbl_Koumoku01.AutoSize = true;
            this.Lbl_Koumoku01.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koumoku01.Name = "Lbl_Koumoku01";
            this.Lbl_Koumoku01.Text = "受結書";
            // 
            // Txt_JuketuBiko
            // 
            this.Txt_JuketuBiko.Name = "Txt_JuketuBiko";
            this.Txt_JuketuBiko.Size = new System.Drawing.Size(250, 23);
            // 
            // Lbl_Koban02
            // 
            this.Lbl_Koban02.AutoSize = true;
            this.Lbl_Koban02.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koban02.Name = "Lbl_Koban02";
            this.Lbl_Koban02.Text = "2";
            // 
            // Lbl_Koumoku02
            // 
            this.Lbl_Koumoku02.AutoSize = true;
            this.Lbl_Koumoku02.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koumoku02.Name = "Lbl_Koumoku02";
            this.Lbl_Koumoku02.Text = "施工図";
            // 
            // Txt_SekoKanriNo
            // 
            this.Txt_SekoKanriNo.Name = "Txt_SekoKanriNo";
            this.Txt_SekoKanriNo.Size = new System.Drawing.Size(150, 23);
            this.Txt_SekoKanriNo.Validated += new System.EventHandler(this.Txt_SekoKanriNo_Validated);
            // 
            // Lbl_SekoKanriName
            // 
            this.Lbl_SekoKanriName.AutoSize = true;
            this.Lbl_SekoKanriName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_SekoKanriName.Name = "Lbl_SekoKanriName";
            this.Lbl_SekoKanriName.Text = "";
            // 
            // Txt_SekoBiko
            // 
            this.Txt_SekoBiko.Name = "Txt_SekoBiko";
            this.Txt_SekoBiko.Size = new System.Drawing.Size(250, 23);
            // 
            // Lbl_Koban03
            // 
            this.Lbl_Koban03.AutoSize = true;
            this.Lbl_Koban03.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koban03.Name = "Lbl_Koban03";
            this.Lbl_Koban03.Text = "3";
            // 
            // Lbl_Koumoku03
            // 
            this.Lbl_Koumoku03.AutoSize = true;
            this.Lbl_Koumoku03.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koumoku03.Name = "Lbl_Koumoku03";
            this.Lbl_Koumoku03.Text = "機械図";
            // 
            // Txt_KikaiKanriNo
            // 
            this.Txt_KikaiKanriNo.Name = "Txt_KikaiKanriNo";
            this.Txt_KikaiKanriNo.Size = new System.Drawing.Size(150, 23);
            this.Txt_KikaiKanriNo.Validated += new System.EventHandler(this.Txt_KikaiKanriNo_Validated);
            // 
            // Lbl_KikaiKanriName
            // 
            this.Lbl_KikaiKanriName.AutoSize = true;
            this.Lbl_KikaiKanriName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KikaiKanriName.Name = "Lbl_KikaiKanriName";
            this.Lbl_KikaiKanriName.Text = "";
            // 
            // Txt_KikaiBiko
            // 
            this.Txt_KikaiBiko.Name = "Txt_KikaiBiko";
            this.Txt_KikaiBiko.Size = new System.Drawing.Size(250, 23);
            // 
            // Lbl_Koban04
            // 
            this.Lbl_Koban04.AutoSize = true;
            this.Lbl_Koban04.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koban04.Name = "Lbl_Koban04";
            this.Lbl_Koban04.Text = "4";
            // 
            // Lbl_Koumoku04
            // 
            this.Lbl_Koumoku04.AutoSize = true;
            this.Lbl_Koumoku04.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koumoku04.Name = "Lbl_Koumoku04";
            this.Lbl_Koumoku04.Text = "電気図";
            // 
            // Txt_DenkiKanriNo
            // 
            this.Txt_DenkiKanriNo.Name = "Txt_DenkiKanriNo";
            this.Txt_DenkiKanriNo.Size = new System.Drawing.Size(150, 23);
            this.Txt_DenkiKanriNo.Validated += new System.EventHandler(this.Txt_DenkiKanriNo_Validated);
            // 
            // Lbl_DenkiKanriName
            // 
            this.Lbl_DenkiKanriName.AutoSize = true;
            this.Lbl_DenkiKanriName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_DenkiKanriName.Name = "Lbl_DenkiKanriName";
            this.Lbl_DenkiKanriName.Text = "";
            // 
            // Txt_DenkiBiko
            // 
            this.Txt_DenkiBiko.Name = "Txt_DenkiBiko";
            this.Txt_DenkiBiko.Size = new System.Drawing.Size(250, 23);
            // 
            // Lbl_Koban05
            // 
            this.Lbl_Koban05.AutoSize = true;
            this.Lbl_Koban05.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koban05.Name = "Lbl_Koban05";
            this.Lbl_Koban05.Text = "5";
            // 
            // Lbl_Koumoku05
            // 
            this.Lbl_Koumoku05.AutoSize = true;
            this.Lbl_Koumoku05.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koumoku05.Name = "Lbl_Koumoku05";
            this.Lbl_Koumoku05.Text = "建築図";
            // 
            // Txt_KenchikuKanriNo
            // 
            this.Txt_KenchikuKanriNo.Name = "Txt_KenchikuKanriNo";
            this.Txt_KenchikuKanriNo.Size = new System.Drawing.Size(150, 23);
            this.Txt_KenchikuKanriNo.Validated += new System.EventHandler(this.Txt_KenchikuKanriNo_Validated);
            // 
            // Lbl_KenchikuKanriName
            // 
            this.Lbl_KenchikuKanriName.AutoSize = true;
            this.Lbl_KenchikuKanriName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_KenchikuKanriName.Name = "Lbl_KenchikuKanriName";
            this.Lbl_KenchikuKanriName.Text = "";
            // 
            // Txt_KenchikuBiko
            // 
            this.Txt_KenchikuBiko.Name = "Txt_KenchikuBiko";
            this.Txt_KenchikuBiko.Size = new System.Drawing.Size(250, 23);
            // 
            // Lbl_Koban06
            // 
            this.Lbl_Koban06.AutoSize = true;
            this.Lbl_Koban06.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koban06.Name = "Lbl_Koban06";
            this.Lbl_Koban06.Text = "6";
            // 
            // Lbl_Koumoku06
            // 
            this.Lbl_Koumoku06.AutoSize = true;
            this.Lbl_Koumoku06.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Koumoku06.Name = "Lbl_Koumoku06";
            this.Lbl_Koumoku06.Text = "取扱説明書";
            // 
            // Txt_ManualKanriNo
            // 
            this.Txt_ManualKanriNo.Name = "Txt_ManualKanriNo";
            this.Txt_ManualKanriNo.Size = new System.Drawing.Size(150, 23);
            this.Txt_ManualKanriNo.Validated += new System.EventHandler(this.Txt_ManualKanriNo_Validated);
            // 
            // Lbl_ManualKanriName
            // 
            this.Lbl_ManualKanriName.AutoSize = true;
            this.Lbl_ManualKanriName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_ManualKanriName.Name = "Lbl_ManualKanriName";
            this.Lbl_ManualKanriName.Text = "";
            // 
            // Lbl_Tokki
            // 
            this.Lbl_Tokki.AutoSize = true;
            this.Lbl_Tokki.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Tokki.Name = "Lbl_Tokki";
            this.Lbl_Tokki.Text = "特記事項";
            // 
            // Txt_Tokki
            // 
            this.Txt_Tokki.Multiline = true;
            this.Txt_Tokki.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Txt_Tokki.Name = "Txt_Tokki";
            this.Txt_Tokki.Size = new System.Drawing.Size(860, 60);
            // 
            // ucUploadAddedFiles
            // 
            this.ucUploadAddedFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucUploadAddedFiles.Name = "ucUploadAddedFiles";
            this.ucUploadAddedFiles.Size = new System.Drawing.Size(860, 150);
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.AutoSize = true;
            this.tableLayoutPanel9.ColumnCount = 3;
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel9.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel9.RowCount = 1;
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel9.Controls.Add(this.Btn_Preview, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.Btn_Save, 1, 0);
            this.tableLayoutPanel9.Controls.Add(this.Btn_CheckIn, 2, 0);
            // 
            // Btn_Preview
            // 
            this.Btn_Preview.AutoSize = true;
            this.Btn_Preview.Name = "Btn_Preview";
            this.Btn_Preview.Text = "プレビュー";
            this.Btn_Preview.UseVisualStyleBackColor = true;
            this.Btn_Preview.Click += new System.EventHandler(this.Btn_Preview_Click);
            // 
            // Btn_Save
            // 
            this.Btn_Save.AutoSize = true;
            this.Btn_Save.Name = "Btn_Save";
            this.Btn_Save.Text = "登録";
            this.Btn_Save.UseVisualStyleBackColor = true;
            this.Btn_Save.Click += new System.EventHandler(this.Btn_Save_Click);
            // 
            // Btn_CheckIn
            // 
            this.Btn_CheckIn.AutoSize = true;
            this.Btn_CheckIn.Name = "Btn_CheckIn";
            this.Btn_CheckIn.Text = "登録してチェックイン";
            this.Btn_CheckIn.UseVisualStyleBackColor = true;
            this.Btn_CheckIn.Click += new System.EventHandler(this.Btn_CheckIn_Click);
            // 
            // G8008P_Mokuroku
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 700);
            this.panel.Controls.Add(this.tableLayoutPanel1);
            this.KeyPreview = true;
            this.Name = "G8008P_Mokuroku";
            this.Text = "成果物目録";
            this.Load += new System.EventHandler(this.G8008P_Mokuroku_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Kaitei)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Kaitei_Sheet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_ShijisyoList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_ShijisyoList_Sheet1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.Pnl_Mokuji.ResumeLayout(false);
            this.Pnl_Mokuji.PerformLayout();
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
