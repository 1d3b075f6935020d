namespace DrawingManagementCommon.Const
{
    /// <summary>ユーザーマスタの列</summary>
    public enum TBM_USER
    {
        USERID,
        USERNAME,
        USERNAME_KANA,
        PASSWD,
        ADMIN_FLG,
        MAIL_ADD,
        ROLLID,
        SSO_LINKAGE_FLG,
    }

    /// <summary>ユーザーマスタ（パーキング追加分）の列</summary>
    public enum TBM_USER_P
    {
        NIDANKAI,
        ACCOUNT_LOCK,
        PASSWD_UPDATEWAIT,
        PASSWD_VALIDTERM,
        LOGIN_ATTEMPT_NUM,
    }

    /// <summary>ユーザー印刷制御の列</summary>
    public enum TBM_USER_PRINT
    {
        PRINTCD,
    }

    /// <summary>権限マスタの列</summary>
    public enum TBM_ROLL
    {
        ROLLID,
        ROLL_NAME,
    }

    /// <summary>区分マスタの列</summary>
    public enum TBM_KUBUN
    {
        KOMOKU_CD,
        DATA_ID,
        EXPAND_FIELD1,
    }

    /// <summary>各テーブル共通の列</summary>
    public enum COMMON
    {
        DEL_FLG,
    }
}
