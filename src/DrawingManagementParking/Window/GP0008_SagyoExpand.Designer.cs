namespace DrawingManagementParking.Window
{
    partial class GP0008_SagyoExpand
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

        private void InitializeComponent()
        {
            FarPoint.Win.Spread.EnhancedScrollBarRenderer enhancedScrollBarRenderer1 = new FarPoint.Win.Spread.EnhancedScrollBarRenderer();
            this.Spr_Result = new DrawingManagementCommon.FormControl.DmsSpread();
            this.Spr_Result_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.Btn_Cancel = new DrawingManagementCommon.FormControl.DmsButton();
            this.Pnl_Cancel = new DrawingManagementCommon.FormControl.DmsPanel();
            this.Lbl_Cancel = new DrawingManagementCommon.FormControl.DmsLabel();
            this.Lbl_Color = new DrawingManagementCommon.FormControl.DmsLabel();
            FarPoint.Win.Spread.InputMap focusedInputMap = new FarPoint.Win.Spread.InputMap();
            FarPoint.Win.Spread.InputMap ancestorInputMap = new FarPoint.Win.Spread.InputMap();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result_Sheet1)).BeginInit();
            this.Pnl_Cancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.Lbl_Color);
            this.panel.Controls.Add(this.Pnl_Cancel);
            this.panel.Controls.Add(this.Spr_Result);
            this.panel.Size = new System.Drawing.Size(895, 363);
            // 
            // Spr_Result
            // 
            this.Spr_Result.AccessibleDescription = "sprResult, Sheet1, Row 0, Column 0, ";
            this.Spr_Result.AllowUserZoom = false;
            this.Spr_Result.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Spr_Result.BackColor = System.Drawing.SystemColors.Control;
            this.Spr_Result.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.Spr_Result.DisplayControled = false;
            this.Spr_Result.EditModeReplace = false;
            this.Spr_Result.Location = new System.Drawing.Point(0, 25);
            this.Spr_Result.Name = "Spr_Result";
            this.Spr_Result.NoSortColumnIndex = new int[0];
            this.Spr_Result.PerpetuationSerialId = null;
            this.Spr_Result.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.Spr_Result.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.Spr_Result_Sheet1});
            this.Spr_Result.Size = new System.Drawing.Size(895, 338);
            this.Spr_Result.Skin = FarPoint.Win.Spread.DefaultSpreadSkins.Default;
            this.Spr_Result.NamedStyles.AddRange(new FarPoint.Win.Spread.NamedStyle[] {
            new FarPoint.Win.Spread.NamedStyle("ColumnHeaders", "ColumnHeaderEnhanced"),
            new FarPoint.Win.Spread.NamedStyle("RowHeaders", "RowHeaderEnhanced"),
            new FarPoint.Win.Spread.NamedStyle("CornerHeaders", "CornerEnhanced"),
            new FarPoint.Win.Spread.NamedStyle("Default", "DataAreaDefault")});
            this.Spr_Result.TabIndex = 5;
            this.Spr_Result.UseClipboardCopy = false;
            this.Spr_Result.UseFrozen = false;
            this.Spr_Result.UseOutputCsv = false;
            this.Spr_Result.UseOutputExcel = false;
            this.Spr_Result.UsePreviewKeyDown = false;
            this.Spr_Result.UseSort = false;
            this.Spr_Result.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.Spr_Result.VerticalScrollBar.Name = "";
            this.Spr_Result.VerticalScrollBar.Renderer = enhancedScrollBarRenderer1;
            this.Spr_Result.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.Spr_Result_CellClick);
            this.Spr_Result.ButtonClicked += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.Spr_Result_ButtonClicked);
            this.Spr_Result.Error += new FarPoint.Win.Spread.ErrorEventHandler(this.Spr_Result_Error);
            focusedInputMap.Put(new FarPoint.Win.Spread.Keystroke(System.Windows.Forms.Keys.Escape, System.Windows.Forms.Keys.None), FarPoint.Win.Spread.SpreadActions.None);
            this.Spr_Result.SetInputMap(FarPoint.Win.Spread.InputMapMode.WhenFocused, FarPoint.Win.Spread.OperationMode.Normal, focusedInputMap);
            ancestorInputMap.Put(new FarPoint.Win.Spread.Keystroke(System.Windows.Forms.Keys.Escape, System.Windows.Forms.Keys.None), FarPoint.Win.Spread.SpreadActions.None);
            this.Spr_Result.SetInputMap(FarPoint.Win.Spread.InputMapMode.WhenAncestorOfFocused, FarPoint.Win.Spread.OperationMode.Normal, ancestorInputMap);
            // 
            // Spr_Result_Sheet1
            // 
            this.Spr_Result_Sheet1.Reset();
            this.Spr_Result_Sheet1.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.Spr_Result_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.Parent = "ColumnHeaderDefaultEnhanced";
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerFooterDefaultEnhanced";
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderDefaultEnhanced";
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.Columns.Get(0).Width = 0F;
            this.Spr_Result_Sheet1.Columns.Get(1).Width = 0F;
            this.Spr_Result_Sheet1.Columns.Get(2).Width = 0F;
            this.Spr_Result_Sheet1.Columns.Get(3).Width = 0F;
            this.Spr_Result_Sheet1.Columns.Get(4).Width = 0F;
            this.Spr_Result_Sheet1.DataAutoCellTypes = false;
            this.Spr_Result_Sheet1.DataAutoSizeColumns = false;
            this.Spr_Result_Sheet1.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.DefaultStyle.Parent = "DataAreaDefault";
            this.Spr_Result_Sheet1.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.Parent = "FilterBarDefaultEnhanced";
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.Parent = "RowHeaderDefaultEnhanced";
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.SheetCornerStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.SheetCornerStyle.Parent = "CornerDefaultEnhanced";
            this.Spr_Result_Sheet1.SheetCornerStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // Btn_Cancel
            // 
            this.Btn_Cancel.LabelTypeId = DrawingManagementCommon.Lang.LabelId.ID65;
            this.Btn_Cancel.Location = new System.Drawing.Point(137, 48);
            this.Btn_Cancel.Name = "Btn_Cancel";
            this.Btn_Cancel.Size = new System.Drawing.Size(80, 28);
            this.Btn_Cancel.TabIndex = 2;
            this.Btn_Cancel.Visible = false;
            // 
            // Pnl_Cancel
            // 
            this.Pnl_Cancel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Pnl_Cancel.Controls.Add(this.Lbl_Cancel);
            this.Pnl_Cancel.Controls.Add(this.Btn_Cancel);
            this.Pnl_Cancel.Location = new System.Drawing.Point(452, 177);
            this.Pnl_Cancel.Name = "Pnl_Cancel";
            this.Pnl_Cancel.Size = new System.Drawing.Size(231, 100);
            this.Pnl_Cancel.TabIndex = 6;
            this.Pnl_Cancel.Visible = false;
            // 
            // Lbl_Cancel
            // 
            this.Lbl_Cancel.Font = new System.Drawing.Font("メイリオ", 9F);
            this.Lbl_Cancel.LabelTypeId = DrawingManagementCommon.Lang.LabelId.ID210;
            this.Lbl_Cancel.Location = new System.Drawing.Point(3, 20);
            this.Lbl_Cancel.Name = "Lbl_Cancel";
            this.Lbl_Cancel.Size = new System.Drawing.Size(194, 25);
            this.Lbl_Cancel.TabIndex = 3;
            this.Lbl_Cancel.Visible = false;
            // 
            // Lbl_Color
            // 
            this.Lbl_Color.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Lbl_Color.Font = new System.Drawing.Font("メイリオ", 9F);
            this.Lbl_Color.Location = new System.Drawing.Point(3, 0);
            this.Lbl_Color.Name = "Lbl_Color";
            this.Lbl_Color.Size = new System.Drawing.Size(892, 25);
            this.Lbl_Color.TabIndex = 4;
            this.Lbl_Color.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GP0008_SagyoExpand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(895, 388);
            this.GamenId = DrawingManagementCommon.Const.DmsCommonConstValue.FormId.GP0008;
            this.KeyPreview = true;
            this.Name = "GP0008_SagyoExpand";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.GP0008_SagyoExpand_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result_Sheet1)).EndInit();
            this.Pnl_Cancel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DrawingManagementCommon.FormControl.DmsSpread Spr_Result;
        private FarPoint.Win.Spread.SheetView Spr_Result_Sheet1;
        private DrawingManagementCommon.FormControl.DmsPanel Pnl_Cancel;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Cancel;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Cancel;
        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Color;
    }
}
