/*
 * Checks whether a path chosen or dropped on a screen can be used for registration: it builds a
 * FileInfo, confirms the file exists, then briefly opens it for reading. The first failure sets a
 * message code and the later checks are skipped. When isMessage is true, that code is shown
 * through DMSMessageBox with the original path as its argument.
 */
using System;
using System.IO;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 画面で選んだ・ドロップしたファイルを登録に使えるかの確認
    /// </summary>
    public static class DmsFileCheck
    {
        /// <summary>ファイルが見つかりません: {0}</summary>
        public const string MSG_NOT_FOUND = "E0099";

        /// <summary>処理できないファイルがあります。</summary>
        public const string MSG_CANNOT_READ = "C0037";

        /// <summary>
        /// ファイルを使えるか：ファイル（フォルダでない）が有り、読み出せる（他のプログラムが書き込み専用で開いていない）
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <param name="info">ファイルの情報（パスが正しくなければ null）</param>
        /// <param name="isMessage">使えないときにメッセージを出すか</param>
        /// <returns>使えれば true</returns>
        public static bool CheckFile(string path, out FileInfo info, bool isMessage)
        {
            info = null;
            string messageId = null;
            try
            {
                info = new FileInfo(path);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException || ex is UnauthorizedAccessException)
            {
                messageId = MSG_NOT_FOUND;
            }

            // info is non-null here because messageId stays null only when the constructor
            // succeeded. Exists is false both for a missing path and for a directory.
            if (messageId == null && !info.Exists)
            {
                messageId = MSG_NOT_FOUND;
            }
            if (messageId == null)
            {
                try
                {
                    // Opening with ReadWrite and Delete sharing tests readability without clashing
                    // with other programs that already hold the file open. The stream is closed at
                    // once.
                    using (new FileStream(info.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    {
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    messageId = MSG_CANNOT_READ;
                }
            }

            if (messageId == null)
            {
                return true;
            }
            if (isMessage)
            {
                DMSMessageBox.ShowMessage(messageId, path);
            }
            return false;
        }
    }
}
