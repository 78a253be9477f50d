/*
 * Reads measurement values from fixed cells of named worksheets in ExcelWorkbook into
 * caller-supplied lists or strings, and exports a worksheet's charts as PNG files. Each list
 * reader clears its list, then appends cell text in a fixed order, so callers find each value by
 * its index. The readers return false if any read cell is empty, but they still fill the list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;

namespace RadioFCCReportMaker
{
    partial class FCC_LE_V40 : ReportBase
    {
        /// <summary>
        /// 读取5.4节PSD数据
        /// </summary>
        private bool GetPSD(ref List<string> psdData, string sheetName)
        {
            bool rst = true;
            _Worksheet sheet = ExcelWorkbook.Sheets[sheetName];

            // Clearing first makes the list hold only this sheet's values, even if the caller
            // reuses it.
            psdData.Clear();
            // The values go in row by row: rows 45, 47 and 49, each in columns L, P and T. So
            // index 0 is L45, index 3 is L47 and index 8 is T49.
            psdData.Add(GetCellString(sheet, 45, "L"));
            psdData.Add(GetCellString(sheet, 45, "P"));
            psdData.Add(GetCellString(sheet, 45, "T"));
            psdData.Add(GetCellString(sheet, 47, "L"));
            psdData.Add(GetCellString(sheet, 47, "P"));
            psdData.Add(GetCellString(sheet, 47, "T"));
            psdData.Add(GetCellString(sheet, 49, "L"));
            psdData.Add(GetCellString(sheet, 49, "P"));
            psdData.Add(GetCellString(sheet, 49, "T"));

            // The loop does not stop at the first empty value, so every cell is still read and
            // stored.
            foreach (string str in psdData)
            {
                if (str == "" || str == string.Empty)
                {
                    rst = false;
                }
            }

            return rst;

        }

        /// <summary>
        /// 导出报告中的图表（PNG格式）
        /// </summary>
        /// <param name="baseNum">ListBox中已有图片的数量（0+GlobalData.ExhibitNum）</param>
        /// <param name="folderPath">图表存放路径</param>
        private bool ExtractPicFromExcel(int baseNum, string folderPath, _Worksheet sheet)
        {
            string exportPath = string.Empty;

            Object obj = Missing.Value;

            // Shape indexes start at 1 and include pictures, which are skipped, so the file
            // numbers can have gaps.
            for (int i = 1; i <= sheet.Shapes.Count; i++)
            {
                Shape sp = sheet.Shapes.Item(i);
                if (sp.Type == MsoShapeType.msoPicture)                 /// 图片
                {
                }
                else if (sp.Type == MsoShapeType.msoChart) /// 图表
                {
                    // The chart is looked up through ChartObjects by the shape's name, since
                    // pictures count in Shapes but not in ChartObjects.
                    ChartObject chartObject = sheet.ChartObjects(sp.Name) as ChartObject;
                    chartObject.Select(Missing.Value);
                    Chart chart = chartObject.Chart;

                    // The number in the file name is baseNum plus the shape index. For example,
                    // with baseNum 3, a picture at index 1 and a chart at index 2, the chart is
                    // saved as Chart5.png and no Chart4.png is written.
                    exportPath = folderPath + "\\Chart" + (baseNum + i).ToString() + ".png";

                    // Missing.Value leaves the optional last argument of Export unset.
                    chart.Export(exportPath, "PNG", obj);
                }
            }

            // The result is true whenever the loop finishes.
            return true;
        }

        /// <summary>
        /// 读取433页observe_time数据
        /// </summary>
        private bool GetObserveTime(ref string usTime, string sheetName)
        {
            _Worksheet sheet = ExcelWorkbook.Sheets[sheetName];

            // GetCellData returns -9999 in a case that this method treats as a failure, and then
            // usTime is left unchanged.
            double temp = GetCellData(sheet, 74, "AA");
            if (temp == -9999)
            {
                return false;
            }
            else
            {
                // The value is scaled by 1000 and shown with up to four decimals. For example,
                // 0.0123 becomes 12.3 and then "12.3". A zero result has no digits under "#", so
                // it gives an empty string.
                usTime = string.Format("{0:#.####}", temp * 1000);
            }
            return true;

        }

        /// <summary>
        /// CCA Adaptivity Test3-6
        /// </summary>
        private bool GetAdaptivityRes(ref List<string> valueList, string sheetName)
        {
            bool rst = true;
            _Worksheet sheet = ExcelWorkbook.Sheets[sheetName];

            valueList.Clear();
            // Column P, rows 83 to 86, in order: index 0 is P83 and index 3 is P86.
            valueList.Add(GetCellString(sheet, 83, "P"));
            valueList.Add(GetCellString(sheet, 84, "P"));
            valueList.Add(GetCellString(sheet, 85, "P"));
            valueList.Add(GetCellString(sheet, 86, "P"));

            foreach (string str in valueList)
            {
                if (str == "" || str == string.Empty)
                {
                    rst = false;
                }
            }

            return rst;
        }

        /// <summary>
        /// 两个表格中的所有都需要图片的FBE数据
        /// </summary>
        private bool GetThresholdData(ref List<string> data1List, ref List<string> data2List, ref List<string> data3List, string sheetName)
        {
            bool rst = true;
            _Worksheet sheet = ExcelWorkbook.Sheets[sheetName];

            data1List.Clear();
            data2List.Clear();
            data3List.Clear();

            // Each of the three lists gets rows 83 and 85 of its own column (AA, AC or AE), so
            // index 0 is row 83 and index 1 is row 85 in every list.
            data1List.Add(GetCellString(sheet, 83, "AA"));                  /// FBE Threshold test3-6
            data1List.Add(GetCellString(sheet, 85, "AA"));

            data2List.Add(GetCellString(sheet, 83, "AC"));                  /// FBE Energy test3-6
            data2List.Add(GetCellString(sheet, 85, "AC"));

            data3List.Add(GetCellString(sheet, 83, "AE"));                  /// FBE Conclusion Legacy test3-6
            data3List.Add(GetCellString(sheet, 85, "AE"));

            // An empty cell in any of the six reads makes the result false.
            foreach (string str in data1List)
            {
                if (str == "" || str == string.Empty)
                {
                    rst = false;
                }
            }

            foreach (string str in data2List)
            {
                if (str == "" || str == string.Empty)
                {
                    rst = false;
                }
            }

            foreach (string str in data3List)
            {
                if (str == "" || str == string.Empty)
                {
                    rst = false;
                }
            }

            return rst;

        }

        /// <summary>
        /// 发射功率数据
        /// </summary>
        private bool GetData(ref List<string> transDataList, String sheetName)
        {
            bool rst = true;
            _Worksheet sheet = ExcelWorkbook.Sheets[sheetName];

            transDataList.Clear();
            // Only rows 83 and 85 of column V are read, which gives two entries.
            transDataList.Add(GetCellString(sheet, 83, "V"));               /// 传导功率test3-6
            transDataList.Add(GetCellString(sheet, 85, "V"));

            foreach (string str in transDataList)
            {
                if (str == "" || str == string.Empty)
                {
                    rst = false;
                }
            }

            return rst;

        }
    }
}
