using DrawingManagementCommon.FormControl;

namespace DrawingManagement.Common
{
    /// <summary>
    /// 画面共通の操作。製品版ごとの派生クラスを起動時に SetInstance で登録する。
    /// </summary>
    public abstract class DmsCommand
    {
        private static DmsCommand instance;

        public static void SetInstance(DmsCommand command)
        {
            instance = command;
        }

        public static DmsCommand GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// 開いているメイン画面（無ければ null）
        /// </summary>
        public abstract DmsBaseForm GetMainForm();
    }
}
