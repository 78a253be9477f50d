/*
 * Builds a Word report out of an Excel workbook. It opens the workbook and a header/footer Word
 * document, then reads the option buttons on the "Basic Information" sheet to choose FCC, IC or
 * combined templates and to decide whether chapter 7 is included. It then appends the cover, the
 * index and the chapters, and for chapter 2 it copies table blocks from the "WLAN 5G_radiated"
 * sheet into named bookmarks. State passes through fields, so order matters: CertiStandard must
 * set the flags before any template name is built, and AddCH2 must fill the worst-case arrays
 * before the CH2_* section fillers read them. GetRadiatedTable2 hides low-interest rows and finds
 * where each table ends, and each Excel-to-Word copy runs inside a loop that retries up to five
 * times.
 */
using System;
using System.Linq;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using System.Windows;
using System.Threading;

namespace RadioFCCReportMaker
{
	partial class FCC_WLAN5G_SISO : ReportBase
	{
		/// <summary>
		/// Path settings handed to MakeReport, kept for the duration of a report run together with
		/// rowConf.
		/// </summary>
		RTapRadioReport.PathInfo pathInfo;
		RTapRadioReport.RowConf rowConf;
		MainWindow mainWnd;

		/// <summary>
		/// Worksheet path copied from conf in MakeReport; both close calls pass it with "Temp"
		/// appended.
		/// </summary>
		string ExcelSource;
		/// <summary>
		/// Standard flags filled by CertiStandard; the template-name methods test them FCC first,
		/// then IC, then combined, so they must be set before either name method runs.
		/// </summary>
		bool checkStandardFcc = false;
		bool checkStandardIc = false;
		bool checkStandardFccIc = false;
		bool checkApplicantTrue = false;
		bool checkModelTrue = false;
		/// <summary>
		/// Set from the "obAcTrue" button; MakeReportBody adds chapter 7 only when it is true.
		/// </summary>
		bool checkAcSel = false;
		bool checkCarAudio = false;
		string MaxChannel;

        /// <summary>
        /// Worst-case mode per chapter 2 section, index 0 to 3 for A, HT20, HT40 and HT80; AddCH2
        /// fills it before the section fillers read it, and CH2_A reads only the data rate array.
        /// </summary>
        string[] WorstCaseMode = new string[4];

        /// <summary>
        /// Worst-case data rate per section, in the same index order and filled by the same loop in
        /// AddCH2.
        /// </summary>
        string[] WorstCaseDataRate = new string[4];

		public FCC_WLAN5G_SISO(MainWindow wnd) : base(wnd)
		{
			// The window also goes to the base constructor; this copy is kept for this class.
			mainWnd = wnd;
		}

		/// <summary>
		/// Make New FCC Report.
		/// </summary>
		/// <param name="conf">PathInfo</param>
		/// <param name="rowConf">orderInfoFromQPST</param>
		/// <returns>Success or Fail</returns>
		public bool MakeReport(RTapRadioReport.PathInfo conf, RTapRadioReport.RowConf rowConf)
		{
			bool ret = true;
			
			pathInfo		= conf;
			this.rowConf	= rowConf;
			
			// WordTemplateFolder is inherited; every template name built later is resolved against
			// this folder.
			WordTemplateFolder = conf.TemplatePath;
			ExcelSource = conf.WorksheetPath;
			// Excel is opened first; if it fails, the method returns before Word is touched, so
			// there is nothing to close.
			ret = OpenExcel(ExcelSource);
			if (!ret)
			{
				return ret;
			}
	
			// The header/footer document becomes the Word document that cover and chapters are
			// appended to; if it cannot be opened, the workbook already opened is closed before
			// returning false.
			ret = OpenWord(WordTemplateFolder + "\\HeaderFooter.doc");
			if (!ret)
			{
				CloseExcel(ExcelSource + "Temp");
				return ret;
			}

			// Because &= always evaluates its right side, both close calls still run when the body
			// returns false; the result is true only if the body and both closes succeed.
			ret &= MakeReportBody();

			ret &= CloseExcel(ExcelSource + "Temp");
			ret &= CloseWord(conf.WordOutputFile);
			return ret;
		}


		/// <summary>
		/// Generates the name of the template for cover.
		/// </summary>
		/// <returns>Template name.</returns>
		private string GetCoverTemplateName()
		{
			// Returns an empty name when no standard flag is set; MakeReportBody calls this only
			// after CertiStandard has confirmed at least one is set. If several are set, FCC wins
			// over IC and IC over combined.
			string fileName = "";
			if (checkStandardFcc)
			{
				fileName = string.Format("Cover_FCC.doc");
			}
			else if(checkStandardIc)
			{
				fileName = string.Format("Cover_IC.doc");
			}
			else if (checkStandardFccIc)
			{
				fileName = string.Format("Cover_FCC&IC.doc");
			}
			return fileName;
		}


		/// <summary>
		/// Generates the name of the template for chapter.
		/// </summary>
		/// <returns>Template name.</returns>
		private string GetChapterTemplateName(int chapter)
		{
			// Same precedence as the cover name; for example, chapter 3 with only IC set gives
			// "CH3_IC.doc", and with only the combined option gives "CH3_FCC&IC.doc".
			string fileName = "";
			if (checkStandardFcc)
			{
				fileName = string.Format("CH{0}_FCC.doc", chapter);
			}
			else if(checkStandardIc)
			{
				fileName = string.Format("CH{0}_IC.doc", chapter);
			}
			else if (checkStandardFccIc)
			{
				fileName = string.Format("CH{0}_FCC&IC.doc", chapter);
			}
			return fileName;
		}

		public bool MakeReportBody()
		{
			bool ret = true;
			
			// Must run before anything else, since it sets the standard flags used for every
			// template name and the AC flag that gates chapter 7.
			ret = CertiStandard();
			if (!ret)
			{
				// When any option group is left unchecked, a message box is shown and nothing is
				// added to the document.
				MessageBox.Show("Basic Information 에 체크가 안된 항목이 있습니다.\n Reporting을 중단합니다.");
				return false;
			}
			// A cover failure stops the report here; later chapter failures do not stop the
			// chapters after them.
			ret &= AddChapterCover(GetCoverTemplateName());
			if (!ret)
			{
				return ret;
			}

			// The index is inserted between cover and chapters, and the returned object is kept so
			// UpdateIndex can run once every chapter is in place.
			Word.TableOfContents index = InsertIndex();
			
			// Each &= evaluates its call, so every chapter is attempted even after an earlier one
			// returns false, and ret ends false if any failed. Chapter 1 uses one fixed template
			// name for all standards.
			ret &= AddCH1("CH1.doc");
			ret &= AddCH2(GetChapterTemplateName(2));
			ret &= AddCH3(GetChapterTemplateName(3));
			ret &= AddCH4(GetChapterTemplateName(4));
			ret &= AddCH5(GetChapterTemplateName(5));
			ret &= AddCH6(GetChapterTemplateName(6));
			// Chapter 7 is added only when the AC option is true; chapter 8 follows in either
			// case.
			if (checkAcSel)
			{
				ret &= AddCH7(GetChapterTemplateName(7));
			}
			ret &= AddCH8(GetChapterTemplateName(8));

			LogTitle("Updating Word font style.");

			// Retry loop: up to five attempts, waiting nCurr * 500 ms after failures, so 0, 500,
			// 1000 and 1500 ms before attempts two to five. A fifth failure logs and throws
			// InvalidOperationException out of MakeReportBody. The copy helpers below use the same
			// loop.
			int nRetryCount = 5;
			int nCurr 		= 0;
			while (nCurr < nRetryCount)
			{
				try
				{
					Word.Range wholeStoryRange = WordDoc.Content;
					// The font is set over the whole content after all chapters are appended, so
					// pasted tables and index text are included.
					wholeStoryRange.Font.Name = "Arial";

					LogTitle("Updating Index paragraph Style.");
					UpdateIndex(index);
				}
				catch (Exception ex)
				{
					if (nCurr == nRetryCount - 1)
					{
						LogError("-----" + ex.ToString());

						string errMessage = string.Format("Updating Word font style.\n{0}", ex.ToString());
						throw new InvalidOperationException(errMessage);
					}
					else
					{
						LogWarning(ex.ToString());
						Thread.Sleep(nCurr * 500);
						nCurr++;
						continue;
					}
				}
				// Reached only when the try body completes, which ends the loop after a successful
				// attempt.
				break;
			}

			// Collapsing the first paragraph's range to its start and selecting it leaves an
			// insertion point at the top of the document rather than a selection on the last
			// pasted table.
			Word.Range startRange = WordDoc.Paragraphs[1].Range;
			object collapseStart = Word.WdCollapseDirection.wdCollapseStart;
			startRange.Collapse(ref collapseStart);
			startRange.Select();

			// The result reflects the cover and chapter calls only; the font pass either succeeds
			// or throws.
			return ret;
		}


		/// <summary>
		/// Reads eleven option buttons and checks that each of five groups (standard, applicant,
		/// model, AC, option 1) has at least one button set. Only the values needed later are
		/// stored in fields; the "false" buttons are read just for the check.
		/// </summary>
		private bool CertiStandard()
		{
			bool ret = true;
			Excel._Worksheet basicInformation = ExcelWorkbook.Sheets["Basic Information"];
			checkStandardFcc                  = GetOptionValue(basicInformation, "obStandardFcc");
			checkStandardIc                   = GetOptionValue(basicInformation, "obStandardIc");
			checkStandardFccIc                = GetOptionValue(basicInformation, "obStandardFccIc");
			checkApplicantTrue                = GetOptionValue(basicInformation, "obApplicantTrue");
			bool checkApplicantFalse          = GetOptionValue(basicInformation, "obApplicantFalse");
			checkModelTrue                    = GetOptionValue(basicInformation, "obModelTrue");
			bool checkModelFalse              = GetOptionValue(basicInformation, "obModelFalse");
			checkAcSel                        = GetOptionValue(basicInformation, "obAcTrue");
			bool checkAcUnsel                 = GetOptionValue(basicInformation, "obAcFalse");
			checkCarAudio                     = GetOptionValue(basicInformation, "obOption1True");
			bool checkCarAudioFalse           = GetOptionValue(basicInformation, "obOption1False");

			// Having both buttons of a pair set is not rejected; only a group with nothing set
			// fails. For example, neither AC button set makes the method return false.
			ret &= checkStandardFcc || checkStandardIc || checkStandardFccIc;
			ret &= checkApplicantTrue || checkApplicantFalse;
			ret &= checkModelTrue || checkModelFalse;
			ret &= checkAcSel || checkAcUnsel;
			ret &= checkCarAudio || checkCarAudioFalse;

			return ret;
		}



		/// <summary>
		/// Inserts chapter 2, then fills its mode, data-rate and radiated emission bookmarks from
		/// the "WLAN 5G_radiated" sheet, section by section.
		/// </summary>
		public override bool AddCH2(string templateName)
		{
			// If the base chapter insert returns false, no bookmark of chapter 2 is filled.
			bool ret = base.AddCH2(templateName);
			if (!ret)
			{
				return ret;
			}

			// The same sheet is read here for the title rows and passed by name to CopyExcelTable
			// for each paste.
			Excel._Worksheet sheet = ExcelWorkbook.Sheets["WLAN 5G_radiated"];

			// Worst-case mode (column C) and data rate (column H) stand in each section's title
			// row, two rows above its first table: A, HT20, HT40, HT80.
			int[] titleRows = { 26, 166, 306, 446 };
			for (int i = 0; i < titleRows.Length; i++)
			{
				WorstCaseMode[i] = GetCellString(sheet, titleRows[i], "C");
				WorstCaseDataRate[i] = GetCellString(sheet, titleRows[i], "H");
			}

			// All four section fillers run because of &=, so a missing bookmark in one section
			// does not keep the next section from being filled.
			ret &= CH2_A(sheet);
			ret &= CH2_HT20(sheet);
			ret &= CH2_HT40(sheet);
			ret &= CH2_HT80(sheet);
			return ret;
		}

		#region Link to Worksheet

		#region Set Mode & Data Rate To Word CH2.doc
		/// <summary>
		/// Fills section A in four blocks (B1, B2A, B2C, B3), each a data rate bookmark followed by
		/// tables. Each row band holds up to three column blocks, A–J, L–U and W–AF, whose scans
		/// use columns B/J/C, M/U/N and X/AF/Y for the marker, margin and detect mode. Fixed tables
		/// use fixed rows; scanned tables are copied from two rows above the scan start, the
		/// header, down to the row GetRadiatedTable2 returns.
		/// </summary>
		private bool CH2_A(Excel._Worksheet sheet)
		{
			Word.Range wordRange = null;
			int nEndRow = 1;
			
			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_A_B1_DATARATE", true);
			// A missing bookmark ends the method with false at once; bookmarks already written
			// stay written, and those after it stay unfilled.
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[0];


			/*Link Table*/
			LogDebug("Copy Table to Table CH2_A_B1_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_A_B1_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			// A fixed band, rows 28–35; passing true draws inner and outer borders on the sheet
			// range before the copy.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 28, 35, "A", "J", true);

			LogDebug("Copy Table to Table CH2_A_B1_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_A_B1_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			// Example: if B45 holds the marker, the scan returns 45 and A37:J45 is pasted. If no
			// marker is found in rows 39–57, it returns 39 and only A37:J39 is pasted.
			nEndRow = GetRadiatedTable2(sheet, 39, 58, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 37, nEndRow, "A", "J", true);

			LogDebug("Copy Table to Table CH2_A_B1_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_A_B1_TABLE_MID", true);
			if (wordRange == null)
				return false;
			// This scan first unhides the band rows that the previous scan hid, so each scan has
			// to come after the copy of the block before it.
			nEndRow = GetRadiatedTable2(sheet, 39, 59, "M", "U", "N");
			// Unhides the end row in case the scan hid it as the "Average" row of the row above, so
			// the row that closes the table is always pasted.
			sheet.Rows[nEndRow.ToString() + ":" + nEndRow.ToString()].EntireRow.Hidden = false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 37, nEndRow, "L", "U", true);

			LogDebug("Copy Table to Table CH2_A_B1_TABLE_HIGH");
			wordRange = GetBookMarkRange("CH2_A_B1_TABLE_HIGH", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 39, 58, "X", "AF", "Y");
			sheet.Rows[nEndRow.ToString() + ":" + nEndRow.ToString()].EntireRow.Hidden = false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 37, nEndRow, "W", "AF", true);

			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_A_B2A_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[0];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_A_B2A_TABLE_LOW");
			wordRange = GetBookMarkRange("CH2_A_B2A_TABLE_LOW", true);
			if (wordRange == null)
				return false;
			// B2A has no fixed low table; the scanned low table starts at the header row 71.
			nEndRow = GetRadiatedTable2(sheet, 73, 92, "B", "J", "C");
			sheet.Rows[nEndRow.ToString() + ":" + nEndRow.ToString()].EntireRow.Hidden = false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 71, nEndRow, "A", "J", true);

			LogDebug("Copy Table to Table CH2_A_B2A_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_A_B2A_TABLE_MID", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 73, 92, "M", "U", "N");
			sheet.Rows[nEndRow.ToString() + ":" + nEndRow.ToString()].EntireRow.Hidden = false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 71, nEndRow, "L", "U", true);


			LogDebug("Copy Table to Table CH2_A_B2A_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_A_B2A_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			// A fixed band, rows 62–69 in W–AF, which sits above the B2A scan band.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 62, 69, "W", "AF", true);



			LogDebug("Copy Table to Table CH2_A_B2A_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_A_B2A_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 73, 92, "X", "AF", "Y");
			sheet.Rows[nEndRow.ToString() + ":" + nEndRow.ToString()].EntireRow.Hidden = false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 71, nEndRow, "W", "AF", true);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_A_B2C_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[0];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_A_B2C_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_A_B2C_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			// From B2C on, tables are pasted without drawing borders on the sheet first.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 96, 103, "A", "J", false);

			LogDebug("Copy Table to Table CH2_A_B2C_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_A_B2C_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 107, 126, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 105, nEndRow, "A", "J", false);

			LogDebug("Copy Table to Table CH2_A_B2C_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_A_B2C_TABLE_MID", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 107, 126, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 105, nEndRow, "L", "U", false);

			LogDebug("Copy Table to Table CH2_A_B2C_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_A_B2C_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			// This fixed block spans W–AE, one column narrower than the scanned W–AF blocks, and
			// covers rows 96–99 only.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 96, 99, "W", "AE", false);

			LogDebug("Copy Table to Table CH2_A_B2C_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_A_B2C_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 107, 126, "X", "AF", "Y");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 105, nEndRow, "W", "AF", false);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_A_B3_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[0];
		

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_A_B3_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_A_B3_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 130, 135, "A", "I", false);

			LogDebug("Copy Table to Table CH2_A_B3_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_A_B3_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 143, 162, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 141, nEndRow, "A", "J", false);

			LogDebug("Copy Table to Table CH2_A_B3_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_A_B3_TABLE_MID", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 143, 162, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 141, nEndRow, "L", "U", false);

			LogDebug("Copy Table to Table CH2_A_B3_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_A_B3_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 130, 135, "W", "AE", false);

			LogDebug("Copy Table to Table CH2_A_B3_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_A_B3_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 143, 162, "X", "AF", "Y");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 141, nEndRow, "W", "AF", false);

			return true;
		}
		#endregion

		/// <summary>
		/// Same layout as section A, but each block also writes a mode bookmark and reads index 1
		/// of both arrays, which come from title row 166. The rows run from 168 to 302, and borders
		/// are drawn for B1, B2A and B2C but not for B3.
		/// </summary>
		private bool CH2_HT20(Excel._Worksheet sheet)
		{
			Word.Range wordRange = null;
			int nEndRow = 1;

			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT20_B1_MODE", true);
			if (wordRange == null)
				return false;
			// Each mode and data rate pair in this method repeats the same two values for every
			// block.
			wordRange.Text = WorstCaseMode[1];

			wordRange = GetBookMarkRange("CH2_HT20_B1_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[1];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT20_B1_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_HT20_B1_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 168, 175, "A", "J", true);

			LogDebug("Copy Table to Table CH2_HT20_B1_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_HT20_B1_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 179, 198, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 177, nEndRow, "A", "J", true);

			LogDebug("Copy Table to Table CH2_HT20_B1_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_HT20_B1_TABLE_MID", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 179, 198, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 177, nEndRow, "L", "U", true);

			LogDebug("Copy Table to Table CH2_HT20_B1_TABLE_HIGH");
			wordRange = GetBookMarkRange("CH2_HT20_B1_TABLE_HIGH", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 179, 198, "X", "AF", "Y");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 177, nEndRow, "W", "AF", true);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT20_B2A_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[1];

			wordRange = GetBookMarkRange("CH2_HT20_B2A_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[1];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT20_B2A_TABLE_LOW");
			wordRange = GetBookMarkRange("CH2_HT20_B2A_TABLE_LOW", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 213, 232, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 211, nEndRow, "A", "J", true);

			LogDebug("Copy Table to Table CH2_HT20_B2A_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_HT20_B2A_TABLE_MID", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 213, 232, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 211, nEndRow, "L", "U", true);

			LogDebug("Copy Table to Table CH2_HT20_B2A_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_HT20_B2A_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			// A fixed band, rows 202–209 in W–AF, above the B2A scan band that starts at 213.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 202, 209, "W", "AF", true);

			LogDebug("Copy Table to Table CH2_HT20_B2A_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_HT20_B2A_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 213, 232, "X", "AF", "Y");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 211, nEndRow, "W", "AF", true);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT20_B2C_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[1];

			wordRange = GetBookMarkRange("CH2_HT20_B2C_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[1];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_HT20_B2C_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 236, 243, "A", "J", true);

			LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_HT20_B2C_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 247, 266, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 245, nEndRow, "A", "J", true);

			LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_HT20_B2C_TABLE_MID", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 247, 266, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 245, nEndRow, "L", "U", true);

			LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_HT20_B2C_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			// A fixed four-row band, 236–239, in W–AE.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 236, 239, "W", "AE", true);

			LogDebug("Copy Table to Table CH2_HT20_B2C_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_HT20_B2C_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 247, 266, "X", "AF", "Y");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 245, nEndRow, "W", "AF", true);


			
			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT20_B3_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[1];

			wordRange = GetBookMarkRange("CH2_HT20_B3_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[1];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_HT20_B3_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 270, 275, "A", "I", false);

			LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_HT20_B3_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 283, 302, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 281, nEndRow, "A", "J", false);

			LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_HT20_B3_TABLE_MID", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 283, 302, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 281, nEndRow, "L", "U", false);
			
			LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_HT20_B3_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 270, 275, "W", "AE", false);

			LogDebug("Copy Table to Table CH2_HT20_B3_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_HT20_B3_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 283, 302, "X", "AF", "Y");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 281, nEndRow, "W", "AF", false);

			return true;
		}		
		
		/// <summary>
		/// Fills the HT40 section from index 2 of both arrays (title row 306) with no borders. B1,
		/// B2A and B3 use two column blocks, A–J and L–U, and their HIGH bookmarks take the L–U
		/// block; B2C uses all three column blocks.
		/// </summary>
		private bool CH2_HT40(Excel._Worksheet sheet)
		{
			Word.Range wordRange = null;
			int nEndRow = 1;

			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT40_B1_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[2];

			wordRange = GetBookMarkRange("CH2_HT40_B1_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[2];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT40_B1_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_HT40_B1_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 308, 315, "A", "J", false);

			LogDebug("Copy Table to Table CH2_HT40_B1_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_HT40_B1_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 319, 338, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 317, nEndRow, "A", "J", false);

			LogDebug("Copy Table to Table CH2_HT40_B1_TABLE_HIGH");
			wordRange = GetBookMarkRange("CH2_HT40_B1_TABLE_HIGH", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 319, 338, "M", "U", "N");
			// The HIGH bookmark receives the L–U block scanned on columns M, U and N.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 317, nEndRow, "L", "U", false);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT40_B2A_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[2];

			wordRange = GetBookMarkRange("CH2_HT40_B2A_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[2];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT40_B2A_TABLE_LOW");
			wordRange = GetBookMarkRange("CH2_HT40_B2A_TABLE_LOW", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 353, 372, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 351, nEndRow, "A", "J", false);

			LogDebug("Copy Table to Table CH2_HT40_B2A_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_HT40_B2A_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			// A fixed band, rows 342–349 in L–U, pasted above the scanned L–U table of the same
			// block.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 342, 349, "L", "U", false);

			LogDebug("Copy Table to Table CH2_HT40_B2A_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_HT40_B2A_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 353, 372, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 351, nEndRow, "L", "U", false);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT40_B2C_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[2];

			wordRange = GetBookMarkRange("CH2_HT40_B2C_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[2];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_HT40_B2C_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			// B2C is the only HT40 block laid out like the other sections, with fixed and scanned
			// tables across all three column blocks.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 376, 383, "A", "J", false);

			LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_HT40_B2C_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 387, 406, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 385, nEndRow, "A", "J", false);

			LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_MID");
			wordRange = GetBookMarkRange("CH2_HT40_B2C_TABLE_MID", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 387, 406, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 385, nEndRow, "L", "U", false);

			LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_HT40_B2C_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 376, 379, "W", "AE", false);

			LogDebug("Copy Table to Table CH2_HT40_B2C_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_HT40_B2C_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 387, 406, "X", "AF", "Y");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 385, nEndRow, "W", "AF", false);
			


			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT40_B3_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[2];

			wordRange = GetBookMarkRange("CH2_HT40_B3_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[2];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT40_B3_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_HT40_B3_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 410, 415, "A", "I", false);

			LogDebug("Copy Table to Table CH2_HT40_B3_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_HT40_B3_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 423, 442, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 421, nEndRow, "A", "J", false);

			LogDebug("Copy Table to Table CH2_HT40_B3_TABLE_HIGH1");
			wordRange = GetBookMarkRange("CH2_HT40_B3_TABLE_HIGH1", true);
			if (wordRange == null)
				return false;
			// This fixed block spans L–T, one column narrower than the scanned L–U table below it.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 410, 415, "L", "T", false);

			LogDebug("Copy Table to Table CH2_HT40_B3_TABLE_HIGH2");
			wordRange = GetBookMarkRange("CH2_HT40_B3_TABLE_HIGH2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 423, 442, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 421, nEndRow, "L", "U", false);
			
			return true;
		}


		private bool CH2_HT80(Excel._Worksheet sheet)
		{
			Word.Range wordRange = null;
			int nEndRow = 1;

			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT80_B1_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[3];

			wordRange = GetBookMarkRange("CH2_HT80_B1_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[3];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT80_B1_TABLE_MID1");
			wordRange = GetBookMarkRange("CH2_HT80_B1_TABLE_MID1", true);
			if (wordRange == null)
				return false;
			// Rows 448–455 in A–I; B2A reuses these rows in L–U.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 448, 455, "A", "I", false);

			LogDebug("Copy Table to Table CH2_HT80_B1_TABLE_MID2");
			wordRange = GetBookMarkRange("CH2_HT80_B1_TABLE_MID2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 459, 478, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 457, nEndRow, "A", "J", false);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT80_B2A_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[3];

			wordRange = GetBookMarkRange("CH2_HT80_B2A_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[3];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT80_B2A_TABLE_MID1");
			wordRange = GetBookMarkRange("CH2_HT80_B2A_TABLE_MID1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 448, 455, "L", "U", false);

			LogDebug("Copy Table to Table CH2_HT80_B2A_TABLE_MID2");
			wordRange = GetBookMarkRange("CH2_HT80_B2A_TABLE_MID2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 459, 478, "M", "U", "N");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 457, nEndRow, "L", "U", false);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT80_B2C_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[3];

			wordRange = GetBookMarkRange("CH2_HT80_B2C_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[3];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT80_B2C_TABLE_LOW1");
			wordRange = GetBookMarkRange("CH2_HT80_B2C_TABLE_LOW1", true);
			if (wordRange == null)
				return false;
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 482, 489, "A", "J", false);

			LogDebug("Copy Table to Table CH2_HT80_B2C_TABLE_LOW2");
			wordRange = GetBookMarkRange("CH2_HT80_B2C_TABLE_LOW2", true);
			if (wordRange == null)
				return false;
			nEndRow = GetRadiatedTable2(sheet, 493, 512, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 491, nEndRow, "A", "J", false);



			/*Link Mode and Data Rate*/
			wordRange = GetBookMarkRange("CH2_HT80_B3_MODE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseMode[3];

			wordRange = GetBookMarkRange("CH2_HT80_B3_DATARATE", true);
			if (wordRange == null)
				return false;
			wordRange.Text = WorstCaseDataRate[3];

			/*Link Table*/
			LogDebug("Copy Table to Table CH2_HT80_B3_TABLE_MID1");
			wordRange = GetBookMarkRange("CH2_HT80_B3_TABLE_MID1", true);
			if (wordRange == null)
				return false;
			// The B3 fixed table is ten rows, 516–525, longer than the fixed tables of the other
			// blocks.
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 516, 525, "A", "I", false);

			LogDebug("Copy Table to Table CH2_HT80_B3_TABLE_MID2");
			wordRange = GetBookMarkRange("CH2_HT80_B3_TABLE_MID2", true);
			if (wordRange == null)
				return false;
			// The B3 scan band starts at 537, and the table is copied from its header row 535.
			nEndRow = GetRadiatedTable2(sheet, 537, 556, "B", "J", "C");
			CopyExcelTable(wordRange, "WLAN 5G_radiated", 535, nEndRow, "A", "J", false);

			return true;
		}
		#endregion

		#region Get Rows
		/// <summary>
		/// Walks rows nStartRow to nEndRow − 1 of one column block, hiding rows by margin, and
		/// returns the first row whose NotDetectedCol cell holds exactly "Not\nDetected", or
		/// nStartRow if none does. The nEndRow parameter is an exclusive scan bound, separate from
		/// the row returned. Callers paste from two rows above nStartRow to the returned row.
		/// </summary>
		private int GetRadiatedTable2(Excel._Worksheet sheet, int nStartRow, int nEndRow, string NotDetectedCol, string MarginCol, string DetectModeCol)
		{
			int nRetRow = nStartRow;
			// Rows an earlier column block hid are shown again, since hiding works on entire
			// sheet rows.
			sheet.Rows[nStartRow.ToString() + ":" + (nEndRow - 1).ToString()].EntireRow.Hidden = false;
			for (int k = nStartRow; k < nEndRow; k++)
			{
				// An empty cell in NotDetectedCol is skipped. This only reads NotDetectedCol; the
				// margin test below is skipped for the row that ends the scan.
				if (sheet.Cells[k, NotDetectedCol].Value != null && sheet.Cells[k, NotDetectedCol].Value.GetType() == typeof(string))
				{
					// The match is exact, with a line break between the words; the text with a
					// space instead does not end the scan.
					if (sheet.Cells[k, NotDetectedCol].Value == "Not\nDetected")
					{
						// The marker row ends the scan before its own margin check, so it is never
						// hidden here, and rows below it keep the state set by the initial unhide.
						nRetRow = k;
						break;
					}
				}

				// An empty margin cell, such as a blank or spacer row, leaves the row visible.
				if (sheet.Cells[k, MarginCol].Value2 == null)
					continue;

				// Value2 is converted to double, so a non-empty margin cell must hold a number.
				double valMargin = sheet.Cells[k, MarginCol].Value2;

				// Margin이 20 이상일 경우 Row숨김
				if (valMargin >= 20.0)
				{
					// Example: a margin of 25.3 in row 41 hides row 41, and if the detect-mode
					// cell of row 42 reads "Average", row 42 is hidden as well; a margin of 19.9
					// leaves row 41 visible.
					sheet.Rows[k.ToString() + ":" + k.ToString()].EntireRow.Hidden = true;

					// Average값이면 Average로 인한 Row도 숨김
					if (sheet.Cells[k + 1, DetectModeCol].Value == "Average")
					{
						// The row below can fall on or past the scan bound, outside the range this
						// call unhid at the start, so it may stay hidden into the next block.
						sheet.Rows[(k + 1).ToString() + ":" + (k + 1).ToString()].EntireRow.Hidden = true;
					}
				}

			}
			// Callers use this as the last row of the copied range, so the marker row itself is
			// always part of the pasted table.
			return nRetRow;
		}
		#endregion


		#region Excel Table Copy Function
		/// <summary>
		/// Copies one sheet range into Word after optional inner borders and a fixed column width,
		/// and pastes at the given range. The whole sequence is repeated on each retry.
		/// </summary>
		private void CopyExcelTable(Word.Range range, string sheetName, int rowStart, int nEndRow, string colStart, string colEnd, double cellWidth, bool drawTable)
		{
			Excel._Worksheet sheet = ExcelWorkbook.Sheets[sheetName];
			int nRetryCount = 5;
			int nCurr = 0;
			while (nCurr < nRetryCount)
			{
				try
				{
					// The sheet is unprotected before any change, since Excel rejects border and
					// width changes on a protected sheet.
					sheet.Unprotect("300328");
					if (drawTable)
					{
						Thread.Sleep(1000);
						string startName = string.Format("{0}{1}", colStart, rowStart);
						string endName = string.Format("{0}{1}", colEnd, nEndRow);
						sheet.Range[startName, endName].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
					}

					// Column width is set on whole sheet columns, so it also changes every other
					// block that shares colStart to colEnd.
					sheet.Columns[colStart + ":" + colEnd].ColumnWidth = cellWidth;

					Excel.Range datatable = sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[nEndRow, colEnd]];
					// Copy places the range on the clipboard, and the Word paste below reads it;
					// nothing else may use the clipboard between the two calls.
					datatable.Copy(Missing.Value);

					range.Select();
					range.Paste();
				}
				catch (Exception ex)
				{
					if (nCurr == nRetryCount - 1)
					{
						LogError("-----" + ex.ToString());

						string errMessage = string.Format("CopyExcelTable Operation Error.\n" +
							"CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, " +
							"string colStart, string colEnd, double cellWidth, bool drawTable)");
						throw new InvalidOperationException(errMessage);
					}
					else
					{
						LogWarning(ex.ToString());
						Thread.Sleep(nCurr * 500);
						nCurr++;
						continue;
					}
				}
				break;
			}
		}

		/// <summary>
		/// The overload used by every chapter 2 table: no width change, optional inner and outer
		/// borders, and after the paste the first table in the range is fitted to the page width.
		/// </summary>
		private void CopyExcelTable(Word.Range range, string sheetName, int rowStart, int nEndRow, string colStart, string colEnd, bool bBorder)
		{
			Excel._Worksheet sheet = ExcelWorkbook.Sheets[sheetName];
			int nRetryCount = 5;
			int nCurr = 0;
			while (nCurr < nRetryCount)
			{
				try
				{
					sheet.Unprotect("300328");
					if (bBorder)
					{
						Thread.Sleep(1000);
						string startName = string.Format("{0}{1}", colStart, rowStart);
						string endName = string.Format("{0}{1}", colEnd, nEndRow);
						sheet.Range[startName, endName].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
						// BorderAround2 adds the outer frame after the inner lines are set, so the
						// pasted table is boxed on all sides.
						sheet.Range[startName, endName].BorderAround2();
					}

					Excel.Range datatable = sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[nEndRow, colEnd]];
					datatable.Copy(Missing.Value);

					range.Select();
					range.Paste();
					// Tables[1] is the first table inside the target range after the paste; if the
					// paste produced no table, this throws and the attempt is retried.
					Word.Table tbl = range.Tables[1];
					tbl.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
				}
				catch (Exception ex)
				{
					if (nCurr == nRetryCount - 1)
					{
						LogError("-----" + ex.ToString());

						string errMessage = string.Format("CopyExcelTable Operation Error.\n" +
							"CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, " +
							"string colStart, string colEnd, double cellWidth, bool drawTable)");
						throw new InvalidOperationException(errMessage);
					}
					else
					{
						LogWarning(ex.ToString());
						Thread.Sleep(nCurr * 500);
						nCurr++;
						continue;
					}
				}
				break;
			}
		}

		/// <summary>
		/// Like the width overload, but it also sets every row of rowStart to nEndRow to cellHeight
		/// before copying.
		/// </summary>
		private void CopyExcelTable(Word.Range range, string sheetName, int rowStart, int nEndRow, string colStart, string colEnd, double cellWidth, double cellHeight, bool drawTable)
		{
			Excel._Worksheet sheet = ExcelWorkbook.Sheets[sheetName];
			int nRetryCount = 5;
			int nCurr = 0;
			while (nCurr < nRetryCount)
			{
				try
				{
					sheet.Unprotect("300328");
					if (drawTable)
					{
						Thread.Sleep(1000);
						string startName = string.Format("{0}{1}", colStart, rowStart);
						string endName = string.Format("{0}{1}", colEnd, nEndRow);
						sheet.Range[startName, endName].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
					}

					sheet.Columns[colStart + ":" + colEnd].ColumnWidth = cellWidth;
					// The row address is built as "rowStart:nEndRow", for example "10:20", and
					// covers entire sheet rows.
					sheet.Rows[rowStart + ":" + nEndRow].EntireRow.RowHeight = cellHeight;

					Excel.Range datatable = sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[nEndRow, colEnd]];
					datatable.Copy(Missing.Value);

					range.Select();
					range.Paste();
				}
				catch (Exception ex)
				{
					if (nCurr == nRetryCount - 1)
					{
						LogError("-----" + ex.ToString());

						string errMessage = string.Format("CopyExcelTable Operation Error.\n" +
							"CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, " +
							"string colStart, string colEnd, double cellWidth, bool drawTable)");
						throw new InvalidOperationException(errMessage);
					}
					else
					{
						LogWarning(ex.ToString());
						Thread.Sleep(nCurr * 500);
						nCurr++;
						continue;
					}
				}
				break;
			}
		}

		/// <summary>
		/// Writes AcValue into the last summary row before copying, then pastes the summary
		/// together with extra note rows below it.
		/// </summary>
		private void CopyExcelTestSummaryTable(Word.Range range, string sheetName, int rowStart, int nEndRow, string colStart, string colEnd, double cellWidth, string AcValue,int additionalNoteRowCount, string valCol, bool drawTable)
		{
			Excel._Worksheet sheet = ExcelWorkbook.Sheets[sheetName];
			int nRetryCount = 5;
			int nCurr = 0;
			while (nCurr < nRetryCount)
			{
				try
				{
					sheet.Unprotect("300328");
					if (drawTable)
					{
						Thread.Sleep(1000);
						string startName = string.Format("{0}{1}", colStart, rowStart);
						string endName = string.Format("{0}{1}", colEnd, nEndRow);
						sheet.Range[startName, endName].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
					}

						// The value goes into column valCol of row nEndRow, set to Arial 10, and
						// is written again on every attempt.
						Excel.Range ValCell = sheet.Cells[nEndRow, valCol];
						ValCell.Value2 = AcValue;
						ValCell.Font.Name = "Arial";
						ValCell.Font.Size = 10;

					sheet.Columns[colStart + ":" + colEnd].ColumnWidth = cellWidth;

					// Example: rowStart 10, nEndRow 20 and additionalNoteRowCount 2 copy rows
					// 10–22, while borders cover only rows 10–20.
					Excel.Range datatable = sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[nEndRow + additionalNoteRowCount, colEnd]];
					datatable.Copy(Missing.Value);

					range.Select();
					range.Paste();
				}
				catch (Exception ex)
				{
					if (nCurr == nRetryCount - 1)
					{
						LogError("-----" + ex.ToString());

						string errMessage = string.Format("CopyExcelTable Operation Error.\n" +
							"CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, " +
							"string colStart, string colEnd, double cellWidth, bool drawTable)");
						throw new InvalidOperationException(errMessage);
					}
					else
					{
						LogWarning(ex.ToString());
						Thread.Sleep(nCurr * 500);
						nCurr++;
						continue;
					}
				}
				break;
			}
		}
		
		/// <summary>
		/// Pastes two sheet bands into Word, the first at range and the second two paragraphs after
		/// it.
		/// </summary>
		private void CopySummaryTableAcUnselFccIc(Word.Range range, string sheetName, int rowStart, int nEndRow, int row2ndStart, int row2ndEnd, string colStart, string colEnd, float cellWidth, bool drawTable)
		{
			Excel._Worksheet sheet = ExcelWorkbook.Sheets[sheetName];
			// The paragraph layout is built once, before the retry loop: a paragraph is added at
			// range, the following paragraphs p1 to p3 get zero space after, and breaks are
			// inserted after p2 and p3. Retries repeat only the formatting, copy and paste.
			Word.Paragraphs p = WordDoc.Content.Paragraphs;

			p.Add(range);
			Word.Range p1 = range.Next(Missing.Value, Missing.Value);
			p1.Paragraphs.SpaceAfter = 0;
			Word.Range p2 = p1.Next(Missing.Value, Missing.Value);
			p2.Paragraphs.SpaceAfter = 0;
			p2.InsertParagraphAfter();
			Word.Range p3 = p2.Next(Missing.Value, Missing.Value);
			p3.Paragraphs.SpaceAfter = 0;
			p3.InsertParagraphAfter();

			int nRetryCount = 5;
			int nCurr = 0;
			while (nCurr < nRetryCount)
			{
				try
				{
					sheet.Unprotect("300328");
					if (drawTable)
					{
						Thread.Sleep(1000);
						string startName = string.Format("{0}{1}", "A", rowStart);
						string endName = string.Format("{0}{1}", "J", nEndRow);
						// Borders always span columns A to J, whatever colStart and colEnd are.
						sheet.Range[startName, endName].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
					}

					sheet.Columns[colStart + ":" + colEnd].ColumnWidth = cellWidth;

					Excel.Range datatable = sheet.Range[sheet.Cells[rowStart, colStart], sheet.Cells[nEndRow, colEnd]];
					datatable.Copy(Missing.Value);

					range.Select();
					range.Paste();
					Word.Table tbl = range.Tables[1];
					tbl.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
					Thread.Sleep(50);
					// Word rows are 1-based, so rows 2 to 7 of the first pasted table, six rows,
					// get a height of 30 points; a table with fewer than seven rows throws here
					// and the attempt is retried.
					for (int i = 2; i < 8; i++)
					{
						tbl.Rows[i].Height = 30;
					}

					// The second band uses the same columns as the first and is pasted at p2,
					// below the first table.
					Excel.Range datatable2 = sheet.Range[sheet.Cells[row2ndStart, colStart], sheet.Cells[row2ndEnd, colEnd]];
					datatable2.Copy(Missing.Value);

					p2.Select();
					p2.Paste();
				}
				catch (Exception ex)
				{
					if (nCurr == nRetryCount - 1)
					{
						LogError("-----" + ex.ToString());

						string errMessage = string.Format("CopyExcelTable Operation Error.\n" +
							"CopyExcelTable(Word.Range range, string sheetName, int rowStart, int rowEnd, " +
							"string colStart, string colEnd, double cellWidth, bool drawTable)");
						throw new InvalidOperationException(errMessage);
					}
					else
					{
						LogWarning(ex.ToString());
						Thread.Sleep(nCurr * 500);
						nCurr++;
						continue;
					}
				}
				break;
			}
		}
		#endregion
	}
}
