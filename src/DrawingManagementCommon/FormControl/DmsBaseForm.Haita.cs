/*
 * Handles edit locks (haita) for a form. HaitaLock asks the DmsHaita API to lock a set of keys
 * under one kind and records whether the form may edit. Each accepted pair of kind and key is kept
 * in haitaKeys. On the first successful lock, a FormClosed handler is attached that releases
 * everything still held. HaitaRelese removes pairs only after the server confirms the release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Message;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 排他: 画面が編集するデータ（種類とキー）をサーバーに登録し、他のユーザーの編集を止める。
    /// 他のユーザーが先に登録していれば登録できず、画面は参照モード（isHaitaEditable が false）になる。
    /// 画面が閉じるとき、この画面が登録した排他を解除する。
    /// </summary>
    public partial class DmsBaseForm
    {
        /// <summary>排他の処理区分（パラメータ ProcType）</summary>
        public const string HAITA_LOCK = "LOCK";
        public const string HAITA_RELEASE = "RELEASE";

        /// <summary>この画面が登録している排他（種類, キー）</summary>
        private readonly List<KeyValuePair<string, string>> haitaKeys = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Starts true, so a form that never requests a lock counts as editable.
        /// </summary>
        private bool isHaitaEdit = true;
        /// <summary>
        /// Ensures the release handler is attached to FormClosed only once, however many locks are
        /// taken.
        /// </summary>
        private bool isHaitaReleaseOnClose;

        /// <summary>
        /// 排他を登録する。登録できなかった（他のユーザーが編集中・通信エラー）ときは参照モードになる。
        /// </summary>
        /// <param name="haitaKbn">排他の種類（HAITA など）</param>
        /// <param name="keys">排他のキー（識別子・画面IDなど）</param>
        /// <param name="isMessage">true: 登録できなかった理由を表示する</param>
        public void HaitaLock(Enum haitaKbn, string[] keys, bool isMessage)
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.DmsHaita;
                req.SetParams("ProcType", HAITA_LOCK);
                req.SetParams("HAITA_KBN", haitaKbn.ToString());
                req.SetParams("HAITA_KEYS", keys);
                // Editing is allowed only when the post succeeds and the returned message ID
                // allows continuing. The call blocks on the result.
                this.isHaitaEdit = req.DoPostAsync(isMessage).Result && DmsMessage.IsCanContinuWithoutError(req.ResMessageId);
            }
            // A failed lock adds nothing, and keys held from earlier locks stay registered.
            if (!this.isHaitaEdit)
            {
                return;
            }
            foreach (string key in keys)
            {
                var item = new KeyValuePair<string, string>(haitaKbn.ToString(), key);
                // A pair that is already held is not added twice, so locking the same key again
                // keeps one entry.
                if (!this.haitaKeys.Contains(item))
                {
                    this.haitaKeys.Add(item);
                }
            }
            if (!this.isHaitaReleaseOnClose)
            {
                this.isHaitaReleaseOnClose = true;
                this.FormClosed += (s, e) => this.releaseAllHaita();
            }
        }

        /// <summary>
        /// 排他を解除する（この画面のユーザーが登録した排他だけが解除される）
        /// </summary>
        /// <param name="isMessage">true: 解除できなかった理由を表示する</param>
        public void HaitaRelese(Enum haitaKbn, string[] keys, bool isMessage)
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.DmsHaita;
                req.SetParams("ProcType", HAITA_RELEASE);
                req.SetParams("HAITA_KBN", haitaKbn.ToString());
                req.SetParams("HAITA_KEYS", keys);
                if (req.DoPostAsync(isMessage).Result && DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    // Only pairs of this kind whose key was passed are dropped. Pairs of other
                    // kinds are not touched.
                    this.haitaKeys.RemoveAll(k => k.Key == haitaKbn.ToString() && keys.Contains(k.Value));
                }
            }
        }

        /// <summary>
        /// 直前の HaitaLock で排他を登録できた（編集できる）か
        /// </summary>
        public bool isHaitaEditable()
        {
            return this.isHaitaEdit;
        }

        /// <summary>画面が閉じるとき、登録している排他をすべて解除する</summary>
        private void releaseAllHaita()
        {
            // One request is sent per kind. For example, (A,1), (A,2) and (B,9) give two requests:
            // A with two keys and B with one. Results are ignored, and the list is cleared
            // afterwards either way.
            foreach (var group in this.haitaKeys.ToList().GroupBy(k => k.Key))
            {
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.DmsHaita;
                    req.SetParams("ProcType", HAITA_RELEASE);
                    req.SetParams("HAITA_KBN", group.Key);
                    req.SetParams("HAITA_KEYS", group.Select(k => k.Value).ToArray());
                    req.DoPostAsync(false).Wait();
                }
            }
            this.haitaKeys.Clear();
        }
    }
}
