using System;
using System.Data;
/// <summary>
/// XMl File Data Type
/// </summary>
namespace SettingsFileData
{

	/// <summary>
	/// Used to save settings locally.
	/// </summary>
	public class XmlFileData
	{
		public const string sDateAndTime = "DATE TIME";
		
		/// <summary>
		/// A collection of tables.
		/// </summary>
		protected DataSet MyDataSet;
		private string xmlFile = string.Empty;
		protected bool m_bDelayedWrite;

		/// <summary>
		/// The name of the settings file.
		/// </summary>
		public string Filename
		{
			get
			{
				return xmlFile;
			}//get
		}//property Filename

		/// <summary>
		/// Data only written to file when this is set to true. Remember to set it back to false and then call DataWrite().
		/// </summary>
		public bool DelayedWrite
		{
			get
			{
				return m_bDelayedWrite;
			}//get
			set
			{
				m_bDelayedWrite = value;
			}//set
		}//property DelayedWrite

		/// <summary>
		/// Called when the class is first created.
		/// </summary>
		public XmlFileData(){
		}//constructor XmlFileData

		/// <summary>
		/// Called after constructor.
		/// Each column name in the data file is a setting 
		/// that you can save and restore upon reload of your
		/// Application.  Should mainly be used to store Job
		/// specific settings.
		/// File data is only loaded into memory for speed
		/// accesss.
		/// </summary>
		public bool Initialise(string strfile)
		{
			xmlFile = strfile;
			
			bool bFileExists = true;

			if (System.IO.File.Exists(xmlFile))
				try
				{
					MyDataSet.Clear();
					MyDataSet.ReadXml(xmlFile);
				}
				catch	//Original opening of file may not actually have data
				{
					// A file that fails to read is deleted and rewritten from the dataset as it
					// stands after Clear, and it still counts as existing.
					System.IO.File.Delete(xmlFile);
					WriteXml(xmlFile);
				}
			else
				bFileExists = false;
			
			m_bDelayedWrite = false;

			// False only when the file was absent; nothing is written in that case.
			return bFileExists;
		}//Initialise

		/// <summary>
		/// Saves the boolean value.
		/// </summary>
		/// <param name="Key">The name of the settings
		/// <param name="Value">The value of the settings
		public void Save(ref DataTable dt, string Key, bool Value)
		{
			Save(ref dt, Key, System.Convert.ToString(Value));
		}//bool Surrogate

		/// <summary>
		/// Saves the int value.
		/// </summary>
		/// <param name="Key">The name of the settings
		/// <param name="Value">The value of the settings
		public void Save(ref DataTable dt, string Key, int Value)
		{
			Save(ref dt, Key, System.Convert.ToString(Value));
		}//int Surrogate

		/// <summary>
		/// Saves the long value.
		/// </summary>
		/// <param name="Key">The name of the settings
		/// <param name="Value">The value of the settings
		public void Save(ref DataTable dt, string Key, long Value)
		{
			Save(ref dt, Key, System.Convert.ToString(Value));
		}//Save(,,long)

		/// <summary>
		/// Saves the double value.
		/// </summary>
		/// <param name="Key">The name of the settings
		/// <param name="Value">The value of the settings
		public void Save(ref DataTable dt, string Key, double Value)
		{
			Save(ref dt, Key, System.Convert.ToString(Value));
		}//double Surrogate
		
		/// <summary>
		/// Saves the value.
		/// </summary>
		/// <param name="Key">The name of the settings
		/// <param name="Value">The value of the settings
		public void Save(ref DataTable dt, string Key, string Value)
		{
			// A null table makes the save do nothing.
			if (dt != null)
				WriteToFile(ref dt, Key, Value);
		}//void Save
		
		/// <summary>
		/// Writes the value of the file for the specific key.
		/// It will also write the value to the actual file as it writes to memory.
		/// </summary>
		/// <param name="Key"> The key identifier </param>
		/// <param name="Value"> the value to save</param>
		protected void WriteToFile(ref DataTable dt, string Key, string Value)
		{
			object[] myValues = new object[2];
			myValues[0] = Key;
			myValues[1] = Value;
			
			bool bFound = false;
			
			// Every row with a matching key is updated, not just the first, so duplicate keys stay
			// equal; Get returns the first match.
			for (int x = 0; x < dt.Rows.Count; x++)
			{
				DataRow dr = dt.Rows[x];
				
				// The key comparison is ordinal and case-sensitive.
				if((string) dr["Key"] == Key)
				{
					dr["Value"] = Value;
					
					bFound = true;
				}
			}
			
			if(!bFound)
				AddRow(ref dt, Key, Value);
			
			// With DelayedWrite set, changes stay in memory until WriteXmlFile is called.
			if(!m_bDelayedWrite)
				WriteXml(xmlFile);
		}//void WriteToFile

		/// <summary>
		/// Writes the memory (dataset) containing all the keys and values to the file.
		/// </summary>
		public void WriteXmlFile()
		{
			// Clears the delayed flag so later saves write through to the file again.
			m_bDelayedWrite = false;
			WriteXml(xmlFile);
		}//WriteXmlFile
		
		public void WriteXml(string file)
		{
			// Write failures are swallowed, so the caller gets no sign that the file was not
			// updated.
			try
			{
				MyDataSet.WriteXml(xmlFile);
			}
			catch (Exception)
			{
			}
		}//WriteXml
		
		/// <summary>
		/// For booleans.
		/// Retrieves the value of the key and parses it as an boolean.
		/// If key does not exist, it returns the DefaultValue.
		/// </summary>
		/// <param name="Key"> the value for the key </param>
		/// <param name="DefaultValue"> the value to return if the Key does not exist</param>
		public bool Get(ref DataTable dt, string Key, bool DefaultValue)
		{
			// A missing key returns the default's text, which is parsed back, e.g. false ->
			// "false" -> false; bool.Parse ignores case.
			string TheValue = Get(ref dt, Key, System.Convert.ToString(DefaultValue).ToLower());
			
			if (TheValue == null)
				return DefaultValue;
			else
				return bool.Parse(TheValue);
		}//bool Surrogate

		/// <summary>
		/// For integers.
		/// Retrieves the value of the key and parses it as an int.
		/// If key does not exist, it returns the DefaultValue.
		/// </summary>
		/// <param name="Key"> the value for the key </param>
		/// <param name="DefaultValue"> the value to return if the Key does not exist</param>
		public int Get(ref DataTable dt, string Key, int DefaultValue)
		{
			// Stored text that is not a valid int throws FormatException, or OverflowException if
			// it is out of range; the default is not used then.
			string TheValue = Get(ref dt, Key, System.Convert.ToString(DefaultValue).ToLower());
			
			if (TheValue == null)
				return DefaultValue;
			else
				return int.Parse(TheValue);
		}//int Surrogate
		

		/// <summary>
		/// For Long Integers.
		/// Retrieves the value of the key and parses it as an long.
		/// If key does not exist, it returns the DefaultValue.
		/// </summary>
		/// <param name="Key"> the value for the key </param>
		/// <param name="DefaultValue"> the value to return if the Key does not exist</param>
		public long Get(ref DataTable dt, string Key, long DefaultValue)
		{
			string TheValue = Get(ref dt, Key, System.Convert.ToString(DefaultValue).ToLower());

			if (TheValue == null)
				return DefaultValue;
			else
				return long.Parse(TheValue);
		}//long Surrogate
		

		/// <summary>
		/// For doubles.
		/// Retrieves the value of the key and parses it as an double.
		/// If key does not exist, it returns the DefaultValue.
		/// </summary>
		/// <param name="Key"> the value for the key </param>
		/// <param name="DefaultValue"> the value to return if the Key does not exist</param>
		public double Get(ref DataTable dt, string Key, double DefaultValue)
		{
			// Save and Get both use the current culture, so 1.5 saved as "1,5" under a
			// comma-decimal culture only parses back under a matching culture.
			string TheValue = Get(ref dt, Key, System.Convert.ToString(DefaultValue).ToLower());

			if (TheValue == null)
				return DefaultValue;
			else
				return double.Parse(TheValue);
		}//double Surrogate
		
		
		/// <summary>
		/// For strings.
		/// Retrieves the value of the key as a string.
		/// If key does not exist, it returns the DefaultValue.
		/// </summary>
		/// <param name="Key"> the value for the key </param>
		/// <param name="DefaultValue"> the value to return if the Key does not exist</param>
		public string Get(ref DataTable dt, string Key, string DefaultValue)
		{
			if (dt != null)
				foreach (DataRow dr in dt.Rows)
				{
					if ((string)dr["Key"] == Key)
						return (string)dr["Value"];
				}
			
			// Also reached when dt is null.
			return DefaultValue;
		}//string Surrogate;
		
		/// <summary>
		/// Adds a new row to the datasets table.
		/// </summary>
		protected void AddRow(ref DataTable dt, string Key, object Value)
		{
			DataRow myRow = dt.NewRow();
			// Positions 0 and 1 rely on the Key, Value column order that CreateSettingsTable
			// builds.
			myRow[0] = Key;
			myRow[1] = Value;
			dt.Rows.Add(myRow);
		}//addRow
	}//XmlFileData
}//SettingsFileData
