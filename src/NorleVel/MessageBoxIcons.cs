/*
 * Holds themed message box icon images, loaded lazily from embedded resources through a
 * ResourceImage. SetResourcePath must run before any getter. It drops every cached image and then
 * either creates the ResourceImage or re-points it at the dark or light image prefix, with a .png
 * extension. Each GetX method returns its static field and loads the named bitmap only when that
 * field is null. A theme change therefore takes effect on the next getter call. The public fields
 * can be read directly, but they stay null until the matching getter has run.
 */
using System.Drawing;
using NorleVel.Utilities;


namespace NorleVel
{
    // loads and provides access to messagebox default icon bitmaps
    static public class MessageBoxIcons
    {
        /// <summary>
        /// This field is null until the first SetResourcePath call. Every getter dereferences it,
        /// so calling a getter before that throws a NullReferenceException.
        /// </summary>
        static ResourceImage IconResource;

        static public System.Drawing.Image Asterisk;
        static public System.Drawing.Image Error;
        static public System.Drawing.Image Exclamation;
        static public System.Drawing.Image Hand;
        static public System.Drawing.Image Information;
        static public System.Drawing.Image Question;
        static public System.Drawing.Image Stop;
        static public System.Drawing.Image Wait;
        static public System.Drawing.Image Warning;

        /// <summary>
        /// E_THEME.Dark maps to the dark prefix, and any other theme value falls through to the
        /// light prefix.
        /// </summary>
        static private string GetImagePath(E_THEME eTheme)
        {
            string str;
            if(eTheme == E_THEME.Dark)
            {
                str = "Images.Dark.MessageBoxIcons.";
            }
            else
            {
                str = "Images.Light.MessageBoxIcons.";
            }

            return str;

        }

        /// <summary>
        /// Clear runs first so that no image cached under the old theme is returned after the
        /// switch.
        /// </summary>
        static public void SetResourcePath(E_THEME eTheme)
        {
            Clear();

            string DefaultPath = MessageBoxIcons.GetImagePath(eTheme);

            if (MessageBoxIcons.IconResource == null)
            {
                MessageBoxIcons.IconResource = new ResourceImage(DefaultPath, ".png");
            }
            else
            {
                // After the first call the existing ResourceImage instance is reused and only its
                // base path and extension change.
                MessageBoxIcons.IconResource.ChangeResBase(DefaultPath, ".png");
            }
        }

        // unload all the icons
        static public void Clear()
        {
            // This only drops the references, forcing a reload on the next getter call. The Image
            // objects themselves are not disposed here.
            MessageBoxIcons.Asterisk = null;
            MessageBoxIcons.Error = null;
            MessageBoxIcons.Exclamation = null;
            MessageBoxIcons.Hand = null;
            MessageBoxIcons.Information = null;
            MessageBoxIcons.Question = null;
            MessageBoxIcons.Stop = null;
            MessageBoxIcons.Wait = null;
            MessageBoxIcons.Warning = null;
        }


        /// <summary>
        /// If LoadBitmapResource returns null, the field stays null and the load is tried again on
        /// every later call. The same holds for each getter below.
        /// </summary>
        static public System.Drawing.Image GetAsterisk()
        {
            if (MessageBoxIcons.Asterisk == null)
            {
                MessageBoxIcons.Asterisk = MessageBoxIcons.IconResource.LoadBitmapResource("Asterisk");
            }
            return MessageBoxIcons.Asterisk;
        }

        static public System.Drawing.Image GetError()
        {
            if (MessageBoxIcons.Error == null)
            {
                MessageBoxIcons.Error = MessageBoxIcons.IconResource.LoadBitmapResource("Error");
            }
            return MessageBoxIcons.Error;
        }

        static public System.Drawing.Image GetExclamation()
        {
            if (MessageBoxIcons.Exclamation == null)
            {
                MessageBoxIcons.Exclamation = MessageBoxIcons.IconResource.LoadBitmapResource("Exclamation");
            }
            return MessageBoxIcons.Exclamation;
        }

        /// <summary>
        /// Hand, Stop and Error use separate resource names and separate fields, so each is loaded
        /// and cached on its own.
        /// </summary>
        static public System.Drawing.Image GetHand()
        {
            if (MessageBoxIcons.Hand == null)
            {
                MessageBoxIcons.Hand = MessageBoxIcons.IconResource.LoadBitmapResource("Hand");
            }
            return MessageBoxIcons.Hand;
        }

        static public System.Drawing.Image GetInformation()
        {
            if (MessageBoxIcons.Information == null)
            {
                MessageBoxIcons.Information = MessageBoxIcons.IconResource.LoadBitmapResource("Information");
            }
            return MessageBoxIcons.Information;
        }

        static public System.Drawing.Image GetQuestion()
        {
            if (MessageBoxIcons.Question == null)
            {
                MessageBoxIcons.Question = MessageBoxIcons.IconResource.LoadBitmapResource("Question");
            }
            return MessageBoxIcons.Question;
        }

        static public System.Drawing.Image GetStop()
        {
            if (MessageBoxIcons.Stop == null)
            {
                MessageBoxIcons.Stop = MessageBoxIcons.IconResource.LoadBitmapResource("Stop");
            }
            return MessageBoxIcons.Stop;
        }

        static public System.Drawing.Image GetWait()
        {
            if (MessageBoxIcons.Wait == null)
            {
                MessageBoxIcons.Wait = MessageBoxIcons.IconResource.LoadBitmapResource("Wait");
            }
            return MessageBoxIcons.Wait;
        }

        static public System.Drawing.Image GetWarning()
        {
            if (MessageBoxIcons.Warning == null)
            {
                MessageBoxIcons.Warning = MessageBoxIcons.IconResource.LoadBitmapResource("Warning");
            }
            return MessageBoxIcons.Warning;
        }
    }
}
