/*
 * Fills the channel 2, 802.11n 20 MHz part of a Word report from one Excel worksheet. The bookmark
 * text is set from DataRateList[2], then two band-edge tables and three spurious tables are copied
 * into named bookmarks. Each spurious copy covers one column block (A–J, L–U or W–AF). Before each
 * copy, rows whose last-column value is 20 or more are hidden, and the copy stops at the first
 * "Not\nDetected" row.
 */
namespace RadioFCCReportMaker
{
    internal partial class FCC_WLAN2G_MIMO : ReportBase
    {
        /// <summary>
        /// Returns false at the first missing bookmark, leaving earlier bookmarks already filled.
        /// It returns true only when all six bookmarks are found. Rows hidden by the W–AF pass stay
        /// hidden in the sheet afterwards.
        /// </summary>
        bool Ch2_11n20(Microsoft.Office.Interop.Excel._Worksheet sheet)
        {
            Microsoft.Office.Interop.Word.Range rngReplace = GetBookMarkRange("CH2_EDGE_11n20_DATARATE");
            if (rngReplace == null) return false;
            rngReplace.Text = DataRateList[2];

            LogDebug("Copy Table to Table CH2_EDGE_11n20_1");
            rngReplace = GetBookMarkRange("CH2_EDGE_11n20_1");
            if (rngReplace == null) return false;

            // The band-edge table is the fixed rows 100 to 107 and gets no row trimming.
            CopyExcelTable(rngReplace, sheet, 100, 107, "A", "J", false, "300328");

            LogDebug("Copy Table to Table CH2_SPURIOUS_11n20_1");
            rngReplace = GetBookMarkRange("CH2_SPURIOUS_11n20_1");
            if (rngReplace == null) return false;

            int lastRow = 130;
            // Scans rows 111 to 130 until the first "Not\nDetected" cell in column B; that row
            // becomes the last copied row. If none is found, lastRow stays 130.
            for (int i = 111; i < 131; i++)
                if (sheet.Cells[i, "B"].Value != null && sheet.Cells[i, "B"].Value.GetType() == typeof(string) && sheet.Cells[i, "B"].Value == "Not\nDetected")
                {
                    lastRow = i;
                    break;
                }
                else if ((sheet.Cells[i, "J"].Value2 == null ? 0 : sheet.Cells[i, "J"].Value2) >= 20)
                {
                    sheet.Rows[i + ":" + i].EntireRow.Hidden = true;
                    if (sheet.Cells[i + 1, "C"].Value == "Average") sheet.Rows[(i + 1) + ":" + (i + 1)].EntireRow.Hidden = true;
                }
            // Rows 109 and 110 are outside the scan, so they are always copied.
            CopyExcelTable(rngReplace, sheet, 109, lastRow, "A", "J", false, "300328");

            LogDebug("Copy Table to Table CH2_SPURIOUS_11n20_2");
            rngReplace = GetBookMarkRange("CH2_SPURIOUS_11n20_2");
            if (rngReplace == null) return false;
            // lastRow is not reset here, so without a "Not\nDetected" cell in column M the
            // previous table's end row is reused. Rows hidden for column B are shown again first.
            sheet.Rows["111:130"].EntireRow.Hidden = false;
            for (int i = 111; i < 131; i++)
                if (sheet.Cells[i, "M"].Value != null && sheet.Cells[i, "M"].Value.GetType() == typeof(string) && sheet.Cells[i, "M"].Value == "Not\nDetected")
                {
                    lastRow = i;
                    break;
                }
                else if ((sheet.Cells[i, "U"].Value2 == null ? 0 : sheet.Cells[i, "U"].Value2) >= 20)
                {
                    sheet.Rows[i + ":" + i].EntireRow.Hidden = true;
                    if (sheet.Cells[i + 1, "N"].Value == "Average") sheet.Rows[(i + 1) + ":" + (i + 1)].EntireRow.Hidden = true;
                }
            // If column M has no "Not\nDetected" cell, lastRow keeps the end row found for the A–J
            // table.
            CopyExcelTable(rngReplace, sheet, 109, lastRow, "L", "U", false, "300328");

            LogDebug("Copy Table to Table CH2_EDGE_11n20_2");
            rngReplace = GetBookMarkRange("CH2_EDGE_11n20_2");
            if (rngReplace == null) return false;
            // This uses the same rows as the first band-edge table but the W–AF column block.
            CopyExcelTable(rngReplace, sheet, 100, 107, "W", "AF", false, "300328");

            LogDebug("Copy Table to Table CH2_SPURIOUS_11n20_3");
            rngReplace = GetBookMarkRange("CH2_SPURIOUS_11n20_3");
            if (rngReplace == null) return false;
            // This shows again the rows hidden by the L–U pass, so only column AF decides what is
            // hidden here.
            sheet.Rows["111:130"].EntireRow.Hidden = false;
            for (int i = 111; i < 131; i++)
                if (sheet.Cells[i, "X"].Value != null && sheet.Cells[i, "X"].Value.GetType() == typeof(string) && sheet.Cells[i, "X"].Value == "Not\nDetected")
                {
                    lastRow = i;
                    break;
                }
                else if ((sheet.Cells[i, "AF"].Value2 == null ? 0 : sheet.Cells[i, "AF"].Value2) >= 20)
                {
                    sheet.Rows[i + ":" + i].EntireRow.Hidden = true;
                    if (sheet.Cells[i + 1, "Y"].Value == "Average") sheet.Rows[(i + 1) + ":" + (i + 1)].EntireRow.Hidden = true;
                }
            // lastRow may still be the end row found by the L–U scan.
            CopyExcelTable(rngReplace, sheet, 109, lastRow, "W", "AF", false, "300328");
            return true;
        }
    }
}
