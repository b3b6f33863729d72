/*
 * Loads the rows of beam_income_daily for a date range through the proxy and converts two text
 * columns from Latin-1-stored bytes to GB2312 Chinese text. The rows are returned in a DataSet
 * whose table is named BBMOVIN. BuildBABST is the entry point the window uses; it wraps GetRawData
 * with start and complete status events. The parameterless constructor also prepares a transaction
 * code list and a summary table layout, which the dictionary constructor, used for report runs,
 * skips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Data;
using System.Data.OracleClient;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Helpers;
using ReflectionStudio.Core.Database;
using ExcelX.ExcelLib;
using WPFExcelReport;

namespace WPFExcelReport
{
    public class BBMOVINData : BaseFunction
    {
        public Boolean flagRegenerateLastMonthData;

        private List<WGSummary> ListWGSummary;

        


        /// <summary>
        /// Filled with TrisType entries by BuildTrisList; stays empty for instances made with the
        /// dictionary constructor.
        /// </summary>
        private ArrayList ListTris = new ArrayList();
        /// <summary>
        /// Semicolon-terminated list of codes; every code in it is a "+" entry of ListTris.
        /// </summary>
        private string TrisInclude = "";
        public int ThreadCount;

        private string OrderNum;

        private DataTable tbWGSummary;


        public BBMOVINData()
        {
            BuildTrisList();
            tbWGSummary = new DataTable("WGGSUM");
            tbWGSummary.Columns.Add("ARTICLE", typeof(string));
            tbWGSummary.Columns.Add("WBBDPART", typeof(string));
            tbWGSummary.Columns.Add("FACTORY", typeof(string));
            tbWGSummary.Columns.Add("WBEWMTR", typeof(double));
            tbWGSummary.Columns.Add("PCNUM", typeof(int));
        }
        
        /// <summary>
        /// Passes the global parameters to BaseFunction, which provides the exAgent that
        /// GenerateReport uses. It builds neither ListTris nor tbWGSummary.
        /// </summary>
        public BBMOVINData(Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {
        }


        /// <summary>
        /// Each TrisType takes a code, a sign character and a label. The codes are two-digit
        /// strings plus "IN".
        /// </summary>
        private void BuildTrisList()
        {

            ListTris = new ArrayList();
            TrisType td = null;

            TrisInclude = "01;10;11;13;21;27;32;";

            td = new TrisType("01", "+", "净长"); ListTris.Add(td);
            td = new TrisType("10", "+", "货物收入"); ListTris.Add(td);
            td = new TrisType("11", "+", "货物收入"); ListTris.Add(td);
            td = new TrisType("12", "-", "销售返回"); ListTris.Add(td);
            td = new TrisType("13", "+", "产品录入"); ListTris.Add(td);

            td = new TrisType("20", "-", "货物发出"); ListTris.Add(td);
            td = new TrisType("21", "+", "货物进入"); ListTris.Add(td);
            td = new TrisType("26", "-", "旧布卷减少"); ListTris.Add(td);
            td = new TrisType("27", "+", "新布卷增加"); ListTris.Add(td);
            td = new TrisType("31", "-", "发货"); ListTris.Add(td);
            td = new TrisType("32", "+", "退货"); ListTris.Add(td);
            td = new TrisType("36", "-", "生产消耗"); ListTris.Add(td);
            td = new TrisType("40", "-", "等级修改减少"); ListTris.Add(td);
            td = new TrisType("41", "-", "等级修改增加"); ListTris.Add(td);
            td = new TrisType("42", "+", "库存修正减少"); ListTris.Add(td);
            td = new TrisType("43", "+", "库存修正增加"); ListTris.Add(td);
            td = new TrisType("48", "-", "生产差异-"); ListTris.Add(td);
            td = new TrisType("49", "+", "生产差异+"); ListTris.Add(td);
            td = new TrisType("51", "+", "消耗差异"); ListTris.Add(td);
            td = new TrisType("61", "-", "留位"); ListTris.Add(td);
            td = new TrisType("62", "+", "取消留位"); ListTris.Add(td);
            td = new TrisType("64", "+", "留位剪布"); ListTris.Add(td);
            td = new TrisType("65", "+", "锁定"); ListTris.Add(td);
            td = new TrisType("66", "+", "解锁"); ListTris.Add(td);
            td = new TrisType("69", "+", "其他修正"); ListTris.Add(td);
            td = new TrisType("80", "+", "发票数量"); ListTris.Add(td);
            td = new TrisType("88", "-", "价值更改-"); ListTris.Add(td);
            td = new TrisType("89", "+", "价值更改"); ListTris.Add(td);
            td = new TrisType("IN", "+", "系统自动调节"); ListTris.Add(td);

        }

        /// <summary>
        /// Both bounds are inclusive and compared as text, so they must be in the same text format
        /// as INCOMEDAT for the comparison to act as a date range.
        /// </summary>
        public DataSet GetRawData(DataRow dwABPOS)
        {
            DataSet setRAWDATA = new DataSet();
            DataSet setABPOS2 = new DataSet();
            DataTable tbABPOS = null;

            string WBSRTDATE = dwABPOS["WBSRTDATE"].ToString().Trim();
            string WBENTDATE = dwABPOS["WBENTDATE"].ToString().Trim();



            try
            { 
                OracleCommand cmdIntex;

                cmdIntex = OracleDB.CreateCommand();
                
                // Single quotes in the dates are doubled so they stay inside the SQL string
                // literals.
                cmdIntex.CommandText = "select INCOMEDAT,ARTICLE,VAR,COLOR,COLORDES,SIZINGLOT,  DES,ORDERNO,CODE,"
                                    + "LSNAME1,PCNUM,METER from beam_income_daily  WHERE INCOMEDAT>='" + WBSRTDATE.Replace("'", "''") + "' AND INCOMEDAT<='" + WBENTDATE.Replace("'", "''") + "'";
                
                // Only the first table of the returned DataSet is used; with no tables the method
                // returns an empty DataSet.
                setRAWDATA = Connect2Proxy(cmdIntex);
                if (setRAWDATA.Tables.Count >0)
                {

                    tbABPOS = setRAWDATA.Tables[0];
                    // Renamed so that the window's grid and FillInExcelData find the table by the
                    // name BBMOVIN.
                    tbABPOS.TableName = "BBMOVIN";

                    
                    SetDefault(tbABPOS);

                    String strGB2312 = "";
                    String strField = "";

                    ListWGSummary = new List<WGSummary>();

                    foreach (DataRow dw in tbABPOS.Rows)
                    {

                        strField = "COLORDES";
                        System.Text.Encoding srcEncodingFormat = System.Text.Encoding.GetEncoding("ISO-8859-1");
                        System.Text.Encoding dstEncodingFormat = System.Text.Encoding.GetEncoding("gb2312");

                        // ISO-8859-1 turns each character below 256 into one byte, and GB2312 then
                        // reads byte pairs as one Chinese character. A value stored as two Latin-1
                        // characters per Chinese character therefore comes back as readable text,
                        // while plain ASCII passes through unchanged.
                        byte[] tmp = srcEncodingFormat.GetBytes(dw[strField].ToString().Trim());
                        strGB2312 = dstEncodingFormat.GetString(tmp);

                        dw[strField] = strGB2312;



                        strField = "LSNAME1";
                        tmp = srcEncodingFormat.GetBytes(dw[strField].ToString().Trim());
                        strGB2312 = dstEncodingFormat.GetString(tmp);

                        dw[strField] = strGB2312;
                    }

                    // The merge happens only after every row is converted, so an exception inside
                    // the loop returns an empty DataSet rather than a half-converted one.
                    setABPOS2.Merge(setRAWDATA);
                }

            }
            catch (Exception ex)
            { Tracer.Error(ex.StackTrace, ex); }

            return setABPOS2;
        }

        /// <summary>
        /// The result is copied into a new DataSet by Merge. Because GetRawData catches its own
        /// errors, the complete status is also raised after a failed read, which then yields an
        /// empty DataSet.
        /// </summary>
        public DataSet BuildBABST(DataRow dwUI)
        {
            DataSet setUI = new DataSet();
            DataSet setResult = new DataSet();

            try
            {
                EventDispatcher.Instance.RaiseStatus("查询开始", StatusEventType.Beginning);


                setResult = GetRawData(dwUI);

                setUI.Merge(setResult);
                EventDispatcher.Instance.RaiseStatus("查询完成", StatusEventType.Complete);


            }
            catch (Exception ex)
            {
                Tracer.Error(ABPOS + ex.StackTrace, ex);
            }

            return setUI;
        }
    }
}
