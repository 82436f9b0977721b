/*
 * Code-behind for the page bound to SendByMethodPageModel. MvvmCross pushes it with animation and
 * with NoHistory set, and the constructor only loads the compiled XAML.
 */
using System.CodeDom.Compiler;
using MvvmCross.Forms.Presenters.Attributes;
using Zalnetra.Mobile.PageModels.Users;
using Zalnetra.Mobile.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalnetra.Mobile.Pages.Users
{
	[MvxContentPagePresentation(Animated = true, NoHistory = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendByMethodPage : BaseContentPage<SendByMethodPageModel>
	{
		public SendByMethodPage()
		{
			InitializeComponent ();
		}
	}
}
