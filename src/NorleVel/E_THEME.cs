namespace NorleVel
{
    /// <summary>
    /// Colour theme of the user interface; the name is the image resource folder.
    /// </summary>
    public enum E_THEME
    {
        Dark = 0,
        Light
    }
}
