/*
 * Holds the calibrator's function settings in one XML-backed settings object: the selected
 * function and direction for each window, calibration analysis rows keyed by function and area,
 * and a few cached options. The constructor builds measure and source key names for the function
 * types and opens the critical calibrator file; the other methods read or write through that
 * object. Loop selection and document sort order are read lazily on the first Get and then cached.
 * Set only changes the cache, and the sort order reaches the file only through
 * DocSortOrder_WriteToFile.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using NorleVel;
using NorleVel.Main;
using NorleVel.Setup;

namespace Welvirix
{	
	public class DSettingsFunction
	{
		/// <summary>
		/// Settings key under which the document sort order flag is stored.
		/// </summary>
		const string StrDocSortOrderSetting = "DocSortOrderSetting";

		/// <summary>
		/// Keys indexed by a 0-based area: area 0 uses WINDOW 1 FUNCTION and area 6 uses WINDOW 7
		/// FUNCTION. An area outside 0 to 6 throws IndexOutOfRangeException in the get and set
		/// methods.
		/// </summary>
		public string[] strSelectedFunction = new string[] { 
		"WINDOW 1 FUNCTION", 
		"WINDOW 2 FUNCTION", 
		"WINDOW 3 FUNCTION", 
		"WINDOW 4 FUNCTION", 
		"WINDOW 5 FUNCTION", 
		"WINDOW 6 FUNCTION", 
		"WINDOW 7 FUNCTION"};

		/// <summary>
		/// Direction keys use the same 0-based area index as strSelectedFunction.
		/// </summary>
		public string[] strSelectedFunctionDir = new string[] { 
		"WINDOW 1 DIRECTION", 
		"WINDOW 2 DIRECTION", 
		"WINDOW 3 DIRECTION", 
		"WINDOW 4 DIRECTION", 
		"WINDOW 5 DIRECTION", 
		"WINDOW 6 DIRECTION", 
		"WINDOW 7 DIRECTION"};

		/// <summary>
		/// Filled by the constructor and passed by ref to the settings object.
		/// </summary>
		public string[] MeasureFunctionArray;
        public string[] SourceFunctionArray;

		private SettingsFileData.AmcFunctionData CalibratorSetting;

        public DataTable [,] MeasureFunctionDataTable
        {
            get
            {
                // Returns null when no settings object exists, rather than throwing.
                if (CalibratorSetting != null)
                {
                    return CalibratorSetting.MeasureFunctionDataTable;
                }

                return null;
            }
        }

        public DataTable[,] SourceFunctionDataTable
        {
            get
            {
                if (CalibratorSetting != null)
                {
                    return CalibratorSetting.SourceFunctionDataTable;
                }

                return null;
            }
        }

		public DSettingsFunction()
		{
            // Each array gets 55 names, one for each function type value from 0 to 54; a value
            // with no E_FUNCTION_TYPE member prints as its number, so 54 would give MEAS_54 in
            // that case.
            int iSize = 55;

            // These arrays have no initialiser, so they are null at this point and both are always
            // built here.
            if (this.MeasureFunctionArray == null)
            {
                this.MeasureFunctionArray = new string[iSize];

                for (int i = 0; i < iSize; i++)
                {
                    this.MeasureFunctionArray[i] = "MEAS_" + ((E_FUNCTION_TYPE)i).ToString();
                }
            }

            if (this.SourceFunctionArray == null)
            {
                this.SourceFunctionArray = new string[iSize];

                for (int i = 0; i < iSize; i++)
                {
                    this.SourceFunctionArray[i] = "SRC_" + ((E_FUNCTION_TYPE)i).ToString();
                }
			}

            // The settings object is opened on the critical calibrator file under the name
            // CalibratorSettings.
            this.CalibratorSetting = new SettingsFileData.AmcFunctionData(Paths.GetCriticalFile(E_CRITICAL_FILE.CALIBRATOR),
                "CalibratorSettings", ref this.MeasureFunctionArray, ref this.SourceFunctionArray);
		}

        public SettingsFileData.XmlFileData GetXmlFileData()
        {
            return this.CalibratorSetting;
        }

        public void SetDestinationFile(DInstrument.E_INSTRUMENT_MODE eMode)
        {
            string strFile = Paths.GetCriticalFile(E_CRITICAL_FILE.CALIBRATOR);

            string strPath = @"\NANDFlash\AMC\Tasks\";
            string strMainApplication = strPath + "Default.xml";

            // A missing calibrator file is seeded from Default.xml in the tasks folder and loaded
            // only if the copy reports success; an existing file is loaded as it is.
            if (File.Exists(strFile) == false)
            {
                if (DInstrument.FileSetupFunc.CopySettingsFile(strMainApplication,
                    strFile) == true)
                {
					DInstrument.FileSetupFunc.LoadSettingsFile(strFile);
                }
			}
            else
            {
				DInstrument.FileSetupFunc.LoadSettingsFile(strFile);
            }
        }

		protected virtual void SetDefaults()
		{            
		}

		public void ClearSettings()
		{
			SetDefaults();
		}

		public void ClearFile()
		{
			this.CalibratorSetting.ClearFile();

		}
		public void Clear()
		{
			this.CalibratorSetting.ClearData();
		}

		public void Load(string filename)
		{
			this.CalibratorSetting.Initialise(filename);

		}
		public void Reload(string filename)
		{
			// Clears first, then loads the named file.
			Clear();
			Load(filename);
		}

		public void SetSelectedFunction(int iArea, E_FUNCTION_TYPE SelectedTask)
		{
            // The function type is stored as its integer value in text form. GetSelectedFunction
            // reads it back with 0 as the default, so a missing key gives function type 0.
            this.CalibratorSetting.Save(ref this.CalibratorSetting.SettingsTable, this.strSelectedFunction[iArea], ((int)SelectedTask).ToString());

		}

		public void GetSelectedFunction(int iArea, out E_FUNCTION_TYPE SelectedTask)
		{
            int iSelected = this.CalibratorSetting.Get(ref this.CalibratorSetting.SettingsTable, this.strSelectedFunction[iArea], 0);
			SelectedTask = (E_FUNCTION_TYPE)iSelected;
		}

        #region Set/Get Function I/O type - Measure or Source
        public void SetFunctionDir(int iArea, E_IO_TYPE eIoType)
        {
            // The direction is stored as its integer value and is read back with a default of 0.
            this.CalibratorSetting.Save(ref this.CalibratorSetting.SettingsTable, this.strSelectedFunctionDir[iArea], (int)eIoType);

        }

        public void GetFunctionDir(int iArea, out E_IO_TYPE eIoType)
        {
            int iSelected = this.CalibratorSetting.Get(ref this.CalibratorSetting.SettingsTable,
                this.strSelectedFunctionDir[iArea], 0);
            eIoType = (E_IO_TYPE)iSelected;
        }
        #endregion

        public void SetAnalysisData(string funcAreaStr, int area,
            double inputHigh, double inputLow, double refHigh, double refLow,
            E_DOC_CALC_TYPE eCalcType, E_DOC_LIN_TYPE eLinType, double dTol)
        {
            DataRow row;
            // GetAnalysisRow returns either an existing row or a new, unattached row with Function
            // and Area filled in. The new row is added to the table only after its values are set,
            // and the whole file is written on every call.
            GetAnalysisRow(funcAreaStr, area, out row);
            
            row["InputHigh"] = inputHigh;
            row["InputLow"] = inputLow;
            row["RefHigh"] = refHigh;
            row["RefLow"] = refLow;
            row["CalcType"] = (int)eCalcType;
            row["LinType"] = (int)eLinType;
            row["Tolerance"] = dTol;

            if (row.RowState == DataRowState.Detached)
            {
                this.CalibratorSetting.AnalysisDataTable.Rows.Add(row);
            }

            this.CalibratorSetting.WriteXmlFile();
		}

        public bool GetAnalysisData(string funcAreaStr, int area,
            ref double inputHigh, ref double inputLow, ref double refHigh, ref double refLow,
            ref E_DOC_CALC_TYPE eCalcType, ref E_DOC_LIN_TYPE eLinType, ref double dTol)
        {
            DataRow row;
            // When no row exists, false is returned, the ref arguments keep the caller's values,
            // and the new row that GetAnalysisRow made is dropped.
            if (GetAnalysisRow(funcAreaStr, area, out row) == true)
            {
                inputHigh = General.ToDouble(row["InputHigh"]);
                inputLow = General.ToDouble(row["InputLow"]);
                refHigh = General.ToDouble(row["RefHigh"]);
                refLow = General.ToDouble(row["RefLow"]);
                eCalcType = (E_DOC_CALC_TYPE)General.ToInt32(row["CalcType"]);
                eLinType = (E_DOC_LIN_TYPE)General.ToInt32(row["LinType"]);
                // Tolerance is read with an extra 0.1 argument, unlike the other columns.
                dTol = General.ToDouble(row["Tolerance"], 0.1);

                return true;
            }
            return false;
        }

        private bool GetAnalysisRow(string funcAreaStr, int area, out DataRow row)
        {
            // Single quotes are doubled so that DataTable.Select treats them as text; for example,
            // P1's becomes 'P1''s'. A null function name becomes an empty string, and the area is
            // written in quotes.
            string filter = string.Format("Function = '{0:s}' AND Area = '{1:d}'",
                (funcAreaStr ?? string.Empty).Replace("'", "''"), area);

            DataRow[] rows = this.CalibratorSetting.AnalysisDataTable.Select(filter);
            // If several rows match, the first one is used.
            if(rows.Length > 0)
            {
                row = rows[0];
                return true;
            }

            // NewRow gives a row with the table's columns that is not yet in the table, so callers
            // must add it themselves.
            row = this.CalibratorSetting.AnalysisDataTable.NewRow();
            row["Function"] = funcAreaStr;
            row["Area"] = area;

            return false;
        }
        
        protected bool InternalLoopPowerState;
        
        private bool bInternalLoopPowerInitialised;

        public bool GetInternalLoopPowerSetting()
		{
            if (!this.bInternalLoopPowerInitialised)
            {
                this.bInternalLoopPowerInitialised = true;
            }
            return this.InternalLoopPowerState;
		}

        public void SetInternalLoopPowerState(bool value)
        {
            this.InternalLoopPowerState = value;
        }

        #region External Ch 1 Volts Source OFF/ON
        protected int iCH1VoltsSourceSelection;

        public int GetCH1VoltsSourceSelection()
        {
            return this.iCH1VoltsSourceSelection;
        }

        public void SetCh1VoltsSourceSelection(int value)
        {
            this.iCH1VoltsSourceSelection = value;
        }
        #endregion

        #region Loop Source
        protected E_CH2_VOLTS LoopSelection;

        private bool bLoopSelectionInitialised;

        public void ResetLoopSelection()
        {
            this.bLoopSelectionInitialised = false;
        }

        public E_CH2_VOLTS GetLoopSelection()
        {
            // Derived once from the function selected for area 0: FUNCTION_MA_24V gives V24 and
            // anything else gives V0. ResetLoopSelection makes the next call derive it again, and
            // a value set before the first call is replaced.
            if (!this.bLoopSelectionInitialised)
            {
                this.bLoopSelectionInitialised = true;

                E_FUNCTION_TYPE selection = E_FUNCTION_TYPE.FUNCTION_NULL;
                NorleVel.Program.Instrument.UserFunction.GetSelectedFunction(0, out selection);

                if (selection == E_FUNCTION_TYPE.FUNCTION_MA_24V)
                    this.LoopSelection = E_CH2_VOLTS.V24;
                else
                    this.LoopSelection = E_CH2_VOLTS.V0;
            }

            return this.LoopSelection;
        }

        public void SetLoopSelection(E_CH2_VOLTS selection)
        {
            this.LoopSelection = selection;
        }
        #endregion

        #region Doc Sort Order
        protected bool iDocSortOrderSelection;

        private bool bDocSortOrderInitialised;

        public bool GetDocSortOrderSelection()
        {
            // The first call reads the flag from the settings table, with false as the default; a
            // value set through SetDocSortOrderSelection before that call is replaced.
            if (!this.bDocSortOrderInitialised)
            {
                this.DocSortOrder_ReadFromFile();
                this.bDocSortOrderInitialised = true;
            }
            return this.iDocSortOrderSelection;
        }

        public void SetDocSortOrderSelection(bool value)
        {
            // Only changes memory; DocSortOrder_WriteToFile stores it.
            this.iDocSortOrderSelection = value;
        }

        public void DocSortOrder_ReadFromFile()
        {
            this.iDocSortOrderSelection = this.CalibratorSetting.Get(
                ref this.CalibratorSetting.SettingsTable, StrDocSortOrderSetting, false);
        }

        public void DocSortOrder_WriteToFile()
        {
            this.CalibratorSetting.Save(ref this.CalibratorSetting.SettingsTable, StrDocSortOrderSetting, this.iDocSortOrderSelection);
        }
        #endregion
    }
}
