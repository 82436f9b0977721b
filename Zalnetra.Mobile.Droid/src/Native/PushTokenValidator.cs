/*
 * Identifies this platform as "Android" for push token checks, accepts every device token as
 * valid, and matches platform names without regard to case.
 */
using System;
using System.Threading.Tasks;
using Zalnetra.Mobile.Common.PushNotification.Abstractions;

namespace Zalnetra.Mobile.Droid.Native
{
    public class PushTokenValidator : IPushTokenValidator
    {
        public PushTokenValidator()
        {
        }

        public string Platform => "Android";

        public Task<bool> Validate(string deviceToken)
        {
            return Task.FromResult(true);
        }

        public Task<bool> ValidatePlatform(string platform)
        {
            // A null platform throws here instead of yielding false.
            return Task.FromResult(platform.Equals(this.Platform, StringComparison.OrdinalIgnoreCase));
        }
    }
}
