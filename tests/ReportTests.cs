/*
 * Runs BBMOVINReport over the rows of 1 to 10 December in each print type. It checks the saved
 * workbook, the rows that printing writes to standard output, and the visible sheet. Report builds
 * the data class and hands its ExcelAgent to the report, keeping the Excel application so the
 * tests can still inspect it after Quit lets go of it. Console output and trace listeners are
 * process-wide, so each test restores them in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using ReflectionStudio.Core.Database;
using WPFExcelReport;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

public class ReportTests
{
    /// <summary>
    /// xUnit builds a new ReportTests for each test, so each starts from a fresh three-row query;
    /// the last test swaps in an empty data set.
    /// </summary>
    private DataSet setUI = QueryTests.Query(QueryTests.December(), "2026", "12", "1", "2026", "12", "10");
    private Excel.Application excel;

    /// <summary>Makes the report as GenerateReport does.</summary>
    private BBMOVINReport Report(string PrintType)
    {
        Dictionary<string, object> dicParamater = new Dictionary<string, object>();
        dicParamater["OracleDB"] = new OracleConnection("Data Source=INTEX");
        dicParamater["proxy"] = QueryTests.December();
        dicParamater["Company"] = "ZENVAREL";
        dicParamater["ExcelFile"] = @"ZENVAREL\ZENVARELInventory.xls";
        BBMOVINData m_DataX = new BBMOVINData(dicParamater);
        m_DataX.exAgent._app.Visible = false;
        excel = m_DataX.exAgent._app;
        BBMOVINReport m_rpt = new BBMOVINReport(dicParamater);
        m_rpt.dsSource = setUI;
        m_rpt.PrintType = PrintType;
        m_rpt.exAgent = m_DataX.exAgent;
        m_rpt.WriteExcelReport("EXCEL");
        return m_rpt;
    }

    private string Row(int i)
    {
        return string.Join("\t", setUI.Tables["BBMOVIN"].Rows[i].ItemArray);
    }

    [Fact]
    public void ReportSavesTheRowsInANewSheet()
    {
        BBMOVINReport m_rpt = Report("JustExcel");
        Assert.Equal(0, excel.Workbooks.Count);
        Assert.Null(m_rpt.exAgent._app);

        // Month and day are not padded: 5 March 2026 gives "202635".
        string thedate = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
        using (FileStream stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "intex.w", "Report", "ZENVAREL", "Warehouse", "每日浆纱生产" + thedate + ".xls")))
        {
            HSSFWorkbook book = new HSSFWorkbook(stream);
            Assert.Equal(2, book.NumberOfSheets);
            ISheet sheet = book.GetSheetAt(1);
            Assert.Equal("INCOMEDAT", sheet.GetRow(0).GetCell(0).StringCellValue);
            // LastRowNum counts from 0, so the header in row 0 plus three data rows gives 3.
            Assert.Equal(3, sheet.LastRowNum);
            for (int i = 0; i < 3; i++)
            {
                string[] cells = new string[12];
                for (int j = 0; j < 12; j++)
                {
                    cells[j] = sheet.GetRow(i + 1).GetCell(j).StringCellValue;
                }
                Assert.Equal(Row(i), string.Join("\t", cells));
            }
        }
    }

    [Fact]
    public void PrintSendsTheRowsToThePrinter()
    {
        TextWriter console = Console.Out;
        StringWriter printer = new StringWriter();
        Console.SetOut(printer);
        try
        {
            Report("DirectPrint");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal(0, excel.Workbooks.Count);

        string[] lines = printer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        // lines[0] is compared with itself, so the next line is what checks the header.
        Assert.Equal(new[] { lines[0], Row(0), Row(1), Row(2) }, lines);
        Assert.StartsWith("INCOMEDAT\tARTICLE", lines[0]);
    }

    [Fact]
    public void PrintPreviewShowsExcelWithTheRows()
    {
        BBMOVINReport m_rpt = Report("OpenExcel");

        Assert.True(m_rpt.exAgent._app.Visible);
        // GetRangeValue counts from 1 with the header in row 1, so row 4 is the third data row, 10
        // December. Column 10 is LSNAME1, tenth in the insert's column order.
        Assert.Equal("20261210", m_rpt.exAgent.GetRangeValue(4, 4, 1, 1));
        Assert.Equal("赵六", m_rpt.exAgent.GetRangeValue(4, 4, 10, 10));
    }

    [Fact]
    public void ReportBeforeAnyQueryTracesTheError()
    {
        // An INTEXDataSet holds only ABPOS, with no BBMOVIN table. Report must return normally
        // while the trace names FillInExcelData, so the failure has to be caught and traced with
        // its stack trace, as WriteExcelReport's catch does.
        setUI = new INTEXDataSet();
        StringWriter trace = new StringWriter();
        TextWriterTraceListener listener = new TextWriterTraceListener(trace);
        Trace.Listeners.Add(listener);
        try
        {
            Report("JustExcel");
        }
        finally
        {
            Trace.Listeners.Remove(listener);
        }

        Assert.Contains("FillInExcelData", trace.ToString());
    }
}
