using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;
using FarPoint.Win.Spread;

namespace DrawingManagementParking.Window
{
    partial class GP0002A_Shijisho
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// 画面の部品を作り、並べ、各イベントをこの画面の処理につなぐ。
        /// 部品は基底画面の panel に載せる（指示書共通処理は panel の下を名前で探す）。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            // ---- 上段：指示書No・状態・呼出し・凡例 ----
            this.Lbl_ShijishoNoTitle = new DmsLabel { Name = "Lbl_ShijishoNoTitle", Text = "指示書No.", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Lbl_ShijishoNo = new DmsLabel { Name = "Lbl_ShijishoNo", AutoSize = false, Size = new Size(140, 22), BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleLeft, Margin = new Padding(3, 4, 12, 3) };
            this.Lbl_TourokuStatusTitle = new DmsLabel { Name = "Lbl_TourokuStatusTitle", Text = "登録状態", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Lbl_TourokuStatusName = new DmsLabel { Name = "Lbl_TourokuStatusName", AutoSize = false, Size = new Size(90, 22), BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleLeft, Margin = new Padding(3, 4, 12, 3) };
            this.Lbl_ShoninStatusTitle = new DmsLabel { Name = "Lbl_ShoninStatusTitle", Text = "承認状況", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Lbl_ShoninStatusName = new DmsLabel { Name = "Lbl_ShoninStatusName", AutoSize = false, Size = new Size(90, 22), BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleLeft, Margin = new Padding(3, 4, 12, 3) };
            this.Lbl_ShoniDateTitle = new DmsLabel { Name = "Lbl_ShoniDateTitle", Text = "承認日", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Lbl_ShoninDate = new DmsLabel { Name = "Lbl_ShoninDate", AutoSize = false, Size = new Size(140, 22), BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleLeft, Margin = new Padding(3, 4, 12, 3) };
            this.Lbl_ShijishoNoYobidashi = new DmsLabel { Name = "Lbl_ShijishoNoYobidashi", Text = "指示書No.呼出", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Txt_ShijishoNoYobidashi = new DmsTextBox { Name = "Txt_ShijishoNoYobidashi", Width = 130 };
            this.Btn_ShijishoNoYobidashi = new DmsButton { Name = "Btn_ShijishoNoYobidashi", Text = "呼出", Size = new Size(70, 26) };
            this.Lbl_Hanrei = new DmsLabel { Name = "Lbl_Hanrei", Text = "凡例", AutoSize = true, ForeColor = Color.Blue, Cursor = Cursors.Hand, Font = new Font(Control.DefaultFont, FontStyle.Underline), Margin = new Padding(12, 8, 3, 3) };
            this.Lay_Top = new FlowLayoutPanel { Name = "Lay_Top", AutoSize = true, WrapContents = true, Dock = DockStyle.Fill };
            this.Lay_Top.Controls.AddRange(new Control[] {
                this.Lbl_ShijishoNoTitle, this.Lbl_ShijishoNo, this.Lbl_TourokuStatusTitle, this.Lbl_TourokuStatusName,
                this.Lbl_ShoninStatusTitle, this.Lbl_ShoninStatusName, this.Lbl_ShoniDateTitle, this.Lbl_ShoninDate,
                this.Lbl_ShijishoNoYobidashi, this.Txt_ShijishoNoYobidashi, this.Btn_ShijishoNoYobidashi, this.Lbl_Hanrei });

            // ---- 採番：製品区分・文書区分・作番・孫番 ----
            this.Lbl_SeihinKbnTitle = new DmsLabel { Name = "Lbl_SeihinKbnTitle", Text = "製品区分", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Cmb_SeihinKbn = new DmsComboBox { Name = "Cmb_SeihinKbn", Width = 140, DropDownStyle = ComboBoxStyle.DropDownList };
            this.Lbl_BunshoTitle = new DmsLabel { Name = "Lbl_BunshoTitle", Text = "文書区分", AutoSize = true, Margin = new Padding(12, 8, 3, 3) };
            this.Cmb_Bunsho = new DmsComboBox { Name = "Cmb_Bunsho", Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
            this.Lbl_SakubanTitle = new DmsLabel { Name = "Lbl_SakubanTitle", Text = "作番", AutoSize = true, Margin = new Padding(12, 8, 3, 3) };
            this.Txt_Sakuban = new DmsTextBox { Name = "Txt_Sakuban", Width = 110, MaxLength = 10 };
            this.Lbl_SakubanHyphen = new DmsLabel { Name = "Lbl_SakubanHyphen", Text = "-", AutoSize = true, Margin = new Padding(0, 8, 0, 3) };
            this.Txt_Magoban = new DmsTextBox { Name = "Txt_Magoban", Width = 70, MaxLength = 6 };
            this.Btn_SakubanDaicho = new DmsButton { Name = "Btn_SakubanDaicho", Text = "作番台帳", Size = new Size(90, 26) };
            this.Btn_Saiban = new DmsButton { Name = "Btn_Saiban", Text = "採番", Size = new Size(80, 26) };
            this.Lay_Sakuban = new FlowLayoutPanel { Name = "Lay_Sakuban", AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            this.Lay_Sakuban.Controls.AddRange(new Control[] {
                this.Lbl_SakubanTitle, this.Txt_Sakuban, this.Lbl_SakubanHyphen, this.Txt_Magoban, this.Btn_SakubanDaicho, this.Btn_Saiban });
            this.Btn_TehaiIraiImport = new DmsButton { Name = "Btn_TehaiIraiImport", Text = "手配依頼取込", Size = new Size(110, 26), Margin = new Padding(12, 3, 3, 3) };
            this.Lay_Header = new FlowLayoutPanel { Name = "Lay_Header", AutoSize = true, WrapContents = true, Dock = DockStyle.Fill };
            this.Lay_Header.Controls.AddRange(new Control[] {
                this.Lbl_SeihinKbnTitle, this.Cmb_SeihinKbn, this.Lbl_BunshoTitle, this.Cmb_Bunsho, this.Lay_Sakuban, this.Btn_TehaiIraiImport });

            // ---- 指示書ヘッダ（開閉） ----
            this.Img_ShijishoHeader = new PictureBox { Name = "Img_ShijishoHeader", Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.CenterImage, Cursor = Cursors.Hand, Margin = new Padding(3, 6, 3, 3) };
            this.Lbl_ShijishoHeader = new DmsLabel { Name = "Lbl_ShijishoHeader", Text = "指示書ヘッダ", AutoSize = true, Margin = new Padding(3, 6, 12, 3) };
            this.Lbl_View_Katashiki = new DmsLabel { Name = "Lbl_View_Katashiki", Text = "型式", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Txt_View_Katashiki = new DmsTextBox { Name = "Txt_View_Katashiki", Width = 300 };
            this.Lay_ShijishoHeaderTitle = new FlowLayoutPanel { Name = "Lay_ShijishoHeaderTitle", AutoSize = true, WrapContents = false, Dock = DockStyle.Fill };
            this.Lay_ShijishoHeaderTitle.Controls.AddRange(new Control[] {
                this.Img_ShijishoHeader, this.Lbl_ShijishoHeader, this.Lbl_View_Katashiki, this.Txt_View_Katashiki });

            this.Lbl_HakkoNameTitle = new DmsLabel { Name = "Lbl_HakkoNameTitle", Text = "発行者", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Txt_HakkoName = new DmsTextBox { Name = "Txt_HakkoName", Width = 160 };
            this.Lbl_HakkoRiyuTitle = new DmsLabel { Name = "Lbl_HakkoRiyuTitle", Text = "発行理由", AutoSize = true, Margin = new Padding(12, 6, 3, 3) };
            this.Txt_HakkoRiyu = new DmsTextBox { Name = "Txt_HakkoRiyu", Width = 420 };
            this.Lay_Hakko = new FlowLayoutPanel { Name = "Lay_Hakko", AutoSize = true, WrapContents = true, Margin = new Padding(0) };
            this.Lay_Hakko.Controls.AddRange(new Control[] { this.Lbl_HakkoNameTitle, this.Txt_HakkoName, this.Lbl_HakkoRiyuTitle, this.Txt_HakkoRiyu });

            // 関連指示書No.（入力チェックは見出しと同じ親の下から Txt_KanrenShijishoNo1～3 を探す）
            this.Lbl_KanrenShijishoTitle = new DmsLabel { Name = "Lbl_KanrenShijishoTitle", Text = "関連指示書No.", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Txt_KanrenShijishoNo1 = new DmsTextBox { Name = "Txt_KanrenShijishoNo1", Width = 130 };
            this.Txt_KanrenShijishoNo2 = new DmsTextBox { Name = "Txt_KanrenShijishoNo2", Width = 130 };
            this.Txt_KanrenShijishoNo3 = new DmsTextBox { Name = "Txt_KanrenShijishoNo3", Width = 130 };
            this.Lbl_JisshiTitle = new DmsLabel { Name = "Lbl_JisshiTitle", Text = "空港名/物件名", AutoSize = true, Margin = new Padding(12, 6, 3, 3) };
            this.Txt_Jisshi = new DmsTextBox { Name = "Txt_Jisshi", Width = 220 };
            this.Lay_Kanren = new FlowLayoutPanel { Name = "Lay_Kanren", AutoSize = true, WrapContents = true, Margin = new Padding(0) };
            this.Lay_Kanren.Controls.AddRange(new Control[] {
                this.Lbl_KanrenShijishoTitle, this.Txt_KanrenShijishoNo1, this.Txt_KanrenShijishoNo2, this.Txt_KanrenShijishoNo3, this.Lbl_JisshiTitle, this.Txt_Jisshi });

            this.Lbl_KatashikiTitle = new DmsLabel { Name = "Lbl_KatashikiTitle", Text = "型式", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Txt_Katashiki = new DmsTextBox { Name = "Txt_Katashiki", Width = 300 };
            this.Lbl_NonyusakiTitle = new DmsLabel { Name = "Lbl_NonyusakiTitle", Text = "納入先", AutoSize = true, Margin = new Padding(12, 6, 3, 3) };
            this.Txt_Nonyusaki = new DmsTextBox { Name = "Txt_Nonyusaki", Width = 300 };
            this.Lay_Katashiki = new FlowLayoutPanel { Name = "Lay_Katashiki", AutoSize = true, WrapContents = true, Margin = new Padding(0) };
            this.Lay_Katashiki.Controls.AddRange(new Control[] { this.Lbl_KatashikiTitle, this.Txt_Katashiki, this.Lbl_NonyusakiTitle, this.Txt_Nonyusaki });

            // センター：部品表No.・不良コード／原図訂正
            this.Lbl_BuhinhyoNo = new DmsLabel { Name = "Lbl_BuhinhyoNo", Text = "部品表No.", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Txt_BuhinhyoNo = new DmsTextBox { Name = "Txt_BuhinhyoNo", Width = 160 };
            this.Lbl_FuryoCode = new DmsLabel { Name = "Lbl_FuryoCode", Text = "不良コード", AutoSize = true, Margin = new Padding(12, 6, 3, 3) };
            this.Cmb_BadCode = new DmsComboBox { Name = "Cmb_BadCode", Width = 100 };
            this.Lay_Center_Left = new FlowLayoutPanel { Name = "Lay_Center_Left", AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            this.Lay_Center_Left.Controls.AddRange(new Control[] { this.Lbl_BuhinhyoNo, this.Txt_BuhinhyoNo, this.Lbl_FuryoCode, this.Cmb_BadCode });
            this.Lbl_GenzuTeiseiTitle = new DmsLabel { Name = "Lbl_GenzuTeiseiTitle", Text = "原図訂正", AutoSize = true, Margin = new Padding(12, 6, 3, 3) };
            this.Chk_GenzuTeiseiSumi = new DmsCheckbox { Name = "Chk_GenzuTeiseiSumi", Text = "済", AutoSize = true };
            this.Chk_GenzuTeiseiMi = new DmsCheckbox { Name = "Chk_GenzuTeiseiMi", Text = "未済", AutoSize = true };
            this.Chk_GenzuTeiseiFuyo = new DmsCheckbox { Name = "Chk_GenzuTeiseiFuyo", Text = "不要", AutoSize = true };
            this.Chk_GenzuTeiseiHikaeSumi = new DmsCheckbox { Name = "Chk_GenzuTeiseiHikaeSumi", Text = "控済", AutoSize = true };
            this.Lay_GenzuTeisei = new FlowLayoutPanel { Name = "Lay_GenzuTeisei", AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            this.Lay_GenzuTeisei.Controls.AddRange(new Control[] {
                this.Lbl_GenzuTeiseiTitle, this.Chk_GenzuTeiseiSumi, this.Chk_GenzuTeiseiMi, this.Chk_GenzuTeiseiFuyo, this.Chk_GenzuTeiseiHikaeSumi });
            this.Lay_Center = new FlowLayoutPanel { Name = "Lay_Center", AutoSize = true, WrapContents = true, Margin = new Padding(0) };
            this.Lay_Center.Controls.AddRange(new Control[] { this.Lay_Center_Left, this.Lay_GenzuTeisei });

            // 台数（入力チェックは見出しと同じ親の下から Txt_DaisuD～A を探す）・希望納期
            this.Lbl_DaisuTitle = new DmsLabel { Name = "Lbl_DaisuTitle", Text = "台数", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Lbl_DaisuDTitle = new DmsLabel { Name = "Lbl_DaisuDTitle", Text = "D", AutoSize = true, Margin = new Padding(6, 6, 0, 3) };
            this.Txt_DaisuD = new DmsTextBox { Name = "Txt_DaisuD", Width = 50, TextAlign = HorizontalAlignment.Right };
            this.Lbl_DaisuCTitle = new DmsLabel { Name = "Lbl_DaisuCTitle", Text = "C", AutoSize = true, Margin = new Padding(6, 6, 0, 3) };
            this.Txt_DaisuC = new DmsTextBox { Name = "Txt_DaisuC", Width = 50, TextAlign = HorizontalAlignment.Right };
            this.Lbl_DaisuBTitle = new DmsLabel { Name = "Lbl_DaisuBTitle", Text = "B", AutoSize = true, Margin = new Padding(6, 6, 0, 3) };
            this.Txt_DaisuB = new DmsTextBox { Name = "Txt_DaisuB", Width = 50, TextAlign = HorizontalAlignment.Right };
            this.Lbl_DaisuATitle = new DmsLabel { Name = "Lbl_DaisuATitle", Text = "A", AutoSize = true, Margin = new Padding(6, 6, 0, 3) };
            this.Txt_DaisuA = new DmsTextBox { Name = "Txt_DaisuA", Width = 50, TextAlign = HorizontalAlignment.Right };
            this.Lay_Daisu = new FlowLayoutPanel { Name = "Lay_Daisu", AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            this.Lay_Daisu.Controls.AddRange(new Control[] {
                this.Lbl_DaisuTitle, this.Lbl_DaisuDTitle, this.Txt_DaisuD, this.Lbl_DaisuCTitle, this.Txt_DaisuC,
                this.Lbl_DaisuBTitle, this.Txt_DaisuB, this.Lbl_DaisuATitle, this.Txt_DaisuA });
            this.Lbl_KiboNokiTitle = new DmsLabel { Name = "Lbl_KiboNokiTitle", Text = "希望納期", AutoSize = true, Margin = new Padding(12, 6, 3, 3) };
            this.Date_KiboNoki = new DmsDate { Name = "Date_KiboNoki", Width = 120 };
            this.Lay_KiboNoki = new FlowLayoutPanel { Name = "Lay_KiboNoki", AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            this.Lay_KiboNoki.Controls.AddRange(new Control[] { this.Lbl_KiboNokiTitle, this.Date_KiboNoki });
            this.Lay_DaisuNoki = new FlowLayoutPanel { Name = "Lay_DaisuNoki", AutoSize = true, WrapContents = true, Margin = new Padding(0) };
            this.Lay_DaisuNoki.Controls.AddRange(new Control[] { this.Lay_Daisu, this.Lay_KiboNoki });

            // 配布先（指示書共通処理は Lay_Haifusaki の下から Txt_Haifu2～7 と Txt_Haifu2Name～7Name を探す）
            this.Lbl_HaifusakiTitle = new DmsLabel { Name = "Lbl_HaifusakiTitle", Text = "配布先", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Lbl_HaifuHikae = new DmsLabel { Name = "Lbl_HaifuHikae", Text = "(控)", AutoSize = true, Margin = new Padding(6, 6, 0, 3) };
            this.Txt_HaifuHikae = new DmsTextBox { Name = "Txt_HaifuHikae", Width = 36, MaxLength = 2, TextAlign = HorizontalAlignment.Right };
            this.Txt_Haifu2Name = new DmsTextBox { Name = "Txt_Haifu2Name", Width = 90, Margin = new Padding(9, 3, 0, 3) };
            this.Txt_Haifu2 = new DmsTextBox { Name = "Txt_Haifu2", Width = 36, MaxLength = 2, TextAlign = HorizontalAlignment.Right };
            this.Txt_Haifu3Name = new DmsTextBox { Name = "Txt_Haifu3Name", Width = 90, Margin = new Padding(9, 3, 0, 3) };
            this.Txt_Haifu3 = new DmsTextBox { Name = "Txt_Haifu3", Width = 36, MaxLength = 2, TextAlign = HorizontalAlignment.Right };
            this.Txt_Haifu4Name = new DmsTextBox { Name = "Txt_Haifu4Name", Width = 90, Margin = new Padding(9, 3, 0, 3) };
            this.Txt_Haifu4 = new DmsTextBox { Name = "Txt_Haifu4", Width = 36, MaxLength = 2, TextAlign = HorizontalAlignment.Right };
            this.Txt_Haifu5Name = new DmsTextBox { Name = "Txt_Haifu5Name", Width = 90, Margin = new Padding(9, 3, 0, 3) };
            this.Txt_Haifu5 = new DmsTextBox { Name = "Txt_Haifu5", Width = 36, MaxLength = 2, TextAlign = HorizontalAlignment.Right };
            this.Txt_Haifu6Name = new DmsTextBox { Name = "Txt_Haifu6Name", Width = 90, Margin = new Padding(9, 3, 0, 3) };
            this.Txt_Haifu6 = new DmsTextBox { Name = "Txt_Haifu6", Width = 36, MaxLength = 2, TextAlign = HorizontalAlignment.Right };
            this.Txt_Haifu7Name = new DmsTextBox { Name = "Txt_Haifu7Name", Width = 90, Margin = new Padding(9, 3, 0, 3) };
            this.Txt_Haifu7 = new DmsTextBox { Name = "Txt_Haifu7", Width = 36, MaxLength = 2, TextAlign = HorizontalAlignment.Right };
            this.Lay_Haifusaki = new FlowLayoutPanel { Name = "Lay_Haifusaki", AutoSize = true, WrapContents = true, Margin = new Padding(0) };
            this.Lay_Haifusaki.Controls.AddRange(new Control[] {
                this.Lbl_HaifusakiTitle, this.Lbl_HaifuHikae, this.Txt_HaifuHikae,
                this.Txt_Haifu2Name, this.Txt_Haifu2, this.Txt_Haifu3Name, this.Txt_Haifu3, this.Txt_Haifu4Name, this.Txt_Haifu4,
                this.Txt_Haifu5Name, this.Txt_Haifu5, this.Txt_Haifu6Name, this.Txt_Haifu6, this.Txt_Haifu7Name, this.Txt_Haifu7 });

            // メール配信
            this.Lbl_maileHaishin = new DmsLabel { Name = "Lbl_maileHaishin", Text = "手配指示メール配信", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Chk_MaileHaishin = new DmsCheckbox { Name = "Chk_MaileHaishin", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Lbl_mailTehaiGroup = new DmsLabel { Name = "Lbl_mailTehaiGroup", Text = "メール配信グループ", AutoSize = true, Margin = new Padding(12, 6, 3, 3) };
            this.Cmb_MailHaishinGroup = new DmsComboBox { Name = "Cmb_MailHaishinGroup", Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.Lbl_MaileHaishinMessage = new DmsLabel { Name = "Lbl_MaileHaishinMessage", AutoSize = true, ForeColor = Color.Red, Margin = new Padding(12, 6, 3, 3) };
            this.Lay_Mail = new FlowLayoutPanel { Name = "Lay_Mail", AutoSize = true, WrapContents = true, Margin = new Padding(0) };
            this.Lay_Mail.Controls.AddRange(new Control[] {
                this.Lbl_maileHaishin, this.Chk_MaileHaishin, this.Lbl_mailTehaiGroup, this.Cmb_MailHaishinGroup, this.Lbl_MaileHaishinMessage });

            // 備考・手配SeqNo
            this.Lbl_BikoTitle = new DmsLabel { Name = "Lbl_BikoTitle", Text = "備考", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Txt_Biko = new DmsTextBox { Name = "Txt_Biko", Multiline = true, ScrollBars = ScrollBars.Vertical, Size = new Size(520, 64) };
            this.Lbl_TehaiseqnoTitle = new DmsLabel { Name = "Lbl_TehaiseqnoTitle", Text = "手配SeqNo", AutoSize = true, Margin = new Padding(12, 6, 3, 3) };
            this.Txt_Tehaiseqno = new DmsTextBox { Name = "Txt_Tehaiseqno", Width = 100, ReadOnly = true };
            this.Lay_Biko = new FlowLayoutPanel { Name = "Lay_Biko", AutoSize = true, WrapContents = true, Margin = new Padding(0) };
            this.Lay_Biko.Controls.AddRange(new Control[] { this.Lbl_BikoTitle, this.Txt_Biko, this.Lbl_TehaiseqnoTitle, this.Txt_Tehaiseqno });

            this.Lay_ShijishoHeader = new FlowLayoutPanel { Name = "Lay_ShijishoHeader", AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, Location = new Point(6, 18) };
            this.Lay_ShijishoHeader.Controls.AddRange(new Control[] {
                this.Lay_Hakko, this.Lay_Kanren, this.Lay_Katashiki, this.Lay_Center, this.Lay_DaisuNoki, this.Lay_Haifusaki, this.Lay_Mail, this.Lay_Biko });
            this.Grp_ShijishoHeader = new GroupBox { Name = "Grp_ShijishoHeader", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Fill };
            this.Grp_ShijishoHeader.Controls.Add(this.Lay_ShijishoHeader);

            // ---- 特記事項（開閉） ----
            this.Img_Tokki = new PictureBox { Name = "Img_Tokki", Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.CenterImage, Cursor = Cursors.Hand, Margin = new Padding(3, 6, 3, 3) };
            this.Lbl_Tokki = new DmsLabel { Name = "Lbl_Tokki", Text = "特記事項", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Lay_TokkiTitle = new FlowLayoutPanel { Name = "Lay_TokkiTitle", AutoSize = true, WrapContents = false, Dock = DockStyle.Fill };
            this.Lay_TokkiTitle.Controls.AddRange(new Control[] { this.Img_Tokki, this.Lbl_Tokki });
            this.Txt_Tokki = new DmsTextBox { Name = "Txt_Tokki", Multiline = true, ScrollBars = ScrollBars.Vertical, Size = new Size(900, 64), MaxLength = 3000 };

            // ---- 指示書明細 ----
            this.Lbl_RowAddDel = new DmsLabel { Name = "Lbl_RowAddDel", Text = "明細行", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Btn_AddRow = new DmsButton { Name = "Btn_AddRow", Text = "行追加", Size = new Size(80, 26) };
            this.Btn_DelLastRow = new DmsButton { Name = "Btn_DelLastRow", Text = "最終行削除", Size = new Size(90, 26) };
            this.Lay_RowAddDel = new FlowLayoutPanel { Name = "Lay_RowAddDel", AutoSize = true, WrapContents = false, Dock = DockStyle.Fill };
            this.Lay_RowAddDel.Controls.AddRange(new Control[] { this.Lbl_RowAddDel, this.Btn_AddRow, this.Btn_DelLastRow });
            this.Spr_ShijishoMeisai = new DmsSpread { Name = "Spr_ShijishoMeisai", Size = new Size(1000, 300), MinimumSize = new Size(600, 200), Dock = DockStyle.Fill };
            this.Spr_ShijishoMeisai.Sheets.Add(new SheetView { SheetName = "Sheet1" });

            // ---- 添付ファイル（開閉） ----
            this.Img_SeisakuOrder = new PictureBox { Name = "Img_SeisakuOrder", Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.CenterImage, Cursor = Cursors.Hand, Margin = new Padding(3, 6, 3, 3) };
            this.Lbl_SeisakuOrder = new DmsLabel { Name = "Lbl_SeisakuOrder", Text = "添付ファイル", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Lay_SeisakuOrder = new FlowLayoutPanel { Name = "Lay_SeisakuOrder", AutoSize = true, WrapContents = false, Dock = DockStyle.Fill };
            this.Lay_SeisakuOrder.Controls.AddRange(new Control[] { this.Img_SeisakuOrder, this.Lbl_SeisakuOrder });
            this.Con_AddedFiles = new DrawingManagement.Form.UcUploadAddedFiles { Name = "Con_AddedFiles", Size = new Size(900, 150), Dock = DockStyle.Fill };
            this.Grp_SeisakuOrder = new GroupBox { Name = "Grp_SeisakuOrder", Size = new Size(920, 180), Dock = DockStyle.Fill };
            this.Grp_SeisakuOrder.Controls.Add(this.Con_AddedFiles);

            // ---- 下段のボタン ----
            this.Btn_PreviewPDF = new DmsButton { Name = "Btn_PreviewPDF", Text = "プレビュー", Size = new Size(100, 30) };
            this.Btn_TempSave = new DmsButton { Name = "Btn_TempSave", Text = "一時保存", Size = new Size(100, 30) };
            this.Btn_Regist = new DmsButton { Name = "Btn_Regist", Text = "登録", Size = new Size(100, 30) };
            this.Btn_CopyRequest = new DmsButton { Name = "Btn_CopyRequest", Text = "コピー依頼", Size = new Size(100, 30) };
            this.Btn_OutputCsv = new DmsButton { Name = "Btn_OutputCsv", Text = "CSV出力", Size = new Size(100, 30) };
            this.Btn_ImportCSV = new DmsButton { Name = "Btn_ImportCSV", Text = "CSV取込", Size = new Size(100, 30) };
            this.Btn_ImportShijishoExcel = new DmsButton { Name = "Btn_ImportShijishoExcel", Text = "指示書Excel取込", Size = new Size(120, 30) };
            this.Lay_BtnBase = new FlowLayoutPanel { Name = "Lay_BtnBase", AutoSize = true, WrapContents = true, Dock = DockStyle.Fill };
            this.Lay_BtnBase.Controls.AddRange(new Control[] {
                this.Btn_PreviewPDF, this.Btn_TempSave, this.Btn_Regist, this.Btn_CopyRequest,
                this.Btn_OutputCsv, this.Btn_ImportCSV, this.Btn_ImportShijishoExcel });

            // ---- 画面全体（上から順に一列） ----
            this.Lay_Display = new TableLayoutPanel { Name = "Lay_Display", AutoSize = true, ColumnCount = 1, Dock = DockStyle.Top };
            this.Lay_Display.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Control[] rows = new Control[] {
                this.Lay_Top, this.Lay_Header, this.Lay_ShijishoHeaderTitle, this.Grp_ShijishoHeader, this.Lay_TokkiTitle, this.Txt_Tokki,
                this.Lay_RowAddDel, this.Spr_ShijishoMeisai, this.Lay_SeisakuOrder, this.Grp_SeisakuOrder, this.Lay_BtnBase };
            this.Lay_Display.RowCount = rows.Length;
            for (int i = 0; i < rows.Length; i++)
            {
                this.Lay_Display.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                this.Lay_Display.Controls.Add(rows[i], 0, i);
            }

            // ---- PDF 変換中の表示（指示書共通処理が出し入れする） ----
            this.Lbl_WaitMessage = new DmsLabel { Name = "Lbl_WaitMessage", Text = "PDFに変換しています。しばらくお待ちください。", AutoSize = true, Location = new Point(16, 16) };
            this.Lbl_WaitingStatus = new DmsLabel { Name = "Lbl_WaitingStatus", AutoSize = true, Location = new Point(16, 40) };
            this.Pgb_Conversion = new ProgressBar { Name = "Pgb_Conversion", Location = new Point(16, 64), Size = new Size(368, 20) };
            this.Pnl_WaitMessage = new DmsPanel { Name = "Pnl_WaitMessage", Size = new Size(400, 100), Location = new Point(300, 200), BorderStyle = BorderStyle.FixedSingle, BackColor = SystemColors.Info, Visible = false };
            this.Pnl_WaitMessage.Controls.AddRange(new Control[] { this.Lbl_WaitMessage, this.Lbl_WaitingStatus, this.Pgb_Conversion });

            this.panel.Controls.Add(this.Lay_Display);
            this.panel.Controls.Add(this.Pnl_WaitMessage);
            this.Pnl_WaitMessage.BringToFront();

            // ---- イベント ----
            this.Load += new System.EventHandler(this.GP0002_Shijisho_Load);
            this.FormClosing += new FormClosingEventHandler(this.GP0002A_Shijisho_FormClosing);
            this.KeyDown += new KeyEventHandler(this.Form_KeyDown);
            this.Btn_ShijishoNoYobidashi.Click += new System.EventHandler(this.Btn_ShijishoNoYobidashi_Click);
            this.Txt_ShijishoNoYobidashi.Leave += new System.EventHandler(this.Txt_ShijishoNoYobidashi_Leave);
            this.Lbl_Hanrei.Click += new System.EventHandler(this.Lbl_Hanrei_Click);
            this.Btn_SakubanDaicho.Click += new System.EventHandler(this.Btn_SakubanDaicho_Click);
            this.Btn_Saiban.Click += new System.EventHandler(this.Btn_Saiban_Click);
            this.Btn_TehaiIraiImport.Click += new System.EventHandler(this.Btn_TehaiIraiImport_Click);
            this.Img_ShijishoHeader.Click += new System.EventHandler(this.OnToggleDispImageClick);
            this.Img_Tokki.Click += new System.EventHandler(this.OnToggleDispImageClick);
            this.Img_SeisakuOrder.Click += new System.EventHandler(this.OnToggleDispImageClick);
            this.Txt_Katashiki.TextChanged += new System.EventHandler(this.Txt_Katashiki_TextChanged);
            this.Txt_View_Katashiki.TextChanged += new System.EventHandler(this.Txt_View_Katashiki_TextChanged);
            this.Cmb_BadCode.Leave += new System.EventHandler(this.Cmb_BadCode_Leave);
            this.Chk_MaileHaishin.Click += new System.EventHandler(this.Chk_MaileHaishin_ClickEvent);
            this.Btn_AddRow.Click += new System.EventHandler(this.Btn_AddRow_Click);
            this.Btn_DelLastRow.Click += new System.EventHandler(this.Btn_DelLastRow_Click);
            // 明細の Change・CellClick（右クリックメニュー）は InitSpread でつなぐ
            this.Spr_ShijishoMeisai.CellDoubleClick += new CellClickEventHandler(this.Spr_ShijishoMeisai_CellDoubleClick);
            this.Spr_ShijishoMeisai.ButtonClicked += new EditorNotifyEventHandler(this.Spr_ShijishoMeisai_ButtonClicked);
            this.Spr_ShijishoMeisai.Error += new ErrorEventHandler(this.Spr_ShijishoMeisai_Error);
            this.Spr_ShijishoMeisai.KeyDown += new KeyEventHandler(this.Spr_ShijishoMeisai_KeyDown);
            this.Btn_PreviewPDF.Click += new System.EventHandler(this.Btn_PreviewPDF_Click);
            this.Btn_TempSave.Click += new System.EventHandler(this.Btn_TempSave_Click);
            this.Btn_Regist.Click += new System.EventHandler(this.Btn_Regist_Click);
            this.Btn_CopyRequest.Click += new System.EventHandler(this.Btn_CopyRequest_Click);
            this.Btn_OutputCsv.Click += new System.EventHandler(this.Btn_OutputCsv_Click);
            this.Btn_ImportCSV.Click += new System.EventHandler(this.Btn_ImportCSV_Click);
            this.Btn_ImportShijishoExcel.Click += new System.EventHandler(this.Btn_ImportShijishoExcel_Click);

            // ---- 画面 ----
            this.KeyPreview = true;
            this.Name = "GP0002A_Shijisho";
            this.Text = "指示書";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(1100, 760);
        }

        #endregion

        // 指示書共通処理（ShijishoCommonFunc）が外から読む部品
        internal FlowLayoutPanel Lay_Haifusaki;
        internal DmsSpread Spr_ShijishoMeisai;
        internal DrawingManagement.Form.UcUploadAddedFiles Con_AddedFiles;
        internal DmsPanel Pnl_WaitMessage;
        internal DmsLabel Lbl_ShijishoNo;
        internal DmsComboBox Cmb_SeihinKbn;
        internal DmsComboBox Cmb_Bunsho;
        internal DmsTextBox Txt_Sakuban;
        internal DmsTextBox Txt_Magoban;

        private TableLayoutPanel Lay_Display;
        private FlowLayoutPanel Lay_Top;
        private DmsLabel Lbl_ShijishoNoTitle;
        private DmsLabel Lbl_TourokuStatusTitle;
        private DmsLabel Lbl_TourokuStatusName;
        private DmsLabel Lbl_ShoninStatusTitle;
        private DmsLabel Lbl_ShoninStatusName;
        private DmsLabel Lbl_ShoniDateTitle;
        private DmsLabel Lbl_ShoninDate;
        private DmsLabel Lbl_ShijishoNoYobidashi;
        private DmsTextBox Txt_ShijishoNoYobidashi;
        private DmsButton Btn_ShijishoNoYobidashi;
        private DmsLabel Lbl_Hanrei;
        private FlowLayoutPanel Lay_Header;
        private DmsLabel Lbl_SeihinKbnTitle;
        private DmsLabel Lbl_BunshoTitle;
        private FlowLayoutPanel Lay_Sakuban;
        private DmsLabel Lbl_SakubanTitle;
        private DmsLabel Lbl_SakubanHyphen;
        private DmsButton Btn_SakubanDaicho;
        private DmsButton Btn_Saiban;
        private DmsButton Btn_TehaiIraiImport;
        private FlowLayoutPanel Lay_ShijishoHeaderTitle;
        private PictureBox Img_ShijishoHeader;
        private DmsLabel Lbl_ShijishoHeader;
        private DmsLabel Lbl_View_Katashiki;
        private DmsTextBox Txt_View_Katashiki;
        private GroupBox Grp_ShijishoHeader;
        private FlowLayoutPanel Lay_ShijishoHeader;
        private FlowLayoutPanel Lay_Hakko;
        private DmsLabel Lbl_HakkoNameTitle;
        private DmsTextBox Txt_HakkoName;
        private DmsLabel Lbl_HakkoRiyuTitle;
        private DmsTextBox Txt_HakkoRiyu;
        private FlowLayoutPanel Lay_Kanren;
        private DmsLabel Lbl_KanrenShijishoTitle;
        private DmsTextBox Txt_KanrenShijishoNo1;
        private DmsTextBox Txt_KanrenShijishoNo2;
        private DmsTextBox Txt_KanrenShijishoNo3;
        private DmsLabel Lbl_JisshiTitle;
        private DmsTextBox Txt_Jisshi;
        private FlowLayoutPanel Lay_Katashiki;
        private DmsLabel Lbl_KatashikiTitle;
        private DmsTextBox Txt_Katashiki;
        private DmsLabel Lbl_NonyusakiTitle;
        private DmsTextBox Txt_Nonyusaki;
        private FlowLayoutPanel Lay_Center;
        private FlowLayoutPanel Lay_Center_Left;
        private DmsLabel Lbl_BuhinhyoNo;
        private DmsTextBox Txt_BuhinhyoNo;
        private DmsLabel Lbl_FuryoCode;
        private DmsComboBox Cmb_BadCode;
        private FlowLayoutPanel Lay_GenzuTeisei;
        private DmsLabel Lbl_GenzuTeiseiTitle;
        private DmsCheckbox Chk_GenzuTeiseiSumi;
        private DmsCheckbox Chk_GenzuTeiseiMi;
        private DmsCheckbox Chk_GenzuTeiseiFuyo;
        private DmsCheckbox Chk_GenzuTeiseiHikaeSumi;
        private FlowLayoutPanel Lay_DaisuNoki;
        private FlowLayoutPanel Lay_Daisu;
        private DmsLabel Lbl_DaisuTitle;
        private DmsLabel Lbl_DaisuDTitle;
        private DmsTextBox Txt_DaisuD;
        private DmsLabel Lbl_DaisuCTitle;
        private DmsTextBox Txt_DaisuC;
        private DmsLabel Lbl_DaisuBTitle;
        private DmsTextBox Txt_DaisuB;
        private DmsLabel Lbl_DaisuATitle;
        private DmsTextBox Txt_DaisuA;
        private FlowLayoutPanel Lay_KiboNoki;
        private DmsLabel Lbl_KiboNokiTitle;
        private DmsDate Date_KiboNoki;
        private DmsLabel Lbl_HaifusakiTitle;
        private DmsLabel Lbl_HaifuHikae;
        private DmsTextBox Txt_HaifuHikae;
        private DmsTextBox Txt_Haifu2Name;
        private DmsTextBox Txt_Haifu2;
        private DmsTextBox Txt_Haifu3Name;
        private DmsTextBox Txt_Haifu3;
        private DmsTextBox Txt_Haifu4Name;
        private DmsTextBox Txt_Haifu4;
        private DmsTextBox Txt_Haifu5Name;
        private DmsTextBox Txt_Haifu5;
        private DmsTextBox Txt_Haifu6Name;
        private DmsTextBox Txt_Haifu6;
        private DmsTextBox Txt_Haifu7Name;
        private DmsTextBox Txt_Haifu7;
        private FlowLayoutPanel Lay_Mail;
        private DmsLabel Lbl_maileHaishin;
        private DmsCheckbox Chk_MaileHaishin;
        private DmsLabel Lbl_mailTehaiGroup;
        private DmsComboBox Cmb_MailHaishinGroup;
        private DmsLabel Lbl_MaileHaishinMessage;
        private FlowLayoutPanel Lay_Biko;
        private DmsLabel Lbl_BikoTitle;
        private DmsTextBox Txt_Biko;
        private DmsLabel Lbl_TehaiseqnoTitle;
        private DmsTextBox Txt_Tehaiseqno;
        private FlowLayoutPanel Lay_TokkiTitle;
        private PictureBox Img_Tokki;
        private DmsLabel Lbl_Tokki;
        private DmsTextBox Txt_Tokki;
        private FlowLayoutPanel Lay_RowAddDel;
        private DmsLabel Lbl_RowAddDel;
        private DmsButton Btn_AddRow;
        private DmsButton Btn_DelLastRow;
        private FlowLayoutPanel Lay_SeisakuOrder;
        private PictureBox Img_SeisakuOrder;
        private DmsLabel Lbl_SeisakuOrder;
        private GroupBox Grp_SeisakuOrder;
        private FlowLayoutPanel Lay_BtnBase;
        private DmsButton Btn_PreviewPDF;
        private DmsButton Btn_TempSave;
        private DmsButton Btn_Regist;
        private DmsButton Btn_CopyRequest;
        private DmsButton Btn_OutputCsv;
        private DmsButton Btn_ImportCSV;
        private DmsButton Btn_ImportShijishoExcel;
        private DmsLabel Lbl_WaitMessage;
        private DmsLabel Lbl_WaitingStatus;
        private ProgressBar Pgb_Conversion;
    }
}
