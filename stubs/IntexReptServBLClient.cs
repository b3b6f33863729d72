// Stand-in for the INTEX report service, which can't be had here: it runs each query on a SQLite
// file (Mono.Data.Sqlite) holding the INTEX views, created from beam_income_daily.sql. Like the
// INTEX Oracle database, that file holds COLORDES and LSNAME1 as GB2312 bytes read as ISO-8859-1.
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
        private string connectionString;

        public IntexReptServBLClient(string databaseFile)
        {
            connectionString = "Data Source=" + databaseFile;
            using (StreamReader reader = new StreamReader(typeof(IntexReptServBLClient).Assembly.GetManifestResourceStream("beam_income_daily.sql")))
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = reader.ReadToEnd();
                command.ExecuteNonQuery();
            }
        }

        public DataSet GetData(string commandText)
        {
            DataSet setResult = new DataSet();
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(commandText, connectionString))
            {
                adapter.Fill(setResult);
            }
            return setResult;
        }
    }
}
