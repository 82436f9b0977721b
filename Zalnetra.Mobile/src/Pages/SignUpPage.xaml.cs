/*
 * Sign-up page that watches its frame's size and, when the frame outgrows screenHeight, sets the
 * grid's row spacing to the inherited minSpacing before calling the base Resize.
 */
using Zalnetra.Mobile.Pages.Base;
using Zalnetra.Mobile.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    public partial class SignUpPage : BasePageResize<SignUpPageModel>
    {
        public SignUpPage()
        {
            InitializeComponent();
            ctrlFrame.SizeChanged += CtrlFrame_SizeChanged;
        }

        private void CtrlFrame_SizeChanged(object sender, System.EventArgs e)
        {
            if (ctrlFrame.Height > screenHeight)
            {
                ctrlStack.RowSpacing = minSpacing;

                Resize(ctrlFrame.Content, true, false);
            }
        }
    }
}
