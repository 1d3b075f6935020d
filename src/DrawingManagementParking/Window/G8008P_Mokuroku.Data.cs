/*
 * Turns the parking inventory screen's values into requests to API_G8008 and to the file API.
 * setZokuseiData copies screen fields into row 0 of MokurokuInfo, and setHeaderData copies header
 * fields into row 0 of MokurokuHeader. setMokurokuParams runs both before it attaches the info,
 * header, instruction list and revision list, so saveData and makePDFFile send the current screen
 * state. setSaibanData reads that same row 0 and so depends on setZokuseiData having run. saveData
 * can replace receiveKaiteiNo, which later header rows and requests send back; doCheckInOnly and
 * SearchHinmai each build their own request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Saiban;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 成果物目録作成画面：画面の値を属性・採番パラメータ・目録データにして、登録・PDF 作成・チェックイン・品名検索を API_G8008 に送る
    /// </summary>
    public partial class G8008P_Mokuroku : DmsBaseForm
    {
        #region 属性・採番パラメータ

        /// <summary>
        /// 画面の情報を属性（目録情報 MokurokuInfo の 1 行目、列名は属性の区分 ID）にセット
        /// </summary>
        private void setZokuseiData()
        {
            // The table is created lazily, and a column for every MOKUROKU_INFO member is added if
            // it is missing, so the row writes below never hit an unknown column.
            if (MokurokuInfo == null)
            {
                MokurokuInfo = new DataTable();
            }
            foreach (MOKUROKU_INFO column in Enum.GetValues(typeof(MOKUROKU_INFO)))
            {
                if (!MokurokuInfo.Columns.Contains(column.ToString()))
                {
                    MokurokuInfo.Columns.Add(column.ToString());
                }
            }
            // Only row 0 is ever read or written; any further rows are left untouched.
            if (MokurokuInfo.Rows.Count == 0)
            {
                MokurokuInfo.Rows.Add(MokurokuInfo.NewRow());
            }

            DataRow row = MokurokuInfo.Rows[0];
            row[MOKUROKU_INFO.KANRIBANGOU.ToString()] = Txt_KanriBangou.Text;
            // Only the job number is upper-cased, so "ab12" is stored as "AB12"; the dates are
            // stored as the controls' display text.
            row[MOKUROKU_INFO.JOB_NO.ToString()] = Txt_Sakuban.Text.ToUpper();
            row[MOKUROKU_INFO.BUKKEN_NAME.ToString()] = Txt_BukkenNm.Text;
            row[MOKUROKU_INFO.MODEL.ToString()] = Txt_Katashiki.Text;
            row[MOKUROKU_INFO.KOJINAME.ToString()] = Txt_KojiNm.Text;
            row[MOKUROKU_INFO.KOJIYMD.ToString()] = Date_KojiYmd.Text;
            row[MOKUROKU_INFO.KAISHUNAME.ToString()] = Txt_KaishuNm.Text;
            row[MOKUROKU_INFO.KAISHUYMD.ToString()] = Date_KaishuYmd.Text;
        }

        /// <summary>
        /// 画面の情報（setZokuseiData で属性にした値）を採番時のパラメータ SaibanZokuseiList にセット。
        /// 目録の属性（区分 ID → 属性項目）ごとに、同じ属性グループ・属性項目の値を書き換える（無ければ加える）。
        /// </summary>
        private void setSaibanData()
        {
            // The list is created even when zokuseiKomokuList is null, so callers get an empty
            // list rather than null.
            if (SaibanZokuseiList == null)
            {
                SaibanZokuseiList = new List<DmsSaibanItem.ZokuseiValue>();
            }
            if (zokuseiKomokuList == null)
            {
                return;
            }

            // Needs setZokuseiData to have run: a null MokurokuInfo or an empty Rows collection
            // throws here.
            DataRow info = MokurokuInfo.Rows[0];
            foreach (KeyValuePair<string, ZokuseiKomoku> pair in zokuseiKomokuList)
            {
                // Attribute keys with no matching info column are skipped silently.
                if (!info.Table.Columns.Contains(pair.Key))
                {
                    continue;
                }
                string value = info[pair.Key].ToString();
                // Entries are matched on both group ID and item ID and overwritten in place, so
                // repeated calls do not add duplicates; if two keys map to the same pair, the
                // later key's value wins.
                DmsSaibanItem.ZokuseiValue target = SaibanZokuseiList.Find(v =>
                    v.ZOKUSEI_GROUP_ID == pair.Value.ZOKUSEI_GROUP_ID && v.ZOKUSEI_KOMOKU_ID == pair.Value.ZOKUSEI_KOMOKU_ID);
                if (target == null)
                {
                    target = new DmsSaibanItem.ZokuseiValue
                    {
                        ZOKUSEI_GROUP_ID = pair.Value.ZOKUSEI_GROUP_ID,
                        ZOKUSEI_KOMOKU_ID = pair.Value.ZOKUSEI_KOMOKU_ID,
                    };
                    SaibanZokuseiList.Add(target);
                }
                target.ZOKUSEI_VALUE = value;
            }
        }

        #endregion

        #region 登録・PDF・チェックイン

        /// <summary>
        /// 画面の目録ヘッダー（受結書・施工・機械・電気・建築・取扱説明書の管理番号と備考、特記事項）を MokurokuHeader の 1 行目に移す
        /// </summary>
        private void setHeaderData()
        {
            // Unlike MokurokuInfo, MokurokuHeader is not created here and must already hold a row.
            DataRow header = MokurokuHeader.Rows[0];
            // The record ID and revision come from the received values, not from controls; the
            // revision may already have been replaced by saveData.
            setValue(header, TBW_MOKUROKU_HEADER.RECORD_ID, receiveRecordId);
            setValue(header, TBW_MOKUROKU_HEADER.KAITEI_NO, receiveKaiteiNo);
            setValue(header, TBW_MOKUROKU_HEADER.MOKUROKU_NO, Lbl_MokurokuNo.Text);
            setValue(header, TBW_MOKUROKU_HEADER.JUKETSU_BIKO, Txt_JuketuBiko.Text);
            setValue(header, TBW_MOKUROKU_HEADER.SEKO_KANRI_NO, Txt_SekoKanriNo.Text);
            setValue(header, TBW_MOKUROKU_HEADER.SEKO_BIKO, Txt_SekoBiko.Text);
            setValue(header, TBW_MOKUROKU_HEADER.KIKAI_KANRI_NO, Txt_KikaiKanriNo.Text);
            setValue(header, TBW_MOKUROKU_HEADER.KIKAI_BIKO, Txt_KikaiBiko.Text);
            setValue(header, TBW_MOKUROKU_HEADER.DENKI_KANRI_NO, Txt_DenkiKanriNo.Text);
            setValue(header, TBW_MOKUROKU_HEADER.DENKI_BIKO, Txt_DenkiBiko.Text);
            setValue(header, TBW_MOKUROKU_HEADER.KENCHIKU_KANRI_NO, Txt_KenchikuKanriNo.Text);
            setValue(header, TBW_MOKUROKU_HEADER.KENCHIKU_BIKO, Txt_KenchikuBiko.Text);
            setValue(header, TBW_MOKUROKU_HEADER.MANUAL_KANRI_NO, Txt_ManualKanriNo.Text);
            setValue(header, TBW_MOKUROKU_HEADER.TOKKI_JIKO, Txt_Tokki.Text);
        }

        /// <summary>行に値を入れる（列が無ければ加える）</summary>
        private static void setValue(DataRow row, Enum column, string value)
        {
            // Columns are added on demand with DataColumn's default string type, and a null value
            // is stored as an empty string.
            if (!row.Table.Columns.Contains(column.ToString()))
            {
                row.Table.Columns.Add(column.ToString());
            }
            row[column.ToString()] = value ?? "";
        }

        /// <summary>
        /// 目録の内容（属性・ヘッダー・指示書一覧・改訂一覧）を要求に載せる
        /// </summary>
        private void setMokurokuParams(DmsWebRequest req)
        {
            // Both tables are refilled from the screen before they are attached to the request.
            setZokuseiData();
            setHeaderData();
            req.SetParams(JSON_REQ.RecordId, receiveRecordId);
            req.SetParams(JSON_REQ.KaiteiNo, receiveKaiteiNo);
            req.SetParams(JSON_REQ.MokurokuInfo, MokurokuInfo);
            req.SetParams(JSON_REQ.MokurokuHeader, MokurokuHeader);
            // Uses the grid's bound table when there is one and falls back to the held table when
            // DataSource is null.
            req.SetParams(JSON_REQ.MokurokuMeisai, (DataTable)Spr_ShijisyoList.DataSource ?? MokurokuMeisai);
            req.SetParams(JSON_REQ.MokurokuKaitei, (DataTable)Spr_Kaitei.DataSource ?? MokurokuKaitei);
        }

        /// <summary>
        /// 目録を登録し、関連ファイルをアップロードする
        /// </summary>
        /// <param name="isCheckIn">true: 続けてチェックインする登録</param>
        /// <returns>登録できたとき true</returns>
        private bool saveData(bool isCheckIn)
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.API_G8008;
                req.ProcId = ProcDefine.UPDATE;
                setMokurokuParams(req);
                // The check-in flag travels as the string "1" or "0".
                req.SetParams(JSON_REQ.IsCheckIn, isCheckIn ? "1" : "0");
                // Any response message ID counts as failure, even when the post itself succeeds;
                // .Result blocks until the call finishes.
                if (!req.DoPostAsync(true).Result || !string.IsNullOrWhiteSpace(req.ResMessageId))
                {
                    return false;
                }
                string kaiteiNo = req.DeserializeObject<string>(JSON_RES.KaiteiNo);
                // The revision is only replaced when the server returns a non-empty value.
                if (!string.IsNullOrEmpty(kaiteiNo))
                {
                    receiveKaiteiNo = kaiteiNo;
                }
                // 関連ファイルのアップロード（呼び出し元は続けて一覧を読み直す）
                return ucUploadAddedFiles.Upload();
            }
        }

        /// <summary>
        /// 目録の PDF をサーバーで作り、一時フォルダに保存する（保存先は pathOut）
        /// </summary>
        /// <param name="isPreview">true: プレビュー用（一時ファイル名）、false: チェックインするメインファイル（目録番号の名前）</param>
        /// <returns>作れたとき true</returns>
        private bool makePDFFile(bool isPreview)
        {
            // Files go under a per-form subfolder of the user's temp folder.
            string dir = Path.Combine(Path.GetTempPath(), Name);
            // With number "M001", a preview is TEMPORARY_FILE_NAME + "M001_" + a 14-digit
            // timestamp + PDF, and the main file is "M001" + PDF; a blank number falls back to the
            // record ID.
            string baseName = string.IsNullOrWhiteSpace(Lbl_MokurokuNo.Text) ? receiveRecordId : Lbl_MokurokuNo.Text;
            string fileName = isPreview
                ? TEMPORARY_FILE_NAME + baseName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + PDF
                : baseName + PDF;

            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.API_G8008;
                req.ProcId = ProcDefine.P_ShijishoConvertToPdf;
                setMokurokuParams(req);
                req.SetParams(JSON_REQ.FileName, fileName);
                if (!req.DoDownload(dir, fileName, true, false).Result)
                {
                    return false;
                }
                // pathOut uses the name the download reports, which can differ from fileName; on
                // failure pathOut keeps its old value.
                pathOut = Path.Combine(dir, req.DownloadFileName);
                return true;
            }
        }

        /// <summary>
        /// チェックインのみ（ファイルはアップロード済み）：編集中を解除し、目録を読み直す
        /// </summary>
        private void doCheckInOnly(string[] recordIds)
        {
            // Declared outside the using so the list is still available after the request is
            // disposed.
            List<DmsRecordFile> errors;
            using (DmsWebRequest req = DmsRecordFile.NewRequest(this))
            {
                req.WebAPI = WebAPIDefine.DmsFile;
                req.SetParams("ProcType", DmsCommand.PROC_CHECKIN);
                req.SetParams("RECORD_ID_LIST", DmsCommand.DelDupOrBlank(recordIds));
                // Returns without rebuilding when the post fails or IsCanContinuWithoutError
                // rejects the message ID.
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return;
                }
                // A missing ErrorRecords entry is treated as no errors.
                errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords") ?? new List<DmsRecordFile>();
            }
            // Any per-record error is shown and the screen is left as it was.
            if (errors.Count > 0)
            {
                DmsCommand.ShowError(errors, true, LabelId.Checkin);
                return;
            }

            // チェックイン後の状態（書込み可否など）で画面を作り直す
            setCustomControls();
            // Rebuilds in order: custom controls, both grids, the other controls, the upload
            // control, then the data reload.
            initSpread(LIST_TYPE.KAITEI);
            initSpread(LIST_TYPE.SHIJISYO);
            initControl();
            // Passes true to DispEditable unless WritableFlg is "1".
            ucUploadAddedFiles.DispEditable(WritableFlg != "1");
            setData();
        }

        #endregion

        #region 品名検索

        /// <summary>
        /// 管理番号から図書の名称とレコード ID を引く（見つからなければどちらも空）
        /// </summary>
        /// <param name="kanriNo">管理番号</param>
        /// <param name="isMessage">true: 見つからないときのメッセージを表示する</param>
        /// <param name="hinmei">名称</param>
        /// <param name="recordId">レコード ID</param>
        private void SearchHinmai(string kanriNo, bool isMessage, out string hinmei, out string recordId)
        {
            // Both outputs are cleared first, so every early return leaves them empty.
            hinmei = "";
            recordId = "";
            // A null or whitespace number returns without sending a request.
            if (string.IsNullOrWhiteSpace(kanriNo))
            {
                return;
            }

            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.API_G8008;
                req.ProcId = ProcDefine.Search;
                // Surrounding spaces are trimmed, so " K-01 " is sent as "K-01".
                req.SetParams(JSON_REQ.KanriNo, kanriNo.Trim());
                // isMessage is handed to DoPostAsync, and any response message ID is treated as
                // not found.
                if (!req.DoPostAsync(isMessage).Result || !string.IsNullOrWhiteSpace(req.ResMessageId))
                {
                    return;
                }
                // Null values from the response become empty strings.
                hinmei = req.DeserializeObject<string>(JSON_RES.Hinmei) ?? "";
                recordId = req.DeserializeObject<string>(JSON_RES.RecordId) ?? "";
            }
        }

        #endregion
    }
}
