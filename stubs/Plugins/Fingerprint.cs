// Stands in for Plugin.Fingerprint (CrossFingerprint, IFingerprint, AuthenticationRequestConfiguration,
// FingerprintAuthenticationResult): availability and the user's answer come from the device
// (Zalnetra.Stubs.DeviceHost.FingerprintAvailable / AnswerFingerprint).
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using Zalnetra.Stubs;

namespace Plugin.Fingerprint.Abstractions
{
    /// <summary>
    /// What the fingerprint prompt shows.
    /// </summary>
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }
    }

    /// <summary>
    /// The outcome of a fingerprint prompt.
    /// </summary>
    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
    }

    /// <summary>
    /// The device's fingerprint reader.
    /// </summary>
    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }
}

namespace Plugin.Fingerprint
{
    /// <summary>
    /// Gives the fingerprint reader of the device.
    /// </summary>
    public static class CrossFingerprint
    {
        private static Func<object> _activityResolver;

        public static IFingerprint Current { get; } = new DeviceFingerprint();

        /// <summary>
        /// Sets how the current activity is found; the prompt is shown by the device, so it is only kept.
        /// Typed Func&lt;object&gt; so this platform-neutral assembly needs no Android type.
        /// </summary>
        public static void SetCurrentActivityResolver(Func<object> resolver)
        {
            _activityResolver = resolver;
        }

        private class DeviceFingerprint : IFingerprint
        {
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication)
            {
                return Task.FromResult(DeviceHost.FingerprintAvailable);
            }

            public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
            {
                if (!DeviceHost.FingerprintAvailable)
                {
                    return new FingerprintAuthenticationResult { Authenticated = false };
                }

                var recognised = await DeviceHost.PromptFingerprint(authRequestConfig.Title, authRequestConfig.Reason);
                return new FingerprintAuthenticationResult { Authenticated = recognised };
            }
        }
    }
}
