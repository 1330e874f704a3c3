/*
 * Keeps settings as Key/Value rows in a single table named by the caption, loaded from an XML file
 * through the base class, which also rewrites or deletes that file.
 */
using System.Data;
using System.IO;
namespace SettingsFileData
{
   public class AmcSettingsData : XmlFileData
    {
        public DataTable SettingsTable;
        public bool  NewlyCreated;

        public AmcSettingsData(string filename, string caption)
        {
            // The table must exist before Initialise runs, because Initialise clears and fills
            // MyDataSet.
            CreateSettingsTable(caption);
            NewlyCreated = !Initialise(filename);
        }

		private void CreateSettingsTable (string caption)
		{
		MyDataSet = new DataSet (caption);
		SettingsTable = MyDataSet.Tables.Add (caption);

		//Create the "Key column"
		DataColumn myColumn = new DataColumn ();
		myColumn.ColumnName = "Key";
		SettingsTable.Columns.Add (myColumn);

		// Create the "Value" column
		myColumn = new DataColumn ();
		myColumn.ColumnName = "Value";
		SettingsTable.Columns.Add (myColumn);
		
		}//Create Setting Table

		internal void ReloadSettingsFile ()
		{
			// Clearing first keeps reloaded rows from piling onto the old ones.
			this.MyDataSet.Clear ();
			this.Initialise (this.Filename);
		}

		public void	ClearFile()
		{
			MyDataSet.Clear();
			if (File.Exists(this.Filename))
				File.Delete(this.Filename);

			// Rewrites the file from the now-empty DataSet.
			this.WriteXml(this.Filename);
			this.m_bDelayedWrite = false; 
		}//ClearFile
	}//AmcSettingsData
}// namespace SettingsFileData
