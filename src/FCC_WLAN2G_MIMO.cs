/*
 * Builds a Word report for 2.4 GHz WLAN MIMO testing from an Excel workbook. MakeReport opens the
 * workbook and the header/footer Word template, MakeReportBody assembles the pages, and both files
 * are then closed. CertiStandard has to run first, because the standard and option flags it reads
 * from the "Basic Information" sheet choose the cover and chapter templates and decide whether
 * chapter 6 is included. AddCH2 fills chapter 2 from the radiated sheet, and CopyTable2Part pastes
 * two Excel row blocks into Word as stacked tables through the clipboard. Office calls that fail
 * are retried up to five times, with growing pauses, before an exception is raised.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using RTapRadioReport;
using System;
using System.Reflection;
using Range = Microsoft.Office.Interop.Word.Range;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;


namespace RadioFCCReportMaker
{
    partial class FCC_WLAN2G_MIMO : ReportBase
    {
        PathInfo pathInfo;
        RowConf rowConf;
        MainWindow mainWnd;

        /// <summary>
        /// Path of the workbook; with "Temp" appended, it is also the name passed to CloseExcel on
        /// both exit paths of MakeReport.
        /// </summary>
        string ExcelSource;

        // Certi of Standard Info.
        bool checkStandardFcc;
        bool checkStandardIc;
        bool checkStandardFccIc;
        bool checkApplicantTrue;
        bool checkModelTrue;
        /// <summary>
        /// Set from the AC option button; when true, MakeReportBody adds chapter 6.
        /// </summary>
        bool checkAcSel;
        bool check11nHT40;

        string MaxChannel;
        /// <summary>
        /// One data rate per section of the radiated sheet, filled by AddCH2 in the order 11b, 11g,
        /// 11n20, 11n40; its length must stay equal to the number of title rows read there.
        /// </summary>
        string[] DataRateList = new string[4];

        public FCC_WLAN2G_MIMO(MainWindow wnd) : base(wnd)
        {
            this.mainWnd = wnd;
        }

        /// <summary>
        /// Returns false without touching Word if the workbook cannot be opened, and closes the
        /// workbook if Word cannot be opened. Otherwise the body, the Excel close and the Word
        /// close are all attempted and their results ANDed, so a failed body still closes both
        /// files.
        /// </summary>
        public bool MakeReport(PathInfo conf, RowConf rowConf)
        {
            bool result = true;

            this.pathInfo = conf;
            this.rowConf = rowConf;
            WordTemplateFolder = conf.TemplatePath;
            ExcelSource = conf.WorksheetPath;

            result = OpenExcel(ExcelSource);
            if (result == false)
            {
                return result;
            }

            result = OpenWord(WordTemplateFolder + @"\HeaderFooter.doc");
            if (result == false)
            {
                CloseExcel(ExcelSource + "Temp");
                return result;
            }

            result &= MakeReportBody();

            result &= CloseExcel(ExcelSource + "Temp");

            result &= CloseWord(conf.WordOutputFile);

            return result;
        }

        #region TemplateFileByStandard
        /// <summary>
        /// Checks the standards in the order FCC, IC, FCC&amp;IC, so FCC wins if several flags are
        /// set; with no flag set the name is empty, a case CertiStandard makes MakeReportBody stop
        /// before this is called.
        /// </summary>
        private string GetCoverTemplateName()
        {
            string templateName = "";
            if (checkStandardFcc)
            {
                templateName = string.Format(@"Cover_FCC.doc");
            }
            else if (checkStandardIc)
            {
                templateName = string.Format(@"Cover_IC.doc");
            }
            else if (checkStandardFccIc)
            {
                templateName = string.Format(@"Cover_FCC&IC.doc");
            }

            return templateName;
        }

        /// <summary>
        /// Uses the same precedence as the cover and formats the chapter number into the name:
        /// chapter 3 under IC gives "CH3_IC.doc".
        /// </summary>
        private string GetChapterTemplateName(int chapter)
        {
            string templateName = "";
            if (checkStandardFcc)
            {
                templateName = string.Format(@"CH{0}_FCC.doc", chapter);
            }
            else if (checkStandardIc)
            {
                templateName = string.Format(@"CH{0}_IC.doc", chapter);
            }
            else if (checkStandardFccIc)
            {
                templateName = string.Format(@"CH{0}_FCC&IC.doc", chapter);
            }

            return templateName;
        }

        #endregion

        public bool MakeReportBody()
        {
            bool result = true;

            // Certification of Standard
            result = CertiStandard();
            // Stops before any page is added when a required option on the Basic Information sheet
            // is left unset.
            if (result == false)
            {
                System.Windows.MessageBox.Show("Basic Information 에 체크가 안된 항목이 있습니다.\n Reporting을 중단합니다.");
                return false;
            }

            // COVER Page
            result &= AddChapterCover(GetCoverTemplateName());
            if (result == false)
            {
                return result;
            }

            // Index
            Microsoft.Office.Interop.Word.TableOfContents indexTableOfContent = InsertIndex();

            // Chapter
            result = AddCH1("CH1.doc");
            // Chapters are ANDed into result instead of returning on failure, so every chapter is
            // attempted even after one fails; CH1 and CH7 use the same template for all standards.
            result &= AddCH2(GetChapterTemplateName(2));
            result &= AddCH3(GetChapterTemplateName(3));
            result &= AddCH4(GetChapterTemplateName(4));
            result &= AddCH5(GetChapterTemplateName(5));
            // Chapter 6 is added only when the AC option was selected.
            if (checkAcSel)
            {
                result &= AddCH6(GetChapterTemplateName(6));
            }
            result &= AddCH7("CH7.doc");

            LogTitle("Updating Word font style.");
            // Up to five attempts; after failed attempt i it waits i*500 ms (0, 500, 1000, 1500),
            // and a fifth failure is logged and rethrown as InvalidOperationException carrying the
            // original exception text.
            int nTryCount = 5;
            for (int i = 0; i < nTryCount; i++)
            {
                try
                {
                    Range range = WordDoc.Content;
                    range.Font.Name = "Arial";

                    LogTitle("Updating Index paragraph Style.");
                    UpdateIndex(indexTableOfContent);
                }
                catch (Exception e)
                {
                    if (i == (nTryCount - 1))
                    {
                        LogError("-----" + e.ToString());
                        throw new InvalidOperationException("Updating Word font style.\n" + e.ToString());
                    }
                    LogWarning(e.ToString());
                    System.Threading.Thread.Sleep(i * 500);
                    continue;
                }
                // Reached only when both the font change and the index update succeed.
                break;
            }

            // Collapses to the start of the first paragraph and selects it, leaving the report
            // positioned at its top.
            Range cursor = WordDoc.Paragraphs[1].Range;
            object move = WdCollapseDirection.wdCollapseStart;
            cursor.Collapse(ref move);
            cursor.Select();

            return result;
        }

        /// <summary>
        /// Reads the option buttons into the fields and succeeds only if a standard is chosen and
        /// each yes/no pair has one side set. "x ? true : y" equals x || y, so if neither obAcTrue
        /// nor obAcFalse is set, the result is false.
        /// </summary>
        private bool CertiStandard()
        {
            bool result = true;

            _Worksheet sheetBasicInfo = ExcelWorkbook.Sheets["Basic Information"];

            this.checkStandardFcc = GetOptionValue(sheetBasicInfo, "obStandardFcc");
            this.checkStandardIc = GetOptionValue(sheetBasicInfo, "obStandardIc");
            this.checkStandardFccIc = GetOptionValue(sheetBasicInfo, "obStandardFccIc");

            checkApplicantTrue = GetOptionValue(sheetBasicInfo, "obApplicantTrue");
            bool checkApplicantFalse = GetOptionValue(sheetBasicInfo, "obApplicantFalse");

            this.checkModelTrue = GetOptionValue(sheetBasicInfo, "obModelTrue");
            bool checkModelFalse = GetOptionValue(sheetBasicInfo, "obModelFalse");

            this.checkAcSel = GetOptionValue(sheetBasicInfo, "obAcTrue");
            bool checkAcFalse = GetOptionValue(sheetBasicInfo, "obAcFalse");

            this.check11nHT40 = GetOptionValue(sheetBasicInfo, "ob11nHT40True");
            bool checkModHT40False = GetOptionValue(sheetBasicInfo, "ob11nHT40False");

            result &= this.checkStandardFcc || this.checkStandardIc || this.checkStandardFccIc;
            result &= checkApplicantTrue ? true : checkApplicantFalse;
            result &= checkModelTrue ? true : checkModelFalse;
            result &= checkAcSel ? true : checkAcFalse;
            result &= check11nHT40 ? true : checkModHT40False;
            
            return result;
        }

        /// <summary>
        /// Inserts chapter 2, then fills its data-rate and radiated emission bookmarks from the
        /// "WLAN 2.4G_radiated" sheet: 11b, 11g, 11n20, then 11n40.
        /// </summary>
        public override bool AddCH2(string templateName)
        {
            // Nothing is read from the sheet if the base chapter could not be inserted.
            bool result = base.AddCH2(templateName);
            if (result == false)
            {
                return result;
            }

            _Worksheet sheet = ExcelWorkbook.Sheets["WLAN 2.4G_radiated"];

            // The data rate (column H) stands in each section's title row, two rows above its
            // first table: 11b, 11g, 11n20, 11n40.
            int[] titleRows = { 26, 62, 98, 134 };
            for (int i = 0; i < titleRows.Length; i++)
            {
                DataRateList[i] = GetCellString(sheet, titleRows[i], "H");
            }

            // The section results are ANDed, so all four sections run even if an earlier one
            // fails.
            result &= Ch2_11b(sheet);
            result &= Ch2_11g(sheet);
            result &= Ch2_11n20(sheet);
            result &= Ch2_11n40(sheet);
            return result;
        }

        /// <summary>
        /// Pastes rows rowStart..rowEnd at range and rows row2ndStart..row2ndEnd a few paragraphs
        /// further on, each as a Word table. The border flags act on columns A to J of each block,
        /// whatever colStart and colEnd are, and the borders are written into the worksheet itself.
        /// </summary>
        private void CopyTable2Part(
            Word.Range range,
            Excel._Worksheet sheet,
            int rowStart,
            int rowEnd,
            int row2ndStart,
            int row2ndEnd,
            string colStart,
            string colEnd,
            bool drawBorder1,
            bool drawBorder2)
        {
            Word.Paragraphs paragraphs = WordDoc.Content.Paragraphs;

            // 원하고자 하는 Range('Ant'를 'paragraphs'(문단)로 등록
            // Insert Paragraphs 2
            paragraphs.Add(range); //'문단' 개체에 변수 '본문1'에 추가
                                   // second paragraph end with [ Curoser ]

            Word.Range insertRange = range.Next();
            // Zero spacing after the added paragraphs keeps the two pasted tables close together.
            insertRange.Paragraphs.SpaceAfter = 0;

            Word.Range insertRange2 = insertRange.Next();
            insertRange2.Paragraphs.SpaceAfter = 0;
            // The extra paragraph marks after the second and third ranges leave room between and
            // after the pasted tables.
            insertRange2.InsertParagraphAfter();

            Word.Range insertRange3 = insertRange2.Next();
            insertRange3.Paragraphs.SpaceAfter = 0;
            insertRange3.InsertParagraphAfter();

            int nTryCount = 5;
            for (int i = 0; i < nTryCount; i++)
            {
                try
                {
                    // The sheet is unprotected before its borders are changed.
                    sheet.Unprotect("<SHEET_PASSWORD>");

                    if (drawBorder1)
                    {
                        System.Threading.Thread.Sleep(1000);
                        var startPos = "A" + rowStart;
                        var endPos = "J" + rowEnd;
                        sheet.Range[startPos, endPos].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                        sheet.Range[startPos, endPos].Borders.Weight = Excel.XlBorderWeight.xlThin;
                    }
                    else
                    {
                        var startPos = "A" + rowStart;
                        var endPos = "J" + rowEnd;
                        sheet.Range[startPos, endPos].Borders.LineStyle = Excel.XlLineStyle.xlLineStyleNone;
                    }

                    // Copy goes through the clipboard, so the paste must follow it with no other
                    // clipboard use in between.
                    Excel.Range cRng = sheet.get_Range(sheet.Cells[rowStart, colStart], sheet.Cells[rowEnd, colEnd]);
                    cRng.Copy(Missing.Value);
                    range.Select();
                    range.Paste();

                    // The second block's borders are set after the first paste and before its own
                    // copy, so they show only in the second table.
                    if (drawBorder2)
                    {
                        System.Threading.Thread.Sleep(1000);
                        var startPos = "A" + row2ndStart;
                        var endPos = "J" + row2ndEnd;
                        sheet.Range[startPos, endPos].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                        sheet.Range[startPos, endPos].Borders.Weight = Excel.XlBorderWeight.xlThin;
                    }
                    else
                    {
                        var startPos = "A" + row2ndStart;
                        var endPos = "J" + row2ndEnd;
                        sheet.Range[startPos, endPos].Borders.LineStyle = Excel.XlLineStyle.xlLineStyleNone;
                    }

                    // Insert the copied table
                    Word.Table firstTable = range.Tables[1];
                    // Tables[1] of range is taken as the table just pasted; fitting it to the
                    // window stretches it to the page width.
                    firstTable.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
                    System.Threading.Thread.Sleep(50);

                    Excel.Range cRng2 = sheet.get_Range(sheet.Cells[row2ndStart, colStart], sheet.Cells[row2ndEnd, colEnd]);
                    cRng2.Copy(Missing.Value);
                    insertRange2.Select();
                    insertRange2.Paste();

                    // Insert the copied table
                    // select the second range
                    Word.Table secondTable = insertRange2.Tables[1];
                    secondTable.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);

                }
                catch (Exception ex)
                {
                    // Same schedule as the font retry in MakeReportBody. A retry repeats the whole
                    // sequence of borders, copies and pastes.
                    if (i == (nTryCount - 1))
                    {
                        LogError("-----" + ex.ToString());
                        throw new InvalidOperationException("CopyExcelTable Operation Error.\nCopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, string colStart, string colEnd, double cellWidth, bool drawTable)");
                    }
                    LogWarning(ex.ToString());
                    System.Threading.Thread.Sleep(i * 500);
                    continue;
                }
                // Reached only when both tables were pasted and fitted.
                break;
            }
        }
    }
}
