using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ReflectionStudio.Core.Events;
using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    /// <summary>
    /// Base of the Excel reports: the data, the columns and how the finished workbook is handed on.
    /// </summary>
    public class BaseReport
    {
        public DataSet dsSource;
        public string PrintType;
        public ExcelAgent exAgent;
        public ArrayList columns;

        public BaseReport()
        {
            columns = new ArrayList();
        }

        /// <summary>
        /// Chains to this(), so columns is never null.
        /// </summary>
        public BaseReport(Dictionary<string, object> dicParamater)
            : this()
        {
        }

        /// <summary>
        /// Finishes the workbook by PrintType: JustExcel saves it and DirectPrint prints it, each then quitting Excel; OpenExcel shows it in Excel.
        /// </summary>
        public virtual void WriteExcelReport(string fileType)
        {
            // Failures are traced, not thrown. The trace holds the stack trace, which names the
            // failing method.
            try
            {
                // A null or other PrintType does nothing and leaves Excel running.
                switch (PrintType)
                {
                    case "JustExcel":
                        exAgent._wb.Save();
                        // Quit comes after Save or PrintOut, since it closes the workbook unsaved.
                        exAgent.Quit();
                        break;
                    case "DirectPrint":
                        exAgent._ws.PrintOut();
                        exAgent.Quit();
                        break;
                    case "OpenExcel":
                        // There is no Quit here, so Excel stays open for the user.
                        exAgent._app.Visible = true;
                        break;
                }
            }
            catch (Exception ex)
            { Tracer.Error(ex.StackTrace, ex); }
        }
    }
}
