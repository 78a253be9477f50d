/*
 * Fills a Word report with data from an Excel workbook. MakeReport opens the workbook and a new
 * Word document built from the header/footer template, then hands off to MakeReportBody.
 * MakeReportBody first reads the option buttons on the "Basic Information" sheet, then appends a
 * cover, a table of contents and the chapter templates chosen by those options, and finally
 * restyles the whole document. The copy helpers unprotect a sheet, format a block of cells, copy
 * it and paste it at a given Word range, retrying up to five times. CertiStandard must run before
 * the template-name helpers, because they choose a file suffix from the flags it sets.
 */
using System;
using System.Linq;
using System.Windows;


using Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace RadioFCCReportMaker
{
    partial class FCC_BT_CLASSIC : ReportBase
    {
        #region Global variable declaration
        /// <summary>
        /// Path settings for this run, kept so the other steps of the report can read them after
        /// MakeReport stores them.
        /// </summary>
        RTapRadioReport.PathInfo pathInfo;
        /// <summary>
        /// Row settings for this run, passed in to MakeReport together with the path settings.
        /// </summary>
        RTapRadioReport.RowConf rowConf;

        /// <summary>
        /// Kept here as well as being passed to the base constructor.
        /// </summary>
        MainWindow mainWnd;

        private string ExcelSource;								// Excel template path

        /// <summary>
        /// Standard flags set by CertiStandard. If more than one is true, the template-name helpers
        /// use the first one in the order FCC, IC, FCC&amp;IC.
        /// </summary>
        bool checkStandardFcc;
        bool checkStandardIc;
        bool checkStandardFccIc;


        bool checkApplicantTrue;
        bool checkApplicantFalse;

        bool checkModelTrue;
        bool checkModelFalse;

        /// <summary>
        /// When obAcTrue is selected, chapter 8 is added to the report; otherwise it is skipped.
        /// </summary>
        bool checkAcSel;
        bool checkAcUnsel;

        bool bOver1M;

        string MaxChannel;          // Highest RF Output Power Channel
        string EDRMode;             // Measurement Using Enhanced Data Rate Mode of Operation(s)
        string DataRate;            // Measurement using Data Rate of Operation(s)

        string EDRnDataRate;

        #endregion

        public FCC_BT_CLASSIC(MainWindow wnd)
            : base(wnd)
        {
            mainWnd = wnd;
        }
        /// <summary>
        /// Returns true only if every step reports success. Once both documents are open, a failure
        /// in the body does not skip the close calls.
        /// </summary>
        public bool MakeReport(RTapRadioReport.PathInfo conf, RTapRadioReport.RowConf rowConf)
        {
            bool bRunState = true;

            this.pathInfo = conf;						// data setting parameter

            this.rowConf = rowConf;

            WordTemplateFolder = conf.TemplatePath;	    // Template Path
            ExcelSource = conf.WorksheetPath;					    // total excel template path

            // If Excel fails to open, nothing else has been opened yet, so the method can return
            // at once.
            bRunState = OpenExcel(ExcelSource);							// open for the excel application.
            if (bRunState == false)
                return bRunState;

            // The Word document is built from HeaderFooter.doc in the template folder. If it fails
            // to open, the workbook that is already open is closed before returning.
            bRunState = OpenWord(WordTemplateFolder + "\\HeaderFooter.doc");			// generates and opens for a new word document.
            if (bRunState == false)
            {
                CloseExcel(ExcelSource + "Temp");
                return bRunState;
            }

            #region Generate Main Document
            // Combined with &= so that the close steps below still run after a body failure.
            bRunState &= MakeReportBody();
            #endregion

            #region Close
            // Both the Excel and the Word close calls run, and their results are combined into the
            // returned value.
            bRunState &= CloseExcel(ExcelSource + "Temp");					// close for the excel application.
            bRunState &= CloseWord(conf.WordOutputFile);                        // close wors doc.
            #endregion


            return bRunState;
        }

        /// <summary>
        /// Order matters here. The options are validated first, then the cover and the table of
        /// contents are inserted, then chapters 1 to 9 are appended, and the table of contents is
        /// updated last, after all headings exist.
        /// </summary>
        public bool MakeReportBody()
        {
            bool bRunState = true;

            // Stops before any content is written if a group of options on "Basic Information" has
            // no selection. The message box tells the user and reporting stops.
            bRunState = CertiStandard();
            if (bRunState == false)
            {
                MessageBox.Show("Basic Information 에 체크가 안된 항목이 있습니다.\n Reporting을 중단합니다.");
                return false;
            }

            #region Cover Template Open & Title edit & Save & Close
            bRunState &= AddChapterCover(GetCoverTemplateName());
            if (bRunState == false) return bRunState;
            #endregion

            #region Index Create

            // The table of contents is inserted right after the cover, before any chapter. It is
            // filled in only by UpdateIndex at the end.
            Word.TableOfContents indexTable = InsertIndex();

            #endregion

            #region CH1
            // Chapter 1 uses the fixed template name "CH1.doc", not a standard-specific name.
            bRunState = AddCH1("CH1.doc");
            #endregion

            #region CH2
            bRunState &= AddCH2(GetChapterTemplateName(2));
            #endregion

            #region CH3
            bRunState &= AddCH3(GetChapterTemplateName(3));
            #endregion

            #region CH4
            bRunState &= AddCH4(GetChapterTemplateName(4));
            #endregion

            #region CH5
            bRunState &= AddCH5(GetChapterTemplateName(5));
            #endregion

            #region CH6
            bRunState &= AddCH6(GetChapterTemplateName(6));
            #endregion

            #region CH7
            bRunState &= AddCH7(GetChapterTemplateName(7));
            #endregion

            #region CH8
            // Chapter 8 depends on the obAcTrue option read in CertiStandard.
            if (checkAcSel == true)
            {
                bRunState &= AddCH8(GetChapterTemplateName(8));
            }
            #endregion

            #region CH9
            bRunState &= AddCH9(GetChapterTemplateName(9));
            #endregion
            #region EDIT Word Style
            LogTitle("Updating Word font style.");
            // Retries the restyling up to five times. Failed attempts wait 0, 500, 1000 and 1500
            // ms; a fifth failure throws.
            int nRetryCnt = 5;
            for (int i = 0; i < nRetryCnt; i++)
            {
                try
                {
                    Word.Range WholeRange = WordDoc.Content;
                    // Sets the font of the entire document body to Arial in a single assignment.
                    WholeRange.Font.Name = "Arial";

                    LogTitle("Updating Index paragraph Style.");
                    UpdateIndex(indexTable);
                }
                catch (Exception ex)
                {
                    // Only the last failed attempt is logged as an error and rethrown; earlier
                    // failures are logged as warnings.
                    if (i == nRetryCnt - 1)
                    {
                        LogError("-----" + ex.ToString());
                        throw new InvalidOperationException("Updating Word font style.\n" + ex.ToString());
                    }
                    LogWarning(ex.ToString());
                    System.Threading.Thread.Sleep(i * 500);
                    continue;
                }
                // Reached only when the try block succeeds, so the loop ends after the first
                // successful attempt.
                break;
            }

            // Focus to cursor position
            Word.Range rngStart = WordDoc.Paragraphs[1].Range;
            // Collapsing the first paragraph's range to its start and selecting it leaves the
            // cursor at the top of the document.
            object end = Word.WdCollapseDirection.wdCollapseStart;
            rngStart.Collapse(ref end);
            rngStart.Select();
            #endregion

            return bRunState;
        }

        /// <summary>
        /// Reads every option pair from "Basic Information" into the fields. It returns false if
        /// any group has no option selected. For example, if neither obAcTrue nor obAcFalse is set,
        /// the AC group fails.
        /// </summary>
        private bool CertiStandard()
        {
            bool bRunState = true;

            Worksheet sheet = ExcelWorkbook.Sheets["Basic Information"];

            checkStandardFcc = ReportBase.GetOptionValue(sheet, "obStandardFcc");
            checkStandardIc = ReportBase.GetOptionValue(sheet, "obStandardIc");
            checkStandardFccIc = ReportBase.GetOptionValue(sheet, "obStandardFccIc");

            checkApplicantTrue = ReportBase.GetOptionValue(sheet, "obApplicantTrue");
            checkApplicantFalse = ReportBase.GetOptionValue(sheet, "obApplicantFalse");

            checkModelTrue = ReportBase.GetOptionValue(sheet, "obModelTrue");
            checkModelFalse = ReportBase.GetOptionValue(sheet, "obModelFalse");

            checkAcSel = ReportBase.GetOptionValue(sheet, "obAcTrue");
            checkAcUnsel = ReportBase.GetOptionValue(sheet, "obAcFalse");

            // Each line ANDs in the OR of one group, so every group needs at least one selected
            // option.
            bRunState &= checkStandardFcc | checkStandardIc | checkStandardFccIc;
            bRunState &= (checkApplicantTrue | checkApplicantFalse);
            bRunState &= (checkModelTrue | checkModelFalse);
            bRunState &= (checkAcSel | checkAcUnsel);

            return bRunState;
        }

        /// <summary>
        /// Returns an empty string if none of the standard flags is set. When called from
        /// MakeReportBody, CertiStandard has already made sure one is set.
        /// </summary>
        private string GetCoverTemplateName()
        {
            string templateName = "";

            if (checkStandardFcc == true)
                templateName = string.Format("Cover_FCC.doc");
            else if (checkStandardIc == true)
                templateName = string.Format("Cover_IC.doc");
            else if (checkStandardFccIc == true)
                templateName = string.Format("Cover_FCC&IC.doc");

            return templateName;
        }

        private string GetChapterTemplateName(int chapter)
        {
            string templateName = "";

            // For example, chapter 3 with only FCC&IC selected gives "CH3_FCC&IC.doc".
            if (checkStandardFcc == true)
                templateName = string.Format("CH{0}_FCC.doc", chapter);
            else if (checkStandardIc == true)
                templateName = string.Format("CH{0}_IC.doc", chapter);
            else if (checkStandardFccIc == true)
                templateName = string.Format("CH{0}_FCC&IC.doc", chapter);

            return templateName;
        }
        /// <summary>
        /// Copies the block colStart+rowStart to colEnd+rowEnd from the named sheet and pastes it
        /// at range in Word. Before copying, it applies column width and row height, and borders if
        /// drawTable is set.
        /// </summary>
        private void CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, string colStart, string colEnd, double cellWidth, double cellHeight, bool drawTable)
        {
            #region Copy Excel File
            // TEMP 파일 오픈
            Worksheet sheet = ExcelWorkbook.Sheets[sheetName];

            int nRetryCnt = 5;
            for (int i = 0; i < nRetryCnt; i++)
            {
                try
                {
                    // The sheet is unprotected before any formatting, since the writes below
                    // change a protected sheet.
                    sheet.Unprotect("SHEET_PASSWORD_PLACEHOLDER");

                    if (drawTable)
                    {
                        System.Threading.Thread.Sleep(1000);
                        // Builds A1-style addresses; for example, colStart "B" and rowStart 5 give
                        // "B5".
                        string TableStart = string.Format("{0}{1}", colStart, rowStart);
                        string TableEnd = string.Format("{0}{1}", colEnd, rowEnd);

                        sheet.get_Range(TableStart, TableEnd).Borders.LineStyle = XlLineStyle.xlContinuous;
                    }

                    // Columns are addressed as "colStart:colEnd" (for example "B:F") and rows as
                    // "rowStart:rowEnd" (for example "5:20").
                    sheet.Columns[string.Concat(colStart, ":", colEnd)].ColumnWidth = cellWidth;
                    sheet.Rows[string.Concat(rowStart, ":", rowEnd)].EntireRow.RowHeight = cellHeight;
                    

                    // Cells takes the column as a letter string, so the same colStart/colEnd
                    // values serve for both addressing styles.
                    Range cells = sheet.get_Range(sheet.Cells[rowStart, colStart], sheet.Cells[rowEnd, colEnd]);
                    cells.Copy(Type.Missing);
                    //~TEMP 파일 오픈
                    range.Select();
                    // The copy goes through the clipboard, and Paste inserts it at the selected
                    // Word range.
                    range.Paste();                    
                }
                catch (Exception ex)
                {
                    // Same retry pattern as the style update: five attempts with growing pauses,
                    // and the last failure is logged and thrown.
                    if (i == nRetryCnt - 1)
                    {
                        LogError("-----" + ex.ToString());
                        throw new InvalidOperationException("CopyExcelTable Operation Error.\n" + "CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, string colStart, string colEnd, double cellWidth, bool drawTable)");
                    }
                    LogWarning(ex.ToString());
                    System.Threading.Thread.Sleep(i * 500);
                    continue;
                }
                break;
            }
            #endregion
        }

        /// <summary>
        /// A variant for summary tables. It writes AcValue into column valCol of row rowEnd, then
        /// copies additionalNoteRowCount extra rows below the bordered block. For example, rows 3
        /// to 10 with two note rows copies rows 3 to 12.
        /// </summary>
        private void CopyExcelTestSummaryTable(Word.Range range, string sheetName, int rowStart, int rowEnd, string colStart, string colEnd, double cellWidth, string AcValue,int additionalNoteRowCount, string valCol, bool drawTable)
        {
            #region Copy Excel File
            // TEMP 파일 오픈
            Worksheet sheet = ExcelWorkbook.Sheets[sheetName];

            int nRetryCnt = 5;
            for (int i = 0; i < nRetryCnt; i++)
            {
                try
                {
                    sheet.Unprotect("SHEET_PASSWORD_PLACEHOLDER");

                    if (drawTable)
                    {
                        System.Threading.Thread.Sleep(1000);
                        string TableStart = string.Format("{0}{1}", colStart, rowStart);
                        string TableEnd = string.Format("{0}{1}", colEnd, rowEnd);

                        sheet.get_Range(TableStart, TableEnd).Borders.LineStyle = XlLineStyle.xlContinuous;
                    }


                    

                    // The value is written before the copy, so the pasted table already contains
                    // it.
                    Microsoft.Office.Interop.Excel.Range cell = sheet.Cells[rowEnd, valCol];
                    cell.Value2 = AcValue;
                    

                    sheet.Columns[string.Concat(colStart, ":", colEnd)].ColumnWidth = cellWidth;
                   

                    // Only the rows from rowStart to rowEnd get borders; the extra note rows are
                    // copied without them.
                    Microsoft.Office.Interop.Excel.Range cells = sheet.get_Range(sheet.Cells[rowStart, colStart], sheet.Cells[rowEnd + additionalNoteRowCount, colEnd]);
                    cells.Copy(Type.Missing);
                    //~TEMP 파일 오픈
                    range.Select();
                    range.Paste();

                    // Takes the first table in the paste range, which is expected to be the table
                    // just pasted.
                    Microsoft.Office.Interop.Word.Table wordTable = range.Tables[1];

                    System.Threading.Thread.Sleep(50);// 표 Resizing 시 이미지 영역 깨지지 않도록, Delay Time 50 msec 후에 표스타일 수정
                    // Sets Word table rows 2 through 9 to a height of 30 points, whatever rowStart
                    // and rowEnd were.
                    for (int j = 2; j < 10; j++)
                    {
                        wordTable.Rows[j].Height = 30;
                    }
                }
                catch (Exception ex)
                {
                    if (i == nRetryCnt - 1)
                    {
                        LogError("-----" + ex.ToString());
                        throw new InvalidOperationException("CopyExcelTable Operation Error.\n" + "CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, string colStart, string colEnd, double cellWidth, bool drawTable)");
                    }
                    LogWarning(ex.ToString());
                    System.Threading.Thread.Sleep(i * 500);
                    continue;
                }
                break;
            }
            #endregion
        }

        /// <summary>
        /// The same steps as CopyExcelTestSummaryTable, but with fixed coordinates on "General
        /// Information 3". The bordered block is A3:J10, the value cell is row 10 in column valCol,
        /// and the copy ends at row 10 plus additionalNoteRowCount.
        /// </summary>
        private void CopySummaryTableFccIc(Word.Range range, string AcValue, int additionalNoteRowCount, string valCol, bool drawTable)
        {
            #region Copy Excel File
            // TEMP 파일 오픈
            Worksheet sheet = ExcelWorkbook.Sheets["General Information 3"]; 

            int nRetryCnt = 5;
            for (int i = 0; i < nRetryCnt; i++)
            {
                try
                {
                    sheet.Unprotect("SHEET_PASSWORD_PLACEHOLDER");

                    if (drawTable)
                    {
                        System.Threading.Thread.Sleep(1000);
                        string TableStart = string.Format("{0}{1}", "A", 3);
                        string TableEnd = string.Format("{0}{1}", "J", 10);

                        sheet.get_Range(TableStart, TableEnd).Borders.LineStyle = XlLineStyle.xlContinuous;
                    }

                    Microsoft.Office.Interop.Excel.Range cell = sheet.Cells[10, valCol];
                    cell.Value2 = AcValue;

                    // Three width bands are set: A–B at 12, C–H at 7 and I–J at 4.
                    sheet.Columns["A:B"].ColumnWidth = 12;
                    sheet.Columns["C:H"].ColumnWidth = 7;
                    sheet.Columns["I:J"].ColumnWidth = 4;

                    // With additionalNoteRowCount 3, this copies A3 through J13.
                    Microsoft.Office.Interop.Excel.Range cells = sheet.get_Range(sheet.Cells[3, "A"], sheet.Cells[10 + additionalNoteRowCount, "J"]);
                    cells.Copy(Type.Missing);
                    //~TEMP 파일 오픈
                    range.Select();
                    range.Paste();

                    Microsoft.Office.Interop.Word.Table wordTable = range.Tables[1];

                    System.Threading.Thread.Sleep(50);// 표 Resizing 시 이미지 영역 깨지지 않도록, Delay Time 50 msec 후에 표스타일 수정
                    // Sets rows 2 to 9 of the pasted Word table to 30 points, as the summary-table
                    // helper does.
                    for (int j = 2; j < 10; j++)
                    {
                        wordTable.Rows[j].Height = 30;
                    }
                }
                catch (Exception ex)
                {
                    if (i == nRetryCnt - 1)
                    {
                        LogError("-----" + ex.ToString());
                        throw new InvalidOperationException("CopyExcelTable Operation Error.\n" + "CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, string colStart, string colEnd, double cellWidth, bool drawTable)");
                    }
                    LogWarning(ex.ToString());
                    System.Threading.Thread.Sleep(i * 500);
                    continue;
                }
                break;
            }
            #endregion
        }
    }
}
