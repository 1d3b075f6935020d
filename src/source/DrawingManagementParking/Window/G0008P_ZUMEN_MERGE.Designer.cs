namespace DrawingManagement.Window.ZumenMerge
{
	partial class G0008P_ZUMEN_MERGE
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
		/// 上にファイル一覧、下にフッターのボタン（閉じる）。
		/// </summary>
		private void InitializeComponent()
		{
			this.Spr_FileList = new DrawingManagementCommon.FormControl.DmsSpread();
			this.Spr_FileList_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.Pnl_Footer = new System.Windows.Forms.FlowLayoutPanel();
			this.Btn_Close = new DrawingManagementCommon.FormControl.DmsButton();
			((System.ComponentModel.ISupportInitialize)(this.Spr_FileList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Spr_FileList_Sheet1)).BeginInit();
			this.Pnl_Footer.SuspendLayout();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// Spr_FileList
			// 
			this.Spr_FileList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Spr_FileList.Name = "Spr_FileList";
			this.Spr_FileList.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { this.Spr_FileList_Sheet1 });
			this.Spr_FileList.TabIndex = 0;
			// 
			// Spr_FileList_Sheet1
			// 
			this.Spr_FileList_Sheet1.SheetName = "Sheet1";
			// 
			// Pnl_Footer
			// 
			this.Pnl_Footer.AutoSize = true;
			this.Pnl_Footer.Controls.Add(this.Btn_Close);
			this.Pnl_Footer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.Pnl_Footer.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.Pnl_Footer.Name = "Pnl_Footer";
			this.Pnl_Footer.TabIndex = 1;
			// 
			// Btn_Close
			// 
			this.Btn_Close.AutoSize = true;
			this.Btn_Close.Name = "Btn_Close";
			this.Btn_Close.TabIndex = 0;
			this.Btn_Close.Text = "閉じる";
			this.Btn_Close.UseVisualStyleBackColor = true;
			this.Btn_Close.Click += new System.EventHandler(this.Btn_Close_Click);
			// 
			// G0008P_ZUMEN_MERGE
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 500);
			this.panel.Controls.Add(this.Spr_FileList);
			this.panel.Controls.Add(this.Pnl_Footer);
			this.Name = "G0008P_ZUMEN_MERGE";
			this.Text = "図面マージ";
			((System.ComponentModel.ISupportInitialize)(this.Spr_FileList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Spr_FileList_Sheet1)).EndInit();
			this.Pnl_Footer.ResumeLayout(false);
			this.Pnl_Footer.PerformLayout();
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DrawingManagementCommon.FormControl.DmsSpread Spr_FileList;
		private FarPoint.Win.Spread.SheetView Spr_FileList_Sheet1;
		private System.Windows.Forms.FlowLayoutPanel Pnl_Footer;
		private DrawingManagementCommon.FormControl.DmsButton Btn_Close;
	}
}
