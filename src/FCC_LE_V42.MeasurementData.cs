/*
 * Reads measurement results from fixed cells of a named worksheet in the open ExcelWorkbook and
 * exports its charts as PNG files. Each Get method clears the caller's list, refills it in a fixed
 * cell order, and returns false if any cell came back empty; the list is still filled in that
 * case. GetObserveTime instead reads one numeric cell and rescales it.
 */
namespace RadioFCCReportMaker
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Microsoft.Office.Interop.Excel;
    
    partial class FCC_LE_V42 : ReportBase
    {
        /// <summary>
        /// Fills psdData with nine values from rows 45, 47 and 49, taking columns L, P and T within
        /// each row, so index 4 is P47. The loop below does not stop early, so every cell is
        /// checked.
        /// </summary>
        private bool GetPSD(ref List<string> psdData, string sheetName)
        {
            bool flag = true;
            Worksheet baseWorksheet = ExcelWorkbook.Sheets[sheetName];
            psdData.Clear();
            psdData.Add(GetCellString(baseWorksheet, 45, "L"));
            psdData.Add(GetCellString(baseWorksheet, 45, "P"));
            psdData.Add(GetCellString(baseWorksheet, 45, "T"));
            psdData.Add(GetCellString(baseWorksheet, 47, "L"));
            psdData.Add(GetCellString(baseWorksheet, 47, "P"));
            psdData.Add(GetCellString(baseWorksheet, 47, "T"));
            psdData.Add(GetCellString(baseWorksheet, 49, "L"));
            psdData.Add(GetCellString(baseWorksheet, 49, "P"));
            psdData.Add(GetCellString(baseWorksheet, 49, "T"));

            foreach (string s in psdData)
            {
                if (s == "" || s == string.Empty)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Exports each chart on the sheet as Chart{baseNum+i}.png, where i is the shape's 1-based
        /// position among all shapes. For example, with baseNum 100, a chart that is the third
        /// shape is saved as Chart103.png. Pictures and other shapes are skipped but still use up
        /// an index, so the numbers can have gaps. The method always returns true.
        /// </summary>
        private bool ExtractPicFromExcel(int baseNum, string folderPath, Worksheet sheet)
        {
            string picPath = string.Empty;
            object Missing = System.Reflection.Missing.Value;
            //Pasting charts
            for (int i = 1; i <= sheet.Shapes.Count; i++)
            {
                Shape shape = sheet.Shapes.Item(i);
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoPicture)
                {
                }
                else if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoChart)
                {
                    ChartObject chartObj = sheet.ChartObjects(shape.Name) as ChartObject;
                    // Selects the chart object before it is exported.
                    chartObj.Select(Missing);//Selects this object from among the other objects in the same container.
                    Chart chart = chartObj.Chart;
                    picPath = folderPath + @"\Chart" + (baseNum + i).ToString() + ".png";
                    chart.Export(picPath, "PNG", Missing);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads cell AA74 and returns false on the -9999 value, leaving usTime unchanged.
        /// Otherwise the value is multiplied by 1000 and formatted with at most four decimals and
        /// no trailing zeros. For example, 0.0123 becomes "12.3". A zero reading becomes an empty
        /// string, because the # format drops the lone zero.
        /// </summary>
        private bool GetObserveTime(ref string usTime, string sheetName)
        {
            Worksheet baseWorksheet = ExcelWorkbook.Sheets[sheetName];
            double tempValue = GetCellData(baseWorksheet, 74, "AA");
            if (tempValue == -9999)
            {
                return false;
            }
            else
            {
                usTime = string.Format("{0:#.####}", (tempValue * 1000));
                return true;
            }
        }

        /// <summary>
        /// Fills valueList with column P, rows 83 to 86 in order.
        /// </summary>
        private bool GetAdaptivityRes(ref List<string> valueList, string sheetName)
        {
            bool flag = true;
            Worksheet baseWorksheet = ExcelWorkbook.Sheets[sheetName];
            valueList.Clear();
            valueList.Add(GetCellString(baseWorksheet, 83, "P"));
            valueList.Add(GetCellString(baseWorksheet, 84, "P"));
            valueList.Add(GetCellString(baseWorksheet, 85, "P"));
            valueList.Add(GetCellString(baseWorksheet, 86, "P"));

            foreach (string s in valueList)
            {
                if (s == "" || s == string.Empty)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Each list gets two entries, row 83 then row 85: data1List from column AA, data2List from
        /// AC and data3List from AE. The method returns false if any of the six values is empty.
        /// </summary>
        private bool GetThresholdData(ref List<string> data1List, ref List<string> data2List, ref List<string> data3List, string sheetName)
        {
            bool flag = true;
            Worksheet baseWorksheet = ExcelWorkbook.Sheets[sheetName];
            data1List.Clear();
            data2List.Clear();
            data3List.Clear();
            data1List.Add(GetCellString(baseWorksheet, 83, "AA"));
            data1List.Add(GetCellString(baseWorksheet, 85, "AA"));
            data2List.Add(GetCellString(baseWorksheet, 83, "AC"));
            data2List.Add(GetCellString(baseWorksheet, 85, "AC"));
            data3List.Add(GetCellString(baseWorksheet, 83, "AE"));
            data3List.Add(GetCellString(baseWorksheet, 85, "AE"));

            foreach (string s in data1List)
            {
                if (s == "" || s == string.Empty)
                {
                    flag = false;
                }
            }
            foreach (string s in data2List)
            {
                if (s == "" || s == string.Empty)
                {
                    flag = false;
                }
            }
            foreach (string s in data3List)
            {
                if (s == "" || s == string.Empty)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Fills transDataList with column V, row 83 then row 85.
        /// </summary>
        private bool GetData(ref List<string> transDataList, string sheetName)
        {
            bool flag = true;
            Worksheet baseWorksheet = ExcelWorkbook.Sheets[sheetName];
            transDataList.Clear();
            transDataList.Add(GetCellString(baseWorksheet, 83, "V"));
            transDataList.Add(GetCellString(baseWorksheet, 85, "V"));

            foreach (string s in transDataList)
            {
                if (s == "" || s == string.Empty)
                {
                    flag = false;
                }
            }
            return flag;
        }
    }
}
