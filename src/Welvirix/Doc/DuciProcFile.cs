/*
 * Reads a calibration procedure file of DUCI commands, sorts the commands into setup, test-init,
 * test-entry, test-point and exit lists, and sends the setup and exit lists to the calibrator. It
 * also writes and reads tab-delimited result files that sit beside the procedure file, one for
 * as-found and one for as-left results. Load runs LoadProcFile, then reads the as-found results
 * and, only if that file exists, the as-left results, finalising each set with CheckProcResults.
 * The shared field m_ResultState chooses which file, which switch result object and which
 * per-channel data every read, store and query works on. m_Filename is set only by Load, so Load
 * must run before ReadResults or StoreResults.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using System.Drawing;
using System.Runtime.InteropServices;


using NorleVel.Utilities;
using Welvirix.UI.Forms;


namespace Welvirix.Doc
{
	/// <summary>
	/// All result methods act on the set chosen by m_ResultState, so callers switch that field
	/// before reading, storing or querying the as-left data.
	/// </summary>
	class DuciProcFile
	{

		[StructLayout( LayoutKind.Sequential )]
		private struct hashKey
		{
			public hashKey( int p1, string p2 ) { PMType = p1; PMRange = p2; }
			// constructor
			public readonly int PMType;
			public readonly string PMRange;
		};

#region constants
		/// <summary>
		/// Appended to m_Filename, which has no extension, to form the result paths: "dir\pump.xyz"
		/// gives "dir\pump.asfound".
		/// </summary>
		const string m_AsFoundExt = ".asfound";
		const string m_AsLeftExt = ".asleft";
		/// <summary>
		/// Comma fields per channel in a legacy proportional TP line; ProcessPropTestPoint treats a
		/// line with this many fields per in-use channel as legacy and works out pass/adjust/fail
		/// itself.
		/// </summary>
		private const int PROPLEGACY = 4;
		/// <summary>
		/// Comma fields per channel in the current proportional TP format; StoreResults always
		/// writes this as DATA_COLUMNS, so a file this class writes is read back on the new-format
		/// path.
		/// </summary>
		private const int PROPNEW = 6;

		// constants
		private const string m_EndOfInit = "TF";
		/// <summary>
		/// LoadProcFile moves these commands out of m_TestInitCmds into m_TnCmds.
		/// </summary>
		private const string m_TestEntryCmd = "TN";
		/// <summary>
		/// LoadProcFile reads the dwell time from this command's parameter; if there are several,
		/// the last one wins.
		/// </summary>
		private const string m_TestPointDwellCmd = "TW";
		internal const string m_TestPointCmd = "TP";
		internal const string m_TestSwitchCmd = "TS";
		private const string m_TestmsgCmd = "TM";
		/// <summary>
		/// ProcessSetupPhase does not send setup commands with this code; StoreResults uses it as
		/// the prefix of the SFI and SFA lines.
		/// </summary>
		private const string m_FuncChangeCmd = "SF";

#endregion 

		#region data

		/// <summary>
		/// GetCmdType assigns these types. Exit commands are not picked by type but by position:
		/// setup-type commands that come after the end-of-init command.
		/// </summary>
		private enum E_CMD_TYPE : int
		{
			E_INVALID_CMD = 0
		, E_SETUP_CMD
		, E_TEST_INIT_CMD
		, E_TEST_PROC_CMD
		, E_EXIT_CMD
		, E_END_INIT
		};

		// set when test initisalisation has been executed
		internal bool m_bSetupDone;

		private string m_ModelStr;

		/// <summary>
		/// One slot per channel. ProcessChannel fills the slots in file order, and m_bInUse marks
		/// the filled ones. Slot order sets the order of channel groups in every TP line, both when
		/// reading and when writing.
		/// </summary>
		internal List<DocTestResults> m_Results;

		internal DocSwitchTestResult m_AsFoundSwitchResult = new DocSwitchTestResult();
		internal DocSwitchTestResult m_AsLeftSwitchResult = new DocSwitchTestResult();

		private bool m_bSwitchTest;
		internal bool IsSwitchTest
		{
			get { return m_bSwitchTest; }
			set { m_bSwitchTest = value; }
		}

		private bool m_bHart;
		internal bool IsHart
		{
			get { return m_bHart; }
			set { m_bHart = value; }
		}

		internal bool TestReset { get; set; }
		internal DocSwitchData.E_TEST_TYPE SwitchTestType { get; set; }

		/// <summary>
		/// Counts the in-use slots so ProcessPropTestPoint can tell formats apart: with 2 channels,
		/// 12 fields means the new format and 8 means legacy.
		/// </summary>
		private int NumInputChannels
		{
			get
			{
				int num = 0;
				for (int i = 0; i< m_Results.Count; i++)
				{
					if( m_Results[i].m_bInUse )
						num++;
				}
				return num;
			}
		}

		/// <summary>
		/// Taken from the DATA_COLUMNS line. It is the stride between channel groups in a TP line,
		/// so with 6 the second in-use channel starts at field 6. ReadResults resets it to 0 before
		/// each file.
		/// </summary>
		private int m_FileDataColumns;


		private E_DOC_RESULT_STATE m_FileType;
		/// <summary>
		/// Load sets this to AS_FOUND and then to AS_LEFT; other code changes it to switch between
		/// the two sets.
		/// </summary>
		internal E_DOC_RESULT_STATE m_ResultState;

		private DateTime m_CalDate;
		private string m_CalDateStr;
		private string m_CalTimeStr;
		/// <summary>
		/// DATE and TIME lines arrive separately, so ProcessDateTime keeps the part of the value
		/// that each line does not set.
		/// </summary>
		internal DateTime m_AsFoundCalDateTime = new DateTime();
		internal DateTime m_AsLeftCalDateTime = new DateTime();

		private DateTime m_DueDate;
		/// <summary>
		/// Comes from the TW command's parameter; GetDwellTime splits it into seconds and
		/// milliseconds.
		/// </summary>
		private decimal m_DwellTime;

		private string m_SerialStr;
		private string m_IdStr;

		/// <summary>
		/// Directory plus base name with no extension, built by Load; both result file paths are
		/// derived from it.
		/// </summary>
		private string m_Filename;

		/// <summary>
		/// Written as one SENSOR line per entry by StoreResults.
		/// </summary>
		internal List<Documenting.CalStdInfo> m_CalStdSensorList = new List<Documenting.CalStdInfo>();

		/// <summary>
		/// Written into the CHANNEL REFERENCE line and into the SFI and SFA lines.
		/// </summary>
		internal int m_RefChannel;
		internal int m_AnalysisChannel;

		// string hash table for looking up model numbers
		Hashtable PMmodelNumbers = new Hashtable();


		/// <summary>
		/// Values written to the SFI and SFA lines; ReadResults has no case for those keys, so
		/// reading a file does not restore them.
		/// </summary>
		internal int RefFunction, RefDirection;
		internal int AnaFunction, AnaDirection;

		// following variables are used while reading the document file
		private int m_FileCurrChannel;
		/// <summary>
		/// Written as the COMMENTS line; ReadResults has no COMMENTS case, so loading does not set
		/// it.
		/// </summary>
		private string m_CalRemarksStr;
		public string CalRemarks
		{
			get { return m_CalRemarksStr; }
			set { m_CalRemarksStr = value; }
		}

		// Document data Ducol proc commands
		private string[] m_ValidInitCmds = { "TA", "TI", "TL", "TN", "TR", "TS", "TT", "TW" };
		/// <summary>
		/// GetCmdType looks up command codes in both lists with Array.IndexOf, so a code must match
		/// an entry exactly.
		/// </summary>
		private string[] m_ValidProcCmds = { "TP" };


		public string[] m_ValidPressUnits ={ "mbar"
			,"bar"
			,"Pa"
			,"hPa"
			,"kPa"
			,"MPa"
			,"mmHg @ 0°C"
			,"cmHg @ 0°C"
			,"mHg @ 0°C"
			,"inHg @ 0°C"
			,"kg/cm2"
			,"kg/m2"
			,"mmH2O @ 4°C"
			,"cmH2O @ 4°C"
			,"mH2O @ 4°C"
			,"Torr"
			,"atm"
			,"psi"
			,"lb/ft2"
			,"inH2O @ 4°C"
			,"inH2O @ 20°C"
			,"inH2O @ 60°F"
			,"ftH2O @ 4°C"
			,"ftH2O @ 20°C"
			,"ftH2O @ 60°F"
			,"mmH2O @ 20°C"
			,"cmH2O @ 20°C"
			,"mH2O @ 20°C"};

		//=== Function Setting Lookup table. 
		// This is ducol sf command index into resource table.
		private string[] m_FunctionNames611 = { " "
			,"ID_DESC_MEAS_CURRENT"
			,"ID_DESC_MEAS_VOLTS"
			,"ID_DESC_MEAS_MV"
			,"ID_DESC_MEAS_TC"
			,"ID_DESC_MEAS_TCMV"
			,"ID_DESC_MEAS_FREQ"
			,"ID_DESC_MEAS_OHMS"
			,"ID_DESC_MEAS_RTD"
			,"ID_DESC_MEAS_CJ"
			,"ID_DESC_PULSES"
			,"ID_DESC_MEAS_AC_VOLTS"
			,"ID_DESC_MEAS_DF_CURRENT"
			,"ID_DESC_MEAS_MA_24V"
			,"ID_DESC_MEAS_DF_VOLTS"
			,"ID_DESC_MEAS_PRESSURE_1"
			,"ID_DESC_MEAS_PRESSURE_2"
			,"ID_DESC_MEAS_IDOS"
			,"ID_DESC_MEAS_HART"
			,"DOC"
			,"ID_DESC_MEAS_DF_MV"
			,"ID_DESC_MEAS_AC_MV"
			,"ID_DESC_MEAS_AC_PROBE"
			,"ID_DESC_MEAS_OBSERVED"
			,"ID_DESC_MEAS_OBSERVED"
			,"ID_DESC_MEAS_OBSERVED"
			,"ID_DESC_MEAS_OBSERVED"
			,"ID_DESC_MEAS_OBSERVED"
			,"ID_DESC_MEAS_OBSERVED"
		};

		/// <summary>
		/// Only the first tab splits key from value, so a value can contain further tabs; fields
		/// inside a value are separated by commas.
		/// </summary>
		const string m_FileDelimiter = "\t";

#region ducol command lists
		// these must be a valid intialisation command
		public List<DuciProcCmd> m_SetupCmds = new List<DuciProcCmd>();
		/// <summary>
		/// Holds the test-init codes from m_ValidInitCmds, except TN entries, which LoadProcFile
		/// moves to m_TnCmds after parsing.
		/// </summary>
		public List<DuciProcCmd> m_TestInitCmds = new List<DuciProcCmd>();
		/// <summary>
		/// StoreResults writes only the entries whose data holds one of the user-entry ids, keyed
		/// by their index in this list.
		/// </summary>
		public List<DuciProcCmd> m_TnCmds = new List<DuciProcCmd>();
		// these must be a valid test point command
		public List<DuciProcCmd> m_TestProcCmds = new List<DuciProcCmd>();
		/// <summary>
		/// Setup-type commands that came after the end-of-init command; ProcessExitPhase sends them
		/// in file order.
		/// </summary>
		public List<DuciProcCmd> m_ExitCmds = new List<DuciProcCmd>();

		/// <summary>
		/// For proportional tests, its count sets how many TP lines StoreResults writes;
		/// LoadProcFile does not clear it.
		/// </summary>
		public List<DuciProcTestPoint> m_TestPoints = new List<DuciProcTestPoint>();
#endregion
#endregion

#region External data methods
		/// <summary>
		/// Creates maxChannels - 1 empty slots, so 5 gives slots 0 to 3. Slots are filled from
		/// index 0 upward, and each slot keeps its real channel number in m_ChannelNum.
		/// </summary>
		public DuciProcFile( int maxChannels )
		{
			m_Results = new List<DocTestResults>();
			// index 0 is not used, channels valid 1 - maxChannels-1
			for( int i = 0; i < maxChannels - 1; i++ )
			{
				m_Results.Add( new DocTestResults() );
			}
		}

		/// <summary>
		/// Clears only the current state's data in each slot and marks only that state's file data
		/// as not valid.
		/// </summary>
		internal void ClearResults()
		{
			for( int i = 0; i < m_Results.Count; i++ )
			{
				m_Results[i].Clear( m_ResultState );
			}
			if( m_ResultState == E_DOC_RESULT_STATE.AS_FOUND )
				m_bAsFoundDataValid = false;
			else
				m_bAsLeftDataValid = false;
		}

		internal void ClearRemarks()
		{
			CalRemarks = "";
		}


		/// <summary>
		/// Set by Load when a result file has been read and by StoreResults when one is written;
		/// IsAsFoundDataPresent and IsAsLeftDataPresent report them.
		/// </summary>
		internal bool m_bAsFoundDataValid;
		internal bool m_bAsLeftDataValid;
		/// <summary>
		/// Loads the entire data file into the Welvirix.Doc.Doc for displaying and analysing
		/// </summary>
		/// <param name="filename"></param>
		internal void Load( string filename )
		{
			m_ResultState = E_DOC_RESULT_STATE.AS_FOUND;
			// Strips the extension so the result paths sit in the same folder as the procedure
			// file under the same base name.
			m_Filename = Path.GetDirectoryName( filename ) + "\\" + Path.GetFileNameWithoutExtension( filename );
			// If the procedure file cannot be read, the results and validity flags already in
			// memory are left as they are.
			if( LoadProcFile( filename ) < 0 )
				return;
			// Clears both states in every slot, so a file missing on disk leaves empty data rather
			// than data from an earlier procedure.
			for( int i = 0; i < m_Results.Count; i++ )
			{
				m_Results[i].Clear();
			}
			m_bAsFoundDataValid = false;
			m_bAsLeftDataValid = false;

			m_ResultState = E_DOC_RESULT_STATE.AS_FOUND;
			// ReadResults returns -1 only when the file is absent, so the as-left file is read
			// only if an as-found file exists.
			if( ReadResults() >= 0 )
			{
				CheckProcResults();
				m_bAsFoundDataValid = true;
				m_ResultState = E_DOC_RESULT_STATE.AS_LEFT;
				if( ReadResults() >= 0 )
				{
					CheckProcResults();
					m_bAsLeftDataValid = true;
				}
			}
		}
		/// <summary>
		/// Reads the result file for m_ResultState line by line, drops text after "//", and passes
		/// each line that has a tab to ProcessLine as key and value. Returns -1 when the file does
		/// not exist, otherwise 0.
		/// </summary>
		internal int ReadResults()
		{
			string resultFilename;
			if( m_ResultState == E_DOC_RESULT_STATE.AS_FOUND )
			{
				resultFilename = m_Filename + m_AsFoundExt;
			}
			else
			{
				resultFilename = m_Filename + m_AsLeftExt;
			}

			if( !File.Exists( resultFilename ) )
				return -1;

			// used to determine the current Results table to fill
			m_FileCurrChannel = 0;

			// Reset so that neither the slot cursor nor the column stride from the previous file
			// carries into this one.
			m_FileDataColumns = 0;
			m_FileType = m_ResultState;

			using( StreamReader sr = new StreamReader( resultFilename ) )
			{
				string responseLine;
				string key;
				string val;
				int ndx;
							
				// decode and store info records
				int iRepeatSeqNo = 0;
				// iRepeatSeqNo counts TP lines in the order they appear, for switch-test cycles.
				while( ( responseLine = sr.ReadLine() ) != null )
				{
					// discard any comments
					ndx = responseLine.IndexOf( "//" );
					if( ndx >= 0 )
						responseLine = responseLine.Substring( 0, ndx );

					// split the record into its parts Command and Params
					ndx = responseLine.IndexOf( m_FileDelimiter );
					// Blank lines and lines without a tab are skipped without notice.
					if( ndx >= 0 )
					{
						key = responseLine.Substring( 0, ndx );
						val = responseLine.Substring( ndx + 1 ); 

						ProcessLine( ref iRepeatSeqNo, key, val );
					}
				}
			}


			return 0;
		}
		/// <summary>
		/// Strips any index after a space or '=' from the key, so "TP=3" and "CHANNEL 002" dispatch
		/// as "TP" and "CHANNEL". The full key is still passed to ProcessChannel, which reads the
		/// number from it. Return codes from the handlers are not checked.
		/// </summary>
		private void ProcessLine( ref int iRepeatSeqNo, string key, string value )
		{
			// this line has an index value tagged to the command
			// ie ch nn = [chan nn]
			int ndx;
			int iVal = 0;

			var hlp = key;
			ndx = key.IndexOfAny( new[] { ' ', '=' } );
			if( ndx >= 0 )
			{
				hlp = key.Substring( 0, ndx );
				iVal = StringParser.ToInt( key.Substring( ndx + 1 ) );
			}
			else
			{
				hlp = key;
			}
			switch( hlp )
			{
				case "DATA_COLUMNS":
					m_FileDataColumns = StringParser.ToInt( value );
					break;

				case "CHANNEL":
					ProcessChannel( key, value );
					break;

				case "RECORD_TYPE":
					// Only a record type of 2 changes the flag; any other value leaves
					// IsSwitchTest as LoadProcFile set it.
					if( StringParser.ToInt( value ) == 2 )
					{
						IsSwitchTest = true;
					}
					break;

				case "HART_DATA":
					IsHart = true;
					break;

				case "DATE":
					// DATE and TIME can come in either order, because each one merges into the
					// stored value.
					m_CalDateStr = value;
					ProcessDateTime( true, m_ResultState, m_CalDateStr );
					break;

				case "TIME":
					m_CalTimeStr = value;
					ProcessDateTime( false, m_ResultState, m_CalTimeStr );
					break;

				case "INSTRUMENT":
					break;

				// The sequence number counts TP lines, not the index written in the key: the third
				// TP line gets 2 whatever number its key carries.
				case "TP":
					ProcessTestPoint( iRepeatSeqNo, key, value );
					iRepeatSeqNo++;
					break;

				case "SWITCHPOINT":
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Parses str with DateTime.Parse and copies only its date part, or only its time part,
		/// into the current state's date-time, keeping the other part. A string Parse rejects
		/// throws out of here; neither ReadResults nor Load catches it.
		/// </summary>
		private void ProcessDateTime( bool bDate, E_DOC_RESULT_STATE resState, string str )
		{
			DateTime dt = DateTime.Parse( str );
			if( bDate == true )
			{
				if( resState == E_DOC_RESULT_STATE.AS_FOUND )
				{
					m_AsFoundCalDateTime = new DateTime( dt.Year, dt.Month, dt.Day, m_AsFoundCalDateTime.Hour, m_AsFoundCalDateTime.Minute, m_AsFoundCalDateTime.Second );
				}
				else
				{
					m_AsLeftCalDateTime = new DateTime( dt.Year, dt.Month, dt.Day, m_AsLeftCalDateTime.Hour, m_AsLeftCalDateTime.Minute, m_AsLeftCalDateTime.Second );
				}
			}
			else
			{
				if( resState == E_DOC_RESULT_STATE.AS_FOUND )
				{
					m_AsFoundCalDateTime = new DateTime( m_AsFoundCalDateTime.Year, m_AsFoundCalDateTime.Month, m_AsFoundCalDateTime.Day, dt.Hour, dt.Minute, dt.Second );
				}
				else
				{
					m_AsLeftCalDateTime = new DateTime( m_AsLeftCalDateTime.Year, m_AsLeftCalDateTime.Month, m_AsLeftCalDateTime.Day, dt.Hour, dt.Minute, dt.Second );
				}
			}
		}

		/// <summary>
		/// IsSwitchTest must already be set, either by LoadProcFile or by a RECORD_TYPE line
		/// earlier in the file, because it decides how the TP line is parsed.
		/// </summary>
		private int ProcessTestPoint( int iRepeatSeqNo, string key, string value )
		{
			int retval;
			if( IsSwitchTest )
				retval = ProcessSwitchTestPoint( iRepeatSeqNo, key, value );
			else
				retval = ProcessPropTestPoint( key, value );
			return retval;

		}

		/// <summary>
		/// Passes the line to the switch result object for the current state, together with the
		/// repeat sequence number.
		/// </summary>
		private int ProcessSwitchTestPoint( int iRepeatSeqNo, string key, string value )
		{
			DocSwitchTestResult r;
			if( m_ResultState == E_DOC_RESULT_STATE.AS_FOUND )
				r = m_AsFoundSwitchResult;
			else
				r = m_AsLeftSwitchResult;

			return r.ReadDataLine( iRepeatSeqNo, value );
		}

		/// <summary>
		/// Splits a proportional TP line into per-channel groups, m_FileDataColumns fields apart,
		/// and adds one result to each in-use slot. The total field count selects the format: with
		/// 2 channels, 12 fields gives the stored result, relative deviation and uncertainty, and 8
		/// fields gives legacy data, whose result is derived here. Returns -1 on any parse or index
		/// failure.
		/// </summary>
		private int ProcessPropTestPoint( string key, string value )
		{
			string[] valParams = value.Split( new[] { ',' } );
			double Ref, Inp, Err;
			E_DOC_CALC_TYPE calcType;

			// These stay 0 for legacy lines, which carry no such fields.
			double relDeviation = 0d;
			double uncertainty = 0;

			try
			{
				int i;
				int ndx = 0;

				// ndx counts only in-use slots, so unused slots leave no gap in the line.
				for( int j = 0; j < m_Results.Count; j++ )
				{
					if( m_Results[j].m_bInUse )
					{
						calcType = m_Results[j].m_CalcType;

						i = m_FileDataColumns * ndx;

						Ref = StringParser.ToDouble( valParams[i++] );
						Inp = StringParser.ToDouble( valParams[i++] );
						Err = StringParser.ToDouble( valParams[i++] );
						var res = E_DOC_RESULT_TYPE.FAIL;

						string tmp = valParams[i++];
						// In the new format the result text is parsed as an E_DOC_RESULT_TYPE
						// name, with case respected.
						if( valParams.Length == PROPNEW * NumInputChannels )
						{
							m_Results[j].m_bLegacyType = false;
							res = (E_DOC_RESULT_TYPE)Enum.Parse( typeof( E_DOC_RESULT_TYPE ), tmp, false );
							relDeviation = StringParser.ToDouble( valParams[i++] );
							uncertainty = StringParser.ToDouble( valParams[i++] );
						}
						else if( valParams.Length == PROPLEGACY * NumInputChannels )
						{
							m_Results[j].m_bLegacyType = true;
							// Percent-span channels compare |Err| directly. With ErrPos 0.1 and
							// AdjustTol 0.05: Err 0.04 gives PASS, 0.07 gives ADJUST and 0.2 stays
							// FAIL. With AdjustTol 0 only PASS or FAIL is possible.
							if( calcType == E_DOC_CALC_TYPE.PERCENT_SPAN )
							{
								if( m_Results[j].m_AdjustTol == 0 )
								{
									// no adjustment, only pass / fail
									if( Math.Abs( Err ) <= m_Results[j].m_ErrPos )
									{
										res = E_DOC_RESULT_TYPE.PASS;
									}
								}
								else if( Math.Abs( Err ) <= m_Results[j].m_AdjustTol )
								{
									res = E_DOC_RESULT_TYPE.PASS;
								}
								else if( Math.Abs( Err ) <= m_Results[j].m_ErrPos )
								{
									res = E_DOC_RESULT_TYPE.ADJUST;
								}
							}
							else
							{
								// Other calc types turn the error into a percent of the reading:
								// Err 0.2 with Inp 10 gives 2%. Inp 0 gives infinity or NaN, which
								// fails every comparison, so the result stays FAIL.
								double pcErr = Err / Inp * 100d;
								if( m_Results[j].m_AdjustTol == 0 )
								{
									// no adjustment, only pass / fail
									if( Math.Abs( pcErr ) <= m_Results[j].m_ErrPos )
									{
										res = E_DOC_RESULT_TYPE.PASS;
									}
								}
								else if( Math.Abs( pcErr ) <= m_Results[j].m_AdjustTol )
								{
									res = E_DOC_RESULT_TYPE.PASS;
								}
								else if( Math.Abs( pcErr ) <= m_Results[j].m_ErrPos )
								{
									res = E_DOC_RESULT_TYPE.ADJUST;
								}
							}
						}
						else
						{
							// The count check gives the same answer for every channel, so an
							// unknown format throws at the first in-use channel, before any result
							// is added, and the method returns -1.
							throw new Exception( "Format of TP data not recognised" );
						}
						m_Results[j].AddTestPointResult( m_ResultState, Ref, Inp, Err, calcType, res, relDeviation, uncertainty );

						// need to determin number of Decimal digits required for reading - will differ from channel to channel and on each processing
						if( m_Results[j].RefNumDp <= 0 )
						{
							i = m_FileDataColumns * ndx;
							m_Results[j].RefNumDp = StringFormatter.CalcNumDp( valParams[i++] );
							m_Results[j].InpNumDp = StringFormatter.CalcNumDp( valParams[i++] );
							m_Results[j].ErrNumDp = (StringFormatter.CalcNumDp( m_Results[j].m_ErrPos ) + 2);
						}
						ndx++;
					}
				}
			}
			catch( Exception )
			{
				return -1;
			}
			return 0;
		}


		/// <summary>
		/// Process a line that starts with the word 'CHANNEL'
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private int ProcessChannel( string key, string value )
		{
			DocTestResults res = null;

			int ch;
			string[] keyParams = key.Split( new[] { ' ' } );
			string[] valParams = value.Split( new[] { ',' } );
			int i = 0;

			try
			{
				ch = StringParser.ToInt( keyParams[1] );

				string chanType = valParams[i++];
				if( chanType != "INPUT" )
					return 0;

				res = m_Results[m_FileCurrChannel];

				res.m_ChannelNum = ch;
				res.m_bInUse = true;

				res.m_InputUnits = valParams[i++];
				res.m_ReadingUnits = valParams[i++];
				res.m_InputNegFs = StringParser.ToDouble( valParams[i++] );
				res.m_InputPosFs = StringParser.ToDouble( valParams[i++] );
				i++;	// skip over ninput
				res.m_RefNegFs = StringParser.ToDouble( valParams[i++] );
				res.m_RefPosFs = StringParser.ToDouble( valParams[i++] );
				i++;	// skip over ref
				res.m_CalcType = (E_DOC_CALC_TYPE)StringParser.ToInt( valParams[i++] );
				res.m_LinType = (E_DOC_LIN_TYPE)StringParser.ToInt( valParams[i++] );
				res.m_ErrPos = StringParser.ToDouble( valParams[i++] );
				// The error limit is stored once and used as symmetric: 0.1 gives limits of +0.1
				// and -0.1.
				res.m_ErrNeg = -res.m_ErrPos;
				if( valParams.Length == 13 )
				{
					res.m_AdjustTol = StringParser.ToDouble( valParams[i++] );
				}
			}
			catch( Exception )
			{
				// On failure m_FileCurrChannel does not advance, so the next INPUT line is written
				// into the same slot. An INPUT line beyond the last slot also ends here.
				return -1;
			}
			m_FileCurrChannel++;
			return 0;
		}

		/// <summary>
		/// All result-file output passes through this one call.
		/// </summary>
		internal void WriteLine( StreamWriter sw, string line )
		{
			sw.WriteLine( line );
		}

		/// <summary>
		/// Overwrites the result file for the current state and marks that state valid. Lines are
		/// written in the order ReadResults needs: RECORD_TYPE, DATA_COLUMNS and CHANNEL lines come
		/// before the TP lines, because parsing a TP line depends on them.
		/// </summary>
		internal void StoreResults()
		{
			// open the file to write
			string filename;
			DocSwitchTestResult sw;
			if( m_ResultState == E_DOC_RESULT_STATE.AS_FOUND )
			{
				filename = m_Filename + m_AsFoundExt;
				m_bAsFoundDataValid = true;
				sw = m_AsFoundSwitchResult;
			}
			else
			{
				filename = m_Filename + m_AsLeftExt;
				m_bAsLeftDataValid = true;
				sw = m_AsLeftSwitchResult;
			}

			using( var sr = new StreamWriter( filename ) )
			{
				string datLine;
				string sDt;

				// write out source filename
				this.WriteLine( sr, "FILENAME" + m_FileDelimiter + Path.GetFileNameWithoutExtension( filename ) );

				// the file is a proportional test file if not a switch test
				if( IsSwitchTest )
				{
					this.WriteLine( sr, "RECORD_TYPE" + m_FileDelimiter + "2" );
					// Legacy switch data uses 7 columns and the repeat-cycle format uses 12.
					var datacolumns = (sw.QueryLegacyType() ? 7 : 12);
					this.WriteLine( sr, "DATA_COLUMNS" + m_FileDelimiter + datacolumns.ToString() );
				}
				else
				{
					this.WriteLine( sr, "RECORD_TYPE" + m_FileDelimiter + "1" );
					this.WriteLine( sr, "DATA_COLUMNS" + m_FileDelimiter + PROPNEW.ToString() );
				}

				// write out date and time information
				this.WriteLine( sr, "DATE" + m_FileDelimiter + m_CalDateStr );
				this.WriteLine( sr, "TIME" + m_FileDelimiter + m_CalTimeStr );

				// write out the calibrator information
				this.WriteLine( sr, "INSTRUMENT" + m_FileDelimiter + m_ModelStr );
				this.WriteLine( sr, "VERSION" + m_FileDelimiter + m_IdStr );
				this.WriteLine( sr, "SERIAL_NUMBER" + m_FileDelimiter + m_SerialStr );

				// write cal and due dates if present
				sDt = string.Empty;
				// A DateTime left at its default has 0 ticks and is written as an empty field.
				if( m_CalDate.Ticks > 0 )
					sDt = m_CalDate.ToString( Documenting.m_DateFmt );
				this.WriteLine( sr, "CAL_DATE" + m_FileDelimiter + sDt );

				sDt = string.Empty;
				if( m_DueDate.Ticks > 0 )
					sDt = m_DueDate.ToString( Documenting.m_DateFmt );
				this.WriteLine( sr, "DUE_DATE" + m_FileDelimiter + sDt );

				// write out sensor information
				for( int i = 0; i < m_CalStdSensorList.Count; i++ )
				{
					if( m_CalDate.Ticks > 0 )
						sDt = m_CalDate.ToString( Documenting.m_DateFmt );

					// The model number is queried again for each sensor and is the same on every
					// SENSOR line.
					var psn = GetSensorP1ModelNumber();	// get sensor model number

					datLine = "SENSOR " + i.ToString( "0" ) + m_FileDelimiter
						+ psn + ","
						+ m_CalStdSensorList[i].SerialNo + ","
						+ m_CalStdSensorList[i].CalDate.ToString( Documenting.m_DateFmt ) + ","
						+ m_CalStdSensorList[i].ModuleType + ","
						+ m_CalStdSensorList[i].ModuleRange;
					this.WriteLine( sr, datLine );
				}

				// write out the user entered values
				for( int i = 0; i < m_TnCmds.Count; i++ )
				{
					// Only entries with these ids are written, keyed by their index in m_TnCmds,
					// so the keys can skip numbers, as in "TN=0" then "TN=2".
					if( ( m_TnCmds[i].m_CmdData.Contains( "ID_USER_ID" ) )
						|| ( m_TnCmds[i].m_CmdData.Contains( "ID_SERIAL_NUMBER" ) )
						|| ( m_TnCmds[i].m_CmdData.Contains( "ID_AMB_TEMP" ) )
						|| ( m_TnCmds[i].m_CmdData.Contains( "ID_AMB_PRESS" ) )
						|| ( m_TnCmds[i].m_CmdData.Contains( "ID_AMB_HUMID" ) ) )
					{
						// refer to the user ID that wa entered
						datLine = "TN=" + i.ToString( "0" ) + m_FileDelimiter + m_TnCmds[i].m_CmdData + "," + m_TnCmds[i].m_Response;
						this.WriteLine( sr, datLine );
					}
				}

				// write out the comments
				datLine = "COMMENTS" + m_FileDelimiter + CalRemarks;
				this.WriteLine( sr, datLine );

				if( !IsSwitchTest )
				{
					// write out a reference line
					datLine = "CHANNEL " + m_RefChannel.ToString( "000" ) + m_FileDelimiter + "REFERENCE";
					this.WriteLine( sr, datLine );
					// write out each of the result channels
					for( int i = 0; i < m_Results.Count; i++ )
					{
						if( m_Results[i].m_bInUse )
						{
							// Channel numbers are padded to three digits: 7 becomes "CHANNEL 007".
							datLine = "CHANNEL " + m_Results[i].m_ChannelNum.ToString( "000" ) + m_FileDelimiter + m_Results[i].GetChannelLine();
							this.WriteLine( sr, datLine );
						}
					}
				}

				// write out the test points
				if( IsSwitchTest )
				{
					// Legacy switch tests write a single TP=0 line. Otherwise there is one line
					// per repeat cycle, each starting with the cycle count.
					if( SwitchTestType == DocSwitchData.E_TEST_TYPE.Legacy )
					{
						datLine = "TP=0" + m_FileDelimiter + sw.GetSwitchTestDataLine();
						this.WriteLine( sr, datLine );
					}
					else
					{
						var numRepeatCycles = sw.GetNumRepeatCycles();
						for( int i = 0; i < numRepeatCycles; i++ )
						{
							datLine = "TP=" + i.ToString() + m_FileDelimiter + numRepeatCycles + ","
								+ sw.GetSwitchTestDataLine( i );
							this.WriteLine( sr, datLine );
						}
					}
				}
				else
				{
					for( int i = 0; i < m_TestPoints.Count; i++ )
					{

						datLine = "TP=" + i.ToString( "0" ) + m_FileDelimiter;

						for( int ch = 0; ch < m_Results.Count; ch++ )
						{
							if( m_Results[ch].m_bInUse )
							{
								// The first channel's group follows the tab directly and later
								// groups are joined with commas: "TP=0<tab>g1,g2". This gives the
								// field layout ProcessPropTestPoint expects.
								datLine += ( datLine.EndsWith( m_FileDelimiter ) ? "" : "," ) + m_Results[ch].GetDataLine( m_ResultState, i );
							}
						}

						this.WriteLine( sr, datLine );
					}
				}

				// writeout Reference function
				datLine = m_FuncChangeCmd + "I" + m_FileDelimiter
					+ m_RefChannel.ToString() + ","
					+ RefFunction.ToString() + ","
					+ RefDirection.ToString();
				this.WriteLine( sr, datLine );

				// writeout Analysis function
				datLine = m_FuncChangeCmd + "A" + m_FileDelimiter
					+ m_AnalysisChannel.ToString() + ","
					+ AnaFunction.ToString() + ","
					+ AnaDirection.ToString();
				this.WriteLine( sr, datLine );
			}
		}

#region external Set data methods

		/// <summary>
		/// Stores the strings that StoreResults writes as DATE and TIME, and merges both into the
		/// current state's date-time; the order of the two merges does not matter.
		/// </summary>
		internal void SetCalDateTime( string sDate, string sTime )
		{
			m_CalDateStr = sDate;
			m_CalTimeStr = sTime;
			ProcessDateTime( true, m_ResultState, sDate );
			ProcessDateTime( false, m_ResultState, sTime );
		}
		internal void SetSerial( string str )
		{
			m_SerialStr = str;
		}
		internal void SetIdStr( string str )
		{
			m_IdStr = str;
		}
		internal void SetModelStr( string str )
		{
			m_ModelStr = str;
		}
		internal void SetCalDate( DateTime tm )
		{
			m_CalDate = tm;
		}
		internal void SetDueDate( DateTime tm )
		{
			m_DueDate = tm;
		}


#endregion

#endregion


#region Doc proc commands

		/// <summary>
		/// Loads the entire ducol procesing document file. 
		/// Sorts each type of command into lists ready for execuction.
		/// </summary>
		/// <param name="filename"></param>
		public int LoadProcFile( string filename )
		{
			m_SetupCmds.Clear();
			m_TestInitCmds.Clear();
			m_TestProcCmds.Clear();
			m_ExitCmds.Clear();
			m_TnCmds.Clear();
			m_bSetupDone = false;

			string cmd;
			string cmdStr;
			int ndx;
			E_CMD_TYPE cmdType;
			DuciProcCmd procCmd;

			bool bEndOfInit = false;


			try
			{
				using( var sr = new StreamReader( filename, Encoding.UTF8 ) )
				{
					// the first line is skipped, an empty file is an error
					if( sr.ReadLine() == null )
						return -1;

					while( ( cmd = sr.ReadLine() ) != null )
					{
						if( cmd.ToUpper().Contains( "SF1=13," ) )
							cmd = cmd.Replace( "SF1=13,", "SF0=47," );
						ndx = cmd.IndexOf( "//" );
						if( ndx >= 0 )
						{
							cmd = cmd.Substring( 0, ndx );
						}
						cmd = cmd.Trim();
						// Lines whose command code comes out empty are dropped here.
						cmdStr = DuciProcCmd.GetCmdString( cmd );
						if( cmdStr.Length > 0 )
						{
							cmdType = GetCmdType( cmdStr );
							procCmd = new DuciProcCmd( cmd );
							switch( cmdType )
							{
								case E_CMD_TYPE.E_INVALID_CMD:
									break;

								case E_CMD_TYPE.E_SETUP_CMD:
									// following the test initialisation commands all setup commands need to be done over again
									// before taking readings - as the test parameters will only have been placed.
									// putting them permenantly in the start up file allows re-use of the device settings without re-initialisation
									if( bEndOfInit )        // since the 'TF' command has been read 
										m_ExitCmds.Add( procCmd );
									else
										m_SetupCmds.Add( procCmd );
									break;

								case E_CMD_TYPE.E_TEST_INIT_CMD:
									m_TestInitCmds.Add( procCmd );
									break;

								case E_CMD_TYPE.E_TEST_PROC_CMD:
									m_TestProcCmds.Add( procCmd );
									break;

								// The end-of-init command itself stays in the setup list, so
								// ProcessSetupPhase sends it.
								case E_CMD_TYPE.E_END_INIT:
									m_SetupCmds.Add( procCmd );		// will need to be sent during test steps
									bEndOfInit = true;				// any commands following this need to be outputted after the test steps are done
									break;

								default:
									break;
							}
						}
						// any lines that dont make a command are lost at this stage
					}
				}

				// this is not complete hardware dependent
				for( int i = 0; i < m_TestInitCmds.Count; i++ )
				{
					if( m_TestInitCmds[i].m_Cmd == m_TestEntryCmd )
					{
						m_TnCmds.Add( m_TestInitCmds[i] );
						m_TestInitCmds.RemoveAt( i );
						i--;
						continue;
					}
					if( m_TestInitCmds[i].m_Cmd == m_TestPointDwellCmd )
					{
						m_DwellTime = m_TestInitCmds[i].GetTwParam();
					}
				}

				// discover switch test
				IsSwitchTest = true;
				foreach( var item in m_TestInitCmds )
				{
					if( item.m_Cmd == "TA" )
					{
						IsSwitchTest = false;
						break;
					}
				}

				// discover HART test
				IsHart = false;
			}
			catch( Exception )
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Checks in a fixed order: test-point codes, then test-init codes, then the end-of-init
		/// code. Every other code, including unknown ones, is a setup command.
		/// </summary>
		private E_CMD_TYPE GetCmdType( string cmdStr )
		{
			cmdStr.ToUpper();
			if( ChkValidTestProcCmd( cmdStr ) >= 0 )
				return E_CMD_TYPE.E_TEST_PROC_CMD;
			if( ChkValidInitCmd( cmdStr ) >= 0 )
				return E_CMD_TYPE.E_TEST_INIT_CMD;
			if( cmdStr == m_EndOfInit )
				return E_CMD_TYPE.E_END_INIT;
			return E_CMD_TYPE.E_SETUP_CMD;
		}

		private int ChkValidTestProcCmd( string cmdStr )
		{
			return Array.IndexOf( m_ValidProcCmds, cmdStr );
		}

		private int ChkValidInitCmd( string cmdStr )
		{
			return Array.IndexOf( m_ValidInitCmds, cmdStr );
		}

		/// <summary>
		/// Returns an empty string for f of 28 or more; otherwise it returns the resource id at
		/// index f, where index 0 is a blank.
		/// </summary>
		internal string GetFunctionName( int f )
		{
			string functionName = "";
			if( f < 28 )    // !!! hard coded
				functionName = m_FunctionNames611[f];
			return functionName;
		}

		/// <summary>
		/// Sends the setup commands
		/// </summary>
		/// <returns>number of setup commands sent, 0 if no commands sent, -n if an error occurs</returns>
		public int ProcessSetupPhase()
		{
			// first process the setup commands

			foreach( var item in m_SetupCmds )
			{
				// Setup commands with the SF code are not sent, but the returned count still
				// includes them: 5 setup commands with 2 SF gives 3 sends and a return of 5.
				if( item.m_Cmd != m_FuncChangeCmd )
				{
					if( SendDuciCmd( item.m_DuciLine ) < 0 )
					{
						return -1;
					}
				}
			}
			// Set only after every setup command has been sent.
			m_bSetupDone = true;
			Application.DoEvents();
			return (m_SetupCmds.Count);
		}
		/// <summary>
		/// True if any command in the list has channel number i.
		/// </summary>
		private bool ChkChannelUsed( int i, List<DuciProcCmd> cmdList )
		{
			foreach( var item in cmdList )
			{
				if( item.m_ChanNum == i )
					return true;
			}
			return false;
		}


		/// <summary>
		/// Sends the Exit commands
		/// </summary>
		/// <returns>number of Exit commands sent, 0 if no commands sent, -n if an error occurs</returns>
		public int ProcessExitPhase()
		{
			// Unlike the setup phase, SF commands in the exit list are sent too.
			foreach( var item in m_ExitCmds )
			{
				if( SendDuciCmd( item.m_DuciLine ) < 0 )
				{
					return -1;
				}
			}

			return 0;
		}

		/// <summary>
		/// Polls every 100 ms until the calibrator is ready, with no time limit, so the calling
		/// thread blocks until then. After sending it waits 50 ms and pumps UI messages. Returns 0.
		/// </summary>
		private int SendDuciCmd( string cmd )
		{
			while( !GFormCalibrator.QueryReadyForCommand() )
			{
				Thread.Sleep( 100 );
			}
			GFormCalibrator.ExecuteCommand( cmd );
			Thread.Sleep( 50 );
			Application.DoEvents();
			return 0;
		}

		/// <summary>
		/// Returns the text from the native call when it returns 0; returns an empty string when
		/// the call returns anything else or throws.
		/// </summary>
		public static string GetSensorP1ModelNumber()
		{
			var model = "";
			try
			{
				if( DLL.AmcGetSensorModelNumber( 15, DLL.CharString ) == 0 )
				{
					model = DLL.CharString.ToString();
				}
			}
			catch
			{
			}
			return model;
		}
#endregion

		internal bool IsAsFoundDataPresent()
		{
			return m_bAsFoundDataValid;
		}

		internal bool IsAsLeftDataPresent()
		{
			return m_bAsLeftDataValid;
		}

		/// <summary>
		/// Splits the dwell time: 1.5 gives sec 1 and mSec 500. The whole value is also returned.
		/// </summary>
		internal decimal GetDwellTime( out int sec, out int mSec )
		{
			sec = mSec = 0;

			sec = decimal.ToInt32( m_DwellTime );
			double d = decimal.ToDouble( m_DwellTime );
			d -= Math.Floor( d );
			mSec = (int)(d * 1000);
			return m_DwellTime;
		}


		/// <summary>
		/// Copies the repeat count, unit text, reset flag, and every cycle's actuate, de-actuate
		/// and hysteresis values and results into the switch result for the current state.
		/// </summary>
		internal void SetSwitchTestResult( DocChanData docdata )
		{
			DocSwitchData s = docdata.m_SwitchTestData;
			DocSwitchTestResult r;
			if( m_ResultState == E_DOC_RESULT_STATE.AS_LEFT )
				r = m_AsLeftSwitchResult;
			else
				r = m_AsFoundSwitchResult;

			r.SetResetTested( s.Setup.TestReset );
			r.SetUnitStr( docdata.m_UnitStr );
			int numrepeatcycles = s.Setup.RepeatCount;
			r.SetNumRepeatCycles( numrepeatcycles );
			for( int i = 0; i < numrepeatcycles; i++ )
			{
				r.SetInitialStateResult( i, s.GetInitialStateResult( i ) );
				r.SetActuateStr( i, s.GetActuatedAtStr( i ) );
				r.SetActuateErrorStr( i, s.GetActuateErrorStr( i ) );
				r.SetActuateResult( i, s.GetActuateResult( i ) );
				r.SetDeActuatedAtStr( i, s.GetDeActuatedAtStr( i ) );
				r.SetDeActuateErrorStr( i, s.GetDeActuateErrorStr( i ) );
				r.SetDeActuateResult( i, s.GetDeActuateResult( i ) );
				r.SetHysteresisStr( i, s.GetHysteresisStr( i ) );
				r.SetHysteresisErrorStr( i, s.GetHysteresisErrorStr( i ) );
				r.SetHysteresisResult( i, s.GetHysteresisResult( i ) );
			}
		}

		internal E_DOC_RESULT_TYPE GetResult()
		{
			return GetResult( m_ResultState );
		}
		/// <summary>
		/// Switch tests take the result from the state's switch result object. Otherwise the first
		/// in-use channel that did not pass returns FAIL at once. If all in-use channels pass, the
		/// result is ADJUST when any of them needs adjusting, else PASS. With no in-use channels
		/// the result is FAIL.
		/// </summary>
		internal E_DOC_RESULT_TYPE GetResult( E_DOC_RESULT_STATE state )
		{
			if( IsSwitchTest )
			{
				if( state == E_DOC_RESULT_STATE.AS_FOUND )
				{
					return m_AsFoundSwitchResult.GetResult();
				}
				else
				{
					return m_AsLeftSwitchResult.GetResult();
				}
			}
			E_DOC_RESULT_TYPE result = E_DOC_RESULT_TYPE.FAIL;
			for( int i = 0; i < m_Results.Count; i++ )
			{
				if( m_Results[i].m_bInUse )
				{
					if( state == E_DOC_RESULT_STATE.AS_FOUND )
					{
						if( m_Results[i].m_bAsFoundPassed )
						{
							if( !m_Results[i].m_bAsFoundAdjust )
							{
								if( result != E_DOC_RESULT_TYPE.ADJUST )
									result = E_DOC_RESULT_TYPE.PASS;
							}
							else
							{
								result = E_DOC_RESULT_TYPE.ADJUST;
							}
						}
						else
						{
							return E_DOC_RESULT_TYPE.FAIL;
						}
					}
					else
					{
						if( m_Results[i].m_bAsLeftPassed )
						{
							if( !m_Results[i].m_bAsLeftAdjust )
							{
								if( result != E_DOC_RESULT_TYPE.ADJUST )
									result = E_DOC_RESULT_TYPE.PASS;
							}
							else
							{
								result = E_DOC_RESULT_TYPE.ADJUST;
							}
						}
						else
						{
							return E_DOC_RESULT_TYPE.FAIL;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Finalises every slot for the current state, including unused ones.
		/// </summary>
		internal void CheckProcResults()
		{
			foreach( var item in m_Results )
			{
				item.SetFinalResults( m_ResultState );
			}
		}

		/// <summary>
		/// Appends "SF{i}=0,0" for each view from 0 to numViews-1 that no setup command targets:
		/// with 3 views and only channel 1 used, it adds SF0=0,0 and SF2=0,0.
		/// </summary>
		internal void AddNullViews( int numViews )
		{
			string line;
			for( int i = 0; i < numViews; i++ )
			{
				// if channel is not used enteresin, then add a cmd of 0
				if( ChkChannelUsed( i, m_SetupCmds ) == false )
				{
					line = string.Format( "SF{0:d}=0,0", i );
					m_SetupCmds.Add( new DuciProcCmd( line ) );
				}
			}
		}
		/// <summary>
		/// Extract the displayed function ID's and directions for the 'Function Change' commands 
		/// found in the doc file.
		/// </summary>
		/// <param name="numViews"></param>
		/// <returns></returns>
		internal Point[] GetSfFuncData( int numViews )
		{
			var retArr = new Point[numViews];
			var p = new Point();
			foreach( var item in m_SetupCmds )
			{
				if( item.m_Cmd == "SF" )
				{
					var arr = item.m_CmdData.Split( new[] { ',' } );
					if( arr.Length == 2 )
					{
						// the screen number is the m_ChanNum
						p.X = StringParser.ToInt( arr[0] );
						p.Y = StringParser.ToInt( arr[1] );
						if( item.m_ChanNum < numViews )
						{
							retArr[item.m_ChanNum] = p;
						}
					}
				}
			}
			return retArr;
		}
	}
}
