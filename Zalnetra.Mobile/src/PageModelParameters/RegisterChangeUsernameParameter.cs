/*
 * Passes a page title and a username to a page.
 */
namespace Zalnetra.Mobile.PageModelParameters
{
    public class RegisterChangeUsernameParameter
    {
        public string TitlePage { get; set; }
        public string Username { get; set; }
    }
}
