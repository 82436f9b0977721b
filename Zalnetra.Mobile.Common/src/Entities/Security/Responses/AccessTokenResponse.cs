/*
 * Response payload whose only field is a token string.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Responses
{
    public class AccessTokenResponse
    {
        public string Token { get; set; }
    }
}
