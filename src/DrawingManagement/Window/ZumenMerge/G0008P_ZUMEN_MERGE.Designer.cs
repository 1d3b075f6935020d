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
		/// 上に図面の追加（識別子）、中にファイル一覧（選択・並び順）、下にフッターのボタン（上へ・下へ・マージ・閉じる）。
		/// </summary>
		private void InitializeComponent()
		{
			this.Spr_FileList = new DrawingManagementCommon.FormControl.DmsSpread();
			this.Spr_FileList_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.Pnl_Footer = new System.Windows.Forms.FlowLayoutPanel();
			this.Btn_Close = new DrawingManagementCommon.FormControl.DmsButton();
			this.Btn_Merge = new DrawingManagementCommon.FormControl.DmsButton();
			this.Btn_Down = new DrawingManagementCommon.FormControl.DmsButton();
			this.Btn_Up = new DrawingManagementCommon.FormControl.DmsButton();
			this.Pnl_Add = new System.Windows.Forms.FlowLayoutPanel();
			this.Lbl_RecordId = new DrawingManagementCommon.FormControl.DmsLabel();
			this.Txt_RecordId = new DrawingManagementCommon.FormControl.DmsTextBox();
			this.Btn_Add = new DrawingManagementCommon.FormControl.DmsButton();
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
			this.Pnl_Footer.Controls.Add(this.Btn_Merge);
			this.Pnl_Footer.Controls.Add(this.Btn_Down);
			this.Pnl_Footer.Controls.Add(this.Btn_Up);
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
			// Btn_Merge / Btn_Down / Btn_Up
			// 
			this.Btn_Merge.AutoSize = true;
			this.Btn_Merge.Name = "Btn_Merge";
			this.Btn_Merge.Text = "マージ";
			this.Btn_Merge.Click += new System.EventHandler(this.Btn_Merge_Click);
			this.Btn_Down.AutoSize = true;
			this.Btn_Down.Name = "Btn_Down";
			this.Btn_Down.Text = "下へ";
			this.Btn_Down.Click += new System.EventHandler(this.Btn_Down_Click);
			this.Btn_Up.AutoSize = true;
			this.Btn_Up.Name = "Btn_Up";
			this.Btn_Up.Text = "上へ";
			this.Btn_Up.Click += new System.EventHandler(this.Btn_Up_Click);
			// 
			// Pnl_Add: 識別子を入れて追加（空白・カンマ区切りで複数）
			// 
			this.Pnl_Add.AutoSize = true;
			this.Pnl_Add.Dock = System.Windows.Forms.DockStyle.Top;
			this.Pnl_Add.Name = "Pnl_Add";
			this.Pnl_Add.Controls.Add(this.Lbl_RecordId);
			this.Pnl_Add.Controls.Add(this.Txt_RecordId);
			this.Pnl_Add.Controls.Add(this.Btn_Add);
			this.Lbl_RecordId.AutoSize = true;
			this.Lbl_RecordId.Name = "Lbl_RecordId";
			this.Lbl_RecordId.Text = "識別子";
			this.Lbl_RecordId.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.Txt_RecordId.Name = "Txt_RecordId";
			this.Txt_RecordId.Size = new System.Drawing.Size(300, 23);
			this.Btn_Add.AutoSize = true;
			this.Btn_Add.Name = "Btn_Add";
			this.Btn_Add.Text = "追加";
			this.Btn_Add.Click += new System.EventHandler(this.Btn_Add_Click);
			// 
			// G0008P_ZUMEN_MERGE
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 500);
			this.panel.Controls.Add(this.Spr_FileList);
			this.panel.Controls.Add(this.Pnl_Footer);
			this.panel.Controls.Add(this.Pnl_Add);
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
		private DrawingManagementCommon.FormControl.DmsButton Btn_Merge;
		private DrawingManagementCommon.FormControl.DmsButton Btn_Down;
		private DrawingManagementCommon.FormControl.DmsButton Btn_Up;
		private System.Windows.Forms.FlowLayoutPanel Pnl_Add;
		private DrawingManagementCommon.FormControl.DmsLabel Lbl_RecordId;
		private DrawingManagementCommon.FormControl.DmsTextBox Txt_RecordId;
		private DrawingManagementCommon.FormControl.DmsButton Btn_Add;
	}
}
