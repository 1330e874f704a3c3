/*
 * Delegates that the menu definitions call to set up and run a documenting test procedure.
 * LoadProcOverview finds and loads a procedure file, then rebuilds the overview, notes, remarks
 * and summary pages in Menus.MenuList. The channel getters and setters all act on the shared field
 * m_CurrMenuChannel, so one of the ChNSetDel methods must run before them. SaveMenus,
 * ModifyMenusForDoc and RestoreMenus take a snapshot of the menu list, change button modes on it
 * and later put the snapshot back. Navigation guards block Home and Back while a remote procedure
 * runs, and SetupTextEntryMenu fills the captions of the text entry pages that LoadProcOverview
 * links to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleVel;
using Resco.Controls.CommonControls;
using Microsoft.WindowsCE.Forms;
using NorleVel.Utilities;
using Welvirix.Doc;
using Welvirix.UI.Forms;

namespace Welvirix.MenuDelegates
{
    public static partial class MD
    {
        /// <summary>
        /// Load the Overview Menu with Procedure details from the ITP file that is brought back from the PC.
        /// </summary>
        public static void LoadProcOverview(string sShortFilename)
        {
            string[] sFiles;
            // The search pattern is the short name plus the first entry of m_FileExtTestProc, so
            // only procedure files whose name starts with sShortFilename and carry that extension
            // can match.
            string[] sPartialFiles = { sShortFilename + m_FileExtTestProc[0] };
            string sPath = string.Empty;
            // FindFiles looks in the "DocData" location and returns its matches through the out
            // array sFiles; only the first slot is used below.
            AmcFileTools.FindFiles ("DocData", sPartialFiles, out sFiles);
            // When the first slot is null, nothing below runs. No menus are rebuilt and the
            // pending move to the next menu is not cancelled, unlike the failed-load branch
            // further down.
            if (sFiles[0] != null)
            {
                // A return value of 0 is the only case that builds the pages. Any other value goes
                // to the else branch, which cancels the move to the next menu.
                if (DInstrument.DocFunction.LoadIntecalFile(sFiles[0]) == 0)
                {
                    // Order matters here. The TN menu is set up first and its init commands run
                    // only after the file is loaded, so those commands act on the values of the
                    // test just read.
                    DInstrument.DocFunction.SetupTNMenu();

                    // Previously, we set the units in the TN menu and then changed them depending on whether we were
                    // testing Process In/Out or Pressure.  Now we process the TN commands after reading the test file
                    // so that these commands can apply to the specific test.
                    DInstrument.DocFunction.ProcessTestInitCommands();

                    // Range index 0 is the default after loading. SetProcRange1, SetProcRange2 and
                    // SetProcRange3 can switch to index 1 or 2 later.
                    DInstrument.DocFunction.SetTaList();
                    DInstrument.DocFunction.SetProcRangeDetails(0);
                    
                    // get procedure functions
                    DInstrument.DocFunction.GetProcFunctions(ref sProcFunctionNames);
                    // These four pages are removed before they are built again, so loading a
                    // second procedure replaces the old pages instead of stacking copies in
                    // MenuList. Each call removes at most one match.
                    RemoveDuplicateMenuItem(E_MENU_ID.DOC_SUMMARY);
                    RemoveDuplicateMenuItem(E_MENU_ID.DOC_PROC_OVERVIEW);
                    RemoveDuplicateMenuItem(E_MENU_ID.DOC_PROC_OVERVIEW2);
                    RemoveDuplicateMenuItem(E_MENU_ID.DOC_PROC_OVERVIEW5);
                    // A switch test shows switch details and switch tolerance on the overview
                    // page. Any other procedure shows input details, output details, and points
                    // and tolerance.
                    if (DInstrument.DocFunction.IsProcSwitchTest())
                    {
                        DInstrument.DocFunction.SetupForSwitchTest();

                        // A count of exactly 2 means only the first text entry page has titles.
                        // That layout leaves out the temperature/pressure and humidity options
                        // that lead to DOC_TEXT_ENTRY_2 and DOC_TEXT_ENTRY_3. Any other count,
                        // including 0, 1 or 5, gets the longer layout.
                        if (m_TextEntryTitles.Count == 2)
                        {
                            // add the switch test page.
                            Menus.MenuList.Add(new MenuStruct(E_MENU_ID.DOC_PROC_OVERVIEW,
                                        sShortFilename,
                                        null,
                                        E_PIN.NULL,
                                        E_MENU_BUTTONS.UpDownNext,
                                        showPreCalibrationPage,
                                        null,
                                        new ListOption[][]{new ListOption []{
                                            new ListOptionDocLocation(sPath,null,null,null,
                                                                        GetProcLocation,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocSwitchTest(sPath,null,null,null,
                                                                        GetSwitchProcDetails,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                             new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetSwitchTolerance,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcUserDetails,
                                                                        E_MENU_ID.DOC_TEXT_ENTRY_1),
                                            new ListOptionDocResults(sPath,null,null,null,
                                                                        GetResultsArray,
                                                                        E_MENU_ID.DOC_SUMMARY_SHORT)
                                        }},
                                            true)
                                        );
                        }
                        else
                        {
                            // add the switch test page.
                            Menus.MenuList.Add(new MenuStruct(E_MENU_ID.DOC_PROC_OVERVIEW,
                                        sShortFilename,
                                        null,
                                        E_PIN.NULL,
                                        E_MENU_BUTTONS.UpDownNext,
                                        showPreCalibrationPage,
                                        null,
                                        new ListOption[][]{new ListOption []{
                                            new ListOptionDocLocation(sPath,null,null,null,
                                                                        GetProcLocation,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocSwitchTest(sPath,null,null,null,
                                                                        GetSwitchProcDetails,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetSwitchTolerance,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcUserDetails,
                                                                        E_MENU_ID.DOC_TEXT_ENTRY_1),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcTempPress,      
                                                                        E_MENU_ID.DOC_TEXT_ENTRY_2),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcHumidity,    
                                                                        E_MENU_ID.DOC_TEXT_ENTRY_3),
                                            new ListOptionDocResults(sPath,null,null,null,
                                                                        GetResultsArray,
                                                                        E_MENU_ID.DOC_SUMMARY_SHORT)
                                        }},
                                            true)
                                        );
                        }
                    }
                    else
                    {
                        // Same page-count rule as the switch branch: exactly two text entry titles
                        // drop the options that lead to the second and third text entry pages.
                        if (m_TextEntryTitles.Count == 2)
                        {
                            // Short layout with six options. GetProcUserDetails leads to
                            // DOC_TEXT_ENTRY_1 and GetResultsArray leads to DOC_SUMMARY_SHORT.
                            Menus.MenuList.Add(new MenuStruct(E_MENU_ID.DOC_PROC_OVERVIEW,
                                        sShortFilename,
                                        null,
                                        E_PIN.NULL,
                                        E_MENU_BUTTONS.UpDownNext,
                                        showPreCalibrationPage,
                                        null,
                                        new ListOption[][]{new ListOption []{
                                            new ListOptionDocLocation(sPath,null,null,null,
                                                                        GetProcLocation,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocPropTest(sPath,null,null,null,
                                                                        GetProcInputDetails,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocPropTest(sPath,null,null,null,
                                                                        GetProcOutputDetails,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcPointsAndTolerance,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcUserDetails,
                                                                        E_MENU_ID.DOC_TEXT_ENTRY_1),
                                            new ListOptionDocResults(sPath,null,null,null,
                                                                        GetResultsArray,
                                                                        E_MENU_ID.DOC_SUMMARY_SHORT)
                                        }},
                                            true)
                                        );

                        }
                        else
                        {
                            // Long layout with eight options. The extra temperature/pressure and
                            // humidity options lead to DOC_TEXT_ENTRY_2 and DOC_TEXT_ENTRY_3,
                            // whose captions SetupTextEntryMenu fills from title indices 2 to 4.
                            Menus.MenuList.Add(new MenuStruct(E_MENU_ID.DOC_PROC_OVERVIEW,
                                        sShortFilename,
                                        null,
                                        E_PIN.NULL,
                                        E_MENU_BUTTONS.UpDownNext,
                                        showPreCalibrationPage,
                                        null,
                                        new ListOption[][]{new ListOption []{
                                            new ListOptionDocLocation(sPath,null,null,null,
                                                                        GetProcLocation,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocPropTest(sPath,null,null,null,
                                                                        GetProcInputDetails,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocPropTest(sPath,null,null,null,
                                                                        GetProcOutputDetails,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcPointsAndTolerance,
                                                                        E_MENU_ID.NO_MENU_NEXT),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcUserDetails,
                                                                        E_MENU_ID.DOC_TEXT_ENTRY_1),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcTempPress,      
                                                                        E_MENU_ID.DOC_TEXT_ENTRY_2),
                                            new ListOptionDocTestWithDivider(sPath,null,null,null,
                                                                        GetProcHumidity,    
                                                                        E_MENU_ID.DOC_TEXT_ENTRY_3),
                                            new ListOptionDocResults(sPath,null,null,null,
                                                                        GetResultsArray,
                                                                        E_MENU_ID.DOC_SUMMARY_SHORT)
                                            }},
                                            true)
                                        );
                        }
                    }
                    // add more
                    Menus.MenuList.Add(new MenuStruct(E_MENU_ID.DOC_PROC_OVERVIEW2,
                                 sShortFilename,
                                 null,
                                 E_PIN.NULL,
                                 E_MENU_BUTTONS.UpDownStart,
                                 StartTestProc,
                                 null,
                                 new ListOption[][]{new ListOption []{
                                 new ListOptionDocCalNotes(sPath, null, null,null,
                                                            GetWarningText,
                                                            E_MENU_ID.NO_MENU_NEXT),
                                new ListOptionDocCalNotes(sPath, null, null,null,
                                                            GetProcPreNotes,
                                                            E_MENU_ID.NO_MENU_NEXT),
                                new ListOptionDocImage("ID_CONNECTIONS", null, null,null,
                                                            GetImageArray,
                                                            E_MENU_ID.NO_MENU_NEXT)
                        }},
                        false)
                        );
                    // The DOC_PROC_OVERVIEW2 page added just above starts the test through
                    // StartTestProc. This last procedure page commits through SaveResults and
                    // holds the post notes plus a remarks field that is read with GetProcRemarks
                    // and written with SetProcRemarks.
                    Menus.MenuList.Add(new MenuStruct(E_MENU_ID.DOC_PROC_OVERVIEW5,
                 sShortFilename,
                 null,
                 E_PIN.NULL,
                 E_MENU_BUTTONS.UpDownNext,
                 SaveResults,
                 null,
                 new ListOption[][]{new ListOption []{
                                 new ListOptionDocCalNotes(sPath, null, null,null,
                                            GetProcPostNotes,
                                            E_MENU_ID.NO_MENU_NEXT),
                                new ListOptionDocRemarksCaption("ID_REMARKS", null, null,null,
                                                                null,
                                                                E_MENU_ID.NO_MENU_NEXT),
                                new ListOptionDocRemarks(" ", SetProcRemarks, null,null,
                                                                GetProcRemarks,
                                                                E_MENU_ID.NO_MENU_NEXT)
                        }},
                        false)
                        );

                    // add a release as found and as left results page
                    Menus.MenuList.Add(new MenuStruct(E_MENU_ID.DOC_SUMMARY,
                                "ID_SUMMARY",
                                null,
                                E_PIN.NULL,
                                E_MENU_BUTTONS.ExitStart,
                                ExitDoc,                                        //leftCommitMethod
                                StartTestProc,                                  //rightCommitMethod
                                new ListOption[][]{new ListOption []{
                                    new ListOptionDocFuncsUsed("",null,null, null,
                                                                    FunctionsUsed,
                                                                    E_MENU_ID.NO_MENU_NEXT),
                                    new ListOptionDocColour("ID_DOC_AS_FOUND",
                                                                ShowAsFoundResultsTable,null,
                                                                    GetAsFoundResultWithNotPresent,null,
                                                                    E_MENU_ID.NO_MENU_NEXT),
                                    new ListOptionDocColour("ID_DOC_AS_LEFT",
                                                                ShowAsLeftResultsTable,null,
                                                                    GetAsLeftResultWithNotPresent,null,
                                                                    E_MENU_ID.NO_MENU_NEXT)
                            }}));

                    // This runs only after every page, including DOC_SUMMARY, is in MenuList, so
                    // the overview is pushed onto the navigation stack once all the pages it links
                    // to exist.
                    NorleVel.Program.navigationAddToTop(E_MENU_ID.DOC_PROC_OVERVIEW);

                    // SetupProcMenu is the final step, after the pages are added and the overview
                    // is on the navigation stack.
                    DInstrument.DocFunction.SetupProcMenu();
                }
                else
                {
                    // the file is not an Itp
                    // cancel the transition to next menu
                    NorleVel.Program.navigationCancelNextMenu(true);
                }
            }
        }

        /// <summary>
        /// Removes the first menu in Menus.MenuList with the given id. If no menu matches, the list
        /// is left unchanged.
        /// </summary>
        static void RemoveDuplicateMenuItem(E_MENU_ID id)
        {
            foreach (MenuStruct ms in Menus.MenuList)
            {
                if (ms.MenuId == id)
                {
                    // The break leaves the loop right after Remove, so enumeration never goes on
                    // over the changed list. It also means only one duplicate is removed per call.
                    Menus.MenuList.Remove(ms);
                    break;
                }
            }
        }

        /// <summary>
        /// Set the channel to channel 1.
        /// </summary>
        public static void Ch1SetDel()
        {
            // Channel names count from 1 but m_CurrMenuChannel is a 0-based index, so channel 1 is
            // 0, channel 3 is 2 and channel 5 is 4. Every getter and setter below that uses
            // m_CurrMenuChannel acts on the channel chosen here.
            m_CurrMenuChannel = 0;
        }
        /// <summary>
        /// Set the channel to channel 3.
        /// </summary>
        public static void Ch3SetDel()
        {
            m_CurrMenuChannel = 2;
        }
        /// <summary>
        /// Set the channel to channel 5.
        /// </summary>
        public static void Ch5SetDel()
        {
            m_CurrMenuChannel = 4;
        }

        /// <summary>
        /// Get the Channel Type string.
        /// </summary>
        public static string Ch1GetDel()
        {
            // Uses the fixed index 0 rather than m_CurrMenuChannel, so the label for channel 1
            // does not depend on which channel was selected last.
            return DInstrument.DocFunction.GetChannelTypeStr(0);
        }
        /// <summary>
        /// Get the Channel Type string.
        /// </summary>
        public static string Ch3GetDel()
        {
            return DInstrument.DocFunction.GetChannelTypeStr(2);
        }
        /// <summary>
        /// Get the Channel Type string.
        /// </summary>
        public static string Ch5GetDel()
        {
            return DInstrument.DocFunction.GetChannelTypeStr(4);
        }

        /// <summary>
        /// Return the string array for the Channel Types.
        /// </summary>
        public static string[] GetChanTypeArray()
        {
            return Welvirix.Doc.Documenting.m_ChanTypeStrArray;
        }
        /// <summary>
        /// Open a Choice box list to allow the user to select the Channel type.
        /// </summary>
        public static void ChooseChanType()
        {
            // The current type string is passed as the preselected value. SetChanType is the
            // callback that getVal receives for the chosen item.
            string value = GetChanType();
            string[] items = GetChanTypeArray();
            NorleVel.Program.navigationGetTop().getVal("", value, items, SetChanType);
        }
        /// <summary>
        /// Set Channel Type.
        /// </summary>
        static void SetChanType(string selectedStr)
        {
            // Only the first entry of m_ChanTypeStrArray marks the channel as the reference. Any
            // other string, including one not in the array, sets bRef to false.
            bool bRef = (selectedStr == Welvirix.Doc.Documenting.m_ChanTypeStrArray[0]) ? true : false;

            DInstrument.DocFunction.SetRefChannel(m_CurrMenuChannel, bRef);
        }


        /// <summary>
        /// Return the string array for the Calc Types.
        /// </summary>
        public static string[] GetCalcTypeArray()
        {
            return Welvirix.Doc.Documenting.m_CalcTypeStrArray;
        }
        /// <summary>
        /// Open a Choice box list to allow the user to select the Calc type.
        /// </summary>
        public static void ChooseCalcType()
        {
            string value = GetCalcType();
            string[] items = GetCalcTypeArray();
            NorleVel.Program.navigationGetTop().getVal("", value, items, SetCalcType);
        }
        /// <summary>
        /// Set Calc Type.
        /// </summary>
        static void SetCalcType(string selectedStr)
        {
            // Linear search for the chosen string. If nothing matches, n stays 0 and enum value 0
            // is stored. The array position becomes the enum value: choosing the third entry gives
            // n = 2, which is cast to (E_DOC_CALC_TYPE)2.
            int n = 0;
            for (int i = 0; i < Welvirix.Doc.Documenting.m_CalcTypeStrArray.Length; i++)
            {
                if (selectedStr == Welvirix.Doc.Documenting.m_CalcTypeStrArray[i])
                {
                    n = i;
                    break;
                }
            }
            DInstrument.DocFunction.SetCalcType(m_CurrMenuChannel, (E_DOC_CALC_TYPE)n);
        }
        /// <summary>
        /// Return the string array for the Linearity Types.
        /// </summary>
        public static string[] GetLinearityArray()
        {
            return Welvirix.Doc.Documenting.m_LinTypeStrArray;
        }
        /// <summary>
        /// Open a Choice box list to allow the user to select the Linearity Type.
        /// </summary>
        public static void ChooseLinearity()
        {
            string value = GetLinearity();
            string[] items = GetLinearityArray();
            NorleVel.Program.navigationGetTop().getVal("", value, items, SetLinearity);
        }
        /// <summary>
        /// Set Linearity Type.
        /// </summary>
        static void SetLinearity(string selectedStr)
        {
            // Same lookup as SetCalcType. An unmatched string falls back to index 0, and the
            // position in m_LinTypeStrArray is cast directly to E_DOC_LIN_TYPE.
            int n = 0;
            for (int i = 0; i < Welvirix.Doc.Documenting.m_LinTypeStrArray.Length; i++)
            {
                if (selectedStr == Welvirix.Doc.Documenting.m_LinTypeStrArray[i])
                {
                    n = i;
                    break;
                }
            }
            DInstrument.DocFunction.SetLinType(m_CurrMenuChannel, (E_DOC_LIN_TYPE)n);
        }
        /// <summary>
        /// Open a keypad in order to enter a value for the Tolerance.
        /// </summary>
        public static void SetTolerance()
        {
            double oldVal, maxValue, minValue;
            string title;

            // The out arguments come back in the order value, minimum, maximum, title. Those
            // limits bound what the keypad accepts.
            DInstrument.DocFunction.GetTolerance(m_CurrMenuChannel, out oldVal, out minValue, out maxValue, out title);

            if (NorleVel.Program.NumericKeypadNew.ShowForDoubleWithLimit(title, oldVal, minValue, maxValue) == System.Windows.Forms.DialogResult.OK)

            {
                double newVal = NorleVel.Program.NumericKeypadNew.GetResultDouble();
                
                // The tolerance is written only when the user confirms with OK and the value
                // actually changed. Cancelling, or confirming the same number, leaves the channel
                // untouched.
                if (newVal != oldVal)
                {
                    DInstrument.DocFunction.SetTolerance(m_CurrMenuChannel, newVal);
                }
            }
        }
        /// <summary>
        /// Open a keypad in order to enter a value for the Reference High range.
        /// </summary>
        public static void SetRefHigh()
        {
            EditScalingalue(E_DOC_SCALING_TYPE.REF_HI, DInstrument.Translate("ID_DOC_REF_HIGH"));
        }
        /// <summary>
        /// Open a keypad in order to enter a value for the Reference Low range.
        /// </summary>
        public static void SetRefLow()
        {
            EditScalingalue(E_DOC_SCALING_TYPE.REF_LOW, DInstrument.Translate("ID_DOC_REF_LOW"));
        }
        /// <summary>
        /// Open a keypad in order to enter a value for the Input High range.
        /// </summary>
        public static void SetInputHigh()
        {
            EditScalingalue(E_DOC_SCALING_TYPE.INP_HI, DInstrument.Translate("ID_DOC_INP_HIGH"));
        }
        /// <summary>
        /// Open a keypad in order to enter a value for the Input Low range.
        /// </summary>
        public static void SetInputLow()
        {
            EditScalingalue(E_DOC_SCALING_TYPE.INP_LOW, DInstrument.Translate("ID_DOC_INP_LOW"));
        }
        /// <summary>
        /// Shared keypad editor for the four scaling limits. The type picks which of reference
        /// low/high or input low/high is read and written for m_CurrMenuChannel.
        /// </summary>
        static void EditScalingalue(E_DOC_SCALING_TYPE type, string title)
        {
            double oldVal, maxValue, minValue;

            // GetScalingValues returns the current value together with the minimum and maximum
            // allowed for that scaling type. The keypad enforces those limits.
            DInstrument.DocFunction.GetScalingValues(m_CurrMenuChannel, type, out oldVal, out minValue, out maxValue);
            

            if (NorleVel.Program.NumericKeypadNew.ShowForDoubleWithLimit(title, oldVal, minValue, maxValue) == System.Windows.Forms.DialogResult.OK)
            {

                double newVal = NorleVel.Program.NumericKeypadNew.GetResultDouble();

                // As with the tolerance, a confirmed but unchanged value is not written back.
                if (newVal != oldVal)
                {
                    DInstrument.DocFunction.SetScalingValue(m_CurrMenuChannel, type, newVal);
                }
            }
        }
        /// <summary>
        /// Get the channel type as a string.
        /// </summary>
        public static string GetChanType()
        {
            return DInstrument.DocFunction.GetChanTypeStr(m_CurrMenuChannel);
        }
        /// <summary>
        /// Get a string containing the scaling info for the two channel types.
        /// </summary>
        public static string GetScalingInfo()
        {
            // The reference channel has no scaling to show, so it returns an empty string.
            if (DInstrument.DocFunction.IsRefChannel(m_CurrMenuChannel))
            {
                return string.Empty;
            }

            // Builds "(refLow,refHigh refUnits) (inLow,inHigh units)". Arguments 4 and 5 are the
            // units, placed inside each pair. The :S specifiers have no effect, because the
            // arguments are strings.
            string res = String.Format("({0:S},{1:S} {4:S}) ({2:S},{3:S} {5:S})",
                                            GetRefLow(),
                                            GetRefHigh(),
                                            GetInputLow(),
                                            GetInputHigh(),
                                            DInstrument.DocFunction.GetRefUnitsStr(),
                                            DInstrument.DocFunction.GetUnitsStr(m_CurrMenuChannel)
                                            );
            // Anything over 24 characters is replaced by "...". For example "(0,100 psi) (4,20
            // mA)" is 21 characters and shows in full, while "(0.000,100.000 psi) (4.000,20.000
            // mA)" becomes "...".
            if (res.Length > 24)
                res = "...";
            return res;
        }
        /// <summary>
        /// Get the Calc type as a string.
        /// </summary>
        public static string GetCalcType()
        {
            // Calc type, linearity and tolerance are shown as blank text for the reference
            // channel. They are only read for the other channels.
            if (DInstrument.DocFunction.IsRefChannel(m_CurrMenuChannel))
            {
                return string.Empty;
            }
            return DInstrument.DocFunction.GetCalcTypeStr(m_CurrMenuChannel);
        }
        /// <summary>
        /// Get the Linearity type as a string.
        /// </summary>
        public static string GetLinearity()
        {
            if (DInstrument.DocFunction.IsRefChannel(m_CurrMenuChannel))
            {
                return string.Empty;
            }
            return DInstrument.DocFunction.GetLinTypeStr(m_CurrMenuChannel);
        }
        /// <summary>
        /// Get the tolerance as a string.
        /// </summary>
        public static string GetTolerance()
        {
            if (DInstrument.DocFunction.IsRefChannel(m_CurrMenuChannel))
            {
                return string.Empty;
            }
            return DInstrument.DocFunction.GetTolerance(m_CurrMenuChannel).ToString();
        }
        /// <summary>
        /// Get the Reference High range as a string.
        /// </summary>
        public static string GetRefHigh()
        {
            string sFormatStr;
            sFormatStr = DInstrument.DocFunction.GetRefFormatStr();
            // Reference values use one format from GetRefFormatStr that is shared by all channels.
            // The input getters below use a per-channel format from GetValueFormatStr.
            return DInstrument.DocFunction.GetScalingValue(m_CurrMenuChannel, E_DOC_SCALING_TYPE.REF_HI).ToString(sFormatStr);
        }
        /// <summary>
        /// Get the Reference Low range as a string.
        /// </summary>
        public static string GetRefLow()
        {
            string sFormatStr;
            sFormatStr = DInstrument.DocFunction.GetRefFormatStr();
            return DInstrument.DocFunction.GetScalingValue(m_CurrMenuChannel, E_DOC_SCALING_TYPE.REF_LOW).ToString(sFormatStr);
        }
        /// <summary>
        /// Get the Input High range as a string.
        /// </summary>
        public static string GetInputHigh()
        {
            string sFormatStr;
            sFormatStr = DInstrument.DocFunction.GetValueFormatStr(m_CurrMenuChannel);
            return DInstrument.DocFunction.GetScalingValue(m_CurrMenuChannel, E_DOC_SCALING_TYPE.INP_HI).ToString(sFormatStr);
        }
        /// <summary>
        /// Get the Input Low range as a string.
        /// </summary>
        public static string GetInputLow()
        {
            string sFormatStr;
            sFormatStr = DInstrument.DocFunction.GetValueFormatStr(m_CurrMenuChannel);
            return DInstrument.DocFunction.GetScalingValue(m_CurrMenuChannel, E_DOC_SCALING_TYPE.INP_LOW).ToString(sFormatStr);
        }
        /// <summary>
        /// Get the Reference High range as a string.
        /// </summary>
        public static string GetRefHighWithUnits()
        {
            string sFormatStr;
            sFormatStr = DInstrument.DocFunction.GetRefFormatStr();
            // Same number as GetRefHigh with a space and the reference units appended, for example
            // "100.0 psi" if the format gives one decimal.
            return DInstrument.DocFunction.GetScalingValue(m_CurrMenuChannel, E_DOC_SCALING_TYPE.REF_HI).ToString(sFormatStr) + " " + DInstrument.DocFunction.GetRefUnitsStr();
        }
        /// <summary>
        /// Get the Reference Low range as a string.
        /// </summary>
        public static string GetRefLowWithUnits()
        {
            string sFormatStr;
            sFormatStr = DInstrument.DocFunction.GetRefFormatStr();
            return DInstrument.DocFunction.GetScalingValue(m_CurrMenuChannel, E_DOC_SCALING_TYPE.REF_LOW).ToString(sFormatStr) + " " + DInstrument.DocFunction.GetRefUnitsStr();
        }
        /// <summary>
        /// Get the Input High range as a string.
        /// </summary>
        public static string GetInputHighWithUnits()
        {
            string sFormatStr;
            sFormatStr = DInstrument.DocFunction.GetValueFormatStr(m_CurrMenuChannel);
            // Input values take their units from the selected channel through
            // GetUnitsStr(m_CurrMenuChannel), while reference values use the shared
            // GetRefUnitsStr.
            return DInstrument.DocFunction.GetScalingValue(m_CurrMenuChannel, E_DOC_SCALING_TYPE.INP_HI).ToString(sFormatStr) + " " + DInstrument.DocFunction.GetUnitsStr(m_CurrMenuChannel);
        }
        /// <summary>
        /// Get the Input Low range as a string.
        /// </summary>
        public static string GetInputLowWithUnits()
        {
            string sFormatStr;
            sFormatStr = DInstrument.DocFunction.GetValueFormatStr(m_CurrMenuChannel);
            return DInstrument.DocFunction.GetScalingValue(m_CurrMenuChannel, E_DOC_SCALING_TYPE.INP_LOW).ToString(sFormatStr) + " " + DInstrument.DocFunction.GetUnitsStr(m_CurrMenuChannel);
        }
        /// <summary>
        /// The three message helpers below pass string IDs, not literal text, as the title and
        /// message, with one OK button and the Hand icon.
        /// </summary>
        private static void ShowMbTnCmdError()
        {
            GMessageBox.ShowDialog("ID_ERROR", "ID_ENTER_DETAILS",
                               GMessageBoxButtons.OK,
                               GMessageBoxIcon.Hand);
        }

        private static void ShowMbTnCmdCheck()
        {
            GMessageBox.ShowDialog("ID_INFORMATION", "ID_CHECK_TEST_DETAILS",
                               GMessageBoxButtons.OK,
                               GMessageBoxIcon.Hand);
        }

        static void ShowMbNeedsPressureSensor()
        {
            GMessageBox.ShowDialog("ID_ERROR", "ID_PRESSURE_SENSOR_NEEDED",
                                GMessageBoxButtons.OK,
                                GMessageBoxIcon.Hand);
        }

        /// <summary>
        /// Takes the snapshot that RestoreMenus puts back. Deep copies are stored so that later
        /// changes to the live MenuStruct objects, such as ModifyMenusForDoc setting ButtonMode, do
        /// not reach the snapshot.
        /// </summary>
        static void SaveMenus()
        {
            // m_bMenuModified guards the snapshot. Once it is set, further calls keep the first
            // snapshot until RestoreMenus clears the flag.
            if (!m_bMenuModified)
            {
                m_StoredMenus.Clear();
                foreach (MenuStruct ms in Menus.MenuList)
                {
                    m_StoredMenus.Add(ms.DeepCopy());
                }
                m_bMenuModified = true;
            }

        }


        /// <summary>
        /// Does nothing unless a snapshot was taken. Otherwise it replaces the whole of
        /// Menus.MenuList with the stored copies, which drops any pages added since the snapshot.
        /// </summary>
        public static void RestoreMenus()
        {
            if (m_bMenuModified)
            {
                Menus.MenuList.Clear();
                foreach (MenuStruct ms in m_StoredMenus)
                {
                    Menus.MenuList.Add(ms);
                }
                m_bMenuModified = false;
                // Clearing m_StoredMenus only empties the snapshot list. The copies now in
                // MenuList stay, and the next SaveMenus deep-copies them again.
                m_StoredMenus.Clear();
            }

        }

        /// <summary>
        /// Snapshots the menus first and then changes the live list. A second call before
        /// RestoreMenus does nothing, because SaveMenus has already set m_bMenuModified.
        /// </summary>
        public static void ModifyMenusForDoc()
        {
            if (!m_bMenuModified)
            {
                SaveMenus();
                foreach (MenuStruct ms in Menus.MenuList)
                {
                    switch (ms.MenuId)
                    {
                        case E_MENU_ID.MEASURE_PROCESS:
                        case E_MENU_ID.MEASURE_PROCESS_NO_UNITS:
                            if (ms.ListOptions != null)
                            {
                                // For the jagged ListOption array, GetLength(0) is the number of
                                // option groups, the same as Length.
                                int numGroups = ms.ListOptions.GetLength(0);
                                for (int s1 = 0; s1 < numGroups; s1++)
                                {
                                    foreach (ListOption lo in ms.ListOptions[s1])
                                    {
                                        // Every option in the process measurement menus is
                                        // switched to ShowStatus, except the ones that lead to
                                        // AUTOMATION_PROCESS, which keep their mode.
                                        if (lo.NextMenu != E_MENU_ID.AUTOMATION_PROCESS)
                                        {
                                            // ListOption is changed through the foreach variable,
                                            // which compiles only for a reference type. So this
                                            // edits the option objects inside the live menus in
                                            // place.
                                            lo.ButtonMode = E_BUTTON_MODE.ShowStatus;
                                        }
                                    }
                                }
                            }
                            break;
                        case E_MENU_ID.PRESSURE_LKT:
                        case E_MENU_ID.PRESSURE_ZERO:
                        case E_MENU_ID.PRESSURE_ZERO_LKT:
                            if (ms.ListOptions != null)
                            {
                                int numGroups = ms.ListOptions.GetLength(0);
                                for (int s1 = 0; s1 < numGroups; s1++)
                                {
                                    foreach (ListOption lo in ms.ListOptions[s1])
                                    {
                                        // In the pressure leak and zero menus the options that
                                        // lead to ZERO keep their mode, and all the others become
                                        // ShowStatus.
                                        if (lo.NextMenu != E_MENU_ID.ZERO)
                                        {
                                            lo.ButtonMode = E_BUTTON_MODE.ShowStatus;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        #region GETTERS AND SETTERS

        public static string GetProcType()
        {
            return DInstrument.DocFunction.GetProcType();
        }
        public static int GetProcNumPoints()
        {
            return DInstrument.DocFunction.GetProcNumPoints();
        }
        public static string GetProcNumPointsString()
        {
            return DInstrument.DocFunction.GetProcNumPointsString();
        }
        public static string GetProcDwellTime()
        {
            decimal dwell = DInstrument.DocFunction.GetProcDwellTime();
            // Zero or a negative dwell means manual dwell and shows the translated "ID_MANUAL". A
            // dwell of 5 shows as "5 S".
            if (dwell <= 0)
            {
                return DInstrument.Translate("ID_MANUAL");
            }
            return dwell.ToString() + " S";
        }
        public static void SetProcDwellTime()
        {
        }
        /// <summary>
        /// The three range getters and setters use indices 0, 1 and 2. LoadProcOverview selects
        /// index 0 after loading a file.
        /// </summary>
        public static string GetProcRange1()
        {
            return DInstrument.DocFunction.GetRangeStr(0);
        }
        public static string GetProcRange2()
        {
            return DInstrument.DocFunction.GetRangeStr(1);
        }
        public static string GetProcRange3()
        {
            return DInstrument.DocFunction.GetRangeStr(2);
        }
        public static void SetProcRange1()
        {
            DInstrument.DocFunction.SetProcRangeDetails(0);
        }
        public static void SetProcRange2()
        {
            DInstrument.DocFunction.SetProcRangeDetails(1);
        }
        public static void SetProcRange3()
        {
            DInstrument.DocFunction.SetProcRangeDetails(2);
        }
        public static string GetProcRefHigh()
        {
                return DInstrument.DocFunction.GetProcRefHigh();
        }
        public static string GetProcRefLow()
        {
            return DInstrument.DocFunction.GetProcRefLow();
        }
        public static string GetProcRefLowWithoutUnits()
        {
            return DInstrument.DocFunction.GetProcRefLowWithoutUnits();
        }
        public static string GetProcInputHigh()
        {
            return DInstrument.DocFunction.GetProcInputHigh();
        }
        public static string GetProcInputLow()
        {
            return DInstrument.DocFunction.GetProcInputLow();
        }
        public static string GetProcLinearity()
        {
            return DInstrument.DocFunction.GetProcLinearity();
        }
        public static string GetProcError()
        {
            return DInstrument.DocFunction.GetProcError();
        }

        public static string GetSwHigh()
        {
            // Adding a char between two strings gives a single space, so "10.000" and "bar" become
            // "10.000 bar". The other switch getters below that append units build their text the
            // same way.
            string value = DInstrument.DocFunction.GetSwHigh() + ' ' + DInstrument.DocFunction.GetSwUnits();
            return value; 
        }
        public static string GetSwLow()
        {
            string value = DInstrument.DocFunction.GetSwLow() + ' ' + DInstrument.DocFunction.GetSwUnits();
            return value; 
        }
        public static string GetSwActuate()
        {
            string value = DInstrument.DocFunction.GetSwActuate() + ' ' + DInstrument.DocFunction.GetSwUnits();
            return value; 
        }
        public static string GetSwDeActuate()
        {
            string value = DInstrument.DocFunction.GetSwDeActuate() + ' ' + DInstrument.DocFunction.GetSwUnits();
            return value; 
        }
        public static string GetSwActuateTol()
        {
            string value = DInstrument.DocFunction.GetSwActuateTol() + ' ' + DInstrument.DocFunction.GetSwUnits();
            return value; 
        }
        public static string GetSwActuateTolAdjust()
        {
            string valueZero = "0.000";
             string value = DInstrument.DocFunction.GetSwActuateTolAdjust();
             // The adjustment is hidden only when the text is exactly "0.000". Any other text, for
             // example "0.500", becomes "0.500 bar Adj" if the units are "bar".
             if (value != valueZero)
             {
                 
                 value = value + ' ' + DInstrument.DocFunction.GetSwUnits() + " Adj"; 
             }
             else value = "";
            return value;
        }
        public static string GetSwDeActuateTolAdjust()
        {
            string valueZero = "0.000";
            string value = DInstrument.DocFunction.GetSwDeActuateTolAdjust();
            if (value != valueZero)
            {

                value = value + ' ' + DInstrument.DocFunction.GetSwUnits() + " Adj";
            }
            else value = "";
            return value;
        }
        public static string GetSwDeActuateTol()
        {
            string value = DInstrument.DocFunction.GetSwDeActuateTol() + ' ' + DInstrument.DocFunction.GetSwUnits();
            return value; 
        }
        /// <summary>
        /// The repeat count is shown as a plain number with no units.
        /// </summary>
        public static string GetSwRepeatCycles()
        {
            string value = DInstrument.DocFunction.GetSwRepeatCount().ToString();
            return value; 
        }
        public static string GetSwUnits()
        {
            return DInstrument.DocFunction.GetSwUnits();
        }
        public static string GetSwIntiialState()
        {
            return DInstrument.DocFunction.GetSwIntialState();
        }
        public static string GetSwHysteresis()
        {
            string value = DInstrument.DocFunction.GetSwHysteresis() + ' ' + DInstrument.DocFunction.GetSwUnits();
            return value; 
        }
        public static string GetSwHysteresisTol()
        {
            string value = DInstrument.DocFunction.GetSwHysteresisTol() + ' ' + DInstrument.DocFunction.GetSwUnits();
            return value; 
        }

        public static string GetProcInputLowWithoutUnits()
        {
            return DInstrument.DocFunction.GetProcInputLowWithoutUnits();
        }

        #endregion // GETTER AND SETTERS

        #region FIELDPERFORMANCE CALIBRATION

        /// <summary>
        /// Installs the two guards on whichever navigation entry is on top at the time of the call.
        /// CleanUpMenuAfterFieldCalProc clears the entry that is on top when it runs.
        /// </summary>
        public static void SetUpMenuForFieldCalProc()
        {
            // Apply additional checks to prevent user cancelling the calibration.
            NorleVel.Program.navigationGetTop().HomeContinueFunction = ProcIsHomeAllowed;
            NorleVel.Program.navigationGetTop().BackContinueFunction = ProcIsBackAllowed;
        }

        /// <summary>
        /// Setting both delegates to null removes the Home and Back checks from the current top
        /// entry.
        /// </summary>
        public static void CleanUpMenuAfterFieldCalProc()
        {
            // Remove the delegates we added previously for menu navigation.
            NorleVel.Program.navigationGetTop().HomeContinueFunction = null;
            NorleVel.Program.navigationGetTop().BackContinueFunction = null;
        }
        /// <summary>
        /// Outside a remote procedure Home is always allowed. During one it is blocked on the text
        /// entry, results, range and overview pages, and on the summary page it depends on
        /// CanAdjustProc. Any other menu allows it.
        /// </summary>
        static bool ProcIsHomeAllowed()
        {
            bool result = true;

            // Check whether the calibration is in progress, i.e. whether we are "Remote Procedure" controlled.
            if (DInstrument.DocFunction.RemoteProcedure)
            {
                // Get the current menu id that we are on.
                E_MENU_ID menuId = CurrentMenu();

                switch (menuId)
                {
                    case E_MENU_ID.DOC_TEXT_ENTRY_1:
                    case E_MENU_ID.DOC_TEXT_ENTRY_2:
                    case E_MENU_ID.DOC_TEXT_ENTRY_3:
                    case E_MENU_ID.DOC_PROC_RESULTS:
                    case E_MENU_ID.DOC_PROC_RANGE:
                    case E_MENU_ID.DOC_PROC_OVERVIEW:
                        result = false;
                        break;
                    case E_MENU_ID.DOC_SUMMARY:
                        result = DInstrument.DocFunction.CanAdjustProc;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Back is blocked only on the summary page, and only while a remote procedure runs. Every
        /// other case returns true.
        /// </summary>
        static bool ProcIsBackAllowed()
        {
            bool result = true;

            // Check whether the calibration is in progress, i.e. whether we are "Remote Procedure" controlled.
            if (DInstrument.DocFunction.RemoteProcedure)
            {
                // Get the current menu id that we are on.
                E_MENU_ID menuId = CurrentMenu();
            
                switch (menuId)
                {
                    case E_MENU_ID.DOC_SUMMARY:
                        result = false;
                        break;
                }
            }

            return result;
        }
        #endregion //FIELDPERFORMANCE CALIBRATION


        #region Generic Menus
        /// <summary>
        /// Get the menu entries for the Generic Text Entry menus.
        /// </summary>
        internal static void GetMenuEntries(ref List<string> entries)
        {
            // The caller's list is cleared and filled with copies of the stored entries, so the
            // caller never holds the static list itself.
            entries.Clear();
            entries.AddRange(m_TextEntryEntries);
        }
        /// <summary>
        /// Get the menu units for the Generic Text Entry menus.
        /// </summary>
        internal static void GetMenuUnits(ref List<string> units)
        {
            units.Clear();
            units.AddRange(m_TextEntryUnits);
        }
        
        /// <summary>
        /// The text entry pages show at most five titles: indices 0-1 on the first page, 2-3 on the
        /// second and 4 on the third. Missing titles leave a blank caption, and extra titles are
        /// not shown. For example, three titles fill both slots of page one and slot 0 of page two,
        /// leaving page two's slot 1 and page three blank.
        /// </summary>
        internal static void SetupTextEntryMenu(
                                ref List<string> titles,
                                ref List<string> entries,
                                ref List<string> units)
        {
            // The titles, entries and units are copied into the static lists. LoadProcOverview
            // later reads m_TextEntryTitles.Count to choose its page layout, and GetMenuEntries
            // and GetMenuUnits return these lists.
            m_TextEntryEntries.Clear();
            m_TextEntryEntries.AddRange(entries);

            m_TextEntryTitles.Clear();
            m_TextEntryTitles.AddRange(titles);

            m_TextEntryUnits.Clear();
            m_TextEntryUnits.AddRange(units);

            // Each page is updated only if GetMenu finds it. A missing page is skipped without
            // error. A page that is found must have at least two options in its first group, or
            // one for the third page.
            MenuStruct ms = GetMenu(E_MENU_ID.DOC_TEXT_ENTRY_1);
            if (ms != null)
            {
                const int numItemsPerPage = 2;
                ListOption lo;
                for (int i = 0; i < numItemsPerPage; i++)
                {
                    lo = ms.ListOptions[0][i];
                    if (i < titles.Count)
                    {
                        lo.Caption = titles[i];
                    }
                    else
                    {
                        lo.Caption = String.Empty;
                    }
                    // The option is written back into the same slot after its caption is set.
                    ms.ListOptions[0][i] = lo;
                }
            }

            ms = GetMenu(E_MENU_ID.DOC_TEXT_ENTRY_2);
            if (ms != null)
            {
                const int numItemsPerPage = 2;
                ListOption lo;
                // The loop counter follows the title index (2 and 3), while i - 2 maps it onto
                // option slots 0 and 1 of the second page.
                for (int i = 2; i < (numItemsPerPage + 2); i++)
                {
                    lo = ms.ListOptions[0][i - 2];
                    if (i < titles.Count)
                    {
                        lo.Caption = titles[i];
                    }
                    else
                    {
                        lo.Caption = String.Empty;
                    }
                    ms.ListOptions[0][i - 2] = lo;
                }
            }

            ms = GetMenu(E_MENU_ID.DOC_TEXT_ENTRY_3);
            if (ms != null)
            {
                const int numItemsPerPage = 1;
                ListOption lo;
                // A single pass with i = 4 puts the fifth title, if there is one, into slot 0 of
                // the third page.
                for (int i = 4; i < (numItemsPerPage + 4); i++)
                {
                    lo = ms.ListOptions[0][0];
                    if (i < titles.Count)
                    {
                        lo.Caption = titles[i];
                    }
                    else
                    {
                        lo.Caption = String.Empty;
                    }
                    ms.ListOptions[0][0] = lo;
                }

            }
        }
        #endregion // generic menus
    }
}
