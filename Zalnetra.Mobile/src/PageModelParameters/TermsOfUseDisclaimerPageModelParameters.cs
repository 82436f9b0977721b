/*
 * Passes a username and password on to a page.
 */
namespace Zalnetra.Mobile.PageModelParameters
{
    public class TermsOfUseDisclaimerPageModelParameters
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
