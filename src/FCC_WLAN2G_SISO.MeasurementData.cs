/*
 * Pulls fixed result cells from named worksheets of the open workbook into string lists, and
 * exports the chart objects on a sheet as PNG files. Each getter clears the caller's list, fills
 * it from hard-coded rows and columns through GetCellString, and returns false if any value is
 * empty, while still leaving every value in the list. GetObserveTime instead reads one numeric
 * cell and scales it by 1000. All of them need ExcelWorkbook to be open and the named sheet to
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Reflection;
using Microsoft.Office.Core;
using System.Windows.Forms;

namespace RadioFCCReportMaker
{
    partial class FCC_WLAN2G_SISO : ReportBase
    {
        /// <summary>
        /// 获取PSD结果
        /// </summary>
        /// <param name="psdData">存储psd数据的列表引用</param>
        /// <param name="sheetName">excel的工作表名称</param>
        /// <returns></returns>
        private bool GetPSD(ref List<string> psdData, string sheetName)
        {
            // ret starts true and is only ever cleared, so one empty cell makes the result false
            // while the loop still walks all nine values.
            bool ret = true;
            _Worksheet psdResultSheet = ExcelWorkbook.Sheets[sheetName];
            // After clearing, the list holds exactly nine entries in row-major order (rows 45, 47,
            // 49, each as L, P, T), so index 4 is row 47, column P.
            psdData.Clear();
            psdData.Add(GetCellString(psdResultSheet, 45, "L"));
            psdData.Add(GetCellString(psdResultSheet, 45, "P"));
            psdData.Add(GetCellString(psdResultSheet, 45, "T"));

            psdData.Add(GetCellString(psdResultSheet, 47, "L"));
            psdData.Add(GetCellString(psdResultSheet, 47, "P"));
            psdData.Add(GetCellString(psdResultSheet, 47, "T"));

            psdData.Add(GetCellString(psdResultSheet, 49, "L"));
            psdData.Add(GetCellString(psdResultSheet, 49, "P"));
            psdData.Add(GetCellString(psdResultSheet, 49, "T"));

            foreach (string psd in psdData)
            {
                if ((psd == "") || (psd == string.Empty))
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// 抽取excel表格的图片到指定文件夹下
        /// </summary>
        /// <param name="baseNum">名称修饰的基数</param>
        /// <param name="folderPath">保存的文件夹的路径</param>
        /// <param name="sheet">图片所在的工作表(注意！仅支持图表导出，不支持普通图片导出)</param>
        /// <returns></returns>
        private bool ExtractPicFromExcel(int baseNum, string folderPath, _Worksheet sheet)
        {
            string picPath = string.Empty;
            object opt = Missing.Value;
            // Shapes is 1-based, so p runs from 1 to Count inclusive.
            for (int p = 1; p <= sheet.Shapes.Count; p++)
            {
                Microsoft.Office.Interop.Excel.Shape shape = sheet.Shapes.Item(p);
                // Only chart shapes are exported, but every shape still advances p. With baseNum
                // 10 and shapes picture, chart, chart, the files are Chart12.png and Chart13.png.
                if (shape.Type == MsoShapeType.msoPicture)
                {

                }
                else if (shape.Type == MsoShapeType.msoChart)
                {
                    // Shapes and ChartObjects are indexed separately, so the chart object is
                    // taken by the shape's name; picture shapes count only in Shapes.
                    Microsoft.Office.Interop.Excel.ChartObject chartObj = sheet.ChartObjects(shape.Name) as Microsoft.Office.Interop.Excel.ChartObject;
                    chartObj.Select(Missing.Value);
                    Microsoft.Office.Interop.Excel.Chart chart = chartObj.Chart;
                    // The file number is baseNum plus the shape index. For example, baseNum 100
                    // and p 3 give folderPath\Chart103.png.
                    picPath = folderPath + "\\Chart" + (baseNum + p).ToString() + ".png";
                    chart.Export(picPath, "PNG", opt);
                }

            }
            // No result is checked here, so the return value is true whenever the loop finishes;
            // Excel errors reach the caller as exceptions.
            return true;
        }

        /// <summary>
        /// 获取观察时间
        /// </summary>
        /// <param name="usTime">获取的观察时间</param>
        /// <param name="sheetName">观察时间所在的工作表名称</param>
        /// <returns></returns>
        private bool GetObserveTime(ref string usTime, string sheetName)
        {
            _Worksheet sheet = ExcelWorkbook.Sheets[sheetName];
            // GetCellData is treated as returning -9999 when the cell has no usable number.
            double obsTime = GetCellData(sheet, 74, "AA");
            if (obsTime == -9999)
            {
                // usTime keeps whatever the caller passed in when the cell is unusable.
                return false;
            }
            // 转换单位为us级
            usTime = string.Format("{0:#.####}", obsTime * 1000);
            return true;
        }


        #region Adaptivity相关
        /// <summary>
        /// 获取Adaptivity结果
        /// </summary>
        /// <param name="valueList">存储Adaptivity的数据</param>
        /// <param name="sheetName">excel的工作表名称</param>
        /// <returns></returns>
        private bool GetAdaptivityRes(ref List<string> valueList, string sheetName)
        {
            bool ret = true;
            // Indexing Sheets by name relies on that sheet being present in ExcelWorkbook.
            _Worksheet adaptiveResultSheet = ExcelWorkbook.Sheets[sheetName];
            // 1.获取指定频点的信号强度（dBm）——Am-Pm值
            valueList.Clear();
            // Rows 83 to 86 of column P give four values, stored in that row order.
            valueList.Add(GetCellString(adaptiveResultSheet, 83, "P"));
            valueList.Add(GetCellString(adaptiveResultSheet, 84, "P"));
            valueList.Add(GetCellString(adaptiveResultSheet, 85, "P"));
            valueList.Add(GetCellString(adaptiveResultSheet, 86, "P"));

            // Every value is checked, so an empty cell in any row makes the result false even
            // though the list stays full.
            foreach (string value in valueList)
            {
                if ((value == "") || (value == string.Empty))
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// 获取threshold的数据
        /// </summary>
        /// <param name="data1List">存储Threshold1的数据</param>
        /// <param name="data2List">存储Threshold2的数据</param>
        /// <param name="data3List">存储Threshold3的数据</param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        private bool GetThresholdData(ref List<string> data1List, ref List<string> data2List, ref List<string> data3List, string sheetName)
        {
            bool ret = true;
            _Worksheet adaptiveResultSheet = ExcelWorkbook.Sheets[sheetName];
            // All three lists are cleared first, so each ends up with exactly two entries: row 83
            // first, then row 85.
            data1List.Clear();
            data2List.Clear();
            data3List.Clear();
            // Threshold1, Threshold2 and Threshold3 come from columns AA, AC and AE respectively,
            // each read on the same two rows.
            data1List.Add(GetCellString(adaptiveResultSheet, 83, "AA"));
            data1List.Add(GetCellString(adaptiveResultSheet, 85, "AA"));

            data2List.Add(GetCellString(adaptiveResultSheet, 83, "AC"));
            data2List.Add(GetCellString(adaptiveResultSheet, 85, "AC"));

            data3List.Add(GetCellString(adaptiveResultSheet, 83, "AE"));
            data3List.Add(GetCellString(adaptiveResultSheet, 85, "AE"));

            // The three lists are filled before any check runs, so the caller gets every value
            // even when ret ends up false.
            foreach (string value in data1List)
            {
                if ((value == "") || (value == string.Empty))
                {
                    ret = false;
                }
            }

            foreach (string value in data2List)
            {
                if ((value == "") || (value == string.Empty))
                {
                    ret = false;
                }
            }

            foreach (string value in data3List)
            {
                if ((value == "") || (value == string.Empty))
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// 获取传输与停止数据
        /// </summary>
        /// <param name="transDataList">存储传输时间的数据</param>
        /// <param name="sheetName">excel的工作表名称</param>
        /// <returns></returns>
        private bool GetData(ref List<string> transDataList, string sheetName)
        {
            bool ret = true;
            _Worksheet adaptiveResultSheet = ExcelWorkbook.Sheets[sheetName];
            transDataList.Clear();
            // Column V is read on rows 83 and 85, the same rows the threshold getter uses, so
            // index 0 and index 1 match across those lists.
            transDataList.Add(GetCellString(adaptiveResultSheet, 83, "V"));
            transDataList.Add(GetCellString(adaptiveResultSheet, 85, "V"));

            // An empty value in either row sets ret to false, but both values remain in
            // transDataList.
            foreach (string value in transDataList)
            {
                if ((value == "") || (value == string.Empty))
                {
                    ret = false;
                }
            }
            return ret;
        }
        #endregion
    }
}
