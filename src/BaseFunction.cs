using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    /// <summary>
    /// Base of the data classes: the INTEX connections, the Excel agent and the helpers they share.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public ExcelAgent exAgent;
        public DataTable ABPOS;

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<string, object> dicParamater)
        {
            OracleDB = (OracleConnection)dicParamater["OracleDB"];
            proxy = (IntexReptServBLClient)dicParamater["proxy"];
            exAgent = new ExcelAgent();
        }

        /// <summary>
        /// Keeps the last length characters, or all of text if it is shorter: Right("0012", 2) is
        /// "12".
        /// </summary>
        public string Right(string text, int length)
        {
            return text.Length <= length ? text : text.Substring(text.Length - length);
        }

        /// <summary>
        /// Gives each null cell its column type's default: "" for text, 0 for numbers.
        /// </summary>
        public void SetDefault(DataTable table)
        {
            foreach (DataRow dw in table.Rows)
            {
                foreach (DataColumn dc in table.Columns)
                {
                    if (dw[dc] == DBNull.Value)
                    {
                        // string has its own case because it has no parameterless constructor. A
                        // value type gets its zero, e.g. 0L for Int64.
                        dw[dc] = dc.DataType == typeof(string) ? "" : Activator.CreateInstance(dc.DataType);
                    }
                }
            }
        }

        /// <summary>
        /// Hands the command's text to the INTEX report service and returns the data it answers.
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand cmdIntex)
        {
            // Only the text is sent, so parameters on the command never reach the service.
            return proxy.GetData(cmdIntex.CommandText);
        }
    }
}
