using Resco.UIElements;
using NorleVel.Utilities;
using Welvirix.UI.Panels;

namespace Welvirix.UI.Forms
{
    /// <summary>
    /// The help screen that Program hands out: a caption and the help image of a context, with Back and Home.
    /// </summary>
    public class GFormHelp : GForm
    {
        private GPanelCaption caption;
        private UIImage helpImage;
        private int m_iContext;

        /// <summary>
        /// Shows the help image of a context (Images.Help.Help&lt;context&gt;).
        /// </summary>
        public void ShowHelp(int iContext)
        {
            m_iContext = iContext;
            refreshBackground();
        }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            caption = new GPanelCaption(this);
            caption.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 272, 70);
            helpImage = new UIImage();
            helpImage.Layout = new ElementLayout(HAlignment.Left, VAlignment.Top, 0, 70, 0, 0, 272, 340);
            UIPanel body = new UIPanel();
            body.Children.Add(caption);
            body.Children.Add(helpImage);
            gformPanelFooter.Location = new System.Drawing.Point(0, 414);
            body.Children.Add(gformPanelFooter);
            gformGridPanel.Children.Add(body, 0, ROW_GFORM_BODY);
        }

        public override void refreshBackground()
        {
            base.refreshBackground();
            if (caption != null)
            {
                caption.setCaption(DInstrument.Translate("ID_HELP"));
                helpImage.Image = new ResourceImage("Images.Help.", ".png").LoadBitmapResource("Help" + m_iContext);
            }
        }
    }
}
