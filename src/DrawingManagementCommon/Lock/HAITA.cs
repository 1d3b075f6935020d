// 画面は排他の種類を Lock.HAITA.MAIN のように名前空間の最後の部分から書く（M0004P_User）: その名前を全ファイルで使えるようにする
global using Lock = DrawingManagementCommon.Lock;

namespace DrawingManagementCommon.Lock
{
    /// <summary>
    /// 排他の種類（排他の対象を表す。キーと組にしてサーバーの排他テーブルに登録する）
    /// </summary>
    public enum HAITA
    {
        /// <summary>画面（マスタ画面など）全体: キーは画面ID</summary>
        MAIN,
        /// <summary>レコード: キーは識別子</summary>
        TBW_RECORD,
        /// <summary>コピー依頼書: キーはコピー依頼の識別子</summary>
        COPY_REQUEST,
        /// <summary>コピー依頼書（パーキング）: キーはコピー依頼の識別子</summary>
        HAITA_DRAW_REQUEST_PARK
    }
}
