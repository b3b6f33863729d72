// Stand-in for Microsoft Excel and its interop assembly (Microsoft.Office.Interop.Excel), which can't
// be had here: only the members that ExcelAgent calls, in the shape of Excel's own API, doing the
// workbook work on real .xls files with NPOI. A Windows path C:\a\b is read as a/b under the program's
// own folder. Printing (a device) writes each row of the printed sheet, tab-separated, to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; private set; }

        public Application()
        {
            Workbooks = new Workbooks();
        }

        /// <summary>Ends Excel: the workbooks still open close unsaved.</summary>
        public void Quit()
        {
            Workbooks.open.Clear();
        }
    }

    public class Workbooks
    {
        internal List<Workbook> open = new List<Workbook>();

        public int Count
        {
            get { return open.Count; }
        }

        public Workbook Open(string Filename)
        {
            // A missing file throws FileNotFoundException in this stub, where Excel raises a
            // COMException. Only .xls content can be read here, unlike Excel, which also opens its
            // newer formats.
            using (FileStream stream = File.OpenRead(Workbook.LocalPath(Filename)))
            {
                Workbook workbook = new Workbook(new HSSFWorkbook(stream), Filename, this);
                open.Add(workbook);
                return workbook;
            }
        }
    }

    public class Workbook
    {
        internal HSSFWorkbook book;
        private Workbooks workbooks;

        public string FullName { get; private set; }
        public Sheets Worksheets { get; private set; }

        internal Workbook(HSSFWorkbook book, string fullName, Workbooks workbooks)
        {
            this.book = book;
            this.workbooks = workbooks;
            FullName = fullName;
            Worksheets = new Sheets(this);
        }

        internal static string LocalPath(string path)
        {
            string relative = path.Substring(path.IndexOf(':') + 1).TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar);
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative);
        }

        public void Save()
        {
            string local = LocalPath(FullName);
            // This stub creates any missing folders, whereas Excel's SaveAs into a folder that
            // does not exist fails.
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            using (FileStream stream = File.Create(local))
            {
                book.Write(stream);
            }
        }

        public void SaveAs(object Filename)
        {
            FullName = (string)Filename;
            Save();
        }

        /// <summary>Closes the workbook without saving it (SaveChanges is false from every caller).</summary>
        public void Close(object SaveChanges)
        {
            workbooks.open.Remove(this);
        }
    }

    public class Sheets
    {
        private Workbook workbook;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return workbook.book.NumberOfSheets; }
        }

        /// <summary>A sheet by its name or by its number, counted from 1.</summary>
        public object this[object Index]
        {
            get
            {
                int index = Index is string ? workbook.book.GetSheetIndex((string)Index) : (int)Index - 1;
                return new Worksheet(workbook, workbook.book.GetSheetAt(index));
            }
        }
    }

    public class Worksheet
    {
        private Workbook workbook;
        internal ISheet sheet;

        internal Worksheet(Workbook workbook, ISheet sheet)
        {
            this.workbook = workbook;
            this.sheet = sheet;
        }

        public string Name
        {
            get { return sheet.SheetName; }
            set { workbook.book.SetSheetName(workbook.book.GetSheetIndex(sheet), value); }
        }

        public Range Cells
        {
            get { return new Range(sheet, 0, 0, 65535, 255); }
        }

        public Range get_Range(object Cell1, object Cell2)
        {
            Range first = (Range)Cell1;
            Range last = (Range)Cell2;
            return new Range(sheet, first.firstRow, first.firstColumn, last.lastRow, last.lastColumn);
        }

        /// <summary>Copies the sheet into its workbook, after the sheet After.</summary>
        public void Copy(object Before, object After)
        {
            ISheet copy = workbook.book.CloneSheet(workbook.book.GetSheetIndex(sheet));
            workbook.book.SetSheetOrder(copy.SheetName, workbook.book.GetSheetIndex(((Worksheet)After).sheet) + 1);
        }

        public void PrintOut()
        {
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                string[] texts = new string[row == null ? 0 : Math.Max((int)row.LastCellNum, 0)];
                for (int j = 0; j < texts.Length; j++)
                {
                    texts[j] = Convert.ToString(row.GetCell(j));
                }
                Console.WriteLine(string.Join("\t", texts));
            }
        }
    }

    public class Range
    {
        private ISheet sheet;
        internal int firstRow, firstColumn, lastRow, lastColumn;

        internal Range(ISheet sheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            this.firstRow = firstRow;
            this.firstColumn = firstColumn;
            this.lastRow = lastRow;
            this.lastColumn = lastColumn;
        }

        /// <summary>One cell, counted from 1 at the range's top left.</summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = firstRow + (int)RowIndex - 1;
                int column = firstColumn + (int)ColumnIndex - 1;
                return new Range(sheet, row, column, row, column);
            }
        }

        public Range EntireRow
        {
            get { return new Range(sheet, firstRow, 0, lastRow, 255); }
        }

        /// <summary>The cells' text where all cells show the same, else null.</summary>
        public object Text
        {
            get
            {
                string text = null;
                for (int i = firstRow; i <= lastRow; i++)
                {
                    IRow row = sheet.GetRow(i);
                    for (int j = firstColumn; j <= lastColumn; j++)
                    {
                        // This stub turns each cell's NPOI value into text, so column width plays
                        // no part, unlike Excel, whose Text is the cell as displayed, such as
                        // "####" in a column too narrow.
                        string cell = row == null ? "" : Convert.ToString(row.GetCell(j));
                        if (text != null && text != cell)
                        {
                            return null;
                        }
                        text = cell;
                    }
                }
                return text;
            }
        }

        public object Value2
        {
            // This stub stores every value as a text cell, where Excel would turn a
            // numeric-looking string such as "20261210" into a number.
            set
            {
                for (int i = firstRow; i <= lastRow; i++)
                {
                    IRow row = sheet.GetRow(i) ?? sheet.CreateRow(i);
                    for (int j = firstColumn; j <= lastColumn; j++)
                    {
                        (row.GetCell(j) ?? row.CreateCell(j)).SetCellValue(Convert.ToString(value));
                    }
                }
            }
        }

        public bool Hidden
        {
            set
            {
                for (int i = firstRow; i <= lastRow; i++)
                {
                    (sheet.GetRow(i) ?? sheet.CreateRow(i)).ZeroHeight = value;
                }
            }
        }
    }
}
