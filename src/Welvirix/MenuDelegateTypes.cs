namespace Welvirix
{
    /// <summary>
    /// Action of a menu item when touched.
    /// </summary>
    public delegate void SetDelegate();

    /// <summary>
    /// Action of a menu item when held.
    /// </summary>
    public delegate void HoldDelegate();

    /// <summary>
    /// Current value text of a menu item.
    /// </summary>
    public delegate string GetDelegate();

    /// <summary>
    /// Current value text of a HART menu item (no caller invokes it; shaped like GetDelegate).
    /// </summary>
    public delegate string GetDelegateHart();

    /// <summary>
    /// State of a check box or LED image of a menu item.
    /// </summary>
    public delegate bool StateDelegate();

    /// <summary>
    /// Whether a menu item can be touched.
    /// </summary>
    public delegate bool StatusDelegate();

    /// <summary>
    /// Sets a boolean setting (check box menu items).
    /// </summary>
    public delegate void SetBoolDelegate(bool bState);

    /// <summary>
    /// Sets an integer setting (slider menu items).
    /// </summary>
    public delegate void SetIntDelegate(int iValue);

    /// <summary>
    /// Current integer setting (slider menu items).
    /// </summary>
    public delegate int GetIntDelegate();

    /// <summary>
    /// Sets the string chosen in a pick list or typed in.
    /// </summary>
    public delegate void SetStringDelegate(string sValue);

    /// <summary>
    /// Strings of a pick list or view.
    /// </summary>
    public delegate string[] GetStringArrayDelegate();

    /// <summary>
    /// Strings of a documenting view for the named file.
    /// </summary>
    public delegate string[] GetStringArrayDelegateDoc(string sFilename);

    /// <summary>
    /// Look of a menu button.
    /// </summary>
    public delegate E_MENU_BUTTON_STATE ButtonStateDelegate();

    /// <summary>
    /// Look of a HART menu button (no caller invokes it; shaped like ButtonStateDelegate).
    /// </summary>
    public delegate E_MENU_BUTTON_STATE ButtonStateDelegateHart();

    /// <summary>
    /// Action of a GUIButton when touched or held.
    /// </summary>
    public delegate void GUIButtonDelegate();

    /// <summary>
    /// Asked before a menu navigates Home or Back; false stops the navigation.
    /// </summary>
    public delegate bool MenuContinueDelegate();
}
