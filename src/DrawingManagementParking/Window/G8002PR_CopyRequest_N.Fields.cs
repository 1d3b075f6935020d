/*
 * Holds the state of a copy-request form that derives from DmsBaseForm: values handed over from
 * another window, master tables, a header object with a BindingList of detail rows, mode and
 * permission flags, and the labels, inputs, buttons and FarPoint Spread grid that make up the
 * screen. Only fields are declared here, and the other parts of the partial class read and write
 * them. Reference fields without an initializer are null until some method assigns them. String
 * fields start as either null or empty as written below, which matters to any check that tells the
 * two apart.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using DrawingManagementParking.Data;
using static DrawingManagementParking.Common.CopyRequestCommonFunc;

namespace DrawingManagementParking.Window
{
    public partial class G8002PR_CopyRequest_N : DmsBaseForm
    {
        #region 賢友仕様設定リスト（データベースから読み込まれる）
        /// <summary>
        /// A two-dimensional string array. readonly fixes only the reference, which can be assigned
        /// only in a constructor or initializer of this class, so its elements can still be
        /// overwritten at any time.
        /// </summary>
        private readonly string[,] listConfAry;
        /// <summary>
        /// 添え賢友用
        /// </summary>
        private readonly List<string> sonae;
        /// <summary>
        /// A plain bool that is false until set. Unlike the two fields above it is not readonly, so
        /// it can change after construction.
        /// </summary>
        private bool isBtnCompBookBindingEnabled;
        #endregion

        #region ウィンドウ間の連携

        /// <summary>
        /// Unlike the three strings below, this has no initializer and starts as null. A
        /// string.IsNullOrEmpty check treats it like them, but an equality test against "" does
        /// not.
        /// </summary>
        private string _recordId_CopyRequest;

        /// <summary>
        /// 指示書一覧から受け取るRecordID
        /// </summary>
        private string _recordID_Shijisho = "";

        /// <summary>
        /// 指示書一覧から受け取る作業
        /// </summary>
        private string _sagyo = "";

        /// <summary>
        /// 指示書一覧から受け取る作番
        /// </summary>
        private string _sakuban = "";
        /// <summary>
        /// 製品区分
        /// </summary>
        private string _seihinKbn = "";

        /// <summary>
        /// 配布数
        /// </summary>
        private int _haifuCnt = 0;

        /// <summary>
        /// Has the same types as header and meisai, declared further down, so this pair and that
        /// pair can refer to different objects at the same time.
        /// </summary>
        private CopyRequestHeaderInfo _ryuyoHeader;
        /// <summary>
        /// BindingList raises ListChanged when rows are added, removed or replaced. It also raises
        /// it when an item's property changes, but only if CopyRequestMeisaiInfo implements
        /// INotifyPropertyChanged.
        /// </summary>
        private BindingList<CopyRequestMeisaiInfo> _ryuyoMeisai;
        /// <summary>
        /// Starts false. Nothing ties it to the two fields above, so the flag and those fields stay
        /// consistent only if the code that sets them updates them together.
        /// </summary>
        private bool ryuyoFlg = false;
        #endregion

        private bool isShow = false;

        #region マスタ
        /// <summary>
        /// The four master DataTables have no initializer, so each is null until loaded. Reading
        /// Rows or calling Select before then throws NullReferenceException.
        /// </summary>
        private DataTable productKbnList;
        private DataTable statusKbnList;
        private DataTable futanCodeList;
        private DataTable settingList;
        #endregion

        #region 差戻画面用変数
        /// <summary>
        /// These three have no access modifier, so C# makes them private, the same as the
        /// explicitly private mainId below. All four start as empty strings, not null.
        /// </summary>
        string zenkaitiKbn = "";
        string zenkaitiHaifu = "";
        string zenkaitiHaitatsu = "";
        private string mainId = "";
        #endregion

        /// <summary>
        /// Starts at -1 rather than 0, so a later value of 0 can be told apart from the field never
        /// having been set.
        /// </summary>
        private int warningPageNum = -1;

        /// <summary>
        /// Fields for the active header, its detail rows and a CopyRequestCommonFunc instance. All
        /// three are null until assigned, so any method that uses them has to run after the one
        /// that creates them.
        /// </summary>
        private CopyRequestHeaderInfo header;
        private BindingList<CopyRequestMeisaiInfo> meisai;
        private CopyRequestCommonFunc fnc;

        /// <summary>
        /// Held as fields rather than locals, so the same two menu-item instances can be reached
        /// from any member of the class.
        /// </summary>
        private DmsToolStripMenuItem itemTenkai;
        private DmsToolStripMenuItem itemSort;

        private string _kaiteiNo;
        private string kiboNoki;

        /// <summary>
        /// Public and initialized inline, so it is never null unless reassigned, and other classes
        /// can read or change it. The Dictionary indexer throws KeyNotFoundException for a missing
        /// key, while TryGetValue returns false instead.
        /// </summary>
        public Dictionary<string, int> colIdxList = new Dictionary<string, int>();

        private bool isGenzukoUser;

        private bool isTalrabexPC;
        private bool isReadOnlyMode;

        /// <summary>
        /// Protected rather than private, so classes derived from this form can use or replace it.
        /// It is null until assigned.
        /// </summary>
        protected ContextMenuStrip context;
        /// <summary>
        /// Starts explicitly at MODE.NONE. Enum fields default to their zero value, so this
        /// initializer changes the start value only if NONE is not zero.
        /// </summary>
        private MODE gamenMode = MODE.NONE;
        private string coUserId;

        private bool isUpdated = false;

        /// <summary>
        /// Disposing an IContainer disposes every component that has been added to it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The fields from here on are the form's controls. Public ones can be reached from outside
        /// the class, so renaming or retyping them can affect other code; private ones are visible
        /// only inside this partial class.
        /// </summary>
        private TableLayoutPanel Pnl_Display;
        private FlowLayoutPanel Pnl_Title;
        private DmsLabel Lbl_RecordName;
        private DmsLabel Lbl_Status;
        private TableLayoutPanel Pnl_BasicInfo;
        private DmsLabel Lbl_RequestType;
        private FlowLayoutPanel Pnl_RequestKbn;
        private DmsRadioButton Rad_IraiCopy;
        private DmsRadioButton Rad_IraiSagyo;
        private DmsLabel Lbl_HakkoDate;
        private DmsTextBox Txt_HakkoDate;
        private DmsLabel Lbl_HakkoUserName;
        private DmsTextBox Txt_HakkoUserName;
        private DmsLabel Lbl_ProductKbn;
        private DmsLabel Lbl_Sakuban;
        public DmsTextBox Txt_Sakuban;
        private DmsLabel Lbl_HutanCode;
        public DmsTextBox Txt_HutanCode;
        private DmsLabel Lbl_Tel;
        /// <summary>
        /// Spr_Detail is a FarPoint Spread control and Spr_Detail_Sheet1 a SheetView, whose cells
        /// are addressed by zero-based row and column index.
        /// </summary>
        public DmsSpread Spr_Detail;
        public SheetView Spr_Detail_Sheet1;
        private FlowLayoutPanel Pnl_BtnBase;
        private DmsButton Btn_Regist;
        private DmsButton Btn_Check;
        private DmsButton Btn_DelSameSonae;
        public TableLayoutPanel Pnl_Settings;
        private DmsLabel Lbl_Paper;
        private DmsLabel Lbl_Ori;
        private DmsLabel Lbl_Shiage;
        private DmsLabel Lbl_Daishi;
        private DmsLabel Lbl_OutputTarget;
        private DmsLabel Lbl_Hyojyunzu;
        private DmsLabel Lbl_Douitsu;
        private DmsLabel Lbl_Nyushukko;
        private DmsLabel Lbl_Henkyaku;
        private DmsLabel Lbl_DeliveryDate;
        private DmsLabel Lbl_Bikou;
        private DmsLabel Lbl_SeihonSize;
        private DmsLabel Lbl_HyoshiSakusei;
        private DmsLabel Lbl_InsatsuyoshiSize;
        private DmsLabel Lbl_Stamp;
        public DmsLabel Lbl_FeeEtc;
        public DmsTextBox Txt_FeeEtc;
        private DmsTextBox Txt_DeliveryTime;
        public DmsTextBox Txt_Bikou;
        private DmsCheckbox Chk_Suetsuke;
        private DmsCheckbox Chk_Seihon;
        private FlowLayoutPanel Pnl_PaperType;
        private DmsLabel Lbl_PaperType;
        private FlowLayoutPanel Pnl_Ori;
        /// <summary>
        /// The Ori options are radio buttons despite their Chk_ prefix, whereas the Shiage,
        /// OutputTarget, Seihon, SeihonSize and Stamp groups use DmsCheckbox.
        /// </summary>
        private DmsRadioButton Chk_OriFuyo;
        private DmsLabel Lbl_OriSlash1;
        private DmsRadioButton Chk_OriFile;
        private DmsLabel Lbl_OriSlash2;
        private DmsRadioButton Chk_OriNormal;
        private FlowLayoutPanel Pnl_Shiage;
        /// <summary>
        /// These are check boxes, so any combination in this group can be checked at once,
        /// including Chk_ShiageFuyo together with the other two, unless other code clears them.
        /// </summary>
        private DmsCheckbox Chk_ShiageFuyo;
        private DmsLabel Lbl_ShiageSlash1;
        private DmsCheckbox Chk_Hodome;
        private DmsLabel Lbl_ShiageSlash2;
        private DmsCheckbox Chk_AnaAke;
        private FlowLayoutPanel Pnl_Daishi;
        private DmsRadioButton Chk_DaishiFuyo;
        private DmsLabel Lbl_DaishiSlash1;
        private DmsRadioButton Chk_Daishi;
        private DmsLabel Lbl_DaishiSlash2;
        private DmsRadioButton Chk_Vinyl;
        private DmsLabel Lbl_DaishiSlash3;
        private DmsRadioButton Chk_DaishiFile;
        private DmsLabel Lbl_DaishiLeftKakko;
        private DmsTextBox Txt_DaishiColor;
        private DmsLabel Lbl_DaishiRightKakko;
        private DmsLabel Lbl_DaishiColor;
        private FlowLayoutPanel Pnl_OutputTarget;
        private DmsCheckbox Chk_Unspecified;
        private DmsLabel Lbl_OutputTargetSlash1;
        private DmsCheckbox Chk_Hontai;
        private DmsLabel Lbl_OutputTargetSlash2;
        private DmsCheckbox Chk_Koji;
        private DmsLabel Lbl_OutputTargetSlash3;
        private DmsCheckbox Chk_Hosyu;
        private FlowLayoutPanel Pnl_Hyojunzu;
        private DmsRadioButton Chk_HyojunzuFuyo;
        private DmsLabel Lbl_HyojunzuSlash;
        private DmsRadioButton Chk_HyojunzuYo;
        private FlowLayoutPanel Pnl_PrintSame;
        /// <summary>
        /// Chk_NoPrintSame and Chk_DoPrintSame are public, unlike most option controls here. A
        /// third radio button, Chk_NoPrintSameBOM, is declared near the end together with
        /// Lbl_SlashPrintSame2.
        /// </summary>
        public DmsRadioButton Chk_NoPrintSame;
        private DmsLabel Lbl_SlashPrintSame;
        public DmsRadioButton Chk_DoPrintSame;
        private FlowLayoutPanel Pnl_Nyushukko;
        private DmsRadioButton Chk_NyushukkoFuyo;
        private DmsLabel Lbl_NyushukkoSlash;
        private DmsRadioButton Chk_Nyuko;
        private DmsLabel Lbl_NyushukkoSlash2;
        private DmsRadioButton Chk_Syukko;
        private FlowLayoutPanel Pnl_Henkyaku;
        private DmsRadioButton Chk_HenkyakuFuyo;
        private DmsLabel Lbl_HenkyakuSlash;
        private DmsRadioButton Chk_HenkyakuYo;
        private DmsLabel Lbl_HenkyakuMessage;
        private FlowLayoutPanel Pnl_Seihon;
        private DmsCheckbox Chk_CrossSeihon;
        private DmsLabel Lbl_SeihonSlash1;
        private DmsCheckbox Chk_SebariSeihon;
        private DmsLabel Lbl_SeihonSlash2;
        private DmsCheckbox Chk_Manual;
        private FlowLayoutPanel Pnl_SeihonSize;
        private DmsCheckbox Chk_SeihonSizeA1;
        private DmsLabel Lbl_SeihonSizeSlash1;
        private DmsCheckbox Chk_SeihonSizeA2;
        private DmsLabel Lbl_SeihonSizeSlash2;
        private DmsCheckbox Chk_SeihonSizeA3;
        private DmsLabel Lbl_SeihonSizeSlash3;
        private TableLayoutPanel Pnl_HyoushiSakusei;
        private DmsButton Btn_Sakusei;
        private FlowLayoutPanel Pnl_Stamp;
        private DmsCheckbox Chk_StampDate;
        private DmsLabel Lbl_StampSlash1;
        private DmsCheckbox Chk_StampSonae;
        private DmsLabel Lbl_StampSlash2;
        private DmsCheckbox Chk_StampCorrection;
        private DmsLabel Lbl_StampSlash3;
        private DmsCheckbox Chk_StampReference;
        private DmsLabel Lbl_StampSlash4;
        private DmsCheckbox Chk_StampEibun;
        private TableLayoutPanel Pnl_SizeColumn;
        private DmsLabel Lbl_ColumnA1;
        private DmsLabel Lbl_MoveRightA1;
        private DmsLabel Lbl_ColumnA2;
        private DmsLabel Lbl_MoveRightA2;
        private DmsLabel Lbl_ColumnA3;
        private DmsLabel Lbl_MoveRightA3;
        private DmsLabel Lbl_ColumnA4;
        private DmsLabel Lbl_MoveRightA4;
        private TableLayoutPanel Pnl_SizeRow;
        private DmsLabel Lbl_RowA1;
        private DmsLabel Lbl_RowA2;
        private DmsLabel Lbl_RowA3;
        private DmsLabel Lbl_RowA4;
        private TableLayoutPanel Pnl_PrintPaperSize;
        /// <summary>
        /// Sixteen public check boxes named as a four-by-four grid, from A1 to A4 by A1 to A4. They
        /// are separate fields rather than an array, so code that walks them by size has to name
        /// all sixteen.
        /// </summary>
        public DmsCheckbox Chk_PrintPaperSizeA1toA1;
        public DmsCheckbox Chk_PrintPaperSizeA1toA2;
        public DmsCheckbox Chk_PrintPaperSizeA1toA3;
        public DmsCheckbox Chk_PrintPaperSizeA1toA4;
        public DmsCheckbox Chk_PrintPaperSizeA2toA1;
        public DmsCheckbox Chk_PrintPaperSizeA2toA2;
        public DmsCheckbox Chk_PrintPaperSizeA2toA3;
        public DmsCheckbox Chk_PrintPaperSizeA2toA4;
        public DmsCheckbox Chk_PrintPaperSizeA3toA1;
        public DmsCheckbox Chk_PrintPaperSizeA3toA2;
        public DmsCheckbox Chk_PrintPaperSizeA3toA3;
        public DmsCheckbox Chk_PrintPaperSizeA3toA4;
        public DmsCheckbox Chk_PrintPaperSizeA4toA1;
        public DmsCheckbox Chk_PrintPaperSizeA4toA2;
        public DmsCheckbox Chk_PrintPaperSizeA4toA3;
        public DmsCheckbox Chk_PrintPaperSizeA4toA4;
        private FlowLayoutPanel Pnl_ConfigExCol;
        public PictureBox Img_Config;
        private DmsLabel Lbl_Config;
        private TableLayoutPanel Pnl_BusuInfo;
        /// <summary>
        /// Txt_BusuAll, Txt_BusuShijisho and Txt_BusuBuhinhyoAndShijisho are private, while each of
        /// their _A1 to _A4 counterparts is public. Outside code can therefore reach the per-size
        /// boxes but not the three unsuffixed ones.
        /// </summary>
        private DmsTextBox Txt_BusuAll;
        public DmsTextBox Txt_BusuAll_A1;
        public DmsTextBox Txt_BusuAll_A2;
        public DmsTextBox Txt_BusuAll_A3;
        public DmsTextBox Txt_BusuAll_A4;
        public DmsTextBox Txt_CountA1;
        public DmsTextBox Txt_CountA2;
        public DmsTextBox Txt_CountA3;
        public DmsTextBox Txt_CountA4;
        private DmsTextBox Txt_BusuShijisho;
        public DmsTextBox Txt_BusuShijisho_A1;
        public DmsTextBox Txt_BusuShijisho_A2;
        public DmsTextBox Txt_BusuShijisho_A3;
        public DmsTextBox Txt_BusuShijisho_A4;
        public DmsTextBox Txt_CompletePrintBusu;
        public DmsTextBox Txt_RemainBusu;
        private DmsTextBox Txt_BusuBuhinhyoAndShijisho;
        public DmsTextBox Txt_BusuBuhinhyoAndShijisho_A1;
        public DmsTextBox Txt_BusuBuhinhyoAndShijisho_A2;
        public DmsTextBox Txt_BusuBuhinhyoAndShijisho_A3;
        public DmsTextBox Txt_BusuBuhinhyoAndShijisho_A4;
        private FlowLayoutPanel Pnl_BusuTitle;
        private DmsLabel Lbl_Busu;
        private DmsLabel Lbl_BasicInfo;
        private FlowLayoutPanel Pnl_MeisaiTitle;
        private DmsLabel Lbl_Meisai;
        public TableLayoutPanel Pnl_SimpleInfo;
        private TableLayoutPanel Pnl_SettingInfo;
        /// <summary>
        /// The Lbl_Info fields come in Title and Value pairs, fifteen pairs here plus
        /// Lbl_InfoColorTitle and Lbl_InfoColorValue declared later, sixteen in all.
        /// </summary>
        private DmsLabel Lbl_InfoPaperTitle;
        private DmsLabel Lbl_InfoOriTitle;
        private DmsLabel Lbl_InfoPaperValue;
        private DmsLabel Lbl_InfoOriValue;
        private DmsLabel Lbl_InfoHodomeTitle;
        private DmsLabel Lbl_InfoAnaAkeTitle;
        private DmsLabel Lbl_InfoHodomeValue;
        private DmsLabel Lbl_InfoAnaAkeValue;
        private DmsLabel Lbl_InfoDaishiTitle;
        private DmsLabel Lbl_InfoBuhinhyoTitle;
        private DmsLabel Lbl_InfoDaishiValue;
        private DmsLabel Lbl_InfoBuhinhyoValue;
        private DmsLabel Lbl_InfoHyojyunzuTitle;
        private DmsLabel Lbl_InfoDouitsuTitle;
        private DmsLabel Lbl_InfoHyojyunzuValue;
        private DmsLabel Lbl_InfoDouitsuValue;
        private DmsLabel Lbl_InfoNyusyukoTitle;
        private DmsLabel Lbl_InfoHenkyakuTitle;
        private DmsLabel Lbl_InfoNyusyukoValue;
        private DmsLabel Lbl_InfoHenkyakuValue;
        private DmsLabel Lbl_InfoSuetsukeTitle;
        private DmsLabel Lbl_InfoSuetsukeValue;
        private DmsLabel Lbl_InfoSeihonShuruiTitle;
        private DmsLabel Lbl_InfoSeihonSizeTitle;
        private DmsLabel Lbl_InfoSeihonShuruiValue;
        private DmsLabel Lbl_InfoSeihonSizeValue;
        private DmsLabel Lbl_InfoPaperSizeTitle;
        private DmsLabel Lbl_InfoPaperSizeValue;
        private DmsLabel Lbl_InfoStampTitle;
        private DmsLabel Lbl_InfoStampValue;
        private FlowLayoutPanel Pnl_PrintBusu;
        public DmsTextBox Txt_PrintBusu;
        private FlowLayoutPanel Pnl_TalraBex;
        private DmsButton Btn_Output1;
        private DmsButton Btn_Output2;
        private DmsButton Btn_Print;
        private FlowLayoutPanel Pnl_BtnRegist;
        /// <summary>
        /// This button is a separate field from isBtnCompBookBindingEnabled above, so setting that
        /// bool does not by itself change the button's Enabled property.
        /// </summary>
        private DmsButton Btn_CompBookBinding;
        private DmsButton Btn_NyukoRegist;
        private DmsButton Btn_NyukoConfirm;
        private FlowLayoutPanel Pnl_RowControl;
        private DmsLabel Lbl_RowAddDel;
        private DmsButton Btn_AddRow;
        private DmsButton Btn_DelLastRow;
        private FlowLayoutPanel Pnl_BasicInfoTitle;
        private DmsLabel Lbl_Caution;
        private DmsLabel Lbl_InfoColorTitle;
        private DmsLabel Lbl_InfoColorValue;
        private DmsLabel Lbl_GenzukoMenu;
        private DmsLabel Lbl_PrintBusu;
        /// <summary>
        /// The print-count labels for Meisai, Shijisho and BuhinhyoShijisho each exist without a
        /// suffix and with _A1 to _A4, declared in mixed order rather than grouped by size.
        /// </summary>
        private DmsLabel Lbl_MeisaiPrintBusu_A1;
        private DmsLabel Lbl_ShijishoPrintBusu_A1;
        private DmsLabel Lbl_BuhinhyoShijishoPrintBusu_A1;
        private DmsLabel Lbl_MeisaiPrintBusu;
        private DmsLabel Lbl_BuhinhyoShijishoPrintBusu;
        private DmsLabel Lbl_ShijishoPrintBusu;
        private DmsLabel Lbl_ShijishoPrintBusu_A2;
        private DmsLabel Lbl_BuhinhyoShijishoPrintBusu_A2;
        private DmsLabel Lbl_MeisaiPrintBusu_A2;
        private DmsLabel Lbl_ShijishoPrintBusu_A3;
        private DmsLabel Lbl_BuhinhyoShijishoPrintBusu_A3;
        private DmsLabel Lbl_MeisaiPrintBusu_A3;
        private DmsLabel Lbl_ShijishoPrintBusu_A4;
        private DmsLabel Lbl_BuhinhyoShijishoPrintBusu_A4;
        private DmsLabel Lbl_MeisaiPrintBusu_A4;
        private DmsLabel Lbl_BuhinhyoShijishoBusuMeisai;
        private DmsLabel Lbl_ShijishoBusuMeisai;
        private DmsLabel Lbl_MeisaiBusuMeisai;
        private DmsLabel Lbl_CountA1;
        private DmsLabel Lbl_CountA2;
        private DmsLabel Lbl_CountA3;
        private DmsLabel Lbl_CountA4;
        private DmsLabel Lbl_TotalPrintCount;
        private DmsLabel Lbl_GenzukoKomoku;
        private DmsLabel Lbl_CompletePrintBusu;
        private DmsLabel Lbl_RemainBusu;
        private TableLayoutPanel Pnl_Btn;
        private DmsButton Btn_Ryuyou;
        private DmsLabel Lbl_HyoushiSakusei;
        public DmsTextBox Txt_Tel;
        /// <summary>
        /// Cmb_ProductKbn is public. The productKbnList DataTable is declared above, but nothing in
        /// these declarations binds the two together.
        /// </summary>
        public DmsComboBox Cmb_ProductKbn;
        private DmsCheckbox Chk_Kaisyu;
        private DmsLabel Lbl_SuetsukeComment;
        public DmsTextBox Txt_Haitatsusaki;
        private DmsLabel Lbl_Haitatsusaki;
        private DmsLabel Lbl_SlashPrintSame2;
        public DmsRadioButton Chk_NoPrintSameBOM;
        /// <summary>
        /// Pnl_AllSelect is a plain Panel, not a TableLayoutPanel or FlowLayoutPanel, so controls
        /// inside it are placed by their own Location rather than by rows or flow.
        /// </summary>
        private Panel Pnl_AllSelect;
        private DmsCheckbox Chk_AllSelect;
        private DmsButton Btn_SearchGroup;
        /// <summary>
        /// Of the setting controls from here to the end, only Cmb_CallSetting is public; the
        /// setting buttons and Chk_AutomaticallyCall are private to this class.
        /// </summary>
        private TableLayoutPanel Pnl_Template;
        private DmsButton Btn_SaveSetting;
        private DmsCheckbox Chk_AutomaticallyCall;
        private DmsLabel Lbl_CallSetting;
        private DmsButton Btn_DeleteSetting;
        private DmsButton Btn_ReflectSetting;
        public DmsComboBox Cmb_CallSetting;
    }
}
