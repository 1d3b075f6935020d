using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Lock;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using static DrawingManagementParking.Common.CopyRequestCommonFunc;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G8002PR_CopyRequest_N（立駐のコピー依頼）：ボタンと画面の表示の処理。
    /// 部品照合（データチェック）・登録・行の追加と削除・設定（雛形）の呼出・保存・削除。
    /// 設定の呼出と削除は TransCallSetting、登録と設定の保存は G8002PA と同じ SinseiTourokuParking（いずれも DataKbn=R）。
    /// </summary>
    public partial class G8002PR_CopyRequest_N
    {
        /// <summary>ボタン・画面のイベントをつなぐ（initForm から呼ぶ）</summary>
        private void initEvents()
        {
            this.Shown += (s, e) => { if (!isShow) Close(); };
            this.FormClosing += (s, e) =>
            {
                if (isUpdated && (this.Owner ?? OwnerForm) is G0002P_Main main)
                {
                    main.Refresh(new List<DmsCommonConstValue.FOLDER_TYPE>());
                }
            };
            Btn_Check.Click += (s, e) => run(() => getBuhinCheckInfo(true));
            Btn_Regist.Click += (s, e) => run(regist);
            Btn_AddRow.Click += (s, e) => run(() => meisai.Add(new CopyRequestMeisaiInfo()));
            Btn_DelLastRow.Click += (s, e) => run(() =>
            {
                if (meisai.Count > 0) meisai.RemoveAt(meisai.Count - 1);
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());
            });
            Btn_DelSameSonae.Click += (s, e) => run(deleteSameSonae);
            Btn_ReflectSetting.Click += (s, e) => run(() =>
            {
                if (!findSetting(LabelId.LABEL_9991012)) return;
                callSetting();
            });
            Btn_SaveSetting.Click += (s, e) => run(() =>
            {
                if (string.IsNullOrWhiteSpace(Cmb_CallSetting.Text))
                {
                    // テンプレートを入力してください
                    DMSMessageBox.ShowMessage("E0001", DmsLanguage.GetText(LabelId.LABEL_9991012));
                    return;
                }
                saveSetting();
            });
            Btn_DeleteSetting.Click += (s, e) => run(() =>
            {
                if (!findSetting(LabelId.LABEL_9400019)) return;
                delTmplate();
            });
            Cmb_CallSetting.SelectedIndexChanged += (s, e) =>
                Chk_AutomaticallyCall.Checked = mainId != "" && mainId == (Cmb_CallSetting.SelectedValue ?? "").ToString();
        }

        /// <summary>ボタンの処理を行い、誤りは画面に出す</summary>
        private void run(Action action)
        {
            try
            {
                fnc.resetErrorColor(Spr_Detail.ActiveSheet, colIdxList);
                action();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                Spr_Detail.ActiveSheet.DataSource = meisai;
            }
        }

        /// <summary>設定名がコンボボックスにあればそれを選ぶ。空・無ければメッセージを出して false。</summary>
        private bool findSetting(LabelId missingLabel)
        {
            if (string.IsNullOrWhiteSpace(Cmb_CallSetting.Text))
            {
                DMSMessageBox.ShowMessage("E0002", DmsLanguage.GetText(LabelId.LABEL_9991012));
                return false;
            }
            int index = Cmb_CallSetting.FindStringExact(Cmb_CallSetting.Text);
            if (index < 0)
            {
                DMSMessageBox.ShowMessage("E0112", DmsLanguage.GetText(missingLabel), DmsLanguage.GetText(LabelId.LABEL_9991012));
                return false;
            }
            Cmb_CallSetting.SelectedIndex = index;
            return true;
        }

        /// <summary>選んだ設定（雛形）の印刷設定を呼び出してヘッダーに入れる。部品照合の結果は消える。</summary>
        private void callSetting()
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.TransCallSetting;
                req.ProcName = DmsLanguage.GetText(LabelId.I1149);
                req.ProcId = ProcDefine.Index_3;
                req.SetParams(JSON_REQ.ProcType, REQUEST_PROC_TYPE.TEMPLATE.ToString());
                req.SetParams(JSON_REQ.Id, Cmb_CallSetting.SelectedValue.ToString());
                req.SetParams(JSON_REQ.DataKbn, "R");
                if (!req.DoPostAsync(true, "").Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return;
                CopyRequestHeaderInfo template = req.DeserializeObject<CopyRequestHeaderInfo>(JSON_RES.CopyRequestHeaderInfo.ToString());
                setHeaderTemplate(template);
                fnc.resetBuhinCheckInfo(header, meisai, false);
            }
        }

        /// <summary>今の印刷設定を設定（雛形）として保存する（同じ名前は上書き）。自動呼出のチェックで新規のときに呼び出す設定になる。</summary>
        private void saveSetting()
        {
            LabelId labelId = Cmb_CallSetting.FindStringExact(Cmb_CallSetting.Text) > 0 ? LabelId.Lbl_Koshin : LabelId.Lbl_Toroku;
            if (DMSMessageBox.ShowMessage("Q0002", Cmb_CallSetting.Text, DmsLanguage.GetText(labelId)) != DialogResult.Yes) return;
            string name = Cmb_CallSetting.Text;
            int index = Cmb_CallSetting.FindStringExact(name);
            if (index > 0) Cmb_CallSetting.SelectedIndex = index;
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.SinseiTourokuParking;
                req.ProcName = DmsLanguage.GetText(labelId);
                req.ProcId = ProcDefine.FORM_OPEN_UPDATE;
                req.SetParams(JSON_REQ.ProcType, REQUEST_PROC_TYPE.TEMPLATE.ToString());
                req.SetParams(JSON_REQ.CopyRequestHeaderInfo, header);
                req.SetParams(JSON_REQ.Id, index > 0 ? Cmb_CallSetting.SelectedValue.ToString() : string.Empty);
                req.SetParams(JSON_REQ.Name, name);
                req.SetParams(JSON_REQ.MainFlg, Chk_AutomaticallyCall.Checked ? "1" : "0");
                req.SetParams(JSON_REQ.DataKbn, "R");
                if (!req.DoPostAsync(true, "").Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return;
                List<DmsRecordFile> errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                if (errors.Count > 0)
                {
                    DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errors);
                    return;
                }
                settingList = req.DeserializeObject<System.Data.DataTable>(JSON_RES.SettingList.ToString());
                mainId = req.DeserializeObject<string>(JSON_RES.MainId.ToString()) ?? string.Empty;
                header.SETTING_LIST = settingList;
                Cmb_CallSetting.setDataTable(settingList, "Name", "Id");
                Cmb_CallSetting.SelectedValue = req.DeserializeObject<string>(JSON_RES.SetId.ToString());
                DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(labelId));
            }
        }

        /// <summary>
        /// 登録：空行を除き、データチェック（図番・作業・作番か負担コード・部数・部品照合済み）のうえ、依頼を登録・更新して閉じる。
        /// </summary>
        private void regist()
        {
            if (header.IRAI_STATUS == "0" && warningPageNum >= 0)
            {
                int pages = header.COPY_NUM_A1 + header.COPY_NUM_A2 + header.COPY_NUM_A3 + header.COPY_NUM_A4;
                if (pages >= warningPageNum && DMSMessageBox.ShowMessage("QP0015", pages.ToString()) != DialogResult.Yes) return;
            }
            fnc.deleteBlankZubanRows(meisai);
            fnc.delIndentZubanAllRow(meisai);
            try
            {
                if (header.IRAI_STATUS == "0")
                {
                    header.HAKKO_NAME = DrawingManagementCommon.Data.UserInfo.GetInstance().UserName;
                    header.HAIFUSAKI = Txt_Tel.Text;
                    header.FUTAN_CODE = Txt_HutanCode.Text;
                    header.SAKUBAN = Txt_Sakuban.Text;
                }
                fnc.checkInput(Spr_Detail.ActiveSheet, colIdxList, meisai, futanCodeList, header);
                header.PRODUCT_KBN_ID = Cmb_ProductKbn.SelectedValue.ToString();
                header.PRODUCT_KBN_VALUE = Cmb_ProductKbn.Text;

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.SinseiTourokuParking;
                    req.ProcName = DmsLanguage.GetText(LabelId.Lbl_Toroku);
                    req.ProcId = ProcDefine.FORM_OPEN_UPDATE;
                    req.SetParams(JSON_REQ.CopyRequestHeaderInfo.ToString(), header);
                    req.SetParams(JSON_REQ.CopyRequestMeisaiList.ToString(), meisai);
                    req.SetParams(JSON_REQ.ProcType.ToString(), (_recordId_CopyRequest.Length == 0 ? REQUEST_PROC_TYPE.REGIST : REQUEST_PROC_TYPE.UPDATE).ToString());
                    req.SetParams(JSON_REQ.RecordId_CopyRequest.ToString(), _recordId_CopyRequest);
                    req.SetParams(JSON_REQ.GroupIdList.ToString(), fnc.groupIdList);
                    req.SetParams(JSON_REQ.KomokuIdList.ToString(), fnc.komokuIdList);
                    req.SetParams(JSON_REQ.DataKbn.ToString(), "R");
                    if (!req.DoPostAsync(true).Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return;
                    List<DmsRecordFile> errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                    if (errors.Count > 0)
                    {
                        DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errors);
                        return;
                    }
                    DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.Lbl_Toroku));
                    if (_recordId_CopyRequest.Length == 0)
                    {
                        _recordId_CopyRequest = req.DeserializeObject<string>("CopyIraiRecordId");
                    }
                    else
                    {
                        HaitaRelese(HAITA.COPY_REQUEST, new string[] { _recordId_CopyRequest }, false);
                    }
                    isUpdated = true;
                    Close();
                }
            }
            finally
            {
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());
                else fnc.addIndentZubanAllRow(meisai);
            }
        }
    }
}
