/*
 * Two thin subclasses of Resco UI elements that each set one default when constructed: labels have
 * auto-size turned off and images are centred.
 */
using Resco.UIElements;
using Resco.Rendering;
using System.Windows.Forms;
using Resco.Drawing;
using Welvirix.Controls;

namespace Welvirix.Controls
{
    public class GUILabel : UILabel
    {
        public GUILabel()
        {            
            base.AutoSize = false;
         }
    }
    public class GUIImage : UIImage
    {
        public GUIImage()
        {
            base.ImageSizeMode = ImageSizeMode.Centered;

        }
    }
}
