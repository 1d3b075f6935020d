using DrawingManagementCommon.FormControl;

namespace DrawingManagement.Window
{
    /// <summary>
    /// ユーザーマスタ画面（基底）
    /// </summary>
    public class M0004_User : DmsBaseForm
    {
        /// <summary>
        /// ユーザー一覧の画面側の列
        /// </summary>
        public enum COLUMNS_USER
        {
            /// <summary>変更あり（"1"）</summary>
            UPDATE_FLG
        }
    }
}
