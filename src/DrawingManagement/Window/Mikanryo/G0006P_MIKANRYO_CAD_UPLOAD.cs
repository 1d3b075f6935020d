/*
 * Builds the parking CAD upload dialog from a property table passed in by the caller. It sets the
 * footer buttons according to print permission and the title from localized text. It then stores
 * the table and initializes the controls and the screen mode.
 */
#region

using DrawingManagement.Common;
using DrawingManagement.Window.Mikanryo;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using System.Data;
using System.Windows.Forms;

#endregion

namespace DrawingManagement.Window.Mikanryo
{
    public partial class G0006P_MIKANRYO_CAD_UPLOAD : DmsBaseForm
    {
        #region コンストラクタ

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="prop"></param>
        public G0006P_MIKANRYO_CAD_UPLOAD(DataTable prop)
        {
            InitializeComponent();

            var cmd = (DmsCommandParking)DmsCommand.GetInstance();
            // The footer mode depends on print permission: PRINT_MODE_PRINTABLE when the user can
            // print, otherwise the literal mode 2.
            initFooterButton("", cmd.IsUserCanPrint() ? PRINT_MODE_PRINTABLE : 2, false);

            // 20240530_ハードコードから/Resource/FormText.txtへ移動
            Text = DmsLanguage.GetText(LabelId.F2125);

            // The table is stored before initControl and setGamenMode run, so it is already in
            // place for both.
            propertyDataTable = prop;

            initControl();

            setGamenMode(GAMEN.MHS0);
        }

        #endregion
    }
}
