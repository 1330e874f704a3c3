/*
 * Builds and drives a paged touch menu screen. SetUpMenu turns a requested E_MENU_ID into a
 * concrete menu, using process mode, PIN entry, sensor and alarm state to decide. It then finds
 * that menu's MenuStruct in Menus.MenuList, fills page one with grid tiles or list rows, wires the
 * footer buttons and pushes the menu onto Menus.MenuStack. Page two of the same page panel holds
 * value pick lists built by getVal. Long lists show one page at a time through the shared counters
 * thisPage, nextItemInList, nextItemOnPage and pagingForward, which the footer click handlers
 * change before calling SetUpMenu again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Resco.UIElements;
using Welvirix.UI.Interfaces;
using Welvirix.UI.Panels;
using Welvirix.MenuDelegates;
using NorleVel;
using System.Linq;
using System.Windows;

namespace Welvirix.UI.Forms
{
    /// <summary>
    /// Parameterless callback copied from the current MenuStruct's ApplyFunction in
    /// CheckExtraButtonRequirement and run by ApplyToParent when a footer button wired to it is
    /// clicked.
    /// </summary>
    public delegate void ApplyDelegate();
    /// <summary>
    /// Second callback, copied from MenuStruct.ApplyFunction2 and run by ApplyToParent2, for
    /// example by the delete button of FileNewDelete or the start button of StartStop and
    /// ExitStart.
    /// </summary>
    public delegate void ApplyDelegate2();


    /// <summary>
    /// One form that rebuilds its contents in place for each menu rather than opening a new form
    /// per menu; theMenuID, inherited from GForm, holds the resolved id of the menu currently
    /// built.
    /// </summary>
    public class GFormMenu : GForm
    {
        /// <summary>
        /// Upper limits compared with MD.NextLanguage, MD.NextArea and MD.NextUnit in the click
        /// handlers, to decide when the forward button hides or turns into a back button.
        /// </summary>
        const int numberOfLanguages = 13;
        const int numberOfAreas = 5;
        const int numberOfUnits = 28;

        /// <summary>
        /// Language key of the current menu's caption, saved by SetUpMenu so that showFirstPage and
        /// refreshLanguage can translate it again; it stays null until a menu has been found and
        /// built.
        /// </summary>
        private string captionID;
        /// <summary>
        /// Two-page container: page 0 is panelPageOne (menu items) and page 1 is panelPageTwo
        /// (value pick lists), in the order they are added in InitializeComponent.
        /// </summary>
        private UIPagePanel pagePanelMenu;
        private UIPanel panelPageTwo;
        /// <summary>
        /// Thin 8-pixel strip in COLOR_SCROLL along the top of panelTop, above the caption.
        /// </summary>
        private UIPanel panelFakeScrollBar;
        public UIPanel panelPageOne;
        private UIPanel panelTop;
        /// <summary>
        /// Transparent 2-pixel scroller with a COLOR_SCROLL thumb and no arrows, set as the
        /// vertical scroller of both pages.
        /// </summary>
        private UIScrollBar pageScrollBar;

        public GPanelCaption gformDashboardCaption;
        protected UIPanel gformDashboardPanel;

        public delegate void MenuClosedEvent();
        public event MenuClosedEvent OnMenuClosed;

        public bool isPinOK()
        {
            return pinOK;
        }
        /// <summary>
        /// Replaced from the current MenuStruct on every CheckExtraButtonRequirement call; when
        /// null, ApplyToParent treats apply as back.
        /// </summary>
        protected ApplyDelegate ApplyFunction;
        protected ApplyDelegate2 ApplyFunction2;
        /// <summary>
        /// Set only by the constructor that takes a parent; the menu-id constructor leaves it null.
        /// </summary>
        private GFormCalibrator m_ParentView;
        /// <summary>
        /// Page flags set together by showFirstPage and showSecondPage; GoBack reads isPageOne,
        /// while CheckExtraButtonRequirement and ShowHomeMenu read isPageTwo.
        /// </summary>
        private bool isPageOne;
        private bool isPageTwo;
        
        /// <summary>
        /// Form passed to ShowMenu; HideAllx shows it again instead of rebuilding the dashboard
        /// when it is a GForm.
        /// </summary>
        protected System.Windows.Forms.Form ReturnForm;

        public bool moving;
        /// <summary>
        /// The id requested by the last SetUpMenu call, before any redirection; theMenuID receives
        /// the resolved id only when a matching menu is actually built.
        /// </summary>
        private E_MENU_ID menuID;
        /// <summary>
        /// 1-based page number within a long list; any page above 1 makes the button sets offer a
        /// previous or page-up action.
        /// </summary>
        private int thisPage;
        /// <summary>
        /// Index, within the current ListOptions group, of the next option to place. After a
        /// forward fill it points at the first option not shown, so nextItemInList &lt;
        /// NumIconItems means more options remain.
        /// </summary>
        private int nextItemInList;
        /// <summary>
        /// Length of the ListOptions group being laid out, set by SetUpMenu before each
        /// AddListMenusItems call.
        /// </summary>
        private int NumIconItems;
        /// <summary>
        /// Number of rows the last AddListMenusItems call placed; the paging handlers use it to
        /// move nextItemInList when the paging direction flips.
        /// </summary>
        private int nextItemOnPage;

        /// <summary>
        /// Outcome of the PIN check in the last SetUpMenu call, exposed by isPinOK. Each call
        /// resets it to true, and only a failed or cancelled CALIBRATION PIN entry clears it.
        /// </summary>
        private bool pinOK = true;

        /// <summary>
        /// Direction AddListMenusItems walks the list: true counts nextItemInList up; false counts
        /// it down and relays the rows top to bottom afterwards.
        /// </summary>
        private bool pagingForward = true;

        /// <summary>
        /// Menu id other code can set or read through ChangeNextMenu, getNextMenuId and
        /// CancelPrevMenu; HideAllx sets it to MENU_HIDDEN.
        /// </summary>
        private E_MENU_ID NextMenu;

        //--- save new system icons to use if back buttons on different pages are changed
        private System.Drawing.Image tmpImage;


        /// <summary>
        /// Builds the dashboard straight away; the parent view is stored only after the menu is
        /// built.
        /// </summary>
        public GFormMenu(GFormCalibrator parent)
            : base()
        {
            isPageTwo = false;
            InitializeComponent();
            SetUpMenu(E_MENU_ID.DASHBOARD, 0);
            m_ParentView = parent;
        }

        public GFormMenu(E_MENU_ID menuID)
            : base()
        {
            // Paging state is set before InitializeComponent and SetUpMenu run, because
            // SetUpMenu's list paging and its footer button choice read thisPage and
            // nextItemInList.
            theMenuID = menuID;
            isPageOne = true;
            thisPage = 1;
            nextItemInList = 0;
            InitializeComponent();
            SetUpMenu(menuID, 0);
            m_ParentView = null;
            // The form's Name becomes the enum name of the requested id, even when SetUpMenu
            // redirects to a different menu.
            this.Name = menuID.ToString();
        }

        /// <summary>
        /// Lays out the fixed frame inside a 272-wide dashboard panel placed in the base grid's
        /// body row. From the top: a 78-pixel panel holding the colour strip and the caption at y
        /// 8, then the two-page menu panel starting at y 78, then the 46-pixel footer at y 414.
        /// Scrolling is switched off on the outer panels, and the pages carry the shared thin
        /// scroller. Menus.Create() is called here, before the constructor's SetUpMenu reads
        /// Menus.MenuList.
        /// </summary>
        private void InitializeComponent()
        {
            panelTop = new UIPanel();
            pagePanelMenu = new UIPagePanel();
            panelPageTwo = new UIPanel();

            this.SuspendLayout();

            gformPanelFooter.Size = new System.Drawing.Size(272, 46);
            gformPanelFooter.Location = new System.Drawing.Point(0, 414);
            gformPanelFooter.EnableScroll = false;

            panelFakeScrollBar = new UIPanel();
            panelFakeScrollBar.AllowedScrollDirection = ScrollDirection.None;
            panelFakeScrollBar.Location = new System.Drawing.Point(3, 0);
            panelFakeScrollBar.Size = new System.Drawing.Size(266, 8);
            panelFakeScrollBar.BackColor = Colours.COLOR_SCROLL;

            Menus.Create();

            // Create master dashboard panel
            gformDashboardPanel = new UIPanel();
            gformDashboardPanel.AllowedScrollDirection = ScrollDirection.None;
            gformDashboardPanel.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 272, 600);
            gformDashboardPanel.Name = "gformDashboardPanel";

            gformDashboardPanel.EnableScroll = false;

            // Create caption panel and insert into dashboard
            gformDashboardCaption = new GPanelCaption(this);
            gformDashboardCaption.AllowedScrollDirection = ScrollDirection.None;
            gformDashboardCaption.EnableScroll = false;
            gformDashboardCaption.Name = "caption";
            gformDashboardCaption.Location = new System.Drawing.Point(3, 8);
            formBackgroundList.Add(gformDashboardCaption);
            gformDashboardCaption.Size = new System.Drawing.Size(266, 70);

            pageScrollBar = new UIScrollBar();
            pageScrollBar.ArrowButtonsLayout = ScrollBarArrowButtonsLayout.None;
            pageScrollBar.ArrowsColor = System.Drawing.Color.Transparent;
            pageScrollBar.BackColor = System.Drawing.Color.Transparent;
            pageScrollBar.BorderColor = System.Drawing.Color.Transparent;
            pageScrollBar.BorderThickness = 0;
            pageScrollBar.Width = 2;
            pageScrollBar.Height = 2;
            pageScrollBar.Thumb.BackColor = Colours.COLOR_SCROLL;
            pageScrollBar.Thumb.GripLines = 0;
            pageScrollBar.Thumb.BorderThickness = 0;
            pageScrollBar.Thumb.Width = 2;
            pageScrollBar.Thumb.Height = 2;
            pageScrollBar.Thumb.RoundedCornerRadius = 0;

            panelTop.Location = new System.Drawing.Point(0, 0);
            panelTop.Size = new System.Drawing.Size(272, 78);
            panelTop.AllowedScrollDirection = ScrollDirection.None;
            panelTop.Name = "panelTop";

            // Page 1 panel

            panelPageOne = new UIPanel();

            panelPageOne.VerticalScroller = pageScrollBar;
            panelPageOne.VerticalScroller.Height = 2;

            panelPageOne.AllowedScrollDirection = ScrollDirection.Vertical;
            panelPageOne.EnableScroll = false;
            panelPageOne.Name = "panelSub";
            panelPageOne.Location = new System.Drawing.Point(0, 78);
            panelPageOne.Size = new System.Drawing.Size(272, 480);

            panelTop.Children.Add(panelFakeScrollBar);
            panelTop.Children.Add(gformDashboardCaption);
            gformDashboardPanel.Children.Add(panelTop);

            pagePanelMenu.Children.Add(panelPageOne);
            pagePanelMenu.Children.Add(panelPageTwo);

            showFirstPage();

            pagePanelMenu.EnableScroll = false;

            gformDashboardPanel.Children.Add(pagePanelMenu);

            gformDashboardPanel.Children.Add(gformPanelFooter);
            gformGridPanel.Children.Add(gformDashboardPanel, 0, ROW_GFORM_BODY);
            gformGridPanel.EnableScroll = false;

            panelPageTwo.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 78, 0, 0, 272, 337);
            panelPageTwo.TouchScrollSensitivity = 10;
            panelPageTwo.TouchScrollFriction = 10;
            panelPageTwo.VerticalScroller = pageScrollBar;

            DInstrument.GetInstrumentMode();

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Closes the menu system. It empties the navigation stack, marks NextMenu hidden and
        /// raises OnMenuClosed before deciding where to go. If the form given to ShowMenu is a
        /// GForm, that form is shown and this one hidden. Otherwise, with no caller or a plain
        /// Form, the dashboard is rebuilt on this form.
        /// </summary>
        private void HideAllx()
        {
            Menus.MenuStack.Clear();

            NextMenu = E_MENU_ID.MENU_HIDDEN;
            if (OnMenuClosed != null)
                OnMenuClosed();

            GForm frm = ReturnForm as GForm;
            if (frm != null)
            {
                frm.ShowForm();
                this.Hide();
                return;
            }

            SetUpMenu(E_MENU_ID.DASHBOARD, 0);
        }

        public override void ChangeNextMenu(E_MENU_ID eMenuId)
        {
            NextMenu = eMenuId;
        }

        public E_MENU_ID getNextMenuId()
        {
            return NextMenu;
        }

        /// <summary>
        /// Points NextMenu back at the menu most recently pushed by SetUpMenu, undoing a pending
        /// change.
        /// </summary>
        public void CancelPrevMenu()
        {
            NextMenu = Menus.MenuStack.Peek().MenuId;
        }

        /// <summary>
        /// Shared touch handler for grid tiles, list rows and the Unicode pick list. The item's
        /// function runs first and may cancel navigation through Program. The cancel flag is
        /// cleared both before and after, so a cancel from one touch cannot carry into the next.
        /// </summary>
        private void menuItem_Touch(object sender, MenuItemEventArgs e)
        {
            // Clear the cancel navigation flag ready for the action
            Program.navigationCancelNextMenu(false);

            // Always perform the interface action - it may call the navigation classes to cancel navigation
            if (e.Function != null)
                e.Function.Invoke();

            // If not called do the navigation
            if (e.NextMenu == E_MENU_ID.AUTOMATION_PROCESS)  // special case
            {
                // The automation entry resolves to the concrete menu for the active process and is
                // pushed even when the function cancelled navigation; getNextMenu may also pop one
                // stack entry on the way.
                var nextMenu = getNextMenu(e.NextMenu);

                Program.navigationAddToTop(nextMenu);
            }
            else if (!Program.navigationIsNextMenuCancelled())   // normal operation
            {
                // NO_MENU_NEXT marks items that only run their function and leave the current menu
                // in place.
                if (e.NextMenu != E_MENU_ID.NO_MENU_NEXT)
                {
                    Program.navigationAddToTop(e.NextMenu);
                }
            }

            // Alway clear the cancel navigation flag ready for the next action
            Program.navigationCancelNextMenu(false);
        }

        /// <summary>
        /// Returns to page 0, empties the pick list and rebuilds the menu popped from the stack.
        /// For an id that SetUpMenu finds unchanged in MenuList, the same id is pushed again, so
        /// the stack ends as deep as it started.
        /// </summary>
        public void setPageOld()
        {
            pagePanelMenu.ShowPage(0, 0);

            panelPageTwo.Children.Clear();

            isPageTwo = false;
            SetUpMenu(Menus.MenuStack.Pop().MenuId, 0);
        }

        /// <summary>
        /// Restores the caption from captionID, which showSecondPage overwrote, and returns to page
        /// 0. Footer button 3's image is put back only when leaving page two, because only
        /// showSecondPage saves tmpImage.
        /// </summary>
        public override void showFirstPage()
        {
            if (!string.IsNullOrEmpty(captionID))
            {
                gformDashboardCaption.setCaption(DInstrument.GetLanguageString(captionID));
            }
            //--- Replace with old icons

            if (isPageTwo)
                this.gformPanelFooter.getButton3().Image = tmpImage;
            pagePanelMenu.ShowPage(0, 0);
            isPageTwo = false;
            isPageOne = true;
        }

        /// <summary>
        /// Switches to page 1 under a translated caption; a null or empty caption keeps the current
        /// one. It saves footer button 3's image so showFirstPage can restore it later.
        /// </summary>
        public override void showSecondPage(string caption)
        {
            if (!string.IsNullOrEmpty(caption))
            {
                gformDashboardCaption.setCaption(DInstrument.GetLanguageString(caption));
            }
            pagePanelMenu.ShowPage(1, 0);


            //----- Save old icons
            tmpImage = gformPanelFooter.getButton3().Image;


            isPageTwo = true;
            isPageOne = false;
        }

        /// <summary>
        /// Fills page two with one radio row per value, then switches to it. Rows are 80 high at x
        /// -4 and stepped 82 apart from y 2, so the third value sits at y 166. Every row whose text
        /// equals setValue starts checked. Touching a row runs RadioButtonSelect, which leaves only
        /// the touched row checked.
        /// </summary>
        public override void getVal(string caption, string setValue, string[] values, SetStringDelegate sbd)
        {
            panelPageTwo.Children.Clear();
            var startX = -4;
            var startY = 2;

            for (var i = 0; i < 1; i++)
            {
                foreach (var v in values)
                {
                    var mi = new GPanelMenuItemRadio(this, v, sbd)
                    {
                        Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, startX, startY, 0, 0, 266, 80),
                        BackColor = Colours.COLOR_BUTTON,
                    };
                    mi.Touch += RadioButtonSelect;
                    if (v == setValue)
                    {
                        mi.setChecked();
                    }
                    
                    panelPageTwo.Children.Add(mi);
                    startY += 82;
                }
            }
            showSecondPage(caption);
        }

        /// <summary>
        /// Same row layout as the other overload, but at x 0 and optionally with a Unicode font.
        /// Rows are wired to menuItem_Touch instead of RadioButtonSelect, so a touch runs the
        /// shared navigation handler rather than moving the check mark here.
        /// </summary>
        public override void getVal(string caption, string setValue, string[] values, SetStringDelegate sbd, bool bForceUnicode)
        {
            panelPageTwo.Children.Clear();
            var startX = 0;
            var startY = 2;

            for (var i = 0; i < 1; i++)
            {
                foreach (var v in values)
                {
                    var mi = new GPanelMenuItemRadio(this, v, sbd);
                    
                    if(bForceUnicode)
                        mi.SetUnicodeFont();

                    mi.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, startX, startY, 0, 0, 266, 80);

                    mi.BackColor = Colours.COLOR_BUTTON;
                    mi.Touch += menuItem_Touch;
                    panelPageTwo.Children.Add(mi);
                    startY += 82;
                    if (v == setValue)
                    {
                        mi.setChecked();
                    }
                }
            }
            showSecondPage(caption);
        }

        /// <summary>
        /// Rewires the footer to page through a language list. Button 4 steps forward through
        /// ClickShowNextLanguages, and button 3 steps back but stays hidden until the first forward
        /// step. The generic item-paging handlers are detached first so they do not also fire on
        /// these buttons.
        /// </summary>
        public override void setupButtonsForLanguage()
        {
            gformPanelFooter.getButton4().Visible = true;
            gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();


            gformPanelFooter.getButton4().Click -= ClickShowNextItems;
            gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextLanguages);

            this.gformPanelFooter.getButton3().Click -= ClickShowPrevItems;
            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowPrevLanguages);

            this.gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogLast();
            gformPanelFooter.getButton3().Visible = false;
        }

        /// <summary>
        /// Theme lists need no paging, so both footer buttons are hidden.
        /// </summary>
        public override void setupButtonsForTheme()
        {
            gformPanelFooter.getButton4().Visible = false;
            gformPanelFooter.getButton3().Visible = false;
        }

        /// <summary>
        /// Button 4 pages forward through units; button 3 becomes a narrow 65-pixel tick that
        /// applies through ApplyToParent. Button 3's visibility is not changed here.
        /// </summary>
        public override void setupButtonsForUnits(string sUnits)
        {
            gformPanelFooter.getButton4().Visible = true;
            gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();

            gformPanelFooter.getButton4().Click -= ClickShowNextItems;
            gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextUnits);

            this.gformPanelFooter.getButton3().Click -= ClickShowPrevItems;
            this.gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetTick();
            gformPanelFooter.getButton3().AddClickEventHandler(ApplyToParent);
            this.gformPanelFooter.getButton3().Size = new Size(65, 42);
        }

        /// <summary>
        /// Same arrangement as the language list, but driven by MD's area counters.
        /// </summary>
        public override void setupButtonsForAreas()
        {
            gformPanelFooter.getButton4().Visible = true;
            gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();

            gformPanelFooter.getButton4().Click -= ClickShowNextItems;
            gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextAreas);

            this.gformPanelFooter.getButton3().Click -= ClickShowPrevItems;
            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowPrevAreas);

            this.gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogLast();
            gformPanelFooter.getButton3().Visible = false;
        }

        /// <summary>
        /// Checks the touched radio row and unchecks every other radio row on page two, so exactly
        /// one stays selected when the sender is among them.
        /// </summary>
        public void RadioButtonSelect(object sender, MenuItemEventArgs e)
        {
            GPanelMenuItemRadio mi;

            foreach (var match in panelPageTwo.Children)
            {
                mi = match as GPanelMenuItemRadio;

                if (mi != null)
                {
                    mi.setChecked(mi == (sender as GPanelMenuItemRadio));
                }
            }
        }

        /// <summary>
        /// Remembers the caller for HideAllx before building the requested menu.
        /// </summary>
        public void ShowMenu(System.Windows.Forms.Form caller, E_MENU_ID eMenu)
        {
            ReturnForm = caller;

            SetUpMenu(eMenu, 0);
        }

        /// <summary>
        /// Passes a null sender, so ClearMenuItems keeps no old item alive in
        /// Program.WelvirixTrash.
        /// </summary>
        public void SetUpMenu(E_MENU_ID eMenu, int iSubMenuIndex)
        {
            SetUpMenu(null, eMenu, iSubMenuIndex);
        }

        public void refreshMenu()
        {
        }

        /// <summary>
        /// Maps any automation id to the menu for the active process of the current context's
        /// SourceFunctionData; all other ids come back unchanged. For automation ids it also pops
        /// the top of Menus.MenuStack when more than two entries are stacked, so calling it changes
        /// navigation state. SetUpMenu applies the same mapping.
        /// </summary>
        public E_MENU_ID getNextMenu(E_MENU_ID eMenu)
        {
            var newMenu = eMenu;
            switch (newMenu)
            {
  
                case E_MENU_ID.AUTOMATION_PROCESS:
                case E_MENU_ID.AUTOMATION_NUDGE:
                case E_MENU_ID.AUTOMATION_RAMP:
                case E_MENU_ID.AUTOMATION_PCSTEP:
                case E_MENU_ID.AUTOMATION_DEFSTEP:
                case E_MENU_ID.AUTOMATION_SPANCHECK:
                    // The cast throws InvalidCastException if FunctionSettings is not a
                    // SourceFunctionData when an automation id is passed in.
                    var func = (SourceFunctionData)Menus.CurrentContext.FunctionSettings;
                    var procMode = func.GetActiveProcess();
                    if (Menus.MenuStack.Count > 2)
                    {
                        Menus.MenuStack.Pop();
                    }

                    // A process type not listed here falls back to the nudge menu.
                    switch (procMode)
                    {
                        case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP:
                            newMenu = E_MENU_ID.AUTOMATION_DEFSTEP;
                            break;
                        case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK:
                            newMenu = E_MENU_ID.AUTOMATION_SPANCHECK;
                            break;
                        case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP:
                            newMenu = E_MENU_ID.AUTOMATION_PCSTEP;
                            break;
                        case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP:
                            newMenu = E_MENU_ID.AUTOMATION_RAMP;
                            break;
                        default:
                            newMenu = E_MENU_ID.AUTOMATION_NUDGE;
                            break;
                    }
                    break;
               
            }

            return newMenu;
        }

        /// <summary>
        /// Central menu builder. It first resolves eMenu to the concrete menu to show. It then
        /// builds the first MenuStruct in Menus.MenuList with that id: caption, page contents,
        /// footer buttons and a push onto Menus.MenuStack. If no MenuStruct matches, the screen and
        /// stack stay as they were. sender is handed to ClearMenuItems so that item survives the
        /// clear.
        /// </summary>
        public void SetUpMenu(object sender, E_MENU_ID eMenu, int iSubMenuIndex)
        {
            // Reset on every call; only the CALIBRATION branch below can clear it.
            pinOK = true;

            // Stored before resolution and before any early return, so it records the request even
            // when a PIN is refused.
            menuID = eMenu;
            var newMenu = eMenu;
            switch (newMenu)
            {
                case E_MENU_ID.AUTOMATION_PROCESS:
                case E_MENU_ID.AUTOMATION_NUDGE:
                case E_MENU_ID.AUTOMATION_RAMP:
                case E_MENU_ID.AUTOMATION_PCSTEP:
                case E_MENU_ID.AUTOMATION_DEFSTEP:
                case E_MENU_ID.AUTOMATION_SPANCHECK:
                    // Same automation mapping as getNextMenu, including the pop when more than two
                    // entries are stacked.
                    var func = (SourceFunctionData)Menus.CurrentContext.FunctionSettings;
                    var procMode = func.GetActiveProcess();
                    if (Menus.MenuStack.Count > 2)
                    {
                        Menus.MenuStack.Pop();
                    }

                    switch (procMode)
                    {
                        case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_DEFINED_STEP:
                            newMenu = E_MENU_ID.AUTOMATION_DEFSTEP;
                            break;
                        case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_SPANCHECK:
                            newMenu = E_MENU_ID.AUTOMATION_SPANCHECK;
                            break;
                        case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_PC_STEP:
                            newMenu = E_MENU_ID.AUTOMATION_PCSTEP;
                            break;
                        case E_SOURCE_PROCESS_TYPE.SOURCE_PROC_RAMP:
                            newMenu = E_MENU_ID.AUTOMATION_RAMP;
                            break;
                        default:
                            newMenu = E_MENU_ID.AUTOMATION_NUDGE;
                            break;
                    }
                    break;
                case E_MENU_ID.CALIBRATION:
                   

                    // The prompt appears only while Menus.CurrentPinMode is NULL. Because each
                    // built menu sets CurrentPinMode from its own PinMode, moving on from a menu
                    // whose PinMode is not NULL skips the prompt.
                    if (Menus.CurrentPinMode == E_PIN.NULL)
                    {

                        // One PIN entry serves four menus: the PIN type the keypad accepted
                        // decides whether calibration, customise, engineering or upgrade is built.
                        if (Program.PINKeypad.ShowForPIN(DInstrument.Translate("ID_ENTER_PIN"), E_PIN.CALIBRATION) == DialogResult.OK)
                        {
                            switch (Program.PINKeypad.GetAcceptedPIN())
                            {
                                case E_PIN.CALIBRATION:
                                    pinOK = true;
                                    newMenu = E_MENU_ID.CALIBRATION;
                                    break;
                                case E_PIN.CONFIGURATION:
                                    pinOK = true;
                                    newMenu = E_MENU_ID.CUSTOMISE;
                                    break;
                                case E_PIN.ENGINEERING:
                                    pinOK = true;
                                    newMenu = E_MENU_ID.ENGINEERING;
                                    break;
                                case E_PIN.UPGRADE:
                                    pinOK = true;
                                    newMenu = E_MENU_ID.UPGRADE;
                                    break;
                                // Any other accepted PIN type returns before anything is built,
                                // leaving the screen and stack untouched, and reports failure
                                // through isPinOK.
                                default:
                                    pinOK = false;
                                    return;
                            }
                            // Overwritten by the chosen menu's own PinMode when that menu is built
                            // below.
                            Menus.CurrentPinMode = E_PIN.CALIBRATION;
                        }
                        else
                        {
                            // Cancelling the keypad clears the PIN mode and returns without
                            // changing the screen.
                            pinOK = false;
                            Menus.CurrentPinMode = E_PIN.NULL;
                            return;
                        }
                    }
                    break;
                // Before the build, every option in each DOC_CHANNEL group except index 0 becomes
                // ShowStatus for a reference channel or Enabled otherwise. AddListMenusItems later
                // enables a row only when its ButtonMode is Enabled.
                case E_MENU_ID.DOC_CHANNEL:
                    foreach (var ms in Menus.MenuList.Where(item => item.MenuId == newMenu))
                    {
                        for (var l = 0; l < ms.ListOptions.Length; l++)
                        {
                            for (var m = 1; m < ms.ListOptions[l].Length; m++)
                            {
                                if (DInstrument.DocFunction.IsRefChannel(Welvirix.MenuDelegates.MD.m_CurrMenuChannel))
                                {
                                    ms.ListOptions[l][m].ButtonMode = E_BUTTON_MODE.ShowStatus;
                                }
                                else
                                {
                                    ms.ListOptions[l][m].ButtonMode = E_BUTTON_MODE.Enabled;
                                }
                            }
                        }
                    }
                    break;
                case E_MENU_ID.DOC_PROC_DETAILS:
                    // Only switch tests are redirected: each test type picks its own details menu,
                    // and FCINTF further splits on whether the test has a reset. A non-switch
                    // procedure, or a type not listed, keeps DOC_PROC_DETAILS.
                    if (DInstrument.DocFunction.IsProcSwitchTest())
                    {
                        switch (DInstrument.DocFunction.GetSwTestType())
                        {
                            case Welvirix.Doc.DocSwitchData.E_TEST_TYPE.Custom:
                                newMenu = E_MENU_ID.DOC_SWITCH_DETAILS_CUSTOM;
                                break;

                            case Welvirix.Doc.DocSwitchData.E_TEST_TYPE.Legacy:
                                newMenu = E_MENU_ID.DOC_SWITCH_DETAILS_LEGACY;
                                break;

                            case Welvirix.Doc.DocSwitchData.E_TEST_TYPE.FCINTF:
                                if (DInstrument.DocFunction.GetSwTestReset())
                                    newMenu = E_MENU_ID.DOC_SWITCH_DETAILS;
                                else
                                    newMenu = E_MENU_ID.DOC_SWITCH_DETAILS_NO_RESET;
                                break;
                        }
                    }
                    break;
                case E_MENU_ID.STATUS:
                case E_MENU_ID.STATUS_WITH_SENSORS:
                    // Either status id is re-decided from live state. A nonzero GetBaseAvailable,
                    // or an IDOS or TERPS connection, selects the sensors variant. When
                    // Program.isStartStateSet() is true, the matching alarm variant replaces it;
                    // for example, no sensors with a start state set gives STATUS_WITH_ALARM.
                    if ((Program.formCalibrator.GetBaseAvailable() != 0)
                        || Program.formCalibrator.GetIdosConnected() || Program.formCalibrator.GetTerpsConnected()
                        )
                    {
                        newMenu = E_MENU_ID.STATUS_WITH_SENSORS;
                    }
                    else
                    {
                        newMenu = E_MENU_ID.STATUS;
                    }

                    if (Program.isStartStateSet())
                    {
                        if ((Program.formCalibrator.GetBaseAvailable() != 0)
                            || Program.formCalibrator.GetIdosConnected() || Program.formCalibrator.GetTerpsConnected()
                            )
                        {
                            newMenu = E_MENU_ID.STATUS_WITH_SENSORS_WITH_ALARM;
                        }
                        else
                        {
                            newMenu = E_MENU_ID.STATUS_WITH_ALARM;
                        }
                    }
                    break;


                case E_MENU_ID.SENSOR_STATUS:
                    // Builds a bit value from GetBaseAvailable, adding 4 for IDOS or 8 for TERPS,
                    // the latter only when IDOS is not connected. For example, base value 1 with
                    // TERPS gives 9 and SENSOR_P1TERPS_STATUS. A value with no case, such as 0,
                    // keeps SENSOR_STATUS.
                    var p = Program.formCalibrator.GetBaseAvailable();
                    if (Program.formCalibrator.GetIdosConnected())
                        p |= 0x4;
                    else if (Program.formCalibrator.GetTerpsConnected())
                        p |= 0x8;

                    switch(p)
                    {
                        case 1:
                            newMenu = E_MENU_ID.SENSOR_P1_STATUS;
                            break;
                        case 4:
                            newMenu = E_MENU_ID.SENSOR_IDOS_STATUS;
                            break;
                        case 5:
                            newMenu = E_MENU_ID.SENSOR_P1IDOS_STATUS;
                            break;
                        case 8:
                            newMenu = E_MENU_ID.SENSOR_TERPS_STATUS;
                            break;
                        case 9:
                            newMenu = E_MENU_ID.SENSOR_P1TERPS_STATUS;
                            break;
                    }
                    break;

                case E_MENU_ID.STARTUP_ALARM:


                    // Start-up conditions as bits: 1 calibration overdue, 2 clock not set, 4 out
                    // of calibration. For example, overdue plus out of calibration gives 5 and
                    // STARTUP_ALARM_3. With no condition set, iFlags is 0 and the id stays
                    // STARTUP_ALARM.
                    var iFlags = 0;

                    if (Program.startState.isCalibrationOverdue)
                        iFlags |= 1;

                    if (Program.startState.isClockNotSet)
                        iFlags |= 2;

                    if (Program.startState.isOutOfCalibration)
                        iFlags |= 4;

                    switch(iFlags)
                    {
                        case 1:
                            newMenu = E_MENU_ID.STARTUP_ALARM_1;
                            break;

                        case 3:
                            newMenu = E_MENU_ID.STARTUP_ALARM_2;
                            break;

                        case 5:
                            newMenu = E_MENU_ID.STARTUP_ALARM_3;
                            break;

                        case 2:
                            newMenu = E_MENU_ID.STARTUP_ALARM_4;
                            break;

                        case 6:
                            newMenu = E_MENU_ID.STARTUP_ALARM_5;
                            break;

                        case 4:
                            newMenu = E_MENU_ID.STARTUP_ALARM_6;
                            break;

                        case 7:
                            newMenu = E_MENU_ID.STARTUP_ALARM_7;
                            break;

                        default:
                            break;
                    }
                    break;
            }

           
            // Only the first MenuStruct with the resolved id is built; the break at the end stops
            // the search.
            foreach (var ms in Menus.MenuList)
            {
                if (ms.MenuId == newMenu)
                {
                    theMenuID = newMenu;
                    // The built menu's PinMode becomes current, and that decides whether the next
                    // CALIBRATION request asks for a PIN.
                    Menus.CurrentPinMode = ms.PinMode;
                    captionID = ms.Caption;
                    gformDashboardCaption.setCaption(DInstrument.GetLanguageString(ms.Caption));

                    // The old items are cleaned up before the new ones are added.
                    ClearMenuItems(sender);
                    if (ms.GridOptions != null)
                    {
                        // The dashboard is the one grid menu shown without a footer.
                        if (ms.MenuId == E_MENU_ID.DASHBOARD)
                            gformPanelFooter.Visible = false;
                        else
                            gformPanelFooter.Visible = true;

                        // Grid pages get 383 pixels of height; list pages below get 337, leaving
                        // room for the footer.
                        panelPageOne.Height = 383;

                        int numCols = 2;
                        int numMenus = ms.GridOptions.Length;
                        int startY = 2;
                        for (int a = 0; a < numMenus; a++)
                        {
                            int numItems = ms.GridOptions[a].Length;
                            // Ceiling of numItems / numCols: 5 tiles in 2 columns give (5 + 1) / 2
                            // = 3 rows, so the next group starts 3 * 128 = 384 pixels lower.
                            int numRows = (numItems + numCols - 1) / numCols;

                            AddGridMenusItems(ms, startY, numRows, numItems, numCols, a);

                            startY += (numRows * 128);
                        }
                    }
                    else if (ms.ListOptions != null)
                    {
                        gformPanelFooter.Visible = true;
                        panelPageOne.Height = 337;

                        panelPageOne.TouchScrollSensitivity = 0;

                        int numMenus = ms.ListOptions.Length;
                        int startY = 2;
                        for (int a = 0; a < numMenus; a++)
                        {
                            // NumIconItems must be set before each call, because AddListMenusItems
                            // pages through that many options starting from the shared
                            // nextItemInList.
                            NumIconItems = ms.ListOptions[a].Length;
                            AddListMenusItems(ms, startY, a);
                        }
                    }
                    // Footer buttons are chosen after the rows are placed, because several button
                    // sets depend on whether nextItemInList has reached NumIconItems.
                    CheckExtraButtonRequirement(ms);
                    var thisMenu = new MenuInfo(newMenu);

                    // Rebuilding the menu already on top, as paging, going back from page two and
                    // going home do, replaces its stack entry instead of stacking a duplicate.
                    if (Menus.MenuStack.Count > 0)
                    {
                        if (Menus.MenuStack.Peek().MenuId == thisMenu.MenuId)
                        {
                            Menus.MenuStack.Pop();
                        }
                    }

                    Menus.MenuStack.Push(thisMenu);
                    break;
                }
            }
        }

        /// <summary>
        /// Rewires footer buttons 3 and 4 for the menu's MenuButtons set. Handlers and touch
        /// functions from the previous menu are detached first, so a click runs only the new
        /// action. The apply callbacks are copied even on page two, where both buttons are hidden
        /// and the method stops early.
        /// </summary>
        private void CheckExtraButtonRequirement(MenuStruct ms)
        {
            gformPanelFooter.getButton3().TouchFunction = null;
            gformPanelFooter.getButton3().UnscribeDefaultHandler();
            gformPanelFooter.getButton3().Click -= BackToParent;

            gformPanelFooter.getButton4().TouchFunction = null;
            gformPanelFooter.getButton4().UnscribeDefaultHandler();
            gformPanelFooter.getButton4().Click -= ApplyToParent;

            // Divider 3 is shown again only by the FileNewDelete set, where both narrow buttons
            // sit side by side.
            gformPanelFooter.getDivider3().Visible = false;

            ApplyFunction = ms.ApplyFunction;
            ApplyFunction2 = ms.ApplyFunction2;
            if (isPageTwo == true)
            {
                gformPanelFooter.getButton3().Visible = false;
                gformPanelFooter.getButton3().Image = null;
                gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);

                gformPanelFooter.getButton4().Visible = false;
                gformPanelFooter.getButton4().Image = null;
                return;
            }
            
                switch (ms.MenuButtons)
                {
                    // Two narrow buttons: new runs ApplyFunction and delete runs ApplyFunction2.
                    case E_MENU_BUTTONS.FileNewDelete:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetFileNew();
                        gformPanelFooter.getButton3().AddClickEventHandler(ApplyToParent);

                        gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
                        gformPanelFooter.getDivider3().Visible = true;
                        gformPanelFooter.getButton4().Visible = true;
                        gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetFileDelete();
                        gformPanelFooter.getButton4().AddClickEventHandler(ApplyToParent2);
                        break;

                    // A single 131-wide save button; button 4 is hidden so it does not cover it.
                    case E_MENU_BUTTONS.Save:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetFileSave();
                        gformPanelFooter.getButton3().AddClickEventHandler(ApplyToParent);

                        gformPanelFooter.getButton3().Size = new System.Drawing.Size(131, 42);
                        gformPanelFooter.getButton4().Visible = false;
                        gformPanelFooter.getButton4().Image = null;
                        break;


                    case E_MENU_BUTTONS.Start:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetStart();
                        gformPanelFooter.getButton3().AddClickEventHandler(ApplyToParent);
                        gformPanelFooter.getButton3().Size = new System.Drawing.Size(131, 42);
                        gformPanelFooter.getButton4().Visible = false;
                        gformPanelFooter.getButton4().Image = null;
                        break;

                    case E_MENU_BUTTONS.StartStop:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetStop();
                        gformPanelFooter.getButton3().AddClickEventHandler(ApplyToParent);
                        gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
                        gformPanelFooter.getButton4().Visible = true;
                        gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetStart();
                        gformPanelFooter.getButton4().AddClickEventHandler(ApplyToParent2);

                        break;

                    // Tick applies through ApplyToParent and fills both slots unless the list
                    // spans several pages.
                    case E_MENU_BUTTONS.Ok:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetTick();
                        gformPanelFooter.getButton3().AddClickEventHandler(ApplyToParent);
                        gformPanelFooter.getButton3().Size = new System.Drawing.Size(131, 42);
                        gformPanelFooter.getButton4().Visible = false;
                        gformPanelFooter.getButton4().Image = null;
                        // Takes effect while options remain unshown or a later page is showing.
                        // For example, with 10 plain options at 4 per page, page 1 leaves
                        // nextItemInList at 4 and gives page down; on page 3 it reaches 10 and
                        // gives page up.
                        if (nextItemInList < NumIconItems || thisPage > 1)
                        {
                            // more items than a page holds: Ok narrows, button 4 pages down and up (as UpDownNext's button 3)
                            gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
                            gformPanelFooter.getButton4().Visible = true;
                            // Both paging handlers are detached before one is attached, so
                            // repeated rebuilds cannot leave both wired to button 4.
                            gformPanelFooter.getButton4().Click -= ClickShowNextItems;
                            gformPanelFooter.getButton4().Click -= ClickShowPrevItems;
                            gformPanelFooter.getButton4().Image = (nextItemInList < NumIconItems) ? NorleVel.ButtonIcons.GetPageDown() : NorleVel.ButtonIcons.GetPageUp();
                            gformPanelFooter.getButton4().AddClickEventHandler((nextItemInList < NumIconItems) ? (UIMouseEventHandler)ClickShowNextItems : ClickShowPrevItems);
                        }
                        break;

                    // The exit icon pops the navigation stack through BackToParent rather than
                    // applying.
                    case E_MENU_BUTTONS.Cancel:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogExit();
                        gformPanelFooter.getButton3().AddClickEventHandler(BackToParent);
                        gformPanelFooter.getButton3().Size = new System.Drawing.Size(131, 42);
                        gformPanelFooter.getButton4().Visible = false;
                        gformPanelFooter.getButton4().Image = null;
                        break;

                    // Exit on button 3 goes back; the tick on button 4 applies through
                    // ApplyToParent.
                    case E_MENU_BUTTONS.OkCancel:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogExit();
                        gformPanelFooter.getButton3().AddClickEventHandler(BackToParent);
                        gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
                        gformPanelFooter.getButton4().Visible = true;
                        gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetTick();
                        gformPanelFooter.getButton4().AddClickEventHandler(ApplyToParent);
                        break;

                    // Button 4 steps forward while options remain and hides on the last page.
                    // Button 3 steps back from page 2 onward and is hidden on page 1.
                    case E_MENU_BUTTONS.LastNext:
                        if (nextItemInList < NumIconItems)
                        {
                            gformPanelFooter.getButton4().Visible = true;
                            gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();
                            // Removes the language handler that setupButtonsForLanguage may have
                            // attached to the same button.
                            gformPanelFooter.getButton4().Click -= ClickShowNextLanguages;
                            gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextItems);
                        }
                        else
                        {
                            gformPanelFooter.getButton4().Visible = false;
                            gformPanelFooter.getButton4().Click -= ClickShowNextItems;
                        }

                        gformPanelFooter.getButton3().Visible = true;
                        if (thisPage > 1)
                        {
                            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogLast();
                            gformPanelFooter.getButton3().Click -= ClickShowPrevLanguages;
                            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowPrevItems);
                        }
                        else
                        {
                            gformPanelFooter.getButton3().Visible = false;
                        }
                        break;

                    // On the last page, button 4 (and button 3 on page 1) becomes a sort toggle
                    // showing a triangle glyph. With the stored selection true, it shows ∇ and its
                    // click stores false; otherwise it shows ∆ and stores true. Either way
                    // MD.ShowProcListMenu then redraws the list.
                    case E_MENU_BUTTONS.LastNextSort:
                        if (nextItemInList < NumIconItems)
                        {
                            gformPanelFooter.getButton4().Visible = true;
                            gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();
                            gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextItems);
                        }
                        else
                        {
                            gformPanelFooter.getButton4().Click -= ClickShowNextItems;

                            if (Program.Instrument.UserFunction.GetDocSortOrderSelection() == true)
                            {
                                gformPanelFooter.getButton4().AddClickEventHandler(ClickSortZA);
                                gformPanelFooter.getButton4().Image = null;
                                gformPanelFooter.getButton4().Text = "∇";
                                gformPanelFooter.getButton4().Font = Fonts.getInstance().symbol12Bold;

                            }
                            else
                            {
                                gformPanelFooter.getButton4().AddClickEventHandler(ClickSortAZ);
                                gformPanelFooter.getButton4().Image = null;
                                gformPanelFooter.getButton4().Text = "∆";
                                gformPanelFooter.getButton4().Font = Fonts.getInstance().symbol12Bold;
                            }
                        }

                        gformPanelFooter.getButton3().Visible = true;
                        if (thisPage > 1)
                        {
                            // Sort handlers and glyph text left from page 1 are removed before
                            // button 3 becomes the previous-page arrow.
                            gformPanelFooter.getButton3().Click -= ClickSortZA;
                            gformPanelFooter.getButton3().Click -= ClickSortAZ;
                            gformPanelFooter.getButton3().Text = "";

                            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogLast();
                            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowPrevItems);
                        }
                        else
                        {
                            if (Program.Instrument.UserFunction.GetDocSortOrderSelection() == true)
                            {
                                gformPanelFooter.getButton3().AddClickEventHandler(ClickSortZA);
                                gformPanelFooter.getButton3().Image = null;
                                gformPanelFooter.getButton3().Text = "∇";
                                gformPanelFooter.getButton3().Font = Fonts.getInstance().symbol12Bold;
                            }
                            else
                            {
                                gformPanelFooter.getButton3().AddClickEventHandler(ClickSortAZ);
                                gformPanelFooter.getButton3().Image = null;
                                gformPanelFooter.getButton3().Text = "∆";
                                gformPanelFooter.getButton3().Font = Fonts.getInstance().symbol12Bold;
                            }
                        }
                        break;

                    // Exit runs ApplyFunction and start runs ApplyFunction2, so the menu decides
                    // what exit does.
                    case E_MENU_BUTTONS.ExitStart:
                        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogExit();
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton3().AddClickEventHandler(ApplyToParent);
                        gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetStart();
                        gformPanelFooter.getButton4().Visible = true;
                        gformPanelFooter.getButton4().AddClickEventHandler(ApplyToParent2);
                        break;

                    // Start sits at the end of the list. While options remain, button 4 pages
                    // forward; on the last page it starts through ApplyToParent. Page 1 shows a
                    // narrow start on button 3 instead of a previous arrow.
                    case E_MENU_BUTTONS.LastNextStart:
                        if (nextItemInList < NumIconItems)
                        {
                            gformPanelFooter.getButton3().Click -= ApplyToParent;

                            gformPanelFooter.getButton4().Visible = true;
                            gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();
                            gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextItems);
                        }
                        else
                        {
                            gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetStart();
                            gformPanelFooter.getButton4().AddClickEventHandler(ApplyToParent);
                        }

                        gformPanelFooter.getButton3().Visible = true;
                        if (thisPage > 1)
                        {
                            gformPanelFooter.getButton3().Click -= ApplyToParent;
                            gformPanelFooter.getButton3().Text = "";
                            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogLast();
                            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowPrevItems);
                        }
                        else
                        {
                            gformPanelFooter.getButton3().Visible = true;
                            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetStart();
                            gformPanelFooter.getButton3().AddClickEventHandler(ApplyToParent);
                            gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
                        }
                        break;

                    // Button 3 is page down on page 1 and page up once every option has been
                    // placed. When a single page holds them all, the second test wins and shows
                    // page up. Button 4 moves on through ApplyToParent.
                    case E_MENU_BUTTONS.UpDownNext:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton4().Visible = true;
                        if (thisPage == 1)
                        {
                            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageDown();
                            gformPanelFooter.getButton3().Click -= ClickShowPrevItems;
                            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowNextItems);

                        }
                        if (nextItemInList >= NumIconItems)
                        {
                            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageUp();
                            gformPanelFooter.getButton3().Click -= ClickShowNextItems;
                            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowPrevItems);
                        }

                        gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();
                        gformPanelFooter.getButton4().AddClickEventHandler(ApplyToParent);
                        break;
                    // Same paging rule as UpDownNext, with a start icon on button 4.
                    case E_MENU_BUTTONS.UpDownStart:
                        gformPanelFooter.getButton3().Visible = true;
                        gformPanelFooter.getButton4().Visible = true;
                        if (thisPage == 1)
                        {
                            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageDown();
                            gformPanelFooter.getButton3().Click -= ClickShowPrevItems;
                            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowNextItems);

                        }
                        if (nextItemInList >= NumIconItems)
                        {
                            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageUp();
                            gformPanelFooter.getButton3().Click -= ClickShowNextItems;
                            gformPanelFooter.getButton3().AddClickEventHandler(ClickShowPrevItems);
                        }

                        gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetStart();
                        gformPanelFooter.getButton4().AddClickEventHandler(ApplyToParent);
                        break;

                    // Sets without their own case show no footer actions.
                    default:
                        gformPanelFooter.getButton3().Visible = false;
                        gformPanelFooter.getButton3().Image = null;
                        gformPanelFooter.getButton3().Size = new System.Drawing.Size(65, 42);
                        gformPanelFooter.getButton4().Visible = false;
                        gformPanelFooter.getButton4().Image = null;
                        break;

                }
            

            
        }

        /// <summary>
        /// Lays out one group of grid tiles in rows of numCols. Tiles are 132 by 126, columns start
        /// 134 apart and rows 128 apart from startY. For example, in two columns the third tile of
        /// a group at startY 2 lands at (0, 130). A tile's checkbox state comes from its
        /// StateFunction when one is given, otherwise false.
        /// </summary>
        private void AddGridMenusItems(MenuStruct ms, int startY, int numRows, int numItems, int numCols, int menuNum)
        {
            int colNum = 0, startX = 0, offsetY = startY;
            for (int icon = 0; icon < numItems; icon++)
            {
                GridOption opt = ms.GridOptions[menuNum][icon];
                GPanelMenuItemGrid mi = new GPanelMenuItemGrid(this);
                mi.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, startX, offsetY, 0, 0, 132, 126);
                bool checkbox = false;
                if (opt.StateFunction != null)
                    checkbox = opt.StateFunction();

                mi.setMenuItem(DInstrument.GetLanguageString(opt.Caption), opt.Icon,
                    checkbox, opt.TouchFunction, opt.HoldFunction, opt.NextMenu, opt.theImageFunc, opt.StateFunction);
                mi.BackColor = Colours.COLOR_BUTTON;
                mi.Touch += menuItem_Touch;
                panelPageOne.Children.Add(mi);

                if (colNum == numCols - 1)
                {
                    colNum = 0;
                    offsetY += 128;
                    startX = 0;
                }
                else
                {
                    colNum++;
                    startX += 134;
                }
                mi.setCaption(opt.Caption);
                mi.setValue();
                formBackgroundList.Add(mi);
            }
        }

        /// <summary>
        /// Fills page one with rows from one ListOptions group, starting at nextItemInList, until
        /// the group ends or the next row would push offsetY past 338. Each option's exact runtime
        /// type picks the row class and its height. A subclass of a listed type is not matched and
        /// falls to the plain 80-high row. When walking backward it counts down, then relays the
        /// rows top to bottom.
        /// </summary>
        private void AddListMenusItems(MenuStruct ms, int startY, int menuNum)
        {
            // Plain rows are 80 high with a 2-pixel gap, hence the 82 step. captionHeight is 95,
            // and textWidth serves as the per-line height of location rows.
            int height = 80;
            int heightStep = 82;
            int captionHeight = height + 15; // height + 15
            int textWidth = 25; // 25

            int textHeight = 0;
            int textHeightStep = 26;           // 26 

            int offsetY = 0;
            // Counts rows placed by this call; the paging handlers read it afterwards.
            nextItemOnPage = 0;

            // Children are copied to a list before removal so the collection is not changed while
            // it is being enumerated.
            List<UIPanel> itemsToRemove = new List<UIPanel>();
            List<GPanelMenuItemList> tempItems = new List<GPanelMenuItemList>();
            foreach (UIPanel itemRemove in panelPageOne.Children)
            {
                itemsToRemove.Add(itemRemove);
            }
            for(int x = 0; x < itemsToRemove.Count; x++)
            {
                panelPageOne.Children.Remove(itemsToRemove[x]);
            }

            // Document overview menus move the whole page panel to y 3 and start rows at offsetY 0
            // instead of startY.
            if (ms.MenuId == E_MENU_ID.DOC_PROC_OVERVIEW || ms.MenuId == E_MENU_ID.DOC_PROC_OVERVIEW2 || ms.MenuId == E_MENU_ID.DOC_PROC_OVERVIEW5)
                pagePanelMenu.Location = new System.Drawing.Point(0, 3);
            else
                offsetY = startY;
            
            
                // Walks nextItemInList up or down; the >= 0 test ends a backward walk at the first
                // option.
                while (nextItemInList < NumIconItems && nextItemInList >= 0)
                {
                    var opt = ms.ListOptions[menuNum][nextItemInList];
                    if (opt != null)
                    {
                        GPanelMenuItemList mi = null;

                        
                        // Exact-type comparison, not is: only these precise option classes choose
                        // a specialised row.
                        if (opt.GetType() == typeof(ListOption))
                        {
                            mi = new GPanelMenuItemList(this);
                        }
                        else if (opt.GetType() == typeof(ListOptionCheckbox))
                        {
                            mi = new GPanelMenuItemCheckboxList(this);
                        }
                        else if (opt.GetType() == typeof(ListOptionView))
                        {
                            mi = new GPanelMenuItemOptionViewList(this);
                        }
                        else if (opt.GetType() == typeof(ListOptionSegmentedButtons))
                        {
                            mi = new GPanelMenuItemSegmentedButtons(this);
                        }
                        else if (opt.GetType() == typeof(ListOptionDocResults))
                        {
                            mi = new GPanelMenuItemDocResults(this);
                            // Branches that set no height, such as plain ListOption, reuse the
                            // height left by the previous row on this page; only the final else
                            // resets it to 80.
                            height = heightStep;
                        }
                        else if (opt.GetType() == typeof(ListOptionDocTestWithDivider))
                        {
                            mi = new GPanelMenuItemDocTestWithDivider(this);
                            height = 100;
                        }
                        else if (opt.GetType() == typeof(ListOptionDocSwitchTest))
                        {
                            mi = new GPanelMenuItemDocSwitchTest(this);
                            height = 317;
                        }
                        else if (opt.GetType() == typeof(ListOptionDocPropTest))
                        {
                            mi = new GPanelMenuItemDocPropTest(this);
                            height = captionHeight;
                        }
                        else if (opt.GetType() == typeof(ListOptionDocCalNotes))
                        {
                            mi = new GPanelMenuItemDocCalNotes(this);
                            height = 56;
                        }
                        else if (opt.GetType() == typeof(ListOptionDocImage))
                        {
                            mi = new GPanelMenuItemDocImage(this);
                            height = 246;
                        }
                        else if (opt.GetType() == typeof(ListOptionDocRemarks))
                        {
                            mi = new GPanelMenuItemDocRemarks(this);
                            height = 120;
                        }
                        else if (opt.GetType() == typeof(ListOptionDocColour))
                        {
                            mi = new GPanelMenuItemListColour(this);
                        }
                        else if (opt.GetType() == typeof(ListOptionDocFuncsUsed))
                        {
                            mi = new GPanelMenuItemDocFuncsUsed(this);
                        }
                        else if (opt.GetType() == typeof(ListOptionDocLocation))
                        {
                            mi = new GPanelMenuItemDocLocation(this);
                        }
                        else if (opt.GetType() == typeof(ListOptionSubImage))
                        {
                            mi = new GPanelMenuItemListSubImage(this);
                        }
                        else
                        {
                            height = 80;
                            mi = new GPanelMenuItemList(this);
                        }

                        // ListOptionDocRemarksCaption has no branch above, so it gets a plain list
                        // row with height 30, and offsetY advances 32 for it below.
                        if (opt.GetType() == typeof(ListOptionDocRemarksCaption))
                        {
                            height = 30;
                        }

                        // Common setup shared by every row type, before the type-specific
                        // delegates are attached.
                        mi.setMenuItem(opt.Caption, opt.Icon, opt.TouchFunction,
                            opt.UpdateFunction, opt.UpdateTimeInterval, opt.HoldFunction, opt.NextMenu,
                            opt.StatusFunction, opt.ButtonStateFunction);

                        // Second stage: passes each specialised option's array or options delegate
                        // to its row.
                        if (opt.GetType() != typeof(ListOption))
                        {
                            if (opt.GetType() == typeof(ListOptionView))
                            {
                                ((GPanelMenuItemOptionViewList)mi).setOptionViewMenuItem(((ListOptionView)opt).OptionsFunction);
                            }
                            else if (opt.GetType() == typeof(ListOptionSegmentedButtons))
                            {
                                ((GPanelMenuItemSegmentedButtons)mi).setOptionViewMenuItem(((ListOptionSegmentedButtons)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocResults))
                            {
                                ((GPanelMenuItemDocResults)mi).SetCaption(((ListOptionDocResults)opt).sFilename);
                                ((GPanelMenuItemDocResults)mi).setOptionViewMenuItem(((ListOptionDocResults)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocTestWithDivider))
                            {
                                ((GPanelMenuItemDocTestWithDivider)mi).setOptionViewMenuItem(((ListOptionDocTestWithDivider)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocSwitchTest))
                            {
                                ((GPanelMenuItemDocSwitchTest)mi).setOptionViewMenuItem(((ListOptionDocSwitchTest)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocPropTest))
                            {
                                ((GPanelMenuItemDocPropTest)mi).setOptionViewMenuItem(((ListOptionDocPropTest)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocLocation))
                            {
                                ((GPanelMenuItemDocLocation)mi).setOptionViewMenuItem(((ListOptionDocLocation)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocCalNotes))
                            {
                                ((GPanelMenuItemDocCalNotes)mi).setOptionViewMenuItem(((ListOptionDocCalNotes)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocColour))
                            {
                                ((GPanelMenuItemListColour)mi).setOptionViewMenuItem(((ListOptionDocColour)opt).UpdateFunction);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocRemarks))
                            {
                                ((GPanelMenuItemDocRemarks)mi).setOptionViewMenuItem(((ListOptionDocRemarks)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocImage))
                            {
                                ((GPanelMenuItemDocImage)mi).setOptionViewMenuItem(((ListOptionDocImage)opt).GetArrayDelegate);
                            }
                            else if (opt.GetType() == typeof(ListOptionDocFuncsUsed))
                            {
                                ((GPanelMenuItemDocFuncsUsed)mi).setOptionViewMenuItem(((ListOptionDocFuncsUsed)opt).GetArrayDelegate);
                            }
                        }

                        // Third stage, keyed on the row class: attaches the remaining delegates
                        // and, for location and calibration-note rows, measures the text to set
                        // the height.
                        if (mi.GetType() != typeof(GPanelMenuItemList))
                        {
                            if (mi.GetType() == typeof(GPanelMenuItemCheckboxList))
                            {
                                var miEx = (GPanelMenuItemCheckboxList)mi;
                                var optEx = (ListOptionCheckbox)opt;
                                miEx.SetMenuItemCheckbox(optEx.GetCheckBoxStateFunction, optEx.SetCheckBoxStateFunction);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemSegmentedButtons))
                            {
                                var miEx = (GPanelMenuItemSegmentedButtons)mi;
                                var optEx = (ListOptionSegmentedButtons)opt;
                                miEx.SetMenuItemSegmentedButton(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemListSubImage))
                            {
                                var miEx = (GPanelMenuItemListSubImage)mi;
                                var optEx = (ListOptionSubImage)opt;
                                miEx.SetTextFunction(optEx.TextFunction);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocResults))
                            {
                                var miEx = (GPanelMenuItemDocResults)mi;
                                var optEx = (ListOptionDocResults)opt;
                                miEx.SetMenuItemDocResults(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocTestWithDivider))
                            {
                                var miEx = (GPanelMenuItemDocTestWithDivider)mi;
                                var optEx = (ListOptionDocTestWithDivider)opt;
                                miEx.SetMenuItemDocOverview(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocPropTest))
                            {
                                var miEx = (GPanelMenuItemDocPropTest)mi;
                                var optEx = (ListOptionDocPropTest)opt;
                                miEx.SetMenuItemDocOverview(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocLocation))
                            {
                                var miEx = (GPanelMenuItemDocLocation)mi;
                                var optEx = (ListOptionDocLocation)opt;
                                miEx.SetMenuItemDocOverview(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                                // Height grows with the line count from GetHeight at 25 pixels per
                                // line; for example, 3 lines give 30 + 3 * 25 = 105.
                                textHeight = miEx.GetHeight();
                                height = 30 + textHeight * textWidth;
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocImage))
                            {
                                var miEx = (GPanelMenuItemDocImage)mi;
                                var optEx = (ListOptionDocImage)opt;
                                miEx.SetMenuItemDocOverview(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                                height = 276;
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocCalNotes))
                            {
                                var miEx = (GPanelMenuItemDocCalNotes)mi;
                                var optEx = (ListOptionDocCalNotes)opt;
                                miEx.SetMenuItemDocOverview(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                                // The line count is capped at 15 at 20 pixels per line, so the
                                // tallest notes row is 30 + 15 * 20 = 330 high.
                                textHeight = miEx.GetHeight();
                                if (textHeight > 15)
                                    textHeight = 15;

                                textHeightStep = 20;
                                height = 30 + textHeight * textHeightStep;
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocRemarks))
                            {
                                var miEx = (GPanelMenuItemDocRemarks)mi;
                                var optEx = (ListOptionDocRemarks)opt;
                                miEx.SetMenuItemDocOverview(optEx.TouchFunction, optEx.UpdateFunction, optEx.GetArrayDelegate);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemListColour))
                            {
                                var miEx = (GPanelMenuItemListColour)mi;
                                var optEx = (ListOptionDocColour)opt;
                                miEx.setMenuItem(optEx.TouchFunction, optEx.GetStringDelegate);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocSwitchTest))
                            {
                                var miEx = (GPanelMenuItemDocSwitchTest)mi;
                                var optEx = (ListOptionDocSwitchTest)opt;
                                miEx.SetMenuItemDocOverview(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                            }
                            else if (mi.GetType() == typeof(GPanelMenuItemDocFuncsUsed))
                            {
                                var miEx = (GPanelMenuItemDocFuncsUsed)mi;
                                var optEx = (ListOptionDocFuncsUsed)opt;
                                miEx.SetMenuItemDocOverview(optEx.setStrDelegate, optEx.UpdateFunction, optEx.GetArrayDelegate);
                            }
                        }

                        // Rows span 266 pixels from x 0 at the current offsetY, using the height
                        // worked out above.
                        mi.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, offsetY, 0, 0, 266, height);
                        if (mi.GetType() == typeof(GPanelMenuItemDocRemarks))
                        {
                            mi.BackColor = Colours.COLOR_CAPTION_TEXT;
                        }
                        else
                        {
                            mi.BackColor = Colours.COLOR_BUTTON;
                        }

                        // Advance for the next row: measured rows use their computed height plus
                        // 2, remarks captions 32, results tables their height with no gap, and all
                        // others height plus 2.
                        if (opt.GetType() == typeof(ListOptionDocLocation))
                        {
                            offsetY += (30 + textHeight * textWidth + 2);
                        }
                        else if (opt.GetType() == typeof(ListOptionDocCalNotes))
                        {
                            offsetY += (30 + textHeight * textHeightStep + 2);
                        }
                        else if (opt.GetType() == typeof(ListOptionDocRemarksCaption))
                        {
                            offsetY += 32;
                        }
                        else if (opt.GetType() == typeof(ListOptionResultsTable))
                        {
                            offsetY += height;
                        }
                        else
                        {
                            offsetY += height + 2;
                        }

                        // A row that would end past 338 is dropped before it is added and before
                        // nextItemInList moves, so it opens the next page. For example, plain rows
                        // from y 2 end at 84, 166, 248 and 330; a fifth would end at 412, so four
                        // fit.
                        if(offsetY > 338)
                            break;

                        mi.BackColor = Colours.COLOR_BUTTON;
                        mi.Touch += menuItem_Touch;
                        // ButtonMode values other than Enabled, such as ShowStatus set for
                        // DOC_CHANNEL, give a disabled row.
                        mi.Enabled = opt.ButtonMode == E_BUTTON_MODE.Enabled ? true : false;
                        mi.setCaption(opt.Caption);
                        mi.setValue();
                        formBackgroundList.Add(mi);
                        panelPageOne.Children.Add(mi);
                        nextItemOnPage++;

                        // Forward walks advance the index; backward walks record the row for the
                        // relayout and stop after the first option.
                        if (pagingForward == true)
                        {
                            nextItemInList++;
                        }
                        else
                        {
                            tempItems.Add(mi);
                            nextItemInList--;
                            if(nextItemInList < 0)
                                break;
                        }
                    }
                }      

            // A backward walk adds rows last-first, so Children[count - 1] holds the earliest
            // option. Looping x downward places it at y 0 and each later option just below the one
            // before. For example, stepping back to options 3..0 adds them as 3, 2, 1, 0 and
            // relays them as 0, 1, 2, 3 at y 0, 82, 164, 246.
            if (pagingForward == false)
            {
                int count = tempItems.Count;
                offsetY = 0;
                for (int x = count - 1; x >= 0; x--)
                {
                    ElementLayout currentLayout = ((UIRectangle)panelPageOne.Children[x]).Layout;
                    var tempLayout = new ElementLayout(currentLayout.HorizontalAlignment,
                                                       ((UIRectangle)panelPageOne.Children[x]).Layout.VerticalAlignment,
                                                       ((UIRectangle)panelPageOne.Children[x]).Layout.LeftMargin,
                                                       offsetY, 0, 0, 266, ((UIRectangle)panelPageOne.Children[x]).Height);
                    ((UIRectangle)panelPageOne.Children[x]).Layout = tempLayout;

                    offsetY += (((UIRectangle)panelPageOne.Children[x]).Height + 2);
                }
            }
        }

        private void ClearMenuItems()
        {
            ClearMenuItems(null);
        }

        /// <summary>
        /// Empties Program.WelvirixTrash, then removes every menu item from both pages and calls
        /// CleanUp on each. The item passed as sender is added to WelvirixTrash, so it stays
        /// referenced after leaving the page until the next clear. A forced garbage collection runs
        /// at the end.
        /// </summary>
        private void ClearMenuItems(object sender)
        {
            while (Program.WelvirixTrash.Count > 0)
            {
                Program.WelvirixTrash[0] = null;
                Program.WelvirixTrash.RemoveAt(0);
            }
            Program.WelvirixTrash.Clear();


            while (panelPageOne.Children.Count > 0)
            {
                var ms = panelPageOne.Children[0] as GPanelMenuItem;
                if (ms != null)
                {
                    if (ms == (sender as GPanelMenuItem))
                    {
                        Program.WelvirixTrash.Add(sender);
                    }
                    ms.CleanUp();
                    ms = null;
                    panelPageOne.Children.RemoveAt(0);
                }
            }

            while (panelPageTwo.Children.Count > 0)
            {
                var ms = panelPageTwo.Children[0] as GPanelMenuItem;
                if (ms != null)
                {
                    if (ms == (sender as GPanelMenuItem))
                    {
                        Program.WelvirixTrash.Add(sender);
                    }
                    ms.CleanUp();
                    ms = null;
                    panelPageTwo.Children.RemoveAt(0);
                }
            }

            // Removes any children left that are not GPanelMenuItem.
            panelPageOne.Children.Clear();

            panelPageTwo.Children.Clear();

            GC.Collect();
        }

        /// <summary>
        /// Runs the current menu's ApplyFunction; menus without one treat apply like back and pop
        /// the navigation stack.
        /// </summary>
        public void ApplyToParent(object sender, UIMouseEventArgs e)
        {
            try
            {
                if (ApplyFunction != null)
                {
                    ApplyFunction();
                }
                else
                {
                    BackToParent(sender, e);
                }
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Same as ApplyToParent, but uses the second callback, ApplyFunction2.
        /// </summary>
        public void ApplyToParent2(object sender, UIMouseEventArgs e)
        {
            try
            {
                if (ApplyFunction2 != null)
                {
                    ApplyFunction2();
                }
                else
                {
                    BackToParent(sender, e);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Leaves the menu through Program's navigation rather than rebuilding here.
        /// </summary>
        public void BackToParent(object sender, UIMouseEventArgs e)
        {
            Program.navigationRemoveFromTop(true);
        }

        //**** Override base class
        public override void GoBack(object sender, UIMouseEventArgs e)
        {
            // BackContinueFunction, when set, can veto the back step by returning false. On page
            // one, back leaves the menu through Program's navigation. On page two it only returns
            // to page one and rebuilds the current menu from its first option, on page 1, paging
            // forward.
            bool origionalProcessOKflag = true;

            if (this.BackContinueFunction != null)
            {
                if (!BackContinueFunction())
                    origionalProcessOKflag = false;
            }

            // Allow the back to continue if the base allows
            if (origionalProcessOKflag)
            {
                if (isPageOne == true)
                    Program.navigationRemoveFromTop(true);
                else
                {
                    showFirstPage();
                    nextItemInList = 0;
                    thisPage = 1;
                    pagingForward = true;
                    SetUpMenu(theMenuID, 0);
                }
            }
        }

        //******* Override base class
        public override void removeFromStack()
        {
            // Base clean-up runs first, then the menu items are cleaned up, before the form
            // closes.
            cleanUp();
            ClearMenuItems();
            this.Close();
        }

        /// <summary>
        /// Retranslates the caption and each menu item on page one after a language change; rows on
        /// page two are left as they are.
        /// </summary>
        public override void refreshLanguage()
        {
            gformDashboardCaption.setCaption(DInstrument.GetLanguageString(captionID));
            for (int x = 0; x < panelPageOne.Children.Count; x++)
            {
                var ms = panelPageOne.Children[x] as GPanelMenuItem;
                if (ms != null)
                {
                    ms.resetLanguage();
                    ms.setCaption(ms.captionID);
                    ms.setValue();
                }
            }
        }

        /// <summary>
        /// Leaving page two rebuilds the current menu from its first option before the form is
        /// shown.
        /// </summary>
        public void ShowHomeMenu()
        {
            if (isPageTwo == true)
            {
                showFirstPage();
                nextItemInList = 0;
                SetUpMenu(theMenuID, 0);
            }
            this.Show();
        }

        /// <summary>
        /// Home is refused with a message while a process runs. During playback, logging or
        /// documenting, the matching stop or exit call runs instead of going home. TakeMeHome runs
        /// only in other modes.
        /// </summary>
        public override void GoHome(object sender, UIMouseEventArgs e)
        {
            var origionalProcessOKflag = true;

            if (origionalProcessOKflag)
            {
                if (Program.formCalibrator.CheckProcessActive())
                {
                    GMessageBox.ShowDialog("ID_PROCESS", "ID_PROCESS_ACTIVE", GMessageBoxButtons.OK, GMessageBoxIcon.Hand);
                }
                else if ((DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_KEYPRESS)
                    || (DInstrument.OperatingMode == E_OPERATION_MODE.PLAYBACK_PERIODIC))
                {
                    DInstrument.LogFunction.StopPlayback();
                }
                else if ((DInstrument.OperatingMode == E_OPERATION_MODE.DATALOGGING_KEYPRESS)
                  || (DInstrument.OperatingMode == E_OPERATION_MODE.DATALOGGING_PERIODIC)
                  || (DInstrument.OperatingMode == E_OPERATION_MODE.ERROR_LOG_KEYPRESS)
                  || (DInstrument.OperatingMode == E_OPERATION_MODE.ERROR_LOG_PERIODIC))
                {
                    DInstrument.LogFunction.StopLogging();
                }
                else if (DInstrument.OperatingMode == E_OPERATION_MODE.DOCUMENTING)
                {
                    DInstrument.DocFunction.CheckExitHomeDocView();
                }
                else
                {
                    TakeMeHome();
                }
            }
        }

        /// <summary>
        /// HomeContinueFunction can veto. Otherwise the current menu is rebuilt from page one's
        /// first option, and Program.navigationRemoveAll is called afterwards.
        /// </summary>
        private void TakeMeHome()
        {
            bool origionalProcessOKflag = true;

            if (this.HomeContinueFunction != null)
            {
                if (!HomeContinueFunction())
                    origionalProcessOKflag = false;
            }

            // Allow the home to continue if the base allows - this will be considered to be the usual situation
            if (origionalProcessOKflag)
            {
                showFirstPage();
                nextItemInList = 0;
                SetUpMenu(theMenuID, 0);

                Program.navigationRemoveAll();
            }
        }

        /// <summary>
        /// Moves one page on. After a backward walk, nextItemInList sits one before the first row
        /// shown, so adding the page's rows plus 1 lands just after the last row shown. For
        /// example, with options 0..3 shown it becomes -1 + 4 + 1 = 4.
        /// </summary>
        protected void ClickShowNextItems(object sender, UIMouseEventArgs e)
        {
            thisPage++;
            if (pagingForward == false)
            {
                pagingForward = true;
                nextItemInList = (nextItemInList + nextItemOnPage) + 1;
            }
            SetUpMenu(theMenuID, 0);
        }

        /// <summary>
        /// Moves one page back, never below page 1. Switching from forward to backward,
        /// nextItemInList points just past the page shown, so subtracting its rows and 1 more
        /// starts the walk on the last option of the previous page. For example, showing 4..7
        /// leaves 8, and 8 - 4 - 1 = 3. Further backward steps continue from where the last
        /// backward walk stopped.
        /// </summary>
        protected void ClickShowPrevItems(object sender, UIMouseEventArgs e)
        {
            if (thisPage > 1)
                thisPage--;

            if (pagingForward == true)
            {
                pagingForward = false;
                nextItemInList = nextItemInList - nextItemOnPage - 1;
            }
            SetUpMenu(theMenuID, 0);
        }

        /// <summary>
        /// Button 3 becomes available as soon as the user moves forward. Once MD.NextLanguage
        /// reaches 13, the next button hides instead of paging.
        /// </summary>
        protected void ClickShowNextLanguages(object sender, UIMouseEventArgs e)
        {
            gformPanelFooter.getButton3().Visible = true;
            if (MD.NextLanguage >= numberOfLanguages)
                gformPanelFooter.getButton4().Visible = false;
            else
                MD.showNextLanguages();
        }

        /// <summary>
        /// Pages first and then checks, so the last step still draws before button 4 hides and
        /// button 3 is shown.
        /// </summary>
        protected void ClickShowNextAreas(object sender, UIMouseEventArgs e)
        {
            MD.showNextAreas();

            if (MD.NextArea >= numberOfAreas)
            {
                gformPanelFooter.getButton4().Visible = false;
                gformPanelFooter.getButton3().Visible = true;
            }
        }

        /// <summary>
        /// At the end of the units, button 4 stays visible but is rewired to step back, with a
        /// previous icon, instead of hiding.
        /// </summary>
        protected void ClickShowNextUnits(object sender, UIMouseEventArgs e)
        {
            if (MD.NextUnit >= numberOfUnits)
            {
                gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogLast();
                gformPanelFooter.getButton4().Click -= ClickShowNextUnits;
                gformPanelFooter.getButton4().AddClickEventHandler(ClickShowPrevUnits);
                return;
            }
            MD.showNextUnits();
        }

        /// <summary>
        /// Steps MD.NextUnit back by 8 before redrawing. At or below 0 it clamps to 0, and button 4
        /// is rewired back to stepping forward.
        /// </summary>
        protected void ClickShowPrevUnits(object sender, UIMouseEventArgs e)
        {
            MD.NextUnit = MD.NextUnit - 8;
            if (MD.NextUnit <= 0)
            {
                gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();
                gformPanelFooter.getButton4().Click -= ClickShowPrevUnits;
                gformPanelFooter.getButton4().AddClickEventHandler(ClickShowNextUnits);
                MD.NextUnit = 0;
            }
            MD.showNextUnits();
        }

        /// <summary>
        /// Moves MD.NextLanguage back two page lengths before MD.showNextLanguages redraws from
        /// that index. For example, 12 with 4 per page becomes 4. At or below 0 it clamps to 0 and
        /// hides the back button.
        /// </summary>
        protected void ClickShowPrevLanguages(object sender, UIMouseEventArgs e)
        {
            MD.NextLanguage = MD.NextLanguage - (MD.NumberLangPerPage * 2);
            gformPanelFooter.getButton4().Visible = true;
            if (MD.NextLanguage <= 0)
            {
                gformPanelFooter.getButton3().Visible = false;
                MD.NextLanguage = 0;
            }
            MD.showNextLanguages();
        }

        /// <summary>
        /// Same two-page step back as for languages, using MD's area counters.
        /// </summary>
        protected void ClickShowPrevAreas(object sender, UIMouseEventArgs e)
        {
            MD.NextArea = MD.NextArea - (MD.NumberAreasPerPage * 2);
            gformPanelFooter.getButton4().Visible = true;
            if (MD.NextArea <= 0)
            {
                gformPanelFooter.getButton3().Visible = false;
                MD.NextArea = 0;
            }
            MD.showNextAreas();
        }

        /// <summary>
        /// Stores the ascending selection and redraws the procedure list through MD; the
        /// LastNextSort buttons read this selection to choose which toggle to offer next.
        /// </summary>
        protected void ClickSortAZ(object sender, UIMouseEventArgs e)
        {
            Program.Instrument.UserFunction.SetDocSortOrderSelection(true);
            MD.ShowProcListMenu();
        }

        /// <summary>
        /// Stores the opposite selection and redraws the list, so the two handlers together act as
        /// a toggle.
        /// </summary>
        protected void ClickSortZA(object sender, UIMouseEventArgs e)
        {
            Program.Instrument.UserFunction.SetDocSortOrderSelection(false);
            MD.ShowProcListMenu();
        }
    }
}
