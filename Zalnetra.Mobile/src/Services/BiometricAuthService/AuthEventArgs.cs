/*
 * Carries a title, a message and negative-button text as three settable strings.
 */
namespace Zalnetra.Mobile.Services.BiometricAuthService
{
    public partial class AuthEventArgs
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string NegativeButtonText { get; set; }
    }
}
