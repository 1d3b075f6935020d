/*
 * Extends the shared UserInfo login. A successful response also records two flags read from that
 * response. A response with one specific message id opens a two-factor dialog, and the login
 * succeeds if the dialog closes with OK. IsNeedForcePasswordReset combines the two flags.
 * IsExternalUser derives its answer from two access-level checks.
 */
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Window;

namespace DrawingManagementParking.Data
{
    public class UserInfoParking : UserInfo
    {
        /// <summary>
        /// Keys passed to req.DeserializeObject to read values from the login response.
        /// </summary>
        private enum Param
        {
            HakkoDate2FA,
            RandomKey2FA,
            ExceptionUserFlg,
            ResetPasswordFlg
        }

        public bool IsRuleExceptionUser { get; set; }
        public bool IsLoginAfterReset { get; set; }

        protected override bool doRequestCompProcLogin(DmsWebRequest req, string userId, bool isIdPassLogin = true)
        {
            bool isOk = base.doRequestCompProcLogin(req, userId, isIdPassLogin);
            if (isOk)
            {
                // Each flag is true only when the response value is exactly "1". A missing value,
                // or any other value, gives false.
                IsRuleExceptionUser = "1" == req.DeserializeObject<string>(Param.ExceptionUserFlg);
                IsLoginAfterReset = "1" == req.DeserializeObject<string>(Param.ResetPasswordFlg);
                return true;
            }

            // 2要素認証の場合は特別な処理が必要なので横道にそれる
            if ("IP0001" == req.ResMessageId)
            {
                string key = req.DeserializeObject<string>(Param.RandomKey2FA);
                string hakkoDate = req.DeserializeObject<string>(Param.HakkoDate2FA);
                G8003P_Authenticate authenticate = new G8003P_Authenticate(userId, key, hakkoDate);
                // Blocks until the dialog closes. Only an OK result turns the failed login into
                // success.
                authenticate.ShowDialog();
                if (authenticate.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsExternalUser()
        {
            // True only when both checks pass: READ on the menu form, and checkAccessLevelOver
            // with WRITE on the copy-request menu.
            if (checkAccessLevel(DmsCommonConstValue.FormId.MENU, DmsCommonConstValue.SECURITY.READ)
                    && checkAccessLevelOver(DmsCommonConstValue.FormId.COPY_REQUEST_MENU, DmsCommonConstValue.SECURITY.WRITE))
            {
                return true;
            }
            else
                return false;
        }

        public bool IsNeedForcePasswordReset()
        { 
            // True only when the reset flag is set and the user is not a rule-exception user. With
            // both flags false, as on a new instance, it returns false.
            return !this.IsRuleExceptionUser && this.IsLoginAfterReset;
        }
    }
}
