/*
 * Builds a Word report from an Excel workbook. MakeReport opens the workbook and a header/footer
 * Word template, runs MakeReportBody, and then closes both files. MakeReportBody first reads
 * option buttons from the "Basic Information" sheet through CertiStandard. Those flags decide
 * whether the FCC, IC or FCC&IC cover and chapter templates are used, and whether chapter 6 is
 * added. After the chapters are added, it sets the whole document to Arial, refreshes the table of
 * contents and moves the selection to the start of the document.
 */
using System;
using System.Windows;

using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;

using RTapRadioReport;
using System.Threading;

namespace RadioFCCReportMaker
{
    partial class FCC_LE_V40 : ReportBase
    {
        PathInfo pathInfo;
        RowConf rowConf;

        MainWindow mainWnd;

        #region Input Data

        string ExcelSource;                 // 보고서를 작성하기 위한 엑셀 원본

        string MaxChannel;                  // 사용주파수

        // Basic Information Data
        //==============================================
        bool checkStandardFcc;
        bool checkStandardIc;
        bool checkStandardFccIc;
        bool checkApplicantTrue;
        bool checkApplicantFalse;
        bool checkModelTrue;
        bool checkModelFalse;
        /// <summary>
        /// Set from "obAcTrue"; chapter 6 is appended only when this is true.
        /// </summary>
        bool checkAcSel;
        bool checkAcUnsel;
        //=============================================

        #endregion

        public FCC_LE_V40(MainWindow wnd) : base(wnd)
        {
            mainWnd = wnd;
        }

        /// <summary>
        /// If Excel fails to open, this returns at once. If Word fails to open, the Excel file is
        /// closed before returning. Otherwise the body result and both close results are ANDed, so
        /// a failed body still lets both files be closed.
        /// </summary>
        public bool MakeReport(PathInfo conf, RowConf rowConf)
        {
            bool ret = true;
            pathInfo = conf;
            this.rowConf = rowConf;

            /* Path 정보 초기화 */
            WordTemplateFolder = conf.TemplatePath;
            ExcelSource = conf.WorksheetPath;

            ret = OpenExcel(ExcelSource);
            if (ret == false)
            {
                return ret;
            }

            ret = OpenWord(WordTemplateFolder + "\\HeaderFooter.doc");
            if (ret == false)
            {
                // Uses the same "Temp"-suffixed name as the normal close below.
                CloseExcel(ExcelSource + "Temp");
                return ret;
            }                
            //////////////////////////////////////////////////
            /// Data Input
            //////////////////////////////////////////////////            
            ret &= MakeReportBody();

            ret &= CloseExcel(ExcelSource+"Temp");
            ret &= CloseWord(conf.WordOutputFile);
            return ret;
        }

        /// <summary>
        /// The flags are checked in order FCC, IC, FCC&amp;IC, and the first one set wins. If none
        /// is set, the name is empty, but MakeReportBody calls this only after CertiStandard has
        /// confirmed one is set.
        /// </summary>
        string GetCoverTemplateName()
        {
            string ret = "";
            if (checkStandardFcc)
            {
                ret = string.Format("Cover_FCC.doc");
            }
            else if (checkStandardIc)
            {
                ret = string.Format("Cover_IC.doc");
            }
            else if (checkStandardFccIc)
            {
                ret = string.Format("Cover_FCC&IC.doc");
            }
            return ret;
        }

        /// <summary>
        /// Same rule as the cover name with the chapter number inserted; for example, chapter 3
        /// with the IC flag gives "CH3_IC.doc".
        /// </summary>
        string GetChapterTemplateName(int chapter)
        {
            string ret = "";
            if (checkStandardFcc)
            {
                ret = string.Format("CH{0}_FCC.doc", chapter);
            }
            else if (checkStandardIc)
            {
                ret = string.Format("CH{0}_IC.doc", chapter);
            }
            else if (checkStandardFccIc)
            {
                ret = string.Format("CH{0}_FCC&IC.doc", chapter);
            }            
            return ret;
        }

        #region Report Body

        public bool MakeReportBody()
        {
            bool ret = true;

            // The flags must be read before any template name is built, because both name helpers
            // depend on them.
            ret = CertiStandard();
            if(ret == false)
            {
                MessageBox.Show("Basic Information 에 체크가 안된 항목이 있습니다.\n Reporting을 중단합니다.");
                return false;
            }

            ret &= AddChapterCover(GetCoverTemplateName());
            if (ret == false)
            {
                return ret;
            }

            TableOfContents toc = InsertIndex();

            #region Annex Report

            // Chapter 1 : Schedule
            ret = AddCH1("CH1.doc");

            // Chapter 2 : General Information
            ret &= AddCH2(GetChapterTemplateName(2));

            // Chapter 3 : Functional Specification
            ret &= AddCH3(GetChapterTemplateName(3));

            // Chapter 4
            ret &= AddCH4(GetChapterTemplateName(4));

            // Chapter 5
            ret &= AddCH5(GetChapterTemplateName(5));

            // Chapter 6
            if(checkAcSel)
            {
                ret &= AddCH6(GetChapterTemplateName(6));
            }                

            // Chapter 7
            ret &= AddCH7(GetChapterTemplateName(7));

            #endregion

            #region Update Word

            LogTitle("Updating Word font style.");

            int retryCounts = 5;

            // Each attempt reapplies the font and the index update. A failed attempt waits i*500
            // ms (0, 500, 1000, then 1500 ms) and retries. The fifth failure is logged and
            // rethrown as InvalidOperationException, and a successful attempt reaches the break.
            for (int i = 0; i < retryCounts; i++)
            {
                try
                {
                    Microsoft.Office.Interop.Word.Range bodyRange = WordDoc.Content;
                    bodyRange.Font.Name = "Arial";

                    LogTitle("Updating Index paragraph Style.");
                    UpdateIndex(toc);
                }
                catch (Exception ex)
                {
                    if (i == retryCounts - 1)
                    {
                        LogError("-----" + ex.ToString());
                        throw new InvalidOperationException("Updating Word font style.\n" + ex.ToString());
                    }

                    LogWarning(ex.ToString());
                    Thread.Sleep(i * 500);
                    continue; // Retry again, if don't has exception break the loop!
                }

                break;
            }

            // Collapses a range to the start of the first paragraph and selects it, which leaves
            // the cursor at the top of the document.
            Microsoft.Office.Interop.Word.Range saveRange = WordDoc.Paragraphs[1].Range;
            object Dir = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart;

            saveRange.Collapse(ref Dir);
            saveRange.Select();

            #endregion

            return ret;
        }

        /// <summary>
        /// Reads nine option values from the sheet. The result is true only when each of the four
        /// groups (standard, applicant, model, AC) has at least one option set.
        /// </summary>
        private bool CertiStandard()
        {
            bool ret = true;
            _Worksheet sheet = ExcelWorkbook.Sheets["Basic Information"];
            checkStandardFcc = GetOptionValue(sheet, "obStandardFcc");
            checkStandardIc = GetOptionValue(sheet, "obStandardIc");
            checkStandardFccIc = GetOptionValue(sheet, "obStandardFccIc");
            checkApplicantTrue = GetOptionValue(sheet, "obApplicantTrue");
            checkApplicantFalse = GetOptionValue(sheet, "obApplicantFalse");
            checkModelTrue = GetOptionValue(sheet, "obModelTrue");
            checkModelFalse = GetOptionValue(sheet, "obModelFalse");
            checkAcSel = GetOptionValue(sheet, "obAcTrue");
            checkAcUnsel = GetOptionValue(sheet, "obAcFalse");
            ret &= checkStandardFcc || checkStandardIc || checkStandardFccIc;
            ret &= checkApplicantTrue || checkApplicantFalse;
            ret &= checkModelTrue || checkModelFalse;
            ret &= checkAcSel || checkAcUnsel;
            return ret;
        }

        #endregion
    }
}
