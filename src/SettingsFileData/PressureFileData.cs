using System.Windows.Forms;
using System.Data;

namespace SettingsFileData
{
    /// <summary>
    /// Sensor settings kept as Key/Value rows in a DataSet named SensorSettings.
    /// </summary>
    public class PressureFileData : XmlFileData
    {
        #region Class variables

        #region Data tables

        /// <summary>
        /// Sensor data
        /// </summary>
        public System.Data.DataTable SensorData;

        #endregion

        #endregion

        //======================================================================

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PressureFileData(string FileName)
        {
            // create the Data struct to store the various XML tables 
            MyDataSet = new System.Data.DataSet("SensorSettings");

            // now add the tables
            AddIdosDataTable();

            // now read in the file
            Initialise(FileName);

        }
        #endregion

        //======================================================================

        /// <summary>
        /// Sets up the idos data table 
        /// </summary>
        void AddIdosDataTable()
        {
            // The table must exist before Initialise reads the file, so the constructor adds it
            // first. With no DataType set, both columns hold strings.
            SensorData = MyDataSet.Tables.Add("Sensor");

            System.Data.DataColumn column = new
               System.Data.DataColumn();

            //Name
            column.ColumnName = "Key";
            SensorData.Columns.Add(column);


            //Value
            column = new System.Data.DataColumn();
            // A fresh column is needed. A column already in a table cannot be added again, and
            // doing so throws ArgumentException.
            column.ColumnName = "Value";
            SensorData.Columns.Add(column);

        }


    }
}
