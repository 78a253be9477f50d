using System;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Excel;
using ExcelApp = Microsoft.Office.Interop.Excel.Application;

namespace RadioFCCReportMaker
{
    partial class FCC_WLAN2G_MIMO : ReportBase
    {
        #region private method



        /// <summary>
        /// Fills the 11b bookmarks from this sheet in order. It returns false at the first missing
        /// bookmark, and the bookmarks before it stay filled.
        /// </summary>
        private bool Ch2_11b(_Worksheet sheet)
        {
            Microsoft.Office.Interop.Word.Range oRange = GetBookMarkRange("CH2_EDGE_11b_DATARATE", true);
            if (oRange == null)
            {
                return false;
            }

            // Only the first entry of DataRateList goes into the report.
            oRange.Text = DataRateList[0];

            LogDebug("Copy Table to Table CH2_EDGE_11b1");
            //copy band edge table
            oRange = GetBookMarkRange("CH2_EDGE_11b1", true);
            if (oRange == null)
            {
                return false;
            }

            // Band-edge tables always span sheet rows 28 to 35. This one comes from columns A to
            // J.
            CopyExcelTable(oRange, sheet, 28, 35, "A", "J", false, "300328");

            LogDebug("Copy Table to Table CH2_SPURIOUS_11b1");
            //copy spurious emission table
            oRange = GetBookMarkRange("CH2_SPURIOUS_11b1", true);
            if (oRange == null)
            {
                return false;
            }

            // Marks the last row to copy: the first row from 39 to 58 whose B text lacks
            // "Not\nDetected", else row 58. The rows scanned before it get hidden when their
            // margin is large enough.
            int findRow = 58;
            for (int nRow = 39; nRow < 59; nRow++)
            {
                dynamic cellValue = sheet.Cells[nRow, "B"].Value;
                if (cellValue != null && cellValue.GetType() == typeof(string) && cellValue.IndexOf("Not\nDetected") < 0)
                {
                    findRow = nRow;
                    break;
                }

                // An empty margin cell counts as 0, so its row stays visible. A margin of 20 or
                // more hides the row, and also the "Average" row under it.
                double level = (sheet.Cells[nRow, "J"].Value2 == null) ? 0 : sheet.Cells[nRow, "J"].Value2;
                if (level >= 20)
                {
                    // Hiding works on entire sheet rows, so the later column blocks L–U and W–AF
                    // show the scanned rows again before their own scan.
                    sheet.Rows[nRow.ToString() + ":" + nRow.ToString()].EntireRow.Hidden = true;
                    if (sheet.Cells[(nRow + 1), "C"].Value == "Average")
                    {
                        sheet.Rows[(nRow + 1).ToString() + ":" + (nRow + 1).ToString()].EntireRow.Hidden = true;
                    }
                }
            }

            CopyExcelTable(oRange, sheet, 37, findRow, "A", "J", false, "300328");

            LogDebug("Copy Table to Table CH2_SPURIOUS_11b2");
            //copy spurious emission table
            oRange = GetBookMarkRange("CH2_SPURIOUS_11b2", true);
            if (oRange == null)
            {
                return false;
            }

            sheet.Rows["39:58"].EntireRow.Hidden = false;
            // findRow is not reset, so if no row matches it keeps the value from the previous
            // scan.
            for (int nRow = 39; nRow < 59; nRow++)
            {
                dynamic cellValue = sheet.Cells[nRow, "M"].Value;
                if (cellValue != null && cellValue.GetType() == typeof(string) && cellValue.IndexOf("Not\nDetected") < 0)
                {
                    findRow = nRow;
                    break;
                }

                double level = (sheet.Cells[nRow, "U"].Value2 == null) ? 0 : sheet.Cells[nRow, "U"].Value2;
                if (level >= 20)
                {
                    sheet.Rows[nRow.ToString() + ":" + nRow.ToString()].EntireRow.Hidden = true;
                    if (sheet.Cells[(nRow + 1), "N"].Value == "Average")
                    {
                        sheet.Rows[(nRow + 1).ToString() + ":" + (nRow + 1).ToString()].EntireRow.Hidden = true;
                    }
                }
            }

            // Shows the end row again, because an "Average" row hidden with the row above it may
            // be the end row.
            sheet.Rows[findRow.ToString() + ":" + findRow.ToString()].EntireRow.Hidden = false;

            CopyExcelTable(oRange, sheet, 37, findRow, "L", "U", false, "300328");

            LogDebug("Copy Table to Table CH2_EDGE_11b2");
            //copy band edge table
            oRange = GetBookMarkRange("CH2_EDGE_11b2", true);
            if (oRange == null)
            {
                return false;
            }

            // This sheet keeps the third antenna block in columns W to AF.
            CopyExcelTable(oRange, sheet, 28, 35, "W", "AF", false, "300328");

            LogDebug("Copy Table to Table CH2_SPURIOUS_11b3");
            //copy spurious emission table
            oRange = GetBookMarkRange("CH2_SPURIOUS_11b3", true);
            if (oRange == null)
            {
                return false;
            }

            sheet.Rows["39:58"].EntireRow.Hidden = false;
            for (int nRow = 39; nRow < 59; nRow++)
            {
                dynamic cellValue = sheet.Cells[nRow, "X"].Value;
                if (cellValue != null && cellValue.GetType() == typeof(string) && cellValue.IndexOf("Not\nDetected") < 0)
                {
                    findRow = nRow;
                    break;
                }

                double level = (sheet.Cells[nRow, "AF"].Value2 == null) ? 0 : sheet.Cells[nRow, "AF"].Value2;
                if (level >= 20)
                {
                    sheet.Rows[nRow.ToString() + ":" + nRow.ToString()].EntireRow.Hidden = true;
                    if (sheet.Cells[(nRow + 1), "Y"].Value == "Average")
                    {
                        sheet.Rows[(nRow + 1).ToString() + ":" + (nRow + 1).ToString()].EntireRow.Hidden = true;
                    }
                }
            }

            // Same as above: shows the end row that this scan may have hidden.
            sheet.Rows[findRow.ToString() + ":" + findRow.ToString()].EntireRow.Hidden = false;

            CopyExcelTable(oRange, sheet, 37, findRow, "W", "AF", false, "300328");
            return true;
        }

        #endregion
    }
}
