/*
 * Holds a single postcode string to search on.
 */
namespace Zalnetra.Mobile.Common.Entities.Policy.Requests
{
    public class PostcodeSearchRequest
    {
        public string Postcode { get; set;}
    }
}
