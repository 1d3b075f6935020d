/*
 * Base form of the user master screen, with a user-group tree on the left and a user spread on the
 * right. Membership edits are kept per user row in three string columns joined by GROUP_SEPARATOR.
 * NOW_GROUP holds the current groups, while ADD_GROUP and DEL_GROUP hold the net difference from
 * the loaded state. Stored groups deleted from the tree are collected in delGroupIdList. Every
 * edit goes through isChange, which disables CSV and Excel output, re-applies row visibility and
 * re-evaluates the buttons. The derived screen fills the receive tables and then calls initForm
 * and MakeEditRollData. The event handlers left empty here are for that screen to override, and
 * the group handlers all assume the spread's DataSource is a DataTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using FarPoint.Win.Spread;

namespace DrawingManagement.Window
{
    /// <summary>
    /// ユーザーマスタ画面（基底）。左にユーザーグループの木、右にユーザー一覧。
    /// 一覧の読み込み・登録・ダイアログの呼び出しは派生画面（M0004P_User）が行い、
    /// ここでは画面の部品、グループ所属の編集、表示の絞り込み、権限データの編集用の表を持つ。
    /// </summary>
    public class M0004_User : DmsBaseForm
    {
        /// <summary>
        /// ユーザー一覧の画面側の列（X.ToString() が列名）
        /// </summary>
        public sealed class COLUMNS_USER
        {
            private readonly string name;

            /// <summary>
            /// The constructor is private, so the static fields below are the only instances.
            /// ADD_USER is the same object as UPDATE_FLG, so both name one column.
            /// </summary>
            private COLUMNS_USER(string name)
            {
                this.name = name;
            }

            public override string ToString()
            {
                return this.name;
            }

            /// <summary>変更あり（"1"）：登録時にユーザーを送る</summary>
            public static readonly COLUMNS_USER UPDATE_FLG = new COLUMNS_USER("UPDATE_FLG");
            /// <summary>追加・変更したユーザー（"1"）。変更ありと同じ列</summary>
            public static readonly COLUMNS_USER ADD_USER = UPDATE_FLG;
            /// <summary>削除するユーザー（"1"）</summary>
            public static readonly COLUMNS_USER IS_DEL = new COLUMNS_USER("IS_DEL");
            /// <summary>追加した所属グループID（"-@$!-" 区切り）</summary>
            public static readonly COLUMNS_USER ADD_GROUP = new COLUMNS_USER("ADD_GROUP");
            /// <summary>外した所属グループID（"-@$!-" 区切り）</summary>
            public static readonly COLUMNS_USER DEL_GROUP = new COLUMNS_USER("DEL_GROUP");
            /// <summary>今の所属グループID（"-@$!-" 区切り）</summary>
            public static readonly COLUMNS_USER NOW_GROUP = new COLUMNS_USER("NOW_GROUP");
        }

        /// <summary>権限編集用の表の画面側の列（"1" = 追加・変更・削除した権限）</summary>
        protected enum COLUMNS_ROLLPG
        {
            /// <summary>
            /// These names are turned into column names with ToString, so they must keep matching
            /// the "IS_ADD", "IS_MOD" and "IS_DEL" entries in listConfAry_RollPg.
            /// </summary>
            IS_ADD,
            IS_MOD,
            IS_DEL
        }

        /// <summary>[LOAD_USERGROUP] リクエストのパラメータ</summary>
        protected enum LOAD_REQ_PARAMS
        {
            LoadData
        }

        /// <summary>[LOAD_USERGROUP] レスポンスの表</summary>
        protected enum LOAD_RES_PARAMS
        {
            GroupList,
            UserList,
            RollList,
            AccessList,
            FunctionList,
            RollPgList
        }

        /// <summary>[SAVE_USERGROUP] リクエストのパラメータ</summary>
        protected enum SAVE_REQ_PARAMS
        {
            SaveData,
            AddGroup,
            DelGroup,
            AddMember,
            DelMember,
            AddUser,
            DelUser,
            AddRoll,
            ModRoll,
            DelRoll,
            AddRollPg,
            ModRollPg,
            DelRollPg
        }

        /// <summary>グループ区切り</summary>
        protected const string GROUP_SEPARATOR = "-@$!-";

        /// <summary>権限編集用の表（editingRollPgList）の固定列。これより後ろの列は画面ID（値はアクセス区分）</summary>
        protected string[,] listConfAry_RollPg = {
            { "権限ID", "ROLLID" },
            { "権限名", "ROLL_NAME" },
            { "追加", "IS_ADD" },
            { "変更", "IS_MOD" },
            { "削除", "IS_DEL" },
            { "権限ID(画面権限)", "ROLL_ID" },
        };

        protected SplitContainer Split_Main;
        protected TreeView Tree_Group;
        protected FlowLayoutPanel Lay_GroupButton;
        protected DmsButton Btn_AddGroup;
        protected DmsButton Btn_DelGroup;
        protected DmsButton Btn_AddMember;
        protected FlowLayoutPanel Lay_Filter;
        protected DmsTextBox Txt_Filter;
        protected DmsButton Btn_Filter;
        protected FlowLayoutPanel Lay_output;
        protected DmsCheckbox Chk_outputAllMember;
        protected DmsCheckbox Chk_outputWithDelUser;
        protected DmsSpread Spr_User;
        protected SheetView Spr_User_Sheet1;
        protected FlowLayoutPanel Lay_UserButton;
        protected DmsButton Btn_AddUser;
        protected DmsButton Btn_EditUser;
        protected DmsButton Btn_DelUser;
        protected DmsButton btn_RollConfig;
        protected FlowLayoutPanel Lay_Button;
        protected DmsButton Btn_Regist;
        protected DmsButton Btn_Cancel;

        /// <summary>受信したグループ</summary>
        protected DataTable receiveGroupList = new DataTable();
        /// <summary>受信したユーザー</summary>
        protected DataTable receiveUserList = new DataTable();
        /// <summary>受信した権限別画面権限（ROLL_ID, DISP_ID, ACCESS_KBN）</summary>
        protected DataTable receiveRollPgList = new DataTable();
        /// <summary>受信したアクセス区分の選択肢</summary>
        protected DataTable receiveAccessList = new DataTable();
        /// <summary>編集中の権限（ROLLID, ROLL_NAME, IS_ADD, IS_MOD, IS_DEL）</summary>
        protected DataTable editingRollList = new DataTable();
        /// <summary>編集中の権限別画面権限（固定列 listConfAry_RollPg + 画面IDごとの列）</summary>
        protected DataTable editingRollPgList = new DataTable();

        /// <summary>登録済みのユーザーID</summary>
        protected List<string> userIdList = new List<string>();
        /// <summary>削除したグループID</summary>
        protected List<string> delGroupIdList = new List<string>();
        /// <summary>照会のみか</summary>
        protected bool isReadOnly;
        /// <summary>未登録の変更があるか</summary>
        protected bool isChange;
        /// <summary>閉じる処理中（または再読込中）か</summary>
        protected bool formClosingFlg;
        /// <summary>絞り込みに使う列（ユーザー名）</summary>
        protected int idxFilter = -1;
        /// <summary>削除するユーザーの列</summary>
        protected int idxDelUser = -1;
        /// <summary>削除フラグの列</summary>
        protected int idxDelFlg = -1;
        /// <summary>削除フラグ（表示用チェックボックス）の列</summary>
        protected int idxDelFlgDisp = -1;

        /// <summary>
        /// InitializeComponent must run before the handlers are attached, because it creates every
        /// control they are attached to.
        /// </summary>
        public M0004_User()
        {
            this.InitializeComponent();
            this.Load += new EventHandler(this.M0004_User_Load);
            this.FormClosing += new FormClosingEventHandler(this.M0004_User_FormClosing);
            this.Btn_AddUser.Click += new EventHandler(this.Btn_AddUser_Click);
            this.Btn_EditUser.Click += new EventHandler(this.Btn_EditUser_Click);
            this.Btn_DelUser.Click += new EventHandler(this.Btn_DelUser_Click);
            this.btn_RollConfig.Click += new EventHandler(this.btn_RollConfig_Click);
            this.Btn_Regist.Click += new EventHandler(this.Btn_Regist_Click);
            this.Btn_Cancel.Click += new EventHandler(this.Btn_Cancel_Click);
            // Filtering and the two checkboxes change no data; they only re-apply row visibility.
            this.Btn_Filter.Click += (s, e) => this.JugdeVisible();
            this.Chk_outputAllMember.Click += (s, e) => this.JugdeVisible();
            this.Chk_outputWithDelUser.Click += (s, e) => this.JugdeVisible();
            this.Tree_Group.AfterSelect += new TreeViewEventHandler(this.Tree_Group_AfterSelect);
            // Renaming is refused in read-only mode and on the root node, which is the "all users"
            // entry and not a real group.
            this.Tree_Group.BeforeLabelEdit += (s, e) => e.CancelEdit = this.isReadOnly || e.Node.Parent == null;
            this.Tree_Group.AfterLabelEdit += new NodeLabelEditEventHandler(this.Tree_Group_AfterLabelEdit);
            this.Btn_AddGroup.Click += new EventHandler(this.Btn_AddGroup_Click);
            this.Btn_DelGroup.Click += new EventHandler(this.Btn_DelGroup_Click);
            this.Btn_AddMember.Click += new EventHandler(this.Btn_AddMember_Click);
            // BeginInvoke runs setButtonControl after the click has been processed, so
            // selectedUser sees the row that was just clicked.
            this.Spr_User.CellClick += (s, e) => this.BeginInvoke(new Action(this.setButtonControl));
            // Double-clicking a column header does not open the edit dialog.
            this.Spr_User.CellDoubleClick += (s, e) => { if (!e.ColumnHeader) this.Btn_EditUser_Click(s, e); };
        }

        /// <summary>
        /// The controls are built in code. Split_Main.BringToFront is called near the end because a
        /// fill-docked control must sit at the front of the z-order to take only the space left
        /// after the bottom-docked Lay_Button.
        /// </summary>
        private void InitializeComponent()
        {
            this.Split_Main = new SplitContainer { Name = "Split_Main", Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
            this.Tree_Group = new TreeView { Name = "Tree_Group", Dock = DockStyle.Fill, HideSelection = false, LabelEdit = true };
            this.Lay_GroupButton = new FlowLayoutPanel { Name = "Lay_GroupButton", Dock = DockStyle.Bottom, AutoSize = true };
            this.Btn_AddGroup = new DmsButton { Name = "Btn_AddGroup", Text = "グループ追加", Size = new Size(100, 28) };
            this.Btn_DelGroup = new DmsButton { Name = "Btn_DelGroup", Text = "グループ削除", Size = new Size(100, 28) };
            this.Btn_AddMember = new DmsButton { Name = "Btn_AddMember", Text = "グループに入れる", Size = new Size(130, 28) };
            this.Lay_GroupButton.Controls.AddRange(new Control[] { this.Btn_AddGroup, this.Btn_DelGroup, this.Btn_AddMember });

            this.Lay_Filter = new FlowLayoutPanel { Name = "Lay_Filter", Dock = DockStyle.Top, AutoSize = true };
            this.Txt_Filter = new DmsTextBox { Name = "Txt_Filter", Width = 200 };
            this.Btn_Filter = new DmsButton { Name = "Btn_Filter", Text = "絞り込み", Size = new Size(90, 26) };
            this.Lay_output = new FlowLayoutPanel { Name = "Lay_output", AutoSize = true };
            this.Chk_outputAllMember = new DmsCheckbox { Name = "Chk_outputAllMember", Text = "全メンバー", AutoSize = true, Checked = true };
            this.Chk_outputWithDelUser = new DmsCheckbox { Name = "Chk_outputWithDelUser", Text = "削除者を含む", AutoSize = true };
            this.Lay_output.Controls.Add(this.Chk_outputAllMember);
            this.Lay_output.Controls.Add(this.Chk_outputWithDelUser);
            this.Lay_Filter.Controls.Add(this.Txt_Filter);
            this.Lay_Filter.Controls.Add(this.Btn_Filter);
            this.Lay_Filter.Controls.Add(this.Lay_output);

            this.Spr_User = new DmsSpread { Name = "Spr_User", Dock = DockStyle.Fill };
            this.Spr_User_Sheet1 = new SheetView { SheetName = "Sheet1" };
            this.Spr_User.Sheets.Add(this.Spr_User_Sheet1);

            this.Lay_UserButton = new FlowLayoutPanel { Name = "Lay_UserButton", Dock = DockStyle.Bottom, AutoSize = true };
            this.Btn_AddUser = new DmsButton { Name = "Btn_AddUser", Text = "ユーザー追加", Size = new Size(103, 28) };
            this.Btn_EditUser = new DmsButton { Name = "Btn_EditUser", Text = "ユーザー編集", Size = new Size(103, 28) };
            this.Btn_DelUser = new DmsButton { Name = "Btn_DelUser", Text = "グループから外す", Size = new Size(130, 28) };
            this.btn_RollConfig = new DmsButton { Name = "btn_RollConfig", Text = "権限設定", Size = new Size(103, 28) };
            this.Lay_UserButton.Controls.Add(this.Btn_AddUser);
            this.Lay_UserButton.Controls.Add(this.Btn_EditUser);
            this.Lay_UserButton.Controls.Add(this.Btn_DelUser);
            this.Lay_UserButton.Controls.Add(this.btn_RollConfig);

            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Size = new Size(90, 28) };
            this.Btn_Regist = new DmsButton { Name = "Btn_Regist", Text = "登録", Size = new Size(90, 28) };
            this.Lay_Button.Controls.Add(this.Btn_Cancel);
            this.Lay_Button.Controls.Add(this.Btn_Regist);

            this.Split_Main.Panel1.Controls.Add(this.Tree_Group);
            this.Split_Main.Panel1.Controls.Add(this.Lay_GroupButton);
            this.Split_Main.Panel2.Controls.Add(this.Spr_User);
            this.Split_Main.Panel2.Controls.Add(this.Lay_Filter);
            this.Split_Main.Panel2.Controls.Add(this.Lay_UserButton);
            this.panel.Controls.Add(this.Split_Main);
            this.panel.Controls.Add(this.Lay_Button);
            this.Split_Main.BringToFront();

            this.Name = "M0004_User";
            this.Text = "ユーザーマスタ";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(1000, 600);
            this.Split_Main.SplitterDistance = 220;
        }

        #region 派生画面が処理するイベント

        /// <summary>画面ロード（派生画面が一覧を読み込む）</summary>
        protected virtual void M0004_User_Load(object sender, EventArgs e)
        {
        }

        /// <summary>閉じる前（派生画面が未登録の変更を確認する）</summary>
        protected virtual void M0004_User_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>権限設定ボタン（派生画面が権限ダイアログを開く）</summary>
        protected virtual void btn_RollConfig_Click(object sender, EventArgs e)
        {
        }

        /// <summary>ユーザー編集ボタン（派生画面がユーザーダイアログを開く）</summary>
        protected virtual void Btn_EditUser_Click(object sender, EventArgs e)
        {
        }

        /// <summary>ユーザー追加ボタン（派生画面がユーザーダイアログを開く）</summary>
        protected virtual void Btn_AddUser_Click(object sender, EventArgs e)
        {
        }

        /// <summary>登録ボタン（派生画面が変更を送る）</summary>
        protected virtual void Btn_Regist_Click(object sender, EventArgs e)
        {
        }

        /// <summary>キャンセルボタン</summary>
        protected virtual void Btn_Cancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the unsaved-change check in M0004_User_FormClosing
            // still runs on cancel.
            this.Close();
        }

        /// <summary>ユーザー一覧スプレッドの初期化（列の構成は派生画面が決める）</summary>
        protected virtual void initSpread_User()
        {
            // DataTable.Copy gives the spread its own rows, so edits in the spread leave
            // receiveUserList as loaded.
            this.Spr_User.ActiveSheet.DataSource = this.receiveUserList.Copy();
        }

        #endregion

        #region アクセス権

        /// <summary>
        /// 照会のみか：ユーザーマスタは管理者の画面。管理者でなければ照会のみ。
        /// </summary>
        protected new bool isAccessReadOnly()
        {
            // Because this uses new rather than override, a call made through a DmsBaseForm
            // reference still reaches the base version.
            return !UserInfo.GetInstance().AdminFlg;
        }

        #endregion

        #region 初期化

        /// <summary>
        /// 受信したグループ・ユーザーで画面を作る：ユーザーに画面側の列を足し、グループの木とユーザー一覧を作る
        /// </summary>
        /// <param name="groupList">グループ（USER_GROUP_ID, PARENT_ID, SORT_KEY, USER_GROUP_NAME）</param>
        protected void initForm(DataTable groupList)
        {
            // Columns are added only when missing, because adding a duplicate column name to a
            // DataTable throws, and initForm can be called again on the same table.
            foreach (string col in new[] { COLUMNS_USER.UPDATE_FLG.ToString(), COLUMNS_USER.IS_DEL.ToString(),
                COLUMNS_USER.ADD_GROUP.ToString(), COLUMNS_USER.DEL_GROUP.ToString(), COLUMNS_USER.NOW_GROUP.ToString(), "DEL_FLG_DISP" })
            {
                if (!this.receiveUserList.Columns.Contains(col))
                {
                    this.receiveUserList.Columns.Add(col);
                }
            }
            foreach (DataRow user in this.receiveUserList.Rows)
            {
                // Current membership starts as the loaded USER_GROUP_ID, which refreshNowGroup
                // later splits on GROUP_SEPARATOR. ADD_GROUP and DEL_GROUP start empty.
                user[COLUMNS_USER.NOW_GROUP.ToString()] = user["USER_GROUP_ID"];
                // Only a DEL_FLG of exactly "1" gives "1". Any other value, including DBNull,
                // which becomes an empty string, gives "0".
                user["DEL_FLG_DISP"] = "1".Equals(user["DEL_FLG"].ToString()) ? "1" : "0";
            }
            // Accepting here keeps these screen-side fills from showing up as row modifications.
            this.receiveUserList.AcceptChanges();

            this.Tree_Group.BeginUpdate();
            this.Tree_Group.Nodes.Clear();
            // The root's empty id is what selectedGroupId treats as "no group". Its sort key "0"
            // is a number, so resetSortKey can parse it when the root is renumbered.
            TreeNode root = new TreeNode("すべてのユーザー") { Tag = newGroupTag(string.Empty, string.Empty, "0") };
            this.Tree_Group.Nodes.Add(root);
            // Top-level groups are rows whose PARENT_ID is an empty string. A DBNull parent also
            // converts to "", so it counts as top level too.
            addChildNodes(root, string.Empty, groupList);
            root.ExpandAll();
            this.Tree_Group.EndUpdate();
            // Selecting the root raises AfterSelect. Tree_Group_AfterSelect returns early while
            // the spread has no DataSource.
            this.Tree_Group.SelectedNode = root;

            this.initSpread_User();
            // The group handlers cast Spr_User.DataSource to DataTable, so the source must stay
            // the sorted DataTable set here.
            this.Spr_User.DataSource = this.SortKana((DataTable)this.Spr_User.DataSource);
            this.Spr_User_Sheet1 = this.Spr_User.ActiveSheet;
            // This has to come after the tree is built, because group names are read from the tree
            // nodes.
            this.refreshAllNowGroup();
        }

        /// <summary>
        /// The tag is a mutable dictionary because resetSortKey rewrites PARENT_ID and SORT_KEY in
        /// place.
        /// </summary>
        private static IDictionary<string, string> newGroupTag(string groupId, string parentId, string sortKey)
        {
            return new Dictionary<string, string>
            {
                { "USER_GROUP_ID", groupId },
                { "PARENT_ID", parentId },
                { "SORT_KEY", sortKey },
            };
        }

        /// <summary>
        /// Children are ordered by SORT_KEY as a number, and a non-numeric key sorts as 0. OrderBy
        /// is stable, so equal keys keep their table order. Each child's subtree is added before
        /// its next sibling.
        /// </summary>
        private void addChildNodes(TreeNode parent, string parentId, DataTable groupList)
        {
            IEnumerable<DataRow> children = groupList.Rows.Cast<DataRow>()
                .Where(r => r["PARENT_ID"].ToString() == parentId)
                .OrderBy(r => long.TryParse(r["SORT_KEY"].ToString(), out long k) ? k : 0);
            foreach (DataRow row in children)
            {
                string id = row["USER_GROUP_ID"].ToString();
                TreeNode node = new TreeNode(row["USER_GROUP_NAME"].ToString())
                {
                    Tag = newGroupTag(id, parentId, row["SORT_KEY"].ToString())
                };
                parent.Nodes.Add(node);
                addChildNodes(node, id, groupList);
            }
        }

        /// <summary>
        /// 権限の編集用の表を作る
        /// </summary>
        /// <param name="functionList">画面（DISP_ID, DISP_NAME）</param>
        /// <param name="rollList">権限（ROLLID, ROLL_NAME）</param>
        /// <param name="rollPgList">権限別画面権限（ROLL_ID, DISP_ID, ACCESS_KBN）</param>
        /// <param name="accessList">アクセス区分（ACCESS_KBN, ACCESS_NAME）。画面権限の無い画面は先頭の区分</param>
        protected void MakeEditRollData(DataTable functionList, DataTable rollList, DataTable rollPgList, DataTable accessList)
        {
            // Both tables are rebuilt from scratch, so a second call discards any earlier edits.
            this.editingRollList = new DataTable();
            foreach (string col in new[] { "ROLLID", "ROLL_NAME", COLUMNS_ROLLPG.IS_ADD.ToString(), COLUMNS_ROLLPG.IS_MOD.ToString(), COLUMNS_ROLLPG.IS_DEL.ToString() })
            {
                this.editingRollList.Columns.Add(col);
            }
            this.editingRollPgList = new DataTable();
            for (int i = 0; i < this.listConfAry_RollPg.GetLength(0); i++)
            {
                this.editingRollPgList.Columns.Add(this.listConfAry_RollPg[i, 1]);
            }
            foreach (DataRow function in functionList.Rows)
            {
                // Each screen becomes a column named by DISP_ID and captioned with DISP_NAME. A
                // DISP_ID that repeats, or that equals a fixed column name, makes Add throw.
                DataColumn col = this.editingRollPgList.Columns.Add(function["DISP_ID"].ToString());
                col.Caption = function["DISP_NAME"].ToString();
            }
            // A screen with no row for a role gets the first ACCESS_KBN in accessList, or "0" when
            // that list is empty.
            string noAccess = accessList.Rows.Count > 0 ? accessList.Rows[0]["ACCESS_KBN"].ToString() : "0";

            foreach (DataRow roll in rollList.Rows)
            {
                string rollId = roll["ROLLID"].ToString();
                // Empty IS_ADD, IS_MOD and IS_DEL values mean the role has not been changed.
                this.editingRollList.Rows.Add(rollId, roll["ROLL_NAME"], string.Empty, string.Empty, string.Empty);

                DataRow pg = this.editingRollPgList.NewRow();
                pg["ROLLID"] = rollId;
                pg["ROLL_NAME"] = roll["ROLL_NAME"];
                // The role id goes into both ROLLID and ROLL_ID, because the fixed columns include
                // both names.
                pg["ROLL_ID"] = rollId;
                pg[COLUMNS_ROLLPG.IS_ADD.ToString()] = string.Empty;
                pg[COLUMNS_ROLLPG.IS_MOD.ToString()] = string.Empty;
                pg[COLUMNS_ROLLPG.IS_DEL.ToString()] = string.Empty;
                foreach (DataRow function in functionList.Rows)
                {
                    string dispId = function["DISP_ID"].ToString();
                    // This is a linear scan for each role and screen pair. For example, with role
                    // "R1" and screen "D1" and no matching row, the cell gets noAccess.
                    DataRow level = rollPgList.Rows.Cast<DataRow>()
                        .FirstOrDefault(r => r["ROLL_ID"].ToString() == rollId && r["DISP_ID"].ToString() == dispId);
                    pg[dispId] = level != null ? level["ACCESS_KBN"].ToString() : noAccess;
                }
                this.editingRollPgList.Rows.Add(pg);
            }
        }

        #endregion

        #region グループ

        /// <summary>木のすべてのノード（親から順に）</summary>
        protected List<TreeNode> getAllNodes(TreeNodeCollection nodes)
        {
            // Nodes are returned in pre-order, each parent before its children, and the list
            // includes the nodes passed in.
            List<TreeNode> all = new List<TreeNode>();
            foreach (TreeNode node in nodes)
            {
                all.Add(node);
                all.AddRange(this.getAllNodes(node.Nodes));
            }
            return all;
        }

        /// <summary>
        /// 子ノードの親ID・並び順を木の形に合わせて振り直す（子の並び順 = 親の並び順 + 位置）
        /// </summary>
        protected void resetSortKey(TreeNode node)
        {
            // long.Parse throws if the node's SORT_KEY is not numeric. The root's "0" and keys
            // copied from loaded groups need to be numeric.
            IDictionary<string, string> tag = (IDictionary<string, string>)node.Tag;
            long parentKey = long.Parse(tag["SORT_KEY"]);
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                IDictionary<string, string> childTag = (IDictionary<string, string>)node.Nodes[i].Tag;
                childTag["PARENT_ID"] = tag["USER_GROUP_ID"];
                // For example, a parent with key 10 and three children gives the children 11, 12
                // and 13 in tree order.
                childTag["SORT_KEY"] = (parentKey + i + 1).ToString();
                // Each child is renumbered before its own subtree, so grandchildren are keyed from
                // the child's new value.
                this.resetSortKey(node.Nodes[i]);
            }
        }

        /// <summary>
        /// ユーザーを所属グループから外す（追加したばかりの所属なら追加を取り消し、元からの所属なら外す所属に入れる）
        /// </summary>
        protected void delGroupMember(DataRow user, string groupId)
        {
            List<string> now = splitGroups(user[COLUMNS_USER.NOW_GROUP.ToString()]);
            List<string> add = splitGroups(user[COLUMNS_USER.ADD_GROUP.ToString()]);
            List<string> del = splitGroups(user[COLUMNS_USER.DEL_GROUP.ToString()]);
            now.Remove(groupId);
            // Example: a user loaded in G1 who is removed from G1 gets DEL_GROUP=G1. A user added
            // to G2 in this session and then removed from it has G2 taken out of ADD_GROUP, and
            // DEL_GROUP stays unchanged, so there is no net change. The Contains check keeps an id
            // from being listed twice.
            if (!add.Remove(groupId) && !del.Contains(groupId))
            {
                del.Add(groupId);
            }
            // An empty list joins to "", which splitGroups reads back as an empty list.
            user[COLUMNS_USER.NOW_GROUP.ToString()] = string.Join(GROUP_SEPARATOR, now);
            user[COLUMNS_USER.ADD_GROUP.ToString()] = string.Join(GROUP_SEPARATOR, add);
            user[COLUMNS_USER.DEL_GROUP.ToString()] = string.Join(GROUP_SEPARATOR, del);
        }

        /// <summary>ユーザーの所属グループ名の表示を今の所属から作り直す</summary>
        protected void refreshNowGroup(DataRow user)
        {
            // The map is rebuilt on every call, including the root with its empty id. ToDictionary
            // throws if two nodes share a USER_GROUP_ID.
            Dictionary<string, string> names = this.getAllNodes(this.Tree_Group.Nodes)
                .ToDictionary(n => ((IDictionary<string, string>)n.Tag)["USER_GROUP_ID"], n => n.Text);
            List<string> now = splitGroups(user[COLUMNS_USER.NOW_GROUP.ToString()]);
            user["USER_GROUP_ID"] = string.Join(GROUP_SEPARATOR, now);
            // Ids that no longer have a node in the tree are left out of the displayed names but
            // stay in USER_GROUP_ID.
            user["USER_GROUP_NAME"] = string.Join("、", now.Where(names.ContainsKey).Select(id => names[id]));
        }

        private void refreshAllNowGroup()
        {
            DataTable users = (DataTable)this.Spr_User.DataSource;
            foreach (DataRow user in users.Rows)
            {
                this.refreshNowGroup(user);
            }
            // Accepting keeps the first name fill from marking rows as modified.
            users.AcceptChanges();
        }

        private static List<string> splitGroups(object value)
        {
            // RemoveEmptyEntries turns an empty value, including DBNull, into an empty list rather
            // than one blank id.
            return value.ToString().Split(new[] { GROUP_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>グループを選んだとき：そのグループのユーザーを表示する</summary>
        protected void Tree_Group_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // formClosingFlg stops re-filtering while the form is closing or reloading.
            if (this.formClosingFlg || this.Spr_User.DataSource == null)
            {
                return;
            }
            this.JugdeVisible();
            this.setButtonControl();
        }

        /// <summary>選んだグループ（木の一番上は全ユーザー = 空）</summary>
        private string selectedGroupId()
        {
            TreeNode node = this.Tree_Group.SelectedNode;
            // When the root is selected or nothing is selected, the result is empty, which callers
            // treat as "no specific group".
            return node == null ? string.Empty : ((IDictionary<string, string>)node.Tag)["USER_GROUP_ID"];
        }

        /// <summary>グループ追加ボタン：選んだグループの下に新しいグループ（仮ID NEW_n）を作り、名前を編集する</summary>
        private void Btn_AddGroup_Click(object sender, EventArgs e)
        {
            // With nothing selected, the new group goes under the root.
            TreeNode parent = this.Tree_Group.SelectedNode ?? this.Tree_Group.Nodes[0];
            // The next temporary number is one more than the highest NEW_ suffix in the tree. For
            // example, NEW_1 and NEW_3 give NEW_4, and no NEW_ nodes give NEW_1. A non-numeric
            // suffix counts as 0.
            int n = this.getAllNodes(this.Tree_Group.Nodes).Select(node => ((IDictionary<string, string>)node.Tag)["USER_GROUP_ID"]).Where(id => id.StartsWith("NEW_")).Select(id => int.TryParse(id.Substring(4), out int k) ? k : 0).DefaultIfEmpty(0).Max() + 1;
            IDictionary<string, string> parentTag = (IDictionary<string, string>)parent.Tag;
            // The new node starts with its parent's SORT_KEY. resetSortKey gives it a key of its
            // own.
            TreeNode node = new TreeNode("新しいグループ" + n)
            {
                Tag = newGroupTag("NEW_" + n, parentTag["USER_GROUP_ID"], parentTag["SORT_KEY"])
            };
            parent.Nodes.Add(node);
            parent.Expand();
            this.Tree_Group.SelectedNode = node;
            this.changed();
            // BeginEdit relies on LabelEdit being set in InitializeComponent, and BeforeLabelEdit
            // still cancels the edit in read-only mode.
            node.BeginEdit();
        }

        /// <summary>グループ削除ボタン：選んだグループと下のグループを消し、所属していたユーザーを外す</summary>
        private void Btn_DelGroup_Click(object sender, EventArgs e)
        {
            TreeNode node = this.Tree_Group.SelectedNode;
            // The root cannot be deleted, and with no selection nothing happens.
            if (node == null || node.Parent == null)
            {
                return;
            }
            DataTable users = (DataTable)this.Spr_User.DataSource;
            // The selected group and every group below it are processed.
            foreach (TreeNode removed in new[] { node }.Concat(this.getAllNodes(node.Nodes)))
            {
                string groupId = ((IDictionary<string, string>)removed.Tag)["USER_GROUP_ID"];
                foreach (DataRow user in users.Rows)
                {
                    // Only users who are currently members are changed, so DEL_GROUP gets only
                    // real removals.
                    if (splitGroups(user[COLUMNS_USER.NOW_GROUP.ToString()]).Contains(groupId))
                    {
                        this.delGroupMember(user, groupId);
                    }
                }
                // Groups with a NEW_ id were never stored, so they are simply dropped and not
                // queued for deletion.
                if (!groupId.StartsWith("NEW_"))
                {
                    this.delGroupIdList.Add(groupId);
                }
            }
            TreeNode parent = node.Parent;
            // The node is removed before the names are refreshed, so the name map rebuilt from the
            // tree no longer contains the deleted groups.
            node.Remove();
            foreach (DataRow user in users.Rows)
            {
                this.refreshNowGroup(user);
            }
            // Selecting the parent raises AfterSelect, which re-filters the rows for that group.
            this.Tree_Group.SelectedNode = parent;
            this.changed();
        }

        /// <summary>グループ名を変えたとき</summary>
        private void Tree_Group_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit ended with no change. A blank name is refused and the
            // old label is kept.
            if (e.Label == null || e.Label.Trim().Length == 0)
            {
                e.CancelEdit = true;
                return;
            }
            this.changed();
        }

        /// <summary>グループに入れるボタン：選んだユーザーを選んだグループの所属にする</summary>
        private void Btn_AddMember_Click(object sender, EventArgs e)
        {
            string groupId = this.selectedGroupId();
            DataRow user = this.selectedUser();
            // At least one group other than the root and one user must be selected.
            if (groupId.Length == 0 || user == null)
            {
                return;
            }
            List<string> now = splitGroups(user[COLUMNS_USER.NOW_GROUP.ToString()]);
            // If the user is already a member, nothing changes and isChange stays as it was.
            if (now.Contains(groupId))
            {
                return;
            }
            List<string> add = splitGroups(user[COLUMNS_USER.ADD_GROUP.ToString()]);
            List<string> del = splitGroups(user[COLUMNS_USER.DEL_GROUP.ToString()]);
            now.Add(groupId);
            // Re-adding a group removed earlier in this session only cancels the removal. For
            // example, DEL_GROUP=G1 followed by an add of G1 leaves both ADD_GROUP and DEL_GROUP
            // empty.
            if (!del.Remove(groupId))
            {
                add.Add(groupId);
            }
            user[COLUMNS_USER.NOW_GROUP.ToString()] = string.Join(GROUP_SEPARATOR, now);
            user[COLUMNS_USER.ADD_GROUP.ToString()] = string.Join(GROUP_SEPARATOR, add);
            user[COLUMNS_USER.DEL_GROUP.ToString()] = string.Join(GROUP_SEPARATOR, del);
            this.refreshNowGroup(user);
            this.changed();
        }

        /// <summary>変更ありにする</summary>
        private void changed()
        {
            this.isChange = true;
            // Output is disabled first, and then visibility and buttons are refreshed against the
            // changed data.
            this.SetCSVControlEnable();
            this.JugdeVisible();
            this.setButtonControl();
        }

        /// <summary>グループから外すボタン：選んだユーザーを選んだグループから外す</summary>
        private void Btn_DelUser_Click(object sender, EventArgs e)
        {
            string groupId = this.selectedGroupId();
            DataRow user = this.selectedUser();
            if (groupId.Length == 0 || user == null)
            {
                return;
            }
            // There is no membership check here. For a group the user was not in and had not been
            // added to, delGroupMember still records the id in DEL_GROUP.
            this.delGroupMember(user, groupId);
            this.refreshNowGroup(user);
            this.isChange = true;
            this.SetCSVControlEnable();
            this.JugdeVisible();
            this.setButtonControl();
        }

        #endregion

        #region 一覧の表示

        /// <summary>選んでいるユーザーの行（無ければ null）</summary>
        private DataRow selectedUser()
        {
            if (this.Spr_User.DataSource == null)
            {
                return null;
            }
            // This is the first selection range, mapped to a table row by its index. A row outside
            // the table gives null.
            FarPoint.Win.Spread.Model.CellRange sel = this.Spr_User.ActiveSheet.GetSelection(0);
            DataTable users = (DataTable)this.Spr_User.DataSource;
            return sel == null || sel.Row < 0 || sel.Row >= users.Rows.Count ? null : users.Rows[sel.Row];
        }

        /// <summary>
        /// 行の表示・非表示：名前の絞り込み（Txt_Filter）、選んだグループの所属（全メンバー表示でなければ）、
        /// 削除したユーザー（削除者を含む でなければ隠す）
        /// </summary>
        protected virtual void JugdeVisible()
        {
            if (this.Spr_User.DataSource == null)
            {
                return;
            }
            string filter = this.Txt_Filter.Text.Trim();
            string groupId = this.selectedGroupId();
            DataTable users = (DataTable)this.Spr_User.DataSource;
            for (int i = 0; i < users.Rows.Count; i++)
            {
                DataRow user = users.Rows[i];
                bool visible = true;
                // An idxFilter of -1 turns off name filtering even when text is entered.
                if (filter.Length > 0 && this.idxFilter >= 0)
                {
                    // The sheet column's DataField names the table column that is matched.
                    string name = user[this.Spr_User.ActiveSheet.Columns[this.idxFilter].DataField].ToString();
                    // This is a case-insensitive substring match, so "yam" matches "Yamada".
                    visible = name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
                }
                // With the root selected or "all members" checked, group membership does not hide
                // any rows.
                if (visible && groupId.Length > 0 && !this.Chk_outputAllMember.Checked)
                {
                    visible = splitGroups(user[COLUMNS_USER.NOW_GROUP.ToString()]).Contains(groupId);
                }
                if (visible && !this.Chk_outputWithDelUser.Checked)
                {
                    // Users flagged deleted in DEL_FLG and users marked in IS_DEL during this
                    // session are both hidden.
                    visible = !"1".Equals(user["DEL_FLG"].ToString()) && !"1".Equals(user[COLUMNS_USER.IS_DEL.ToString()].ToString());
                }
                // This assumes sheet row i shows table row i.
                this.Spr_User.ActiveSheet.Rows[i].Visible = visible;
            }
        }

        /// <summary>ユーザーをカナ（無ければ名前）の順に並べた表</summary>
        protected DataTable SortKana(DataTable users)
        {
            // USERNAME is used when the table has no USERNAME_KANA column.
            string kana = users.Columns.Contains("USERNAME_KANA") ? "USERNAME_KANA" : "USERNAME";
            DataTable sorted = users.Clone();
            // Clone copies only the schema, and ImportRow copies each row in sorted order. The
            // ordinal comparison sorts by code point, and ties are broken by USERID.
            foreach (DataRow row in users.Rows.Cast<DataRow>().OrderBy(r => r[kana].ToString(), StringComparer.Ordinal).ThenBy(r => r["USERID"].ToString(), StringComparer.Ordinal))
            {
                sorted.ImportRow(row);
            }
            return sorted;
        }

        #endregion

        #region 使用可否

        /// <summary>ボタンの使用可否：編集はユーザーを選んでいるとき、登録は照会のみでないとき</summary>
        protected void setButtonControl()
        {
            bool selected = this.selectedUser() != null;
            this.Btn_EditUser.Enabled = selected;
            // Removing a user from a group, and adding one, need edit rights, a selected user and
            // a selected group other than the root.
            this.Btn_DelUser.Enabled = !this.isReadOnly && selected && this.selectedGroupId().Length > 0;
            this.Btn_AddMember.Enabled = this.Btn_DelUser.Enabled;
            this.Btn_DelGroup.Enabled = !this.isReadOnly && this.selectedGroupId().Length > 0;
            this.Btn_Regist.Enabled = !this.isReadOnly;
        }

        /// <summary>CSV・Excel 出力は未登録の変更が無いときだけ</summary>
        protected void SetCSVControlEnable()
        {
            // While there are unsaved changes the spread cannot be exported, so exported data
            // always matches what is stored.
            this.Spr_User.UseOutputCsv = !this.isChange;
            this.Spr_User.UseOutputExcel = !this.isChange;
        }

        /// <summary>編集できる状態にする</summary>
        protected void setEnabledControl()
        {
            // Btn_DelUser and Btn_Regist are not set here. setButtonControl decides those.
            this.Btn_AddUser.Enabled = true;
            this.btn_RollConfig.Enabled = true;
            this.Btn_AddGroup.Enabled = true;
            this.Btn_DelGroup.Enabled = true;
            this.Btn_AddMember.Enabled = true;
        }

        /// <summary>照会のみの状態にする（編集の部品を使えなくする。ユーザー・権限は照会で開ける）</summary>
        protected void setAllDisableControl()
        {
            // Btn_EditUser and btn_RollConfig stay enabled so users and roles can still be opened
            // for viewing.
            this.Btn_AddUser.Enabled = false;
            this.Btn_DelUser.Enabled = false;
            this.Btn_AddGroup.Enabled = false;
            this.Btn_DelGroup.Enabled = false;
            this.Btn_AddMember.Enabled = false;
            this.Btn_Regist.Enabled = false;
        }

        #endregion
    }
}
