/*
 * Reads measurement results from fixed cells of named worksheets in the open ExcelWorkbook into
 * caller-supplied lists, and exports a sheet's charts as PNG files. Each list getter first clears
 * its lists and then fills them in a fixed cell order. It returns false if any cell gave an empty
 * string, but the values it collected stay in the lists. GetObserveTime reads one numeric cell
 * instead and returns it scaled as text.
 */
using System;
using System.Windows;
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;

namespace RadioFCCReportMaker
{
    /// <summary>
    /// FCC_LE_V50报告的生成
    /// </summary>
    partial class FCC_LE_V50 : ReportBase
    {
        #region 从通用log文件中获取数据
        /// <summary>
        /// 获取功率谱密度值列表
        /// </summary>
        /// <param name="psdData"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        private bool GetPSD(ref List<string> psdData, string sheetName)
        {
            bool ret = true;
            Worksheet wsPSD = ExcelWorkbook.Sheets[sheetName];

            // Clearing first lets a caller reuse one list, so the result always holds exactly nine
            // entries.
            psdData.Clear();
            // Entries are row-major: indices 0–2 come from row 45 columns L, P, T, indices 3–5
            // from row 47, and indices 6–8 from row 49.
            psdData.Add(GetCellString(wsPSD, 45, "L"));
            psdData.Add(GetCellString(wsPSD, 45, "P"));
            psdData.Add(GetCellString(wsPSD, 45, "T"));
            psdData.Add(GetCellString(wsPSD, 47, "L"));
            psdData.Add(GetCellString(wsPSD, 47, "P"));
            psdData.Add(GetCellString(wsPSD, 47, "T"));
            psdData.Add(GetCellString(wsPSD, 49, "L"));
            psdData.Add(GetCellString(wsPSD, 49, "P"));
            psdData.Add(GetCellString(wsPSD, 49, "T"));

            // The loop does not stop at the first empty value, so the whole list is still filled
            // and returned when the result is false.
            foreach (string data in psdData)
            {
                if (data == "" || data == string.Empty)
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// 从excel的Excel中获取图表图片
        /// </summary>
        /// <param name="baseNum"></param>
        /// <param name="folderPath">文件夹的路径</param>
        /// <param name="sheet"></param>
        /// <returns></returns>
        private bool ExtractPicFromExcel(int baseNum, string folderPath, _Worksheet sheet)
        {
            string strPicSavePath = string.Empty;
            object missing = System.Reflection.Missing.Value;

            // Shapes is 1-based, so the loop runs from 1 through Count inclusive.
            for (int i = 1; i <= sheet.Shapes.Count; i++)
            {
                Shape shape = sheet.Shapes.Item(i);
                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoPicture)
                {

                }
                else if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoChart)
                {
                    // ChartObjects is indexed with the shape's name, because pictures and other
                    // shapes count in Shapes but not in ChartObjects.
                    ChartObject chartObject = sheet.ChartObjects(shape.Name) as ChartObject;
                    chartObject.Select(System.Reflection.Missing.Value);

                    Chart chart = chartObject.Chart;
                    // The file number is baseNum plus the shape's index in Shapes, not a count of
                    // charts, so numbers skip wherever non-chart shapes sit. For example, with
                    // baseNum 10 and a chart as the third shape, the file is Chart13.png.
                    strPicSavePath = folderPath + "\\" + "Chart" + (baseNum + i) + ".png";
                    chart.Export(strPicSavePath, "PNG", missing);
                }
            }

            // The result is true whenever the loop finishes, whether or not any chart was
            // exported.
            return true;
        }

        /// <summary>
        /// 得到余留时间
        /// </summary>
        /// <param name="usTime"></param>
        /// <param name="sheetName"></param>
        private bool GetObserveTime(ref string usTime, string sheetName)
        {
            Worksheet ws = ExcelWorkbook.Sheets[sheetName];

            double data = GetCellData(ws, 74, "AA");
            // If GetCellData yields exactly -9999.000, the method returns false and leaves usTime
            // unchanged.
            if (data == -9999.000)
            {
                return false;
            }
            else
            {
                // The cell value is multiplied by 1000 and shown with at most four decimals and no
                // forced leading digit. For example, 0.01234567 becomes "12.3457" and 0.0004
                // becomes ".4".
                usTime = string.Format("{0:#.####}", data * 1000);
                return true;
            }
        }

        /// <summary>
        /// 获取阻塞的数据
        /// </summary>
        /// <param name="valueList"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        private bool GetAdaptivityRes(ref List<string> valueList, string sheetName)
        {
            bool ret = true;
            Worksheet wsAdaptivity = ExcelWorkbook.Sheets[sheetName];
            valueList.Clear();

            // The four values come from column P, rows 83 to 86, in that order.
            valueList.Add(GetCellString(wsAdaptivity, 83, "P"));
            valueList.Add(GetCellString(wsAdaptivity, 84, "P"));
            valueList.Add(GetCellString(wsAdaptivity, 85, "P"));
            valueList.Add(GetCellString(wsAdaptivity, 86, "P"));

            foreach (string data in valueList)
            {
                if (data == "" || data == string.Empty)
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// 得到阈值数据
        /// </summary>
        /// <param name="data1List"></param>
        /// <param name="data2List"></param>
        /// <param name="data3List"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        private bool GetThresholdData(ref List<string> data1List, ref List<string> data2List, ref List<string> data3List, string sheetName)
        {
            bool ret = true;
            Worksheet wsThreshold = ExcelWorkbook.Sheets[sheetName];
            data1List.Clear();
            data2List.Clear();
            data3List.Clear();
            // Each of the three lists gets two entries, row 83 first and row 85 second. The lists
            // take columns AA, AC and AE in turn.
            data1List.Add(GetCellString(wsThreshold, 83, "AA"));
            data1List.Add(GetCellString(wsThreshold, 85, "AA"));
            data2List.Add(GetCellString(wsThreshold, 83, "AC"));
            data2List.Add(GetCellString(wsThreshold, 85, "AC"));
            data3List.Add(GetCellString(wsThreshold, 83, "AE"));
            data3List.Add(GetCellString(wsThreshold, 85, "AE"));

            // All three lists are checked the same way, and one empty value in any list makes the
            // whole result false.
            foreach (string data in data1List)
            {
                if (data == "" || data == string.Empty)
                {
                    ret = false;
                }
            }

            foreach (string data in data2List)
            {
                if (data == "" || data == string.Empty)
                {
                    ret = false;
                }
            }

            foreach (string data in data3List)
            {
                if (data == "" || data == string.Empty)
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// 得到表格数据
        /// </summary>
        /// <param name="transDataList"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        private bool GetData(ref List<string> transDataList, string sheetName)
        {
            bool ret = true;
            Worksheet wsXput = ExcelWorkbook.Sheets[sheetName];
            transDataList.Clear();
            // The two entries come from column V, row 83 and then row 85.
            transDataList.Add(GetCellString(wsXput, 83, "V"));
            transDataList.Add(GetCellString(wsXput, 85, "V"));
            foreach (string data in transDataList)
            {
                if (data == "" || data == string.Empty)
                {
                    ret = false;
                }
            }
            return ret;
        }
        #endregion
    }
}
