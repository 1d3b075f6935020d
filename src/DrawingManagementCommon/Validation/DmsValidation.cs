// DmsValidation: 入力検証の共通定義 (画面は using static で取り込む。今の画面は自前の検証メソッドを使い、ここの名前は参照しない)
namespace DrawingManagementCommon.Validation
{
    /// <summary>
    /// 入力検証
    /// </summary>
    public static class DmsValidation
    {
    }
}
