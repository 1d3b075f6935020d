// Microsoft.Office.Interop.Excel（Excel の COM 相互運用アセンブリ）の代替: ExportAsFixedFormat の出力形式と品質。
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>固定レイアウト形式の種類（Excel と同じ値）</summary>
    public enum XlFixedFormatType
    {
        xlTypePDF = 0,
    }

    /// <summary>固定レイアウト形式の品質（Excel と同じ値）</summary>
    public enum XlFixedFormatQuality
    {
        xlQualityStandard = 0,
    }
}
