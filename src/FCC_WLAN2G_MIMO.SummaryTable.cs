/*
 * Copies two row blocks from a named Excel worksheet into a Word document as tables, the first at
 * the given range and the second in a paragraph after it. Both blocks use the same column span.
 * The first block can get continuous borders before copying. The whole copy and paste sequence is
 * retried up to five times, and only the last failure is raised.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;

namespace RadioFCCReportMaker
{
    partial class FCC_WLAN2G_MIMO : ReportBase
    {
        #region CopySummaryTableAcUnsel
        /// <summary>
        /// Pastes rows rowStart..rowEnd at range and rows row2ndStart..row2ndEnd two paragraphs
        /// later; cellWidth is not read here.
        /// </summary>
        private void CopySummaryTableAcUnselFccIc(Microsoft.Office.Interop.Word.Range range,
            string sheetName, int rowStart, int rowEnd,
            int row2ndStart, int row2ndEnd,
            string colStart, string colEnd,
            float cellWidth,
            bool drawTable)
        {
            // The sheet lookup sits outside the retry loop, so a missing sheet name fails at once.
            Microsoft.Office.Interop.Excel._Worksheet sheet = this.ExcelWorkbook.Sheets[sheetName];

            WordDoc.Content.Paragraphs.Add(range);


            // Each Next() takes the paragraph after the previous one, and SpaceAfter is zeroed so
            // the pasted tables sit without gaps.
            var insertRange = range.Next();
            insertRange.Paragraphs.SpaceAfter = 0;
            var insertRange2 = insertRange.Next();
            insertRange2.Paragraphs.SpaceAfter = 0;
            // Two empty paragraphs are added after the inserted one so the second table pasted at
            // insertRange2 has its own paragraph below the first table.
            insertRange2.InsertParagraphAfter();

            var insertRange3 = insertRange2.Next();
            insertRange3.Paragraphs.SpaceAfter = 0;
            insertRange3.InsertParagraphAfter();

            var tryTimes = 5;
            for (int i = 0; i < tryTimes; i++)
            {
                try
                {                    
                    sheet.Unprotect("SHEET_PASSWORD");

                    // Borders cover columns A through J of the first block only, whatever colStart
                    // and colEnd are.
                    if (drawTable)
                    {
                        System.Threading.Thread.Sleep(1000);
                        string start = string.Format("{0}{1}", "A", rowStart);
                        string end = string.Format("{0}{1}", "J", rowEnd);

                        sheet.get_Range(start, end).Borders.LineStyle = XlLineStyle.xlContinuous;
                    }


                    sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[rowEnd, colEnd]].
                        Copy(System.Reflection.Missing.Value);

                    range.Select();
                    range.Paste();
                    var table = range.Tables[1];
                    table.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitWindow);
                    System.Threading.Thread.Sleep(50);

                    // Touches rows 2 to 7, so the first table needs at least seven rows or the
                    // attempt fails and is retried.
                    for (int j = 2; j < 8; j++)
                    {
                        table.Rows[j].Height = 30;
                    }


                    sheet.Range[sheet.Cells[row2ndStart, colStart], sheet.Cells[row2ndEnd, colEnd]].
                        Copy(System.Reflection.Missing.Value);

                    insertRange2.Select();                    
                    insertRange2.Paste();
                }
                catch (Exception x)
                {
                    // The fifth failure (i = 4) logs the exception and throws; earlier failures
                    // only warn.
                    if (i == tryTimes - 1)
                    {
                        this.LogError("-----"+ x.ToString());
                        throw new InvalidOperationException("CopyExcelTable Operation Error.\n"
                            + "CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, "
                            + "string colStart, string colEnd, double cellWidth, bool drawTable)");
                    }
                    else
                    {
                        this.LogWarning(x.ToString());
                    }

                    // The wait grows with each attempt: 0, 500, 1000, then 1500 ms before tries
                    // two to five.
                    System.Threading.Thread.Sleep(i * 500);
                    continue;
                }
                // Reached only when every step succeeded, ending the retries.
                break;
            }
        }

        #endregion
    }
}
