/*
 * Lets the user edit one calibrator channel's direction, function, units, utility and caption
 * through a Resco option view whose pages each hold a list of radio boxes. LoadSettings keeps the
 * caller's ChannelSettingsData and edits a private copy. Each choice made on a page is read back
 * from that page's text in OptionPageChanged and written into the copy, and RefreshSettings then
 * rebuilds the function, units, utility and caption lists from it. Function and unit lists show
 * five entries at a time, stepped by the static NextFunction and NextUnit cursors and by footer
 * buttons three and four, whose click handlers are swapped as pages change. Only ApplySettings
 * validates the copy and writes it back to the caller's object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using Resco.UIElements;

using Welvirix.UI.Forms;
using NorleVel;
using NorleVel.Setup;
using NorleVel.FunctionViews;
using Welvirix.UI.Panels;

namespace Welvirix.UI.Forms.Calibrator

{
    /// <summary>
    /// allow the user to customise the channel.
    /// Direction :  this defines if the channel operates as a source or a sensor (for those channels which support this).
    ///              Connecting to a gauge will override this selection with the gauges direction.
    /// Function :   the channel function allows the selection of a pressure gauge or sensor
    /// Units :      the units being displayed for the selection
    /// Utility :    the utility being selected :
    /// Caption :    this caption will show when the gauge is selected when running through the Process Calibrator options - eg Transmitter Setup, valve test
    /// </summary>
    public class GFormCalibratorChannel : GFormPages
    {
        /// <summary>
        /// One entry of the function menu: the text shown to the user and the index of that
        /// function in the function view array, so the chosen text can be traced back to its
        /// function type after sorting.
        /// </summary>
        public class FuncMenuItem : IComparable<FuncMenuItem>
        {
            public FuncMenuItem(String desc, int func)
            {
                description = desc;
                funcType = func;
            }

            public String description;
            public int funcType;

            #region IComparable<FuncMenuItem> Members

            /// <summary>
            /// Orders by description with the culture-sensitive String.CompareTo, so a null
            /// description on this side throws.
            /// </summary>
            public int CompareTo(FuncMenuItem b)
            {
                return this.description.CompareTo(b.description);
                
            }

            #endregion
        }

        /// <summary>
        /// Comparer used by setFunctions to sort the P1 function menu by description;
        /// String.Compare accepts null descriptions, which sort before any text.
        /// </summary>
        public class SortAlphabetically : IComparer<FuncMenuItem>
        {
            #region IComparer<FuncMenuItem> Members

            public int Compare(FuncMenuItem a, FuncMenuItem b)
            {
                return String.Compare(a.description,b.description);              
            }

            #endregion
        }


        #region private_attrib
       
        /// <summary>
        /// Page size shared by the function and unit lists; the previous-page handlers step back by
        /// twice this value.
        /// </summary>
        private const int numberItemsPerPage = 5;

        /// <summary>
        /// End point tested by ClickShowNextUnits: once NextUnit reaches 28 the next button is
        /// hidden. This is a fixed count, not the length of the units array for the current type.
        /// </summary>
        private const int numberOfUnits = 28;
        /// <summary>
        /// Number of entries in the last function menu built by setFunctions;
        /// ClickShowNextFunctions compares NextFunction against it to detect the last page.
        /// </summary>
        private int numberOfFunctions = 0;

        /// <summary>
        /// Static cursors into the unit and function lists, so they are shared by every instance of
        /// this form. Each holds the index of the first entry not yet shown, which is where the
        /// next page starts.
        /// </summary>
        private static int nextUnit = 0;
        private static int nextFunction = 0;

        /// <summary>
        /// True when setFunctions found five or fewer functions. setupButtonsForFunctions then
        /// hides the next button. RefreshSettings and ClickShowPrevFunctions clear it.
        /// </summary>
        bool isSinglePage = false;

        /// <summary>
        /// The caller's object passed to LoadSettings. It is written only in ApplySettings and is
        /// read by OptionPageChanging for the function area.
        /// </summary>
        private ChannelSettingsData m_ActiveChannelSettings = null;
        /// <summary>
        /// Working copy that every page edits. It is copied into m_ActiveChannelSettings only after
        /// validation succeeds.
        /// </summary>
        private ChannelSettingsData m_ChannelSettings = new ChannelSettingsData();

        private System.ComponentModel.IContainer components;

        #endregion //private_attrib
        
        #region Members
        #region public_members

        protected Welvirix.UI.Panels.GPanelCaption gformchannelCaption = null;
        /// <summary>
        /// Exposes the shared unit cursor; writing it changes where the next call to
        /// GetShortUnitsArray starts reading.
        /// </summary>
        public static int NextUnit
        {
            get { return GFormCalibratorChannel.nextUnit; }
            set { GFormCalibratorChannel.nextUnit = value; }
        }

        /// <summary>
        /// Exposes the shared function cursor; setFunctions starts its page at this index.
        /// </summary>
        public static int NextFunction
        {
            get { return GFormCalibratorChannel.nextFunction; }
            set { GFormCalibratorChannel.nextFunction = value; }
        }

        public bool IsSinglePage
        {
            get { return isSinglePage; }
        }

        #endregion //public_members
        #endregion

        #region Constructor
        /// <summary>
        /// Wires footer button three to ApplySettings. setupButtonsForUnits and
        /// setupButtonsForFunctions remove this handler, and setButton3 adds it back.
        /// </summary>
        public GFormCalibratorChannel()
        {
            gformPanelFooter.getButton3().AddClickEventHandler(new UIMouseEventHandler(ApplySettings));
          
        }
        #endregion Constructor


        private void SetFonts()
        {
            uiOptionView1.Font = NorleVel.Fonts.getInstance().aaMenu;
            uiOptionView1.LabelFont = NorleVel.Fonts.getInstance().aa20Bold;
            uiOptionView1.HeaderFont = NorleVel.Fonts.getInstance().aa20Bold;
           

        }

        #region Language and refresh

        /// <summary>
        /// Re-translates every label. OptionPageChanging identifies the function and units pages by
        /// comparing their labels with the same upper-cased translations, so these labels and that
        /// comparison must stay in step.
        /// </summary>
        public override void refreshLanguage()
        {
            base.refreshLanguage();
            SetFonts();
                        
            this.optionPageDirection.Label = DInstrument.Translate(RI.ID_DIRECTION).ToUpper();
            this.optionSectionDirection.Text = DInstrument.Translate(RI.ID_DIRECTION).ToUpper();
            this.optionRadioBoxMeasure.Text = DInstrument.Translate(RI.ID_MEASURE);
            this.optionRadioBoxSource.Text = DInstrument.Translate(RI.ID_SOURCE);
            this.optionPageFunction.Label = DInstrument.Translate(RI.ID_FUNCTION).ToUpper();
            this.optionSectionFunction.Text = DInstrument.Translate(RI.ID_FUNCTION).ToUpper();
            this.optionPageUnits.Label = DInstrument.Translate(RI.ID_UNITS).ToUpper();
            this.optionSectionUnits.Text = DInstrument.Translate(RI.ID_UNITS).ToUpper();
            this.optionPageUtility.Label = DInstrument.Translate(RI.ID_UTILITY).ToUpper();
            this.optionSectionUtility.Text = DInstrument.Translate(RI.ID_UTILITY).ToUpper();
            this.optionTextCaption.Label = DInstrument.Translate(RI.ID_CAPTION).ToUpper();
            gformchannelCaption.setCaption(DInstrument.Translate(RI.ID_CHANNEL_SETTINGS));
        }

        /// <summary>
        /// Reapplies theme colours and icons. Button three gets the tick image, which matches its
        /// role as the apply button.
        /// </summary>
        public override void refreshBackground()
        {
            base.refreshBackground();
            this.SuspendLayout();
            this.uiOptionView1.BackColor = System.Drawing.Color.Transparent;
            this.uiOptionView1.SelectedBorderColor = System.Drawing.Color.Transparent;
            this.uiOptionView1.LabelForeColor = Colours.COLOR_TIME;
            this.uiOptionView1.HeaderForeColor = Colours.COLOR_TIME;
            this.uiOptionView1.ForeColor = Colours.COLOR_DATE;
            this.uiOptionView1.RowColor = Colours.COLOR_BUTTON;
            this.uiOptionView1.SelectedRowColor = Colours.COLOR_BUTTON_PRESSED;
            
            this.optionRadioBoxMeasure.Icon = ListIcons.GetMeasureIcon();
            this.optionRadioBoxSource.Icon = ListIcons.GetSourceIcon();
            this.gformPanelFooter.getButton3().Image = ButtonIcons.GetTick();
            this.ResumeLayout();
        }
        #endregion

        /// <summary>
        /// Called when the units page opens. For mV, mA and V both footer buttons are hidden, so no
        /// unit paging is offered. For other units, button four becomes "next units" after the
        /// function handler is removed from it, and button three is hidden and shrunk with its
        /// apply and previous-functions handlers removed. Removing a handler with -= does nothing
        /// when it is not attached.
        /// </summary>
        public override void setupButtonsForUnits(String sUnits)
        {
            if (sUnits == "mV" || sUnits == "mA" || sUnits == "V")
            {
                this.gformPanelFooter.getButton3().Visible = false;
                this.gformPanelFooter.getButton4().Visible = false;
            }
            else //bar etc.
            {
                this.gformPanelFooter.getButton4().Visible = true;
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogNext();
                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.ClickShowNextFunctions);
                this.gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextUnits);
                this.gformPanelFooter.getButton3().Click -= this.ClickShowPrevFunctions;
                this.gformPanelFooter.getButton3().Visible = false;
                this.gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
                this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.ApplySettings);
            }           
        }

        /// <summary>
        /// Called when the function page opens. When all functions fit on one page, the next button
        /// is hidden. Otherwise button four is rewired from unit paging to function paging. Button
        /// three always loses apply and previous-units and is hidden until the user pages forward.
        /// </summary>
        public override void setupButtonsForFunctions(String sFunction)
        {
            if (isSinglePage)
            {
                this.gformPanelFooter.getButton4().Visible = false;
            }
            else
            {
                this.gformPanelFooter.getButton4().Visible = true;
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogNext();
                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.ClickShowNextUnits);
                this.gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextFunctions);
            }

            this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.ApplySettings);
            this.gformPanelFooter.getButton3().Click -= this.ClickShowPrevUnits;
            this.gformPanelFooter.getButton3().Visible = false;
            this.gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
        }
       
       

      

        #region Event handlers
        private void uiOptionView1_SelectionChanged(object sender, EventArgs e)
        {
            if (sender is UIOptionView)
            {


                UIOptionView options = (UIOptionView)sender;
                Object focusItem = options.SelectedItem;
                OptionTextBox textBoxClicked = (focusItem as OptionTextBox);
                string optionName = this.optionPageDirection.Text;
            }

        }

        /// <summary>
        /// Stops the view from selecting an OptionTextBox whose text is null or empty.
        /// </summary>
        private void uiOptionView1_SelectionChanging(object sender, UIOptionViewSelectionEventArgs e)
        {

            if (e.SelectedItem != null && e.SelectedItem is OptionTextBox)
            {
                string optionName = e.SelectedItem.Text;

                if (string.IsNullOrEmpty(optionName))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs before a page opens. In the dual function area, the direction page cannot be opened
        /// while it reads Source, because e.Item.Text is the page's current text. The function and
        /// units pages are recognised by their translated upper-case labels, and the footer is set
        /// up for paging them.
        /// </summary>
        private void uiOptionView1_OptionPageChanging(object sender, UIOptionActionEventArgs e)
        {
            if (this.m_ActiveChannelSettings.GetFunctionArea() == E_FUNCTION_AREA.DUAL_FUNC_AREA && e.Item.Text == DInstrument.Translate(RI.ID_SOURCE))
            {
                e.Cancel = true;
            }
            else if (e.Item.Label == DInstrument.Translate(RI.ID_FUNCTION).ToUpper())
            {
                setupButtonsForFunctions(e.Item.Text);
            }
            else if (e.Item.Label == DInstrument.Translate(RI.ID_UNITS).ToUpper())
            {
                setupButtonsForUnits(e.Item.Text);
            }
        }

        /// <summary>
        /// True while a sub-page is open. GoBack and GoHome use it to pop that page instead of
        /// leaving the form.
        /// </summary>
        private bool isPageTwo = false;
        /// <summary>
        /// Runs after the view changes page. When the selected item is one of the four named pages,
        /// the choice written into that page's text by the radio boxes is applied to the working
        /// copy, and the footer is restored to the apply layout. The page names tested here are the
        /// Name values set in InitializeComponent.
        /// </summary>
        private void uiOptionView1_OptionPageChanged(object sender, UIOptionActionEventArgs e)
        {
            this.isPageTwo = false;
            string optionName;

            if (((UIOptionView)sender).SelectedItem is OptionPage)
            {                
                optionName = ((OptionPage)((UIOptionView)sender).SelectedItem).Name;

                if (optionName == "optionPageDirection")
                {               
                    directionChanged();
                    setButton3();
                    setButton4();
                    isPageTwo = true;
                }

                if (optionName == "optionPageFunction")
                {
                    String func = this.optionPageFunction.Text.Trim();
                    functionChanged(func);
                    setButton3();
                    setButton4();
                    isPageTwo = true;
                }

                if (optionName == "optionPageUnits")
                {
                    String units = this.optionPageUnits.Text;
                    ModifyFunctionUnits(units);
                    setButton3();
                    setButton4();
                    isPageTwo = true;
                }

                if (optionName == "optionPageUtility")
                {
                    String utility = this.optionPageUtility.Text;
                    ModifyFunctionUtility(utility);
                    setButton3();
                    setButton4();
                    isPageTwo = true;                   
                }
            }
            // The flag is inverted on the way out. After a named page is handled the result is
            // false, meaning the main list is showing. In every other case it becomes true.
            this.isPageTwo = !this.isPageTwo;
        }
      
        #endregion

        /// <summary>
        /// Re-selects the function by its description, keeping the current direction.
        /// </summary>
        private void functionChanged(string function)
        {

            ModifyFunctionType(m_ChannelSettings.GetIoType(), function);
        }

        /// <summary>
        /// Reads the direction from the Source radio box and calls ModifyDirection only when it
        /// differs from the working copy. Reselecting the same direction therefore keeps the chosen
        /// function and units.
        /// </summary>
        private void directionChanged()
        {
            this.SuspendLayout();
            // The item has changed.
            E_IO_TYPE Dir = this.optionRadioBoxSource.Checked ? E_IO_TYPE.IO_SOURCE : E_IO_TYPE.IO_MEASURE;


            // Modify direction only if it has changed
            if (Dir != m_ChannelSettings.GetIoType())
            {
                ModifyDirection(Dir);
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Switches the working copy to a new direction and tries to keep the same function by
        /// looking up its description in the new direction's function view array. A match counts
        /// only at the FUNCTION_NULL index or when the view's window id equals the function area.
        /// On a match, the settings are cleared and rebuilt from that view's function data.
        /// Otherwise the copy falls back to the FUNCTION_NULL view with no units, units type,
        /// utility or caption. Either way the page is refreshed.
        /// </summary>
        private void ModifyDirection(E_IO_TYPE Dir)
        {
            if (Dir == E_IO_TYPE.IO_SOURCE)
            {
                this.optionPageDirection.Icon = ListIcons.GetSourceIcon();
                m_ChannelSettings.SetIoType(E_IO_TYPE.IO_SOURCE);
            }
            else
            {
                this.optionPageDirection.Icon = ListIcons.GetMeasureIcon();
                m_ChannelSettings.SetIoType(E_IO_TYPE.IO_MEASURE);
            }
            String Description = m_ChannelSettings.GetDescription();
            E_FUNCTION_AREA FunctionArea = m_ChannelSettings.GetFunctionArea();
            E_FUNCTION_TYPE eFunctionType = E_FUNCTION_TYPE.FUNCTION_NULL;
      

            // A null array means this area and direction have no functions; the method then
            // returns without refreshing, leaving only the direction and icon changed.
            FunctionView[] FunctionViewArray = NorleVel.Program.formCalibrator.GetFunctionViewArray(FunctionArea, Dir);
            if (FunctionViewArray == null)
            {
                return;
            }

            FunctionView eFunctionView = null;
            FunctionData FuncData = null;
            bool bFound = false;

            for (int eFuncType = 0; eFuncType < (int)E_FUNCTION_TYPE.FUNCTION_INVALID; eFuncType++)
            {
                eFunctionView = FunctionViewArray[eFuncType];
                if (eFunctionView == null)
                {
                    continue;
                }
    
                // Descriptions are compared upper-cased and trimmed, so case and surrounding
                // spaces do not prevent a match.
                if (Description.ToUpper().Trim() == eFunctionView.GetDescription().ToUpper().Trim())
                {
                    if ((eFuncType == (int)E_FUNCTION_TYPE.FUNCTION_NULL) || (eFunctionView.GetWindowId() == (int)FunctionArea))
                    {
                        eFunctionType = (E_FUNCTION_TYPE)eFuncType;
                        eFunctionView.LoadFunctionData();
                        // Clear runs before the new values are set, so nothing from the previous
                        // function, such as its units, survives the switch.
                        m_ChannelSettings.Clear();
                        m_ChannelSettings.SetFunctionType(eFunctionType);
                        m_ChannelSettings.SetIoType(Dir);
                        m_ChannelSettings.SetDescription(Description);

                        FuncData = eFunctionView.GetFunctionData();
                        if (FuncData != null)
                        {
                            m_ChannelSettings.SetCaptionText(FuncData.GetCaption());
                            m_ChannelSettings.SetUnits(FuncData.GetUnits());
                            m_ChannelSettings.SetUnitsType(FuncData.GetUnitsType());
                            m_ChannelSettings.SetUtilityType((E_UTILITY_TYPE)FuncData.GetUtility());
                        }
                        bFound = true;
                        break;
                    }
                }
            }
            // Fallback when the description does not exist for the new direction. The page texts
            // are blanked here as well, so the units and utility pages do not keep showing the old
            // function's choices.
            if (!bFound)
            {
                eFunctionType = E_FUNCTION_TYPE.FUNCTION_NULL;
                eFunctionView = FunctionViewArray[(int)eFunctionType];
  
                m_ChannelSettings.SetDescription(eFunctionView.GetDescription());
                m_ChannelSettings.SetFunctionType(eFunctionType);
                m_ChannelSettings.SetIoType(Dir);
                m_ChannelSettings.SetCaptionText(String.Empty);
                m_ChannelSettings.SetUnits(0);
                m_ChannelSettings.SetUnitsType(E_UNITS_TYPE.UT_NONE);
                m_ChannelSettings.SetUtilityType(E_UTILITY_TYPE.None);
                
                optionPageFunction.Text = m_ChannelSettings.GetDescription();
                optionPageUnits.Text = String.Empty;
                optionPageUtility.Text = String.Empty;
                optionTextCaption.Text = m_ChannelSettings.GetCaptionText();
            }

            // Refresh the page
            this.RefreshSettings();
        }

        /// <summary>
        /// Rebuilds the utility list for the current function. When the function view reports no
        /// utilities, or the function type is 0, the utility is forced to None, the section is
        /// disabled and the page shows the first entry of the utilities string array. Otherwise
        /// None is always listed first, followed by each utility the view allows, in the fixed
        /// order leak test, max/min, switch test, relief valve. Each entry is looked up in the
        /// utilities string array by its E_UTILITY_TYPE value.
        /// </summary>
        private void setAvailableUtilities()
        {
            E_FUNCTION_AREA eFA = m_ChannelSettings.GetFunctionArea();
            E_FUNCTION_TYPE eType = m_ChannelSettings.GetFunctionType();

            FunctionView[] FunctionViewArray = NorleVel.Program.formCalibrator.GetFunctionViewArray(eFA, m_ChannelSettings.GetIoType());
            if (FunctionViewArray == null)
            {
                return;
            }

            FunctionView eFunctionView = null;
            // An invalid function type has no array slot, so the view stays null. In that case,
            // unless the type is 0, the section is enabled but its list ends up empty.
            if (eType != E_FUNCTION_TYPE.FUNCTION_INVALID)
            {
                eFunctionView = FunctionViewArray[(int)eType];
            }


            if (((eFunctionView != null) && (!eFunctionView.IsUtilityAvailable())) || ((int)m_ChannelSettings.GetFunctionType() == 0))
            {
                m_ChannelSettings.SetUtilityType(E_UTILITY_TYPE.None);
                sectionUtility.Enabled = false;
                optionSectionUtility.Items.Clear();
                optionPageUtility.Text = FunctionData.GetUtilitiesStringArray()[0];

                return;
            }
            else
            {
                sectionUtility.Enabled = true;
            }

            List<string> UtilityItems = new List<string>();

            int Ind = 0;
            string Item;
            string IsSetItem = String.Empty;
            E_UTILITY_TYPE eUtilityType;

            if (eFunctionView != null)
            {
                eUtilityType = m_ChannelSettings.GetUtilityType();

                Item = FunctionData.GetUtilitiesStringArray()[(int)E_UTILITY_TYPE.None];

                UtilityItems.Add(Item);
                if (eUtilityType == E_UTILITY_TYPE.None)
                {
                    IsSetItem = Item;
                }
                ++Ind;

                if (eFunctionView.QueryLeakTestAllowed())
                {
                    Item = FunctionData.GetUtilitiesStringArray()[(int)E_UTILITY_TYPE.LeakTest];

                    UtilityItems.Add(Item);
                    if (eUtilityType == E_UTILITY_TYPE.LeakTest)
                    {
                        IsSetItem = Item;
                    }
                    ++Ind;
                }

                if (eFunctionView.QueryMaxMinAllowed())
                {
                    Item = FunctionData.GetUtilitiesStringArray()[(int)E_UTILITY_TYPE.MaxMin];

                    UtilityItems.Add(Item);
                    if (eUtilityType == E_UTILITY_TYPE.MaxMin)
                    {
                        IsSetItem = Item;
                    }
                    ++Ind;
                }

                if (eFunctionView.QuerySwitchTestAllowed())
                {
                    Item = FunctionData.GetUtilitiesStringArray()[(int)E_UTILITY_TYPE.SwitchTest];

                    UtilityItems.Add(Item);
                    if (eUtilityType == E_UTILITY_TYPE.SwitchTest)
                    {
                        IsSetItem = Item;
                    }
                    ++Ind;
                }

                if (eFunctionView.QueryPositiveReliefTestAllowed())
                {
                    Item = FunctionData.GetUtilitiesStringArray()[(int)E_UTILITY_TYPE.ReliefValve];

                    UtilityItems.Add(Item);
                    if (eUtilityType == E_UTILITY_TYPE.ReliefValve)
                    {
                        IsSetItem = Item;
                    }
                }
            }

            this.optionSectionUtility.Items.Clear();

            foreach (String name in UtilityItems.ToArray())
            {
                OptionRadioBox newOptionBox = new OptionRadioBox();
                newOptionBox.OptionLabelType = OptionLabelType.CheckBox;
                newOptionBox.Height = 62;
                newOptionBox.AutoBackOnPrevPage = true;
                newOptionBox.RightControl.Location = new System.Drawing.Point(228, 24);
                newOptionBox.ModifyParentsText = true;

                newOptionBox.Text = name;

                this.optionSectionUtility.Items.Add(newOptionBox);
                // Only the entry matching the stored utility is checked, and the page text follows
                // it. If the stored utility is not allowed for this function, nothing is checked
                // and the page keeps its previous text.
                if (name == IsSetItem)
                {
                    newOptionBox.Checked = true;
                    optionPageUtility.Text = IsSetItem;
                }

                
            }
        }

        /// <summary>
        /// Builds one page of the function menu from NextFunction. The function area picks a
        /// filter: P1 and IDOS areas admit their own function, ELEC and DUAL admit every non-null
        /// view, and any other area admits only the FUNCTION_NULL entry. FUNCTION_NULL is admitted
        /// in every area, as are the pressure controller entry offset by the area value and the
        /// serial or input entries tied to P1 or IDOS. Views with an empty description are skipped.
        /// The entry whose index equals the stored function type becomes the checked item.
        /// </summary>
        private void setFunctions(E_IO_TYPE eIoType, bool bInitialSetup)
        {
            int numberItemsToShow = numberItemsPerPage;

            E_FUNCTION_AREA FunctionArea = m_ChannelSettings.GetFunctionArea();
            E_FUNCTION_TYPE eFunctionType = E_FUNCTION_TYPE.ALL_FUNCTIONS;
            
            FunctionView[] FunctionViewArray = NorleVel.Program.formCalibrator.GetFunctionViewArray(FunctionArea, eIoType);
            if (FunctionViewArray == null)
            {
                return;
            }

            switch (FunctionArea)
            {
                case E_FUNCTION_AREA.P1_FUNC_AREA:
                    eFunctionType = E_FUNCTION_TYPE.FUNCTION_P1;
                    break;
                case E_FUNCTION_AREA.IDOS_FUNC_AREA:
                    eFunctionType = E_FUNCTION_TYPE.FUNCTION_IDOS;
                    break;
                case E_FUNCTION_AREA.ELEC_FUNC_AREA:
                    break;
                case E_FUNCTION_AREA.DUAL_FUNC_AREA:
                    break;
                default:
                    eFunctionType = E_FUNCTION_TYPE.FUNCTION_NULL;
                    break;
            }

            FunctionView eFunctionView = null;
            int savedFunctionType = (int)m_ChannelSettings.GetFunctionType();
            String IsSetitem = this.optionPageFunction.Text;
            bool foundSelectedItem = false;

            this.optionSectionFunction.Items.Clear();

            List<FuncMenuItem> menuList = new List<FuncMenuItem>();
            List<FuncMenuItem> funcList = new List<FuncMenuItem>();
            List<string> ItemArray = new List<string>();

            for (int i = 0; i < (int)E_FUNCTION_TYPE.FUNCTION_INVALID; i++)
            {
                eFunctionView = FunctionViewArray[i];
                if (eFunctionView == null)
                {
                    continue;
                }

                if ((eFunctionType == E_FUNCTION_TYPE.ALL_FUNCTIONS)
                    || (i == (int)eFunctionType)
                    || (i == (int)E_FUNCTION_TYPE.FUNCTION_NULL)
                    || (i == ((int)E_FUNCTION_TYPE.FUNCTION_PRESSURE_CONTROLLER + (int)FunctionArea))
                    || (((i == (int)E_FUNCTION_TYPE.FUNCTION_INPUT_STARTS_START)
                        || (i == (int)E_FUNCTION_TYPE.FUNCTION_INPUT_STARTS_END))
                        && (FunctionArea == E_FUNCTION_AREA.P1_FUNC_AREA))
                    || (((i == (int)E_FUNCTION_TYPE.FUNCTION_INPUT_STARTS_START_PRT)
                        || (i == (int)E_FUNCTION_TYPE.FUNCTION_INPUT_STARTS_END_PRT))
                        && (FunctionArea == E_FUNCTION_AREA.IDOS_FUNC_AREA))
                    || (((i == (int)E_FUNCTION_TYPE.FUNCTION_P1_SERIAL_PORT_PRESSURE_INPUT) 
                        || (i == (int)E_FUNCTION_TYPE.FUNCTION_P1_SERIAL_INPUT_WITH_ATMOSPHERE)) 
                        && (FunctionArea == E_FUNCTION_AREA.P1_FUNC_AREA))
                    || (((i == (int)E_FUNCTION_TYPE.FUNCTION_IDOS_SERIAL_PORT_PRESSURE_INPUT) 
                        || (i == (int)E_FUNCTION_TYPE.FUNCTION_IDOS_SERIAL_INPUT_WITH_ATMOSPHERE)) 
                        && (FunctionArea == E_FUNCTION_AREA.IDOS_FUNC_AREA))
                    || (((i == (int)E_FUNCTION_TYPE.FUNCTION_IDOS_SERIAL_PORT_MOMENTS_INPUT)
                        && (FunctionArea == E_FUNCTION_AREA.IDOS_FUNC_AREA))))
                {
                    String sItemName = eFunctionView.GetDescription();

                    if (sItemName != "")
                    {
                        menuList.Add(new FuncMenuItem(sItemName,i));

                        if (i == savedFunctionType)
                        {
                            IsSetitem = sItemName;
                        }

                        foundSelectedItem = true;
                    }
                }
            }

            // In the P1 area, everything after the first entry is sorted by description, so the
            // first entry admitted by the loop stays at the top.
            if (FunctionArea == E_FUNCTION_AREA.P1_FUNC_AREA)
            {
                //Sort from position 1 to end of the list.
                SortAlphabetically A = new SortAlphabetically();
                menuList.Sort(1, menuList.Count-1, A);
            }


            // now build the returning string array
            FuncMenuItem[] menuItemArray = menuList.ToArray();
            numberOfFunctions = menuItemArray.Length;


            // Takes up to five entries from NextFunction and advances it. For example, with 13
            // functions and NextFunction 10, entries 10 to 12 are shown and NextFunction ends at
            // 13.
            while (NextFunction < numberOfFunctions && numberItemsToShow > 0)
            {
                ItemArray.Add(menuItemArray[NextFunction].description);
                numberItemsToShow--;
                NextFunction++;
            }

            // The page text is set to the stored function even when that function is not on the
            // page being shown.
            optionPageFunction.Text = IsSetitem;

            foreach (String name in ItemArray.ToArray())
            {
                OptionRadioBox newOptionBox = new OptionRadioBox();
                newOptionBox.Height = 62;
                newOptionBox.AutoBackOnPrevPage = true;
                newOptionBox.ModifyParentsText = true;
                newOptionBox.OptionLabelType = OptionLabelType.CheckBox;
                newOptionBox.RightControl.Location = new System.Drawing.Point(228, 24);

                newOptionBox.Text = name.Trim();

                this.optionSectionFunction.Items.Add(newOptionBox);

                if (name == IsSetitem)
                {
                    newOptionBox.Checked = true;
                    optionPageFunction.Text = IsSetitem;
                }

            }

            // isSinglePage is only ever set to true here; clearing it is left to RefreshSettings
            // and ClickShowPrevFunctions.
            if (numberOfFunctions <= numberItemsPerPage)
            {
                isSinglePage = true;
            }
        }

       #region GenerateComponents
        /// <summary>
        /// Builds an option view with six sections: direction, function, units, utility, caption
        /// and caption reset. Each of the first four holds a page-down item that opens a page
        /// holding a radio box section. The direction radio boxes are fixed; the other sections are
        /// filled at run time by setFunctions, setUnits and setAvailableUtilities. The page names
        /// set here, and the caption label's name "optionTextBox", are matched as strings in
        /// OptionPageChanged and sectionCaption_ItemClicked, so renaming them breaks those
        /// handlers. The view's scrolling is turned off, and paging is done through the footer
        /// buttons.
        /// </summary>
        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            this.SuspendLayout();

            this.uiOptionView1 = new Resco.UIElements.UIOptionView();


            this.sectionDirection = new Resco.UIElements.OptionSection();
            this.sectionFunction = new Resco.UIElements.OptionSection();
            this.sectionUnits = new Resco.UIElements.OptionSection();
            this.sectionUtility = new Resco.UIElements.OptionSection();
            this.sectionCaption = new Resco.UIElements.OptionSection();
            this.sectionCaptionReset = new Resco.UIElements.OptionSection();
            this.optionTextBox2 = new Resco.UIElements.OptionTextBox();
            this.optionPageDirection = new Resco.UIElements.OptionPage();
            this.optionPageFunction = new Resco.UIElements.OptionPage();
            this.optionPageUnits = new Resco.UIElements.OptionPage();
            this.optionPageUtility = new Resco.UIElements.OptionPage();
            this.optionSectionDirection = new Resco.UIElements.OptionSection();
            this.optionSectionFunction = new Resco.UIElements.OptionSection();
            this.optionSectionUnits = new Resco.UIElements.OptionSection();
            this.optionSectionUtility = new Resco.UIElements.OptionSection();
            this.optionSection10 = new Resco.UIElements.OptionSection();
            this.optionRadioBoxMeasure = new Resco.UIElements.OptionRadioBox();
            this.optionRadioBoxSource = new Resco.UIElements.OptionRadioBox();
            this.optionTextCaption = new Resco.UIElements.OptionLabel();
            this.optionTextCaptionReset = new Resco.UIElements.OptionLabel();


            this.ac = new Resco.UIElements.UIScrollBar();
            this.ac.ArrowButtonsLayout = ScrollBarArrowButtonsLayout.None;
            // 
            // ac
            // 
            this.ac.ArrowsColor = System.Drawing.Color.Transparent;
            this.ac.BackColor = System.Drawing.Color.Transparent;
            this.ac.BorderColor = System.Drawing.Color.Transparent;
            this.ac.BorderThickness = 0;
            this.ac.Size = new System.Drawing.Size(2, 2); 
            this.ac.Thumb.BackColor = Colours.COLOR_SCROLL;
            this.ac.Thumb.GripLines = 0;
            this.ac.Thumb.BorderThickness = 0;
            this.ac.Thumb.Size = new System.Drawing.Size(2, 2);
            this.ac.Thumb.RoundedCornerRadius = 0;

            this.uiOptionView1.BorderThickness = 0;
            this.uiOptionView1.SectionBorderThickness = 0;
            this.uiOptionView1.DefaultRowType = OptionLabelType.PageDownItem;
            SetFonts();
            
            this.uiOptionView1.Location = new System.Drawing.Point(3, 69);
            this.uiOptionView1.Name = "uiOptionView1";
            this.uiOptionView1.RowHeight = 55;
            this.uiOptionView1.SectionRoundedCornerRadius = 0;
            
            this.uiOptionView1.Sections.Add(this.sectionDirection);
            this.uiOptionView1.Sections.Add(this.sectionFunction);
            this.uiOptionView1.Sections.Add(this.sectionUnits);
            this.uiOptionView1.Sections.Add(this.sectionUtility);
            this.uiOptionView1.Sections.Add(this.sectionCaption);
            this.uiOptionView1.Sections.Add(this.sectionCaptionReset);
            this.uiOptionView1.SelectionChanging += new UIOptionViewSelectionEventHandler(uiOptionView1_SelectionChanging);
            this.uiOptionView1.SelectionChanged += new EventHandler(uiOptionView1_SelectionChanged);
            this.uiOptionView1.OptionPageChanged += new UIOptionActionEventArgsHandler(uiOptionView1_OptionPageChanged);
            this.uiOptionView1.OptionPageChanging += new UIOptionActionEventArgsHandler(uiOptionView1_OptionPageChanging);

            this.uiOptionView1.Size = new System.Drawing.Size(266, 337);
            this.uiOptionView1.IconAreaWidth = 60;
            this.uiOptionView1.Padding = new Resco.UIElements.Thickness(0, 6, 0, 0);
            this.uiOptionView1.VerticalScroller = this.ac;
            this.uiOptionView1.SelectedRowColor = Colours.COLOR_BUTTON;
            this.uiOptionView1.VerticalScroller.Height = 2;
            this.uiOptionView1.VerticalScroller.Width = 10;
            this.uiOptionView1.EnableScroll = false;

          
            // 
            // OptionSection
            // 
            this.sectionDirection.Spacing = 2;
            this.sectionDirection.Items.Add(this.optionPageDirection);
            this.sectionDirection.Name = "optionSection1";

            // 
            // optionPageDirection
            // 
            this.optionPageDirection.Label = DInstrument.Translate(RI.ID_DIRECTION).ToUpper();
            this.optionPageDirection.Name = "optionPageDirection";
            this.optionPageDirection.Sections.Add(this.optionSectionDirection);
            this.optionPageDirection.OptionLabelType = OptionLabelType.PageDownItem;

            this.optionSectionDirection.Spacing = 2;
            this.optionSectionDirection.Items.Add(this.optionRadioBoxSource);
            this.optionSectionDirection.Items.Add(this.optionRadioBoxMeasure);
            this.optionSectionDirection.Name = "optionSectionDirection";
            this.optionSectionDirection.Text = DInstrument.Translate(RI.ID_DIRECTION).ToUpper();
            // 
            // optionRadioBoxMeasure
            // 
            this.optionRadioBoxMeasure.Height = 62;
            this.optionRadioBoxMeasure.AutoBackOnPrevPage = true;
            this.optionRadioBoxMeasure.ModifyParentsText = true;
            this.optionRadioBoxMeasure.Name = "optionRadioBox4";
            this.optionRadioBoxMeasure.Text = DInstrument.Translate(RI.ID_MEASURE);
            this.optionRadioBoxMeasure.RightControl.Location = new System.Drawing.Point(168, 24);
            this.optionRadioBoxMeasure.OptionLabelType = OptionLabelType.CheckBox;

            // 
            // optionRadioBoxSource
            // 
            this.optionRadioBoxSource.Height = 62;
            this.optionRadioBoxSource.AutoBackOnPrevPage = true;
            this.optionRadioBoxSource.ModifyParentsText = true;
            this.optionRadioBoxSource.Name = "optionRadioBox5";
            this.optionRadioBoxSource.Text = DInstrument.Translate(RI.ID_SOURCE);
            this.optionRadioBoxSource.RightControl.Location = new System.Drawing.Point(168, 24);
            this.optionRadioBoxSource.OptionLabelType = OptionLabelType.CheckBox;

            // 
            // OptionSection
            // 
            this.sectionFunction.Spacing = 2;
            this.sectionFunction.Items.Add(this.optionPageFunction);
            this.sectionFunction.Name = "sectionFunction";

            // 
            // optionPageFunction
            // 
            this.optionPageFunction.Name = "optionPageFunction";
            this.optionPageFunction.Sections.Add(this.optionSectionFunction);
            this.optionPageFunction.Text = "None";
            this.optionPageFunction.OptionLabelType = OptionLabelType.NormalItem;
            this.optionPageFunction.Label = DInstrument.Translate(RI.ID_FUNCTION).ToUpper();
            this.optionPageFunction.OptionLabelType = OptionLabelType.PageDownItem;

            this.optionSectionFunction.Spacing = 2;
            this.optionSectionFunction.Name = "optionSectionFunction";
            this.optionSectionFunction.Text = DInstrument.Translate(RI.ID_FUNCTION).ToUpper();

            // 
            // OptionSection
            // 
            this.sectionUnits.Spacing = 2;
            this.sectionUnits.Items.Add(this.optionPageUnits);
            this.sectionUnits.Name = "sectionUnits";

            // 
            // optionPageUnits
            // 
            this.optionPageUnits.Name = "optionPageUnits";
            this.optionPageUnits.Sections.Add(this.optionSectionUnits);
            this.optionPageUnits.Text = "None";
            this.optionPageUnits.Label = DInstrument.Translate(RI.ID_UNITS).ToUpper();
            this.optionPageUnits.OptionLabelType = OptionLabelType.PageDownItem;

            this.optionSectionUnits.Spacing = 2;
            this.optionSectionUnits.Name = "optionSectionUnits";
            this.optionSectionUnits.Text = DInstrument.Translate(RI.ID_UNITS).ToUpper();


            // 
            // OptionSection
            // 
            this.sectionUtility.Spacing = 2;
            this.sectionUtility.Items.Add(this.optionPageUtility);
            this.sectionUtility.Name = "sectionUtility";

            // 
            // optionPageUtility
            // 
            this.optionPageUtility.Name = "optionPageUtility";
            this.optionPageUtility.Sections.Add(this.optionSectionUtility);
            this.optionPageUtility.Text = "";
            this.optionPageUtility.Label = DInstrument.Translate(RI.ID_UTILITY).ToUpper();
            this.optionPageUtility.OptionLabelType = OptionLabelType.PageDownItem;

            this.optionSectionUtility.Spacing = 2;
            this.optionSectionUtility.Name = "optionSectionUtility";
            this.optionSectionUtility.Text = DInstrument.Translate(RI.ID_UTILITY).ToUpper();

            //
            //Caption section containing the option item to show the chosen caption
            //
            this.sectionCaption.Spacing = 2;
            this.sectionCaption.Items.Add(this.optionTextCaption);
            this.sectionCaption.Name = "optionSection1";
            this.sectionCaption.ItemClicked += new UIOptionActionEventArgsHandler(this.sectionCaption_ItemClicked);

            this.sectionCaptionReset.Spacing = 2;
            this.sectionCaptionReset.Items.Add(this.optionTextCaptionReset);
            this.sectionCaptionReset.Name = "optionSectionReset";
            this.sectionCaptionReset.ItemClicked += new UIOptionActionEventArgsHandler(sectionCaptionReset_ItemClicked);

            // 
            // optionTextCaption
            // 
            this.optionTextCaption.Label = DInstrument.Translate(RI.ID_CAPTION).ToUpper();
            this.optionTextCaption.Name = "optionTextBox";
            optionTextCaption.Text = m_ChannelSettings.GetCaptionText();
            this.optionTextCaption.OptionLabelType = OptionLabelType.PageDownItem;

            this.optionTextCaptionReset.Label = DInstrument.Translate(RI.ID_CHANGE_CAPTION).ToUpper();
            this.optionTextCaptionReset.Name = "optionTextBoxReset";
            this.optionTextCaptionReset.Text = m_ChannelSettings.GetDescription();
            this.optionTextCaptionReset.OptionLabelType = OptionLabelType.PageDownItem;

            PanelMain = new Resco.UIElements.UIPanel();

            this.PanelMain.Layout = new Resco.UIElements.ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 480 - 208, 480);

            this.PanelMain.Padding = new Resco.UIElements.Thickness(0);
            this.PanelMain.AllowedScrollDirection = ScrollDirection.None;

            this.gformBaseGridPanel.Children.Add(this.PanelMain, 0, ROW_GFORMBASE_BODY);

            gformchannelCaption = new GPanelCaption(this);
            gformchannelCaption.AllowedScrollDirection = ScrollDirection.None;
            gformchannelCaption.EnableScroll = false;

            gformchannelCaption.Name = "caption";
            gformchannelCaption.Location = new System.Drawing.Point(3, 9);
            gformchannelCaption.Size = new System.Drawing.Size(266, 70);
            gformchannelCaption.setCaption(DInstrument.Translate(RI.ID_CHANNEL_SETTINGS));

            formBackgroundList.Add(gformchannelCaption);

            this.PanelMain.Children.Add(this.uiOptionView1);
            this.PanelMain.Children.Add(this.gformchannelCaption);

            this.gformPanelFooter.BringToFront();

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Option view elements created in InitializeComponent; the pages and sections are filled
        /// and read by the settings methods below.
        /// </summary>
        Resco.UIElements.UIOptionView uiOptionView1;
        Resco.UIElements.UIPanel PanelMain;
        Resco.UIElements.OptionSection sectionDirection;
        Resco.UIElements.OptionSection sectionFunction;
        Resco.UIElements.OptionSection sectionUnits;
        Resco.UIElements.OptionSection sectionUtility;
        Resco.UIElements.OptionSection sectionCaption;
        Resco.UIElements.OptionSection sectionCaptionReset;
        Resco.UIElements.OptionTextBox optionTextBox2;
        Resco.UIElements.OptionPage optionPageDirection;
        Resco.UIElements.OptionPage optionPageFunction;
        Resco.UIElements.OptionPage optionPageUnits;
        Resco.UIElements.OptionPage optionPageUtility;
        Resco.UIElements.OptionSection optionSectionDirection;
        Resco.UIElements.OptionSection optionSectionFunction;
        Resco.UIElements.OptionSection optionSectionUnits;
        Resco.UIElements.OptionSection optionSectionUtility;
        Resco.UIElements.OptionSection optionSection10;
        Resco.UIElements.OptionRadioBox optionRadioBoxMeasure;
        Resco.UIElements.OptionRadioBox optionRadioBoxSource;
        Resco.UIElements.OptionLabel optionTextCaption;
        Resco.UIElements.OptionLabel optionTextCaptionReset;
        #endregion //GenerateComponents


        //To do a reset on the caption
        void sectionCaptionReset_ItemClicked(object sender, Resco.UIElements.UIOptionActionEventArgs e)
        {
                // Restores the caption to the function's description in both the label and the
                // working copy.
                this.optionTextCaption.Text = m_ChannelSettings.GetDescription();
                m_ChannelSettings.SetCaptionText(m_ChannelSettings.GetDescription());
        }

        /// <summary>
        /// Opens the shared text field editor on the caption, passing its current text by
        /// reference. The label and the working copy are updated only when SetTextField returns
        /// true, so a cancelled edit changes nothing.
        /// </summary>
        void sectionCaption_ItemClicked(object sender, Resco.UIElements.UIOptionActionEventArgs e)
        {
            if (((UIOptionView)sender).SelectedItem != null)
            {

                Object focusItem = ((UIOptionView)sender).SelectedItem;
                OptionTextBox textBoxClicked = (focusItem as OptionTextBox);

                String optionName = ((OptionItem)((UIOptionView)sender).SelectedItem).Name;
                // "optionTextBox" is the Name given to optionTextCaption in InitializeComponent.
                if (optionName == "optionTextBox")
                {
                    String textStr = optionTextCaption.Text;
                    if (GFormCalibrator.SetTextField(DInstrument.Translate(RI.ID_CAPTION), ref textStr, 9, false))
                    {
                        this.optionTextCaption.Text = textStr;
                        m_ChannelSettings.SetCaptionText(textStr);
                    }
                }
            }

        }

       
        /// <summary>
        /// Selects a function by description within the current area and the given direction, using
        /// the same match rules as ModifyDirection. When no view matches, the working copy is left
        /// untouched but the page is still refreshed. When the match has no function data, the copy
        /// keeps only the function type, direction and description that were set after Clear.
        /// </summary>
        private void ModifyFunctionType(E_IO_TYPE Dir, String Description)
        {
            E_FUNCTION_AREA FunctionArea = m_ChannelSettings.GetFunctionArea();
            E_FUNCTION_TYPE eFunctionType = E_FUNCTION_TYPE.FUNCTION_NULL;

            FunctionView[] FunctionViewArray = NorleVel.Program.formCalibrator.GetFunctionViewArray(FunctionArea, Dir);

            if (FunctionViewArray == null)
            {
                return;
            }

            FunctionView eFunctionView = null;
            FunctionData FuncData = null;

            for (int eFuncType = 0; eFuncType < (int)E_FUNCTION_TYPE.FUNCTION_INVALID; eFuncType++)
            {
                eFunctionView = FunctionViewArray[eFuncType];
                if (eFunctionView == null)
                {
                    continue;
                }
                String desc = eFunctionView.GetDescription();

                if (Description.ToUpper().Trim() == eFunctionView.GetDescription().ToUpper().Trim())
                {
                    if ((eFuncType == (int)E_FUNCTION_TYPE.FUNCTION_NULL) || (eFunctionView.GetWindowId() == (int)FunctionArea))
                    {
                        eFunctionType = (E_FUNCTION_TYPE)eFuncType;
                        eFunctionView.LoadFunctionData();
                        m_ChannelSettings.Clear();
                        m_ChannelSettings.SetFunctionType(eFunctionType);
                        m_ChannelSettings.SetIoType(Dir);
                        m_ChannelSettings.SetDescription(Description);

                        FuncData = eFunctionView.GetFunctionData();
                        if (FuncData == null)
                        {
                            break;
                        }

                        m_ChannelSettings.SetCaptionText(FuncData.GetCaption());
                        m_ChannelSettings.SetUnits(FuncData.GetUnits());
                        m_ChannelSettings.SetUnitsType(FuncData.GetUnitsType());
                        m_ChannelSettings.SetUtilityType((E_UTILITY_TYPE)FuncData.GetUtility());

                        break;
                    }
                }
            }

            // Refresh the page
            this.RefreshSettings();
        }

        /// <summary>
        /// Rebuilds the units list from its first page. NextUnit is reset to 0 so that
        /// GetShortUnitsArray returns units 0 to 4. A function type of 0 disables the section and
        /// shows None. When the units type has no units array, the only entry offered is the stored
        /// unit's text, and only if that text is not empty. The section is disabled when the list
        /// ends up empty.
        /// </summary>
        private void setUnits()
        {
            NextUnit = 0;

            if ((int)m_ChannelSettings.GetFunctionType() == 0)
            {
                sectionUnits.Enabled = false;
                optionSectionUnits.Items.Clear();
                optionPageUnits.Text = DInstrument.Translate(RI.ID_NONE);

                return;
            }
            else
            {
                sectionUnits.Enabled = true;
            }

            E_UNITS_TYPE UnitsType = m_ChannelSettings.GetUnitsType();
            String[] UnitsArray = GetShortUnitsArray();
            // The stored units value is an index into the units string array for its type, as
            // written by ModifyFunctionUnits; GetUnitsString turns it back into the displayed
            // text.
            String IsSetItem = NorleVel.FunctionData.GetUnitsString(m_ChannelSettings.GetUnits(), UnitsType);
            if (IsSetItem == "")
            {
                optionPageUnits.Text = DInstrument.Translate(RI.ID_NONE);
            }

            this.optionSectionUnits.Items.Clear();
            List<string> newItems = new List<string>();

            if (UnitsArray != null)
            {
                foreach (string s in UnitsArray)
                {
                    newItems.Add(s);
                }
            }
            else if (IsSetItem.Length > 0)
            {
                newItems.Add(IsSetItem);
            }

            foreach (String name in newItems.ToArray())
            {
                OptionRadioBox newOptionBox = new OptionRadioBox();
                newOptionBox.OptionLabelType = OptionLabelType.CheckBox;
                newOptionBox.Height = 62;
                newOptionBox.AutoBackOnPrevPage = true;
                newOptionBox.ModifyParentsText = true;
                newOptionBox.RightControl.Location = new System.Drawing.Point(228, 24);

                newOptionBox.Text = name;

                this.optionSectionUnits.Items.Add(newOptionBox);
                if (name == IsSetItem)
                {
                    newOptionBox.Checked = true;
                    optionPageUnits.Text = IsSetItem;
                }
            }

            if (newItems.Count <= 0)
            {
                sectionUnits.Enabled = false;
                optionSectionUnits.Enabled = false;
            }
            else
            {
                sectionUnits.Enabled = true;
                optionSectionUnits.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the page of units that starts at the current NextUnit, without resetting it, and
        /// checks the stored unit if it appears on that page. The enabled state of the section is
        /// left as setUnits set it.
        /// </summary>
        public void showNextUnits()
        {
            E_UNITS_TYPE UnitsType = m_ChannelSettings.GetUnitsType();
            String[] UnitsArray = GetShortUnitsArray();
            String IsSetItem = NorleVel.FunctionData.GetUnitsString(m_ChannelSettings.GetUnits(), UnitsType);

            this.optionSectionUnits.Items.Clear();
            List<string> newItems = new List<string>();

            if (UnitsArray != null)
            {
                foreach (string s in UnitsArray)
                {
                    newItems.Add(s);
                }
            }
            else if (IsSetItem.Length > 0)
            {
                newItems.Add(IsSetItem);
            }

            foreach (String name in newItems.ToArray())
            {
                OptionRadioBox newOptionBox = new OptionRadioBox();
                newOptionBox.OptionLabelType = OptionLabelType.CheckBox;
                newOptionBox.Height = 62;
                newOptionBox.AutoBackOnPrevPage = true;
                newOptionBox.ModifyParentsText = true;
                newOptionBox.RightControl.Location = new System.Drawing.Point(228, 24);

                newOptionBox.Text = name;

                this.optionSectionUnits.Items.Add(newOptionBox);
                if (name == IsSetItem)
                {
                    newOptionBox.Checked = true;
                    this.optionPageUnits.Text = IsSetItem;
                }
            }
        }

        /// <summary>
        /// Re-applies the direction display and rebuilds the function menu from the current
        /// NextFunction. Unlike RefreshSettings it does not reset the cursor, so each call shows
        /// the next page. It does nothing for a direction other than measure or source.
        /// </summary>
        public void showNextFunctions()
        {
            if (m_ChannelSettings == null)
            {
                return;
            }

            switch (m_ChannelSettings.GetIoType())
            {
               case E_IO_TYPE.IO_MEASURE:
                  
                    this.optionPageDirection.Text = DInstrument.Translate(RI.ID_MEASURE);
                    this.optionPageDirection.Icon = ListIcons.GetMeasureIcon();
                    this.optionRadioBoxMeasure.Checked = true;
                    m_ChannelSettings.SetIoType(E_IO_TYPE.IO_MEASURE);
                    setFunctions(E_IO_TYPE.IO_MEASURE, false);

                    break;

                case E_IO_TYPE.IO_SOURCE:
                   
                    this.optionPageDirection.Text = DInstrument.Translate(RI.ID_SOURCE);
                    this.optionPageDirection.Icon = ListIcons.GetSourceIcon();
                    this.optionRadioBoxSource.Checked = true;
                    this.m_ChannelSettings.SetIoType(E_IO_TYPE.IO_SOURCE);
                    setFunctions(E_IO_TYPE.IO_SOURCE, false);

                    break;
            }

        }

        /// <summary>
        /// Returns up to five unit strings for the current units type, starting at NextUnit, and
        /// advances NextUnit past them. For example, with 12 units and NextUnit 10 it returns units
        /// 10 and 11 and leaves NextUnit at 12. It returns null when the type has no units array,
        /// and an empty array when the cursor is already at the end.
        /// </summary>
        public String[] GetShortUnitsArray()
        {
            List<string> ItemArray = new List<string>();
            int numberItemsToShow = numberItemsPerPage;
 
            E_UNITS_TYPE UnitsType = m_ChannelSettings.GetUnitsType();

            String[] UnitsArray = FunctionData.GetUnitsStringArray(UnitsType);
            if (UnitsArray != null)
            {               
                while (NextUnit < UnitsArray.Length && numberItemsToShow > 0)
                {                    
                    ItemArray.Add(UnitsArray[NextUnit]);
                    numberItemsToShow--;
                    NextUnit++;
                }
                return ItemArray.ToArray();
            }
            else
            {
                return UnitsArray;
            }
        }

        /// <summary>
        /// Stores the position of the chosen text in the full units array of the current type as
        /// the units value, then refreshes, which also sends the unit list back to its first page.
        /// Text that is not found changes nothing and triggers no refresh.
        /// </summary>
        private void ModifyFunctionUnits(string Description)
        {
            E_UNITS_TYPE UnitsType = m_ChannelSettings.GetUnitsType();

            string[] UnitsArray = FunctionData.GetUnitsStringArray(UnitsType);
            if (UnitsArray != null)
            {
                for (int i = 0; i < UnitsArray.Length; i++)
                {
                    if (UnitsArray[i] == Description)
                    {
                        m_ChannelSettings.SetUnits(i);
                        this.RefreshSettings();
                        return;
                    }
                }
            }
        }

      
        /// <summary>
        /// Stores the position of the chosen text in the utilities string array as the utility
        /// type. This relies on that array being in E_UTILITY_TYPE order, as setAvailableUtilities
        /// also assumes. Unknown text changes nothing.
        /// </summary>
        private void ModifyFunctionUtility(string Description)
        {
            E_UNITS_TYPE UnitsType = m_ChannelSettings.GetUnitsType();


            string[] UtilitiesArray = FunctionData.GetUtilitiesStringArray();
            ;
            if (UtilitiesArray != null)
            {
                for (int i = 0; i < UtilitiesArray.Length; i++)
                {
                    if (UtilitiesArray[i] == Description)
                    {
                        m_ChannelSettings.SetUtilityType((E_UTILITY_TYPE)i);
                        this.RefreshSettings();
                        return;
                    }
                }
            }
            
        }

        /// <summary>
        /// With function type 0 the caption shows None and both caption sections are disabled.
        /// Otherwise the stored caption is shown with surrounding spaces trimmed.
        /// </summary>
        private void setCaption()
        {
            if (m_ChannelSettings.GetFunctionType() == 0)
            {
                optionTextCaption.Text = DInstrument.Translate(RI.ID_NONE);
                sectionCaption.Enabled = false;
                sectionCaptionReset.Enabled = false;
            }
            else
            {
                sectionCaption.Enabled = true;
                sectionCaptionReset.Enabled = true;
                optionTextCaption.Text = m_ChannelSettings.GetCaptionText().Trim();
            }
        }

        /// <summary>
        /// Redraws every page from the working copy. The direction page and radio box are updated,
        /// function paging is reset to the first page, and the function menu is rebuilt. The units,
        /// utility and caption follow, because each depends on the function type just shown. For a
        /// direction other than measure or source, the function menu is not rebuilt.
        /// </summary>
        public void RefreshSettings()
        {
            

            if (m_ChannelSettings == null)
            {
                return;
            }

            switch (m_ChannelSettings.GetIoType())
            {
                case E_IO_TYPE.IO_MEASURE:
                   
                    this.optionPageDirection.Text = DInstrument.Translate(RI.ID_MEASURE);
                    this.optionPageDirection.Icon = ListIcons.GetMeasureIcon();
                    this.optionRadioBoxMeasure.Checked = true;
                    m_ChannelSettings.SetIoType(E_IO_TYPE.IO_MEASURE);
                    nextFunction = 0;
                    isSinglePage = false;
                    isPageTwo = false;
                    setFunctions(E_IO_TYPE.IO_MEASURE, false);

                    break;

                case E_IO_TYPE.IO_SOURCE:
                    
                    this.optionPageDirection.Text = DInstrument.Translate(RI.ID_SOURCE);
                    this.optionPageDirection.Icon = ListIcons.GetSourceIcon();
                    this.optionRadioBoxSource.Checked = true;
                    this.m_ChannelSettings.SetIoType(E_IO_TYPE.IO_SOURCE);
                    nextFunction = 0;
                    isSinglePage = false;
                    isPageTwo = false;
                    setFunctions(E_IO_TYPE.IO_SOURCE, false);
                    break;
            }

            setUnits();
            setAvailableUtilities();
            setCaption();
        }

        /// <summary>
        /// Keeps the caller's object for ApplySettings and edits a copy, so leaving without
        /// applying discards every change.
        /// </summary>
        public void LoadSettings(ChannelSettingsData ChanSettings)
        {
            m_ActiveChannelSettings = ChanSettings;
            m_ChannelSettings.Copy(ref ChanSettings);
            this.RefreshSettings();
        }

        /// <summary>
        /// Lets formCalibrator validate the working copy, which is passed by reference. If
        /// validation passes, the copy is written into the caller's object and the tasks form and
        /// calibrator page are refreshed. If it fails, an invalid value message is shown. In both
        /// cases GoBack runs next, which pops an open sub-page or else leaves the form.
        /// </summary>
        private void ApplySettings(object sender, UIMouseEventArgs e)
        {
            if (NorleVel.Program.formCalibrator.ValidateSettings(ref m_ChannelSettings))
            {
                m_ActiveChannelSettings.Copy(ref m_ChannelSettings);

                NorleVel.Program.formCalibratorTasks.RefreshSettings();
                NorleVel.Program.formCalibrator.SetPage();
           
            }
            else
            {
                GMessageBox.ShowDialog(RI.ID_FUNCTION_SELECTION, RI.ID_INVALID_VALUE, GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation, true);
            }

            this.GoBack(sender, e);
        }

        /// <summary>
        /// Restores button three to the wide tick button that applies the settings, after removing
        /// both previous-page handlers that paging may have attached to it.
        /// </summary>
        public override void setButton3()
        {
            this.gformPanelFooter.getButton3().Visible = true;
            this.gformPanelFooter.getButton3().Size = new System.Drawing.Size(131, 42);
            this.gformPanelFooter.getButton3().Location = new System.Drawing.Point(136, 4);

            this.gformPanelFooter.getButton3().Image = ButtonIcons.GetTick();
            this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.ClickShowPrevUnits);
            this.gformPanelFooter.getButton3().Click -= this.ClickShowPrevFunctions;
            this.gformPanelFooter.getButton3().AddClickEventHandler(new UIMouseEventHandler(this.ApplySettings));
        }

        public override void setButton4()
        {
            this.gformPanelFooter.getButton4().Visible = false;
        }

        /// <summary>
        /// Pops the open sub-page when one is showing, otherwise leaves the form; either way the
        /// form is then treated as being on its main list.
        /// </summary>
        public override void GoBack(object sender, UIMouseEventArgs e)
        {
            if (this.isPageTwo)
            {
                this.uiOptionView1.BackToPreviousPage();
            }
            else
            {

                base.GoBack(sender, e);
            }

            this.isPageTwo = false;
        }


        /// <summary>
        /// Closes an open sub-page first so the option view is back on its main list, then performs
        /// the base home action in every case.
        /// </summary>
        public override void  GoHome(object sender, UIMouseEventArgs e) 
        { 
            if (this.isPageTwo)
            {
                this.uiOptionView1.BackToPreviousPage();
            }
            base.GoHome(sender, e);
        }

        /// <summary>
        /// Shows the next page of units. Once NextUnit reaches 28, button four is hidden and
        /// unwired, and button three becomes "previous units". For example, starting from NextUnit
        /// 5, clicks take it through 10, 15, 20 and 25, and the last click reads units 25 to 27 and
        /// leaves it at 28.
        /// </summary>
        protected void ClickShowNextUnits(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            this.showNextUnits();

            if (NextUnit >= numberOfUnits)
            {
                this.gformPanelFooter.getButton4().Visible = false;


                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.ClickShowNextUnits);
                this.gformPanelFooter.getButton3().AddClickEventHandler( ClickShowPrevUnits);

                this.gformPanelFooter.getButton3().Image = ButtonIcons.GetLogLast();
          
                this.gformPanelFooter.getButton3().Visible = true;
           }
            else
            {

                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogNext();
                this.gformPanelFooter.getButton3().Image = ButtonIcons.GetLogLast();

                this.gformPanelFooter.getButton4().Visible = true;
                this.gformPanelFooter.getButton3().Visible = true;
            }
        }

        /// <summary>
        /// Steps back one page. The cursor points past the page on screen, so two pages are
        /// subtracted before the page is shown again. For example, NextUnit 15, with units 10 to 14
        /// showing, becomes 5, and units 5 to 9 are shown. At 0 or below, the cursor is clamped to
        /// 0, button three is hidden and unwired, and button four goes back to next units.
        /// </summary>
        protected void ClickShowPrevUnits(object sender, Resco.UIElements.UIMouseEventArgs e)
        {

            NextUnit -= numberItemsPerPage * 2;

            if (NextUnit <= 0)
            {
                this.gformPanelFooter.getButton3().Visible = false;
                this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.ClickShowPrevUnits);
                this.gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextUnits);

                this.gformPanelFooter.getButton4().Visible = true;
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogNext();

                NextUnit = 0;

            }
            else
            {
                this.gformPanelFooter.getButton3().Visible = true;
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogNext();
                this.gformPanelFooter.getButton4().Visible = true; 
                this.gformPanelFooter.getButton3().Image = ButtonIcons.GetLogLast();

            }

            showNextUnits();
        }

        /// <summary>
        /// Shows the next page of functions through showNextFunctions. When NextFunction reaches
        /// the function count, button four is hidden and unwired, and button three becomes
        /// "previous functions". For example, with 13 functions, NextFunction goes from 5 to 10 to
        /// 13, and the third click swaps the buttons.
        /// </summary>
        protected void ClickShowNextFunctions(object sender, Resco.UIElements.UIMouseEventArgs e)
        {

            showNextFunctions();

            if (NextFunction >= numberOfFunctions)
            {
                this.gformPanelFooter.getButton4().Visible = false;
                this.gformPanelFooter.getButton4().Click -= new UIMouseEventHandler(this.ClickShowNextFunctions);
                
                this.gformPanelFooter.getButton3().Visible = true;
                this.gformPanelFooter.getButton3().Image = ButtonIcons.GetLogLast();

                this.gformPanelFooter.getButton3().AddClickEventHandler( ClickShowPrevFunctions);
            }
            else
            {
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogNext();
                this.gformPanelFooter.getButton4().Visible = true;
            }
        }

        /// <summary>
        /// Steps back one function page the same way ClickShowPrevUnits does. For example,
        /// NextFunction 10, with entries 5 to 9 showing, becomes 0. The cursor is then kept at 0,
        /// the footer is restored to "next functions", isSinglePage is cleared, and entries 0 to 4
        /// are shown.
        /// </summary>
        protected void ClickShowPrevFunctions(object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            //We have to adjust this here, because we are resetting the variable ourselves
            NextFunction -= numberItemsPerPage * 2;

            if (NextFunction <= 0)
            {

                this.gformPanelFooter.getButton3().Visible = false;
                this.gformPanelFooter.getButton3().Click -= new UIMouseEventHandler(this.ClickShowPrevFunctions);
                this.gformPanelFooter.getButton4().Visible = true;
                this.gformPanelFooter.getButton4().Image = ButtonIcons.GetLogNext();
                this.gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextFunctions);

                NextFunction = 0;

                isSinglePage = false;

            }
            else
            {
                this.gformPanelFooter.getButton3().Image = ButtonIcons.GetLogLast();
                this.gformPanelFooter.getButton3().Visible = true;
            }

            showNextFunctions();
        }

        /// <summary>
        /// Releases the component container, if one was created, before the base form disposes
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
