/*
 * Base request holding only the website registration entry id.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Requests.Base
{
    public class BaseRegistrationRequest
    {
        public int WebsiteRegistrationEntryId{get;set;}
    }
}
