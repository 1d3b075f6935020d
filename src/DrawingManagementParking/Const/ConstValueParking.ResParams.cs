// ConstValueParking.ResParams: レスポンスパラメータ (ReqParams の対。今の画面が名前で参照する値はない)
namespace DrawingManagementParking.Const
{
    public partial class ConstValueParking
    {
        /// <summary>
        /// レスポンスパラメータ
        /// </summary>
        public enum ResParams
        {
        }
    }
}
