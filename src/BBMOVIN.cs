/*
 * Hosts a WPF window where the user enters a start and end date, loads the matching rows of
 * beam_income_daily through BBMOVINData, shows them in MasterDg, and hands the loaded data to
 * BBMOVINReport for Excel output. SetUp must run before Window_Loaded, because Loaded builds dwUI
 * from tableUI, and both must run before any button, since a query writes into setUI and dwUI. A
 * query packs the two dates into dwUI, calls BuildBABST and merges the returned BBMOVIN table into
 * setUI. Each report button then passes that same setUI to a new report object together with a
 * print mode string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OracleClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Diagnostics;
using ReflectionStudio.Components.UserControls;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core.Helpers;
using ReflectionStudio.Core.Database;
using ExcelX.ExcelLib;

namespace WPFExcelReport
{
    /// <summary>
    /// Interaction logic for BBMOVIN.xaml
    /// </summary>
    public partial class BBMOVIN : DocumentBase
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        public INTEXDataSet setUI;
        /// <summary>
        /// m_Data serves queries and is built once in SetUp.
        /// </summary>
        private BBMOVINData m_Data;
        /// <summary>
        /// m_DataX is rebuilt on every report run and supplies the Excel agent that the report
        /// writes through.
        /// </summary>
        private BBMOVINData m_DataX;
        public DataSet setResult;

        /// <summary>
        /// A detached row of tableUI (never added to its Rows) that only carries WBSRTDATE and
        /// WBENTDATE into BuildBABST.
        /// </summary>
        private DataRow dwUI;
        private BBMOVINReport m_rpt;
        /// <summary>
        /// Set to true only for the duration of one query started from btnRegenerateLastInv_Click,
        /// and copied onto m_Data before each query.
        /// </summary>
        private Boolean flagRegenerateLastMonthData;
        private int ThreadCount = 0;
        private int finishedcount = 0;
        private int totalrecord = 0;
        private ExcelAgent m_exAgent;

        public OracleCommand orlReadCommand = new OracleCommand();

        private DataSet setANINFOR = new DataSet();
        private DataTable tableUI;
        private string LASTINVDATE;


        public BBMOVIN()
        {
            InitializeComponent();
            this.Name = "每日浆纱生产";
            this.Title = "每日浆纱生产";
        }

        /// <summary>
        /// Reads the shared connection and proxy from dicParamater, so both keys must be present;
        /// otherwise the lookup or cast throws and the error is only logged. It also creates
        /// tableUI, which Window_Loaded needs, and fills both date ranges with today's date.
        /// </summary>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            try
            {
                base.SetUp(dicParamater);
                InitializeComponent();
                this.dicParamater = dicParamater;

                OracleDB = (OracleConnection)dicParamater["OracleDB"];
                proxy = (IntexReptServBLClient)dicParamater["proxy"];

                orlReadCommand = OracleDB.CreateCommand();
                orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";


                m_Data = new BBMOVINData();
                m_Data.OracleDB = OracleDB;
                m_Data.proxy = this.proxy;

                // Only the column layout matters here: dwUI is made from this table, and
                // GetRawData reads WBSRTDATE and WBENTDATE from that row.
                tableUI = new DataTable("UIData");
                tableUI.Columns.Add("INVDATE", typeof(string));
                tableUI.Columns.Add("LASTINVDATE", typeof(string));
                tableUI.Columns.Add("WBSRTDATE", typeof(string));
                tableUI.Columns.Add("WBENTDATE", typeof(string));

                // 设定默认值
                txtBMONTH.Text = m_Data.Right("00" + DateTime.Now.Month.ToString(), 2);
                txtBYEAR.Text = DateTime.Now.Year.ToString();
                txtBDAY.Text = DateTime.Now.Day.ToString();
                txtEMONTH.Text = m_Data.Right("00" + DateTime.Now.Month.ToString(), 2);
                txtEYEAR.Text = DateTime.Now.Year.ToString();
                txtEDAY.Text = DateTime.Now.Day.ToString();

                flagRegenerateLastMonthData = false;
            }
            catch (System.Exception ex)
            { ReflectionStudio.Core.Events.Tracer.Error(ex.StackTrace, ex); }
        }


        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // setUI is emptied and AcceptChanges clears its row states before the merge, so
                // rows from an earlier query do not remain beside the new ones.
                finishedcount = 0;
                setUI.Clear();
                setUI.AcceptChanges();
                
                string b4y = txtBYEAR.Text;
                string b4m = m_Data.Right("00" + txtBMONTH.Text, 2);
                string b4d = m_Data.Right("00" + txtBDAY.Text, 2);

                string enty = txtEYEAR.Text;
                string entm = m_Data.Right("00" + txtEMONTH.Text, 2);
                string entd = m_Data.Right("00" + txtEDAY.Text, 2);

                // Year, month and day are joined with no separators. GetRawData compares these
                // strings as text against INCOMEDAT, so the parts need fixed widths for the range
                // to order correctly: a day typed as 5 would compare above 10 as text.
                string b4date = b4y + m_Data.Right("00" + b4m, 2) + m_Data.Right("00" + b4d, 2);
                string entdate = enty + m_Data.Right("00" + entm, 2) + m_Data.Right("00" + entd, 2);

                dwUI["WBSRTDATE"] = b4date;
                dwUI["WBENTDATE"] = entdate;


                // Copied on every query, so a temporary true value reaches m_Data only for the
                // call that btnRegenerateLastInv_Click wraps.
                m_Data.flagRegenerateLastMonthData = flagRegenerateLastMonthData;
                using (LongOperation opr = new LongOperation(this, "读取符合条件的记录"))
                {
                    // BuildBABST returns a new DataSet whose BBMOVIN table is merged into setUI.
                    // The grid then binds to that table by name.
                    setResult = m_Data.BuildBABST(dwUI);
                    this.setUI.Merge(setResult);
                    totalrecord = setUI.ABPOS.Rows.Count;
                    MasterDg.DataContext = setUI.Tables["BBMOVIN"];               
                }



            }
            catch (System.Exception ex)
            { ReflectionStudio.Core.Events.Tracer.Error(ex.StackTrace, ex); }
        }

        

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dateChooser = (DatePicker)this.FindName("DateChooser");
                // setUI is the iNTEXDataSet resource of this window, so the grid and the report
                // read the same instance.
                setUI = (INTEXDataSet)this.TryFindResource("iNTEXDataSet");
                // tableUI comes from SetUp, so SetUp must have run before the window loads.
                dwUI = tableUI.NewRow();
            }
            catch (System.Exception ex)
            { ReflectionStudio.Core.Events.Tracer.Error(ex.StackTrace, ex); }
        }


        /// <summary>
        /// Handles the SelectionChanged event of the Any ItemsControl.
        /// </summary>
        public void ItemsControls_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            DataRowView dataRowView = null;
            try
            {
                ItemsControl itemsControl = sender as ItemsControl;
                ICollectionView view = CollectionViewSource.GetDefaultView(itemsControl.ItemsSource);
                if (e.AddedItems.Count > 0)
                {
                    dataRowView = e.AddedItems[0] as DataRowView;
                }
            }
            catch (System.Exception ex)
            { ReflectionStudio.Core.Events.Tracer.Error(ex.StackTrace, ex); }
        }

        private void Date_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The three report buttons differ only in the print mode string ("JustExcel", "OpenExcel"
        /// or "DirectPrint") that GenerateReport hands to the report's base class.
        /// </summary>
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {              
                
                string PrintType = "JustExcel";
                GenerateReport(PrintType);
            }
            catch (System.Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            return;
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string PrintType = "DirectPrint";
            GenerateReport(PrintType);
            return;
        }

        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            string PrintType = "OpenExcel";
            GenerateReport(PrintType);
            return;

        }

        /// <summary>
        /// Each call builds a fresh BBMOVINData with the dictionary constructor to obtain its
        /// exAgent, hides that Excel application and gives the same agent to a fresh BBMOVINReport.
        /// The report then writes whatever setUI holds from the last query.
        /// </summary>
        public void GenerateReport(string PrintType)
        {
            System.Diagnostics.Process[] ExcelProcess = System.Diagnostics.Process.GetProcessesByName("EXCEL");

            using (LongOperation opr = new LongOperation(this, "读取符合条件的记录"))
            {
                m_DataX = new BBMOVINData(dicParamater);
                m_DataX.exAgent._app.Visible = false;
                m_DataX.OracleDB = OracleDB;
                m_DataX.proxy = this.proxy;
                m_rpt = new BBMOVINReport(dicParamater);
                m_rpt.dsSource = setUI;
                m_rpt.PrintType = PrintType;

                // Sharing the agent means the report writes into the hidden Excel instance
                // prepared above.
                m_rpt.exAgent = m_DataX.exAgent;
                m_rpt.WriteExcelReport("EXCEL");
            }
        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
        }


        /// <summary>
        /// Raises the flag only around a synchronous call to btnQuery_Click. Passing null sender
        /// and args works because that handler does not read them, and its own catch lets the reset
        /// line always run.
        /// </summary>
        private void btnRegenerateLastInv_Click(object sender, RoutedEventArgs e)
        {
            flagRegenerateLastMonthData = true;
            btnQuery_Click(null, null);
            flagRegenerateLastMonthData = false;
        }

        private void SUMDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }
}
