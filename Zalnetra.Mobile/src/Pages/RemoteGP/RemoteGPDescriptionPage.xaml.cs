/*
 * Handles the description view, which holds an editor inside a scroll view. MainContainer is
 * hidden at construction, animated in by AnimationHelper 500 ms after each appearance, and hidden
 * again on disappearing. A focus handler for the editor scrolls the view back to its top.
 */
using System.Threading.Tasks;
using Zalnetra.Mobile.PageModels.RemoteGP;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.RemoteGP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteGPDescriptionPage : BaseContentPage<RemoteGPDescriptionPageModel>
    {
        public RemoteGPDescriptionPage()
        {
            InitializeComponent();

            MainContainer.Opacity = 0;
        }

        /// <summary>
        /// When the editor gains focus, the scroll view scrolls with animation to its origin (x 0,
        /// y 0), so the top of the content is in view while typing.
        /// </summary>
        async void EditorCtrl_OnEditorFocused(object sender, FocusEventArgs e)
        {
            await ScrollViewCtrl.ScrollToAsync(0, 0, true);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await Task.Delay(500);

            await AnimationHelper.AppearingAnimation(MainContainer);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MainContainer.Opacity = 0;
        }
    }
}
