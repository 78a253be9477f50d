/*
 * Builds a Word report from an Excel measurement workbook. It opens the workbook and a
 * header/footer template, then appends a cover, a table of contents and chapter documents whose
 * file names depend on the standard chosen on the workbook's "Basic Information" sheet. MakeReport
 * drives the run, and CertiStandard has to fill the option flags before any template name is
 * built. Chapter 2 is filled here from the "WLAN 5G_radiated" sheet: worst-case mode and data-rate
 * text goes into bookmarks, and row blocks are pasted as Word tables. For blocks of variable
 * length, GetRadiatedTable2 first finds the end row and hides rows with a margin of 20 or more on
 * the worksheet, so each scan has to come right before its copy.
 */
using System;
using System.Linq;
using System.Windows;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using System.Windows.Documents;
using System.Windows.Controls;
using RTapRadioReport;

namespace RadioFCCReportMaker
{
    partial class FCC_WLAN5G_MIMO : ReportBase
    {
        #region Constructor

        /// <summary>
        /// Holds the configuration passed to MakeReport; it is assigned on every call, so a reused
        /// instance always reflects the latest run.
        /// </summary>
        PathInfo pathInfo;
        /// <summary>
        /// Row configuration passed to MakeReport and kept for the length of one run.
        /// </summary>
        private RowConf rowConf;

        /// <summary>
        /// Window passed to the constructor; the same object also goes to the base class.
        /// </summary>
        MainWindow mainWnd;
        /// <summary>
        /// Workbook path from the configuration. Closing uses this path with "Temp" appended,
        /// matching the copy that OpenExcel works on.
        /// </summary>
        private string ExcelSource;                 // Measurement Sheet 파일 이름

        /// <summary>
        /// The three standard flags are filled by CertiStandard. GetChapterTemplateName and
        /// GetCoverTemplateName check them in the order FCC, IC, then FCC&amp;IC, so the first one
        /// set wins.
        /// </summary>
        bool checkStandardFcc;
        bool checkStandardIc;
        bool checkStandardFccIc;

        /// <summary>
        /// Yes/no option flags read by CertiStandard. checkAcSel also decides whether chapter 7 is
        /// added.
        /// </summary>
        bool checkApplicantTrue;
        bool checkModelTrue;
        bool checkAcSel;
        bool checkCarAudio;
        string MaxChannel;

        /// <summary>
        /// Index 0 holds the A section and indexes 1 to 3 hold HT20, HT40 and HT80. AddCH2 fills
        /// all four slots from the section title rows before any CH2_* method reads them.
        /// </summary>
        string[] WorstCaseMode = new string[4]; //HT20 HT40 HT80
        string[] WorstCaseDataRate = new string[4];

        /// <summary>
        /// Keeps the window locally as well as handing it to the base constructor.
        /// </summary>
        public FCC_WLAN5G_MIMO(MainWindow wnd)
            : base(wnd)
        {
            mainWnd = wnd;
        }

        #endregion



        #region MakeReport

        /// <summary>
        /// Opens Excel before Word and closes them in the same order. If Word fails to open, the
        /// already opened Excel temp copy is closed before returning, so no workbook is left open.
        /// After that point, failures are combined with &amp;=, so Excel and Word are still closed
        /// even when the body reports false. An exception thrown inside MakeReportBody skips both
        /// closes.
        /// </summary>
        public bool MakeReport(PathInfo conf, RowConf rowConf)
        {
            bool rst = true;

            pathInfo = conf;
            this.rowConf = rowConf;
            // WordTemplateFolder must be set before OpenWord, which builds the header/footer path
            // from it.
            WordTemplateFolder = conf.TemplatePath;
            ExcelSource = conf.WorksheetPath;

            // Excel 파일 열기 (Temp 파일 사용)
            rst = OpenExcel(ExcelSource);
            // Returns at once when the workbook did not open, because nothing else has been opened
            // yet.
            if (!rst)
                return rst;

            // HeaderFooter 열기
            rst = OpenWord(WordTemplateFolder + "\\HeaderFooter.doc");
            if (!rst)
            {
                // Undoes the Excel open when the Word open fails, so a failed run leaves nothing
                // open.
                CloseExcel(ExcelSource + "Temp");
                return rst;
            }
            // 보고서 본문 생성
            rst &= MakeReportBody();        //chapter1~8

            // Excel 닫기
            rst &= CloseExcel(ExcelSource + "Temp");

            // Word 닫기
            rst &= CloseWord(conf.WordOutputFile);

            // True only if the workbook, the template, every chapter and both closes succeeded.
            return rst;
        }

        /// <summary>
        /// Builds a chapter template name from the chapter number and the chosen standard. For
        /// example, chapter 3 with FCC selected gives "CH3_FCC.doc". When no standard flag is set,
        /// the result is the empty string.
        /// </summary>
        string GetChapterTemplateName(int chapter)
        {
            string str = "";
            // Depends on CertiStandard having run; before that, all three flags are false.
            if (checkStandardFcc)
                str = string.Format("CH{0}_FCC.doc", chapter);                
            else if (checkStandardIc)
                str = string.Format("CH{0}_IC.doc", chapter);                
            else if (checkStandardFccIc)
                str = string.Format("CH{0}_FCC&IC.doc", chapter);                

            return str;
        }

        /// <summary>
        /// Order matters: the option flags must be read before the cover and chapter names are
        /// built, the table of contents is inserted after the cover and before the chapters, and it
        /// is updated only after every chapter exists, so its entries cover all of them.
        /// </summary>
        public bool MakeReportBody()
        {
            bool rst = true;


            // Sets every option flag used below. A false result means at least one option group
            // has neither choice checked, and the report stops before anything is added to the
            // document.
            rst = CertiStandard(); // 인증규격 체크
            if (!rst)
            {
                MessageBox.Show("Basic Information 에 체크가 안된 항목이 있습니다.\n Reporting을 중단합니다.");
                return false;
            }
            // 표지 생성
            rst &= AddChapterCover(GetCoverTemplateName());
            // Stops before inserting the table of contents when the cover could not be added.
            if (!rst) return rst;

            // 목차생성
            Word.TableOfContents tc = InsertIndex();

            // Plain assignment here is safe because rst is still true at this point. Chapter 1
            // uses one fixed template for every standard.
            rst = AddCH1("CH1.doc");
            rst &= AddCH2(GetChapterTemplateName(2));
            rst &= AddCH3(GetChapterTemplateName(3));
            rst &= AddCH4(GetChapterTemplateName(4));
            rst &= AddCH5(GetChapterTemplateName(5));
            rst &= AddCH6(GetChapterTemplateName(6));
            // Chapter 7 is added only when the "obAcTrue" option is checked; chapter 8 follows
            // either way.
            if (checkAcSel)
            {
                rst &= AddCH7(GetChapterTemplateName(7));
            }

            // Each chapter call runs even if an earlier one failed, because &= evaluates both
            // sides. The final result records whether any chapter failed.
            rst &= AddCH8(GetChapterTemplateName(8));

            LogTitle("Updating Word font style.");
            // Retries the font change and the index update up to five times. The waits between
            // tries grow by 500 ms: 0, 500, 1000 and 1500 ms. The fifth failure is logged and
            // rethrown as InvalidOperationException.
            int nTry = 5;
            for (int i = 0; i < nTry; i++)
            {
                try
                {
                    // Sets Arial on the whole document body in one range assignment, after all
                    // chapters are in place.
                    Word.Range rg = WordDoc.Content;
                    rg.Font.Name = "Arial";

                    LogTitle("Updating Index paragraph Style.");
                    // Runs inside the retry, so a failure here repeats the font assignment as
                    // well.
                    UpdateIndex(tc);

                    break;

                }
                catch (Exception e)
                {
                    // Throws only on the last attempt; earlier failures are only logged as
                    // warnings.
                    if (i == nTry - 1)
                    {
                        LogError("-----" + e.ToString());
                        throw new InvalidOperationException("Updating Word font style.\n" + e.ToString());
                    }

                    LogWarning(e.ToString());
                    System.Threading.Thread.Sleep(i * 500);
                }
            }

            // 커서 위치를 표지로 이동
            Word.Range oRng;
            // Collapses the first paragraph's range to its start and selects it. This leaves the
            // Word cursor at the top of the cover instead of wherever the last paste left it.
            object oCollapseStart = Word.WdCollapseDirection.wdCollapseStart;
            oRng = WordDoc.Paragraphs[1].Range;
            oRng.Collapse(ref oCollapseStart);
            oRng.Select();

            return rst;
        }

        #region CertiStandard
        
        /// <summary>
        /// Reads the option buttons on "Basic Information" and checks that each group has a choice.
        /// A standard counts as chosen if any of the three standard flags is set. Each yes/no pair
        /// passes if either of its two buttons is set. For example, with "obModelTrue" and
        /// "obModelFalse" both unchecked, the result is false.
        /// </summary>
        private bool CertiStandard()
        {
            bool rst = true;

            // Throws from the workbook's Sheets indexer, rather than returning false, if the sheet
            // is missing.
            Excel._Worksheet CertiSheet = ExcelWorkbook.Sheets["Basic Information"];
            checkStandardFcc = GetOptionValue(CertiSheet, "obStandardFcc");
            checkStandardIc = GetOptionValue(CertiSheet, "obStandardIc");
            checkStandardFccIc = GetOptionValue(CertiSheet, "obStandardFccIc");

            checkApplicantTrue = GetOptionValue(CertiSheet, "obApplicantTrue");
            bool checkApplicantFalse = GetOptionValue(CertiSheet, "obApplicantFalse");
            checkModelTrue = GetOptionValue(CertiSheet, "obModelTrue");
            bool checkModelFalse = GetOptionValue(CertiSheet, "obModelFalse");
            checkAcSel = GetOptionValue(CertiSheet, "obAcTrue");
            bool checkAcFalse = GetOptionValue(CertiSheet, "obAcFalse");
            checkCarAudio = GetOptionValue(CertiSheet, "obOption1True");
            bool checkOption1False = GetOptionValue(CertiSheet, "obOption1False");

            // The True-side flags are kept in fields for later use. The False-side values are
            // local because they only serve this check.
            rst &= (checkStandardFcc || checkStandardIc || checkStandardFccIc);
            // A ternary of the form x ? true : y passes when either button in the pair is set.
            rst &= checkApplicantTrue ? true : checkApplicantFalse;
            rst &= checkModelTrue ? true : checkModelFalse;
            rst &= checkAcSel ? true : checkAcFalse;
            rst &= checkCarAudio ? true : checkOption1False;

            return rst;
        }
        #endregion

        /// <summary>
        /// Same precedence as GetChapterTemplateName, without a chapter number. If no flag is set,
        /// the result is the empty string.
        /// </summary>
        string GetCoverTemplateName()
        {
            string str = "";
            if (checkStandardFcc)
                str = string.Format("Cover_FCC.doc");
            else if (checkStandardIc)
                str = string.Format("Cover_IC.doc");
            else if (checkStandardFccIc)
                str = string.Format("Cover_FCC&IC.doc");

            return str;
        }

        /// <summary>
        /// Inserts chapter 2, then fills its mode, data-rate and radiated emission bookmarks from
        /// the "WLAN 5G_radiated" sheet, section by section.
        /// </summary>
        public override bool AddCH2(string templateName)
        {
            // The base class inserts the template. The fill-in below runs only when that insert
            // succeeded.
            bool rst = base.AddCH2(templateName);
            if (!rst) return rst;

            // All four sections below read from this one sheet, and they share its row hiding.
            Excel._Worksheet sheet = ExcelWorkbook.Sheets["WLAN 5G_radiated"];

            // Worst-case mode (column C) and data rate (column H) stand in each section's title
            // row, two rows above its first table: A, HT20, HT40, HT80.
            int[] titleRows = { 26, 166, 306, 446 };
            // The loop fills all four slots, one per title row, and it must finish before any
            // CH2_* call reads the arrays.
            for (int i = 0; i < titleRows.Length; i++)
            {
                WorstCaseMode[i] = GetCellString(sheet, titleRows[i], "C");
                WorstCaseDataRate[i] = GetCellString(sheet, titleRows[i], "H");
            }

            // Every section runs even if an earlier one returned false, because &= with bools
            // always evaluates the right side. A false result from one section therefore leaves
            // only that section's remaining bookmarks unfilled.
            rst &= CH2_A(sheet);
            rst &= CH2_HT20(sheet);
            rst &= CH2_HT40(sheet);
            rst &= CH2_HT80(sheet);
            return rst;
        }

        bool CH2_A(Excel._Worksheet sheet)
        {
            Word.Range oRng = null;
            // Overwritten by each scan before use; the starting value is never read.
            int nEndTable = 1;            

            #region B1 LOW/MID/HIGH
            // The A section has no mode bookmark, only a data rate, taken from slot 0.
            oRng = GetBookMarkRange("CH2_A_B1_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[0];

            //B1 LOW1
            LogDebug("Copy Table to Table CH2_A_B1_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_A_B1_TABLE_LOW1");
            if (oRng == null) return false;

            // Fixed block: rows 28 to 35 are copied as they are, with no scan.
            CopyExcelTable(oRng, sheet, 28, 35, "A", "J", true, "300328");    //300328
     

            //B1 LOW2
            LogDebug("Copy Table to Table CH2_A_B1_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_A_B1_TABLE_LOW2");
            if (oRng == null) return false;

            // Scans data rows 39 to 57, testing B for "Not Detected", J for the margin and C for
            // the detection mode. The copy then starts two rows higher at 37 to include the
            // header. For example, a "Not Detected" cell at B45 gives rows 37 to 45. If no such
            // cell exists, the result is 39 and only rows 37 to 39 are copied.
            nEndTable = GetRadiatedTable2(sheet, 39, 58, "B", "J", "C");            
            CopyExcelTable(oRng, sheet, 37, nEndTable, "A", "J", true, "300328");    //300328


            //B1 MID
            LogDebug("Copy Table to Table CH2_A_B1_TABLE_MID");

            oRng = GetBookMarkRange("CH2_A_B1_TABLE_MID");
            if (oRng == null) return false;

            // Same rows as the low scan, but in the mid block. The scan first unhides rows 39 to
            // 57, undoing what the low scan hid in whole sheet rows.
            nEndTable = GetRadiatedTable2(sheet, 39, 58, "M", "U", "N");            
            // Unhides the "Not Detected" end row in case the margin scan hid it, so the
            // table's last row is always shown.
            sheet.Rows[nEndTable + ":" + nEndTable].EntireRow.Hidden = false;

            CopyExcelTable(oRng, sheet, 37, nEndTable, "L", "U", true, "300328");    //300328

            //B1 HIGH1
            LogDebug("Copy Table to Table CH2_A_B1_TABLE_HIGH");

            oRng = GetBookMarkRange("CH2_A_B1_TABLE_HIGH");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 39, 58, "X", "AF", "Y");            
            // Only the B1 and B2A tables in this section unhide the end row. The B2C and B3 tables
            // and all HT sections copy the scanned range directly.
            sheet.Rows[nEndTable + ":" + nEndTable].EntireRow.Hidden = false;
            CopyExcelTable(oRng, sheet, 37, nEndTable, "W", "AF", true, "300328");    //300328            

            #endregion

            #region B2A LOW/MID/HIGH

            // Every band in this section shows the same data rate from slot 0.
            oRng = GetBookMarkRange("CH2_A_B2A_DATARATE");  
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[0];

            //B2A LOW
            LogDebug("Copy Table to Table CH2_A_B2A_TABLE_LOW");

            oRng = GetBookMarkRange("CH2_A_B2A_TABLE_LOW");
            if (oRng == null) return false;

            // The B2A tables use header row 71 and data rows 73 to 91.
            nEndTable = GetRadiatedTable2(sheet, 73, 92, "B", "J", "C");
            sheet.Rows[nEndTable + ":" + nEndTable].EntireRow.Hidden = false;
            CopyExcelTable(oRng, sheet, 71, nEndTable, "A", "J", true, "300328");

            //B2A MID
            LogDebug("Copy Table to Table CH2_A_B2A_TABLE_MID");

            oRng = GetBookMarkRange("CH2_A_B2A_TABLE_MID");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 73, 92, "M", "U", "N");
            sheet.Rows[nEndTable + ":" + nEndTable].EntireRow.Hidden = false;
            CopyExcelTable(oRng, sheet, 71, nEndTable, "L", "U", true, "300328");

            //B2A HIGH1
            LogDebug("Copy Table to Table CH2_A_B2A_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_A_B2A_TABLE_HIGH1");
            if (oRng == null) return false;

            // The high side of B2A is split into a fixed block (rows 62 to 69) and a scanned
            // block.
            CopyExcelTable(oRng, sheet, 62, 69, "W", "AF", true, "300328");

            //B2A HIGH2
            LogDebug("Copy Table to Table CH2_A_B2A_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_A_B2A_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 73, 92, "X", "AF", "Y");
            sheet.Rows[nEndTable + ":" + nEndTable].EntireRow.Hidden = false;
            CopyExcelTable(oRng, sheet, 71, nEndTable, "W", "AF", true, "300328");

            #endregion

            #region B2C LOW/MID/HIGH

            oRng = GetBookMarkRange("CH2_A_B2C_DATARATE");            
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[0];

            //B2C LOW1
            LogDebug("Copy Table to Table CH2_A_B2C_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_A_B2C_TABLE_LOW1");
            if (oRng == null) return false;

            // From B2C on, this section passes false for the border flag instead of true.
            CopyExcelTable(oRng, sheet, 96, 103, "A", "J", false, "300328");

            //B2C LOW2
            LogDebug("Copy Table to Table CH2_A_B2C_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_A_B2C_TABLE_LOW2");
            if (oRng == null) return false;

            // The B2C tables use header row 105 and data rows 107 to 125.
            nEndTable = GetRadiatedTable2(sheet, 107, 126, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 105, nEndTable, "A", "J", false, "300328");

            //B2C MID
            LogDebug("Copy Table to Table CH2_A_B2C_TABLE_MID");

            oRng = GetBookMarkRange("CH2_A_B2C_TABLE_MID");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 107, 126, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 105, nEndTable, "L", "U", false, "300328");

            //B2C HIGH1
            LogDebug("Copy Table to Table CH2_A_B2C_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_A_B2C_TABLE_HIGH1");
            if (oRng == null) return false;

            // A fixed block of four rows, ending at column AE rather than AF.
            CopyExcelTable(oRng, sheet, 96, 99, "W", "AE", false, "300328");

            //B2C HIGH2
            LogDebug("Copy Table to Table CH2_A_B2C_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_A_B2C_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 107, 126, "X", "AF", "Y");
            CopyExcelTable(oRng, sheet, 105, nEndTable, "W", "AF", false, "300328");

            #endregion

            #region B3 LOW/MID/HIGH

            // The B3 tables use header row 141 and data rows 143 to 161, after fixed blocks at
            // rows 130 to 135.
            oRng = GetBookMarkRange("CH2_A_B3_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[0];

            //B3 LOW1
            LogDebug("Copy Table to Table CH2_A_B3_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_A_B3_TABLE_LOW1");
            if (oRng == null) return false;

            // Columns A to I, one column narrower than the scanned tables in this band.
            CopyExcelTable(oRng, sheet, 130, 135, "A", "I", false, "300328");

            //B3 LOW2
            LogDebug("Copy Table to Table CH2_A_B3_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_A_B3_TABLE_LOW2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 143, 162, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 141, nEndTable, "A", "J", false, "300328");

            //B3 MID
            LogDebug("Copy Table to Table CH2_A_B3_TABLE_MID");

            oRng = GetBookMarkRange("CH2_A_B3_TABLE_MID");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 143, 162, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 141, nEndTable, "L", "U", false, "300328");

            //B3 HIGH1
            LogDebug("Copy Table to Table CH2_A_B3_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_A_B3_TABLE_HIGH1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 130, 135, "W", "AE", false, "300328");

            //B3 HIGH2
            LogDebug("Copy Table to Table CH2_A_B3_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_A_B3_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 143, 162, "X", "AF", "Y");
            CopyExcelTable(oRng, sheet, 141, nEndTable, "W", "AF", false, "300328");

            #endregion
            // Reaching here means every bookmark was found.
            return true;
        }

        /// <summary>
        /// Same layout as CH2_A, 140 rows further down the sheet (the section starts at row 166).
        /// Each band also fills a mode bookmark from slot 1 besides the data rate. The B1, B2A and
        /// B2C tables pass true for the border flag; B3 passes false.
        /// </summary>
        bool CH2_HT20(Excel._Worksheet sheet)
        {
            Word.Range oRng = null;
            int nEndTable = 1;

            #region B1 LOW/MID/HIGH
            // Mode and data rate come from the HT20 title row read in AddCH2.
            oRng = GetBookMarkRange("CH2_HT20_B1_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[1];

            oRng = GetBookMarkRange("CH2_HT20_B1_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[1];

            //B1 LOW1
            LogDebug("Copy Table to Table CH2_HT20_B1_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_HT20_B1_TABLE_LOW1");
            if (oRng == null) return false;

            // The B1 low fixed block is at rows 168 to 175, the same offset from the section title
            // as rows 28 to 35 in the A section.
            CopyExcelTable(oRng, sheet, 168, 175, "A", "J", true, "300328");    //300328

            //B1 LOW2
            LogDebug("Copy Table to Table CH2_HT20_B1_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_HT20_B1_TABLE_LOW2");
            if (oRng == null) return false;

            // Data rows 179 to 197, with the header at 177. The end row comes from the first "Not
            // Detected" cell in column B.
            nEndTable = GetRadiatedTable2(sheet, 179, 198, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 177, nEndTable, "A", "J", true, "300328");    //300328

            //B1 MID
            LogDebug("Copy Table to Table CH2_HT20_B1_TABLE_MID");

            oRng = GetBookMarkRange("CH2_HT20_B1_TABLE_MID");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 179, 198, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 177, nEndTable, "L", "U", true, "300328");    //300328

            //B1 HIGH1
            LogDebug("Copy Table to Table CH2_HT20_B1_TABLE_HIGH");

            oRng = GetBookMarkRange("CH2_HT20_B1_TABLE_HIGH");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 179, 198, "X", "AF", "Y");
            CopyExcelTable(oRng, sheet, 177, nEndTable, "W", "AF", true, "300328");    //300328            

            #endregion

            #region B2A LOW/MID/HIGH
            // No end-row unhide here, unlike the B2A tables in CH2_A.
            oRng = GetBookMarkRange("CH2_HT20_B2A_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[1];
                    
            oRng = GetBookMarkRange("CH2_HT20_B2A_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[1];            

            //B2A LOW
            LogDebug("Copy Table to Table CH2_HT20_B2A_TABLE_LOW");

            oRng = GetBookMarkRange("CH2_HT20_B2A_TABLE_LOW");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 213, 232, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 211, nEndTable, "A", "J", true, "300328");

            //B2A MID
            LogDebug("Copy Table to Table CH2_HT20_B2A_TABLE_MID");

            oRng = GetBookMarkRange("CH2_HT20_B2A_TABLE_MID");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 213, 232, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 211, nEndTable, "L", "U", true, "300328");

            //B2A HIGH1
            LogDebug("Copy Table to Table CH2_HT20_B2A_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_HT20_B2A_TABLE_HIGH1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 202, 209, "W", "AF", true, "300328");

            //B2A HIGH2
            LogDebug("Copy Table to Table CH2_HT20_B2A_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_HT20_B2A_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 213, 232, "X", "AF", "Y");
            CopyExcelTable(oRng, sheet, 211, nEndTable, "W", "AF", true, "300328");

            #endregion

            #region B2C LOW/MID/HIGH

            oRng = GetBookMarkRange("CH2_HT20_B2C_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[1];

            oRng = GetBookMarkRange("CH2_HT20_B2C_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[1];          

            //B2C LOW1
            LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_HT20_B2C_TABLE_LOW1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 236, 243, "A", "J", true, "300328");

            //B2C LOW2
            LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_HT20_B2C_TABLE_LOW2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 247, 266, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 245, nEndTable, "A", "J", true, "300328");

            //B2C MID
            LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_MID");

            oRng = GetBookMarkRange("CH2_HT20_B2C_TABLE_MID");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 247, 266, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 245, nEndTable, "L", "U", true, "300328");

            //B2C HIGH1
            LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_HT20_B2C_TABLE_HIGH1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 236, 239, "W", "AE", true, "300328");

            //B2C HIGH2
            LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_HT20_B2C_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 247, 266, "X", "AF", "Y");
            CopyExcelTable(oRng, sheet, 245, nEndTable, "W", "AF", true, "300328");

            #endregion

            #region B3 LOW/MID/HIGH

            oRng = GetBookMarkRange("CH2_HT20_B3_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[1];

            oRng = GetBookMarkRange("CH2_HT20_B3_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[1];

            //B3 LOW1
            LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_HT20_B3_TABLE_LOW1");
            if (oRng == null) return false;

            // B3 switches the border flag to false, while the earlier bands of this section use
            // true.
            CopyExcelTable(oRng, sheet, 270, 275, "A", "I", false, "300328");

            //B3 LOW2
            LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_HT20_B3_TABLE_LOW2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 283, 302, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 281, nEndTable, "A", "J", false, "300328");

            //B3 MID
            LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_MID");

            oRng = GetBookMarkRange("CH2_HT20_B3_TABLE_MID");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 283, 302, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 281, nEndTable, "L", "U", false, "300328");

            //B3 HIGH1
            LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_HT20_B3_TABLE_HIGH1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 270, 275, "W", "AE", false, "300328");

            //B3 HIGH2
            LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_HT20_B3_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 283, 302, "X", "AF", "Y");
            CopyExcelTable(oRng, sheet, 281, nEndTable, "W", "AF", false, "300328");

            #endregion
            // Reaching here means every bookmark was found.
            return true;
        }

        /// <summary>
        /// Fills the HT40 section from slot 2, starting at sheet row 306. B1, B2A and B3 have only
        /// low and high tables, and here the high tables come from the L–U block rather than W–AF.
        /// Only B2C uses all three column blocks. Every copy passes false for the border flag.
        /// </summary>
        bool CH2_HT40(Excel._Worksheet sheet)
        {
            Word.Range oRng = null;
            int nEndTable = 1;

            #region B1 LOW/MID/HIGH
            oRng = GetBookMarkRange("CH2_HT40_B1_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[2];
            
            oRng = GetBookMarkRange("CH2_HT40_B1_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[2];

            //B1 LOW1
            LogDebug("Copy Table to Table CH2_HT40_B1_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_HT40_B1_TABLE_LOW1");
            if (oRng == null) return false;

            // Fixed block at rows 308 to 315 in the low columns.
            CopyExcelTable(oRng, sheet, 308, 315, "A", "J", false, "300328");

            //B1 LOW2
            LogDebug("Copy Table to Table CH2_HT40_B1_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_HT40_B1_TABLE_LOW2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 319, 338, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 317, nEndTable, "A", "J", false, "300328");

            //B1 HIGH
            LogDebug("Copy Table to Table CH2_HT40_B1_TABLE_HIGH");

            // This bookmark is named HIGH, but it receives the L–U block, because B1 has no third
            // column block in this section.
            oRng = GetBookMarkRange("CH2_HT40_B1_TABLE_HIGH");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 319, 338, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 317, nEndTable, "L", "U", false, "300328");


            #endregion

            #region B2A LOW/MID/HIGH
            oRng = GetBookMarkRange("CH2_HT40_B2A_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[2];

            oRng = GetBookMarkRange("CH2_HT40_B2A_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[2];

            //B2A LOW
            LogDebug("Copy Table to Table CH2_HT40_B2A_TABLE_LOW");

            oRng = GetBookMarkRange("CH2_HT40_B2A_TABLE_LOW");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 353, 372, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 351, nEndTable, "A", "J", false, "300328");

            //B2A HIGH1
            LogDebug("Copy Table to Table CH2_HT40_B2A_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_HT40_B2A_TABLE_HIGH1");
            if (oRng == null) return false;

            // The B2A high fixed block is at rows 342 to 349, in L–U.
            CopyExcelTable(oRng, sheet, 342, 349, "L", "U", false, "300328");

            //B2A HIGH2
            LogDebug("Copy Table to Table CH2_HT40_B2A_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_HT40_B2A_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 353, 372, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 351, nEndTable, "L", "U", false, "300328");

            #endregion

            #region B2C LOW/MID/HIGH
            oRng = GetBookMarkRange("CH2_HT40_B2C_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[2];

            oRng = GetBookMarkRange("CH2_HT40_B2C_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[2];

            //B2C LOW1
            LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_HT40_B2C_TABLE_LOW1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 376, 383, "A", "J", false, "300328");

            //B2C LOW2
            LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_HT40_B2C_TABLE_LOW2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 387, 406, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 385, nEndTable, "A", "J", false, "300328");

            //B2C MID
            LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_MID");

            oRng = GetBookMarkRange("CH2_HT40_B2C_TABLE_MID");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 387, 406, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 385, nEndTable, "L", "U", false, "300328");

            //B2C HIGH1
            LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_HT40_B2C_TABLE_HIGH1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 376, 379, "W", "AE", false, "300328");

            //B2C HIGH2
            LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_HT40_B2C_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 387, 406, "X", "AF", "Y");
            CopyExcelTable(oRng, sheet, 385, nEndTable, "W", "AF", false, "300328");
            #endregion
            #region B3 LOW/MID/HIGH
            oRng = GetBookMarkRange("CH2_HT40_B3_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[2];

            oRng = GetBookMarkRange("CH2_HT40_B3_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[2];

            //B3 LOW1
            LogDebug("Copy Table to Table CH2_HT40_B3_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_HT40_B3_TABLE_LOW1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 410, 415, "A", "I", false, "300328");

            //B3 LOW2
            LogDebug("Copy Table to Table CH2_HT40_B3_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_HT40_B3_TABLE_LOW2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 423, 442, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 421, nEndTable, "A", "J", false, "300328");

            //B3 HIGH1
            LogDebug("Copy Table to Table CH2_HT40_B3_TABLE_HIGH1");

            oRng = GetBookMarkRange("CH2_HT40_B3_TABLE_HIGH1");
            if (oRng == null) return false;

            // Fixed block ending at column T, one column short of the scanned high table below.
            CopyExcelTable(oRng, sheet, 410, 415, "L", "T", false, "300328");

            //B3 HIGH2
            LogDebug("Copy Table to Table CH2_HT40_B3_TABLE_HIGH2");

            oRng = GetBookMarkRange("CH2_HT40_B3_TABLE_HIGH2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 423, 442, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 421, nEndTable, "L", "U", false, "300328");

            #endregion
            return true;
        }

        /// <summary>
        /// Fills the HT80 section from slot 3, starting at sheet row 446. B1, B2A and B3 pair a
        /// fixed block with a scanned block from the same columns, labelled MID1 and MID2. B2C uses
        /// low and high tables instead.
        /// </summary>
        bool CH2_HT80(Excel._Worksheet sheet)
        {
            Word.Range oRng = null;
            int nEndTable = 1;

            #region B1 MID1/MID2
            oRng = GetBookMarkRange("CH2_HT80_B1_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[3];

            oRng = GetBookMarkRange("CH2_HT80_B1_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[3];

            //B1 MID1
            LogDebug("Copy Table to Table CH2_HT80_B1_TABLE_MID1");

            oRng = GetBookMarkRange("CH2_HT80_B1_TABLE_MID1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 448, 455, "A", "I", false, "300328");

            //B1 MID2
            LogDebug("Copy Table to Table CH2_HT80_B1_TABLE_MID2");

            oRng = GetBookMarkRange("CH2_HT80_B1_TABLE_MID2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 459, 478, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 457, nEndTable, "A", "J", false, "300328");

            #endregion

            #region B2A MID1/MID2
            oRng = GetBookMarkRange("CH2_HT80_B2A_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[3];

            oRng = GetBookMarkRange("CH2_HT80_B2A_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[3];

            //B2A MID1
            LogDebug("Copy Table to Table CH2_HT80_B2A_TABLE_MID1");

            oRng = GetBookMarkRange("CH2_HT80_B2A_TABLE_MID1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 448, 455, "L", "U", false, "300328");

            //B2A MID2
            LogDebug("Copy Table to Table CH2_HT80_B2A_TABLE_MID2");

            oRng = GetBookMarkRange("CH2_HT80_B2A_TABLE_MID2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 459, 478, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 457, nEndTable, "L", "U", false, "300328");

            #endregion

            #region B2C LOW/HIGH1
            oRng = GetBookMarkRange("CH2_HT80_B2C_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[3];

            oRng = GetBookMarkRange("CH2_HT80_B2C_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[3];

            //B2C LOW1
            LogDebug("Copy Table to Table CH2_HT80_B2C_TABLE_LOW1");

            oRng = GetBookMarkRange("CH2_HT80_B2C_TABLE_LOW1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 482, 489, "A", "J", false, "300328");

            //B2C LOW2
            LogDebug("Copy Table to Table CH2_HT80_B2C_TABLE_LOW2");

            oRng = GetBookMarkRange("CH2_HT80_B2C_TABLE_LOW2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 493, 512, "B", "J", "C");

            // Sets a 15-point height on every row from the header (491) to the found end row
            // before copying. Only this table gets this treatment, so the pasted rows come out at
            // that height.
            sheet.Range[sheet.Cells[491, "A"], sheet.Cells[nEndTable, "J"]].RowHeight = 15;
                                   
            CopyExcelTable(oRng, sheet, 491, nEndTable, "A", "J", false, "300328");

            //B2C HIGH
            LogDebug("Copy Table to Table CH2_HT80_B2C_TABLE_HIGH");

            oRng = GetBookMarkRange("CH2_HT80_B2C_TABLE_HIGH");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 493, 512, "M", "U", "N");
            CopyExcelTable(oRng, sheet, 491, nEndTable, "L", "U", false, "300328");

            #endregion

            #region B3 MID1/MID2
            oRng = GetBookMarkRange("CH2_HT80_B3_MODE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseMode[3];

            oRng = GetBookMarkRange("CH2_HT80_B3_DATARATE");
            if (oRng == null) return false;
            oRng.Text = WorstCaseDataRate[3];

            //B3 MID1
            LogDebug("Copy Table to Table CH2_HT80_B3_TABLE_MID1");

            oRng = GetBookMarkRange("CH2_HT80_B3_TABLE_MID1");
            if (oRng == null) return false;

            CopyExcelTable(oRng, sheet, 516, 525, "A", "I", false, "300328");

            //B3 MID2
            LogDebug("Copy Table to Table CH2_HT80_B3_TABLE_MID2");

            oRng = GetBookMarkRange("CH2_HT80_B3_TABLE_MID2");
            if (oRng == null) return false;

            nEndTable = GetRadiatedTable2(sheet, 537, 556, "B", "J", "C");
            CopyExcelTable(oRng, sheet, 535, nEndTable, "A", "J", false, "300328");

            #endregion
            return true;
        }


        /// <summary>
        /// Returns the row that ends a radiated table, and on the way hides data rows that should
        /// not appear in the copy. The scan covers nStartRow up to, but not including, nEndRow and
        /// stops at the first cell equal to "Not\nDetected" in NotDetectedCol. That row is
        /// returned, and it is the last row callers copy. If no such cell exists, nStartRow is
        /// returned.
        /// </summary>
        private int GetRadiatedTable2(Excel._Worksheet sheet, int nStartRow, int nEndRow, string NotDetectedCol, string MarginCol, string DetectModeCol)
        {
            // Default when no "Not Detected" row is found, which keeps the copied range down to
            // the header plus the first data row.
            int rst = nStartRow;

            // Rows an earlier column block hid are shown again, since hiding works on entire
            // sheet rows.
            sheet.Rows[nStartRow.ToString() + ":" + (nEndRow - 1).ToString()].EntireRow.Hidden = false;

            // Emission BW Total Power
            for (int i = nStartRow; i < nEndRow; i++)
            {
                // Reading .Value on an empty cell yields null, so an empty cell is skipped before
                // GetType.
                if (sheet.Cells[i, NotDetectedCol].Value != null && sheet.Cells[i, NotDetectedCol].Value.GetType() == typeof(string) && sheet.Cells[i, NotDetectedCol].Value == "Not\nDetected")
                {
                    // Stops here, so rows below the end marker are not margin-checked in this
                    // call. They were still unhidden by the reset above.
                    rst = i;
                    break;
                }

                // An empty margin cell counts as 0, so it never causes a row to be hidden.
                double dMarginValue = sheet.Cells[i, MarginCol].Value2 == null ? 0 : sheet.Cells[i, MarginCol].Value2;
                // Hiding happens on the worksheet itself, before the copy, so the pasted Word
                // table leaves these rows out. The hidden rows stay hidden in the temp workbook
                // until the next scan of the same rows.
                if (dMarginValue >= 20)
                {
                    // Example: a margin of 25 in row 41 hides row 41. A margin of 19.9 keeps it
                    // visible.
                    sheet.Rows[i.ToString() + ":" + i.ToString()].EntireRow.Hidden = true;
                    // An "Average" row directly under a hidden row is hidden with it, so a
                    // measurement pair is removed together. This can also hide the row right after
                    // the range, or the row that holds the end marker.
                    if (sheet.Cells[i + 1, DetectModeCol].Value == "Average")
                    {
                        sheet.Rows[(i + 1).ToString() + ":" + (i + 1).ToString()].EntireRow.Hidden = true;
                    }
                }
            }
            // Any row hidden above stays hidden in the workbook after return. The caller must copy
            // right away, before another scan of the same rows resets it.
            return rst;
        }

        /// <summary>
        /// Copies a cell block from a named sheet into a Word range as a table, retrying up to five
        /// times. Each try unprotects the sheet, optionally draws borders, copies the range,
        /// selects the Word range and pastes. It then fits the first table in the range to the
        /// window. Waits between tries are 0, 500, 1000 and 1500 ms. The fifth failure is logged
        /// and raised as InvalidOperationException.
        /// </summary>
        private void CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, string colStart, string colEnd, bool bBorder)
        {
            // Looked up once, outside the retry, so a missing sheet throws at once without any
            // retry.
            Excel._Worksheet sheet = ExcelWorkbook.Sheets[sheetName];
            int nTry = 5;
            for (int i = 0; i < nTry; i++)
            {
                try
                {
                    // Repeated on every try, so the border formatting below is applied to an
                    // unprotected sheet each time.
                    sheet.Unprotect("300328");
                    if (bBorder)
                    {
                        // Waits one second before formatting, on every try that draws borders.
                        System.Threading.Thread.Sleep(1000);
                        string oStart = string.Format("{0}{1}", colStart, rowStart);
                        string oEnd = string.Format("{0}{1}", colEnd, rowEnd);
                        // Builds A1-style corners from the column letters and row numbers; for
                        // example "A" and 28 to "J" and 35 gives "A28:J35". All cell edges in that
                        // range are set to continuous lines.
                        sheet.Range[oStart, oEnd].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                        // Adds a thin outline in the automatic color around the whole block; the
                        // other parameters are left as Missing.
                        sheet.Range[oStart, oEnd].BorderAround2(System.Reflection.Missing.Value, Excel.XlBorderWeight.xlThin, Excel.XlColorIndex.xlColorIndexAutomatic, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                    }

                    // Addresses the same block by Cells corners, which accepts a row number with a
                    // column letter.
                    Excel.Range oExcelRange =
                        sheet.Range[sheet.Cells[rowStart, colStart],
                        sheet.Cells[rowEnd, colEnd]];
                    // Copy with Missing as its destination places the block on the clipboard;
                    // Paste below reads it from there.
                    oExcelRange.Copy(System.Reflection.Missing.Value);

                    range.Select();
                    // Selects the Word range before pasting, so the table lands at the bookmark's
                    // position.
                    range.Paste();

                    // Tables is indexed from 1 in Word. The pasted block must become a table here,
                    // or this line throws and the whole copy is retried.
                    Word.Table oTable = range.Tables[1];
                    // Fits the table to the page width, whatever the column widths were on the
                    // sheet.
                    oTable.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
                    break;
                }
                catch (Exception e)
                {
                    // Throws only on the last attempt; earlier failures are logged as warnings and
                    // retried.
                    if (i == nTry - 1)
                    {
                        LogError("-----" + e.ToString());
                        throw new InvalidOperationException("CopyExcelTable Operation Error.\nCopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, string colStart, string colEnd, double cellWidth, bool drawTable)");
                    }

                    LogWarning(e.ToString());
                    // The wait grows with the attempt number; the first retry starts at once.
                    System.Threading.Thread.Sleep(i * 500);
                }
            }
        }
        #endregion


    }
}
