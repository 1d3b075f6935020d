using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Window;

namespace DrawingManagementParking.Common
{
    /// <summary>
    /// 画面共通の操作（パーキング版）
    /// </summary>
    public class DmsCommandParking : DmsCommand
    {
        /// <summary>
        /// 開いているメイン画面（G0002P_Main）
        /// </summary>
        public override DmsBaseForm GetMainForm()
        {
            return Application.OpenForms.OfType<G0002P_Main>().FirstOrDefault();
        }
    }
}
