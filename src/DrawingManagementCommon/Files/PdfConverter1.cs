namespace DrawingManagementCommon.Files
{
    /// <summary>
    /// PDF 変換の共通定義。部品表（GP0001R）が using static で取り込むだけで、その画面が呼ぶメンバーは無い。
    /// PDF への変換そのものは DrawingManagementParking.Converter（ExcelToPdf, CadToPdf, CombinePdf）が行う。
    /// </summary>
    public static class PdfConverter1
    {
    }
}
