/*
 * Checks the BBMOVIN date query end to end. Intex fills a fresh SQLite INTEX database with chosen
 * rows, encoded as INTEX hands text over. Query pads the typed date parts as the page does, runs
 * BBMOVINData.BuildBABST and merges the result into an INTEXDataSet, whose BBMOVIN table the tests
 * read. December gives five fixed rows that the date tests count against. The assembly attribute
 * makes the tests run one after another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;
using ReflectionStudio.Core.Database;
using WPFExcelReport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class QueryTests
{
    /// <summary>An INTEX database on a temporary file, holding the rows given as INCOMEDAT, COLORDES, LSNAME1, PCNUM.</summary>
    public static IntexReptServBLClient Intex(params object[][] rows)
    {
        // The client's constructor runs the embedded SQL script on this file, so the views exist
        // before the rows below go in.
        string file = Path.GetTempFileName();
        IntexReptServBLClient proxy = new IntexReptServBLClient(file);
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
        {
            connection.Open();
            foreach (object[] row in rows)
            {
                SqliteCommand command = connection.CreateCommand();
                // Every column but date, colour, name and piece count is fixed, so the tests can
                // tell rows apart by these four alone.
                command.CommandText = "insert into beam_income_daily values (@d, 'A1', 'V', 'C', @cd, 'S1', 'D', 'O1', 'K', @ls, @pc, 12.5)";
                command.Parameters.AddWithValue("@d", row[0]);
                command.Parameters.AddWithValue("@cd", AsIntexHandsOver(row[1]));
                command.Parameters.AddWithValue("@ls", AsIntexHandsOver(row[2]));
                command.Parameters.AddWithValue("@pc", row[3]);
                command.ExecuteNonQuery();
            }
        }
        return proxy;
    }

    private static object AsIntexHandsOver(object text)
    {
        // Each GB2312 byte becomes one ISO-8859-1 character, so "白" is stored as two Latin
        // characters. The Chinese test compares against the original text, so the text must come
        // back decoded; null stays null for the default test.
        return text == null ? null : Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("gb2312").GetBytes((string)text));
    }

    /// <summary>Runs the query between the dates typed in the boxes, as btnQuery_Click does, into the page's data set.</summary>
    public static INTEXDataSet Query(IntexReptServBLClient proxy, string by, string bm, string bd, string ey, string em, string ed)
    {
        BBMOVINData m_Data = new BBMOVINData();
        m_Data.OracleDB = new OracleConnection("Data Source=INTEX");
        m_Data.proxy = proxy;
        DataTable tableUI = new DataTable("UIData");
        tableUI.Columns.Add("WBSRTDATE", typeof(string));
        tableUI.Columns.Add("WBENTDATE", typeof(string));
        DataRow dwUI = tableUI.NewRow();
        // Each part is padded twice to two digits: "1" gives "01" and "" gives "00". So "2026",
        // "", "" becomes "20260000", earlier than every December row, and 1 to 5 December gives
        // "20261201" to "20261205", which keeps the rows of the 1st and 5th.
        dwUI["WBSRTDATE"] = by + m_Data.Right("00" + m_Data.Right("00" + bm, 2), 2) + m_Data.Right("00" + m_Data.Right("00" + bd, 2), 2);
        dwUI["WBENTDATE"] = ey + m_Data.Right("00" + m_Data.Right("00" + em, 2), 2) + m_Data.Right("00" + m_Data.Right("00" + ed, 2), 2);
        INTEXDataSet setUI = new INTEXDataSet();
        setUI.Merge(m_Data.BuildBABST(dwUI));
        return setUI;
    }

    public static IntexReptServBLClient December()
    {
        // Rows fall on 30 November and 1, 5, 10 and 11 December, so a query for 1 to 10 December
        // keeps the middle three; both ends count.
        return Intex(new object[] { "20261130", "白", "李四", 1 }, new object[] { "20261201", "大红", "张三", 2 },
            new object[] { "20261205", "藏青", "王五", 3 }, new object[] { "20261210", "米黄", "赵六", 4 },
            new object[] { "20261211", "黑", "钱七", 5 });
    }

    [Fact]
    public void QueryKeepsTheRowsBetweenTheDatesInChinese()
    {
        DataTable table = Query(December(), "2026", "12", "01", "2026", "12", "10").Tables["BBMOVIN"];

        Assert.Equal(3, table.Rows.Count);
        Assert.Equal(new object[] { "20261201", "大红", "张三" }, new object[] { table.Rows[0]["INCOMEDAT"], table.Rows[0]["COLORDES"], table.Rows[0]["LSNAME1"] });
        Assert.Equal(new object[] { "20261210", "米黄", "赵六" }, new object[] { table.Rows[2]["INCOMEDAT"], table.Rows[2]["COLORDES"], table.Rows[2]["LSNAME1"] });
    }

    [Fact]
    public void DatePartsTypedWithOneDigitOrLeftEmptyArePadded()
    {
        Assert.Equal(2, Query(December(), "2026", "12", "1", "2026", "12", "5").Tables["BBMOVIN"].Rows.Count);
        Assert.Equal(5, Query(December(), "2026", "", "", "2026", "12", "31").Tables["BBMOVIN"].Rows.Count);
    }

    [Fact]
    public void NullCellsGetTheirColumnTypesDefault()
    {
        DataRow row = Query(Intex(new object[] { "20261201", null, null, null }), "2026", "12", "1", "2026", "12", "1").Tables["BBMOVIN"].Rows[0];

        Assert.Equal("", row["COLORDES"]);
        Assert.Equal("", row["LSNAME1"]);
        // The asserted 0L means PCNUM comes back as Int64, so SetDefault's
        // Activator.CreateInstance gives a long zero.
        Assert.Equal(0L, row["PCNUM"]);
    }
}
