/*
 * Fills the 11g channel-2 bookmarks of the Word report from one Excel worksheet: a data-rate text,
 * two edge tables from rows 64 to 71, and three spurious tables taken from row 73 down to at most
 * row 94. Each spurious table is built by hiding sheet rows whose level is 20 or more, plus an
 * "Average" row directly below such a row, and then copying from the header down to the end row.
 * The three scans use the same sheet rows and share endRow, so the second and third scans first
 * unhide rows 75 to 94. The method returns false at the first bookmark it cannot find, and
 * bookmarks filled before that point stay filled.
 */
using System;
using Microsoft.Office.Interop.Excel ;
using Excel =  Microsoft.Office.Interop.Excel ;
using System.Windows; 
using System.Reflection;
using Word = Microsoft.Office.Interop.Word;
 


namespace RadioFCCReportMaker
{
  partial class FCC_WLAN2G_MIMO :ReportBase
  {

        #region 2.4G 11g
        /// <summary>
        /// Returns true only after all six bookmarks are filled, and the sheet keeps the rows that
        /// the last scan hid.
        /// </summary>
        bool Ch2_11g(Microsoft.Office.Interop.Excel._Worksheet sheet)
        {
            Microsoft.Office.Interop.Word.Range wordRange = GetBookMarkRange("CH2_EDGE_11g_DATARATE", true);

            if (wordRange == null)
                return false;

            wordRange.Text = DataRateList[1];
            LogDebug("Copy Table to Table CH2_EDGE_11g1");
            wordRange = GetBookMarkRange("CH2_EDGE_11g1", true);
            if (wordRange == null)
                return false;
            // Copies columns A to J for the first edge table and passes false as the last
            // argument, which the spurious copies do not pass.
            CopyExcelTable(wordRange, sheet, 64, 71, "A", "J", false);

            #region 取消频段抬头所在的行，得到绝对位置
            LogDebug("Copy Table to Table CH2_SPURIOUS_11g1");
            wordRange = GetBookMarkRange("CH2_SPURIOUS_11g1", true);
            if (wordRange == null)
                return false;
            int endRow = 94;

            // Scans data rows 75 to 94. The row whose column B reads "Not\nDetected" ends the
            // table, and endRow keeps that row number; without one the table ends at row 94.
            for (int i = 75; i < 95; i++)
            {
                dynamic value = sheet.Cells[i, "B"].Value;

                if (value != null && (value.GetType() == typeof(string)) && (value == "Not\nDetected"))
                {
                    endRow = i;
                    break;
                }

                // An empty J cell counts as 0, so that row is never hidden. For example, 25.3
                // hides row i, and 19.9 leaves it shown.
                double level = sheet.Cells[i, "J"].Value2 == null ? 0 : sheet.Cells[i, "J"].Value2;

                if (level >= 20)
                {


                    sheet.Rows[i.ToString() + ":" + i.ToString(), Type.Missing].EntireRow.Hidden = true;

                    // The check covers only the row directly below i. The loop still reaches that
                    // row on its next pass and tests its own level.
                    if (sheet.Cells[i + 1, "C"].Value == "Average")
                        sheet.Rows[(i + 1).ToString() + ":" + (i + 1).ToString(), Type.Missing].EntireRow.Hidden = true;

                }
            }

           // Shows the end row again even if this pass hid it, either as the "Average" row under a
           // high row or, when no marker was found, as row 94 with a level of 20 or more.
           sheet.Rows[endRow.ToString() + ":" + endRow.ToString(), Type.Missing].EntireRow.Hidden = false ;

           // Copies from row 73 (the header) through endRow. Hidden rows are left out.
           CopyExcelTable(wordRange, sheet, 73, endRow, "A", "J");
            #endregion
            #region Spurious 11g 2
            LogDebug("Copy Table to Table CH2_SPURIOUS_11g2");
            wordRange = GetBookMarkRange("CH2_SPURIOUS_11g2", true);
            if (wordRange == null)
                return false;

            // Same scan for the second chain, using columns M, U and N. endRow carries over from the
            // block above until this loop finds its own marker. Rows the first chain hid are
            // shown again, since hiding works on entire sheet rows.
            sheet.Rows["75:94", Type.Missing].EntireRow.Hidden = false;
            for (int i = 75; i < 95; i++)
            {
                dynamic value = sheet.Cells[i, "M"].Value;

                if (value != null && value.GetType() == typeof(string) && value == "Not\nDetected")
                {
                    endRow = i;
                    break;
                }
                // Column U holds the level for the second chain, and an empty cell counts as 0, as
                // in the first scan.
                double level = sheet.Cells[i, "U"].Value2 == null ? 0 : sheet.Cells[i, "U"].Value2;

                if (level >= 20)
                {


                    sheet.Rows[i.ToString() + ":" + i.ToString(), Type.Missing].EntireRow.Hidden = true;

                    if (sheet.Cells[i + 1, "N"].Value == "Average")
                        sheet.Rows[(i + 1).ToString() + ":" + (i + 1).ToString(), Type.Missing].EntireRow.Hidden = true;

                }
            }

            sheet.Rows[endRow.ToString() + ":" + endRow.ToString(), Type.Missing].EntireRow.Hidden = false ;

            // Copies columns L to U for the second chain, from the header at row 73 down to the
            // end row found above.
            CopyExcelTable(wordRange, sheet, 73, endRow, "L", "U");

            #endregion

            LogDebug("Copy Table to Table CH2_EDGE_11g2");
            wordRange = GetBookMarkRange("CH2_EDGE_11g2", true);
            if (wordRange == null)
                return false;

            // Uses the same rows as the first edge table, taken from columns W to AF.
            CopyExcelTable(wordRange, sheet, 64, 71, "W", "AF", false);

            #region 11g MIMO SISO 3

            LogDebug("Copy Table to Table CH2_SPURIOUS_11g3");
            wordRange = GetBookMarkRange("CH2_SPURIOUS_11g3", true);

            if (wordRange == null)
                return false;

            // Undoes the second scan's hiding so that the third chain is judged only by its own
            // columns X, AF and Y.
            sheet.Rows["75:94", Type.Missing].EntireRow.Hidden = false;
            for (int i = 75; i < 95; i++)
            {
                dynamic value = sheet.Cells[i, "X"].Value;
                if (value != null && (value.GetType() == typeof(string)) && (value == "Not\nDetected"))
                {
                    endRow = i;
                    break;
                }
                double level = sheet.Cells[i, "AF"].Value2 == null ? 0 : sheet.Cells[i, "AF"].Value2;
                if (level >= 20)
                {
                    sheet.Rows[i.ToString() + ":" + i.ToString(), Type.Missing].EntireRow.Hidden = true;

                    if (sheet.Cells[i + 1, "Y"].Value == "Average")
                        sheet.Rows[(i + 1).ToString() + ":" + (i + 1).ToString(), Type.Missing].EntireRow.Hidden = true;

                }
            }

            sheet.Rows[endRow.ToString() + ":" + endRow.ToString(), Type.Missing].EntireRow.Hidden = false ;

            // Rows hidden by this scan are still hidden on the sheet when the method returns true.
            CopyExcelTable(wordRange, sheet, 73, endRow, "W", "AF");
            #endregion
            return true;
        }
        #endregion

  }



}
