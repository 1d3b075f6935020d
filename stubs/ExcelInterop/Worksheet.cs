// Microsoft.Office.Interop.Excel（Excel の COM 相互運用アセンブリ）の代替: ワークシート（呼び出し側は型として使うだけ）。
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>ワークシート</summary>
    public class Worksheet
    {
        /// <summary>
        /// This stub makes Worksheet a class with an internal constructor, while in the interop
        /// assembly Worksheet is a COM interface.
        /// </summary>
        internal Worksheet()
        {
        }
    }
}
