/*
 * Builds reports by driving Excel and Word through COM interop. Values, option and checkbox states
 * and cell ranges are read from worksheets passed in by the caller. A Word document is grown from
 * template files, a table of contents, bookmarks and picture folders. Both applications start when
 * the object is constructed, and their fields, the open workbook and the open document are shared
 * by every method, so OpenWord must run before any method that touches WordDoc. CloseExcel ends
 * Excel use for the instance, and ReleaseObject quits both applications. Progress goes to the main
 * window, the console and a log file.
 */
using System;
using System.Windows;

using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using System.Windows.Controls;
using System.Threading;

using System.Windows.Shapes;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RadioFCCReportMaker
{
    partial class ReportBase
    {
        /// <summary>
        /// Set by OpenExcel, closed and set to null by CloseExcel, and closed without saving by
        /// ReleaseObject if still set.
        /// </summary>
        protected Excel.Workbook ExcelWorkbook;
        /// <summary>
        /// Field initializers run before the constructor body, so every new ReportBase launches its
        /// own Excel and Word instances even if no file is ever opened.
        /// </summary>
        protected Microsoft.Office.Interop.Excel.Application ExcelApp = new Excel.Application();
        protected Microsoft.Office.Interop.Word.Application WordApp = new Word.Application();

        /// <summary>
        /// Set by OpenWord; InsertTemplate, InsertIndex, GetBookMarkRange and everything built on
        /// them dereference it without a null check.
        /// </summary>
        protected Word._Document WordDoc;

        // folder of the Word templates, set by each report's MakeReport
        protected string WordTemplateFolder;

        // main window
        private MainWindow mainWnd;

        /// <summary>
        /// The window is the sink for message boxes, on-screen logging and the log file path used
        /// by LogToFile.
        /// </summary>
        public ReportBase(MainWindow wnd)
        {
            // Every logging and error path dereferences this field, so the constructor argument
            // must not be null.
            mainWnd = wnd;
        }

        //---- for Release COM Object
        public void ReleaseObject()
        {
            //-- Close Excel File

            if (ExcelWorkbook != null)
            {
                // Passing false closes the workbook without saving and without a prompt.
                ExcelWorkbook.Close(false, Type.Missing, Type.Missing);
            }


            //-- Close Excel Application
            if(ExcelApp != null)
            {
                // After CloseExcel both ExcelWorkbook and ExcelApp are null, so these two steps
                // are skipped and only Word is shut down.
                ExcelApp.Quit();
            }

            // Releasing the wrapper after Quit lets the Excel process exit once no other
            // references remain; the helper also forces a garbage collection.
            ReleaseComObject(ExcelApp);

            //-- Close Word
            ((Word._Application)WordApp).Quit(false);
            // Word is quit with false so unsaved changes are discarded without a prompt, then its
            // wrapper is released the same way as Excel's.
            ReleaseComObject(WordApp);
        }


        /// <summary>
        /// Returns true when the workbook opened; on any exception it shows the error, logs it and
        /// returns false, leaving ExcelWorkbook as it was.
        /// </summary>
        public bool OpenExcel(string filePath)
        {
            bool bResult = true;

            try
            {
                LogTitle("Open Excel Worksheet");
                LogDebug(filePath);

                // Once CloseExcel has set ExcelApp to null, this line throws inside the try, so
                // the method returns false instead of opening a second workbook.
                ExcelWorkbook = ExcelApp.Workbooks.Open(filePath);
            }
            catch (Exception exp)
            {
                mainWnd.BkMessageBox(exp.ToString(), "Open Excel", MessageBoxButton.OK, MessageBoxImage.Warning);
                LogToFile("ErrorCatch[[[[" + exp.ToString() + "]]]]] in " + MethodBase.GetCurrentMethod().Name); 
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Keeps Word hidden while the report is built; CloseWord makes it visible again. Returns
        /// false after showing and logging any exception.
        /// </summary>
        public bool OpenWord(string filePath)
        {
            bool bResult = true;

            try
            {
                LogTitle("Open Word Report");
                LogDebug(filePath);

                WordApp.Visible = false;
                WordDoc = WordApp.Documents.Open(filePath);
            }
            catch (Exception exp)
            {
                mainWnd.BkMessageBox(exp.ToString(), "Open Word", MessageBoxButton.OK, MessageBoxImage.Warning);
                LogToFile("ErrorCatch[[[[" + exp.ToString() + "]]]]] in " + MethodBase.GetCurrentMethod().Name);
                bResult = false;
            }

            return bResult;
        }

        //---------------close file
        public bool CloseExcel(string strNewName)
        {
            // Square brackets are removed before saving, e.g. "C:\out\[A1].xlsx" becomes
            // "C:\out\A1.xlsx"; the same cleaned path is later deleted.
            strNewName = strNewName.Replace("[", "");
            strNewName = strNewName.Replace("]", "");

            LogTitle("Excel Close");
            LogDebug("Save to temp File :" + strNewName);
            // The workbook is written to strNewName only as a temporary copy; this method deletes
            // that file before returning.
            ExcelWorkbook.SaveAs(strNewName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            //-------CLOSING WORKBOOK and EXCEL here
            ExcelWorkbook.Close(false, Type.Missing, Type.Missing);

            ExcelWorkbook = null;

            LogDebug("ExclApp Close");
            // Quitting here and nulling the field means this instance cannot open another workbook
            // afterwards.
            ExcelApp.Quit();
            ExcelApp = null;

            // garbage collection related stuff
            LogDebug("Guarbage Collection Perforem");
            // Collecting and then waiting for finalizers lets the remaining COM wrappers release
            // Excel before the temporary file is deleted.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Now we can delete the file
            LogDebug("Temp file Delete");
            File.Delete(strNewName);
            return true;
        }

        /// <summary>
        /// Saves the document to targetWord and shows Word, but leaves the document open; any save
        /// exception propagates to the caller because nothing here catches it.
        /// </summary>
        public bool CloseWord(string targetWord)
        {
            LogTitle("Saving Report Word");

            LogDebug("Target Path: " + targetWord);

            WordDoc.SaveAs(
                targetWord,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing);

            WordApp.Visible = true;

            return true;
        }

        //------------------------------------------------------------
        // insert templates at the end of the report
        //------------------------------------------------------------
        public virtual bool AddChapterCover(string templateName) { return InsertTemplate(templateName); }
        /// <summary>
        /// Each chapter hook defaults to appending a template at the end of the document; derived
        /// reports can override individual chapters.
        /// </summary>
        public virtual bool AddCH1(string templateName) { return InsertTemplate(templateName); }
        public virtual bool AddCH2(string templateName) { return InsertTemplate(templateName); }
        public virtual bool AddCH3(string templateName) { return InsertTemplate(templateName); }
        public virtual bool AddCH4(string templateName) { return InsertTemplate(templateName); }
        public virtual bool AddCH5(string templateName) { return InsertTemplate(templateName); }
        public virtual bool AddCH6(string templateName) { return InsertTemplate(templateName); }
        public virtual bool AddCH7(string templateName) { return InsertTemplate(templateName); }
        public virtual bool AddCH8(string templateName) { return InsertTemplate(templateName); }
        public virtual bool AddCH9(string templateName) { return InsertTemplate(templateName); }

        /// <summary>
        /// WordTemplateFolder must be set first; a null folder concatenates as empty, giving a path
        /// such as "\ch1.docx".
        /// </summary>
        private bool InsertTemplate(string templateName)
        {
            bool bResult = true;

            try
            {
                string filePath = WordTemplateFolder + "\\" + templateName;
                LogTitle("Insert Template");
                LogDebug(filePath);

                // WordDoc.Content spans the whole document; collapsing it to its end leaves an
                // empty range there, so InsertFile appends rather than replacing content.
                Word.Range endRange = WordDoc.Content;
                object end = Word.WdCollapseDirection.wdCollapseEnd;
                endRange.Collapse(ref end);
                // Example: folder "C:\Tpl" and name "ch2.docx" insert the file "C:\Tpl\ch2.docx"
                // after everything already in the report.
                endRange.InsertFile(filePath);
            }
            catch (Exception exp)
            {
                mainWnd.BkMessageBox(exp.ToString(), "Insert Template", MessageBoxButton.OK, MessageBoxImage.Warning);
                LogToFile("ErrorCatch[[[[" + exp.ToString() + "]]]]] in " + MethodBase.GetCurrentMethod().Name);
                bResult = false;
            }

            return bResult;
        }

        //------------------------------------------------------------
        // table of contents after the cover
        //------------------------------------------------------------
        public Word.TableOfContents InsertIndex()
        {
            // The returned table of contents is empty until UpdateIndex runs, so the chapters
            // should be appended before that call.
            LogTitle("Insert Index");

            Word.Range endRange = WordDoc.Content;
            object end = Word.WdCollapseDirection.wdCollapseEnd;
            endRange.Collapse(ref end);

            // The paragraph after the index keeps the chapters inserted next out of its field.
            Word.TableOfContents toc = WordDoc.TablesOfContents.Add(endRange);
            WordDoc.Content.InsertParagraphAfter();

            return toc;
        }

        //------------------------------------------------------------
        // excel Draw table
        //------------------------------------------------------------
        public void CopyExcelTable(Word.Range range, Excel._Worksheet sheet, int rowStart, int rowEnd, string colStart, string colEnd, bool drawTable = false, string lockPassword = "SHEET_PASSWORD")
        {
            try
            {
                // Unprotecting first lets border formatting apply to a protected sheet; every
                // attempt repeats this.
                sheet.Unprotect(lockPassword);

                if (drawTable)
                {
                    Thread.Sleep(1000); //에러 방지용.
                    // First attempt borders colStart..colEnd with thin lines; the retries below
                    // set no weight.
                    string cellStart = string.Format("{0}{1}", colStart, rowStart);
                    // Column letter and row number form A1 addresses, e.g. colStart "B", rowStart
                    // 3 and colEnd "F", rowEnd 10 give "B3" and "F10".
                    string cellEnd = string.Format("{0}{1}", colEnd, rowEnd);

                    sheet.Range[cellStart, cellEnd].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                    sheet.Range[cellStart, cellEnd].Borders.Weight = Excel.XlBorderWeight.xlThin;
                }
                
                // Cells accepts a column letter as its second index, so this selects the same
                // block as the A1 addresses above.
                Excel.Range copyRange = sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[rowEnd, colEnd]];

                
                // Copy goes through the clipboard, so the Paste into Word depends on nothing else
                // changing the clipboard in between.
                copyRange.Copy(Type.Missing);
                range.Select();
                range.Paste();

                // Word collections are 1-based; this takes the first table in the target range,
                // which is expected to be the one just pasted.
                Word.Table newTable = range.Tables[1];
                newTable.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);

            }
            catch (Exception e)
            {
                try
                {
                    // Second attempt: the same steps as above after a pause.
                    Thread.Sleep(1000);                 //가끔씩 copy & paste 굷작동으로 한번더 실행한다.

                    sheet.Unprotect(lockPassword);

                    if (drawTable)
                    {
                        Thread.Sleep(1000);                 //에러 방지용.
                        string cellStart = string.Format("{0}{1}", colStart, rowStart);
                        string cellEnd = string.Format("{0}{1}", colEnd, rowEnd);

                        sheet.Range[cellStart, cellEnd].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;

                    }
                    Excel.Range copyRange = sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[rowEnd, colEnd]];


                    copyRange.Copy(Type.Missing);
                    range.Select();                     //객체 명시가 없는 경우 실패하여 no exc에러로 판정
                    range.Paste();

                    Word.Table newTable = range.Tables[1];
                    newTable.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
                }
                catch (Exception e2)
                {
                    try
                    {
                        // Third and last attempt; any exception from it ends in LogError below.
                        Thread.Sleep(1000);                 //가끔씩 copy & paste 굷작동으로 한번더 실행한다.

                        sheet.Unprotect(lockPassword);

                        if (drawTable)
                        {
                            Thread.Sleep(1000);                 //에러 방지용.
                            string cellStart = string.Format("{0}{1}", colStart, rowStart);
                            string cellEnd = string.Format("{0}{1}", colEnd, rowEnd);

                            sheet.Range[cellStart, cellEnd].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;

                        }


                        Excel.Range copyRange = sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[rowEnd, colEnd]];


                        copyRange.Copy(Type.Missing);
                        range.Select();                     //객체 명시가 없는 경우 실패하여 no exc에러로 판정
                        range.Paste();

                        Word.Table newTable = range.Tables[1];
                        newTable.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
                    }
                    catch (Exception e3)
                    {
                        LogError("-----"+e3.ToString());

                    } 
                }
            }
        } //CopyExcelTable

        //---------------------------------------
        // word bookmark to range
        //---------------------------------------
        public Word.Range GetBookMarkRange(string bookmark, bool bAlert = true)
        {
            // A missing bookmark is logged, shown when bAlert, and returns null.
            if (WordDoc.Bookmarks.Exists(bookmark) == false)
            {
                LogError("Bookmark not found : " + bookmark);
                if (bAlert)
                {
                    mainWnd.BkMessageBox("Bookmark not found : " + bookmark, "Bookmark", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                return null;
            }

            return WordDoc.Bookmarks[bookmark].Range;
        }

        /// <summary>
        /// Deletes the whole line where the bookmark starts, not just the bookmarked text; a
        /// missing bookmark is logged without a message box and nothing is deleted.
        /// </summary>
        public void DeleteBookmark(string bookmark)
        {
            object missing = Type.Missing;
            object wdLine = Word.WdUnits.wdLine;
            object wdCharacter = Word.WdUnits.wdCharacter;
            object wdExtend = Word.WdMovementType.wdExtend;
            object wdCountOne = 1;

            Word.Range curRange = GetBookMarkRange(bookmark, false);

            if (curRange != null)
            {
                // Working through the Selection is needed because HomeKey and MoveDown are
                // Selection methods, not Range methods.
                curRange.Select();
                Word.Selection curSelection = WordApp.Selection;
                // Moving to the start of the line first means the extension below covers the full
                // line, whatever column the bookmark begins in.
                curSelection.HomeKey(ref wdLine, ref missing);
                curSelection.MoveDown(ref wdLine, ref wdCountOne, ref wdExtend);   // start to next line head
                curSelection.Delete(ref wdCharacter, ref missing); // delete
            }
        }

        //----------------------------
        // restore Radio screen picture
        //-------------------------------
        public int PastePictureInDirectory(string dirPath, int imgIdx, string BookMark, int height = 200, bool bAlert = true)
        {
            DirectoryInfo dInfo = new DirectoryInfo(dirPath);

            foreach (FileInfo fInfo in dInfo.GetFiles())
            {
                if (fInfo.Name == "Thumbs.db") continue;

                string pic_path = dirPath + "\\" + fInfo.Name;
                LogDebug("Picture path : " + pic_path);

                Word.Range curRange = GetBookMarkRange(BookMark + imgIdx.ToString(), bAlert);

                // A missing bookmark stops at once with -1; pictures already placed stay in the
                // document.
                if (curRange == null) return -1;

                Word.InlineShape curInlineShape = curRange.InlineShapes.AddPicture(pic_path);
                curInlineShape.Height = height;

                imgIdx++;
            }

            return imgIdx;
        }

        /// <summary>
        /// Fills at most the bookmarks from imgIdxStart to imgIdxEnd, always alerting on a missing
        /// one and leaving picture sizes as inserted. Example: start 1, end 2 and three files fill
        /// PIC1 and PIC2, then break and return 2; with a single file the index is still
        /// incremented, so it also returns 2.
        /// </summary>
        public int PastePictureInDirectory(string dirPath, int imgIdxStart, int imgIdxEnd, string BookMark)
        {
            int imgIdx = imgIdxStart;

            DirectoryInfo dInfo = new DirectoryInfo(dirPath);

            foreach (FileInfo fInfo in dInfo.GetFiles())
            {
                if (fInfo.Name == "Thumbs.db") continue;

                string pic_path = dirPath + "\\" + fInfo.Name;
                LogDebug("Picture path : " + pic_path);

                Word.Range curRange = GetBookMarkRange(BookMark + imgIdx.ToString(), true);

                if (curRange == null) return -1;

                Word.InlineShape curInlineShape = curRange.InlineShapes.AddPicture(pic_path);
                if (imgIdx >= imgIdxEnd) break;
                imgIdx++;
            }

            return imgIdx;
        }

        //---------------------------------------
        // excel FindMaxValue Row
        //---------------------------------------
        public void FindMaxRow(Excel._Worksheet sheet, string col,int startRow, int endRow, ref double MaxValue, ref int MaxRow)
        {
            for(int i=startRow;i<endRow;i++)
            {
                if (sheet.Cells[i, col].Value != null)
                {
                    double value = sheet.Cells[i, col].Value;

                    if (value > MaxValue)
                    {
                        MaxValue = value;
                        MaxRow = i;
                    }
                }
            }
        }


        //---------------------------------------
        // excel cell data to string
        //---------------------------------------
        public  string GetExcelCellData(Excel._Worksheet sheet, int Row, string Col)
        {
            Excel.Range Cell = sheet.Cells[Row, Col];
            
            // Value2 returns raw values: numbers as double and text as string, with no cell
            // formatting applied.
            if (Cell.Value2 == null)
            {
                return string.Empty;
            }

            if (Cell.Value2.GetType() == typeof(double))
            {
                return Cell.Value2.ToString();
            }
            else
            {
                return (string)Cell.Value2;
            }
        }

        public void UpdateIndex(Word.TableOfContents toc)
        {
            // Updating first fills the table so its range holds the entries that are formatted
            // below.
            toc.Update();

            try
            {
                // Every entry is set to 11-point, non-bold Times New Roman with no space after
                // paragraphs.
                Word.Range rg = toc.Range;
                rg.Font.Size = 11;
                rg.Font.Bold = 0;
                rg.Font.Name = "Times New Roman";
                rg.Paragraphs.SpaceAfter = 0;
            }
            catch (Exception)
            {
                // A failed formatting pass is retried once with the same settings; a second
                // failure propagates to the caller.
                Word.Range rg = toc.Range;
                rg.Font.Size = 11;
                rg.Font.Bold = 0;
                rg.Font.Name = "Times New Roman";
                rg.Paragraphs.SpaceAfter = 0;
            }
            // A second update refreshes the entries after formatting.
            toc.Update();
        }


        //---------------------------------------
        // excel cell data to string
        //---------------------------------------
        protected string GetCellString(Excel._Worksheet sheet, int Row, string Col )
        {
            Excel.Range Cell = sheet.Cells[Row, Col];
            
            if (Cell.Value2 == null)
            {
                LogDebug("NULL");
                return string.Empty;
            }

            if (Cell.Value2.GetType() == typeof(double))
            {
                if ((Cell.Value2 % 10) == (int)(Cell.Value2 % 10))
                    return string.Format("{0:# ##0.#}", (float)Cell.Value2);
                else if ((Cell.Value2 % 100) == (int)(Cell.Value2 % 100))
                    return string.Format("{0:# ##0.##}", (float)Cell.Value2);
                else if ((Cell.Value2 % 1000) == (int)(Cell.Value2 % 1000))
                    return string.Format("{0:# ##0.###}", (float)Cell.Value2);
                else
                    return string.Format("{0:0.00#}", (float)Cell.Value2);
            }
            else
            {
                return (string)Cell.Value2;
            }
        }

        /// <summary>
        /// Numbers always get at least two and at most three decimals, e.g. 1.2 becomes "1.20" and
        /// 1.2345 becomes "1.235"; text cells are returned as they are.
        /// </summary>
        protected string GetCellString_UnderPoint2(Excel._Worksheet sheet, int Row, string Col)
        {
            Excel.Range Cell = sheet.Cells[Row, Col];

            if (Cell.Value2 == null)
            {
                LogDebug("NULL");
                return string.Empty;
            }

            if (Cell.Value2.GetType() == typeof(double))
            {
                return string.Format("{0:0.00#}", (float)Cell.Value2);
            }
            else
            {
                return (string)Cell.Value2;
            }
        }

        /// <summary>
        /// Adds 0.5 and truncates, so 2.5 becomes "3" and 2.4 becomes "2"; text cells are returned
        /// unchanged.
        /// </summary>
        protected string GetCellIntTypeString(Excel._Worksheet sheet, int Row, string Col)
        {
            Excel.Range Cell = sheet.Cells[Row, Col];

            if (Cell.Value2 == null)
            {
                LogDebug("NULL");
                return string.Empty;
            }

            if (Cell.Value2.GetType() == typeof(double))
            {
                return string.Format("{0}",(int)(Cell.Value2+0.5));
            }
            else
            {
                return (string)Cell.Value2;
            }
        }

        protected string GetCellString(Excel._Worksheet sheet, int Row, string Col, int subPoint)
        {
            Excel.Range Cell = sheet.Cells[Row, Col];

            if (Cell.Value2 == null)
            {
                LogDebug("NULL");
                return string.Empty;
            }

            if (Cell.Value2.GetType() == typeof(double))
            {
                // subPoint 0 drops a zero fraction, 1 to 4 give that many fixed decimals, any
                // other subPoint four; a text cell returns its text.
                if (subPoint == 0 )   //consideration : matching rule on rule value.
                    return string.Format("{0:# ##0.#}", (float)Cell.Value2);
                else if (subPoint == 1)
                    return string.Format("{0:# ##0.0}", (float)Cell.Value2);
                else if (subPoint == 2)
                    return string.Format("{0:# ##0.00}", (float)Cell.Value2);
                else if (subPoint == 3)
                    return string.Format("{0:# ##0.000}", (float)Cell.Value2);
                else if(subPoint == 4)
                    return string.Format("{0:# ##0.0000}", (float)Cell.Value2);
            }else
            {
                return (string)Cell.Value2;
            }

            return string.Format("{0:# ##0.0000}", (float)Cell.Value2);
        }

        /// <summary>
        /// subPoint 1 to 6 gives that many fixed decimals; 0 and every other value fall to six,
        /// e.g. 2.4 with subPoint 3 gives "2.400".
        /// </summary>
        protected string GetCellFreq(Excel._Worksheet sheet, int Row, string Col, int subPoint)
        {
            Excel.Range Cell = sheet.Cells[Row, Col];

            if (Cell.Value2 == null)
            {
                LogDebug("NULL");
                return string.Empty;
            }

            if (Cell.Value2.GetType() == typeof(double))
            {
                if (subPoint == 1)
                    return string.Format("{0:# ##0.0}", (float)Cell.Value2);
                else if (subPoint == 2)
                    return string.Format("{0:# ##0.00}", (float)Cell.Value2);
                else if (subPoint == 3)
                    return string.Format("{0:# ##0.000}", (float)Cell.Value2);
                else if (subPoint == 4)
                    return string.Format("{0:# ##0.0000}", (float)Cell.Value2);
                else if (subPoint == 5)
                    return string.Format("{0:# ##0.00000}", (float)Cell.Value2);
                else if (subPoint == 6)
                    return string.Format("{0:# ##0.000000}", (float)Cell.Value2);

                else
                    return string.Format("{0:# ##0.000000}", (float)Cell.Value2);
            }
            else
            {
                return (string)Cell.Value2;
            }
        }



        //---------------------------------------
        // excel cell data to double
        //---------------------------------------
        protected double GetCellData(Excel._Worksheet sheet, int Row, string Col)
        {
            Excel.Range Cell = sheet.Cells[Row, Col];
            
            if (Cell.Value2 == null)
            {
                LogDebug("NULL");
                return -9999;
            }

            if (Cell.Value2.GetType() == typeof(double))
            {
                return Cell.Value2;
            }
            else
            {
                return -9999;
            }
        }

        //-----------------------------
        // apply subscript
        //-----------------------------
        protected void SetSubscript(Word.Table table, int iCol, int iRow, string contents, int length)
        {
            Word.Paragraph para;
            para = table.Cell(iRow, iCol).Range.Paragraphs[1];
            Word.Range range = para.Range;
            
            if (range.Text.Contains(contents))
            {
                // Start is moved first and End is computed from the new Start, so this order
                // matters.
                range.Start = range.Start + range.Text.IndexOf(contents);
                range.End = range.Start + length;
                range.Font.Subscript = 1;
            }
        }

        //-----------------------------
        // message log display
        //-----------------------------
        public void Log(string msg)
        {
            mainWnd.LogDebug(msg);

            Console.WriteLine(msg);

            LogToFile(msg);
        }

        public void LogTitle(string msg)
        {
            // Titles go to the window's title log as well as the console in green and the log
            // file.
            mainWnd.LogTitle(msg);

            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine(msg);
            Console.ResetColor();

            LogToFile(msg);
        }

        public void LogDebug(string msg)
        {
            // Debug lines go to the window and the file; on the console they are gray.
            mainWnd.LogDebug(msg);

            Console.ForegroundColor = ConsoleColor.Gray;
            Console.WriteLine(msg);

            LogToFile(msg);
        }

        /// <summary>
        /// Warnings reach only the console and the file, not the main window.
        /// </summary>
        public void LogWarning(string msg)
        {

            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine(msg);
            Console.ResetColor();

            LogToFile(msg);
        }

        /// <summary>
        /// Errors are shown through the window's debug log, in red on the console and in the file.
        /// </summary>
        public void LogError(string msg)
        {
            mainWnd.LogDebug(msg);

            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(msg);
            Console.ResetColor();

            LogToFile(msg);
        }




        /// <summary>
        /// Every call opens the file at mainWnd.DebugLogPath, appends one timestamped line and
        /// closes it; AppendAllText creates the file if it does not yet exist.
        /// </summary>
        public void LogToFile(string logText)
        {
            // The HH format is a 24-hour clock, so entries sort in the order they were written.
            File.AppendAllText(mainWnd.DebugLogPath,
                DateTime.Now.ToString("[yyyy/MM/dd HH:mm:ss:fff] ") + logText + Environment.NewLine);
            

        }

        /// <summary>
        /// Looks up the named ActiveX control among the sheet's OLE objects and returns its Value,
        /// or false if the control has no object.
        /// </summary>
        public static bool GetOptionValue(Excel._Worksheet worksheet, string optionButtonName)
        {
            Excel.OLEObjects oleObjects = worksheet.OLEObjects();
            bool retValue = false;
            if (oleObjects.Item(optionButtonName).Object != null)
            {
                retValue = oleObjects.Item(optionButtonName).Object.Value();
            }
            return retValue;
        }
        /// <summary>
        /// Checks every shape on the sheet against the name; if several match, the last one decides
        /// the result, and no match returns false.
        /// </summary>
        public static bool GetCheckboxValue(Excel._Worksheet worksheet, string checkBoxName)
        {
            bool retValue = false;
            foreach (Excel.Shape shape in worksheet.Shapes)
            {
                if (shape.Name == checkBoxName)
                {
                    retValue = DetermineIfCheckboxIsChecked(shape.OLEFormat.Object.Value);
                }
            }


            return retValue;
        }
  
        /// <summary>
        /// Any positive control value counts as checked; zero or a negative value counts as
        /// unchecked.
        /// </summary>
        public static bool DetermineIfCheckboxIsChecked(double value)
        {
            bool isChecked = false;
            if (value > 0)
            {
                isChecked = true;
            }
            else
            {
                isChecked = false;
            }

            return isChecked;
        }

        /// <summary>
        /// Releases one reference to the COM object when it is not null and rethrows any failure;
        /// the finally block forces a garbage collection either way.
        /// </summary>
        private static void ReleaseComObject(object obj)
        {
            try
            {
                if (obj != null)
                {
                    Marshal.ReleaseComObject(obj);
                    obj = null;
                }
            }
            catch (Exception ex)
            {
                obj = null;
                throw ex;
            }
            finally
            {
                GC.Collect();
            }
        }
    }
}
