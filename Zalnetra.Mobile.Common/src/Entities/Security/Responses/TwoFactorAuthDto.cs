/*
 * Response payload whose only field says whether two-factor authentication is on.
 */
namespace Zalnetra.Mobile.Common.Entities.Security.Responses
{
    public class TwoFactorAuthDto
    {
        public bool TwoFactorAuthentication { get; set; }
    }
}
