/*
 * Reads the INTEX connection string and the IntexDatabase, Company and ExcelFile settings from
 * App.config into one dictionary, under the keys that BaseFunction and the reports look up. It
 * hands that dictionary to a BBMOVIN page through SetUp, then runs the page as the content of a
 * new window titled with the page's Title.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.OracleClient;
using System.Windows;

namespace WPFExcelReport
{
    /// <summary>
    /// The start: builds the parameters from App.config and shows the BBMOVIN report in a window.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection(ConfigurationManager.ConnectionStrings["INTEX"].ConnectionString);
            dicParamater["proxy"] = new IntexReptServBLClient(ConfigurationManager.AppSettings["IntexDatabase"]);
            dicParamater["Company"] = ConfigurationManager.AppSettings["Company"];
            dicParamater["ExcelFile"] = ConfigurationManager.AppSettings["ExcelFile"];

            BBMOVIN document = new BBMOVIN();
            document.SetUp(dicParamater);
            new App().Run(new Window { Title = document.Title, Content = document });
        }
    }
}
