/*
 * Holds the two-factor PIN as a string, so leading zeros are kept.
 */
namespace Zalnetra.Mobile.Common.Entities.Credentials
{
    public class TwoFactorPinCredentials
    {
        public string Pin { get; set; }
    }
}
