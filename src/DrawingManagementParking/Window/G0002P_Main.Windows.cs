using System.Collections.Generic;
using System.Linq;
using DrawingManagement.Common;
using DrawingManagement.Window;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Lang;
using DrawingManagementParking.Common;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// メイン画面：他の画面から呼ばれる、プロパティ画面の開き方・重複の確認・パーキングデータの判定・表示の更新
    /// </summary>
    public partial class G0002P_Main
    {
        /// <summary>
        /// プロパティ画面（インスタンス）を開く（正展開・逆展開の画面から）
        /// </summary>
        /// <param name="frm">開くプロパティ画面</param>
        public void OpenG0004(G0004_Property frm)
        {
            string[] recordIds = this.CheckPropertiesDuplications(frm._recordIdList ?? new string[0]);
            if (recordIds.Length == 0)
            {
                // すべて開いているプロパティ画面にある（その画面を前に出した）
                frm.Dispose();
                return;
            }
            frm._recordIdList = recordIds;

            if (frm.IsErrorAdobeReader)
            {
                DMSMessageBox.ShowMessage("E0108");
                frm.Dispose();
                return;
            }
            if (frm.PreCheckFile())
            {
                frm.RequestLoadData();
            }
            if (frm.isShow)
            {
                frm.ShowForm(this, false);
                return;
            }
            if (frm.PreErrorList != null && frm.PreErrorList.Count > 0)
            {
                DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText(LabelId.LBLPDF), frm.PreErrorList);
            }
            frm.Dispose();
        }

        /// <summary>
        /// 既にプロパティ画面で開いているレコードを除く。開いている画面は前に出す。
        /// </summary>
        /// <param name="recordIds">開こうとするレコードID</param>
        /// <returns>まだどのプロパティ画面でも開いていないレコードID</returns>
        public string[] CheckPropertiesDuplications(string[] recordIds)
        {
            var rest = new List<string>(recordIds);
            foreach (var child in this.ChildWindows.OfType<G0004_Property>().ToList())
            {
                if (child.IsDisposed || child._recordIdList == null)
                {
                    continue;
                }
                if (rest.RemoveAll(id => child._recordIdList.Contains(id)) > 0)
                {
                    DmsCommand.ActivateForm(child);
                }
            }
            return rest.ToArray();
        }

        /// <summary>
        /// パーキングのデータ（データ区分 K / R）が含まれるか
        /// </summary>
        /// <param name="recordIds">対象レコードID</param>
        /// <returns>true:含まれる</returns>
        public bool isContainsParking(string[] recordIds)
        {
            return ((DmsCommandParking)DmsCommand.GetInstance()).GetContainsParkingData(this, recordIds);
        }

        /// <summary>
        /// フォルダの表示を更新する（他の画面で登録した後）
        /// </summary>
        /// <param name="folderType">更新するフォルダの種類</param>
        public void Refresh(DmsCommonConstValue.FOLDER_TYPE folderType)
        {
            this.Refresh(new List<DmsCommonConstValue.FOLDER_TYPE> { folderType });
        }

        /// <summary>
        /// フォルダの表示を更新する（空の一覧はすべてのフォルダ）。
        /// このメイン画面はフォルダの一覧を持たないため、画面を描き直す。
        /// </summary>
        /// <param name="folderTypes">更新するフォルダの種類</param>
        public void Refresh(List<DmsCommonConstValue.FOLDER_TYPE> folderTypes)
        {
            base.Refresh();
        }
    }
}
