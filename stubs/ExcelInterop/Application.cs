// Microsoft.Office.Interop.Excel（Excel の COM 相互運用アセンブリ）の代替: Excel アプリケーション。
// Excel を起動する代わりに、このプロセスの中でブックを NPOI で読み、PDFsharp で PDF に書き出す。
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>Excel アプリケーション</summary>
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
        }

        /// <summary>警告・確認メッセージを表示するか（画面を持たないこの代替では表示するものがない）</summary>
        public bool DisplayAlerts { get; set; } = true;

        /// <summary>開いているブックの一覧</summary>
        public Workbooks Workbooks { get; }

        /// <summary>Excel を終了する：開いたままのブックを保存せずに閉じる</summary>
        public void Quit()
        {
            Workbooks.CloseAll();
        }
    }
}
