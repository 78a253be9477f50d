/*
 * Fills the channel 2 HT40 part of a Word report from one Excel sheet. It inserts a Word template
 * at a bookmark, writes a data rate into it, then copies three edge tables and three spurious
 * tables from fixed sheet blocks into the bookmarks that template provides. Each spurious block is
 * scanned first: rows whose value column is 20 or more are hidden, along with a following
 * "Average" row, and the copy ends at the "Not\nDetected" row. The template insert must come
 * first, since the later bookmarks are looked up after it. A missing bookmark stops the method
 * with false and leaves earlier changes in the document.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace RadioFCCReportMaker
{
    internal partial class FCC_WLAN2G_MIMO : ReportBase
    {
        private bool Ch2_11n40(Microsoft.Office.Interop.Excel._Worksheet sheet)
        {
            // When the HT40 section is not selected, nothing is inserted and the step still counts
            // as a success.
            if (check11nHT40 == false)
                return true;

            string SourceFile = this.WordTemplateFolder + @"\CH2_n40_1.doc";
            this.LogDebug("Template File: " + SourceFile);
            Microsoft.Office.Interop.Word.Range r = this.GetBookMarkRange("CH2_EDGE_11n40", true);
            if (r == null)
                return false;
            // The later bookmarks are looked up only after this insert, so they are expected to
            // come from this template.
            r.InsertFile(SourceFile, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            r = this.GetBookMarkRange("CH2_EDGE_11n40_DATARATE", true);
            if (r == null)
                return false;
            // Index 3 of DataRateList is the rate written for this section, so the list needs at
            // least four entries.
            r.Text = this.DataRateList[3];
            this.LogDebug("Copy Table to Table CH2_EDGE_11n40_1");
            r = this.GetBookMarkRange("CH2_EDGE_11n40_1", true);
            if (r == null)
                return false;
            CopyExcelTable(r, sheet, 136, 143, "A", "J", false, "300328");
            this.LogDebug("Copy Table to Table CH2_SPURIOUS_11n40_1");
            r = this.GetBookMarkRange("CH2_SPURIOUS_11n40_1", true);
            if (r == null)
                return false;
            // endRow becomes the last row copied: the first row from 147 to 166 whose label reads
            // "Not\nDetected", else row 166.
            int endRow = 166;
            for (int k = 147; k < 167; k++)
            {
                var cellValue = sheet.Cells[k, "B"].Value;
                if (cellValue != null && cellValue.GetType() == typeof(string))
                {
                    if (cellValue == "Not\nDetected")
                    {
                        endRow = k;
                        break;
                    }
                }
                // An empty value cell counts as 0, so its row stays visible. For example, 23.5
                // hides the row and 19.9 leaves it shown.
                double level = sheet.Cells[k, "J"].Value2 == null ? 0 : sheet.Cells[k, "J"].Value2;
                if (level >= 20d)
                {
                    sheet.Rows[k + ":" + k, Missing.Value].EntireRow.Hidden = true;
                    // The row after a hidden one is hidden too only when its C cell reads
                    // "Average". When k is 166, this checks row 167, just past the scanned range.
                    if (sheet.Cells[k + 1, "C"].Value == "Average")
                        sheet.Rows[k + 1 + ":" + (k + 1), Missing.Value].EntireRow.Hidden = true;
                }
            }

            // Rows 145 and 146 come before the scan's start at 147, so they are always copied and
            // never hidden.
            CopyExcelTable(r, sheet, 145, endRow, "A", "J", false, "300328");
            this.LogDebug("Copy Table to Table CH2_SPURIOUS_11n40_2");
            r = this.GetBookMarkRange("CH2_SPURIOUS_11n40_2", true);
            if (r == null)
                return false;
            // The same scan is repeated for columns L to U, with the label in M and the margin in
            // U, after the rows hidden for column J are shown again.
            sheet.Rows["147:166", Missing.Value].EntireRow.Hidden = false;
            for (int k = 147; k < 167; k++)
            {
                var cellValue = sheet.Cells[k, "M"].Value;
                if (cellValue != null && cellValue.GetType() == typeof(string) && cellValue == "Not\nDetected")
                {
                    // When no "Not\nDetected" label is found in this scan, endRow keeps the value
                    // left by the previous scan.
                    endRow = k;
                    break;
                }
                double level = sheet.Cells[k, "U"].Value2 == null ? 0 : sheet.Cells[k, "U"].Value2;
                if (level >= 20d)
                {
                    sheet.Rows[k + ":" + k, Missing.Value].EntireRow.Hidden = true;
                    if (sheet.Cells[k + 1, "N"].Value == "Average")
                        sheet.Rows[k + 1 + ":" + (k + 1), Missing.Value].EntireRow.Hidden = true;
                }
            }

            CopyExcelTable(r, sheet, 145, endRow, "L", "U", false, "300328");
            this.LogDebug("Copy Table to Table CH2_EDGE_11n40_2");
            r = this.GetBookMarkRange("CH2_EDGE_11n40_2", true);
            if (r == null)
                return false;
            CopyExcelTable(r, sheet, 136, 143, "W", "AF", false, "300328");
            this.LogDebug("Copy Table to Table CH2_SPURIOUS_11n40_3");
            r = this.GetBookMarkRange("CH2_SPURIOUS_11n40_3", true);
            if (r == null)
                return false;
            // Rows hidden by the L to U scan are shown again, so the W to AF scan starts from a
            // fully visible block.
            sheet.Rows["147:166", Missing.Value].EntireRow.Hidden = false;
            for (int k = 147; k < 167; k++)
            {
                var cellValue = sheet.Cells[k, "X"].Value;
                if (cellValue != null && cellValue.GetType() == typeof(string) && cellValue == "Not\nDetected")
                {
                    endRow = k;
                    break;
                }
                double level = sheet.Cells[k, "AF"].Value2 == null ? 0 : sheet.Cells[k, "AF"].Value2;
                if (level >= 20d)
                {
                    sheet.Rows[k + ":" + k, Missing.Value].EntireRow.Hidden = true;
                    if (sheet.Cells[k + 1, "Y"].Value == "Average")
                        sheet.Rows[k + 1 + ":" + (k + 1), Missing.Value].EntireRow.Hidden = true;
                }
            }

            CopyExcelTable(r, sheet, 145, endRow, "W", "AF", false, "300328");
            // Reached only after all six tables are copied. Rows hidden by the last scan stay
            // hidden on the sheet.
            return true;
        }
    }
}
