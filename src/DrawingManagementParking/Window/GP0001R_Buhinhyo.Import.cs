/*
 * Handles the drawing-number request, the Excel import and a few spread events for the parts-list
 * form. The numbering handler posts the product, document type, name and model to a web API and
 * stores the returned record id, record name and revision number in form fields. The import
 * handler uses those fields to look for a hidden downloaded copy of the record's file, falling
 * back to mainFileName or a file dialog. importExcel then reads the workbook into a DataSet, finds
 * the cover and detail sheets by name and locates blocks by marker labels in column A. It fills
 * the header controls, the revision spread, the work boxes and the article text, and builds a
 * detail DataTable whose three flag lists stay in step with its rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagement.Common;
using DrawingManagement.Window;
using System.Drawing.Drawing2D;
using System.IO;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using ExcelDataReader;
using DrawingManagementParking.Const;
using DrawingManagementParking.Data;
using DrawingManagementParking.Common;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// PG0001_Regist（駐車装置仕様書）画面の機能を定義したクラスです。
    /// </summary>
    public partial class GP0001R_Buhinhyo : DmsBaseForm
    {
        /// <summary>
        /// 採番ボタンクリックイベント
        /// </summary>
        /// <param method="sender" type="object"></param>
        /// <param method="e" type="EventArgs"></param>
        /// <returns type="void"></returns>
        private async void Btn_Saiban_Click( object sender, EventArgs e )
        {
            try
            {
                // Runs before anything else, so an exception from validateSaiban skips the request
                // and lands in the catch block below.
                validateSaiban();

                // Locks the result spread against editing before the request is sent.
                Spr_Result.ActiveSheet.OperationMode = OperationMode.ReadOnly;

                // The using block disposes the request once the response has been handled or an
                // exception leaves the block.
                using( DmsWebRequest req = new DmsWebRequest( this ) )
                {
                    req.ProcId = ProcDefine.Regist_00003;
                    req.ProcName = DmsLanguage.GetText( LabelId.GetSaiban );
                    req.WebAPI = WebAPIDefine.GetSaibanParking;
                    // The request carries the process type, the product code and text, the
                    // document type value and text, the part name, the model and data kind "R".
                    req.SetParams( SAVE_REQ_PARAMS.ProcType.ToString(), "SAIBAN" );
                    req.SetParams( SAVE_REQ_PARAMS.SEIHIN_CD.ToString(), Cmb_Seihin.SelectedValue );
                    req.SetParams( SAVE_REQ_PARAMS.SEIHIN_TYPE.ToString(), Cmb_Seihin.Text );
                    req.SetParams( SAVE_REQ_PARAMS.DOCTYPE_VALUE.ToString(), Cmb_Bunsho.SelectedValue );
                    req.SetParams( SAVE_REQ_PARAMS.DOCTYPE_TEXT.ToString(), Cmb_Bunsho.Text );
                    req.SetParams( SAVE_REQ_PARAMS.HINMEI.ToString(), Txt_Hinmei.Text );
                    req.SetParams( SAVE_REQ_PARAMS.KATASHIKI.ToString(), Txt_Katashiki.Text );
                    req.SetParams( DATA_KBN_PARAMS.DataKbn.ToString(), "R" );

                    // isRyuyo only decides the first argument: false in reuse mode, true
                    // otherwise. Its Result is read directly rather than awaited.
                    var res = isRyuyo ? req.DoPostAsync( false, "" ) : req.DoPostAsync( true, "" );

                    // When Result is false, nothing further happens here and the form state is
                    // left as it is.
                    if( res.Result )
                    {
                        // A message id that IsCanContinu rejects closes the form instead of
                        // applying any numbering result.
                        if( !DmsMessage.IsCanContinu( req.ResMessageId ) )
                        {
                            Close();
                        }
                        else if( isRyuyo && !string.IsNullOrWhiteSpace( req.ResMessageId ) && !req.ResMessageId.Equals( "I0001" ) )
                        {
                            // In reuse mode, a non-blank message id other than I0001 is only
                            // shown, and the numbering values are not applied.
                            DMSMessageBox.ShowMessage( req.ResMessageId, req.ResMessageArgs );
                        }
                        else
                        {
                            // Get saiban data
                            receiveRecordId = req.DeserializeObject<string>( SAVE_RES_PARAMS.RecordId.ToString() );
                            // The same SaibanVal becomes both the record name used by later file
                            // lookups and the drawing-number label below.
                            recordRecordName = req.DeserializeObject<string>( SAVE_RES_PARAMS.SaibanVal.ToString() );
                            // The stored revision starts at "1" while the displayed one starts at
                            // "0". importExcel and the import handler int.Parse displayKaiteiNo,
                            // so it must stay numeric.
                            recordKaiteiNo = "1";
                            displayKaiteiNo = "0";

                            Lbl_Zuban.Text = req.DeserializeObject<string>( SAVE_RES_PARAMS.SaibanVal.ToString() );
                            Lbl_KaiteiNo.Text = "△" + displayKaiteiNo;
                            Lbl_Status.Text = "【" + DmsLanguage.GetText( LabelId.Stat_Kento ) + "】";

                            // Disables numbering and the document type so the number cannot be
                            // requested again for this form. It then opens the other controls,
                            // makes the revision spread editable, keeps PDF preview off, resets
                            // detail ids and marks the form as changed.
                            Btn_Saiban.Enabled = false;
                            Cmb_Bunsho.Enabled = false;
                            ControlEnabled( true );
                            Spr_Kaitei.ActiveSheet.OperationMode = OperationMode.Normal;
                            Btn_PDFPreview.Enabled = false;
                            resetMeisaiId( false );
                            isUpdated = true;
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                // The handler is async void, so exceptions are reported here with the user id and
                // form name rather than escaping to the caller.
                await DmsSendException.doAsync( ex, UserInfo.GetInstance().UserId, Name );
            }
        }

        /// <summary>
        /// Excel取込ボタンクリックイベント
        /// </summary>
        /// <param method="sender" type="object"></param>
        /// <param method="e" type="EventArgs"></param>
        /// <returns type="void"></returns>
        private async void Btn_ImportExcel_Click( object sender, EventArgs e )
        {
            try
            {
                // Set only when the hidden-file branch handled the import, so the local-file
                // branch below is skipped in that case.
                bool isImport = false;

                // The file object is built from the record fields set by numbering. int.Parse
                // throws if displayKaiteiNo is null or not numeric, and the catch block reports
                // it. For example, "0" after numbering gives KAITEI_NO 0.
                DmsRecordFile file = new DmsRecordFile();
                file.RECORD_ID = receiveRecordId;
                file.RECORD_NAME = recordRecordName;
                file.KAITEI_NO = int.Parse( displayKaiteiNo );
                file.SetHiddenPath( false );

                // A download is tried only when the hidden copy does not yet exist. If it already
                // exists, isImport stays false and the local-file branch runs instead.
                if( !File.Exists( file.Hidden_PdfPath + Path.DirectorySeparatorChar + file.Hidden_FileName ) )
                {
                    bool isSuccess = false;
                    // If the download fails, isImport stays false and control falls through to the
                    // mainFileName or dialog path.
                    isSuccess = file.DowonloadEditFile( this, false, true );

                    if( isSuccess )
                    {
                        // Path.GetExtension keeps the leading dot, so the extension must equal one
                        // of the three constants exactly for the workbook to be read.
                        if( CON_EXCEL_EXTENTION_XLS.Equals( Path.GetExtension( file.Hidden_PdfPath + Path.DirectorySeparatorChar + file.Hidden_FileName ) ) || 
                            CON_EXCEL_EXTENTION_XLSX.Equals( Path.GetExtension( file.Hidden_PdfPath + Path.DirectorySeparatorChar + file.Hidden_FileName ) ) ||
                            CON_EXCEL_EXTENTION_XLSM.Equals( Path.GetExtension( file.Hidden_PdfPath + Path.DirectorySeparatorChar + file.Hidden_FileName ) ) )
                        {
                            importExcel( file.Hidden_PdfPath + Path.DirectorySeparatorChar + file.Hidden_FileName , true);
                        }
                        else
                        {
                            // A non-Excel file gets ES0012 and then the same reset sequence used
                            // elsewhere. It clears the detail table, the three flag lists, the
                            // richu setting and the grouping, in that order.
                            DMSMessageBox.ShowMessage( "ES0012", Path.GetFileName( mainFileName ) );

                            DataTable datMeisai = initMeisaiImportColumns();
                            hontaiValueList.Clear();
                            kojiValueList.Clear();
                            hosyuValueList.Clear();
                            setMeisaiData( datMeisai, SET_MEISAI_TYPE.EXCEL );
                            setMeisaiRichu();
                            groupOffSpread();
                            groupOnSpread();
                        }
                        // Set even when the downloaded file was not Excel, so no file dialog
                        // follows.
                        isImport = true;
                    }
                }

                if( !isImport )
                {
                    // The dialog appears only when no file was chosen before. A previously chosen
                    // mainFileName is reused without prompting.
                    if( string.IsNullOrWhiteSpace( mainFileName ) )
                    {
                        OpenFileDialog ofd = new OpenFileDialog();
                        ofd.Filter = DmsLanguage.GetText( LabelId.Excel_Filter );
                        ofd.Title = DmsLanguage.GetText( LabelId.Choose_Excel );

                        if( ofd.ShowDialog() != DialogResult.OK )
                        {
                            // Cancelling returns before the file label is updated, leaving
                            // mainFileName empty.
                            return;
                        }

                        mainFileName = ofd.FileName;
                    }

                    // Same exact extension check as the hidden-file branch, applied to the chosen
                    // local file.
                    if( CON_EXCEL_EXTENTION_XLS.Equals( Path.GetExtension( mainFileName  ) ) ||
                        CON_EXCEL_EXTENTION_XLSX.Equals( Path.GetExtension( mainFileName ) ) ||
                        CON_EXCEL_EXTENTION_XLSM.Equals( Path.GetExtension( mainFileName ) ) )
                    {
                        importExcel( mainFileName, true );
                    }
                    else
                    {
                        DMSMessageBox.ShowMessage( "ES0012", Path.GetFileName( mainFileName ) );

                        DataTable datMeisai = initMeisaiImportColumns();
                        hontaiValueList.Clear();
                        kojiValueList.Clear();
                        hosyuValueList.Clear();
                        setMeisaiData( datMeisai, SET_MEISAI_TYPE.EXCEL );
                        setMeisaiRichu();
                        groupOffSpread();
                        groupOnSpread();
                    }
                }

                // Shows mainFileName's name on every path that reaches here, including when the
                // hidden copy was imported.
                Lbl_MainFile.Text = Path.GetFileName( mainFileName );
            }
            catch( Exception ex )
            {
                await DmsSendException.doAsync( ex, UserInfo.GetInstance().UserId, Name );
            }
        }
        /// <summary>
        /// Excel取込
        /// </summary>
        /// <param name="filePath">取込Excelファイルパス</param>
        private void importExcel( string filePath, bool isMessage )
        {
            try
            {
                DataSet db = null;

                // The wait cursor is put back in the finally block, even when reading throws.
                Cursor.Current = Cursors.WaitCursor;
                // Cleared so that the count checked at the end reflects only revision changes
                // gathered during this import.
                kaiteiChangeList.Clear();
                // FileShare.ReadWrite lets the open succeed while another process already has the
                // workbook open for writing.
                using( var stream = File.Open( filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
                {
                    using( var reader = ExcelReaderFactory.CreateReader( stream ) )
                    {
                        // AsDataSet gives one DataTable per worksheet, named after the sheet, with
                        // no header row. So ItemArray indexes are zero-based column positions,
                        // where column A is 0 and column H is 7.
                        db = reader.AsDataSet();
                    }
                }
                // 表紙
                int hyoshiIx = -1;
                // 明細
                int meisaiIx = -1;
                int tableCnt = 0;
                // Records the table index of each sheet whose name matches; both indexes are
                // needed below.
                foreach( DataTable dbRow in db.Tables )
                {
                    if( CON_SHEET_NAME_HYOSHI.Equals( dbRow.TableName ) )
                    {
                        hyoshiIx = tableCnt;
                    }
                    if( CON_SHEET_NAME_MEISAI.Equals( dbRow.TableName ) )
                    {
                        meisaiIx = tableCnt;
                    }
                    tableCnt++;
                }

                // Both sheets are required. Otherwise the detail is reset, ES0012 is shown only
                // when isMessage is true, and the header controls are left untouched.
                if( hyoshiIx < 0 || meisaiIx < 0 )
                {
                    if( isMessage )
                    {
                        DMSMessageBox.ShowMessage( "ES0012", Path.GetFileName( filePath ) );
                    }

                    DataTable datMeisai = initMeisaiImportColumns();
                    hontaiValueList.Clear();
                    kojiValueList.Clear();
                    hosyuValueList.Clear();
                    setMeisaiData( datMeisai, SET_MEISAI_TYPE.EXCEL );
                    setMeisaiRichu();
                    groupOffSpread();
                    groupOnSpread();

                    return;
                }

                DataTable ldb = db.Tables[hyoshiIx];

                // Import
                // Header
                int hinmeiRow = -1;               // 品名行
                int katashikiRow = -1;               // 型式行
                int kaiteiRirekiRow = -1;               // 改訂履歴行
                int kaiteiRirekiEndRow = -1;             // 改訂履歴行END   
                int work = -1;              // 作業
                int kijiRow = -1;               // 記事
                Dictionary<string, int> workListIndex = new Dictionary<string, int>();
                SheetView spvSheet = Spr_Kaitei.ActiveSheet;
                // Empties the revision spread before the cover sheet is read, so imported rows are
                // not appended to old ones.
                if( spvSheet.Rows.Count > 0 ) spvSheet.RemoveRows( 0, spvSheet.Rows.Count );

                // Scans column A for marker labels. Each marker keeps its first occurrence through
                // the "== -1 ? i : existing" pattern.
                for( int i = 0; i < ldb.Rows.Count; i++ )
                {
                    if( ldb.Rows[i].ItemArray[0].ToString().Equals( CON_EXCEL_HINMEI ) )
                    {
                        hinmeiRow = hinmeiRow == -1 ? i : hinmeiRow;
                    }
                    if( ldb.Rows[i].ItemArray[0].ToString().Equals( CON_EXCEL_KATASHIKI ) )
                    {
                        katashikiRow = katashikiRow == -1 ? i : katashikiRow;
                    }
                    if( ldb.Rows[i].ItemArray[0].ToString().Equals( CON_EXCEL_KAITEIRIREKI ) )
                    {
                        // The revision block starts two rows below its label and ends one row
                        // above the end marker. For example, a label at row 10 and an end marker
                        // at row 20 give rows 12 through 19.
                        kaiteiRirekiRow = kaiteiRirekiRow == -1 ? i + 2 : kaiteiRirekiRow;
                    }
                    if( ldb.Rows[i].ItemArray[0].ToString().Equals( CON_EXCEL_KAITEIRIREKI_END ) )
                    {
                        kaiteiRirekiEndRow = kaiteiRirekiEndRow == -1 ? i - 1 : kaiteiRirekiEndRow;
                    }
                    if( ldb.Rows[i].ItemArray[0].ToString().Equals( CON_EXCEL_SAGYONAIYO ) )
                    {
                        // The work block starts two rows below its label, so work is greater than
                        // 0 from then on.
                        work = work == -1 ? i + 2 : work;
                    }

                    // Between the work label and the article label, any column A value equal to a
                    // workList entry maps that name to its row. Add throws if the same name
                    // appears twice in that range.
                    if( work > 0 && kijiRow < 0 )
                    {
                        for( int idx = 0; idx < workList.Count; idx++ )
                        {
                            if( ldb.Rows[i].ItemArray[0].ToString().Equals( workList[idx] ) )
                            {
                                workListIndex.Add( workList[idx], i );
                                break;
                            }
                        }
                    }
                         
                    if( ldb.Rows[i].ItemArray[0].ToString().Equals( CON_EXCEL_KIJI ) )
                    {
                        // The article text is the row below its label, and it is taken only if
                        // such a row exists.
                        if( i + 1 < ldb.Rows.Count )
                        {
                            kijiRow = kijiRow == -1 ? i + 1 : kijiRow;
                        }
                    }
                }
                // 品名
                if( hinmeiRow > 0 )
                {
                    // Column B holds the name and column H the drafter. A label found at row 0 is
                    // skipped because of the > 0 test.
                    Txt_Hinmei.Text = ldb.Rows[hinmeiRow].ItemArray[1].ToString();
                    Txt_DraftingName.Text = ldb.Rows[hinmeiRow].ItemArray[7].ToString();
                }
                // 型式
                if( katashikiRow > 0 )
                {
                    Txt_Katashiki.Text = ldb.Rows[katashikiRow].ItemArray[1].ToString();
                    // Column B holds the model, and column H holds the drafting date normalised by
                    // reEditDate.
                    Txt_DraftingDate.Text = reEditDate( ldb.Rows[katashikiRow].ItemArray[7].ToString(), false );
                }
                
                // The block is read only when both markers were found and the end row is not
                // before the start row.
                if( kaiteiRirekiRow > 0 && kaiteiRirekiEndRow > 0 && kaiteiRirekiEndRow - kaiteiRirekiRow >= 0 )
                {
                    for( int i = kaiteiRirekiRow; i <= kaiteiRirekiEndRow; i++ )
                    {
                        // A row is skipped when columns A through G are all blank, so skipped rows
                        // do not use up a detail id.
                        if( string.IsNullOrWhiteSpace( ldb.Rows[i].ItemArray[0].ToString() ) &&
                            string.IsNullOrWhiteSpace( ldb.Rows[i].ItemArray[1].ToString() ) &&
                            string.IsNullOrWhiteSpace( ldb.Rows[i].ItemArray[2].ToString() ) &&
                            string.IsNullOrWhiteSpace( ldb.Rows[i].ItemArray[3].ToString() ) &&
                            string.IsNullOrWhiteSpace( ldb.Rows[i].ItemArray[4].ToString() ) &&
                            string.IsNullOrWhiteSpace( ldb.Rows[i].ItemArray[5].ToString() )
                            && string.IsNullOrWhiteSpace( ldb.Rows[i].ItemArray[6].ToString() ) )
                        {
                            continue;
                        }
                        else
                        {
                            SheetView sv = Spr_Kaitei.ActiveSheet;
                            Spr_Kaitei.AddRows( 1 );
                            // Each added row gets the displayed revision number and a detail id
                            // equal to the new row count, so ids run 1, 2, 3 over the rows kept.
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_No].Value = displayKaiteiNo;
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_Meisai_ID].Value = sv.RowCount;
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_kaitei_Kigou].Value = ldb.Rows[i].ItemArray[0].ToString();
                            TextCellType txtct = new TextCellType();
                            // Limits the history cell's input length to the length of the imported
                            // text.
                            txtct.MaxLength = ldb.Rows[i].ItemArray[1].ToString().Length;
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_Raireki].CellType = txtct;
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_Raireki].Value = ldb.Rows[i].ItemArray[1].ToString();
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_Shijisho].Value = ldb.Rows[i].ItemArray[2].ToString();
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_Jisshi].Value = ldb.Rows[i].ItemArray[3].ToString();
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_Date].Value = reEditDate( ldb.Rows[i].ItemArray[4].ToString(), false );
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_Name].Value = ldb.Rows[i].ItemArray[5].ToString();
                            sv.Cells[sv.RowCount - 1, colIdx_Kaitei_Status].Value = ldb.Rows[i].ItemArray[6].ToString();
                        }
                    }
                }

                if( work > 0 )
                {
                    foreach( var key in workListIndex.Keys )
                    {
                        // Each work box is found by prefix plus work name, first in Lay_Work and
                        // then inside that panel, and gets column B of the mapped row.
                        // worksCheckedChange is then called to update the dependent controls.
                        Lay_Work.Controls[CON_CONTROL_LAY_WORK + key].Controls[CON_CONTROL_TEXT_WORK + key].Text = ldb.Rows[workListIndex[key]].ItemArray[1].ToString();
                    }
                    worksCheckedChange();
                }

                if( kijiRow > 0 )
                {
                    string str = ldb.Rows[kijiRow].ItemArray[0].ToString();
                    // Line breaks inside an Excel cell come through as LF. They are turned into
                    // CRLF so the multiline text box shows them as breaks.
                    Txt_Kiji.Text = str.Replace( "\n", "\r\n" );
                }
                // Detail
                ldb = db.Tables[meisaiIx];
                // Unlike the cover sheet, these markers have no first-match guard, so the last
                // occurrence wins. For example, a detail label at row 5 gives start row 7, and an
                // end marker at row 50 gives end row 49.
                int meisai = -1;
                int meisaiED = -1;
                for( int i = 0; i < ldb.Rows.Count; i++ )
                {
                    if( ldb.Rows[i].ItemArray[0].ToString().Equals( CON_EXCEL_MEISAI ) )
                    {
                        meisai = i + 2;
                    }
                    if( ldb.Rows[i].ItemArray[0].ToString().Equals( CON_EXCEL_MEISAI_END ) )
                    {
                        meisaiED = i - 1;
                    }
                }
                // With a detail label but no end marker, meisaiED stays -1 and the loop does not
                // run, so an empty table is applied.
                if( meisai > 0 )
                {
                    DataTable meisaiDt = initMeisaiImportColumns();
                    hontaiValueList.Clear();
                    kojiValueList.Clear();
                    hosyuValueList.Clear();
                    // Layout is suspended during the row build and resumed after the grouping is
                    // rebuilt.
                    Spr_Result.SuspendLayout();     // speedup spread when updating too many rows.
                    for( int i = meisai; i <= meisaiED; i++ )
                    {
                        DataRow dr = meisaiDt.NewRow();
                        // Status defaults to "0". Column AN (index 39) turns it into "2" for the
                        // deletion mark or "1" for the revision mark.
                        dr[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "0";
                        dr[TBW_E_BOM_MEISAI.KOBAN.ToString()] = ldb.Rows[i].ItemArray[0].ToString();           // 項
                        dr[TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString()] = ldb.Rows[i].ItemArray[1].ToString();      // 改訂記号

                        if( CON_EXCEL_SAKUJYO.Equals( ldb.Rows[i].ItemArray[39].ToString() ) )
                        {
                            dr[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "2";
                        }
                        if( CON_EXCEL_KAITEI.Equals( ldb.Rows[i].ItemArray[39].ToString() ) )
                        {
                            dr[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "1";
                        }

                        // 図数
                        dr[TBW_E_BOM_MEISAI.SURYO_Z.ToString()] = editSuryo( ldb.Rows[i].ItemArray[2].ToString() );
                        // Columns C through AB (indexes 2 to 27) map to the quantity fields in
                        // reverse letter order, from Z down to A. Each cell is passed through
                        // editSuryo.
                        dr[TBW_E_BOM_MEISAI.SURYO_Y.ToString()] = editSuryo( ldb.Rows[i].ItemArray[3].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_X.ToString()] = editSuryo( ldb.Rows[i].ItemArray[4].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_W.ToString()] = editSuryo( ldb.Rows[i].ItemArray[5].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_V.ToString()] = editSuryo( ldb.Rows[i].ItemArray[6].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_U.ToString()] = editSuryo( ldb.Rows[i].ItemArray[7].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_T.ToString()] = editSuryo( ldb.Rows[i].ItemArray[8].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_S.ToString()] = editSuryo( ldb.Rows[i].ItemArray[9].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_R.ToString()] = editSuryo( ldb.Rows[i].ItemArray[10].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_Q.ToString()] = editSuryo( ldb.Rows[i].ItemArray[11].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_P.ToString()] = editSuryo( ldb.Rows[i].ItemArray[12].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_O.ToString()] = editSuryo( ldb.Rows[i].ItemArray[13].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_N.ToString()] = editSuryo( ldb.Rows[i].ItemArray[14].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_M.ToString()] = editSuryo( ldb.Rows[i].ItemArray[15].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_L.ToString()] = editSuryo( ldb.Rows[i].ItemArray[16].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_K.ToString()] = editSuryo( ldb.Rows[i].ItemArray[17].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_J.ToString()] = editSuryo( ldb.Rows[i].ItemArray[18].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_I.ToString()] = editSuryo( ldb.Rows[i].ItemArray[19].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_H.ToString()] = editSuryo( ldb.Rows[i].ItemArray[20].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_G.ToString()] = editSuryo( ldb.Rows[i].ItemArray[21].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_F.ToString()] = editSuryo( ldb.Rows[i].ItemArray[22].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_E.ToString()] = editSuryo( ldb.Rows[i].ItemArray[23].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_D.ToString()] = editSuryo( ldb.Rows[i].ItemArray[24].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_C.ToString()] = editSuryo( ldb.Rows[i].ItemArray[25].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_B.ToString()] = editSuryo( ldb.Rows[i].ItemArray[26].ToString() );
                        dr[TBW_E_BOM_MEISAI.SURYO_A.ToString()] = editSuryo( ldb.Rows[i].ItemArray[27].ToString() );
                        dr[TBW_E_BOM_MEISAI.KOJI_KBN.ToString()] = ldb.Rows[i].ItemArray[28].ToString();        // 工事区分
                        // The drawing number from column AD is upper-cased so later matching does
                        // not depend on how it was typed.
                        dr[TBW_E_BOM_MEISAI.ZUBAN.ToString()] = ldb.Rows[i].ItemArray[29].ToString().ToUpper(); // 図番
                        dr[TBW_E_BOM_MEISAI.DELTA_NO.ToString()] = ldb.Rows[i].ItemArray[30].ToString();        // □△

                        // hontai and hosyu per row
                        if( ldb.Rows[i].ItemArray[36].ToString() == "1" )
                        {
                            // Flag columns AK, AL and AM (indexes 36 to 38) are set in the row
                            // only when the cell is exactly "1". Each list gets "1" or "0" for
                            // every row, so list positions line up with detail row order.
                            dr[TBW_E_BOM_MEISAI.HONTAI_FLG.ToString()] = ldb.Rows[i].ItemArray[36].ToString();
                            hontaiValueList.Add( "1" );
                        }
                        else
                        {
                            hontaiValueList.Add( "0" );

                        }
                        if( ldb.Rows[i].ItemArray[37].ToString() == "1" )
                        {
                            dr[TBW_E_BOM_MEISAI.KOJI_FLG.ToString()] = ldb.Rows[i].ItemArray[37].ToString();
                            kojiValueList.Add( "1" );
                        }
                        else
                        {
                            kojiValueList.Add( "0" );

                        }
                        if( ldb.Rows[i].ItemArray[38].ToString() == "1" )
                        {
                            dr[TBW_E_BOM_MEISAI.HOSYU_FLG.ToString()] = ldb.Rows[i].ItemArray[38].ToString();
                            hosyuValueList.Add( "1" );
                        }
                        else
                        {
                            hosyuValueList.Add( "0" );

                        }
                        if( "○".Equals( ldb.Rows[i].ItemArray[40].ToString() ) )
                        {
                            // The assembly mark from column AO is kept only when it is exactly
                            // "○"; any other value leaves the field unset.
                            dr[TBW_E_BOM_MEISAI.KUMIZU.ToString()] = ldb.Rows[i].ItemArray[40].ToString();
                        }
                        
                        // 作業
                        dr[TBW_E_BOM_MEISAI.SAGYOU.ToString()] = ldb.Rows[i].ItemArray[31].ToString();

                        // 品名
                        dr[TBW_E_BOM_MEISAI.HINMEI.ToString()] = ldb.Rows[i].ItemArray[32].ToString();

                        // 材質
                        dr[TBW_E_BOM_MEISAI.ZAISHITSU.ToString()] = ldb.Rows[i].ItemArray[33].ToString();

                        // 寸法指示
                        dr[TBW_E_BOM_MEISAI.SUNPOU.ToString()] = ldb.Rows[i].ItemArray[34].ToString();
                        // The remark in column AJ is passed through a RichTextBox, so BIKOU stores
                        // RTF rather than plain text.
                        RichTextBox richTxt = new RichTextBox();
                        richTxt.MaxLength = ldb.Rows[i].ItemArray[35].ToString().Length;
                        richTxt.Text = ldb.Rows[i].ItemArray[35].ToString();
                        dr[TBW_E_BOM_MEISAI.BIKOU.ToString()] = richTxt.Rtf;
                        meisaiDt.Rows.Add( dr );
                    }
                    // Same call order as the reset path: apply the detail, then the richu setting,
                    // then rebuild the grouping.
                    setMeisaiData( meisaiDt, SET_MEISAI_TYPE.EXCEL );
                    setMeisaiRichu();
                    groupOffSpread();
                    groupOnSpread();
                    Spr_Result.ResumeLayout();
                }

                if( validateImport() )
                {
                    // The change-list dialog opens only when revision changes were gathered and
                    // isMessage is true. Otherwise I0001 is shown, even when isMessage is false.
                    if( kaiteiChangeList.Count() > 0  & isMessage )
                    {
                        openGP0001R_KaiteiNoChangeList( kaiteiChangeList );
                    }
                    else
                    {
                        DMSMessageBox.ShowMessage( "I0001", DmsLanguage.GetText( LabelId.Import ) );
                    }
                }

            }
            finally
            {
                // Only the cursor is restored here. Exceptions still propagate to the calling
                // handler, which reports them.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// キーが押されたときに発生
        /// </summary>
        /// <param method="sender" type="object"></param>
        /// <param method="e" type="KeyEventArgs"></param>
        /// <returns type="void"></returns>
        private void Form_KeyDown( object sender, KeyEventArgs e )
        {
            try
            {
                // Key handling goes to SetShortcutKeys. Failures are shown through ShowException
                // instead of being sent like the other handlers' exceptions.
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch( Exception ex )
            {
                ShowException( ex );
            }
        }

        private async void Spr_Result_CellClick( object sender, CellClickEventArgs e )
        {
            try
            {
                // Ｚ番
                if( e.Column == colIdx_Zu )
                {
                    // Acts only on the drawing column, and only when the clicked cell is a
                    // hyperlink cell.
                    DmsRecordFile pdffile;
                    var wkSheet = Spr_Result.ActiveSheet;
                    if( wkSheet.GetCellType( e.Row, e.Column ) is HyperLinkCellType )
                    {
                        var recordId = wkSheet.Cells[e.Row, colIdx_RECORD_ID].Text;
                        // Rows without a record id open nothing.
                        if( string.IsNullOrEmpty( recordId ) ) return;
                        // Convert.ToInt32 throws on a non-numeric revision cell, and the catch
                        // block below reports it.
                        var kaiteiNo = Convert.ToInt32( wkSheet.Cells[e.Row, colIdx_KAITEI_NO].Text );
                        string recordName = wkSheet.Cells[e.Row, colIdx_Zuban].Text;
                        pdffile = new DmsRecordFile();
                        pdffile.RECORD_ID = recordId;
                        pdffile.KAITEI_NO = kaiteiNo;
                        pdffile.RECORD_NAME = recordName;

                        // Yields to the message loop so the click finishes before the file opens.
                        // The rest then runs on the UI context and needs the command instance to
                        // be a DmsCommandParking.
                        await Task.Yield();
                        ( (DmsCommandParking)DmsCommand.GetInstance() ).OpenDisplayableRefFile( this, pdffile, false );
                    }
                    
                } 
            }
            catch( Exception ex )
            {
                await DmsSendException.doAsync( ex, UserInfo.GetInstance().UserId, Name );
            }
        }

        private void Spr_Result_Error( object sender, FarPoint.Win.Spread.ErrorEventArgs e )
        {
            // Only parse errors are cancelled; other edit errors keep the spread's default
            // handling.
            if (e.EditError == EditError.ParseError) {
            // 入力値をエラー扱いにして元に戻す場合はCancelを「true」にします。
            e.Cancel = true;
            }
        }

        private async void Spr_Kaitei_Change( object sender, ChangeEventArgs e )
        {
            try
            {
                // Instruction numbers are upper-cased as they are entered, matching the
                // upper-casing applied to imported drawing numbers.
                if( e.Column == colIdx_Kaitei_Shijisho )
                {
                    Spr_Kaitei.ActiveSheet.Cells[e.Row, e.Column].Text = Spr_Kaitei.ActiveSheet.Cells[e.Row, e.Column].Text.ToUpper();
                }

                if( e.Column == colIdx_Kaitei_Date )
                {
                    // Typed dates pass through the same reEditDate used for imported revision
                    // dates, so both end up in one format.
                    Spr_Kaitei.ActiveSheet.Cells[e.Row, e.Column].Text = reEditDate( Spr_Kaitei.ActiveSheet.Cells[e.Row, e.Column].Text, false );
                }
            }
            catch( Exception ex )
            {
                await DmsSendException.doAsync( ex, UserInfo.GetInstance().UserId, Name );
            }
        }
    }
}
