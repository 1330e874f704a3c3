/*
 * A menu item that shows a procedure overview picture and reports a procedure filename when
 * clicked. SetMenuItemDocOverview stores three delegates and asks the array delegate for names
 * right away. It loads the first name as a PNG under Images.Help into a fixed-size image.
 * SetCaption and the click handler share the static sProcFilename, so every instance passes the
 * last caption set by any instance to SetValueDelegate.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using NorleVel.Utilities;
using Resco.UIElements;

namespace Welvirix.UI.Panels
{
    //***************************************************************
    // Class: GPanelMenuItemDocImage
    // Description: Menu item showing a procedure overview image
    //***************************************************************
    public class GPanelMenuItemDocImage : GPanelMenuItemList
    {
        private IContainer components;
        /// <summary>
        /// Static and shared by all instances, so a later SetCaption on any item changes what this
        /// item sends on click.
        /// </summary>
        static string sProcFilename;
        private string sImageName;
        /// <summary>
        /// Also static, and replaced on every SetMenuItemDocOverview call.
        /// </summary>
        static ResourceImage IconResource;
        public SetStringDelegate SetValueDelegate = null;
        public GetDelegate GetValueDelegate = null;
        public GetStringArrayDelegate GetArrayDelegate = null;

        private List<Image> imageList = new List<Image>();
        private List<string> stringList = new List<string>();

        //---------------------------------------
        // GPanelMenuItemDocImage constructor
        //---------------------------------------
        public GPanelMenuItemDocImage(Welvirix.UI.Forms.GFormMenu parentMenu)
            : base(parentMenu)
        {
            InitializeComponent();
        }

        // Main handler
        public override void GPanelMenuItem_Click(object sender, UIMouseEventArgs e)
        {
            if (SetValueDelegate != null)
            {
                // The delegate runs before the base click handling, so its value is already set
                // when the base handler acts.
                SetValueDelegate(sProcFilename);
            }
            base.GPanelMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Set the members to page overview image
        /// </summary>
        /// <param name="sfunction"></param>
        /// <param name="gfunction"></param>
        /// <param name="afunction"></param>
        public void SetMenuItemDocOverview(SetStringDelegate sfunction, GetDelegate gfunction, GetStringArrayDelegate afunction)
        {
            GetValueDelegate = gfunction;
            SetValueDelegate = sfunction;
            GetArrayDelegate = afunction;
            // The array delegate is called immediately and must return at least one element,
            // because element 0 names the image. Later changes to its result do not refresh the
            // picture.
            string[] array = afunction();
            string _imageName = string.Empty;

            UIPanel panel = new UIPanel();
            int docHeightTop = 40;
            _imageName = "Images.Help.";
            IconResource = new ResourceImage(_imageName, ".png");
            UIImage pageOverview = new UIImage();
            pageOverview.ImageSizeMode = ImageSizeMode.FitOutside;
            pageOverview.Image = IconResource.LoadBitmapResource(array[0]);
            // The size and the 40-pixel top offset are fixed values, not derived from the panel's
            // size.
            pageOverview.Size = new Size(255, 246);
            pageOverview.Location = new Point(3, docHeightTop);
            panel.Children.Add(pageOverview);
            base.Children.Add(panel);
            SetTransparentBackground();
        }

        public void setValue(string value)
        {
            if (SetValueDelegate != null)
            {
                SetValueDelegate(value);
            }
        }

        public override void resetLanguage()
        {
        }

        public void SetCaption(string filename)
        {
            sProcFilename = filename;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        public void setOptionViewMenuItem(GetStringArrayDelegate ofunction)
        {
            // Only replaces the stored array delegate. The image that is already loaded stays as
            // it is.
            GetArrayDelegate = ofunction;
        }
        #endregion  
    }  
} 
