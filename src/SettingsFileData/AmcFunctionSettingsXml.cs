using System.Data;
using System.IO;

namespace SettingsFileData
{
    /// <summary>
    /// Performs our managed amc settings reading and writing
    /// </summary>
    public class AmcFunctionData : XmlFileData
    {
        public DataTable SettingsTable;
        public DataTable[,] MeasureFunctionDataTable;
        public DataTable[,] SourceFunctionDataTable;
        public DataTable AnalysisDataTable;
  
        // whilst we would like to have a settings file available for channel zero, this
        // is currently not provided - therefore the indexing of window ids starts from one.
        public string[] strWindowId = new string[7]{ "Window_1_", "Window_2_", "Window_3_", 
            "Window_4_", "Window_5_", "Window_6_", "Window_7_" };
            
        /// <summary>
        /// Every table is added before Initialise runs, so the data set already has its full set of
        /// tables when the file is loaded.
        /// </summary>
        public AmcFunctionData(string filename, string caption, ref string[] MeasureFunctionNameArray, ref string[] SourceFunctionNameArray)
        {
            // Datadable names are now prefixed by the window number.
            MyDataSet = new DataSet(caption);
            AddGlobalDataTable();
            AddFunctionDataTables(ref MeasureFunctionDataTable, ref MeasureFunctionNameArray);
            AddFunctionDataTables(ref SourceFunctionDataTable, ref SourceFunctionNameArray);
            AddAnalysisDataTable();

            Initialise(filename);
        }

        private void AddGlobalDataTable()
        {
            // Global contains just the global system without the associated data.
            SettingsTable = MyDataSet.Tables.Add("Global");

            DataColumn column;

            // Columns created without a type hold strings, unlike the typed Analysis columns.
            column = new DataColumn();
            column.ColumnName = "Key";
            SettingsTable.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Value";
            SettingsTable.Columns.Add(column);
        }

        private void AddAnalysisDataTable()
        {
            AnalysisDataTable = new DataTable("Analysis");
            MyDataSet.Tables.Add(AnalysisDataTable);
            AnalysisDataTable.Columns.Add("Function", typeof(string));
            AnalysisDataTable.Columns.Add("Area", typeof(int));
            AnalysisDataTable.Columns.Add("InputHigh", typeof(double));
            AnalysisDataTable.Columns.Add("InputLow", typeof(double));
            AnalysisDataTable.Columns.Add("RefHigh", typeof(double));
            AnalysisDataTable.Columns.Add("RefLow", typeof(double));
            AnalysisDataTable.Columns.Add("CalcType", typeof(int));
            AnalysisDataTable.Columns.Add("LinType", typeof(int));
            AnalysisDataTable.Columns.Add("Tolerance", typeof(double));

        }

        private void AddFunctionDataTables(ref DataTable[,] FunctionData, ref string[] FunctionNameArray)
        {
            int size = strWindowId.Length;

            // The array is indexed [window, function], and window index 0 is "Window_1_". For
            // example, 3 names give 7 × 3 = 21 tables.
            FunctionData = new DataTable[size, FunctionNameArray.Length];
            for (int j = 0; j < size; j++)
            {
                int i = 0;
                foreach (string functionName in FunctionNameArray)
                {
                    // Table names must be unique in the data set. A measure and a source function
                    // with the same name would make this Add throw.
                    FunctionData[j, i] = MyDataSet.Tables.Add(strWindowId[j] + functionName);

                    DataColumn column;
                    column = new DataColumn();
                    column.ColumnName = "Key";
                    FunctionData[j, i].Columns.Add(column);

                    column = new DataColumn();
                    column.ColumnName = "Value";
                    FunctionData[j, i].Columns.Add(column);

                    i++;
                }
            }
        }
        internal void ReloadSettingsFile()
        {
            // Clear removes rows only, so the tables and columns stay in place for the reload.
            MyDataSet.Clear();
            Initialise(Filename);
        } 

        //  just clears the data, does not remove the file.
        public void ClearData()
        {
            foreach (DataTable dataTable in MyDataSet.Tables)
            {
                dataTable.Clear();
            }
        }

        // clears the whole setup file, not including any measurements
        // we do this so that AMC and UI can fail gracefully with missing
        // data if the file is absent
        public void ClearFile()
        {
            MyDataSet.Clear();
            if (File.Exists(Filename))
            {
                File.Delete(Filename);
            }
            // The file is written again at the same path after any old copy is deleted.
            WriteXml(Filename);
            m_bDelayedWrite = false;
        }
    }
}
