/*
 * Passes the incoming user row, role choices and read-only flag into private fields through
 * write-only properties, and returns the result field returnUser through the read-only EditedRow.
 */
using System.Data;

namespace DrawingManagement.Window
{
    /// <summary>
    /// ユーザーマスタ画面（M0004_User）から開くときの受け渡し
    /// </summary>
    public partial class M0004_Dialog
    {
        /// <summary>編集するユーザー（ユーザー一覧の行。新規は空の行）</summary>
        public DataRow UserRow
        {
            set { this.receiveUser = value; }
        }

        /// <summary>権限の選択肢</summary>
        public DataTable RollList
        {
            set { this.receiveRollList = value; }
        }

        /// <summary>照会のみ(true)か編集可(false)か</summary>
        public bool isReadOnly
        {
            set { this.isRead = value; }
        }

        /// <summary>登録した内容（取消で閉じたときは null）</summary>
        public DataRow EditedRow
        {
            get { return this.returnUser; }
        }
    }
}
