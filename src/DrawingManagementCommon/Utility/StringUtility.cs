/*
 * Holds string helpers: AES encryption of a text for sending a password, and a Shift_JIS byte
 * count that the validators use for length limits.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DrawingManagementCommon.Utility
{
    /// <summary>
    /// 文字列の操作
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// パスワード送信用の暗号化鍵（サーバーと共通）: SHA-256("SYNCHRO-P")
        /// </summary>
        private static readonly byte[] encryptionKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("SYNCHRO-P"));

        /// <summary>
        /// 文字列を暗号化する（AES-256-CBC、PKCS7、ランダムな IV 16 バイトを先頭に付けて Base64）。空文字は空のまま。
        /// </summary>
        public static string Encryption(string text)
        {
            // Null and empty input return an empty string without encrypting, so an empty password
            // stays empty.
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            using (Aes aes = Aes.Create())
            {
                // The key is the 32-byte SHA-256 digest computed once in the static field, which
                // selects AES-256.
                aes.Key = encryptionKey;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                // A new IV is generated per call, so the same text gives a different result each
                // time.
                aes.GenerateIV();
                using (var ms = new MemoryStream())
                {
                    // The 16-byte IV is written ahead of the ciphertext, so the reader takes the
                    // first 16 bytes of the decoded Base64 as IV.
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (ICryptoTransform enc = aes.CreateEncryptor())
                    using (var cs = new CryptoStream(ms, enc, CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(text);
                        cs.Write(data, 0, data.Length);
                    }
                    // ToArray is called after the CryptoStream is disposed, so the final padded
                    // block is included. For example, "abc" gives 16 IV bytes plus 16 cipher
                    // bytes, which is 44 Base64 characters.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// バイト数（Shift_JIS：全角 2 バイト、半角 1 バイト）
        /// </summary>
        public static int GetByteCount(string text)
        {
            // Code page 932 is Shift_JIS. Null counts as empty, so it returns 0, and "あa" returns
            // 3.
            return Encoding.GetEncoding(932).GetByteCount(text ?? string.Empty);
        }
    }
}
