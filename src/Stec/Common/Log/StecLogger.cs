/*
 * Static logger: every level method goes through write, which builds one timestamped line with the
 * level tag and appends it to a per-day file under LogFolder. A single lock keeps writes from
 * threads in this process apart. IO and access errors are swallowed, so logging never stops the
 * caller.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Stec.Common.Log
{
    /// <summary>
    /// ログ出力。ユーザーのデータフォルダ（LocalApplicationData\会社名\製品名\Log）に日付ごとのログファイルを書く。
    /// </summary>
    public static class StecLogger
    {
        private static readonly object lockObj = new object();

        /// <summary>ログフォルダ</summary>
        public static string LogFolder
        {
            // Computed on each call from the application's company and product names.
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    Application.CompanyName, Application.ProductName, "Log");
            }
        }

        public static void Debug(object message)
        {
            write("DEBUG", message);
        }

        public static void Info(object message)
        {
            write("INFO", message);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            write("INFO", string.Format(format, args));
        }

        public static void Fatal(object message)
        {
            write("FATAL", message);
        }

        /// <summary>致命的なエラーを、その例外（種類・メッセージ・スタックトレース）と一緒に書く</summary>
        public static void Fatal(object message, System.Exception ex)
        {
            // The exception's ToString supplies its type, message and stack trace on the following
            // lines.
            write("FATAL", string.Format("{0}{1}{2}", message, Environment.NewLine, ex));
        }

        public static void Log(System.Exception ex)
        {
            write("ERROR", ex);
        }

        private static void write(string level, object message)
        {
            // The timestamp has millisecond precision and is taken before the lock is entered.
            string text = string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] {2}{3}",
                DateTime.Now, level, message, Environment.NewLine);
            try
            {
                lock (lockObj)
                {
                    string folder = LogFolder;
                    // CreateDirectory does nothing when the folder already exists, so calling it
                    // on every write is harmless.
                    Directory.CreateDirectory(folder);
                    // The file name is the local date as yyyyMMdd plus ".log", so each day gets
                    // its own file and repeated writes append to it.
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"), text, Encoding.UTF8);
                }
            }
            catch (IOException)
            {
                // ログが書けなくても処理は続ける
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
