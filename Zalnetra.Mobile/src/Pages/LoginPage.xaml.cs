/*
 * Login page that waits for its frame to be laid out and, if the frame is taller than the screen,
 * tightens the stack spacing and hands the frame's content to the resize base.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class LoginPage : BasePageResize<LoginPageModel>
    {
        public LoginPage()
        {
            InitializeComponent();
            minSpacing = 3;
            ctrlFrame.SizeChanged += CtrlFrame_SizeChanged;
        }

        private void CtrlFrame_SizeChanged(object sender, System.EventArgs e)
        {
            // Size changes fire repeatedly, but this acts only while the frame exceeds
            // screenHeight; otherwise the layout is left alone.
            if (ctrlFrame.Height > screenHeight)
            {
                ctrlStack.Spacing = minSpacing;

                Resize(ctrlFrame.Content, true, false);
            }
        }
    }
}
