/*
 * Declares authentication, two-factor, registration and account-change calls. GetAccessToken alone
 * returns a bare string, and all other calls wrap their results in ServiceStatusMessage. Three
 * login routes, by credentials, by two-factor pin and by pin-or-biometric request, share
 * LoginResponse, which ChangeTemporaryPassword also returns. The Registration-prefixed steps
 * return TokenResponse or RegistrationEnterCodeDto depending on the step.
 */
using Zalnetra.Mobile.Common.Entities.Credentials;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Entities.Security.Response;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalnetra.Mobile.Common.RestAPI.Interfaces
{
    public interface ISecurityClient
    {
        Task<string> GetAccessToken();

        /// <summary>
        /// Returns RegisterResponse, which differs from the TokenResponse of the
        /// Registration-prefixed calls below.
        /// </summary>
        Task<ServiceStatusMessage<RegisterResponse>> Register(RegisterCredentials credentials);

        Task<ServiceStatusMessage> Logout();

        Task<ServiceStatusMessage<List<TwoFactorPinOptions>>> LoadLoginTwoFactPinOptions();

        Task<ServiceStatusMessage<TwoFactorAuthDto>> LoadTwoFactorAuthentication();

        Task<ServiceStatusMessage<List<RegistrationPinOptionsDto>>> LoadRegistrationSendOptions();

        Task<ServiceStatusMessage<LoginResponse>> Login(UserCredentials credentials);

        /// <summary>
        /// Takes only the pin string; no user identity is passed.
        /// </summary>
        Task<ServiceStatusMessage<LoginResponse>> LoginTwoFactor(string pin);

        Task<ServiceStatusMessage<LoginResponse>> LoginPinOrBiometric(LoginPinOrBiometricRequest pinOrBiometricRequest);

        Task<ServiceStatusMessage<PendingChangeDto>> SendLoginTwoFactorPin(int pinOptionId);

        Task<ServiceStatusMessage<PendingChangeDto>> SaveTwoFactorAuthentication(bool twoFactorAuthentification);

        Task<ServiceStatusMessage<PendingChangeDto>> ChangePassword(ChangePasswordRequest content);

        Task<ServiceStatusMessage<PendingChangeDto>> ChangeUsername(string username);

        Task<ServiceStatusMessage<LoginResponse>> ChangeTemporaryPassword(ChangeTempPasswordRequest content);

        Task<ServiceStatusMessage<TokenResponse>> RegistrationDpa(RegistrationDpaRequest content);

        Task<ServiceStatusMessage<TokenResponse>> RegistrationSendCode(RegistrationSendCodeRequest content);

        /// <summary>
        /// Takes the same RegistrationSendCodeRequest as RegistrationSendCode but returns a
        /// RegistrationEnterCodeDto instead of a TokenResponse.
        /// </summary>
        Task<ServiceStatusMessage<RegistrationEnterCodeDto>> RegistrationSendUsername(RegistrationSendCodeRequest content);

        Task<ServiceStatusMessage<RegistrationEnterCodeDto>> RegistrationEnterCode(RegistrationEnterCodeRequest content);

        Task<ServiceStatusMessage<TokenResponse>> RegistrationCredentials(RegistrationCredentialsRequest content);

        /// <summary>
        /// Returns a PendingChangeDto, the same type that ChangeUsername returns for the same
        /// string input.
        /// </summary>
        Task<ServiceStatusMessage<PendingChangeDto>> CheckUsername(string username);

        Task<ServiceStatusMessage> UploadPushNotificationToken(UploadPushNotificationRequest content);

        Task<ServiceStatusMessage<UploadAccessTokenDto>> UploadAccessToken(UploadAccessTokenRequest content);
    }
}
