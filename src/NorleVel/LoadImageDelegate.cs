using System.Drawing;

namespace NorleVel
{
    /// <summary>
    /// Loads the image of a menu item (the icon classes' Get* methods).
    /// </summary>
    public delegate Image LoadImageDelegate();
}
