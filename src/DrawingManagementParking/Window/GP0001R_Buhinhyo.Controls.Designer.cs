using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 部品表（駐車装置仕様書）の画面部品の生成。
    /// 画面部品の一部（Lbl_Zuban … Cmb_Bunsho）は GP0001R_Buhinhyo.Designer.cs が宣言しているので、ここでは作るだけ。
    /// 明細・改訂のポップアップメニューは initContextMenu が作る。
    /// </summary>
    partial class GP0001R_Buhinhyo
    {
        /// <summary>必要なデザイナー変数です。</summary>
        private System.ComponentModel.IContainer components = null;

        #region "VSのフォーム デザイナで生成された変数（宣言のなかったもの）"

        private DmsLabel Lbl_KaiteiNo;
        private DmsLabel Lbl_Status;
        private DmsLabel Lbl_MainFile;
        private DmsTextBox Txt_DraftingName;
        private DmsTextBox Txt_DraftingDate;
        private DmsButton Btn_ImportExcel;
        private DmsButton Btn_OutputCSV;
        private DmsButton Btn_PDFPreview;
        private DmsButton Btn_SaveTemp;
        private DmsButton Btn_CheckIn;
        private DmsTextBox Txt_WorkA;
        private DmsTextBox Txt_WorkB;
        private DmsTextBox Txt_WorkC;
        private DmsTextBox Txt_WorkD;
        private DmsTextBox Txt_WorkE;
        private DmsTextBox Txt_WorkF;
        private DmsTextBox Txt_WorkG;
        private DmsTextBox Txt_WorkH;
        private DmsTextBox Txt_WorkI;
        private DmsTextBox Txt_WorkJ;
        private DmsTextBox Txt_WorkK;
        private DmsTextBox Txt_WorkL;
        private DmsTextBox Txt_WorkM;
        private DmsTextBox Txt_WorkN;
        private DmsTextBox Txt_WorkO;
        private DmsTextBox Txt_WorkP;
        private DmsTextBox Txt_WorkQ;
        private DmsTextBox Txt_WorkR;
        private DmsTextBox Txt_WorkS;
        private DmsTextBox Txt_WorkT;
        private DmsTextBox Txt_WorkU;
        private DmsTextBox Txt_WorkV;
        private DmsTextBox Txt_WorkW;
        private DmsTextBox Txt_WorkX;
        private DmsTextBox Txt_WorkY;
        private DmsTextBox Txt_WorkZ;
        private TableLayoutPanel Lay_Main;
        private FlowLayoutPanel Lay_Header;
        private FlowLayoutPanel Lay_Import;
        private FlowLayoutPanel Lay_KaiteiTitle;
        private FlowLayoutPanel Lay_WorkTitle;
        private FlowLayoutPanel Lay_KijiTitle;
        private FlowLayoutPanel Lay_Button;

        #endregion

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true。</param>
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
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Lbl_Zuban = new DmsLabel();
            this.Lbl_KaiteiNo = new DmsLabel();
            this.Lbl_Status = new DmsLabel();
            this.Cmb_Seihin = new DmsComboBox();
            this.Cmb_Bunsho = new DmsComboBox();
            this.Txt_Hinmei = new DmsTextBox();
            this.Txt_Katashiki = new DmsTextBox();
            this.Txt_DraftingName = new DmsTextBox();
            this.Txt_DraftingDate = new DmsTextBox();
            this.Btn_Saiban = new DmsButton();
            this.imgImport = new PictureBox();
            this.Btn_ImportExcel = new DmsButton();
            this.Lbl_MainFile = new DmsLabel();
            this.imgKaitei = new PictureBox();
            this.Spr_Kaitei = new DmsSpread();
            this.imgWork = new PictureBox();
            this.Lay_Work = new FlowLayoutPanel();
            this.imgKiji = new PictureBox();
            this.Txt_Kiji = new DmsTextBox();
            this.Spr_Result = new DmsSpread();
            this.Btn_OutputCSV = new DmsButton();
            this.Btn_PDFPreview = new DmsButton();
            this.Btn_SaveTemp = new DmsButton();
            this.Btn_CheckIn = new DmsButton();
            this.Txt_WorkA = new DmsTextBox();
            this.Txt_WorkB = new DmsTextBox();
            this.Txt_WorkC = new DmsTextBox();
            this.Txt_WorkD = new DmsTextBox();
            this.Txt_WorkE = new DmsTextBox();
            this.Txt_WorkF = new DmsTextBox();
            this.Txt_WorkG = new DmsTextBox();
            this.Txt_WorkH = new DmsTextBox();
            this.Txt_WorkI = new DmsTextBox();
            this.Txt_WorkJ = new DmsTextBox();
            this.Txt_WorkK = new DmsTextBox();
            this.Txt_WorkL = new DmsTextBox();
            this.Txt_WorkM = new DmsTextBox();
            this.Txt_WorkN = new DmsTextBox();
            this.Txt_WorkO = new DmsTextBox();
            this.Txt_WorkP = new DmsTextBox();
            this.Txt_WorkQ = new DmsTextBox();
            this.Txt_WorkR = new DmsTextBox();
            this.Txt_WorkS = new DmsTextBox();
            this.Txt_WorkT = new DmsTextBox();
            this.Txt_WorkU = new DmsTextBox();
            this.Txt_WorkV = new DmsTextBox();
            this.Txt_WorkW = new DmsTextBox();
            this.Txt_WorkX = new DmsTextBox();
            this.Txt_WorkY = new DmsTextBox();
            this.Txt_WorkZ = new DmsTextBox();
            this.Lay_Main = new TableLayoutPanel();
            this.Lay_Header = new FlowLayoutPanel();
            this.Lay_Import = new FlowLayoutPanel();
            this.Lay_KaiteiTitle = new FlowLayoutPanel();
            this.Lay_WorkTitle = new FlowLayoutPanel();
            this.Lay_KijiTitle = new FlowLayoutPanel();
            this.Lay_Button = new FlowLayoutPanel();
            this.SuspendLayout();
            //
            // ヘッダー：図番・改訂・状態・採番、製品・文書・品名・型式・作成者・作成年月日
            //
            this.Lbl_Zuban.Name = "Lbl_Zuban";
            this.Lbl_Zuban.AutoSize = true;
            this.Lbl_Zuban.MinimumSize = new Size(140, 23);
            this.Lbl_Zuban.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.Lbl_KaiteiNo.Name = "Lbl_KaiteiNo";
            this.Lbl_KaiteiNo.AutoSize = true;
            this.Lbl_KaiteiNo.MinimumSize = new Size(50, 23);
            this.Lbl_Status.Name = "Lbl_Status";
            this.Lbl_Status.AutoSize = true;
            this.Lbl_Status.MinimumSize = new Size(100, 23);
            this.Btn_Saiban.Name = "Btn_Saiban";
            this.Btn_Saiban.Text = "採番";
            this.Btn_Saiban.Size = new Size(90, 26);
            this.Btn_Saiban.Click += new System.EventHandler(this.Btn_Saiban_Click);
            this.Cmb_Seihin.Name = "Cmb_Seihin";
            this.Cmb_Seihin.Width = 160;
            this.Cmb_Seihin.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Cmb_Bunsho.Name = "Cmb_Bunsho";
            this.Cmb_Bunsho.Width = 160;
            this.Cmb_Bunsho.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Txt_Hinmei.Name = "Txt_Hinmei";
            this.Txt_Hinmei.Width = 240;
            this.Txt_Katashiki.Name = "Txt_Katashiki";
            this.Txt_Katashiki.Width = 160;
            this.Txt_DraftingName.Name = "Txt_DraftingName";
            this.Txt_DraftingName.Width = 120;
            this.Txt_DraftingDate.Name = "Txt_DraftingDate";
            this.Txt_DraftingDate.Width = 90;
            this.Lay_Header.Name = "Lay_Header";
            this.Lay_Header.AutoSize = true;
            this.Lay_Header.Dock = DockStyle.Fill;
            this.Lay_Header.Controls.Add(this.Lbl_Zuban);
            this.Lay_Header.Controls.Add(this.Lbl_KaiteiNo);
            this.Lay_Header.Controls.Add(this.Lbl_Status);
            this.Lay_Header.Controls.Add(this.Btn_Saiban);
            this.Lay_Header.Controls.Add(caption("製品"));
            this.Lay_Header.Controls.Add(this.Cmb_Seihin);
            this.Lay_Header.Controls.Add(caption("文書"));
            this.Lay_Header.Controls.Add(this.Cmb_Bunsho);
            this.Lay_Header.Controls.Add(caption("品名"));
            this.Lay_Header.Controls.Add(this.Txt_Hinmei);
            this.Lay_Header.Controls.Add(caption("型式"));
            this.Lay_Header.Controls.Add(this.Txt_Katashiki);
            this.Lay_Header.Controls.Add(caption("作成者"));
            this.Lay_Header.Controls.Add(this.Txt_DraftingName);
            this.Lay_Header.Controls.Add(caption("作成年月日"));
            this.Lay_Header.Controls.Add(this.Txt_DraftingDate);
            //
            // 取込：Excel取込・主ファイル名
            //
            this.imgImport.Name = "imgImport";
            this.imgImport.Size = new Size(16, 16);
            this.imgImport.SizeMode = PictureBoxSizeMode.CenterImage;
            this.Btn_ImportExcel.Name = "Btn_ImportExcel";
            this.Btn_ImportExcel.Text = "Excel取込";
            this.Btn_ImportExcel.Size = new Size(100, 26);
            this.Btn_ImportExcel.Click += new System.EventHandler(this.Btn_ImportExcel_Click);
            this.Lbl_MainFile.Name = "Lbl_MainFile";
            this.Lbl_MainFile.AutoSize = true;
            this.Lbl_MainFile.MinimumSize = new Size(200, 23);
            this.Lay_Import.Name = "Lay_Import";
            this.Lay_Import.AutoSize = true;
            this.Lay_Import.Dock = DockStyle.Fill;
            this.Lay_Import.Controls.Add(this.imgImport);
            this.Lay_Import.Controls.Add(caption("取込"));
            this.Lay_Import.Controls.Add(this.Btn_ImportExcel);
            this.Lay_Import.Controls.Add(this.Lbl_MainFile);
            //
            // 改訂
            //
            this.imgKaitei.Name = "imgKaitei";
            this.imgKaitei.Size = new Size(16, 16);
            this.imgKaitei.SizeMode = PictureBoxSizeMode.CenterImage;
            this.Lay_KaiteiTitle.Name = "Lay_KaiteiTitle";
            this.Lay_KaiteiTitle.AutoSize = true;
            this.Lay_KaiteiTitle.Dock = DockStyle.Fill;
            this.Lay_KaiteiTitle.Controls.Add(this.imgKaitei);
            this.Lay_KaiteiTitle.Controls.Add(caption("改訂"));
            this.Spr_Kaitei.Name = "Spr_Kaitei";
            this.Spr_Kaitei.Dock = DockStyle.Fill;
            this.Spr_Kaitei.MinimumSize = new Size(0, 120);
            this.Spr_Kaitei.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.Spr_Kaitei_Change);
            //
            // 作業内容（作業 A～Z：Lay_Work の中に Lay_WorkA … の枠、その中に Txt_WorkA …）
            //
            this.imgWork.Name = "imgWork";
            this.imgWork.Size = new Size(16, 16);
            this.imgWork.SizeMode = PictureBoxSizeMode.CenterImage;
            this.Lay_WorkTitle.Name = "Lay_WorkTitle";
            this.Lay_WorkTitle.AutoSize = true;
            this.Lay_WorkTitle.Dock = DockStyle.Fill;
            this.Lay_WorkTitle.Controls.Add(this.imgWork);
            this.Lay_WorkTitle.Controls.Add(caption("作業内容"));
            this.Lay_Work.Name = "Lay_Work";
            this.Lay_Work.AutoSize = true;
            this.Lay_Work.Dock = DockStyle.Fill;
            this.Lay_Work.Controls.Add(workPanel("A", this.Txt_WorkA));
            this.Lay_Work.Controls.Add(workPanel("B", this.Txt_WorkB));
            this.Lay_Work.Controls.Add(workPanel("C", this.Txt_WorkC));
            this.Lay_Work.Controls.Add(workPanel("D", this.Txt_WorkD));
            this.Lay_Work.Controls.Add(workPanel("E", this.Txt_WorkE));
            this.Lay_Work.Controls.Add(workPanel("F", this.Txt_WorkF));
            this.Lay_Work.Controls.Add(workPanel("G", this.Txt_WorkG));
            this.Lay_Work.Controls.Add(workPanel("H", this.Txt_WorkH));
            this.Lay_Work.Controls.Add(workPanel("I", this.Txt_WorkI));
            this.Lay_Work.Controls.Add(workPanel("J", this.Txt_WorkJ));
            this.Lay_Work.Controls.Add(workPanel("K", this.Txt_WorkK));
            this.Lay_Work.Controls.Add(workPanel("L", this.Txt_WorkL));
            this.Lay_Work.Controls.Add(workPanel("M", this.Txt_WorkM));
            this.Lay_Work.Controls.Add(workPanel("N", this.Txt_WorkN));
            this.Lay_Work.Controls.Add(workPanel("O", this.Txt_WorkO));
            this.Lay_Work.Controls.Add(workPanel("P", this.Txt_WorkP));
            this.Lay_Work.Controls.Add(workPanel("Q", this.Txt_WorkQ));
            this.Lay_Work.Controls.Add(workPanel("R", this.Txt_WorkR));
            this.Lay_Work.Controls.Add(workPanel("S", this.Txt_WorkS));
            this.Lay_Work.Controls.Add(workPanel("T", this.Txt_WorkT));
            this.Lay_Work.Controls.Add(workPanel("U", this.Txt_WorkU));
            this.Lay_Work.Controls.Add(workPanel("V", this.Txt_WorkV));
            this.Lay_Work.Controls.Add(workPanel("W", this.Txt_WorkW));
            this.Lay_Work.Controls.Add(workPanel("X", this.Txt_WorkX));
            this.Lay_Work.Controls.Add(workPanel("Y", this.Txt_WorkY));
            this.Lay_Work.Controls.Add(workPanel("Z", this.Txt_WorkZ));
            //
            // 記事
            //
            this.imgKiji.Name = "imgKiji";
            this.imgKiji.Size = new Size(16, 16);
            this.imgKiji.SizeMode = PictureBoxSizeMode.CenterImage;
            this.Lay_KijiTitle.Name = "Lay_KijiTitle";
            this.Lay_KijiTitle.AutoSize = true;
            this.Lay_KijiTitle.Dock = DockStyle.Fill;
            this.Lay_KijiTitle.Controls.Add(this.imgKiji);
            this.Lay_KijiTitle.Controls.Add(caption("記事"));
            this.Txt_Kiji.Name = "Txt_Kiji";
            this.Txt_Kiji.Multiline = true;
            this.Txt_Kiji.ScrollBars = ScrollBars.Vertical;
            this.Txt_Kiji.Dock = DockStyle.Fill;
            this.Txt_Kiji.Height = 60;
            //
            // 明細
            //
            this.Spr_Result.Name = "Spr_Result";
            this.Spr_Result.Dock = DockStyle.Fill;
            this.Spr_Result.MinimumSize = new Size(0, 240);
            this.Spr_Result.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.Spr_Result_CellClick);
            this.Spr_Result.Error += new FarPoint.Win.Spread.ErrorEventHandler(this.Spr_Result_Error);
            //
            // 下部ボタン
            //
            this.Btn_OutputCSV.Name = "Btn_OutputCSV";
            this.Btn_OutputCSV.Text = "CSV出力";
            this.Btn_OutputCSV.Size = new Size(100, 30);
            this.Btn_OutputCSV.Click += new System.EventHandler(this.Btn_OutputCSV_Click);
            this.Btn_PDFPreview.Name = "Btn_PDFPreview";
            this.Btn_PDFPreview.Text = "PDFプレビュー";
            this.Btn_PDFPreview.Size = new Size(110, 30);
            this.Btn_PDFPreview.Click += new System.EventHandler(this.Btn_PDFPreview_Click);
            this.Btn_SaveTemp.Name = "Btn_SaveTemp";
            this.Btn_SaveTemp.Text = "一時保存";
            this.Btn_SaveTemp.Size = new Size(100, 30);
            this.Btn_SaveTemp.Click += new System.EventHandler(this.Btn_SaveTemp_Click);
            this.Btn_CheckIn.Name = "Btn_CheckIn";
            this.Btn_CheckIn.Text = "チェックイン";
            this.Btn_CheckIn.Size = new Size(100, 30);
            this.Btn_CheckIn.Click += new System.EventHandler(this.Btn_CheckIn_Click);
            this.Lay_Button.Name = "Lay_Button";
            this.Lay_Button.AutoSize = true;
            this.Lay_Button.Dock = DockStyle.Fill;
            this.Lay_Button.FlowDirection = FlowDirection.RightToLeft;
            this.Lay_Button.Controls.Add(this.Btn_CheckIn);
            this.Lay_Button.Controls.Add(this.Btn_SaveTemp);
            this.Lay_Button.Controls.Add(this.Btn_PDFPreview);
            this.Lay_Button.Controls.Add(this.Btn_OutputCSV);
            //
            // Lay_Main：上から順に並べる（明細だけが伸び縮みする）
            //
            this.Lay_Main.Name = "Lay_Main";
            this.Lay_Main.Dock = DockStyle.Fill;
            this.Lay_Main.ColumnCount = 1;
            this.Lay_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.Lay_Main.RowCount = 10;
            for (int i = 0; i < 10; i++)
            {
                this.Lay_Main.RowStyles.Add(i == 8 ? new RowStyle(SizeType.Percent, 100F) : new RowStyle(SizeType.AutoSize));
            }
            this.Lay_Main.Controls.Add(this.Lay_Header, 0, 0);
            this.Lay_Main.Controls.Add(this.Lay_Import, 0, 1);
            this.Lay_Main.Controls.Add(this.Lay_KaiteiTitle, 0, 2);
            this.Lay_Main.Controls.Add(this.Spr_Kaitei, 0, 3);
            this.Lay_Main.Controls.Add(this.Lay_WorkTitle, 0, 4);
            this.Lay_Main.Controls.Add(this.Lay_Work, 0, 5);
            this.Lay_Main.Controls.Add(this.Lay_KijiTitle, 0, 6);
            this.Lay_Main.Controls.Add(this.Txt_Kiji, 0, 7);
            this.Lay_Main.Controls.Add(this.Spr_Result, 0, 8);
            this.Lay_Main.Controls.Add(this.Lay_Button, 0, 9);
            //
            // GP0001R_Buhinhyo
            //
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1280, 900);
            this.KeyPreview = true;
            this.Name = "GP0001R_Buhinhyo";
            this.Text = "部品表";
            this.panel.Controls.Add(this.Lay_Main);
            this.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            this.Load += new System.EventHandler(this.GP0001R_Buhinhyo_Load);
            this.Shown += new System.EventHandler(this.GP0001R_Buhinhyo_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// 見出しのラベルを作る。
        /// </summary>
        private static Label caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Margin = new Padding(8, 6, 2, 0) };
        }

        /// <summary>
        /// 作業１つ分の枠（名前 Lay_Work＋作業、中に見出し【作業】と入力欄）を作る。
        /// </summary>
        private static FlowLayoutPanel workPanel(string work, DmsTextBox txtWork)
        {
            txtWork.Name = "Txt_Work" + work;
            txtWork.Width = 160;
            FlowLayoutPanel lay = new FlowLayoutPanel { Name = "Lay_Work" + work, AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            lay.Controls.Add(new Label { Text = "【" + work + "】", AutoSize = true, Margin = new Padding(4, 6, 0, 0) });
            lay.Controls.Add(txtWork);
            return lay;
        }
    }
}
