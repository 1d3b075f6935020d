/*
 * Loads the initial state of a copy request screen. One INIT post carries the copy request ID, the
 * work-order record ID, the work type and this instance's DataKbn. The reply is unpacked into an
 * InitData value, and most missing fields fall back to empty defaults. The detail rows get their
 * drawing numbers indented before the data is returned. The changed-part ID lists are written to
 * the shared groupIdList and komokuIdList fields as a side effect, so they only change when a load
 * succeeds.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Data;

namespace DrawingManagementParking.Common
{
    /// <summary>
    /// コピー依頼（G8002PA / G8002PR）の初期表示の読込：どちらの画面も同じ要求・応答で、データ区分だけが違う。
    /// </summary>
    public partial class CopyRequestCommonFunc
    {
        /// <summary>初期表示でサーバーから受け取った依頼とマスタ</summary>
        public class InitData
        {
            /// <summary>
            /// Never null after a successful load: a missing header becomes a blank
            /// CopyRequestHeaderInfo.
            /// </summary>
            public CopyRequestHeaderInfo Header;
            /// <summary>
            /// A BindingList, so it can be bound directly. It is an empty list, never null, when
            /// the reply has no detail rows.
            /// </summary>
            public BindingList<CopyRequestMeisaiInfo> Meisai;
            public string KaiteiNo;
            /// <summary>
            /// Unlike the strings, these four tables have no fallback. Each one is null when the
            /// reply lacks it, so callers must check before binding.
            /// </summary>
            public DataTable ProductKbnList;
            public DataTable StatusKbnList;
            public DataTable FutanCodeList;
            public DataTable SettingList;
            public string MainId;
            /// <summary>登録確認を出すコピー枚数（-1 は確認しない）</summary>
            public int WarningPageNum;
            /// <summary>
            /// Each flag is true only when the reply text is exactly "1". "0", a missing value, or
            /// any other text gives false.
            /// </summary>
            public bool GenzukoUser;
            public bool TalrabexPC;
            public bool ReadOnlyMode;
            public string CoUserId;
            public string ZenkaitiKbn;
            public string ZenkaitiHaifu;
            public string ZenkaitiHaitatsu;
            /// <summary>希望納期の初期値（空ならサーバーは決めていない）</summary>
            public string KiboNoki;
        }

        /// <summary>
        /// コピー依頼（新規は初期値）とマスタをサーバーから読む。明細の図番にはインデントを付け、変更部品の一覧は groupIdList / komokuIdList に入れる。
        /// 要求：ProcType=INIT、RecordId_CopyRequest、RecordId（指示書）、Sagyo、DataKbn。
        /// 応答：CopyRequestHeaderInfo、CopyRequestMeisaiList、KaiteiNo、ProductKbnList（CD, LIST_VALUE）、
        /// StatusKbnList（KOMOKU_ID, KOMOKU_NAME）、FutanCodeList、SettingList（Name, Id）、MainId、WarningPageNum、
        /// GenzukoUser・TalrabexPC・ReadOnlyMode（"1"/"0"）、CoUserId、ZenkaitiKbn、ZenkaitiHaifu、ZenkaitiHaitatsu、KiboNoki、GroupIdList、KomokuIdList。
        /// 読めなかったときは null。
        /// </summary>
        public InitData loadCopyRequest(DmsBaseForm form, string recordIdCopyRequest, string recordIdShijisho, string sagyo)
        {
            // Every DeserializeObject call must stay inside this using block, because the request
            // object holds the reply until it is disposed.
            using (DmsWebRequest req = new DmsWebRequest(form))
            {
                req.WebAPI = WebAPIDefine.PARKING_COPYREQUEST;
                req.ProcName = DmsLanguage.GetText(LabelId.CopyRequestLabel);
                req.ProcId = ProcDefine.INIT;
                req.SetParams(JSON_REQ.ProcType.ToString(), ProcDefine.INIT.ToString());
                req.SetParams(JSON_REQ.RecordId_CopyRequest.ToString(), recordIdCopyRequest);
                req.SetParams(JSON_REQ.RecordId.ToString(), recordIdShijisho);
                req.SetParams(JSON_REQ.Sagyo.ToString(), sagyo);
                req.SetParams(JSON_REQ.DataKbn.ToString(), this.DataKbn);

                // Blocks on the task. A failed post, or any non-blank message ID, returns null
                // before the shared ID lists are touched, so they keep their previous values.
                Task<bool> res = req.DoPostAsync(true, "");
                if (!res.Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return null;

                InitData data = new InitData();
                data.Header = req.DeserializeObject<CopyRequestHeaderInfo>(JSON_RES.CopyRequestHeaderInfo.ToString()) ?? new CopyRequestHeaderInfo();
                List<CopyRequestMeisaiInfo> list = req.DeserializeObject<List<CopyRequestMeisaiInfo>>(JSON_REQ.CopyRequestMeisaiList.ToString());
                data.Meisai = new BindingList<CopyRequestMeisaiInfo>(list ?? new List<CopyRequestMeisaiInfo>());
                // The indent is applied once, to every row of the freshly built list.
                addIndentZubanAllRow(data.Meisai);

                data.KaiteiNo = req.DeserializeObject<string>("KaiteiNo") ?? string.Empty;
                data.ProductKbnList = req.DeserializeObject<DataTable>("ProductKbnList");
                data.StatusKbnList = req.DeserializeObject<DataTable>("StatusKbnList");
                data.FutanCodeList = req.DeserializeObject<DataTable>("FutanCodeList");
                data.SettingList = req.DeserializeObject<DataTable>(JSON_RES.SettingList.ToString());
                data.MainId = req.DeserializeObject<string>(JSON_RES.MainId.ToString()) ?? string.Empty;
                int pages;
                // Example: "20" gives 20. A missing value (null) or non-numeric text fails
                // TryParse and gives -1, which means no confirmation.
                data.WarningPageNum = int.TryParse(req.DeserializeObject<string>("WarningPageNum"), out pages) ? pages : -1;
                data.GenzukoUser = "1" == req.DeserializeObject<string>("GenzukoUser");
                data.TalrabexPC = "1" == req.DeserializeObject<string>("TalrabexPC");
                data.ReadOnlyMode = "1" == req.DeserializeObject<string>("ReadOnlyMode");
                data.CoUserId = req.DeserializeObject<string>("CoUserId") ?? string.Empty;
                data.ZenkaitiKbn = req.DeserializeObject<string>("ZenkaitiKbn") ?? string.Empty;
                data.ZenkaitiHaifu = req.DeserializeObject<string>("ZenkaitiHaifu") ?? string.Empty;
                data.ZenkaitiHaitatsu = req.DeserializeObject<string>("ZenkaitiHaitatsu") ?? string.Empty;
                // No empty-string fallback here, so this stays null when the server sends nothing.
                data.KiboNoki = req.DeserializeObject<string>("KiboNoki");
                // These overwrite the instance fields on every successful load. A missing list
                // becomes an empty list, so later code can iterate without a null check.
                groupIdList = req.DeserializeObject<List<string>>(JSON_REQ.GroupIdList.ToString()) ?? new List<string>();
                komokuIdList = req.DeserializeObject<List<string>>(JSON_REQ.KomokuIdList.ToString()) ?? new List<string>();
                return data;
            }
        }
    }
}
