namespace Welvirix.MenuDelegates
{
    /// <summary>
    /// What a calibration covers (CalContext.CalType, passed to DLL.AmcSetCalMode).
    /// </summary>
    public enum eCalType
    {
        CAL_FUNCTION_RANGE = 0,
    }
}
