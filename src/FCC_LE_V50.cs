/*
 * Builds an FCC/IC radio test report by reading option buttons from the Basic Information sheet of
 * an Excel workbook and assembling Word templates into one document. MakeReport opens the workbook
 * and the HeaderFooter template, runs MakeReportBody, then closes both files. MakeReportBody calls
 * CertiStandard first, because the flags it sets choose the cover and chapter templates and
 * whether chapter 6 is included. The chapters are appended in a fixed order after a table of
 * contents, and then the document's font and index are updated with retries.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using RTapRadioReport;

using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

using Image = System.Drawing.Image;
using Word = Microsoft.Office.Interop.Word;

namespace RadioFCCReportMaker
{
    partial class FCC_LE_V50 : ReportBase
    {
        PathInfo pathInfo;
        RowConf rowConf;

        MainWindow mainWnd;

        string ExcelSource;

        string MaxChannel_1M;
        string MaxChannel_2M;
        string TestMode_1M;

        bool checkStandardFcc;
        bool checkStandardIc;
        bool checkStandardFccIc;

        bool checkApplicantTrue;
        bool checkApplicantFalse;

        bool checkModelTrue;
        bool checkModelFalse;

        bool checkAcSel;
        bool checkAcUnsel;

        public FCC_LE_V50(MainWindow wnd)
            : base(wnd)
        {
            mainWnd = wnd;
        }

        /// <summary>
        /// Returns false as soon as either file fails to open; if Word fails, the already opened
        /// workbook is closed first. Once both are open, results are combined with &amp;=, so a
        /// failing body still lets both closing steps run.
        /// </summary>
        public bool MakeReport(PathInfo conf, RowConf rowConf)
        {
            bool r = true;
            pathInfo = conf;
            this.rowConf = rowConf;
            WordTemplateFolder = conf.TemplatePath;
            ExcelSource = conf.WorksheetPath;

            r = OpenExcel(ExcelSource);
            if (!r)
                return r;

            r = OpenWord(WordTemplateFolder + "\\HeaderFooter.doc");
            if (!r)
            {
                CloseExcel(ExcelSource + "Temp");
                return r;
            }

            r &= MakeReportBody();
            r &= CloseExcel(ExcelSource + "Temp");
            r &= CloseWord(conf.WordOutputFile);
            return r;
        }

        /// <summary>
        /// Checks FCC, then IC, then FCC&amp;IC, so the first flag that is set wins. With no flag
        /// set the name is empty, but CertiStandard rejects that case before MakeReportBody gets
        /// here.
        /// </summary>
        private string GetCoverTemplateName()
        {
            string retVal = "";
            if (checkStandardFcc)
            {
                retVal = string.Format("Cover_FCC.doc");
            }
            else if (checkStandardIc)
            {
                retVal = string.Format("Cover_IC.doc");
            }
            else if (checkStandardFccIc)
            {
                retVal = string.Format("Cover_FCC&IC.doc");
            }
            return retVal;
        }

        /// <summary>
        /// Uses the same flag order as the cover; for example, chapter 3 under IC gives
        /// "CH3_IC.doc".
        /// </summary>
        private string GetChapterTemplateName(int chapter)
        {
            string retVal = "";
            if (checkStandardFcc)
            {
                retVal = string.Format("CH{0}_FCC.doc", chapter);
            }
            else if (checkStandardIc)
            {
                retVal = string.Format("CH{0}_IC.doc", chapter);
            }
            else if (checkStandardFccIc)
            {
                retVal = string.Format("CH{0}_FCC&IC.doc", chapter);
            }
            return retVal;
        }

        public bool MakeReportBody()
        {
            bool r = true;

            // This must run before any template name is built, since it fills the flags those
            // names depend on.
            r = CertiStandard();

            if (!r)
            {
                System.Windows.MessageBox.Show("Basic Information 에 체크가 안된 항목이 있습니다.\n Reporting을 중단합니다.");
                return false;
            }

            r &= AddChapterCover(GetCoverTemplateName());
            if (!r)
            {
                return r;
            }

            // The table of contents is inserted before the chapters and kept, so UpdateIndex can
            // refresh it after all content exists.
            Microsoft.Office.Interop.Word.TableOfContents TOC = InsertIndex();
            // Chapter 1 uses one template for every standard.
            r = AddCH1("CH1.doc");
            r &= AddCH2(GetChapterTemplateName(2));
            r &= AddCH3(GetChapterTemplateName(3));
            r &= AddCH4(GetChapterTemplateName(4));
            r &= AddCH5(GetChapterTemplateName(5));
            // Chapter 6 is added only when the AC option is selected.
            if (checkAcSel)
                r &= AddCH6(GetChapterTemplateName(6));
            r &= AddCH7(GetChapterTemplateName(7));

            LogTitle("Updating Word font style.");
            // The font and index update is tried up to five times. The waits before the second to
            // fifth tries are 0, 500, 1000 and 1500 ms. A fifth failure is logged and rethrown as
            // InvalidOperationException.
            int maxIterationCount = 5;
            for (int i = 0; i < maxIterationCount; i++)
            {
                try
                {
                    Microsoft.Office.Interop.Word.Range content = WordDoc.Content;
                    content.Font.Name = "Arial";

                    LogTitle("Updating Index paragraph Style.");
                    UpdateIndex(TOC);

                    break;
                }
                catch (Exception e)
                {
                    if (i == maxIterationCount - 1)
                    {
                        LogError("-----" + e.ToString());
                        throw new InvalidOperationException("Updating Word font style.\n" + e.ToString());
                    }
                    else
                    {
                        LogWarning(e.ToString());
                        System.Threading.Thread.Sleep(500 * i);
                    }
                }
            }
            {
                // Collapses the first paragraph's range to its start and selects it, which leaves
                // the cursor at the top of the document.
                Microsoft.Office.Interop.Word.Range range;
                object collapseStart = WdCollapseDirection.wdCollapseStart;
                range = WordDoc.Paragraphs[1].Range;
                range.Collapse(ref collapseStart);
                range.Select();
            }

            return r;
        }

        /// <summary>
        /// Returns true only when every option group has at least one selected button: a standard,
        /// an applicant choice, a model choice and an AC choice.
        /// </summary>
        private bool CertiStandard()
        {
            bool r = true;
            Microsoft.Office.Interop.Excel._Worksheet officeSheet = ExcelWorkbook.Sheets["Basic Information"];

            checkStandardFcc = GetOptionValue(officeSheet, "obStandardFcc");
            checkStandardIc = GetOptionValue(officeSheet, "obStandardIc");
            checkStandardFccIc = GetOptionValue(officeSheet, "obStandardFccIc");

            checkApplicantTrue = GetOptionValue(officeSheet, "obApplicantTrue");
            checkApplicantFalse = GetOptionValue(officeSheet, "obApplicantFalse");

            checkModelTrue = GetOptionValue(officeSheet, "obModelTrue");
            checkModelFalse = GetOptionValue(officeSheet, "obModelFalse");

            checkAcSel = GetOptionValue(officeSheet, "obAcTrue");
            checkAcUnsel = GetOptionValue(officeSheet, "obAcFalse");

            r &= (checkStandardFcc || checkStandardIc || checkStandardFccIc);
            r &= (checkApplicantTrue || checkApplicantFalse);
            r &= (checkModelTrue || checkModelFalse);
            r &= (checkAcSel || checkAcUnsel);

            return r;
        }

        /// <summary>
        /// Because the comparison is strict, ties keep the earliest index; for example, {3, 7, 7}
        /// gives 1. An empty array throws when values[0] is read.
        /// </summary>
        private int GetMaxIndex(double[] values)
        {
            int maxIndex = 0;
            var max = values[0];
            for (int i = 0; i < values.Count(); i++)
            {
                if (values[i] > max)
                {
                    maxIndex = i;
                    max = values[i];
                }
            }
            return maxIndex;
        }
    }
}
