/*
 * Holds the settings of one display function (a units index, a caption, a utility selection and a
 * two-point linear scaling) and moves each between its fields and a DataTable through the
 * file-data helper. Serialise(true) reads every setting from the table and Serialise(false) writes
 * them all back. On the way, the two X scaling points are converted between the instrument's base
 * units and the selected user units. Static helpers turn unit, sensor, thermocouple, RTD, utility
 * and mode indexes into language strings by building a fresh array and indexing into it.
 * MyFileData and the table must be assigned before any file operation, since this class never
 * creates them.
 */
using System;
using System.Data;
using Welvirix;

namespace NorleVel
{
    public class FunctionData
    {
        /// <summary>
        /// Keys under which settings are saved in the table; saved data is matched by these exact
        /// strings, so renaming one loses the link to values already saved.
        /// </summary>
        protected const string StrUnits = "Units";
        protected const string StrRange = "Range";
        protected const string StrCaption = "Caption";
        protected const string StrUtilities = "Utility";

        /// <summary>
        /// Scaling keys stay private, so subclasses reach them only through the scaling read and
        /// write methods below.
        /// </summary>
        private const string StrScalingState = "ScalingState";
        private const string StrScalingLabel = "ScalingLabel";
        private const string StrScalingX1 = "ScalingX1Value";
        private const string StrScalingX2 = "ScalingX2Value";
        private const string StrScalingY1 = "ScalingY1Value";
        private const string StrScalingY2 = "ScalingY2Value";
        /// <summary>
        /// File Handler
        /// </summary>

        protected SettingsFileData.XmlFileData MyFileData;
        /// <summary>
        /// While this stays UT_UNKNOWN, GetUnitsString() returns an empty string, and its integer
        /// value is still what the X scaling conversions pass as the units type.
        /// </summary>
        protected E_UNITS_TYPE m_eUnitsType = E_UNITS_TYPE.UT_UNKNOWN;
        /// <summary>
        /// Every Get and Save passes this field by ref, so if the helper replaces the table, the
        /// field picks up the replacement.
        /// </summary>
        protected DataTable MyDataTable;
        protected E_FUNCTION_TYPE MyFunctionType;

        protected int MyDisplayWindow;

        /// <summary>
        /// An index into the label array of the current units type, not a quantity; for pressure, 0
        /// is the first label, mbar.
        /// </summary>
        private int Units;
        private string Caption;
        private int Utility;

        /// <summary>
        /// Passed as the default when the caption is read, and copied into Caption by
        /// SetDefaultValues.
        /// </summary>
        protected string DefaultCaption = "";

        /// <summary>
        /// The points (X1,Y1) and (X2,Y2) define the line used by ScalingCalculate. X values are
        /// held in user units here, while Y values are saved as they are, so the initial line maps
        /// X onto 0 to 100.
        /// </summary>
        protected bool ScalingState = false;
        protected string ScalingLabel = string.Empty;
        protected double ScalingX1 = 0.0;
        /// <summary>
        /// These are only the fallbacks handed to the X1 and X2 reads; changing them does not alter
        /// ScalingX1 or ScalingX2 until the next read from file.
        /// </summary>
        protected double DefaultScalingX1 = 0.0;
        protected double ScalingX2 = 0.0;
        protected double DefaultScalingX2 = 0.0;
        protected double ScalingY1 = 0.0;
        protected double ScalingY2 = 100.0;
        /// <summary>
        /// Stores the caller's table instance, so later reads and writes work on the table the
        /// caller holds.
        /// </summary>
        public void SetDataTable(ref DataTable dt)
        {
            MyDataTable = dt;
        }

        /// <summary>
        /// Sets the function type and swaps the table in one step; the other overload below changes
        /// only the type.
        /// </summary>
        protected virtual void SetFunctionType(E_FUNCTION_TYPE eFnType, ref DataTable dt)
        {
            MyFunctionType = eFnType;
            MyDataTable = dt;
        }

        protected virtual void SetFunctionType(E_FUNCTION_TYPE eFnType)
        {
            MyFunctionType = eFnType;
        }

        /// <summary>
        /// Only the window id is set here; MyFileData and MyDataTable stay null until a subclass or
        /// SetDataTable assigns them.
        /// </summary>
        public FunctionData(int WinId)
        {
            SetWindowId(WinId);
        }

        // call this if window position changes
        public virtual void SetWindowId(int WindowId)
        {
            MyDisplayWindow = WindowId;
        }

        public virtual int GetWindowId()
        {
            return MyDisplayWindow;
        }

        public virtual E_UNITS_TYPE GetUnitsType()
        {
            return this.m_eUnitsType;
        }


        
        /// <summary>
        /// Maps each known sensor enum value to its language key; any other value, including an
        /// integer cast that matches no case, gets the unknown-sensor string.
        /// </summary>
        public static string GetSensorTypeString(E_PRESSURE_SENSOR_TYPE eType)
        {
            string szResult = "";

            switch(eType)
            {
                case E_PRESSURE_SENSOR_TYPE.None:
                    szResult = Welvirix.DInstrument.GetLanguageString("ID_SENSOR_TYPE_NONE");
                    break;
                case E_PRESSURE_SENSOR_TYPE.Absolute:
                    szResult = Welvirix.DInstrument.GetLanguageString("ID_SENSOR_TYPE_ABS");
                    break;
                case E_PRESSURE_SENSOR_TYPE.Gauge:
                    szResult = Welvirix.DInstrument.GetLanguageString("ID_SENSOR_TYPE_GAUGE");
                    break;
                case E_PRESSURE_SENSOR_TYPE.Differential:
                    szResult = Welvirix.DInstrument.GetLanguageString("ID_SENSOR_TYPE_DIFF");
                    break;
                case E_PRESSURE_SENSOR_TYPE.SealedGauge:
                    szResult = Welvirix.DInstrument.GetLanguageString("ID_SENSOR_TYPE_SG");
                    break;
                case E_PRESSURE_SENSOR_TYPE.TerpsAbsolute:
                    szResult = Welvirix.DInstrument.GetLanguageString("ID_SENSOR_TYPE_TERPS_ABS");
                    break;
                case E_PRESSURE_SENSOR_TYPE.TerpsSealedGauge:
                    szResult = Welvirix.DInstrument.GetLanguageString("ID_SENSOR_TYPE_TERPS_SG");
                    break;
                default:
                    szResult = Welvirix.DInstrument.GetLanguageString("ID_SENSOR_TYPE_UNKNOWN");
                    break;
            }

			return szResult;
        }


		/// <summary>
		/// Chooses the label builder by units type; any type without a case, such as UT_UNKNOWN,
		/// gives an empty string. Only the pressure branch actually uses iUnits.
		/// </summary>
		public static string GetUnitsString(int iUnits, E_UNITS_TYPE eUnitsType)
        {
            string szResult = "";
            switch(eUnitsType)
            {
                case E_UNITS_TYPE.UT_CURRENT:
                    szResult = FunctionData.GetCurrentUnitsString(iUnits);
                    break;
                case E_UNITS_TYPE.UT_MV:
                    szResult = FunctionData.GetMVUnitsString(iUnits);
                    break;
                case E_UNITS_TYPE.UT_PRESSURE:
                    szResult = FunctionData.GetPressureUnitsString(iUnits);
                    break;
                case E_UNITS_TYPE.UT_VOLTS:
                    szResult = FunctionData.GetVoltsUnitsString(iUnits);
                    break;
                case E_UNITS_TYPE.UT_NONE:
                    szResult = FunctionData.GetNoUnitsString(iUnits);
                    break;
            }

            return szResult;
        }


        /// <summary>
        /// Returns null for every type except pressure, so callers must check for null before
        /// listing other unit types.
        /// </summary>
        public static string[] GetUnitsStringArray(E_UNITS_TYPE eUnitsType)
        {
            string[] szResult = null;

            switch(eUnitsType)
            {
                case E_UNITS_TYPE.UT_PRESSURE :
                    if (Program.Instrument.GetAreaOfUse() == E_AREA_OF_USE.AREA_JAPAN)
                    {
	                    szResult = FunctionData.GetJapanesePressureUnitsStringArray();
                    }
                    else
                    {
	                    szResult = FunctionData.GetPressureUnitsStringArray();
                    }
                    break;
            }

            return szResult;
        }



        /// <summary>
        /// Single-label types report 1 and pressure reports the length of the list for the area of
        /// use (28 entries, or 6 for Japan). Any other type, UT_UNKNOWN included, reports 0.
        /// </summary>
        public static int GetNumberOfUnitsOptions(E_UNITS_TYPE eUnitsType)
        {
            int iNoOfUnits = 0;

            switch(eUnitsType)
            {
                case E_UNITS_TYPE.UT_VOLTS:
                case E_UNITS_TYPE.UT_MV:
                case E_UNITS_TYPE.UT_CURRENT:
                case E_UNITS_TYPE.UT_NONE:
                    iNoOfUnits = 1;
                    break;
                case E_UNITS_TYPE.UT_PRESSURE:
                    
                    if (Program.Instrument.GetAreaOfUse() == E_AREA_OF_USE.AREA_JAPAN)
                    {
                        iNoOfUnits = FunctionData.GetJapanesePressureUnitsStringArray().Length;
                    }
                    else
                    {
                        iNoOfUnits = FunctionData.GetPressureUnitsStringArray().Length;
                    }
                    break;
            }

            return iNoOfUnits;
        }
        

		/// <summary>
		/// Uses the stored index and units type; while the type is unknown, this returns an empty
		/// string whatever Units holds.
		/// </summary>
		public virtual String GetUnitsString()
		{
			return GetUnitsString(Units, m_eUnitsType);
		}

		public virtual int GetUnits()
        {
            return Units;
        }

        public virtual void SetUnits(int NewUnits)
        {
            Units = NewUnits;
        }

        /// <summary>
        /// Passes 0 as the default, so an absent entry most likely yields the first label in the
        /// list.
        /// </summary>
        public virtual void Units_ReadFromFile()
        {
            Units = MyFileData.Get(ref MyDataTable, StrUnits, 0);
        }

        public virtual void Units_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrUnits, Units);
        }

        public void SetDefaultCaption(string defString)
        {
            DefaultCaption = defString;
        }

        public virtual string GetCaption()
        {
            return Caption;
        }

        public virtual void SetCaption(string NewCaption)
        {
            Caption = NewCaption;
        }

        /// <summary>
        /// Reads with DefaultCaption as the fallback, so SetDefaultCaption must run first for that
        /// default to apply.
        /// </summary>
        public virtual void Caption_ReadFromFile()
        {
            Caption = MyFileData.Get(ref MyDataTable, StrCaption, DefaultCaption);
        }

        public virtual void Caption_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrCaption, Caption);
        }

        public virtual void Utility_ReadFromFile()
        {
            Utility = MyFileData.Get(ref MyDataTable, StrUtilities, 0);
        }

        public virtual void Utility_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrUtilities, Utility);
        }

        public virtual int GetUtility()
        {
            return Utility;
        }

        public virtual void SetUtility(int value)
        {
            Utility = value;
        }

        /// <summary>
        /// Index 0 is off and index 1 is 24V; the same index means a different setting on channel
        /// 1, whose list has a 10V entry at index 1.
        /// </summary>
        public static string[] GetCH2VoltsSelectionArray()
        {
            string[] strArray = new string[] {
                Welvirix.DInstrument.GetLanguageString("ID_OFF"),
				Welvirix.DInstrument.GetLanguageString("24V"),
            };

            return strArray;
        }

        public static string[] GetCH1VoltsSelectionArray()
        {
            string[] strArray = new string[] {
                Welvirix.DInstrument.GetLanguageString("ID_OFF"),
                Welvirix.DInstrument.GetLanguageString("10V"),
				Welvirix.DInstrument.GetLanguageString("24V"),
            };

            return strArray;
        }

        /// <summary>
        /// Holds only the Celsius entry, at the same index 0 as in the full temperature list.
        /// </summary>
        public static string[] GetJapaneseTempUnitsStringArray()
        {
            string[] strArray = new string[] {
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_C"),
        	};

            return strArray;
        }

        public static string[] GetTempUnitsStringArray()
        {
            string[] strArray = new string[] {
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_F")
        	};

            return strArray;
        }

		/// <summary>
		/// Always indexes the two-entry list, so iUnits must be 0 or 1, or the lookup throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static string GetTemperatureUnitsString(int iUnits)
		{
			return (FunctionData.GetTempUnitsStringArray()[iUnits]);
		}
				
				/// <summary>
				/// These six entries match the first six of the full pressure list in the same
				/// order, so indexes 0 to 5 name the same unit in both lists.
				/// </summary>
				public static string[] GetJapanesePressureUnitsStringArray()
        {
						string[] strArray = new string[] {
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MBAR"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_BAR"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_PA"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_HPA"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_KPA"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MPA")
							};

						return strArray;
				}

        /// <summary>
        /// 28 entries; the position of each entry is the Units value saved for that pressure unit,
        /// so inserting or reordering entries changes the meaning of saved indexes.
        /// </summary>
        public static string[] GetPressureUnitsStringArray()
        {
            string[] strArray = new string[] {
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MBAR"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_BAR"),
			          Welvirix.DInstrument.GetLanguageString("ID_UNITS_PA"),
				        Welvirix.DInstrument.GetLanguageString("ID_UNITS_HPA"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_KPA"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MPA"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MMHG_0C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_CMHG_0C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MHG_0C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_INHG_0C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_KGCM2"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_KGM2"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MMH2O_4C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_CMH2O_4C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MH2O_4C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_TORR"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_ATM"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_PSI"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_LBFT2"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_INH2O_4C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_INH2O_20C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_INH2O_60F"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_FTH20_4C"),
							  Welvirix.DInstrument.GetLanguageString("ID_UNITS_FTH20_20C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_FTH20_60F"),
  							Welvirix.DInstrument.GetLanguageString("ID_UNITS_MMH2O_20C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_CMH2O_20C"),
								Welvirix.DInstrument.GetLanguageString("ID_UNITS_MH2O_20C"),
        	};

            return strArray;
        }

        /// <summary>
        /// Always uses the full list, whatever the area of use; an index outside 0 to 27 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string GetPressureUnitsString(int iUnits)
        {
            return (FunctionData.GetPressureUnitsStringArray()[iUnits]);
        }

        /// <summary>
        /// Volts has a single unit, so iUnits is ignored; the same holds for the millivolt, current
        /// and no-units helpers.
        /// </summary>
        public static string GetVoltsUnitsString(int iUnits)
        {
            return Welvirix.DInstrument.GetLanguageString("ID_UNITS_VOLTS");
        }

        public static string GetMVUnitsString(int iUnits)
        {
            return Welvirix.DInstrument.GetLanguageString("ID_UNITS_MV");
        }

        public static string GetNoUnitsString(int iUnits)
        {
            return string.Empty;
        }

        public static string[] GetResistanceUnitsStringArray()
        {
            string[] strArray = new string[] {
                Welvirix.DInstrument.GetLanguageString("ID_UNITS_OHMS"),
                Welvirix.DInstrument.GetLanguageString("ID_UNITS_KOHMS"),
				Welvirix.DInstrument.GetLanguageString("ID_UNITS_MOHMS")
        	};

            return strArray;
        }

        /// <summary>
        /// Valid indexes are 0 to 2 (ohms, kilohms, megohms).
        /// </summary>
        public static string GetResistanceUnitsString(int iUnits)
        {
            return (FunctionData.GetResistanceUnitsStringArray()[iUnits]);
        }

        public static string GetCurrentUnitsString(int iUnits)
        {
            return Welvirix.DInstrument.GetLanguageString("ID_UNITS_MA");
        }
		

        public static string[] GetFreqUnitsStringArray()
        {
            string[] strArray = new string[] {
                Welvirix.DInstrument.GetLanguageString("ID_UNITS_HZ"),
                Welvirix.DInstrument.GetLanguageString("ID_UNITS_KHZ"),
				Welvirix.DInstrument.GetLanguageString("ID_UNITS_CPM"),
				Welvirix.DInstrument.GetLanguageString("ID_UNITS_CPH")
        	};

            return strArray;
        }

        /// <summary>
        /// Valid indexes are 0 to 3, matching the order of the list above.
        /// </summary>
        public static string GetFrequencyUnitsString(int iUnits)
        {
            return (FunctionData.GetFreqUnitsStringArray()[iUnits]);
        }

		public static string[] GetUtilitiesStringArray()
        {
            string[] strArray = new string[] {
                					Welvirix.DInstrument.GetLanguageString("ID_UTILITY_NONE"), 
													Welvirix.DInstrument.GetLanguageString("ID_UTILITY_LEAKTEST"), 
													Welvirix.DInstrument.GetLanguageString("ID_UTILITY_MAXMIN"),
													Welvirix.DInstrument.GetLanguageString("ID_UTILITY_SWITCHTEST"),
													Welvirix.DInstrument.GetLanguageString("ID_UTILITY_RELIEFVALVE")
        	};

            return strArray;
        }

		/// <summary>
		/// Index 0 is no utility and indexes 1 to 4 follow the order of the list; an index of 5 or
		/// more throws.
		/// </summary>
		public static string GetUtilitiesString(int iUtility)
		{
			string[] arrStr = FunctionData.GetUtilitiesStringArray();
			return (arrStr[iUtility]);
		}
	
				
		/// <summary>
		/// 20 entries: twelve lettered thermocouple types followed by eight further types; the
		/// position is the index that GetTCTypeString accepts.
		/// </summary>
		public static string[] GetTCTypeStringArray()
        {
            string[] strArray = new string[] {
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_B_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_C_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_D_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_E_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_J_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_K_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_L_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_N_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_R_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_S_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_T_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_U_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_TC_RUS1_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_TC_RUS2_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_TC_RUS3_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_TC_RUS4_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_TC_RUS5_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_TC_RUS6_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_TC_RUS7_TYPE"),
								Welvirix.DInstrument.GetLanguageString("ID_TCTYPE_TC_RUS8_TYPE"),
              };

            return strArray;
        }

		public static string GetTCTypeString(int iTCType)
		{
      string[] arrStr = FunctionData.GetTCTypeStringArray();
			return (arrStr[iTCType]);
		}

    /// <summary>
    /// 0 gives manual and 1 gives automatic; any other index throws.
    /// </summary>
    public static string GetCJModeString(int iCJMode)
    {
        string[] str = { 
						Welvirix.DInstrument.Translate("ID_MANUAL"),
                        Welvirix.DInstrument.Translate("ID_AUTOMATIC")
                        };
        return str[iCJMode];
    }

    /// <summary>
    /// 0 gives rising and 1 gives falling; any other index throws.
    /// </summary>
    public static string GetReliefValveTestTypeString(int iType)
    {
        string[] str = { 
						Welvirix.DInstrument.Translate("ID_RISING"),
                        Welvirix.DInstrument.Translate("ID_FALLING")
                        };
        return str[iType];
    }

		/// <summary>
		/// 21 entries; the position of each entry is the index GetRTDTypeString accepts.
		/// </summary>
		public static string[] GetRTDTypeStringArray()
        {
            string[] strArray = new string[] {
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT50"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT100"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT200"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT500"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT1000"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_D100"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_NI100"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_NI120"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_CU10"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT100_392"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT50_385"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT400_385"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT46_391"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT50_391"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_PT100_391"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_CU50_428"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_CU100_428"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_CU50_426"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_CU53_426"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_CU100_426"),
								Welvirix.DInstrument.GetLanguageString("ID_RTDTYPE_NI100_617"),
              };

            return strArray;
        }

		public static string GetRTDTypeString(int iRTDType)
		{
      string[] arrStr = FunctionData.GetRTDTypeStringArray();
			return (arrStr[iRTDType]);
		}
	

		///////////////////////////////////////////////
		//////////////// SCALING //////////////////////
		///////////////////////////////////////////////


		public bool GetScalingState()
		{
			return ScalingState;
		}


		public void SetScalingState(bool value)
		{
			ScalingState = value;
		}


		public void ScalingState_ReadFromFile()
		{
			// Reads with false as the default, so an absent entry leaves scaling off.
			ScalingState = MyFileData.Get(ref MyDataTable, StrScalingState, false);
		}
		
		
		public void ScalingState_WriteToFile()
		{
			MyFileData.Save(ref MyDataTable, StrScalingState, ScalingState);
		}


		public string GetScalingLabel()
		{
			return ScalingLabel;
		}


		public void SetScalingLabel(string value)
		{
			ScalingLabel = value;
		}

		
		public void ScalingLabel_ReadFromFile()
		{
			// Reads with an empty label as the default, not the "%" that SetScalingDefaults
			// assigns in memory.
			ScalingLabel = MyFileData.Get(ref MyDataTable, StrScalingLabel, string.Empty);
		}
		
		
		public virtual void ScalingLabel_WriteToFile()
		{
			MyFileData.Save(ref MyDataTable, StrScalingLabel, ScalingLabel);
		}
		
		
		public double GetScalingX1()
		{
			return ScalingX1;
		}
		
		
		public void SetScalingX1(double value)
		{
			ScalingX1 = value;
		}
		

		public void ScalingX1_ReadFromFile()
		{
            // The file holds X1 in base units. It is converted with the current units type and
            // index, so Units must be read first; Serialise orders the reads that way.
            // valToDisplay starts as the raw value, so it keeps that value if the call does not
            // write to it.
            double valRead = MyFileData.Get(ref MyDataTable, StrScalingX1, DefaultScalingX1);
			double valToDisplay = valRead;
			Welvirix.DLL.BaseToUserUnits(
				(int)GetUnitsType(),
				GetUnits(),
				valRead, 
				ref valToDisplay
				);
			SetScalingX1(valToDisplay);
		}
		

		public void ScalingX1_WriteToFile()
		{
			// Converts the in-memory user-unit value back to base units before saving, so the
			// saved X1 does not depend on which units were selected.
			double newVal = 0;
			Welvirix.DLL.UserToBaseUnits(
				(int)GetUnitsType(), 
				GetUnits(), 
				GetScalingX1(), 
				ref newVal
				);
					
			MyFileData.Save(ref MyDataTable, StrScalingX1, newVal);			
		}
		

		public double GetScalingX2()
		{
			return ScalingX2;
		}
		
		
		public void SetScalingX2(double value)
		{
			ScalingX2 = value;
		}


		public void ScalingX2_ReadFromFile()
		{
            // Same base-to-user conversion as X1, with DefaultScalingX2 as the fallback.
            double valRead = MyFileData.Get(ref MyDataTable, StrScalingX2, DefaultScalingX2);
			double valToDisplay = valRead;
			Welvirix.DLL.BaseToUserUnits(
				(int)GetUnitsType(),
				GetUnits(),
				valRead, 
				ref valToDisplay
				);
			SetScalingX2(valToDisplay);
		}


		public void ScalingX2_WriteToFile()
		{
			// Same user-to-base conversion as X1 before saving.
			double newVal = 0;
			Welvirix.DLL.UserToBaseUnits(
				(int)GetUnitsType(), 
				GetUnits(), 
				GetScalingX2(), 
				ref newVal
				);
					
			MyFileData.Save(ref MyDataTable, StrScalingX2, newVal);
		}


		public double GetScalingY1()
		{
			return ScalingY1;
		}
		
		
		public void SetScalingY1(double value)
		{
			ScalingY1 = value;
		}	
		

		public void ScalingY1_ReadFromFile()
		{
			// Y values are saved without conversion; the 0.0 default matches the field's initial
			// value.
			ScalingY1 = MyFileData.Get(ref MyDataTable, StrScalingY1, 0.0);
		}		
		

		public void ScalingY1_WriteToFile()
		{
			MyFileData.Save(ref MyDataTable, StrScalingY1, ScalingY1);			
		}		
		

		public double GetScalingY2()
		{
			return ScalingY2;
		}
		
		
		public void SetScalingY2(double value)
		{
			ScalingY2 = value;
		}	
		

		public void ScalingY2_ReadFromFile()
		{
			// The default of 100.0 matches the field's initial value, so an absent entry keeps the
			// upper scaled point at 100.
			ScalingY2 = MyFileData.Get(ref MyDataTable, StrScalingY2, 100.0);
		}		
		

		public void ScalingY2_WriteToFile()
		{
			MyFileData.Save(ref MyDataTable, StrScalingY2, ScalingY2);			
		}


		/// <summary>
		/// Straight line through both points: m is the slope and c the offset. For example, X1=2,
		/// X2=12, Y1=0 and Y2=100 give m=10 and c=100-120=-20, so x=7 returns 50. If X1 equals X2,
		/// the slope is undefined and x is returned unchanged.
		/// </summary>
		public double ScalingCalculate(double x)
		{		
			if (ScalingX2 == ScalingX1)
			{
				return x;
			}
			double m = (ScalingY2 - ScalingY1) / (ScalingX2 - ScalingX1);
			double c = ScalingY2 - (m * ScalingX2);
			return ((m * x) + c);
		}


		/// <summary>
		/// Inverse of ScalingCalculate. With the example above, y=50 gives (50+20)/10=7. If Y1
		/// equals Y2 the slope is 0 and cannot be inverted, so y is returned unchanged, as it is
		/// when X1 equals X2.
		/// </summary>
		public double ScalingReverse(double y)
		{
			if (ScalingX2 == ScalingX1)
			{
				return y;
			}
			double m = (ScalingY2 - ScalingY1) / (ScalingX2 - ScalingX1);
			double c = ScalingY2 - (m * ScalingX2);

			if (m == 0.0)
			{
				return y;
			}
			return ((y - c) / m);	
		}	


		/// <summary>
		/// A difference between two values scales by the slope alone, because the offset cancels.
		/// With m=10, a change of 1 becomes 10 whatever c is.
		/// </summary>
		public double ScalingCalculateDelta(double dBaseValue)
		{		
			if (ScalingX2 == ScalingX1)
			{
				return dBaseValue;
			}
			double m = (ScalingY2 - ScalingY1) / (ScalingX2 - ScalingX1);
			return (m * dBaseValue);
		}

		/// <summary>
		/// Divides by the slope to turn a scaled difference back into a base difference; a zero
		/// slope or equal X points return the input unchanged.
		/// </summary>
		public double ScalingReverseDelta(double dScaledValue)
		{
			if (ScalingX2 == ScalingX1)
			{
				return dScaledValue;
			}
			double m = (ScalingY2 - ScalingY1) / (ScalingX2 - ScalingX1);
			if (m == 0.0)
			{
				return dScaledValue;
			}
			return (dScaledValue / m);	
		}	

		/// <summary>
		/// Resets only caption, units and utility; the scaling fields are left as they are and are
		/// set through SetScalingDefaults instead.
		/// </summary>
		public virtual void SetDefaultValues()
		{
			Caption = DefaultCaption;
			Units = 0;
			Utility = 0;
		}

		public void SetDelayedWrite(bool bState)
		{
			// Passes the flag straight to the file-data helper; its effect on Save depends on that
			// helper.
			MyFileData.DelayedWrite = bState;
		}

		public void WriteDataFile()
		{
			// Asks the file-data helper to write its XML file; call this after writes when delayed
			// writing is on.
			MyFileData.WriteXmlFile();
		}

		/// <summary>
		/// True reads every setting from the table and false writes them all. Units comes first in
		/// both lists because the X1 and X2 conversions use the current units index; reading X1
		/// before Units would convert with a stale index.
		/// </summary>
		public virtual void Serialise(bool bDirection)
		{
			if (bDirection == true)
			{
				Units_ReadFromFile();
				Caption_ReadFromFile();
                Utility_ReadFromFile();
				ScalingState_ReadFromFile();
				ScalingLabel_ReadFromFile();
				ScalingX1_ReadFromFile();
				ScalingX2_ReadFromFile();
				ScalingY1_ReadFromFile();
				ScalingY2_ReadFromFile();
			}
			else
			{
				Units_WriteToFile();
				Caption_WriteToFile();
                Utility_WriteToFile();
				ScalingState_WriteToFile();
				ScalingLabel_WriteToFile();
				ScalingX1_WriteToFile();
				ScalingX2_WriteToFile();
				ScalingY1_WriteToFile();
				ScalingY2_WriteToFile();
			}
		}


		/// <summary>
		/// For example, arguments of (-10, 10) make a later read without saved values map -10 to 0%
		/// and +10 to 100%. Only the default X values are set here, so ScalingX1 and ScalingX2 keep
		/// their current values until they are read.
		/// </summary>
		protected void SetScalingDefaults(double dNegativeFS, double dPositiveFS)
		{
			ScalingState = false;
			ScalingLabel = "%";
			DefaultScalingX1 = dNegativeFS;
			DefaultScalingX2 = dPositiveFS;
			ScalingY1 = 0.0;
			ScalingY2 = 100.0;
		}
	}
}
