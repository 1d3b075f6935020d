namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 業務 API（WebAPIDefine.BUSINESS）の処理 ID。要求には (ProcDefine) に変換して載せるので、
    /// ProcDefine に無い番号（1000 から）を使い、ProcId は番号の文字列（"1000"）で届く。
    /// </summary>
    public enum BusinessDefine
    {
        /// <summary>一覧の取得（ProcType で取得する内容を分ける：部品展開・図番属性・メーカー／発注情報）</summary>
        GetList = 1000
    }
}
