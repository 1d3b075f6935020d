namespace DrawingManagementParking.Window
{
    partial class GP0001R_Buhinhyo
    {
        #region "VSのフォーム デザイナで生成された静的変数"

        private DrawingManagementCommon.FormControl.DmsLabel Lbl_Zuban;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_Seihin;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Hinmei;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Katashiki;
        private DrawingManagementCommon.FormControl.DmsButton Btn_Saiban;
        private System.Windows.Forms.PictureBox imgImport;
        private DrawingManagementCommon.FormControl.DmsSpread Spr_Result;
        private System.Windows.Forms.FlowLayoutPanel Lay_Work;
        private System.Windows.Forms.PictureBox imgWork;
        private System.Windows.Forms.PictureBox imgKaitei;
        private DrawingManagementCommon.FormControl.DmsSpread Spr_Kaitei;
        private System.Windows.Forms.PictureBox imgKiji;
        private DrawingManagementCommon.FormControl.DmsTextBox Txt_Kiji;
        private DrawingManagementCommon.FormControl.DmsComboBox Cmb_Bunsho;

        #endregion "VSのフォーム デザイナで生成された静的変数"
    }
}
