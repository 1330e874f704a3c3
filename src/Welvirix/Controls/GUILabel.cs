using System.Drawing;
using System.Windows.Forms;

namespace Welvirix.Controls
{
    /// <summary>
    /// Button used on the channel windows.
    /// </summary>
    public class ChannelWindowButton : Welvirix.UI.Controls.GUIButton
    {
	    public ChannelWindowButton()
	    {
            // Always make sure auto size is false otherwise text label captions frig things
            this.AutoSize = false;
            this.IsFocusable = false;
            // Reset can be called later to restore the fixed 65x50 size and the gray and blue
            // backgrounds.
            this.Reset();
	    }
	    
	    public void Reset()
	    {
            this.Size = new System.Drawing.Size(65, 50);
            this.BackgroundImage = NorleVel.WindowIcons.GetButtonGray();
            this.PressedBackground.Image = NorleVel.WindowIcons.GetButtonBlue();
	    }

    }
}
