/*
 * Collects fixed values shared across the common library in nested classes, plus a few small data
 * holders and two exception types. General supplies the SecureStorage key names that
 * ApplicationContextSecureStorageHelper reads and writes, and the PIN limits that
 * ApplicationContext checks. ConfigurationReader combines ConfigurationKeys and ConfigurationModes
 * into entry names such as SignUpUrl_TEST. Format.DateTimeWithSeconds drives the stored time round
 * trip in ApplicationContext. Const values are copied into calling assemblies when they are
 * compiled, so a change takes effect only after every dependent assembly is rebuilt.
 */
using System;

namespace Zalnetra.Mobile.Common
{
    public class Constants
    {

        /// <summary>
        /// The string values here are SecureStorage key names. Renaming one means values already
        /// stored under the old name are no longer read.
        /// </summary>
        public class General
        {
            /// <summary>
            /// String and string are the same type. This value is the storage key for
            /// ApplicationContext.UserName.
            /// </summary>
            public const String Username = "Username";
            /// <summary>
            /// Not one of the keys the storage helper reads or writes.
            /// </summary>
            public const string ApplicationName = "Zalnetra";
            public const string NameField = "Name";
            public const string IsAuthorized = "IsAuthorized";
            /// <summary>
            /// Stores the refresh token held in ZalnetraToken, which IsUserLoggedIn requires to be
            /// non-empty.
            /// </summary>
            public const string AccountTokenField = "Token";
            public const string PushTokenField = "PushToken";


            public const string PinField = "Pin";
            public const string FailPinCountField = "FailPinCount";
            /// <summary>
            /// The stored key includes the Field suffix, as CustomerIdField and ContractIdField do,
            /// unlike most other keys here.
            /// </summary>
            public const string CustomerLoginIdField = "CustomerLoginIdField";

            public const string FailLoginAfterIncorrectPinCount = "FailLoginAfterIncorrectPinCount";
            public const string NextAllowedLoginDateTime = "NextAllowedLoginDateTime";
            public const string LastLoginDateTime = "LastLoginDateTime";
            /// <summary>
            /// PinDigitsCount, MaxFailPinCount, MaxFailLoginAfterIncorrectPinCount and
            /// MinutesWhileAppBlocked are limits for the PIN flow.
            /// </summary>
            public const int PinDigitsCount = 4;
            public const int MaxFailPinCount = 3;
            /// <summary>
            /// IsAppBlocked compares FailLoginAfterIncorrectPinCount with this value. Counts 0 to 2
            /// leave the app open, and a count of 3 or more blocks it.
            /// </summary>
            public const int MaxFailLoginAfterIncorrectPinCount = 3;
            public const int MinutesWhileAppBlocked = 10;

            /// <summary>
            /// Each prefix includes its trailing colon, and UrlFilePrefix also carries the three
            /// slashes of a local file URL.
            /// </summary>
            public const string UrlPhonePrefix = "tel:";
            public const string UrlHttpPrefix = "http:";
            public const string UrlHttpsPrefix = "https:";
            public const string UrlEmailPrefix = "mailto:";
            public const string UrlFilePrefix = "file:///";

            public const string CustomerIdField = "CustomerIdField";
            public const string ContractIdField = "ContractIdField";

            public const string AllowNotifications = "AllowNotifications";
            public const string AllowBiometricAuth = "AllowBiometricAuth";

            public const string IsFairProcessingAccepted = "IsFairProcessingAccepted";
            /// <summary>
            /// The stored key text differs from the constant name. Changing it would orphan values
            /// already saved under the current key.
            /// </summary>
            public const string IsTermsAndConditionsAccepted = "IsTermaAndConditionsAccepted";
            public const string IsTemporaryPasswordChanged = "IsTemporaryPasswordChanged";

            /// <summary>
            /// A relative path with no leading slash, unlike most ResourceUrls entries.
            /// </summary>
            public const string UrlPdfViewerOnline = "pdfviewer/web/viewer.html";

            public const string ShareFolderName = "pdf_share";

        }
        public class Titles
        {
            public const string FUP = "Forgotten Username and Password";
            public const string FP = "Forgotten Password";
            public const string FU = "Forgotten Username";


        }


        public class ConfigurationKeys
        {
            /// <summary>
            /// The entry the property reads is ExternalApiBaseUrl_&lt;mode&gt;.
            /// </summary>
            public const string ExternalApiBaseUrl = "ExternalApiBaseUrl";
            public const string ForgottenPasswordUrl = "ForgottenPasswordUrl";
            public const string ForgottenUsernameUrl = "ForgottenUsernameUrl";
            public const string SignUpUrl = "SignUpUrl";
            public const string CurrentWebsiteLogonUrl = "CurrentWebsiteLogonUrl";
            public const string HomeSecureAreaUrl = "HomeSecureAreaUrl";
            /// <summary>
            /// The key text is NotFirstRun, without the Setting ending of the property that reads
            /// it.
            /// </summary>
            public const string NotFirstRunSetting = "NotFirstRun";
            /// <summary>
            /// The key text is ZalnetraWebsiteVersionUrl, not ZalnetraWebsiteUrl, so the app
            /// settings entries must use that name plus the mode suffix.
            /// </summary>
            public const string ZalnetraWebsiteUrl = "ZalnetraWebsiteVersionUrl";
            public const string GALLATROPrivacyLink = "GALLATROPrivacyLink";
            public const string GALLATROWebsiteLink = "GALLATROWebsiteLink";
        }

        public enum ConfigurationModes
        {   
            /// <summary>
            /// Member names are used as configuration key suffixes. Renaming one requires renaming
            /// the matching app settings entries.
            /// </summary>
            LIVE, RC, TEST, DEV, DUMMY
        }
        /// <summary>
        /// No explicit values are given, so the members are numbered 0, 1 and 2 in declaration
        /// order. Reordering them changes those numbers.
        /// </summary>
        public enum RemoteGPType
        {
            Tel,
            RequestAppointment,
            MessageGP
        }

        /// <summary>
        /// The values are explicit, so reordering or inserting members does not change them.
        /// </summary>
        public enum BenefitsType
        {
            GeneralDental = 0,
            DentalEmergencies = 39,
            NewBaby = 50,
            NHS_Dental_Treatment = 139
        }

        public static class NotificationType
        {
            public const string MessageSent = "MessageSent";

        }

        public static class NotificationFields
        {
            /// <summary>
            /// These are payload key names. The body text sits under the message key, and the badge
            /// count under badgeNumber.
            /// </summary>
            public const string TitleField = "title";
            public const string BodyField = "message";
            public const string BadgerField = "badgeNumber";
            public const string NotificationTypeField = "notificationType";

        }


        /// <summary>
        /// Most entries are paths beginning with a slash. LogOut, ClaimForm, TermsAndConditions,
        /// ZalnetraClaim and Gateway have none, and ClaimForm and TermsAndConditions contain
        /// spaces.
        /// </summary>
        public static class ResourceUrls
        {
            public const string Echo = "/echo/getdata";
            public const string Login = "/api/token";
            public const string ChangePassword = "/changepassword/changepassword";
            public const string ZalnetraAccess = "/zalnetraaccess/getdata";
            public const string LogError = "/api/logerror";
            public const string LogOut = "logout";
            public const string ClaimForm = "claim form";
            public const string TermsAndConditions = "terms and conditions";
            public const string EmailAttachDownLoad = "/emailattachdownload";
            public const string SendEmail = "/sendemail/sendemail";
            public const string DocumetViewApache = "/document-view";
            public const string ZalnetraClaim = "claim.example/";
            public const string Gateway = "gateway";


        }
        public static class Format
        {
            /// <summary>
            /// The round-trip format for the lockout and last-login times in storage. Changing it
            /// makes already stored values fail ParseExact.
            /// </summary>
            public const string DateTimeWithSeconds = "yyyyMMddHHmmss";
            /// <summary>
            /// Day, month and year are separated by a bar with two spaces on each side.
            /// DateMonthYearFormat uses the same separator without the day.
            /// </summary>
            public const string DateFormat = "dd  |  MM  |  yyyy";
            public const string DateMonthYearFormat = "MM  |  yyyy";
        }

        public static class Security
        {
            public const string ApiKey = "API_KEY";
            public const string ApiKeyValue = "YOUR_API_KEY";
            /// <summary>
            /// Bearer is the standard HTTP scheme name for token authorization. The two grant
            /// values below tell a username-and-password sign-in apart from a token sign-in.
            /// </summary>
            public const string AuthScheme = "Bearer";

            public const string GrantByUserPassword = "user_pass";
            public const string GrantByToken = "token";
        }

        /// <summary>
        /// The first two entries match, word for word, the messages that the two exception classes
        /// at the end pass to their base constructor. Those classes use their own literals, so
        /// changing a message here does not change them.
        /// </summary>
        public static class ExceptionMessages
        {
            public const string CustomerNotFoundExceptionMessage = "Customer Not Found Exception";
            public const string TokenExpiredExceptionMessage = "Token Expired Exception";
           
            public const string GeneralErrorMessage = "We're very sorry that an error has occurred. Please try again or contact us and we'll help resolve this issue";
            public const string TokenExpiredErrorMessage = "Your login details have expired since you last logged in. Please enter your username and password to login";
        }

        public static class ValidationMessage
        {
            public static string POSTCODE_SPACE_MSG = "Please enter a space between the first and second parts of the postcode.";
        }


        public static class LoginActionId
        {
            public const int LoginPinApp = 37;
            public const int LoginBiometricApp = 38;
        }

        /// <summary>
        /// The fake user ids a UI test sets through BaseMockClient.FakeUserIdForUITest; the mock
        /// log-in answers DPA with two-factor sign-in and SU with a plain sign-in.
        /// </summary>
        public static class FakeUserIdForUITest
        {
            public const int DPA = 1;
            public const int SU = 2;
        }

        public static class CashBenefitSteps
        {
            public const string BenefitBrick = "BenefitBrick";
            public const string DentalPrivateVsNhsQuestion = "DentalPrivateVsNhsQuestion";
            public const string ClaimPayment = "ClaimPayment";
            public const string BenefitDetails = "BenefitDetails";
            public const string Information = "Information";
            public const string ImportantInformation = "ImportantInformation";
            public const string Confirmation = "Confirmation";
            public const string Declaration = "Declaration";
            public const string Rules = "Rules";

        }


    }

    /// <summary>
    /// A plain data holder with no validation, and nothing here checks that NewPassword equals
    /// ConfirmNewPassword.
    /// </summary>
    public class ChangePasswordCredentials
    {
        public int? CustomerLoginId { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
    }

    public class ClaimUrlContext
    {
        public string AppTokenCode { get; set; }
        public bool SubmitAnotherClaim { get; set; }
    }

    public class UserCredentials
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Holds the two parts of an HTTP Authorization value, such as the Bearer scheme from
    /// Security.AuthScheme and its token parameter.
    /// </summary>
    public class AuthenticationHeader
    {
        public string Scheme { get; set; }
        public string Parameter { get; set; }
    }
    public class HttpHeader
    {
        public String Name { get; set; }
        public String Value { get; set; }
    }

    /// <summary>
    /// Only a parameterless constructor exists, so this is always thrown with the fixed message and
    /// no inner exception.
    /// </summary>
    public class CustomerNotFoundException : Exception
    {
        public CustomerNotFoundException() : base("Customer Not Found Exception") { }
    }

    public class TokenExpiredException : Exception
    {
        public TokenExpiredException() : base("Token Expired Exception") { }
    }
}
