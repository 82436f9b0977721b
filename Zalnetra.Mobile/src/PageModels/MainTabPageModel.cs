/*
 * Declares a class with no state or behaviour beyond an empty constructor.
 */
namespace Zalnetra.Mobile.PageModels
{
	public class MainTabPageModel
	{
		public MainTabPageModel()
		{
		}
	}
}
