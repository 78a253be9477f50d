/*
 * Builds a Word report by filling Word templates from an Excel workbook. MakeReport opens the
 * workbook and the HeaderFooter.doc template, runs MakeReportBody, then closes both and saves Word
 * to the configured output file. MakeReportBody first reads the option controls on the "Basic
 * Information" sheet through CertiStandard and stops if any group has nothing selected. Otherwise
 * it adds a cover, an index and chapters 1 to 7, choosing each template by the selected standard,
 * then applies the font and refreshes the index.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using System;
using System.Windows;
using RTapRadioReport;



namespace RadioFCCReportMaker
{
    partial class FCC_LE_V42 : ReportBase
    {
        /// <summary>
        /// Both fields are set by MakeReport from its arguments before the report body is built.
        /// </summary>
        RTapRadioReport.PathInfo pathInfo;
        RTapRadioReport.RowConf rowConf;

        MainWindow mainWnd;

        string  ExcelSource;
        string  MaxChannel;


        /// <summary>
        /// CertiStandard fills these option flags from the worksheet, and they then choose
        /// templates and optional chapters.
        /// </summary>
        bool checkStandardFcc;
        bool checkStandardIc;
        bool checkStandardFccIc;

        bool checkApplicantTrue;
        bool checkApplicantFalse;

        bool checkModelTrue;
        bool checkModelFalse;

        bool checkAcSel;
        bool checkAcUnsel;

        public FCC_LE_V42(MainWindow wnd) : base(wnd)
        {
            mainWnd = wnd;
        }
        /// <summary>
        /// Returns false as soon as either file fails to open. If Word fails to open, the
        /// already-open Excel file is closed with the "Temp" suffixed path before returning.
        /// </summary>
        public bool MakeReport(RTapRadioReport.PathInfo conf, RTapRadioReport.RowConf rowConf)
        {
            bool ret = true;

            this.pathInfo = conf;
            this.rowConf = rowConf;

            WordTemplateFolder = conf.TemplatePath;
            ExcelSource = conf.WorksheetPath ;

            ret = OpenExcel(ExcelSource);
            if (!ret) return ret;

            ret = OpenWord(WordTemplateFolder + "\\HeaderFooter.doc");
            if (!ret)
            {
                CloseExcel(ExcelSource + "Temp");
                return ret;
            }

            // The &= chain lets both close calls run even when the body fails, while any failing
            // step still makes the result false.
            ret &= MakeReportBody();
            ret &= CloseExcel(ExcelSource + "Temp");
            ret &= CloseWord(conf.WordOutputFile);

            return ret;

        }

        /// <summary>
        /// FCC is checked first, then IC, then FCC&amp;IC, and the first flag that is true wins, so
        /// "Cover_IC.doc" results when only the IC flag is set. If no flag is set the name is
        /// empty, but MakeReportBody stops before calling this in that case.
        /// </summary>
        private String GetCoverTemplateName()
        {
            string ret = "";

            if (checkStandardFcc)
            {
                ret = string.Format("Cover_FCC.doc");
            }
            else if(checkStandardIc)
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
        /// Uses the same priority as the cover, so chapter 3 with only FCC&amp;IC set gives
        /// "CH3_FCC&amp;IC.doc".
        /// </summary>
        private String GetChapterTemplateName(int chapter)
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

        public bool MakeReportBody()
        {
            bool ret = true;

            // Must run first, because it sets the flags that the template-name helpers and the
            // chapter 6 check read.
            ret = CertiStandard();
            
            if (!ret)
            {
                // The message says an item in Basic Information is unchecked and that reporting is
                // stopped.
                MessageBox.Show("Basic Information 에 체크가 안된 항목이 있습니다.\n Reporting을 중단합니다.");
                return false;
            }

            ret &= AddChapterCover(GetCoverTemplateName());
            if (!ret) return ret;

            Microsoft.Office.Interop.Word.TableOfContents toc = InsertIndex();

            // Chapter 1 always uses a fixed template name, whatever standard is selected.
            ret = AddCH1("CH1.doc");
            ret &= AddCH2(GetChapterTemplateName(2));
            ret &= AddCH3(GetChapterTemplateName(3));
            ret &= AddCH4(GetChapterTemplateName(4));
            ret &= AddCH5(GetChapterTemplateName(5));

            // Chapter 6 is added only when the obAcTrue option is selected.
            if (checkAcSel)
            {
                ret &= AddCH6(GetChapterTemplateName(6));
            }
            ret &= AddCH7(GetChapterTemplateName(7));

            LogTitle("Updating Word font style.");
            // Makes up to five attempts, waiting i*500 ms after each failure (0, 500, 1000 and
            // 1500 ms). A fifth failure logs the error and throws, and a successful attempt
            // reaches the break.
            int MaxRetryCount = 5;
            for (int i = 0; i < MaxRetryCount; i++)
            {

                try
                {
                    // 문서 font 변경
                    Microsoft.Office.Interop.Word.Range oRange = WordDoc.Content;

                    oRange.Font.Name = "Arial";

                    LogTitle("Updating Index paragraph Style.");
                    UpdateIndex(toc);
                }
                catch (Exception exc)
                {
                    if (i == MaxRetryCount - 1)
                    {
                        LogError("-----" + exc.ToString());
                        throw new InvalidOperationException("Updating Word font style.\n" + exc.ToString());
                    }
                    else
                    {
                        LogWarning(exc.ToString());

                        System.Threading.Thread.Sleep(i * 500);
                        continue;
                    }
                }
                break;
            }
            // 문서 맨 앞쪽으로 cursor 변경
            Microsoft.Office.Interop.Word.Range first = WordDoc.Paragraphs[1].Range;
            object oCollapseStart = WdCollapseDirection.wdCollapseStart;
            first.Collapse(ref oCollapseStart);
            first.Select();

            return ret;
        }

        /// <summary>
        /// Returns true only when each group (standard, applicant, model, AC) has at least one
        /// option set. It does not check that only one option in a group is set, and it assigns the
        /// flags whatever the result.
        /// </summary>
        private bool CertiStandard()
        {
            bool ret = true;
            
            Microsoft.Office.Interop.Excel._Worksheet sheet = ExcelWorkbook.Sheets["Basic Information"];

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

    }
}
