/*
 * Code-behind that tightens the layout when its frame grows taller than the screen height kept by
 * the resizing base page.
 */
using Zalnetra.Mobile.PageModels;
using Zalnetra.Mobile.Pages.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages
{
    public partial class RegisterConfirmationPage : BasePageResize<RegisterConfirmationPageModel>
    {
        public RegisterConfirmationPage()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, because ctrlFrame exists only once the XAML is
            // loaded.
            ctrlFrame.SizeChanged += CtrlFrame_SizeChanged;
        }

        private void CtrlFrame_SizeChanged(object sender, EventArgs e)
        {
            // A frame that fits is left alone; an overflowing one gets the base's minimum spacing
            // and its content passed to Resize.
            if (ctrlFrame.Height > Zalnetra.Mobile.Pages.Base.BasePageResize<Zalnetra.Mobile.PageModels.RegisterConfirmationPageModel>.screenHeight)
            {
                ctrlStack.Spacing = minSpacing;
                Resize(ctrlFrame.Content);
            }
        }
    }

}
