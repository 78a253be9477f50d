/*
 * Builds a Word report from an Excel workbook. It opens the workbook and a Word header/footer
 * template, then reads option buttons on the "Basic Information" sheet to choose FCC, IC or
 * combined FCC&IC templates. It appends a cover, an index and chapter templates, sets every font
 * to Arial, updates the index, and closes both files. MakeReport must run first because it sets
 * the paths and opens the documents that MakeReportBody uses. CertiStandard sets the flags that
 * the template-name methods read.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using System.Drawing;
using System.Threading;
using System.Windows;

namespace RadioFCCReportMaker
{
    partial class FCC_WLAN2G_SISO : ReportBase
    {
        RTapRadioReport.PathInfo pathInfo;
        RTapRadioReport.RowConf rowConf;
        private string[] DataRateList = new string[4];
        private MainWindow mainWnd;
        private string ExcelSource;
        private string MaxChannel;

        /// <summary>
        /// Filled by CertiStandard. The three standard flags are tested in the order FCC, IC,
        /// FCC&amp;IC, so the first true one picks the template suffix.
        /// </summary>
        private bool checkStandardFcc;
        private bool checkStandardIc;
        private bool checkStandardFccIc;
        private bool checkApplicantTrue;
        private bool checkModelTrue;
        private bool checkAcSel;
        private bool check11nHT40;

        public FCC_WLAN2G_SISO(MainWindow wnd)
            : base(wnd)
        {
            mainWnd = wnd;
        }

        /// <summary>
        /// Returns false at once if Excel fails to open. If Word fails, the workbook is closed
        /// before returning. Because ret &amp;= always evaluates its right side, both files are
        /// still closed after a failed body, and the result is false if any step failed.
        /// </summary>
        public bool MakeReport(RTapRadioReport.PathInfo conf, RTapRadioReport.RowConf rowConf)
        {
            bool ret = true;

            pathInfo = conf;
            this.rowConf = rowConf;

            this.WordTemplateFolder = conf.TemplatePath;
            this.ExcelSource = conf.WorksheetPath;

            ret = OpenExcel(ExcelSource);
            if (ret == false) return ret;

            ret = OpenWord(WordTemplateFolder + "\\HeaderFooter.doc");
            if (ret == false)
            {
                CloseExcel(ExcelSource + "Temp");
                return ret;
            }

            ret &= MakeReportBody();
            ret &= CloseExcel(ExcelSource + "Temp");
            ret &= CloseWord(conf.WordOutputFile);
            return ret;
        }
        /// <summary>
        /// Returns an empty name when no standard flag is set. MakeReportBody only calls this after
        /// CertiStandard has confirmed that one is set.
        /// </summary>
        private string GetCoverTemplateName()
        {
            string result = "";
            if (checkStandardFcc)
            {
                result = string.Format("Cover_FCC.doc");
            }
            else  if (checkStandardIc)
            {
                result = string.Format("Cover_IC.doc");
            }
            else if (checkStandardFccIc)
            {
                result = string.Format("Cover_FCC&IC.doc");
            }

            return result;
        }

        /// <summary>
        /// For example, chapter 3 with only the FCC&amp;IC option set gives "CH3_FCC&amp;IC.doc".
        /// </summary>
        private string GetChapterTemplateName(int chapter)
        {
            string result = "";
            if (checkStandardFcc)
            {
                result = string.Format("CH{0}_FCC.doc", chapter);
            }
            else if (checkStandardIc)
            {
                result = string.Format("CH{0}_IC.doc", chapter);
            }
            else if (checkStandardFccIc)
            {
                result = string.Format("CH{0}_FCC&IC.doc", chapter);
            }
            return result;
        }
        
        public bool MakeReportBody()
        {
            bool ret = true;

            // Stops before any page is added if any option group on the sheet has nothing
            // selected.
            ret = CertiStandard();
            if (ret == false)
            {
                MessageBox.Show("Basic Information 에 체크가 안된 항목이 있습니다.\n Reporting을 중단합니다.");
                return false;
            }

            ret &= AddChapterCover(GetCoverTemplateName());
            if (ret == false) return ret;

            TableOfContents toc = InsertIndex();

            // Chapter 1 uses one fixed template for every standard. A failed chapter clears ret
            // but does not stop the later chapters.
            ret = AddCH1("CH1.doc");
            ret &= AddCH2(GetChapterTemplateName(2));
            ret &= AddCH3(GetChapterTemplateName(3));
            ret &= AddCH4(GetChapterTemplateName(4));
            ret &= AddCH5(GetChapterTemplateName(5));

            // Chapter 6 is included only when the obAcTrue option is selected.
            if (checkAcSel)
            {
                ret &= AddCH6(GetChapterTemplateName(6));
            }
            

            ret &= AddCH7(GetChapterTemplateName(7));

            LogTitle("Updating Word font style.");
            // Tries the font and index update up to five times. It waits i*500 ms after each
            // failure, which is 0, 500, 1000 and 1500 ms. The fifth failure is logged and rethrown
            // as InvalidOperationException, and the break leaves the loop after the first success.
            for (int trialCount = 5, i = 0; i < trialCount; i++)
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
                    if (i == trialCount - 1)
                    {
                        LogError("-----" + ex.ToString());
                        throw new InvalidOperationException("Updating Word font style.\n" + ex.ToString());
                    }
                    else
                    {
                        LogWarning(ex.ToString());
                        Thread.Sleep(i * 500);
                        continue;
                    }
                }
                break;
            }

            // Collapses a range to the start of the first paragraph and selects it, so the caret
            // is placed at the top of the document.
            Microsoft.Office.Interop.Word.Range tmprange = WordDoc.Paragraphs[1].Range;
            object start = WdCollapseDirection.wdCollapseStart;
            tmprange.Collapse(ref start);
            tmprange.Select();

            return ret;
        }

        /// <summary>
        /// Reads every option button and returns true only if each of the five groups has at least
        /// one option set. A group with both options set is not rejected.
        /// </summary>
        private bool CertiStandard()
        {
            bool ret = true;
            Worksheet WorkSheetBasicInfo = ExcelWorkbook.Sheets["Basic Information"];
            checkStandardFcc = GetOptionValue(WorkSheetBasicInfo, "obStandardFcc");
            checkStandardIc = GetOptionValue(WorkSheetBasicInfo, "obStandardIc");
            checkStandardFccIc = GetOptionValue(WorkSheetBasicInfo, "obStandardFccIc");

            checkApplicantTrue = GetOptionValue(WorkSheetBasicInfo, "obApplicantTrue");
            bool checkApplicantFalse = GetOptionValue(WorkSheetBasicInfo, "obApplicantFalse");
            checkModelTrue = GetOptionValue(WorkSheetBasicInfo, "obModelTrue");
            bool checkModelFalse = GetOptionValue(WorkSheetBasicInfo, "obModelFalse");
            checkAcSel = GetOptionValue(WorkSheetBasicInfo, "obAcTrue");
            bool checkAcFalse = GetOptionValue(WorkSheetBasicInfo, "obAcFalse");

            check11nHT40 = GetOptionValue(WorkSheetBasicInfo, "ob11nHT40True");
            bool checkHT40False = GetOptionValue(WorkSheetBasicInfo, "ob11nHT40False");

            ret &= (checkStandardFcc || checkStandardIc || checkStandardFccIc);
            ret &= (checkApplicantTrue || checkApplicantFalse);
            ret &= (checkModelTrue || checkModelFalse);
            ret &= (checkAcSel || checkAcFalse);
            ret &= (check11nHT40 || checkHT40False);
            
            return ret;
        }
    }
}
