using System;
using System.Data;

namespace ReflectionStudio.Core.Database
{
    /// <summary>
    /// The INTEX data set that a document fills: the table ABPOS and the tables merged into it.
    /// </summary>
    public class INTEXDataSet : DataSet
    {
        public INTEXDataSet()
        {
            DataSetName = "INTEXDataSet";
            // ABPOS exists from the start but has no columns; merging data into it adds them.
            Tables.Add("ABPOS");
        }

        public DataTable ABPOS
        {
            get { return Tables["ABPOS"]; }
        }
    }
}
