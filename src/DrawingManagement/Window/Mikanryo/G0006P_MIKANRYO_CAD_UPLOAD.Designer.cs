namespace DrawingManagement.Window.Mikanryo
{
    partial class G0006P_MIKANRYO_CAD_UPLOAD
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// 上にプロパティ一覧（未完了の CAD ファイル）、下にフッターのボタン（アップロード・印刷・閉じる）。
        /// </summary>
        private void InitializeComponent()
        {
            this.Spr_Property = new DrawingManagementCommon.FormControl.DmsSpread();
            this.Spr_Property_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.Pnl_Footer = new System.Windows.Forms.FlowLayoutPanel();
            this.Btn_Close = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Print = new DrawingManagementCommon.FormControl.DmsButton();
            this.Btn_Upload = new DrawingManagementCommon.FormControl.DmsButton();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Property)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Property_Sheet1)).BeginInit();
            this.Pnl_Footer.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Spr_Property
            // 
            this.Spr_Property.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Spr_Property.Name = "Spr_Property";
            this.Spr_Property.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this.Spr_Property_Sheet1 });
            this.Spr_Property.TabIndex = 0;
            // 
            // Spr_Property_Sheet1
            // 
            this.Spr_Property_Sheet1.SheetName = "Sheet1";
            // 
            // Pnl_Footer
            // 
            this.Pnl_Footer.AutoSize = true;
            this.Pnl_Footer.Controls.Add(this.Btn_Close);
            this.Pnl_Footer.Controls.Add(this.Btn_Print);
            this.Pnl_Footer.Controls.Add(this.Btn_Upload);
            this.Pnl_Footer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Pnl_Footer.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.Pnl_Footer.Name = "Pnl_Footer";
            this.Pnl_Footer.TabIndex = 1;
            // 
            // Btn_Close
            // 
            this.Btn_Close.AutoSize = true;
            this.Btn_Close.Name = "Btn_Close";
            this.Btn_Close.TabIndex = 1;
            this.Btn_Close.Text = "閉じる";
            this.Btn_Close.UseVisualStyleBackColor = true;
            this.Btn_Close.Click += new System.EventHandler(this.Btn_Close_Click);
            // 
            // Btn_Print
            // 
            this.Btn_Print.AutoSize = true;
            this.Btn_Print.Name = "Btn_Print";
            this.Btn_Print.TabIndex = 0;
            this.Btn_Print.Text = "印刷";
            this.Btn_Print.UseVisualStyleBackColor = true;
            this.Btn_Print.Click += new System.EventHandler(this.Btn_Print_Click);
            // 
            // Btn_Upload
            // 
            this.Btn_Upload.AutoSize = true;
            this.Btn_Upload.Name = "Btn_Upload";
            this.Btn_Upload.Text = "アップロード";
            this.Btn_Upload.UseVisualStyleBackColor = true;
            this.Btn_Upload.Click += new System.EventHandler(this.Btn_Upload_Click);
            // 
            // G0006P_MIKANRYO_CAD_UPLOAD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.panel.Controls.Add(this.Spr_Property);
            this.panel.Controls.Add(this.Pnl_Footer);
            this.Name = "G0006P_MIKANRYO_CAD_UPLOAD";
            this.Load += new System.EventHandler(this.G0006P_MIKANRYO_CAD_UPLOAD_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Property)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Property_Sheet1)).EndInit();
            this.Pnl_Footer.ResumeLayout(false);
            this.Pnl_Footer.PerformLayout();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DrawingManagementCommon.FormControl.DmsSpread Spr_Property;
        private FarPoint.Win.Spread.SheetView Spr_Property_Sheet1;
        private System.Windows.Forms.FlowLayoutPanel Pnl_Footer;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Close;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Print;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Upload;
    }
}
