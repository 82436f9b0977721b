/*
 * Declares an empty page-model type with only a parameterless constructor.
 */
namespace Zalnetra.Mobile.PageModels.Base
{
    public class BaseHomePageModel
    {
        public BaseHomePageModel()
        {
        }

    }
}
