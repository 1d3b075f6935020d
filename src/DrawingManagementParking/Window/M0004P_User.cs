/*
 * Subclasses M0004_User to edit users, groups, roles and per-screen role access, and adds a
 * print-control column, a policy dialog button and a checkbox that shows only users with a role.
 * Load and the reload after a declined close both fetch every list through a single WEBAPI_111
 * SELECT. The receive* tables are kept as the server baseline, while the grid, the group tree and
 * the editing role tables hold the working copies. Dialogs and grid clicks mark rows with the
 * ADD_USER, IS_DEL, ADD_GROUP and DEL_GROUP flag columns and set isChange. Btn_Regist_Click diffs
 * the working data against the baselines and posts all changes in one REGIST request.
 */
using DrawingManagement.Window;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Data;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Lang = DrawingManagementCommon.Lang;

namespace DrawingManagementParking.Window
{
    public partial class M0004P_User : M0004_User
    {
        /// <summary>ユーザー設定レスポンス列定義プロパティ</summary>
        protected enum RES_PARAMS : int
        {
            /// <summary>印刷設定APIパラメータ名</summary>
            UserPrint
        }

        /// <summary>ユーザー一覧APIレスポンス列定義プロパティ（駐車場用追加分）</summary>
        protected enum LOAD_RES_PARAMS_P : int
        {
            /// <summary>印刷管理リストのAPIレスポンスパラメータ</summary>
            PrintControlList
        }

        /// <summary>
        /// Each row holds four entries: a label key or literal header, the bound data column, the
        /// width in pixels, and a visible flag of "1" or "0". initSpread_User makes row i grid
        /// column i, and Spr_User_ButtonClicked reads this array with e.Column, so the row order is
        /// the column order. Column 0 is the running number that JugdeVisible rewrites. Two rows
        /// share the Del label: the hidden withdrawal flag, and the visible DEL_FLG_DISP checkbox
        /// that the user clicks.
        /// </summary>
        public string[,] listConfAry_User = {
                {"項番","KOBAN","40","1"},
                {Lang.LabelId.UserId.ToString(),Const.TBM_USER.USER_ID.ToString(),"100","1"},
                {Lang.LabelId.UserName.ToString(),Const.TBM_USER.USER_NAME.ToString(),"120","1"},
                {Lang.LabelId.Mail.ToString(),Const.TBM_USER.MAIL_ADDRESS.ToString(),"0","0"},
                {Lang.LabelId.Note.ToString(),Const.TBM_USER.NOTE.ToString(),"120","1"},
                {Lang.LabelId.Admin.ToString(),Const.TBM_USER.IS_ADMIN.ToString(),"50","1"},
                {Lang.LabelId.Print.ToString(),Const.TBM_USER_PRINT.PRINT_CONTROL_ID.ToString(),"80","1"},
                {Lang.LabelId.Roll.ToString(),Const.TBM_ROLL.ROLL_NAME.ToString(),"120","1"},
                {Lang.LabelId.Group.ToString(),Const.TBM_USER_GROUP.USER_GROUP_NAME.ToString(),"120","1"},
                {Lang.LabelId.Del.ToString(),Const.COMMON.COMMON_WITHDRAWAL_DEL_FLG.ToString(),"50","0"},
                {Lang.LabelId.Del.ToString(),"DEL_FLG_DISP","50","1"},
                {"ロールID",Const.TBM_USER.ROLL_ID.ToString(),"10","0"},
                {"パスワード",Const.TBM_USER.PASSWORD.ToString(),"10","0"},
                {"初期パスワード","INIT_PASSWORD","10","0"},
                {Lang.LabelId.System.ToString(),Const.TBM_USER.IS_SYSTEM_ADMIN.ToString(),"110","1"},
                {Lang.LabelId.PSystem.ToString(),Const.TBM_USER_P.IS_SYSTEM_ADMIN.ToString(),"110","1"},
                {Lang.LabelId.LastLoginDate.ToString(),"LAST_LOGIN_DATE_DISP","120","1"},
                {Lang.LabelId.PKakuTyu.ToString(),Const.TBM_USER_P.IS_OCCUPIED.ToString(),"50","0"},
                {"所属ID",Const.TBM_USER_MEMBER.USER_GROUP_ID.ToString(),"50","0"},
                {"追加ID",COLUMNS_USER.ADD_GROUP.ToString(),"50","0"},
                {"削除ID",COLUMNS_USER.DEL_GROUP.ToString(),"50","0"},
                {"今のID",COLUMNS_USER.NOW_GROUP.ToString(),"50","0"},
            {"ユーザ追加",COLUMNS_USER.ADD_USER.ToString(),"50","0"},
            {"ユーザ削除",COLUMNS_USER.IS_DEL.ToString(),"50","0" } };

        /// <summary>項目名の列名</summary>
        private const string KOMOKU_NAME = "KOMOKU_NAME";

        /// <summary>印刷管理リスト</summary>
        private DataTable receivePrintControlList = new();

        /// <summary>権限割当変更用</summary>
        private bool isRollSort = false;

        #region コンストラクタ
        /// <summary>
        /// Parameterless constructor. The base M0004_User constructor runs before the body.
        /// </summary>
        public M0004P_User()
        {
            // Builds the grid key maps, hooks Spr_User's ButtonClicked and ComboSelChange, and
            // creates Btn_Policy and Chk_roleConfiguredOnly. These two controls are placed into
            // their flow layouts at load time.
            InitializeComponent();
        }
        #endregion

        #region 画面ロード
        /// <summary>
        /// Prepares the layout first, then decides read-only mode, then loads all data. The
        /// control-state calls at the end depend on isReadOnly and on the loaded tables.
        /// </summary>
        protected override async void M0004_User_Load(object sender, EventArgs e)
        {
            try
            {
                // Reset before the access and lock checks below, which can only turn it back to
                // true.
                isReadOnly = false;
                Spr_User.UseOutputCsv = true;
                Spr_User.UseClipboardCopy = true;
                Spr_User.UseOutputExcel = true;
                Chk_outputAllMember.Text = DmsLanguage.GetText(LabelId.AllMember.ToString());
                Chk_outputWithDelUser.Text = DmsLanguage.GetText(LabelId.IncludeDel.ToString());
                // A flow break after Btn_DelUser makes Btn_Policy, added next, start on a new row
                // of Lay_UserButton.
                Lay_UserButton.SetFlowBreak(Btn_DelUser, true);
                Lay_UserButton.Controls.Add(Btn_Policy);
                Btn_Policy.Text = DmsLanguage.GetText(LabelId.Policy.ToString());
                // Same technique, so the role checkbox starts a new row in Lay_output below
                // Chk_outputWithDelUser.
                Lay_output.SetFlowBreak(Chk_outputWithDelUser, true);
                Lay_output.Controls.Add(Chk_roleConfiguredOnly);
                Chk_roleConfiguredOnly.Text = DmsLanguage.GetText(LabelId.RoleConfiguredOnly.ToString());
                // Read-only access skips HaitaLock entirely. Otherwise the lock is requested for
                // this screen's GamenId, and the form becomes read-only when isHaitaEditable
                // reports false.
                if (isAccessReadOnly())
                {
                    isReadOnly = true;
                }
                else
                {
                    HaitaLock(Lock.HAITA.MAIN, [GamenId.ToString()], true);
                    if (!isHaitaEditable())
                    {//ブロックなし
                        isReadOnly = true;
                    }
                }
                using DmsWebRequest req = new(this)
                {
                    ProcId = ProcDefine.SELECT,
                    WebAPI = WebAPIDefine.WEBAPI_111,
                };
                // The LoadData parameter "LOAD_USERGROUP" selects which data set the SELECT call
                // returns. The close-time reload sends the same value.
                req.SetParams(LOAD_REQ_PARAMS.LoadData.ToString(), "LOAD_USERGROUP");
                bool res = await req.DoPostAsync(true);
                if (res)
                {
                    // A non-continuable message closes the form and returns at once, so no control
                    // setup runs.
                    if (!DmsMessage.IsCanContinu(req.ResMessageId))
                    {
                        Close();
                        return;
                    }
                    // Each list is read from the response by its parameter name. The print-control
                    // list uses the parking-only LOAD_RES_PARAMS_P key. The role and function
                    // lists stay local because they are needed only to build the editing role
                    // tables.
                    receiveGroupList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.GroupList.ToString());
                    receiveUserList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.UserList.ToString());
                    DataTable receiveRollList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.RollList.ToString());
                    receivePrintControlList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS_P.PrintControlList.ToString());
                    receiveAccessList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.AccessList.ToString());
                    DataTable receiveFunctionList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.FunctionList.ToString());
                    receiveRollPgList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.RollPgList.ToString());
                    // initForm gets a copy, so whatever it does to its table leaves
                    // receiveGroupList unchanged. Btn_Regist_Click compares the tree against that
                    // unchanged baseline.
                    initForm(receiveGroupList.Copy());
                    MakeEditRollData(receiveFunctionList, receiveRollList, receiveRollPgList, receiveAccessList);
                    // Every loaded user ID goes into userIdList. Both user dialogs receive this
                    // list as AllUserId.
                    foreach (DataRow dr in receiveUserList.Rows)
                    {
                        userIdList.Add(dr[Const.TBM_USER.USER_ID.ToString()].ToString());
                    }
                    // Applies the base visibility rules, then this class's role filter and row
                    // numbering, to the newly bound grid.
                    JugdeVisible();
                }
                else
                {
                    // This failure path doesn't return, unlike the message check above, so the
                    // control-state calls below still run.
                    Close();
                }
                // Read-only disables every control. Otherwise setEnabledControl runs, and
                // setButtonControl follows in both cases.
                if (isReadOnly)
                {
                    setAllDisableControl();
                }
                else
                {
                    setEnabledControl();
                }
                setButtonControl();
            }
            catch (Exception ex)
            {
                // Any exception is sent with the current user ID and form name. The handler is
                // async void, so nothing else would observe it.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region フォーム閉じる
        /// <summary>
        /// When there are unsaved edits, the close is cancelled and, after confirmation, the form's
        /// data is rebuilt from the server. The form stays open showing fresh data; the user must
        /// close again to leave.
        /// </summary>
        protected override async void M0004_User_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (isChange)
                {
                    // Must be set before the first await. The handler is async void, so the caller
                    // reads e.Cancel as soon as the handler yields.
                    e.Cancel = true;
                    // Any answer other than Yes keeps the form open with the edits intact, because
                    // Cancel is already true.
                    if (DialogResult.Yes != DMSMessageBox.ShowMessage("Q0008"))
                    {
                        return;
                    }
                    isChange = false;
                    SetCSVControlEnable();
                    using (DmsWebRequest req = new(this)
                    {
                        ProcId = ProcDefine.SELECT,
                        WebAPI = WebAPIDefine.WEBAPI_111,
                    })
                    {
                        req.SetParams(LOAD_REQ_PARAMS.LoadData.ToString(), "LOAD_USERGROUP");
                        bool res = await req.DoPostAsync(true);
                        if (res)
                        {
                            // A non-continuable message leaves the form open without reloading and
                            // also skips the filter click below.
                            if (!DmsMessage.IsCanContinu(req.ResMessageId))
                            {
                                return;
                            }
                            // Only an empty message ID rebuilds the form. A continuable message ID
                            // skips the rebuild but still reaches Btn_Filter.PerformClick.
                            if (string.IsNullOrWhiteSpace(req.ResMessageId))
                            {
                                // formClosingFlg is true while the tables and tree are rebuilt and
                                // is set back to false afterward.
                                formClosingFlg = true;
                                // Editing role tables, known IDs, pending group deletions and tree
                                // nodes are all reset. Left-over state from the discarded session
                                // would otherwise leak into the rebuilt form.
                                editingRollList = new();
                                editingRollPgList = new();
                                userIdList = [];
                                delGroupIdList = [];
                                Tree_Group.Nodes.Clear();
                                receiveGroupList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.GroupList.ToString());
                                receiveUserList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.UserList.ToString());
                                DataTable receiveRollList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.RollList.ToString());
                                receivePrintControlList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS_P.PrintControlList.ToString());
                                receiveAccessList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.AccessList.ToString());
                                DataTable receiveFunctionList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.FunctionList.ToString());
                                receiveRollPgList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.RollPgList.ToString());
                                // Same rebuild sequence as at load: initForm gets a baseline copy,
                                // then the editing role tables are built and userIdList is
                                // refilled.
                                initForm(receiveGroupList.Copy());
                                MakeEditRollData(receiveFunctionList, receiveRollList, receiveRollPgList, receiveAccessList);
                                foreach (DataRow dr in receiveUserList.Rows)
                                {
                                    userIdList.Add(dr[Const.TBM_USER.USER_ID.ToString()].ToString());
                                }
                                formClosingFlg = false;
                                if (isReadOnly)
                                {
                                    setAllDisableControl();
                                }
                                else
                                {
                                    setEnabledControl();
                                }
                                setButtonControl();
                            }
                        }
                    }
                    // Reapplies the current filter to the grid. This runs whether or not the
                    // rebuild happened.
                    Btn_Filter.PerformClick();
                }
                // Reached both when there were no changes and after the reload path. In the reload
                // path the close itself stays cancelled.
                formClosingFlg = true;
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region 権限設定ボタン押下
        /// <summary>
        /// Opens the role editor on the working role and access data. When the editor returns a
        /// table, that table replaces the editing role data, and role renames are pushed into the
        /// user grid.
        /// </summary>
        protected override async void btn_RollConfig_Click(object sender, EventArgs e)
        {
            try
            {
                // The editor receives the grid's bound table and the access list along with the
                // current role and access rows.
                M0004P_Roll f = new(editingRollPgList, (DataTable)Spr_User.DataSource, receiveAccessList)
                {
                    isReadOnly = isReadOnly
                };
                f.ShowDialogForm(this);
                DataTable newData = f.EditedRollPgList;
                // A null EditedRollPgList means nothing was accepted, so no state changes and
                // isChange stays as it was.
                if (newData != null)
                {
                    // A copy is stored so later edits here don't alter the dialog's table.
                    editingRollPgList = newData.Copy();
                    // Clear keeps the column schema, so NewRow below still has the ROLL_ID,
                    // ROLL_NAME and the three flag columns.
                    editingRollList.Clear();
                    // editingRollList is rebuilt from the role rows and keeps only the ID, name
                    // and add/mod/del flags. Btn_Regist_Click reads those to build addRoll,
                    // modRoll and delRoll.
                    foreach (DataRow dr in editingRollPgList.Rows)
                    {
                        DataRow newRow = editingRollList.NewRow();
                        newRow[Const.TBM_ROLL.ROLL_ID.ToString()] = dr[Const.TBM_ROLL.ROLL_ID.ToString()];
                        newRow[Const.TBM_ROLL.ROLL_NAME.ToString()] = dr[Const.TBM_ROLL.ROLL_NAME.ToString()];
                        newRow[COLUMNS_ROLLPG.IS_ADD.ToString()] = dr[COLUMNS_ROLLPG.IS_ADD.ToString()];
                        newRow[COLUMNS_ROLLPG.IS_MOD.ToString()] = dr[COLUMNS_ROLLPG.IS_MOD.ToString()];
                        newRow[COLUMNS_ROLLPG.IS_DEL.ToString()] = dr[COLUMNS_ROLLPG.IS_DEL.ToString()];
                        editingRollList.Rows.Add(newRow);
                    }
                    // Rows with IS_MOD "1" are roles whose data changed. Their names must be
                    // copied onto users already showing them.
                    DataRow[] modRollRows = editingRollPgList.Select(COLUMNS_ROLLPG.IS_MOD.ToString() + " = '1'");
                    if (modRollRows.Length > 0)
                    {
                        foreach (DataRow modRoll in modRollRows)
                        {
                            // Example: role R1 renamed from "A" to "B" with IS_MOD "1" matches
                            // every grid row whose ROLL_ID is R1, and each of those rows then
                            // shows "B" in ROLL_NAME.
                            DataRow[] selUserRows = ((DataTable)Spr_User.DataSource).Select(Const.TBM_ROLL.ROLL_ID.ToString() + " = '" + modRoll[Const.TBM_ROLL.ROLL_ID.ToString()] + "'");
                            foreach (DataRow selUser in selUserRows)
                            {
                                selUser[Const.TBM_ROLL.ROLL_NAME.ToString()] = modRoll[Const.TBM_ROLL.ROLL_NAME.ToString()];
                            }
                        }
                    }
                    // Any accepted editor result counts as a change, even if nothing was modified,
                    // and the CSV controls are refreshed to match.
                    isChange = true;
                    SetCSVControlEnable();
                }
                f.Dispose();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region ユーザ編集ボタン押下
        /// <summary>
        /// Edits the selected user in M0004P_Dialog and writes the result back into the bound row.
        /// A user whose withdrawal flag becomes "1" is also removed from all current groups.
        /// </summary>
        protected override async void Btn_EditUser_Click(object sender, EventArgs e)
        {
            try
            {
                // GetSelection(0) returns null when nothing is selected, and the handler then does
                // nothing.
                CellRange sel = Spr_User.ActiveSheet.GetSelection(0);
                if (sel == null)
                {
                    return;
                }
                // The selection's row index addresses the bound DataTable directly.
                DataRow changeRow = ((DataTable)Spr_User.DataSource).Rows[sel.Row];
                M0004P_Dialog f = new()
                {
                    AllUserId = userIdList,
                    UserRow = changeRow
                };
                // Clone copies only the schema. Roles marked for deletion (IS_DEL "1") are then
                // left out, so the dialog can't assign a role that is about to be removed.
                DataTable dispRollList = editingRollList.Clone();
                foreach (DataRow row in editingRollList.Rows)
                {
                    if ("1".Equals(row[COLUMNS_ROLLPG.IS_DEL.ToString()]))
                    {
                        continue;
                    }
                    dispRollList.ImportRow(row);
                }
                f.RollList = dispRollList;
                f.PrintControlList = receivePrintControlList;
                f.isReadOnly = isReadOnly;
                f.ShowDialogForm(this);
                DataRow dr = f.EditedRow;
                if (dr != null)
                {
                    changeRow.BeginEdit();
                    // The whole row is replaced with the dialog's values. IS_DEL is then derived
                    // from the withdrawal flag: "1" gives "1", and anything else, including "0",
                    // gives an empty string.
                    changeRow.ItemArray = dr.ItemArray;
                    changeRow[COLUMNS_USER.IS_DEL.ToString()] = changeRow[Const.COMMON.COMMON_WITHDRAWAL_DEL_FLG.ToString()].ToString().Equals("1") ? "1" : string.Empty;
                    // A newly deleted user loses every group membership. Tree_Group_AfterSelect is
                    // rerun for the selected node both before and after the memberships are
                    // removed.
                    if (changeRow[COLUMNS_USER.IS_DEL.ToString()].Equals("1"))
                    {
                        Tree_Group_AfterSelect(Tree_Group, new TreeViewEventArgs(Tree_Group.SelectedNode));
                        // NOW_GROUP holds group IDs joined by "-@$!-". For example, "G1-@$!-G2"
                        // yields G1 and G2. RemoveEmptyEntries makes an empty value yield no IDs.
                        string[] nowGroups = changeRow[COLUMNS_USER.NOW_GROUP.ToString()].ToString().Split(new string[] { "-@$!-" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string groupid in nowGroups)
                        {
                            delGroupMember(changeRow, groupid);
                        }
                        refreshNowGroup(changeRow);
                        Tree_Group_AfterSelect(Tree_Group, new TreeViewEventArgs(Tree_Group.SelectedNode));
                    }
                    else
                    {
                        // A user who isn't deleted has their ID added to userIdList if it isn't
                        // already there, so later dialogs see it in AllUserId.
                        if (!userIdList.Contains(dr[Const.TBM_USER.USER_ID.ToString()].ToString()))
                        {
                            userIdList.Add(dr[Const.TBM_USER.USER_ID.ToString()].ToString());
                        }
                    }
                    // EndEdit is called before the table is copied. The copy below then carries
                    // the committed values.
                    changeRow.EndEdit();
                    // The grid is re-bound to a SortKana copy of the table. JugdeVisible then
                    // reapplies visibility and numbering to the new row order.
                    Spr_User.DataSource = SortKana(((DataTable)Spr_User.DataSource).Copy());
                    JugdeVisible();
                    setButtonControl();
                    isChange = true;
                    SetCSVControlEnable();
                }
                f.Dispose();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region 登録ボタン押下
        /// <summary>
        /// Builds twelve change tables (groups, members, users, roles, role access) by comparing
        /// the working data with the baselines. All of them are posted in one REGIST call, and the
        /// form closes only on message I0001.
        /// </summary>
        protected override async void Btn_Regist_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode rootNode = Tree_Group.Nodes[0];
                IDictionary<string, string> rootTag = (IDictionary<string, string>)rootNode.Tag;
                // The root's sort key is seeded with 100000000 before resetSortKey runs over the
                // tree. The SORT_KEY values compared below are the ones it leaves in the node
                // tags.
                rootTag[Const.TBM_USER_GROUP.SORT_KEY.ToString()] = (100000000).ToString();
                resetSortKey(rootNode);

                DataTable addGroup = new();
                addGroup.Columns.Add(Const.TBM_USER_GROUP.USER_GROUP_ID.ToString());
                addGroup.Columns.Add(Const.TBM_USER_GROUP.PARENT_ID.ToString());
                addGroup.Columns.Add(Const.TBM_USER_GROUP.SORT_KEY.ToString());
                addGroup.Columns.Add(Const.TBM_USER_GROUP.USER_GROUP_NAME.ToString());
                DataTable delGroup = new();
                delGroup.Columns.Add(Const.TBM_USER_GROUP.USER_GROUP_ID.ToString());

                // Every tree node is visited, at any depth. Each node's Tag dictionary carries its
                // ID, parent and sort key.
                List<TreeNode> nodes = getAllNodes(Tree_Group.Nodes);
                foreach (var node in nodes)
                {
                    IDictionary<string, string> nodeData = (IDictionary<string, string>)node.Tag;
                    // IDs starting with "NEW_" were created in this session and are sent without
                    // any comparison.
                    if (nodeData[Const.TBM_USER_GROUP.USER_GROUP_ID.ToString()].ToString().StartsWith("NEW_"))
                    {
                        DataRow newRow = addGroup.NewRow();
                        newRow[Const.TBM_USER_GROUP.USER_GROUP_ID.ToString()] = nodeData[Const.TBM_USER_GROUP.USER_GROUP_ID.ToString()];
                        newRow[Const.TBM_USER_GROUP.PARENT_ID.ToString()] = nodeData[Const.TBM_USER_GROUP.PARENT_ID.ToString()];
                        newRow[Const.TBM_USER_GROUP.SORT_KEY.ToString()] = nodeData[Const.TBM_USER_GROUP.SORT_KEY.ToString()];
                        newRow[Const.TBM_USER_GROUP.USER_GROUP_NAME.ToString()] = node.Text;
                        addGroup.Rows.Add(newRow);
                        continue;
                    }
                    string conditions = Const.TBM_USER_GROUP.USER_GROUP_ID.ToString() + " = '" + nodeData[Const.TBM_USER_GROUP.USER_GROUP_ID.ToString()] + "'";
                    DataRow[] selRows = receiveGroupList.Select(conditions);
                    // An existing group is skipped only when its parent, sort key and name all
                    // equal the baseline row. Otherwise it is also sent through addGroup, so
                    // addGroup carries both new and changed groups. A node whose ID isn't in the
                    // baseline and doesn't start with "NEW_" is not sent.
                    if (selRows.Length > 0)
                    {
                        if (nodeData[Const.TBM_USER_GROUP.PARENT_ID.ToString()].ToString().Equals(selRows[0][Const.TBM_USER_GROUP.PARENT_ID.ToString()].ToString())
                            && nodeData[Const.TBM_USER_GROUP.SORT_KEY.ToString()].ToString().Equals(selRows[0][Const.TBM_USER_GROUP.SORT_KEY.ToString()].ToString())
                            && node.Text.Equals(selRows[0][Const.TBM_USER_GROUP.USER_GROUP_NAME.ToString()]))
                        {
                            continue;
                        }
                        DataRow newRow = addGroup.NewRow();
                        newRow[Const.TBM_USER_GROUP.USER_GROUP_ID.ToString()] = nodeData[Const.TBM_USER_GROUP.USER_GROUP_ID.ToString()];
                        newRow[Const.TBM_USER_GROUP.PARENT_ID.ToString()] = nodeData[Const.TBM_USER_GROUP.PARENT_ID.ToString()];
                        newRow[Const.TBM_USER_GROUP.SORT_KEY.ToString()] = nodeData[Const.TBM_USER_GROUP.SORT_KEY.ToString()];
                        newRow[Const.TBM_USER_GROUP.USER_GROUP_NAME.ToString()] = node.Text;
                        addGroup.Rows.Add(newRow);
                    }
                }
                // Groups removed from the tree are not found in the node walk, so they come from
                // delGroupIdList instead.
                foreach (string delGroupId in delGroupIdList)
                {
                    DataRow newRow = delGroup.NewRow();
                    newRow[Const.TBM_USER_GROUP.USER_GROUP_ID.ToString()] = delGroupId;
                    delGroup.Rows.Add(newRow);
                }

                DataTable addMember = new();
                addMember.Columns.Add(Const.TBM_USER_MEMBER.USER_GROUP_ID.ToString());
                addMember.Columns.Add(Const.TBM_USER_MEMBER.USER_ID.ToString());
                DataTable delMember = new();
                delMember.Columns.Add(Const.TBM_USER_MEMBER.USER_GROUP_ID.ToString());
                delMember.Columns.Add(Const.TBM_USER_MEMBER.USER_ID.ToString());
                DataTable addUser = new();
                addUser.Columns.Add(Const.TBM_USER.USER_ID.ToString());
                addUser.Columns.Add(Const.TBM_USER.USER_NAME.ToString());
                addUser.Columns.Add(Const.TBM_USER.PASSWORD.ToString());
                addUser.Columns.Add(Const.TBM_USER.MAIL_ADDRESS.ToString());
                addUser.Columns.Add(Const.TBM_USER.IS_SYSTEM_ADMIN.ToString());
                addUser.Columns.Add(Const.TBM_USER.IS_ADMIN.ToString());
                addUser.Columns.Add(Const.TBM_USER_PRINT.PRINT_CONTROL_ID.ToString());
                addUser.Columns.Add(Const.TBM_USER.ROLL_ID.ToString());
                addUser.Columns.Add(Const.TBM_USER.NOTE.ToString());
                addUser.Columns.Add(Const.COMMON.COMMON_WITHDRAWAL_DEL_FLG.ToString());
                addUser.Columns.Add("INIT_PASSWORD");
                addUser.Columns.Add(Const.TBM_USER_P.IS_SYSTEM_ADMIN.ToString());
                addUser.Columns.Add(Const.TBM_USER_P.MAIL_ADDRESS.ToString());
                addUser.Columns.Add(Const.TBM_USER_P.IS_OCCUPIED.ToString());
                addUser.Columns.Add(Const.TBM_USER_P.PASSWORD.ToString());
                addUser.Columns.Add(Const.TBM_USER_P.OCCUPANCY_LIMIT.ToString());
                addUser.Columns.Add(Const.TBM_USER_P.OCCUPANCY_LIMIT_USED.ToString());
                DataTable delUser = new();
                delUser.Columns.Add(Const.TBM_USER.USER_ID.ToString());
                // Iterates the bound table itself, so rows hidden by filters are included as well.
                foreach (DataRow userRow in ((DataTable)Spr_User.DataSource).Rows)
                {
                    // Each ID in ADD_GROUP becomes one addMember row. For example, user U1 with
                    // "G1-@$!-G2" gives (G1, U1) and (G2, U1). DEL_GROUP is expanded the same way
                    // into delMember.
                    if (!string.IsNullOrWhiteSpace(userRow[COLUMNS_USER.ADD_GROUP.ToString()].ToString()))
                    {
                        string[] groupIds = userRow[COLUMNS_USER.ADD_GROUP.ToString()].ToString().Split(["-@$!-"], StringSplitOptions.RemoveEmptyEntries);
                        foreach (string groupId in groupIds)
                        {
                            DataRow newRow = addMember.NewRow();
                            newRow[Const.TBM_USER_MEMBER.USER_GROUP_ID.ToString()] = groupId;
                            newRow[Const.TBM_USER_MEMBER.USER_ID.ToString()] = userRow[Const.TBM_USER.USER_ID.ToString()];
                            addMember.Rows.Add(newRow);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(userRow[COLUMNS_USER.DEL_GROUP.ToString()].ToString()))
                    {
                        string[] groupIds = userRow[COLUMNS_USER.DEL_GROUP.ToString()].ToString().Split(["-@$!-"], StringSplitOptions.RemoveEmptyEntries);
                        foreach (string groupId in groupIds)
                        {
                            DataRow newRow = delMember.NewRow();
                            newRow[Const.TBM_USER_MEMBER.USER_GROUP_ID.ToString()] = groupId;
                            newRow[Const.TBM_USER_MEMBER.USER_ID.ToString()] = userRow[Const.TBM_USER.USER_ID.ToString()];
                            delMember.Rows.Add(newRow);
                        }
                    }
                    // Any row with a non-blank ADD_USER, whether new or edited in the grid, is
                    // sent in full, including the parking-specific TBM_USER_P columns and the
                    // print-control ID.
                    if (!string.IsNullOrWhiteSpace(userRow[COLUMNS_USER.ADD_USER.ToString()].ToString()))
                    {
                        DataRow newRow = addUser.NewRow();
                        newRow[Const.TBM_USER.USER_ID.ToString()] = userRow[Const.TBM_USER.USER_ID.ToString()];
                        newRow[Const.TBM_USER.USER_NAME.ToString()] = userRow[Const.TBM_USER.USER_NAME.ToString()];
                        newRow[Const.TBM_USER.PASSWORD.ToString()] = userRow[Const.TBM_USER.PASSWORD.ToString()];
                        newRow[Const.TBM_USER.MAIL_ADDRESS.ToString()] = userRow[Const.TBM_USER.MAIL_ADDRESS.ToString()];
                        newRow[Const.TBM_USER.IS_SYSTEM_ADMIN.ToString()] = userRow[Const.TBM_USER.IS_SYSTEM_ADMIN.ToString()];
                        newRow[Const.TBM_USER.IS_ADMIN.ToString()] = userRow[Const.TBM_USER.IS_ADMIN.ToString()];
                        newRow[Const.TBM_USER_PRINT.PRINT_CONTROL_ID.ToString()] = userRow[Const.TBM_USER_PRINT.PRINT_CONTROL_ID.ToString()];
                        newRow[Const.TBM_USER.ROLL_ID.ToString()] = userRow[Const.TBM_USER.ROLL_ID.ToString()];
                        newRow[Const.TBM_USER.NOTE.ToString()] = userRow[Const.TBM_USER.NOTE.ToString()];
                        newRow[Const.COMMON.COMMON_WITHDRAWAL_DEL_FLG.ToString()] = userRow[Const.COMMON.COMMON_WITHDRAWAL_DEL_FLG.ToString()];
                        newRow["INIT_PASSWORD"] = userRow["INIT_PASSWORD"];
                        newRow[Const.TBM_USER_P.IS_SYSTEM_ADMIN.ToString()] = userRow[Const.TBM_USER_P.IS_SYSTEM_ADMIN.ToString()];
                        newRow[Const.TBM_USER_P.MAIL_ADDRESS.ToString()] = userRow[Const.TBM_USER_P.MAIL_ADDRESS.ToString()];
                        newRow[Const.TBM_USER_P.IS_OCCUPIED.ToString()] = userRow[Const.TBM_USER_P.IS_OCCUPIED.ToString()];
                        newRow[Const.TBM_USER_P.PASSWORD.ToString()] = userRow[Const.TBM_USER_P.PASSWORD.ToString()];
                        newRow[Const.TBM_USER_P.OCCUPANCY_LIMIT.ToString()] = userRow[Const.TBM_USER_P.OCCUPANCY_LIMIT.ToString()];
                        newRow[Const.TBM_USER_P.OCCUPANCY_LIMIT_USED.ToString()] = userRow[Const.TBM_USER_P.OCCUPANCY_LIMIT_USED.ToString()];
                        addUser.Rows.Add(newRow);
                    }
                    // A non-blank IS_DEL sends the user ID in delUser. The check is independent of
                    // the ADD_USER check, so one row can appear in both tables.
                    if (!string.IsNullOrWhiteSpace(userRow[COLUMNS_USER.IS_DEL.ToString()].ToString()))
                    {
                        DataRow newRow = delUser.NewRow();
                        newRow[Const.TBM_USER.USER_ID.ToString()] = userRow[Const.TBM_USER.USER_ID.ToString()];
                        delUser.Rows.Add(newRow);
                    }
                }

                DataTable addRoll = new();
                addRoll.Columns.Add(Const.TBM_ROLL.ROLL_ID.ToString());
                addRoll.Columns.Add(Const.TBM_ROLL.ROLL_NAME.ToString());
                DataTable modRoll = new();
                modRoll.Columns.Add(Const.TBM_ROLL.ROLL_ID.ToString());
                modRoll.Columns.Add(Const.TBM_ROLL.ROLL_NAME.ToString());
                DataTable delRoll = new();
                delRoll.Columns.Add(Const.TBM_ROLL.ROLL_ID.ToString());
                // The three flags are checked independently, so a role with more than one flag set
                // to "1" lands in more than one table.
                foreach (DataRow rollRow in editingRollList.Rows)
                {
                    if (rollRow[COLUMNS_ROLLPG.IS_ADD.ToString()].ToString().Equals("1"))
                    {
                        DataRow newRow = addRoll.NewRow();
                        newRow[Const.TBM_ROLL.ROLL_ID.ToString()] = rollRow[Const.TBM_ROLL.ROLL_ID.ToString()];
                        newRow[Const.TBM_ROLL.ROLL_NAME.ToString()] = rollRow[Const.TBM_ROLL.ROLL_NAME.ToString()];
                        addRoll.Rows.Add(newRow);
                    }
                    if (rollRow[COLUMNS_ROLLPG.IS_MOD.ToString()].ToString().Equals("1"))
                    {
                        DataRow newRow = modRoll.NewRow();
                        newRow[Const.TBM_ROLL.ROLL_ID.ToString()] = rollRow[Const.TBM_ROLL.ROLL_ID.ToString()];
                        newRow[Const.TBM_ROLL.ROLL_NAME.ToString()] = rollRow[Const.TBM_ROLL.ROLL_NAME.ToString()];
                        modRoll.Rows.Add(newRow);
                    }
                    if (rollRow[COLUMNS_ROLLPG.IS_DEL.ToString()].ToString().Equals("1"))
                    {
                        DataRow newRow = delRoll.NewRow();
                        newRow[Const.TBM_ROLL.ROLL_ID.ToString()] = rollRow[Const.TBM_ROLL.ROLL_ID.ToString()];
                        delRoll.Rows.Add(newRow);
                    }
                }

                DataTable addRollPg = new();
                addRollPg.Columns.Add(Const.TBM_ROLL_PG.ROLL_ID.ToString());
                addRollPg.Columns.Add(Const.TBM_ROLL_PG.DISP_ID.ToString());
                addRollPg.Columns.Add(Const.TBM_ROLL_PG.ACCESS_KBN.ToString());
                DataTable modRollPg = new();
                modRollPg.Columns.Add(Const.TBM_ROLL_PG.ROLL_ID.ToString());
                modRollPg.Columns.Add(Const.TBM_ROLL_PG.DISP_ID.ToString());
                modRollPg.Columns.Add(Const.TBM_ROLL_PG.ACCESS_KBN.ToString());
                DataTable delRollPg = new();
                delRollPg.Columns.Add(Const.TBM_ROLL_PG.ROLL_ID.ToString());
                // Columns from listConfAry_RollPg.GetLength(0) onward are access columns, one per
                // screen, named by DISP_ID. For example, with 6 fixed columns and 9 in total,
                // columns 6 to 8 each yield one row whose DISP_ID is the column name and whose
                // ACCESS_KBN is the cell value.
                foreach (DataRow rollPgRow in editingRollPgList.Rows)
                {
                    // A new role sends every one of its access columns as additions. The continue
                    // skips the delete and compare steps.
                    if (rollPgRow[COLUMNS_ROLLPG.IS_ADD.ToString()].ToString().Equals("1"))
                    {
                        for (int colIdx = listConfAry_RollPg.GetLength(0); colIdx < editingRollPgList.Columns.Count; colIdx++)
                        {
                            DataRow newRow = addRollPg.NewRow();
                            newRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()] = rollPgRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()];
                            newRow[Const.TBM_ROLL_PG.DISP_ID.ToString()] = editingRollPgList.Columns[colIdx].ColumnName;
                            newRow[Const.TBM_ROLL_PG.ACCESS_KBN.ToString()] = rollPgRow[colIdx];
                            addRollPg.Rows.Add(newRow);
                        }
                        continue;
                    }
                    // A deleted role sends only its role ID, with no rows per screen.
                    if (rollPgRow[COLUMNS_ROLLPG.IS_DEL.ToString()].ToString().Equals("1"))
                    {
                        DataRow newRow = delRollPg.NewRow();
                        newRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()] = rollPgRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()];
                        delRollPg.Rows.Add(newRow);
                        continue;
                    }
                    // For an existing role, each access column is compared with the baseline row
                    // for the same role and screen. A different value becomes a modification, and
                    // a missing baseline row becomes an addition.
                    for (int colIdx = listConfAry_RollPg.GetLength(0); colIdx < editingRollPgList.Columns.Count; colIdx++)
                    {
                        string conditions = Const.TBM_ROLL_PG.ROLL_ID.ToString() + " = '" + rollPgRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()] + "' and "
                            + Const.TBM_ROLL_PG.DISP_ID.ToString() + " = '" + editingRollPgList.Columns[colIdx].ColumnName + "'";
                        DataRow[] selRows = receiveRollPgList.Select(conditions);
                        if (selRows.Length > 0)
                        {
                            if (!rollPgRow[colIdx].ToString().Equals(selRows[0][Const.TBM_ROLL_PG.ACCESS_KBN.ToString()]))
                            {//権限が異なる場合
                                DataRow newRow = modRollPg.NewRow();
                                newRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()] = rollPgRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()];
                                newRow[Const.TBM_ROLL_PG.DISP_ID.ToString()] = editingRollPgList.Columns[colIdx].ColumnName;
                                newRow[Const.TBM_ROLL_PG.ACCESS_KBN.ToString()] = rollPgRow[colIdx];
                                modRollPg.Rows.Add(newRow);
                            }
                        }
                        else
                        {
                            DataRow newRow = addRollPg.NewRow();
                            newRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()] = rollPgRow[Const.TBM_ROLL_PG.ROLL_ID.ToString()];
                            newRow[Const.TBM_ROLL_PG.DISP_ID.ToString()] = editingRollPgList.Columns[colIdx].ColumnName;
                            newRow[Const.TBM_ROLL_PG.ACCESS_KBN.ToString()] = rollPgRow[colIdx];
                            addRollPg.Rows.Add(newRow);
                        }
                    }
                }

                using DmsWebRequest req = new(this)
                {
                    ProcId = ProcDefine.REGIST,
                    WebAPI = WebAPIDefine.WEBAPI_111,
                    ProcName = DmsLanguage.GetText(LabelId.Regist.ToString())
                };
                // The SaveData parameter "SAVE_USERGROUP" travels with all twelve change tables in
                // a single request, even when some of the tables are empty.
                req.SetParams(SAVE_REQ_PARAMS.SaveData.ToString(), "SAVE_USERGROUP");
                req.SetParams(SAVE_REQ_PARAMS.AddGroup.ToString(), addGroup);
                req.SetParams(SAVE_REQ_PARAMS.DelGroup.ToString(), delGroup);
                req.SetParams(SAVE_REQ_PARAMS.AddMember.ToString(), addMember);
                req.SetParams(SAVE_REQ_PARAMS.DelMember.ToString(), delMember);
                req.SetParams(SAVE_REQ_PARAMS.AddUser.ToString(), addUser);
                req.SetParams(SAVE_REQ_PARAMS.DelUser.ToString(), delUser);
                req.SetParams(SAVE_REQ_PARAMS.AddRoll.ToString(), addRoll);
                req.SetParams(SAVE_REQ_PARAMS.ModRoll.ToString(), modRoll);
                req.SetParams(SAVE_REQ_PARAMS.DelRoll.ToString(), delRoll);
                req.SetParams(SAVE_REQ_PARAMS.AddRollPg.ToString(), addRollPg);
                req.SetParams(SAVE_REQ_PARAMS.ModRollPg.ToString(), modRollPg);
                req.SetParams(SAVE_REQ_PARAMS.DelRollPg.ToString(), delRollPg);
                bool res = await req.DoPostAsync(true);
                if (res)
                {
                    // Only I0001 counts as success. The returned UserPrint value is stored in
                    // SystemVariable, and isChange is cleared before Close so that FormClosing
                    // doesn't ask about unsaved changes.
                    if (req.ResMessageId == "I0001")
                    {
                        DrawingManagementParking.Data.SystemVariable.Userprint = req.DeserializeObject<string>(RES_PARAMS.UserPrint.ToString());
                        isChange = false;
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region ユーザ追加ボタン押下
        /// <summary>
        /// Creates a user through M0004P_Dialog. The dialog starts from a detached NewRow of the
        /// bound table, and the accepted row is added to that table before it is re-bound sorted.
        /// </summary>
        protected override async void Btn_AddUser_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable userList = (DataTable)Spr_User.DataSource;
                M0004P_Dialog f = new()
                {
                    AllUserId = userIdList,
                    UserRow = userList.NewRow()
                };
                // Same role filtering as in the edit handler: roles flagged IS_DEL "1" are
                // withheld from the dialog.
                DataTable dispRollList = editingRollList.Clone();
                foreach (DataRow row in editingRollList.Rows)
                {
                    if ("1".Equals(row[COLUMNS_ROLLPG.IS_DEL.ToString()]))
                    {
                        continue;
                    }
                    dispRollList.ImportRow(row);
                }
                f.RollList = dispRollList;
                f.PrintControlList = receivePrintControlList;
                f.isReadOnly = isReadOnly;
                f.ShowDialogForm(this);
                DataRow dr = f.EditedRow;
                if (dr != null)
                {
                    // The row joins the currently bound table first. A sorted copy of that table
                    // is then bound, and JugdeVisible renumbers it.
                    userList.Rows.Add(dr);
                    Spr_User.DataSource = SortKana(userList.Copy());
                    JugdeVisible();
                    // The new ID is recorded after binding, so later dialogs receive it through
                    // AllUserId.
                    userIdList.Add(dr[Const.TBM_USER.USER_ID.ToString()].ToString());
                    isChange = true;
                    SetCSVControlEnable();
                    setButtonControl();
                }
                f.Dispose();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>ポリシー設定ボタン押下</summary>
        private async void Btn_Policy_Click(object sender, EventArgs e)
        {
            try
            {
                // The policy dialog opens modally with the current read-only state. Its result
                // isn't read and isChange isn't touched, so nothing from it goes into the Regist
                // batch.
                M0004P_Policy f = new()
                {
                    isReadOnly = isReadOnly
                };
                f.ShowDialogForm(this);
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region キャンセルボタン押下
        protected override async void Btn_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Closing goes through M0004_User_FormClosing, which prompts when isChange is set.
                Close();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region 役職設定済みのみ表示チェック
        private async void Chk_roleConfiguredOnly_Click(object sender, EventArgs e)
        {
            try
            {
                // The selection is cleared first, so no selected row is left hidden by the filter
                // change below.
                Spr_User.ActiveSheet.ClearSelection();
                // isRollSort is set only here. Once true, every later JugdeVisible call, including
                // the ones after edits, applies the role filter.
                isRollSort = true;
                JugdeVisible();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion
        #region ユーザ一覧 ドロップダウン編集時
        private async void Spr_User_ComboSelChange(object sender, EditorNotifyEventArgs e)
        {
            try
            {
                // initSpread_User gives a combo cell type only to the Print column. A selection
                // there flags the row in ADD_USER so Btn_Regist_Click resends the user.
                DataRow changeRow = ((DataTable)Spr_User.DataSource).Rows[e.Row];
                changeRow[COLUMNS_USER.ADD_USER.ToString()] = "1";
                isChange = true;
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region ユーザ一覧 ボタン押下時
        private async void Spr_User_ButtonClicked(object sender, EditorNotifyEventArgs e)
        {
            try
            {
                // e.Column indexes listConfAry_User directly, because grid columns are built in
                // array order.
                DataRow changeRow = ((DataTable)Spr_User.DataSource).Rows[e.Row];
                if (listConfAry_User[e.Column, 1].Equals("DEL_FLG_DISP"))
                {
                    // Clicking an active user's delete box asks the server to update that user at
                    // once, before any registration. Clicking a deleted user's box restores the
                    // user locally only.
                    string isDelUser = changeRow[COLUMNS_USER.IS_DEL.ToString()].ToString();
                    if (!"1".Equals(isDelUser))
                    {
                        using (DmsWebRequest req = new(this)
                        {
                            ProcId = ProcDefine.UPDATE,
                            WebAPI = WebAPIDefine.WEBAPI_111,
                        })
                        {
                            req.SetParams(Const.TBM_USER.USER_ID.ToString(), changeRow[Const.TBM_USER.USER_ID.ToString()].ToString());
                            // DoPostAsync is called with false here, unlike the load and register
                            // calls, which pass true.
                            bool res = await req.DoPostAsync(false);
                            if (res)
                            {
                                if (req.ResMessageId == "I0001")
                                {
                                    // After the server accepts, the row is flagged deleted and
                                    // withdrawn. Its memberships are then dropped, and the tree,
                                    // grid visibility and buttons are refreshed.
                                    changeRow.BeginEdit();
                                    changeRow[COLUMNS_USER.IS_DEL.ToString()] = "1";
                                    changeRow[Const.COMMON.COMMON_WITHDRAWAL_DEL_FLG.ToString()] = "1";
                                    changeRow.EndEdit();
                                    string[] nowGroups = changeRow[COLUMNS_USER.NOW_GROUP.ToString()].ToString().Split(new string[] { "-@$!-" }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string groupid in nowGroups)
                                    {
                                        delGroupMember(changeRow, groupid);
                                    }
                                    refreshNowGroup(changeRow);
                                    Tree_Group_AfterSelect(Tree_Group, new TreeViewEventArgs(Tree_Group.SelectedNode));
                                    isChange = true;
                                    SetCSVControlEnable();
                                    JugdeVisible();
                                    setButtonControl();
                                }
                                else
                                {//削除できない場合はチェックを戻してエラー
                                    // When the server refuses, a checked box is turned back off. A
                                    // LogicException carrying the server's message ID and
                                    // arguments is then thrown, and the catch below reports it.
                                    if ((bool)Spr_User_Sheet1.ActiveCell.Value)
                                    {
                                        Spr_User_Sheet1.ActiveCell.Value = false;
                                        throw new Stec.Common.Exception.LogicException(req.ResMessageId, req.ResMessageArgs);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Restoring clears IS_DEL, sets the withdrawal flag to "0" and flags
                        // ADD_USER. The user is then resent by Btn_Regist_Click through addUser.
                        changeRow.BeginEdit();
                        changeRow[COLUMNS_USER.IS_DEL.ToString()] = string.Empty;
                        changeRow[COLUMNS_USER.ADD_USER.ToString()] = "1";
                        changeRow[Const.COMMON.COMMON_WITHDRAWAL_DEL_FLG.ToString()] = "0";
                        changeRow.EndEdit();
                        isChange = true;
                        SetCSVControlEnable();
                        JugdeVisible();
                        setButtonControl();
                    }
                }
                else
                {
                    // Any other checkbox column, such as Admin or PSystem, only flags the row for
                    // resending through addUser.
                    changeRow[COLUMNS_USER.ADD_USER.ToString()] = "1";
                    isChange = true;
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }
        #endregion

        #region ユーザ一覧スプレッド初期化
        /// <summary>
        /// スプレッドの初期化
        /// </summary>
        protected override void initSpread_User()
        {
            // Rebuilds columns, cell types and bindings from listConfAry_User, then binds a copy
            // of receiveUserList. The copy keeps the original rows unchanged.
            SheetView spdActiveSheet = Spr_User.ActiveSheet;
            spdActiveSheet.ClearRange(0, 0, spdActiveSheet.Rows.Count, spdActiveSheet.Columns.Count, false);
            spdActiveSheet.RowHeader.Visible = false;
            Spr_User.PaintSelectionHeader = false;
            spdActiveSheet.ColumnCount = listConfAry_User.GetLength(0);
            // Read-only mode allows single-cell selection only. Otherwise RowMode is used.
            spdActiveSheet.OperationMode = isReadOnly ? OperationMode.SingleSelect : OperationMode.RowMode;
            // Automatic column generation is off, so only the BindDataColumn calls below decide
            // which data column each grid column shows.
            spdActiveSheet.AutoGenerateColumns = false;
            DataTable dt = new();
            Spr_User.PaintSelectionHeader = false;
            EnhancedColumnHeaderRenderer chdr = new(
                    SystemColors.Control,
                    SystemColors.Control,
                    SystemColors.ControlDark,
                    SystemColors.Control,
                    SystemColors.Control,
                    SystemColors.Control,
                    false)
            {
                VisualStyles = FarPoint.Win.VisualStyles.Off
            };

            spdActiveSheet.ColumnHeader.DefaultStyle.Renderer = chdr;
            // Visible columns get a translated header and their width. When the lookup returns
            // blank text, the key itself is shown, as with the literal "項番" for column 0.
            for (int i = 0; i < listConfAry_User.GetLength(0); i++)
            {
                if (listConfAry_User[i, 3].Equals("1"))
                {
                    string headerText = DmsLanguage.GetText(listConfAry_User[i, 0]);
                    spdActiveSheet.ColumnHeader.Cells[0, i].Text = String.IsNullOrWhiteSpace(headerText) ? listConfAry_User[i, 0] : headerText;
                    spdActiveSheet.ColumnHeader.Cells[0, i].HorizontalAlignment = CellHorizontalAlignment.Left;
                    spdActiveSheet.SetColumnWidth(i, int.Parse(listConfAry_User[i, 2]));
                }
                else
                {
                    spdActiveSheet.Columns[i].Visible = false;
                }
                // Every column is locked first. The Admin, Print, DEL_FLG_DISP and PSystem
                // branches below then unlock their columns unless the form is read-only, while
                // System stays locked.
                spdActiveSheet.Columns[i].Locked = true;
                spdActiveSheet.BindDataColumn(i, listConfAry_User[i, 1]);
                dt.Columns.Add(new DataColumn(listConfAry_User[i, 1]));
                // idxFilter, idxDelUser, idxDelFlg and idxDelFlgDisp record column positions in
                // inherited fields, matched by label or by data column name.
                if (listConfAry_User[i, 0].Equals(LabelId.UserName.ToString()))
                {
                    idxFilter = i;
                }
                if (listConfAry_User[i, 0].Equals(LabelId.Admin.ToString()))
                {
                    spdActiveSheet.Columns[i].Locked = isReadOnly;
                    CheckBoxCellType cType = new();
                    spdActiveSheet.Columns[i].CellType = cType;
                    spdActiveSheet.Columns[i].HorizontalAlignment = CellHorizontalAlignment.Center;
                }
                if (listConfAry_User[i, 0].Equals(LabelId.Print.ToString()))
                {
                    // Display names come from KOMOKU_NAME and codes from KBN_CD, kept in the same
                    // order. With EditorValue.ItemData the cell stores the code. For example,
                    // entries (1, "A") and (2, "B") store "2" when "B" is chosen.
                    ComboBoxCellType cType = new();
                    List<string> printControlIdList = [];
                    List<string> printControlNameList = [];
                    foreach (DataRow dr in receivePrintControlList.Rows)
                    {
                        printControlIdList.Add(dr[Const.TBM_KUBUN.KBN_CD.ToString()].ToString());
                        printControlNameList.Add(dr[KOMOKU_NAME].ToString());
                    }
                    cType.Items = printControlNameList.ToArray();
                    cType.ItemData = printControlIdList.ToArray();
                    cType.EditorValue = EditorValue.ItemData;
                    spdActiveSheet.Columns[i].CellType = cType;
                    spdActiveSheet.Columns[i].Locked = isReadOnly;
                    spdActiveSheet.Columns[i].HorizontalAlignment = CellHorizontalAlignment.Left;
                }

                if (listConfAry_User[i, 1].Equals(COLUMNS_USER.IS_DEL.ToString()))
                {
                    idxDelUser = i;
                }
                if (listConfAry_User[i, 1].Equals(Const.COMMON.COMMON_WITHDRAWAL_DEL_FLG.ToString()))
                {
                    idxDelFlg = i;
                }
                if (listConfAry_User[i, 1].Equals("DEL_FLG_DISP"))
                {
                    CheckBoxCellType cType = new();
                    spdActiveSheet.Columns[i].CellType = cType;
                    spdActiveSheet.Columns[i].Locked = isReadOnly;
                    spdActiveSheet.Columns[i].HorizontalAlignment = CellHorizontalAlignment.Center;
                    idxDelFlgDisp = i;
                }
                if (listConfAry_User[i, 0].Equals(LabelId.System.ToString()))
                {
                    CheckBoxCellType cType = new();
                    spdActiveSheet.Columns[i].CellType = cType;
                    spdActiveSheet.Columns[i].Locked = true;
                    spdActiveSheet.Columns[i].HorizontalAlignment = CellHorizontalAlignment.Center;
                }
                if (listConfAry_User[i, 0].Equals(LabelId.PSystem.ToString()))
                {
                    CheckBoxCellType cType = new();
                    spdActiveSheet.Columns[i].CellType = cType;
                    spdActiveSheet.Columns[i].Locked = isReadOnly;
                    spdActiveSheet.Columns[i].HorizontalAlignment = CellHorizontalAlignment.Center;
                }
            }

            // Binding a copy keeps receiveUserList as the unedited source that the loop below
            // reads.
            spdActiveSheet.DataSource = receiveUserList.Copy();
            for (int i = 0; i < receiveUserList.Rows.Count; i++)
            {
                // Column 0 is numbered 1 to n in load order. JugdeVisible later renumbers only the
                // visible rows.
                spdActiveSheet.Cells[i, 0].Text = (i + 1).ToString();
                // For a user with IS_SYSTEM_ADMIN "1", that row's PSystem cell is locked even
                // though the column itself may be editable.
                if (receiveUserList.Rows[i][Const.TBM_USER.IS_SYSTEM_ADMIN.ToString()].ToString().Equals("1"))
                {//システム管理者ならP側のシステム管理者は触れないようにする。
                    for (int j = 0; j < listConfAry_User.GetLength(0); j++)
                    {
                        if (listConfAry_User[j, 0].Equals(LabelId.PSystem.ToString()))
                        {
                            spdActiveSheet.Cells[i, j].Locked = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region ユーザー表示・フィルタ変更
        /// <summary>
        /// Applies the base visibility first, then the optional role filter. It then numbers the
        /// visible rows in sequence: rows A (visible), B (hidden) and C (visible) get 1 and 2, and
        /// B keeps its old text.
        /// </summary>
        protected override void JugdeVisible()
        {
            base.JugdeVisible();
            int idx = 0, jyusin_no = 0;
            foreach (DataRow dr in ((DataTable)Spr_User.DataSource).Rows)
            {
                // With the checkbox on, rows without a ROLL_ID are hidden and other rows keep the
                // visibility the base call gave them. With it off, every row is set visible.
                if (isRollSort)
                {//権限割当変更
                    if (Chk_roleConfiguredOnly.Checked)
                    {//権限割当済みのみ表示  選択された時
                        if (string.IsNullOrWhiteSpace(dr[Const.TBM_ROLL.ROLL_ID.ToString()].ToString()))
                        {
                            Spr_User.ActiveSheet.Rows[idx].Visible = false;
                        };
                    }
                    else
                    {//前回非表示だった場合は表示に戻す
                        Spr_User.ActiveSheet.Rows[idx].Visible = true;
                    }
                }
                /*検索条件でTrueの場合、通し番号を記載*/
                if (Spr_User.ActiveSheet.Rows[idx].Visible)
                {
                    Spr_User.ActiveSheet.Cells[idx, 0].Text = (jyusin_no + 1).ToString();
                    jyusin_no++;
                }

                // idx walks the DataTable rows and the grid rows together, so the table order must
                // match the grid row order.
                idx++;
            }
        }
        #endregion
    }
}
