namespace DrawingManagementParking.Window
{
    partial class GP0003_CopyRequest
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
        /// </summary>
        private void InitializeComponent()
        {
            this.Lay_Input = new System.Windows.Forms.TableLayoutPanel();
            this.Lbl_ProductKbn = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Cmb_ProductKbn = new DrawingManagementCommon.FormControl.DmsComboBox();
            this.Lbl_Sakuban = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Sakuban = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_Tel = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_Tel = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lbl_DeliveryTime = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Txt_DeliveryTime = new DrawingManagementCommon.FormControl.DmsTextBox();
            this.Lay_Buttons = new System.Windows.Forms.FlowLayoutPanel();
            this.Btn_Regist = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Output1 = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Output2 = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_CompBookBinding = new DrawingManagementCommon.FormControl.DmsButton();
            this.Spr_Detail = new DrawingManagementCommon.FormControl.DmsSpread();
            this.Spr_Detail_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.panel.SuspendLayout();
            this.Lay_Input.SuspendLayout();
            this.Lay_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.Lay_Input);
            this.panel.Controls.Add(this.Lay_Buttons);
            // 
            // Lay_Input
            // 
            this.Lay_Input.AutoSize = true;
            this.Lay_Input.ColumnCount = 2;
            this.Lay_Input.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.Lay_Input.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 260F));
            this.Lay_Input.Controls.Add(this.Lbl_ProductKbn, 0, 0);
            this.Lay_Input.Controls.Add(this.Cmb_ProductKbn, 1, 0);
            this.Lay_Input.Controls.Add(this.Lbl_Sakuban, 0, 1);
            this.Lay_Input.Controls.Add(this.Txt_Sakuban, 1, 1);
            this.Lay_Input.Controls.Add(this.Lbl_Tel, 0, 2);
            this.Lay_Input.Controls.Add(this.Txt_Tel, 1, 2);
            this.Lay_Input.Controls.Add(this.Lbl_DeliveryTime, 0, 3);
            this.Lay_Input.Controls.Add(this.Txt_DeliveryTime, 1, 3);
            this.Lay_Input.Location = new System.Drawing.Point(12, 12);
            this.Lay_Input.Name = "Lay_Input";
            this.Lay_Input.RowCount = 4;
            this.Lay_Input.TabIndex = 0;
            // 
            // Lbl_ProductKbn
            // 
            this.Lbl_ProductKbn.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_ProductKbn.AutoSize = true;
            this.Lbl_ProductKbn.Name = "Lbl_ProductKbn";
            this.Lbl_ProductKbn.Text = "製品区分";
            // 
            // Cmb_ProductKbn
            // 
            this.Cmb_ProductKbn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_ProductKbn.Name = "Cmb_ProductKbn";
            this.Cmb_ProductKbn.Size = new System.Drawing.Size(250, 24);
            this.Cmb_ProductKbn.TabIndex = 1;
            // 
            // Lbl_Sakuban
            // 
            this.Lbl_Sakuban.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Sakuban.AutoSize = true;
            this.Lbl_Sakuban.Name = "Lbl_Sakuban";
            this.Lbl_Sakuban.Text = "作番";
            // 
            // Txt_Sakuban
            // 
            this.Txt_Sakuban.MaxLength = 10;
            this.Txt_Sakuban.Name = "Txt_Sakuban";
            this.Txt_Sakuban.Size = new System.Drawing.Size(250, 24);
            this.Txt_Sakuban.TabIndex = 2;
            // 
            // Lbl_Tel
            // 
            this.Lbl_Tel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Tel.AutoSize = true;
            this.Lbl_Tel.Name = "Lbl_Tel";
            this.Lbl_Tel.Text = "配布先（電話番号）";
            // 
            // Txt_Tel
            // 
            this.Txt_Tel.MaxLength = 80;
            this.Txt_Tel.Name = "Txt_Tel";
            this.Txt_Tel.Size = new System.Drawing.Size(250, 24);
            this.Txt_Tel.TabIndex = 3;
            // 
            // Lbl_DeliveryTime
            // 
            this.Lbl_DeliveryTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_DeliveryTime.AutoSize = true;
            this.Lbl_DeliveryTime.Name = "Lbl_DeliveryTime";
            this.Lbl_DeliveryTime.Text = "希望納期";
            // 
            // Txt_DeliveryTime
            // 
            this.Txt_DeliveryTime.Name = "Txt_DeliveryTime";
            this.Txt_DeliveryTime.Size = new System.Drawing.Size(250, 24);
            this.Txt_DeliveryTime.TabIndex = 4;
            // 
            // Lay_Buttons
            // 
            this.Lay_Buttons.AutoSize = true;
            this.Lay_Buttons.Controls.Add(this.Btn_Regist);
            this.Lay_Buttons.Controls.Add(this.Btn_Output1);
            this.Lay_Buttons.Controls.Add(this.Btn_Output2);
            this.Lay_Buttons.Controls.Add(this.Btn_CompBookBinding);
            this.Lay_Buttons.Location = new System.Drawing.Point(12, 400);
            this.Lay_Buttons.Name = "Lay_Buttons";
            this.Lay_Buttons.TabIndex = 5;
            // 
            // Btn_Regist
            // 
            this.Btn_Regist.Name = "Btn_Regist";
            this.Btn_Regist.Size = new System.Drawing.Size(120, 36);
            this.Btn_Regist.TabIndex = 6;
            this.Btn_Regist.Text = "登録";
            this.Btn_Regist.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_Output1
            // 
            this.Btn_Output1.Name = "Btn_Output1";
            this.Btn_Output1.Size = new System.Drawing.Size(120, 36);
            this.Btn_Output1.TabIndex = 7;
            this.Btn_Output1.Text = "出力（1号機）";
            this.Btn_Output1.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_Output2
            // 
            this.Btn_Output2.Name = "Btn_Output2";
            this.Btn_Output2.Size = new System.Drawing.Size(120, 36);
            this.Btn_Output2.TabIndex = 8;
            this.Btn_Output2.Text = "出力（2号機）";
            this.Btn_Output2.Click += new System.EventHandler(this.onButtonClick);
            // 
            // Btn_CompBookBinding
            // 
            this.Btn_CompBookBinding.Name = "Btn_CompBookBinding";
            this.Btn_CompBookBinding.Size = new System.Drawing.Size(120, 36);
            this.Btn_CompBookBinding.TabIndex = 9;
            this.Btn_CompBookBinding.Text = "完了・製本依頼";
            // 
            // Spr_Detail（明細：図番・作業・変更サイズを入力する）
            // 
            this.Spr_Detail.Location = new System.Drawing.Point(12, 150);
            this.Spr_Detail.Name = "Spr_Detail";
            this.Spr_Detail.Size = new System.Drawing.Size(760, 240);
            this.Spr_Detail.TabIndex = 5;
            this.Spr_Detail.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this.Spr_Detail_Sheet1 });
            this.Spr_Detail_Sheet1.SheetName = "Sheet1";
            this.Spr_Detail_Sheet1.AutoGenerateColumns = false;
            this.panel.Controls.Add(this.Spr_Detail);
            // 
            // GP0003_CopyRequest
            // 
            this.ClientSize = new System.Drawing.Size(800, 460);
            this.Name = "GP0003_CopyRequest";
            this.Text = "コピー依頼";
            this.Lay_Input.ResumeLayout(false);
            this.Lay_Input.PerformLayout();
            this.Lay_Buttons.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel Lay_Input;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_ProductKbn;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_ProductKbn;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Sakuban;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Sakuban;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Tel;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Tel;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_DeliveryTime;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_DeliveryTime;
        private System.Windows.Forms.FlowLayoutPanel Lay_Buttons;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Regist;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Output1;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Output2;
        private DrawingManagementCommon.FormControl.DmsButton Btn_CompBookBinding;
        private DrawingManagementCommon.FormControl.DmsSpread Spr_Detail;
        private FarPoint.Win.Spread.SheetView Spr_Detail_Sheet1;
    }
}
