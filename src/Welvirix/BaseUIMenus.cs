/*
 * Describes the entries of touch menus as plain data objects. GridOption is one grid tile and
 * ListOption one list row; each carries a caption, an optional icon, the delegates to call on
 * touch, hold, update or state queries, the menu to open next and a help context. The ListOption
 * subclasses add delegates for particular row kinds: checkbox, slider, string-array view,
 * segmented buttons and document rows. Every Clone builds its copy by calling a constructor with
 * the current field values, so the copy shares its delegate instances with the original.
 * MenuItemEventArgs carries a target menu and a delegate for a chosen item.
 */
using System;
using System.Windows.Forms;
using Resco.Controls.OutlookControls;
using System.Drawing;

namespace Welvirix
{
    /// <summary>
    /// Pairs the menu to go to with the delegate to run when an item is chosen.
    /// </summary>
    public class MenuItemEventArgs : EventArgs
    {
        public E_MENU_ID NextMenu;
        public SetDelegate Function;
    }

    /// <summary>
    /// One tile of a grid menu, with its icon, caption, touch, hold and state delegates, next menu
    /// and help context.
    /// </summary>
    public class GridOption : ICloneable
    {
        public Image Icon;
        public string Caption;
        public SetDelegate TouchFunction;
        public HoldDelegate HoldFunction;
        public StateDelegate StateFunction;
        public E_MENU_ID NextMenu;
        public Help.E_HELP_CONTEXT HelpContext;
        /// <summary>
        /// Kept so a copy carries the loader as well as the Icon already loaded from it.
        /// </summary>
        public NorleVel.LoadImageDelegate theImageFunc;

        public GridOption(NorleVel.LoadImageDelegate imagefunc, string caption,
            SetDelegate tfunction, HoldDelegate hfunction, StateDelegate sfunction,
            E_MENU_ID eNextMenu, Help.E_HELP_CONTEXT eHelpContext)
        {
            theImageFunc = imagefunc;
            // The loader is called once, here; a null loader leaves Icon null.
            Icon = (imagefunc != null) ? imagefunc() : null;
            Caption = caption;
            TouchFunction = tfunction;
            HoldFunction = hfunction;
            StateFunction = sfunction;
            NextMenu = eNextMenu;
            HelpContext = eHelpContext;
        }

        /// <summary>
        /// Takes an already loaded image and leaves theImageFunc null; the ref passes a reference,
        /// so the Image object is shared, not copied.
        /// </summary>
        public GridOption(ref Image image, string caption,
            SetDelegate tfunction, HoldDelegate hfunction, StateDelegate sfunction,
            E_MENU_ID eNextMenu, Help.E_HELP_CONTEXT eHelpContext)
        {
            Icon = image;
            Caption = caption;
            TouchFunction = tfunction;
            HoldFunction = hfunction;
            StateFunction = sfunction;
            NextMenu = eNextMenu;
            HelpContext = eHelpContext;
        }

        /// <summary>
        /// Short form with no hold delegate and an optional state delegate at the end.
        /// </summary>
        public GridOption(NorleVel.LoadImageDelegate imagefunc, string caption, SetDelegate tfunction,
            E_MENU_ID eNextMenu, Help.E_HELP_CONTEXT eHelpContext, StateDelegate sfunction = null)
            : this(imagefunc, caption, tfunction, null, sfunction, eNextMenu, eHelpContext)
        { }

        /// <summary>
        /// Builds the copy through the image constructor, so it shares the same Icon object and
        /// delegates. It then sets theImageFunc, which that constructor does not take.
        /// </summary>
        public virtual object Clone()
        {
            GridOption gridOption = new GridOption(ref Icon, Caption,
                TouchFunction, HoldFunction, StateFunction,
                NextMenu, HelpContext);
            gridOption.theImageFunc = theImageFunc;
            return gridOption;
        }
    }

    /// <summary>
    /// One row of a list menu. Besides the tile fields, it has an update delegate in plain or Hart
    /// form with its refresh interval, a button mode, a status delegate, and a button state with
    /// its delegate.
    /// </summary>
    public class ListOption : ICloneable
    {
        public Image Icon;
        public string Caption;
        
        public GetDelegate UpdateFunction;
        public GetDelegateHart UpdateFunctionHart;
        
        public SetDelegate TouchFunction;
        public HoldDelegate HoldFunction;
        /// <summary>
        /// Set from the iUpdateTimeout argument; the short constructors without one pass 0.
        /// </summary>
        public int UpdateTimeInterval;
        public E_MENU_ID NextMenu;
        public Help.E_HELP_CONTEXT HelpContext;
        public E_BUTTON_MODE ButtonMode;
        
        //Prelocate GC Lock
        public StatusDelegate StatusFunction;//ptr to status function
        public E_MENU_BUTTON_STATE m_eButtonState;
        public ButtonStateDelegate ButtonStateFunction;
        public ButtonStateDelegateHart ButtonStateFunctionHart;

        /// <summary>
        /// Full form for a plain update delegate; UpdateFunctionHart and ButtonStateFunctionHart
        /// stay null.
        /// </summary>
        public ListOption(NorleVel.LoadImageDelegate ImageFunc, string caption,
            SetDelegate tfunction, HoldDelegate hfunction, GetDelegate gfunction,
            E_MENU_ID eNextMenu, E_BUTTON_MODE eButtonMode, int iUpdateTimeout, StatusDelegate StatFunc,E_MENU_BUTTON_STATE eButtonState,
            ButtonStateDelegate ButtStatFunc, Help.E_HELP_CONTEXT eHelpContext)
        {
            Icon = (ImageFunc != null) ? ImageFunc() : null;
            Caption = caption;
            TouchFunction = tfunction;
            HoldFunction = hfunction;
            UpdateFunction = gfunction;
            NextMenu = eNextMenu;
            UpdateTimeInterval = iUpdateTimeout;
            ButtonMode = eButtonMode;
            //Prelocate GC LOCK
            StatusFunction = StatFunc;
            m_eButtonState = eButtonState;
            ButtonStateFunction = ButtStatFunc;
            HelpContext = eHelpContext;
        }

        /// <summary>
        /// Hart form: UpdateFunction is set to null and gfunctionHart goes to UpdateFunctionHart.
        /// The gfunction argument is not stored, and ButtonStateFunctionHart stays null.
        /// </summary>
        public ListOption(NorleVel.LoadImageDelegate ImageFunc, string caption,
           SetDelegate tfunction, HoldDelegate hfunction, GetDelegate gfunction, GetDelegateHart gfunctionHart,
           E_MENU_ID eNextMenu, E_BUTTON_MODE eButtonMode, int iUpdateTimeout, StatusDelegate StatFunc, E_MENU_BUTTON_STATE eButtonState,
           ButtonStateDelegate ButtStatFunc, Help.E_HELP_CONTEXT eHelpContext)
        {
            Icon = (ImageFunc != null) ? ImageFunc() : null;
            Caption = caption;
            TouchFunction = tfunction;
            HoldFunction = hfunction;
            UpdateFunction = null;
            UpdateFunctionHart = gfunctionHart;
            NextMenu = eNextMenu;
            UpdateTimeInterval = iUpdateTimeout;
            ButtonMode = eButtonMode;
            //Prelocate GC LOCK
            StatusFunction = StatFunc;
            m_eButtonState = eButtonState;
            ButtonStateFunction = ButtStatFunc;
            HelpContext = eHelpContext;
        }

        /// <summary>
        /// Same as the previous Hart form, but also stores the Hart button state delegate.
        /// </summary>
        public ListOption(NorleVel.LoadImageDelegate ImageFunc, string caption,
          SetDelegate tfunction, HoldDelegate hfunction, GetDelegate gfunction, GetDelegateHart gfunctionHart,
          E_MENU_ID eNextMenu, E_BUTTON_MODE eButtonMode, int iUpdateTimeout, StatusDelegate StatFunc, E_MENU_BUTTON_STATE eButtonState,
          ButtonStateDelegate ButtStatFunc, ButtonStateDelegateHart ButtStatFuncHart, Help.E_HELP_CONTEXT eHelpContext)
        {
            Icon = (ImageFunc != null) ? ImageFunc() : null;
            Caption = caption;
            TouchFunction = tfunction;
            HoldFunction = hfunction;
            UpdateFunction = null;
            UpdateFunctionHart = gfunctionHart;
            NextMenu = eNextMenu;
            UpdateTimeInterval = iUpdateTimeout;
            ButtonMode = eButtonMode;
            //Prelocate GC LOCK
            StatusFunction = StatFunc;
            m_eButtonState = eButtonState;
            ButtonStateFunction = ButtStatFunc;
            ButtonStateFunctionHart = ButtStatFuncHart;
            HelpContext = eHelpContext;
        }

        /// <summary>
        /// Same as the first full form but takes an already loaded image and stores its reference
        /// as it is; Clone uses this constructor.
        /// </summary>
        public ListOption(ref Image icon, string caption,
            SetDelegate tfunction, HoldDelegate hfunction, GetDelegate gfunction,
            E_MENU_ID eNextMenu, E_BUTTON_MODE eButtonMode, int iUpdateTimeout, StatusDelegate StatFunc,
            E_MENU_BUTTON_STATE eButtonState, ButtonStateDelegate ButtStatFunc, Help.E_HELP_CONTEXT eHelpContext)
        {
            Icon = icon;
            Caption = caption;
            TouchFunction = tfunction;
            HoldFunction = hfunction;
            UpdateFunction = gfunction;
            NextMenu = eNextMenu;
            UpdateTimeInterval = iUpdateTimeout;
            ButtonMode = eButtonMode;
            //Prelocate GC LOCK
            StatusFunction = StatFunc;
            m_eButtonState = eButtonState;
            ButtonStateFunction = ButtStatFunc;
            HelpContext = eHelpContext;
        }

        /// <summary>
        /// These short forms chain to a full form with Enabled mode, NORMAL button state and no
        /// help context. Unless given, they also pass no status delegate, no button state delegate
        /// and no image.
        /// </summary>
        public ListOption(NorleVel.LoadImageDelegate ImageFunc, string caption, SetDelegate tfunction,
            HoldDelegate hfunction, GetDelegate gfunction, E_MENU_ID eNextMenu, int iUpdateTimeout)
            : this(ImageFunc, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, iUpdateTimeout, null,E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        { }

        public ListOption(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, E_MENU_ID eNextMenu, int iUpdateTimeout)
            : this(null, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, iUpdateTimeout, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        { }

        /// <summary>
        /// Takes no interval, so UpdateTimeInterval is 0.
        /// </summary>
        public ListOption(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, E_MENU_ID eNextMenu)
            : this(null, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        { }

        public ListOption(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, E_MENU_ID eNextMenu, E_BUTTON_MODE eButtonMode)
            : this(null, caption, tfunction, hfunction, gfunction, eNextMenu, eButtonMode, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        { }

        public ListOption(NorleVel.LoadImageDelegate ImageFunc, string caption,
            SetDelegate tfunction, HoldDelegate hfunction, GetDelegate gfunction,
            E_MENU_ID eNextMenu, int iUpdateTimeout, E_BUTTON_MODE eButtonMode)
            : this(ImageFunc, caption, tfunction, hfunction, gfunction, eNextMenu, eButtonMode, iUpdateTimeout, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        { }
        public ListOption(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, E_MENU_ID eNextMenu, int iUpdateTimeout,
            StatusDelegate StatFunc, ButtonStateDelegate ButtStatFunc)
            : this(null, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, iUpdateTimeout, StatFunc, E_MENU_BUTTON_STATE.NORMAL, ButtStatFunc, Help.E_HELP_CONTEXT.None)
        { }
        public ListOption(NorleVel.LoadImageDelegate ImageFunc, string caption, SetDelegate tfunction,
            HoldDelegate hfunction, GetDelegate gfunction, E_MENU_ID eNextMenu, int iUpdateTimeout,
            StatusDelegate StatFunc)
            : this(ImageFunc, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, iUpdateTimeout, StatFunc, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        { }
        /// <summary>
        /// Most compact form, with no hold delegate. By default it has no update delegate,
        /// NO_MENU_NEXT as the next menu and an interval of 0.
        /// </summary>
        public ListOption(String caption, SetDelegate tfunction, GetDelegate gfunction = null, E_MENU_ID eNextMenu = E_MENU_ID.NO_MENU_NEXT,
            int iUpdateTimeout = 0, StatusDelegate StatFunc = null, ButtonStateDelegate ButtStatFunc = null)
            : this(caption, tfunction, null, gfunction, eNextMenu, iUpdateTimeout, StatFunc, ButtStatFunc)
        { }

        /// <summary>
        /// Copies the fields by passing them to the image constructor, then sets the two Hart
        /// delegates that constructor does not take; the Icon object and the delegates are shared
        /// with the original.
        /// </summary>
        public virtual object Clone()
        {
            ListOption listOption = new ListOption(ref Icon, Caption,
                TouchFunction, HoldFunction, UpdateFunction, NextMenu, ButtonMode, UpdateTimeInterval, StatusFunction, m_eButtonState, ButtonStateFunction, HelpContext);
            listOption.UpdateFunctionHart = UpdateFunctionHart;
            listOption.ButtonStateFunctionHart = ButtonStateFunctionHart;
            return listOption;
        }
    }

    /// <summary>
    /// List row with a checkbox whose state is read through GetCheckBoxStateFunction and set
    /// through SetCheckBoxStateFunction.
    /// </summary>
    public class ListOptionCheckbox : ListOption
    {
        public StateDelegate GetCheckBoxStateFunction;
        public SetBoolDelegate SetCheckBoxStateFunction;

        /// <summary>
        /// Uses no image, Enabled mode, an interval of 0 and no help context; the next overload
        /// differs only in taking the interval.
        /// </summary>
        public ListOptionCheckbox(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, StateDelegate getboolfunction , SetBoolDelegate setboolfunction, E_MENU_ID eNextMenu)
            : base(null, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetCheckBoxStateFunction = getboolfunction;
            SetCheckBoxStateFunction = setboolfunction;
        }

		public ListOptionCheckbox(String caption, SetDelegate tfunction, HoldDelegate hfunction,
			GetDelegate gfunction, StateDelegate getboolfunction, SetBoolDelegate setboolfunction, E_MENU_ID eNextMenu,int interval )
            : base(null, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled,interval , null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
		{
			GetCheckBoxStateFunction = getboolfunction;
			SetCheckBoxStateFunction = setboolfunction;
		}

        /// <summary>
        /// The next menu defaults to NO_MENU_NEXT.
        /// </summary>
        public ListOptionCheckbox(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, StateDelegate getboolfunction, SetBoolDelegate setboolfunction)
            : this(caption, tfunction, hfunction, gfunction, getboolfunction, setboolfunction, E_MENU_ID.NO_MENU_NEXT)
        { }

        /// <summary>
        /// The copy is rebuilt through the interval constructor, so caption, delegates, next menu
        /// and interval carry over. Icon, ButtonMode, StatusFunction and HelpContext take that
        /// constructor's fixed values, not this instance's.
        /// </summary>
        public override object Clone()
        {
            ListOptionCheckbox listOption = new ListOptionCheckbox(Caption,
                TouchFunction, HoldFunction, UpdateFunction,GetCheckBoxStateFunction, SetCheckBoxStateFunction, NextMenu, UpdateTimeInterval);
            return listOption;
        }
    }

    /// <summary>
    /// List row holding an integer through ValueChangedSetDelegate and ValueGetDelegate, plus
    /// checkbox state delegates.
    /// </summary>
    public class ListOptionSlider : ListOption
    {
        public StateDelegate GetCheckBoxStateFunction;
        public SetBoolDelegate SetCheckBoxStateFunction;

        public SetIntDelegate ValueChangedSetDelegate;
        public GetIntDelegate ValueGetDelegate;

        /// <summary>
        /// Passes null to the base for the touch and update delegates, because the integer
        /// delegates take their place.
        /// </summary>
        public ListOptionSlider(String caption, SetIntDelegate sfunction, HoldDelegate hfunction, GetIntDelegate gfunction,
            StateDelegate getboolfunction, SetBoolDelegate setboolfunction, E_MENU_ID eNextMenu)
            : base(null, caption, null, hfunction, null, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            ValueChangedSetDelegate = sfunction;
            ValueGetDelegate = gfunction;
            GetCheckBoxStateFunction = getboolfunction;
            SetCheckBoxStateFunction = setboolfunction;
        }

        /// <summary>
        /// Uses the same constructor, so the clone's UpdateTimeInterval is 0.
        /// </summary>
        public override object Clone()
        {
            ListOptionSlider listOption = new ListOptionSlider(Caption,
                ValueChangedSetDelegate, HoldFunction, ValueGetDelegate, GetCheckBoxStateFunction, SetCheckBoxStateFunction, NextMenu);
            return listOption;
        }
    }

    /// <summary>
    /// List row whose choices come as a string array from OptionsFunction.
    /// </summary>
    public class ListOptionView : ListOption
    {
        public GetStringArrayDelegate OptionsFunction;

        public ListOptionView(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, tfunction, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            OptionsFunction = ofunction;
        }

        /// <summary>
        /// OptionsFunction may be left null, and the next menu defaults to NO_MENU_NEXT.
        /// </summary>
        public ListOptionView(String caption, SetDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction = null)
            : this(caption, tfunction, hfunction, gfunction, ofunction, E_MENU_ID.NO_MENU_NEXT)
        { }

        public override object Clone()
        {
            ListOptionView listOption = new ListOptionView(Caption,
                TouchFunction, HoldFunction, UpdateFunction, OptionsFunction, NextMenu);
            return listOption;
        }

    }
    /// <summary>
    /// List row whose options come from GetArrayDelegate. It has the string setter setStrDelegate
    /// in place of the base TouchFunction, which is passed as null.
    /// </summary>
    public class ListOptionSegmentedButtons : ListOption
    {
        public GetStringArrayDelegate GetArrayDelegate;
        public SetStringDelegate setStrDelegate;

        public ListOptionSegmentedButtons(String caption, SetStringDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, null, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetArrayDelegate = ofunction;
            setStrDelegate = tfunction;
        }

        public override object Clone()
        {
            ListOptionSegmentedButtons listOption = new ListOptionSegmentedButtons(Caption,
                setStrDelegate, HoldFunction, UpdateFunction, GetArrayDelegate, NextMenu);
            return listOption;
        }

    }
    /// <summary>
    /// Document row whose array delegate is of the GetStringArrayDelegateDoc type.
    /// </summary>
    public class ListOptionDocResults : ListOption
    {
        public GetStringArrayDelegateDoc GetArrayDelegate;
        public SetStringDelegate setStrDelegate;
        public string sFilename;

        public ListOptionDocResults(String caption, SetStringDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegateDoc ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, null, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetArrayDelegate = ofunction;
            setStrDelegate = tfunction;
            // sFilename starts as the caption. Clone passes Caption, so a copy has the caption
            // again in sFilename even if this instance changed it.
            sFilename=caption;
        }

        public override object Clone()
        {
            ListOptionDocResults listOption = new ListOptionDocResults(Caption,
                setStrDelegate, HoldFunction, UpdateFunction, GetArrayDelegate, NextMenu);
            return listOption;
        }

    }
    /// <summary>
    /// Same layout as ListOptionDocResults, but with a GetStringArrayDelegate, and sFilename also
    /// starts as the caption.
    /// </summary>
    public class ListOptionDocImage : ListOption
    {
        public GetStringArrayDelegate GetArrayDelegate;
        public SetStringDelegate setStrDelegate;
        public string sFilename;

        public ListOptionDocImage(String caption, SetStringDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, null, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetArrayDelegate = ofunction;
            setStrDelegate = tfunction;
            sFilename = caption;
        }

        public override object Clone()
        {
            ListOptionDocImage listOption = new ListOptionDocImage(Caption,
                setStrDelegate, HoldFunction, UpdateFunction, GetArrayDelegate, NextMenu);
            return listOption;
        }

    }

    /// <summary>
    /// Same fields as ListOptionDocImage; the constructor also assigns UpdateFunction from
    /// gfunction.
    /// </summary>
    public class ListOptionDocTestWithDivider : ListOption
    {
        public GetStringArrayDelegate GetArrayDelegate;
        public SetStringDelegate setStrDelegate;
        public string sFilename;

        public ListOptionDocTestWithDivider(String caption, SetStringDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, null, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetArrayDelegate = ofunction;
            setStrDelegate = tfunction;
            sFilename = caption;
            UpdateFunction = gfunction;
        }

        public override object Clone()
        {
            ListOptionDocTestWithDivider listOption = new ListOptionDocTestWithDivider(Caption,
                setStrDelegate, HoldFunction, UpdateFunction, GetArrayDelegate, NextMenu);
            return listOption;
        }

    }
    /// <summary>
    /// Same fields and constructor shape as ListOptionDocImage.
    /// </summary>
    public class ListOptionDocSwitchTest : ListOption
    {
        public GetStringArrayDelegate GetArrayDelegate;
        public SetStringDelegate setStrDelegate;
        public string sFilename;

        public ListOptionDocSwitchTest(String caption, SetStringDelegate tfunction, HoldDelegate hfunction,
            GetDelegate gfunction, GetStringArrayDelegate ofunction, E_MENU_ID eNextMenu)
            : base(null, caption, null, hfunction, gfunction, eNextMenu, E_BUTTON_MODE.Enabled, 0, null, E_MENU_BUTTON_STATE.NORMAL, null, Help.E_HELP_CONTEXT.None)
        {
            GetArrayDelegate = ofunction;
            setStrDelegate = tfunction;
            sFilename = caption;
        }

        /// <summary>
        /// Rebuilt from Caption and the stored delegates, so sFilename in the copy is the caption.
        /// </summary>
        public override object Clone()
        {
            ListOptionDocSwitchTest listOption = new ListOptionDocSwitchTest(Caption,
                setStrDelegate, HoldFunction, UpdateFunction, GetArrayDelegate, NextMenu);
            return listOption;
        }

    }

}
