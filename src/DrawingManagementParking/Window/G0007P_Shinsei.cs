/*
 * Parking-side application dialog that keeps G0007_Shinsei's behaviour and changes only the form
 * name and the screen ID it reports.
 */
using DrawingManagementCommon.Const;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 申請ダイアログ（パーキング）。検索結果・正展開の画面から選んだ図番の承認を申請する。
    /// 申請の処理は基底の G0007_Shinsei のまま。プレビュー（GP0004_TifPreview）はこのダイアログを Owner に開かれたとき、
    /// モーダルの間はメイン画面の子にならない。
    /// </summary>
    public class G0007P_Shinsei : DrawingManagement.Window.G0007_Shinsei
    {
        public G0007P_Shinsei(string[] recordIds) : base(recordIds)
        {
            this.Name = "G0007P_Shinsei";
            // The screen ID reported is G0002P.
            this.GamenId = DmsCommonConstValue.FormId.G0002P;
        }
    }
}
