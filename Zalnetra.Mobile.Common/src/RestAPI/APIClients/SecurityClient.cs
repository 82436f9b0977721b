/*
 * Each method wraps one action of the service. It serialises its argument, or a small request
 * object built from a single value, to JSON with Newtonsoft.Json, and sends it through
 * BaseRestClient. It returns the ServiceStatusMessage as it is, so a failure arrives as DidSucceed
 * false rather than as an exception. GetAccessToken is the only method that unwraps the reply.
 * LoadTwoFactorAuthentication, SaveTwoFactorAuthentication, ChangePassword, ChangeUsername,
 * Logout, UploadPushNotificationToken and UploadAccessToken keep the default true, so the token
 * manager may refresh the token before they are sent.
 */
using Newtonsoft.Json;
using Zalnetra.Mobile.Common.Entities.Credentials;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Entities.Security.Response;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.APIClients
{
    /// <summary>
    /// Client for the "security" service: sign-in, tokens, two-factor codes, registration and
    /// credentials. Calls made before or while a token is obtained pass false, so the token
    /// manager hands over what it holds without fetching a new token.
    /// </summary>
    public class SecurityClient : BaseRestClient, ISecurityClient
    {
        /// <summary>
        /// Every action resolves to {session url}/security/{action}, and because this is a session
        /// client a bearer token is attached whenever the token manager returns one.
        /// </summary>
        public SecurityClient() : base("security") { }

        /// <summary>
        /// Exchanges the stored refresh token for an access token; null when there is none.
        /// </summary>
        public async Task<string> GetAccessToken()
        {
            // The refresh token is read from ApplicationContext at call time, so a newly stored
            // one is used by the very next call.
            var content  = new AccessTokenRequest { RefreshToken = ApplicationContext.AppRefreshToken };
            var response = await MakePostRequestReturnObject<AccessTokenResponse>("getAccessToken", JsonConvert.SerializeObject(content), false);
            // Entity is null after any failure: a non-success status, a network error or a missing
            // session. So every failure, like a success whose body deserialises to null, yields
            // null.
            return response.Entity?.Token;
        }

        public async Task<ServiceStatusMessage<RegisterResponse>> Register(RegisterCredentials credentials)
        {
            return await MakePostRequestReturnObject<RegisterResponse>("register", JsonConvert.SerializeObject(credentials), false);
        }

        public async Task<ServiceStatusMessage> Logout()
        {
            // Posts an empty JSON object; the reply is read only as raw text into Content, with no
            // Entity.
            return await MakePostRequest("logout", "{}");
        }

        public async Task<ServiceStatusMessage<List<TwoFactorPinOptions>>> LoadLoginTwoFactPinOptions()
        {
            // Lists the sign-in two-factor options with false, unlike LoadTwoFactorAuthentication
            // below, which keeps the default and may refresh the token.
            return await MakeGetRequestReturnObject<List<TwoFactorPinOptions>>("loadLoginTwoFactPinOptions", false);
        }

        public async Task<ServiceStatusMessage<TwoFactorAuthDto>> LoadTwoFactorAuthentication()
        {
            return await MakeGetRequestReturnObject<TwoFactorAuthDto>("loadTwoFactorAuthentication");
        }

        public async Task<ServiceStatusMessage<List<RegistrationPinOptionsDto>>> LoadRegistrationSendOptions()
        {
            return await MakeGetRequestReturnObject<List<RegistrationPinOptionsDto>>("loadRegistrationSendOptions", false);
        }

        public async Task<ServiceStatusMessage<LoginResponse>> Login(UserCredentials credentials)
        {
            return await MakePostRequestReturnObject<LoginResponse>("login", JsonConvert.SerializeObject(credentials), false);
        }

        public async Task<ServiceStatusMessage<LoginResponse>> LoginTwoFactor(string pin)
        {
            // The pin goes in a LoginTwoFactorRequest, so the body is a JSON object with a Pin
            // property and not a bare string.
            var content = new LoginTwoFactorRequest { Pin = pin };
            return await MakePostRequestReturnObject<LoginResponse>("loginTwoFactor", JsonConvert.SerializeObject(content), false);
        }

        public async Task<ServiceStatusMessage<LoginResponse>> LoginPinOrBiometric(LoginPinOrBiometricRequest pinOrBiometricRequest)
        {
            return await MakePostRequestReturnObject<LoginResponse>("loginPinOrBiometric", JsonConvert.SerializeObject(pinOrBiometricRequest), false);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SendLoginTwoFactorPin(int pinOptionId)
        {
            // Sends only the chosen option's id, as PinOptionId.
            var content = new LoginTwoFactorPinRequest { PinOptionId = pinOptionId };
            return await MakePostRequestReturnObject<PendingChangeDto>("sendLoginTwoFactorPin", JsonConvert.SerializeObject(content), false);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> SaveTwoFactorAuthentication(bool twoFactorAuthentification)
        {
            // Reuses TwoFactorAuthDto, the type LoadTwoFactorAuthentication returns, as the
            // request body, so the setting is sent back in the shape it was read in.
            var content = new TwoFactorAuthDto { TwoFactorAuthentication = twoFactorAuthentification };
            return await MakePostRequestReturnObject<PendingChangeDto>("saveTwoFactorAuthentication", JsonConvert.SerializeObject(content));
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> ChangePassword(ChangePasswordRequest content)
        {
            return await MakePostRequestReturnObject<PendingChangeDto>("changePassword", JsonConvert.SerializeObject(content));
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> ChangeUsername(string username)
        {
            var content = new ChangeUsernameRequest { Username = username };
            // CheckUsername also sends a body holding a single username but passes false; this
            // change keeps the default and may refresh the token.
            return await MakePostRequestReturnObject<PendingChangeDto>("changeUsername", JsonConvert.SerializeObject(content));
        }

        public async Task<ServiceStatusMessage<LoginResponse>> ChangeTemporaryPassword(ChangeTempPasswordRequest content)
        {
            // Returns a LoginResponse like Login, LoginTwoFactor and LoginPinOrBiometric, and
            // passes false as they do.
            return await MakePostRequestReturnObject<LoginResponse>("changeTemporaryPassword", JsonConvert.SerializeObject(content), false);
        }

        public async Task<ServiceStatusMessage<TokenResponse>> RegistrationDpa(RegistrationDpaRequest content)
        {
            return await MakePostRequestReturnObject<TokenResponse>("registrationDpa", JsonConvert.SerializeObject(content), false);
        }

        public async Task<ServiceStatusMessage<TokenResponse>> RegistrationSendCode(RegistrationSendCodeRequest content)
        {
            return await MakePostRequestReturnObject<TokenResponse>("registrationSendCode", JsonConvert.SerializeObject(content), false);
        }

        /// <summary>
        /// Takes the same RegistrationSendCodeRequest as RegistrationSendCode, but answers with a
        /// RegistrationEnterCodeDto instead of a TokenResponse.
        /// </summary>
        public async Task<ServiceStatusMessage<RegistrationEnterCodeDto>> RegistrationSendUsername(RegistrationSendCodeRequest content)
        {
            return await MakePostRequestReturnObject<RegistrationEnterCodeDto>("registrationSendUsername", JsonConvert.SerializeObject(content), false);
        }

        public async Task<ServiceStatusMessage<RegistrationEnterCodeDto>> RegistrationEnterCode(RegistrationEnterCodeRequest content)
        {
            return await MakePostRequestReturnObject<RegistrationEnterCodeDto>("registrationEnterCode", JsonConvert.SerializeObject(content), false);
        }

        public async Task<ServiceStatusMessage<TokenResponse>> RegistrationCredentials(RegistrationCredentialsRequest content)
        {
            return await MakePostRequestReturnObject<TokenResponse>("registrationCredentials", JsonConvert.SerializeObject(content), false);
        }

        public async Task<ServiceStatusMessage<PendingChangeDto>> CheckUsername(string username)
        {
            var content = new CheckUsernameRequest { Username = username };
            return await MakePostRequestReturnObject<PendingChangeDto>("checkUsername", JsonConvert.SerializeObject(content), false);
        }

        public async Task<ServiceStatusMessage> UploadPushNotificationToken(UploadPushNotificationRequest content)
        {
            // No entity is read back; only the status fields and the raw Content are filled.
            return await MakePostRequest("uploadPushNotificationToken", JsonConvert.SerializeObject(content));
        }

        public async Task<ServiceStatusMessage<UploadAccessTokenDto>> UploadAccessToken(UploadAccessTokenRequest content)
        {
            return await MakePostRequestReturnObject<UploadAccessTokenDto>("uploadAccessToken", JsonConvert.SerializeObject(content));
        }
    }
}
