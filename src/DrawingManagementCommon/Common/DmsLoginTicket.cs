/*
 * Saves the logged-in user's ID, login ticket and the current local time as JSON to
 * LoginTicket.json in the private data folder. Each call overwrites the previous file.
 */
using System;
using System.IO;
using System.Text;
using DrawingManagementCommon.Data;
using Newtonsoft.Json.Linq;
using Stec.Common.Log;

namespace DrawingManagementCommon.Common
{
    /// <summary>
    /// 長期ログインチケット。ログインで受け取ったチケットを個人データ用フォルダに保存する
    /// （次回はチケットでログインできる：UserInfo.AuthenticateTicket）。
    /// </summary>
    public class DmsLoginTicket
    {
        /// <summary>保存先ファイル</summary>
        public static string TicketFilePath
        {
            // The path is rebuilt on every read from the current PrivateDataFileFolder.
            get { return Path.Combine(SystemVariable.PrivateDataFileFolder, "LoginTicket.json"); }
        }

        /// <summary>
        /// ログインユーザーのチケット（ユーザーID、チケット、日時）を保存する
        /// </summary>
        public void writeTicketInfo()
        {
            UserInfo user = UserInfo.GetInstance();
            var info = new JObject
            {
                ["UserId"] = user.UserId,
                ["Ticket"] = user.LoginTicket,
                ["Date"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")
            };
            // Does nothing if the folder already exists; it ensures the write below has a folder
            // to write into.
            Directory.CreateDirectory(SystemVariable.PrivateDataFileFolder);
            // Writes UTF-8 without a byte order mark.
            File.WriteAllText(TicketFilePath, info.ToString(), new UTF8Encoding(false));
            StecLogger.Info("ログインチケットを保存しました: " + user.UserId);
        }
    }
}
