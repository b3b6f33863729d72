using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelX.ExcelLib
{
    /// <summary>
    /// Drives Excel for the reports: opens a template, copies one of its sheets and fills the copy.
    /// </summary>
    public class ExcelAgent
    {
        public Excel.Application _app;
        public Excel.Workbook _wb;
        public Excel.Worksheet _ws;
        public string Company;
        public string strExcelFile;

        public ExcelAgent()
        {
            // Each agent starts its own Excel application.
            _app = new Excel.Application();
        }

        public void Open(string fileName)
        {
            _wb = _app.Workbooks.Open(fileName);
        }

        /// <summary>
        /// Copies the sheet tableName into a new last sheet lotName and saves the workbook as fileName
        /// in the company's report folder. The last two texts, empty from every caller, are not read.
        /// </summary>
        public void CreateNewSheet(string fileName, string tableName, string lotName, string strHeader, string strFooter)
        {
            Excel.Worksheet template = (Excel.Worksheet)_wb.Worksheets[tableName];
            // The copy goes after the current last sheet, so it becomes the last sheet, and index
            // Count (counted from 1) picks it on the next line.
            template.Copy(Type.Missing, _wb.Worksheets[_wb.Worksheets.Count]);
            _ws = (Excel.Worksheet)_wb.Worksheets[_wb.Worksheets.Count];
            _ws.Name = lotName;
            // The workbook is saved under this name before any cell is filled; a later Save writes
            // to the same file.
            _wb.SaveAs(@"C:\intex.w\Report\" + Company + @"\" + fileName);
        }

        /// <summary>
        /// Writes text into one cell of the new sheet; blnFormat, false from every caller, is not read.
        /// </summary>
        public void SetCellValue(int row, int column, string text, bool blnFormat)
        {
            ((Excel.Range)_ws.Cells[row, column]).Value2 = text;
        }

        /// <summary>
        /// The text of the cells from rowStart to rowEnd and columnStart to columnEnd where all show the same, else "".
        /// </summary>
        public string GetRangeValue(int rowStart, int rowEnd, int columnStart, int columnEnd)
        {
            // Convert.ToString turns the null given for differing cells into "".
            return Convert.ToString(_ws.get_Range(_ws.Cells[rowStart, columnStart], _ws.Cells[rowEnd, columnEnd]).Text);
        }

        /// <summary>
        /// Closes the workbook unsaved, quits Excel and lets go of it, so that no hidden Excel stays running.
        /// </summary>
        public void Quit()
        {
            // The workbook closes before Excel quits. Dropping the references and collecting then
            // frees the COM objects so that the Excel process can end. After this, the three Excel
            // fields are null.
            _wb.Close(false);
            _app.Quit();
            _ws = null;
            _wb = null;
            _app = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// The argument order is row, column, row, column, unlike GetRangeValue.
        /// </summary>
        public void HideRows(int rowStart, int columnStart, int rowEnd, int columnEnd)
        {
            _ws.get_Range(_ws.Cells[rowStart, columnStart], _ws.Cells[rowEnd, columnEnd]).EntireRow.Hidden = true;
        }
    }
}
