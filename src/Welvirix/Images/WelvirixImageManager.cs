/*
 * Gives lazy, shared access to one image manager tied to this type. Unload releases it, and the
 * next access creates a new one.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

namespace Welvirix.Images
{
    [DebuggerNonUserCode]
    class WelvirixImageManager
    {
        private static Resco.ImageManager.ImageManager _imageManager;

        internal WelvirixImageManager()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static Resco.ImageManager.ImageManager ImageManager
        {
            get
            {
                if (object.ReferenceEquals(_imageManager, null))
                {
                    // Created on first access only; later calls return the same instance until
                    // Unload.
                    _imageManager = new Resco.ImageManager.ImageManager(typeof(WelvirixImageManager));
                }
                return _imageManager;
            }
        }

        internal static Bitmap GetImage(string name)
        {
            return ImageManager.GetImage(name);
        }

        internal static void Unload()
        {
            if (!object.ReferenceEquals(_imageManager, null))
            {
                // Collects cached images before disposing. Clearing the field afterwards lets the
                // getter rebuild it.
                _imageManager.Collect(true);
                _imageManager.Dispose();
            }
            _imageManager = null;
        }
    }
}
