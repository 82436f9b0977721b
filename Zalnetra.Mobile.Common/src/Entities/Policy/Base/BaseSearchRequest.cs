/*
 * Abstract base for search requests, holding the free search text.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    public abstract class BaseSearchRequest
    {
        public string SearchText { get; set; }
    }
}
