namespace NorleVel.Utilities
{
    using System.Reflection;
    using System.Drawing;

    /// <summary>
    /// This class will handle loading of images stored on the device.
    /// </summary>

    public class ResourceImage
    {
        private string m_ResBase;
        private string m_ResFileExt;
        private Assembly m_Assembly;

        /// <summary>
        /// The constructor will condition all images to be displayed on the screen
        /// </summary>
        /// <param name="resBase"> Base resource name string</param>
        /// <param name="ext">       Bitmap file extension </param>
        public ResourceImage(string resBase, string ext)
        {
            m_ResBase = resBase;
            m_ResFileExt = ext;
            m_Assembly = Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Change the base resource and extension without 
        /// rebuilding the ResourceImage object
        /// </summary>
        public void ChangeResBase(string resBase, string ext)
        {
            // Only the name parts change. The assembly captured in the constructor is kept.
            m_ResBase = resBase;
            m_ResFileExt = ext;
        }
        /// <summary>
        /// Returns the image in bitmap format
        /// </summary>
        /// <param name="strRes"> Name of the image</param>
        public Image LoadBitmapResource(string strRes)
        {
            System.Drawing.Image rImageLoaded;
            // The lookup name is the base and strRes joined with no separator, so "img_" and "ok"
            // ask for "img_ok". Any separator must already end the base.
            rImageLoaded = Welvirix.Images.WelvirixImageManager.GetImage(m_ResBase + strRes);
            return rImageLoaded;
            


        }
    }

}
