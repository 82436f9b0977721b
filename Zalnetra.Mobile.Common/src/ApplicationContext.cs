/*
 * Exposes the app's session and login state as static properties that forward to one
 * IApplicationContextHelper store. Initialize sets that store and loads its saved values. Some
 * setters persist at once by calling SaveContext; the rest change only the helper's in-memory
 * fields until SaveContext, FailPin or ResetContext runs. SleepTime, PinRequired and LoginAttempts
 * live only in static memory here and never reach the helper. UserName, Name, Pin, FailPinCount
 * and LastLogin guard against a missing helper, while most other members dereference it unchecked
 * and need Initialize to have run first.
 */
using MvvmCross;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System;
using System.Globalization;

namespace Zalnetra.Mobile.Common
{
    public static class ApplicationContext
    {
        #region Properties

        /// <summary>
        /// Set by Initialize and null until then, which is exactly what WasInitialized reports.
        /// </summary>
        private static IApplicationContextHelper _applicationContextHelper;
        /// <summary>
        /// Backing field for LoginAttempts, held only in memory, so it starts at zero in each
        /// process.
        /// </summary>
        private static int _loginAttempts;

        public static bool WasInitialized => _applicationContextHelper != null;

        /// <summary>
        /// Both the refresh token and the PIN must be non-empty. Reading AppRefreshToken has no
        /// null guard, so this throws before Initialize; check WasInitialized first where that can
        /// happen.
        /// </summary>
        public static bool IsUserLoggedIn =>
          !string.IsNullOrEmpty(AppRefreshToken) && !string.IsNullOrEmpty(Pin);

        public static bool IsAuthorized
        {
            get => _applicationContextHelper.IsAuthorized;
            set => _applicationContextHelper.IsAuthorized = value;
        }
        public static string AppRefreshToken
        {
            get => _applicationContextHelper.ZalnetraToken;
            set
            {
                // A null token is stored as an empty string, so IsUserLoggedIn treats it as logged
                // out, and the change is written to storage at once.
                _applicationContextHelper.ZalnetraToken = value ?? string.Empty;
                SaveContext();
            }
        }
        public static string AccessToken
        {
            // This property is write-only. The value goes to the IAccessTokenManager resolved from
            // the MvvmCross container, not to the helper, together with a time five seconds before
            // the current UTC time; null becomes an empty string.
            set => Mvx.IoCProvider.Resolve<IAccessTokenManager>()
                  .SetAccessToken(DateTime.UtcNow.AddSeconds(-5), value ?? string.Empty);
        }
        public static string PushAppToken
        {
            get => _applicationContextHelper.PushAppToken;
            set => _applicationContextHelper.PushAppToken = value;
        }

        public static string UserName
        {
            get
            {
                // Before Initialize these guarded getters return an empty value instead of
                // throwing, but their setters still need the helper.
                if (_applicationContextHelper is null)
                {
                    return "";
                }
                return _applicationContextHelper.UserName;
            }
            set
            {
                // Persisted immediately, unlike Name and Pin, whose setters only change memory
                // until something calls SaveContext.
                _applicationContextHelper.UserName = value;
                SaveContext();
            }
        }

        public static string Name
        {
            get
            {
                if (_applicationContextHelper is null)
                {
                    return "";
                }
                return _applicationContextHelper.Name;
            }
            set => _applicationContextHelper.Name = value;
        }
        public static string Pin
        {
            get
            {
                if (_applicationContextHelper is null)
                {
                    return "";
                }
                return _applicationContextHelper.Pin;
            }
            set => _applicationContextHelper.Pin = value;
        }

        public static int FailPinCount
        {
            get
            {
                if (_applicationContextHelper is null)
                {
                    return 0;
                }
                return _applicationContextHelper.FailPinCount;
            }
            // FailPin goes through this setter and then saves; any other direct assignment needs
            // its own SaveContext call to be kept.
            set => _applicationContextHelper.FailPinCount = value;
        }
        public static int FailLoginAfterIncorrectPinCount
        {
            // No null guard, so IsAppBlocked, which reads this, also needs Initialize first.
            get => _applicationContextHelper.FailLoginAfterIncorrectPinCount;
            set
            {
                _applicationContextHelper.FailLoginAfterIncorrectPinCount = value;
                SaveContext();
            }
        }

        /// <summary>
        /// Held in the helper as text in Constants.Format.DateTimeWithSeconds with the invariant
        /// culture. Empty text means no value and maps to null, and text in any other shape makes
        /// ParseExact throw FormatException.
        /// </summary>
        public static DateTime? NextAllowedLoginDateTime
        {
            get
            {
                if (string.IsNullOrEmpty(_applicationContextHelper.NextAllowedLoginDateTime))
                    return null;

                return DateTime.ParseExact(
                  _applicationContextHelper.NextAllowedLoginDateTime,
                  Constants.Format.DateTimeWithSeconds,
                  CultureInfo.InvariantCulture);
            }
            set
            {
                if (value.HasValue)
                {
                    // Uses the same format and culture as the getter so the text parses back, and
                    // null clears it to an empty string; nothing is persisted until SaveContext
                    // runs.
                    _applicationContextHelper.NextAllowedLoginDateTime = value.Value.ToString(Constants.Format.DateTimeWithSeconds, CultureInfo.InvariantCulture);
                }
                else
                {
                    _applicationContextHelper.NextAllowedLoginDateTime = string.Empty;
                }
            }
        }
        /// <summary>
        /// Kept only in static memory. ApplicationStatusCalculator compares it with
        /// DateTime.UtcNow, so it has to hold a UTC time.
        /// </summary>
        public static DateTime? SleepTime { get; set; }

        public static int LoginAttempts
        {
            get => _loginAttempts;
            set => _loginAttempts = value;
        }

        /// <summary>
        /// Uses the same text format as NextAllowedLoginDateTime, but returns null before
        /// Initialize instead of throwing.
        /// </summary>
        public static DateTime? LastLogin
        {
            get
            {
                if (_applicationContextHelper is null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(_applicationContextHelper.LastLoginDateTime))
                    return null;

                return DateTime.ParseExact(
                  _applicationContextHelper.LastLoginDateTime,
                  Constants.Format.DateTimeWithSeconds,
                  CultureInfo.InvariantCulture);
            }
            set
            {
                if (value.HasValue)
                {
                    _applicationContextHelper.LastLoginDateTime = value.Value.ToString(Constants.Format.DateTimeWithSeconds, CultureInfo.InvariantCulture);
                }
                else
                {
                    _applicationContextHelper.LastLoginDateTime = string.Empty;
                }
            }
        }
        public static int? CustomerLoginId
        {
            get => _applicationContextHelper.CustomerLoginId;
            set => _applicationContextHelper.CustomerLoginId = value;
        }
        public static int? CustomerId
        {
            get => _applicationContextHelper.CustomerId;
            set => _applicationContextHelper.CustomerId = value;
        }
        public static bool? IsFairProcessingNoticeAccepted
        {
            get => _applicationContextHelper.IsFairProcessingNoticeAccepted;
            set
            {
                _applicationContextHelper.IsFairProcessingNoticeAccepted = value;
                SaveContext();
            }
        }
        public static bool? IsTermsAndConditionsAccepted
        {
            get => _applicationContextHelper.IsTermsAndConditionsAccepted;
            set
            {
                _applicationContextHelper.IsTermsAndConditionsAccepted = value;
                SaveContext();
            }
        }
        public static bool? IsTemporaryPasswordChanged
        {
            get => _applicationContextHelper.IsTemporaryPasswordChanged;
            set
            {
                _applicationContextHelper.IsTemporaryPasswordChanged = value;
                SaveContext();
            }
        }

        /// <summary>
        /// Static-only flag; the helper never stores it.
        /// </summary>
        public static bool PinRequired { get; set; }
        public static int? ContractId
        {
            get => _applicationContextHelper.ContractId;
            set => _applicationContextHelper.ContractId = value;
        }
        public static bool AllowNotifications
        {
            get => _applicationContextHelper.AllowNotifications;
            set => _applicationContextHelper.AllowNotifications = value;
        }
        public static bool? AllowBiometricAuth
        {
            get => _applicationContextHelper.AllowBiometricAuth;
            set => _applicationContextHelper.AllowBiometricAuth = value;
        }

        #endregion Properties

        /// <summary>
        /// With ApplicationContextSecureStorageHelper this removes the stored entries but leaves
        /// the in-memory fields as they are. ResetContext is the call that also blanks the fields.
        /// </summary>
        public static void Clear()
        {
            _applicationContextHelper.Clear();
        }

        /// <summary>
        /// Blocked once three or more logins have failed after incorrect PINs. This uses
        /// MaxFailLoginAfterIncorrectPinCount as the limit.
        /// </summary>
        public static bool IsAppBlocked()
        {
            if (FailLoginAfterIncorrectPinCount < Constants.General.MaxFailLoginAfterIncorrectPinCount)
            {
                return false;
            }
            return true;
        }

        public static void SaveContext()
        {
            _applicationContextHelper.SaveContext();
        }
        public static void SavePushToken()
        {
            _applicationContextHelper.SavePushToken();
        }

        public static void FailPin()
        {
            // The increment goes through the property setter, which does not save, so the explicit
            // SaveContext is what writes the new count.
            FailPinCount++;
            SaveContext();
        }

        public static void ResetContext()
        {
            // Blanks the helper's fields and writes the blanked state. With the secure storage
            // helper, some fields, such as FailLoginAfterIncorrectPinCount, keep their values
            // through this.
            _applicationContextHelper.ResetContext();
        }

        public static void Initialize(IApplicationContextHelper applicationContextHelper)
        {
            // The helper is stored before LoadContext runs, so WasInitialized turns true even if
            // loading fails. A second call replaces the store and loads again.
            _applicationContextHelper = applicationContextHelper;
            _applicationContextHelper.LoadContext();
        }
    }
}
