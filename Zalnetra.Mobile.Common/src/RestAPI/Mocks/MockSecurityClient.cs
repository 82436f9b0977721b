/*
 * Stands in for the security REST client by answering every ISecurityClient call with fixed data
 * built in memory. Most methods follow one path. A JSON literal is turned into the response type
 * through the inherited Deserialize, and some methods add a ?? fallback object. The result is
 * wrapped in a ServiceStatusMessage with DidSucceed set to true and handed back through an
 * already-completed task. Login is the only method whose reply varies, picking its payload from
 * the inherited FakeUserIdForUITest value, and no method here writes any state, so calls can come
 * in any order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalnetra.Mobile.Common.Entities.Policy.Response;
using Zalnetra.Mobile.Common.Entities.Security.Requests;
using Zalnetra.Mobile.Common.Entities.Security.Response;
using Zalnetra.Mobile.Common.Entities.Security.Responses;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;

namespace Zalnetra.Mobile.Common.RestAPI.Mocks
{
    /// <summary>
    /// Every method ignores its request arguments; replies depend only on the literals below and,
    /// for Login, on FakeUserIdForUITest.
    /// </summary>
    public class MockSecurityClient : BaseMockClient, ISecurityClient
    {
        public Task<ServiceStatusMessage<PendingChangeDto>> ChangePassword(ChangePasswordRequest content)
        {
            var json = @"
            {
                ""success"": true
            }";

            // The ?? fallback takes effect only if Deserialize returns null; it carries the same
            // Success value as the literal, so callers see the same outcome either way.
            var response = Deserialize<PendingChangeDto>(json) ?? new PendingChangeDto { Success = true };

            var result = new ServiceStatusMessage<PendingChangeDto> { DidSucceed = true, Entity = response };

            // SetResult on a fresh TaskCompletionSource gives a task that is already complete, so
            // an await on it continues at once, just as Task.FromResult would.
            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<LoginResponse>> ChangeTemporaryPassword(ChangeTempPasswordRequest content)
        {
            var json = @"
            {
                ""status"": 1,
                ""refreshToken"": ""RefreshToken"",
                ""token"": ""Token""
            }";

            // The fallback mirrors the literal: status 1 with the same RefreshToken and Token
            // strings, so a null from Deserialize does not change what callers receive.
            var response = Deserialize<LoginResponse>(json) ?? new LoginResponse { Status = 1, RefreshToken = "RefreshToken", Token = "Token" };

            var result = new ServiceStatusMessage<LoginResponse> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<LoginResponse>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        /// <summary>
        /// The username is ignored; the reply is the same success payload and fallback as
        /// ChangePassword.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> ChangeUsername(string username)
        {
            var json = @"
            {
                ""success"": true
            }";

            var response = Deserialize<PendingChangeDto>(json) ?? new PendingChangeDto { Success = true };

            var result = new ServiceStatusMessage<PendingChangeDto> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        /// <summary>
        /// Any username is reported as accepted, because the argument is never read.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> CheckUsername(string username)
        {
            var json = @"
            {
                ""success"": true
            }";

            var response = Deserialize<PendingChangeDto>(json) ?? new PendingChangeDto { Success = true };

            var result = new ServiceStatusMessage<PendingChangeDto> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }
        /// <summary>
        /// An AccessTokenRequest is built only to read back its RefreshToken, so every call returns
        /// the string "1". With nothing awaited inside the async method, the returned task is
        /// already finished.
        /// </summary>
        public async Task<string> GetAccessToken()
        {
            var request = new AccessTokenRequest
            {
                RefreshToken = "1"
            };
            return request.RefreshToken;
        }        

        public Task<ServiceStatusMessage<List<TwoFactorPinOptions>>> LoadLoginTwoFactPinOptions()
        {
            // Three options with ids 1, 2 and 3; the masked text values are used exactly as
            // written.
            var json = @"
            [
              {
                ""pinOptionId"": 1,
                ""text"": ""********123""
              },
              {
                ""pinOptionId"": 2,
                ""text"": ""********123""
              },
              {
                ""pinOptionId"": 3,
                ""text"": ""*****************@member.example""
              }
            ]
            ";

            // There is no ?? fallback here, so if Deserialize returns null the entity is null
            // while DidSucceed stays true.
            var response = Deserialize<List<TwoFactorPinOptions>>(json);

            var result = new ServiceStatusMessage<List<TwoFactorPinOptions>> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<TwoFactorPinOptions>>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<List<RegistrationPinOptionsDto>>> LoadRegistrationSendOptions()
        {
            // Same shape as the login pin options, but the id key is sendOptionId and the list is
            // read as RegistrationPinOptionsDto.
            var json = @"
            [
              {
                ""sendOptionId"": 1,
                ""text"": ""********123""
              },
              {
                ""sendOptionId"": 2,
                ""text"": ""********123""
              },
              {
                ""sendOptionId"": 3,
                ""text"": ""*****************@member.example""
              }
            ]
            ";

            var response = Deserialize<List<RegistrationPinOptionsDto>>(json);

            var result = new ServiceStatusMessage<List<RegistrationPinOptionsDto>> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<List<RegistrationPinOptionsDto>>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<TwoFactorAuthDto>> LoadTwoFactorAuthentication()
        {
            // Two-factor authentication is always reported as off. SaveTwoFactorAuthentication
            // stores nothing, so this flag still reads false after a save.
            var json = @"
            {
              ""twoFactorAuthentication"": false
            }
            ";

            var response = Deserialize<TwoFactorAuthDto>(json);


            var result = new ServiceStatusMessage<TwoFactorAuthDto> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<TwoFactorAuthDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<LoginResponse>> Login(UserCredentials credentials)
        {
            string json = string.Empty;

            // Only the DPA and SU fake user ids pick a payload. DPA gets status 2 and SU status 1,
            // both with the same test tokens. Any other value leaves json as set above.
            if (FakeUserIdForUITest == Constants.FakeUserIdForUITest.DPA)
            {
                json = @"
            {
              ""status"": 2,
              ""message"": null,
              ""refreshToken"": ""TEST_REFRESH_TOKEN"",
              ""token"": ""TEST_ACCESS_TOKEN""
            }
            ";
            }
            else if (FakeUserIdForUITest == Constants.FakeUserIdForUITest.SU)
            {
                json = @"
            {
              ""status"": 1,
              ""message"": null,
              ""refreshToken"": ""TEST_REFRESH_TOKEN"",
              ""token"": ""TEST_ACCESS_TOKEN""
            }
            ";
            }

            // Without a ?? fallback, the entity for an unmatched user id is whatever Deserialize
            // returns for that input, yet DidSucceed is still true.
            var response = Deserialize<LoginResponse>(json);

            var result = new ServiceStatusMessage<LoginResponse> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<LoginResponse>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<LoginResponse>> LoginPinOrBiometric(LoginPinOrBiometricRequest pinOrBiometricRequest)
        {
            // Returns status 22 with a null token and no refreshToken key, whatever the request
            // holds; there is no fallback if Deserialize returns null.
            var json = @"
            {
              ""status"": 22,
              ""token"": null
            }";

            var response = Deserialize<LoginResponse>(json);

            var result = new ServiceStatusMessage<LoginResponse> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<LoginResponse>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<LoginResponse>> LoginTwoFactor(string pin)
        {
            // Same payload and fallback as ChangeTemporaryPassword: status 1 with the literal
            // tokens, whatever pin is passed.
            var json = @"
            {
                ""status"": 1,
                ""refreshToken"": ""RefreshToken"",
                ""token"": ""Token""
            }";

            var response = Deserialize<LoginResponse>(json) ?? new LoginResponse { Status = 1, RefreshToken = "RefreshToken", Token = "Token" };

            var result = new ServiceStatusMessage<LoginResponse> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<LoginResponse>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage> Logout()
        {
            var json = @"
            {                
              ""success"": true,
              ""status"": 0,
              ""message"": ""string""
            }";

            // The logout payload is read as a LoginResponse. The fallback is an empty instance,
            // not one mirroring the literal's values.
            var response = Deserialize<LoginResponse>(json) ?? new LoginResponse();


            var result = new ServiceStatusMessage<LoginResponse> { DidSucceed = true, Entity = response };

            // The task is typed on the non-generic ServiceStatusMessage, and SetResult accepts the
            // generic result only because ServiceStatusMessage<LoginResponse> derives from it. A
            // caller needs a cast to reach the entity.
            var tcs = new TaskCompletionSource<ServiceStatusMessage>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<RegisterResponse>> Register(Entities.Credentials.RegisterCredentials credentials)
        {
            var json = @"
            {                
              ""success"": true,
              ""status"": 0,
              ""message"": ""string""
            }";

            // Uses the same literal as Logout, read here as a RegisterResponse, with an empty
            // RegisterResponse as the fallback.
            var response = Deserialize<RegisterResponse>(json) ?? new RegisterResponse();


            var result = new ServiceStatusMessage<RegisterResponse> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<RegisterResponse>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<TokenResponse>> RegistrationCredentials(RegistrationCredentialsRequest content)
        {
            var json = @"
            {
                ""message"": ""Successfully saved""
            }";

            // The fallback carries the same Message as the literal, so the text is identical
            // whichever path supplies the object.
            var response = Deserialize<TokenResponse>(json) ?? new TokenResponse { Message = "Successfully saved" };

            var result = new ServiceStatusMessage<TokenResponse> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<TokenResponse>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<TokenResponse>> RegistrationDpa(RegistrationDpaRequest content)
        {
            var json = @"
            {
                ""token"": ""Successfully saved""
            }";

            // Unlike RegistrationCredentials, the fallback here is an empty TokenResponse and does
            // not carry the literal's token value.
            var response = Deserialize<TokenResponse>(json) ?? new TokenResponse();

            var result = new ServiceStatusMessage<TokenResponse> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<TokenResponse>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<RegistrationEnterCodeDto>> RegistrationEnterCode(RegistrationEnterCodeRequest content)
        {
            // Supplies a masked destination, a pin length of 6 and pin option 1; the empty
            // fallback would drop all three values.
            var json = @"
            {
                ""maskedNumberOrEmail"": ""********123"",
                ""pinLength"": 6,
                ""pinOptions"": 1
            }";

            var response = Deserialize<RegistrationEnterCodeDto>(json) ?? new RegistrationEnterCodeDto();

            var result = new ServiceStatusMessage<RegistrationEnterCodeDto> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<RegistrationEnterCodeDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<TokenResponse>> RegistrationSendCode(RegistrationSendCodeRequest content)
        {
            var json = @"
            {
                ""token"": ""Successfully saved""
            }";

            var response = Deserialize<TokenResponse>(json) ?? new TokenResponse();


            var result = new ServiceStatusMessage<TokenResponse> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<TokenResponse>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<RegistrationEnterCodeDto>> RegistrationSendUsername(RegistrationSendCodeRequest content)
        {
            // Takes the same request type as RegistrationSendCode but replies with a
            // RegistrationEnterCodeDto, falling back to an empty one.
            var json = @"
            {
                ""pinydasdasd"": ""Successfully saved""
            }";

            var response = Deserialize<RegistrationEnterCodeDto>(json) ?? new RegistrationEnterCodeDto();

            var result = new ServiceStatusMessage<RegistrationEnterCodeDto> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<RegistrationEnterCodeDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        /// <summary>
        /// The flag passed in is not stored, so LoadTwoFactorAuthentication keeps returning false
        /// whatever is saved here.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SaveTwoFactorAuthentication(bool twoFactorAuthentification)
        {
            var json = @"
            {
                ""success"": true
            }";

            var response = Deserialize<PendingChangeDto>(json) ?? new PendingChangeDto();

            var result = new ServiceStatusMessage<PendingChangeDto> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        /// <summary>
        /// pinOptionId is not checked against the ids 1 to 3 offered by LoadLoginTwoFactPinOptions;
        /// any value, including 0 or a negative number, gets the success reply.
        /// </summary>
        public Task<ServiceStatusMessage<PendingChangeDto>> SendLoginTwoFactorPin(int pinOptionId)
        {
            var json = @"
            {
                ""success"": true
            }";

            var response = Deserialize<PendingChangeDto>(json) ?? new PendingChangeDto();

            var result = new ServiceStatusMessage<PendingChangeDto> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<PendingChangeDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage<UploadAccessTokenDto>> UploadAccessToken(UploadAccessTokenRequest content)
        {

            var json = @"
            {                
              ""success"": true
            }";
            // The reply is a success payload read as UploadAccessTokenDto, with an empty instance
            // as the fallback.
            var response = Deserialize<UploadAccessTokenDto>(json) ?? new UploadAccessTokenDto();


            var result = new ServiceStatusMessage<UploadAccessTokenDto> { DidSucceed = true, Entity = response };

            var tcs = new TaskCompletionSource<ServiceStatusMessage<UploadAccessTokenDto>>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        public Task<ServiceStatusMessage> UploadPushNotificationToken(UploadPushNotificationRequest content)
        {
            // The only method with no payload: a bare success status with no entity, matching the
            // non-generic ServiceStatusMessage in its signature.
            ServiceStatusMessage result = new ServiceStatusMessage { DidSucceed = true };

            var tcs = new TaskCompletionSource<ServiceStatusMessage>();
            tcs.SetResult(result);

            return tcs.Task;
        }


    }
}
