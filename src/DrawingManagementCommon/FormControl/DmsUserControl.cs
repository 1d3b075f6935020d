/*
 * Base for embedded controls that lets Load fire at most once, whether it is raised early through
 * RaiseLoadOnce or later in the normal way. The loadRaised flag turns the second call into a
 * no-op.
 */
using System.Windows.Forms;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 画面に埋め込む部品の基底クラス
    /// </summary>
    public class DmsUserControl : UserControl
    {
        private bool loadRaised;

        /// <summary>Load を一度だけ起こす（画面 DmsBaseForm が自分の Load の前に呼ぶ）</summary>
        internal void RaiseLoadOnce() => this.OnLoad(System.EventArgs.Empty);

        protected override void OnLoad(System.EventArgs e)
        {
            if (this.loadRaised) return;
            this.loadRaised = true;
            base.OnLoad(e);
        }
    }
}
