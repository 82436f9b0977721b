/*
 * Disclaimer page that sets minSpacing to 5 and, when its frame is taller than screenHeight,
 * tightens the stack and passes the stack itself, not the frame's content, to the base Resize.
 */
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class TermsOfUseDisclaimerPage : BasePageResize<TermsOfUseDisclaimerPageModel>
    {
        public TermsOfUseDisclaimerPage()
        {
            InitializeComponent();

            minSpacing = 5;
        }

        private void Frame_SizeChanged(object sender, System.EventArgs e)
        {
            if (ctrlFrame.Height > screenHeight)
            {
                ctrlStack.Spacing = minSpacing;
                Resize(ctrlStack, true, false);
            }
        }
    }
}
