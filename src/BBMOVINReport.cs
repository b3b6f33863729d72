/*
 * Writes the BBMOVIN table of a DataSet into a new sheet of an Excel workbook through the
 * ExcelAgent, then leaves the output step to BaseReport. The caller sets dsSource, PrintType and
 * exAgent before calling WriteExcelReport. That method opens the workbook template, creates a
 * sheet named from the current date and time, fills it cell by cell and calls the base method.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;


using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Helpers;
using ReflectionStudio.Core.Database;

using Microsoft.Office.Interop;
using Excel = Microsoft.Office.Interop.Excel;


using ExcelX.ExcelLib;

using WPFExcelReport;
namespace WPFExcelReport
{
    public class BBMOVINReport : BaseReport
    {




        private string strCompany = "ZENVAREL";
        private string strExcelFile = "";
        private string sheetName = "";
        private string Standard = "BBMOVIN";



        private string filePath = @"C:\intex.w\Report\ZENVAREL\ZENVARELPlanningReport.xls";

        public BBMOVINReport()
            : base()
        {

        }


        /// <summary>
        /// Company and ExcelFile must both be in dicParamater, since the indexer throws on a
        /// missing key; the ExcelFile value is then replaced by a fixed workbook path.
        /// </summary>
        public BBMOVINReport(Dictionary<string, object> dicParamater)
            : base(dicParamater)
        {
            strCompany = dicParamater["Company"].ToString().Trim();

            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            strExcelFile = @"ZENVAREL\ZENVARELInventory.xls";

        }


        /// <summary>
        /// x is the Excel row and y the column. Each record goes to the next row starting at
        /// xStart, and its fields fill columns from yStart in the table's column order; with the
        /// defaults, the first record fills row 2 from column 1. Every value is written as text
        /// through ToString.
        /// </summary>
        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart = 2, int yStart = 1)
        { 
            try
            {
                int x = xStart;
                int y = yStart;

                DataTable dtA = setSource.Tables["BBMOVIN"];
                foreach (DataRow dr in dtA.Rows)
                {
                    y = yStart; 
                    foreach (DataColumn dc in dtA.Columns)
                    {
                        exAgent.SetCellValue(x, y, dr[dc.ColumnName].ToString(), false); 
                        y++;
                    }
                    x++;
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// Scans rows 5 to 500, reading columns 6 to 7 of each, and hides a row when that range
        /// reads "0" after trimming; sum counts the hidden rows.
        /// </summary>
        private void HideNullRows()
        {
            int sum, xStart, yStart, xEnd, yEnd, i;
            string v;


            try
            {
                sum = 0;
                xStart = 1;
                yStart = 1;

                xStart = 5;
                xEnd = 500;
                yStart = 6;
                yEnd = 7;
                for (i = xStart; i <= xEnd; i++)
                {
                    v = exAgent.GetRangeValue(i, i, yStart, yEnd).Trim();

                    if (v == "0")
                    {
                        sum++;
                        exAgent.HideRows(i, yStart, i, yEnd);
                    }
                }
            }
            catch (Exception ex)
            { Tracer.Error(ex.StackTrace, ex); }
        }


        public override void WriteExcelReport(string fileType)
        {

            string SheetFileName = "";
            string SheetTableName = "";
            string SheetLotName = "";

            SheetTableName = "BBMOVIN";
            strExcelFile = @"ZENVAREL\ZENVARELInventory.xls";
            // The workbook path is fixed, built from the hard-coded strExcelFile set just above.
            string DestFile = @"C:\intex.w\Report\" + strExcelFile;

            // 打开EXCEL
            exAgent.Open(DestFile);

            exAgent.Company = strCompany;
            exAgent.strExcelFile = strExcelFile;


            //根据日期更名

            string thedate = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();


            // Year, month and day are joined without padding, so the length of the file name
            // varies with the date.
            SheetFileName = @"Warehouse\每日浆纱生产"+ thedate + ".xls";


            // Colons are removed from the short time string so it can serve as part of the sheet's
            // name.
            SheetLotName = DateTime.Now.ToShortTimeString().Replace(":", "");

            exAgent.CreateNewSheet(SheetFileName, SheetTableName,
                        SheetLotName, "", "");

            // Data starts at row 2, column 1, and base.WriteExcelReport then finishes the output
            // according to the print mode set by the caller.
            FillInExcelData(columns, dsSource, 2, 1);
            base.WriteExcelReport(fileType);

        }

    }
}
