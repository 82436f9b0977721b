/*
 * Tests the REST clients against a local TestServer and the ApplicationContext against the
 * secure-storage stub. Both rest on static state, DeviceHost.DataDirectory and ApplicationContext,
 * so the assembly turns off parallel test runs. The constructor gives each test an empty data
 * folder before any context is loaded.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using MvvmCross;
using Xunit;
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.Common.Entities.Configuration;
using Zalnetra.Mobile.Common.RestAPI.APIClientManager;
using Zalnetra.Mobile.Common.RestAPI.APIClients;
using Zalnetra.Mobile.Common.RestAPI.Interfaces;
using Zalnetra.Mobile.Common.RestAPI.Mocks;
using Zalnetra.Stubs;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalnetra.Mobile.Tests
{
    /// <summary>
    /// The REST base class and the secure-storage context that every job rests on.
    /// </summary>
    public class CommonTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh folder;
        /// SecureStorage keeps its JSON file there, so stored values cannot leak from one test into
        /// the next.
        /// </summary>
        public CommonTests()
        {
            DeviceHost.DataDirectory = Path.Combine(Path.GetTempPath(), "zalnetra-tests-" + Guid.NewGuid().ToString("N"));
            ApplicationContext.Initialize(new ApplicationContextSecureStorageHelper());
        }

        [Fact]
        public async Task Rest_replies_map_to_entity_status_or_exception()
        {
            // The fake server sends token T1 for the token path and one department for loadCallUs;
            // every other path gets 401, so any other call exercises the refused branch.
            Func<string, string, (int, string)> answer = (path, body) =>
                path == "/security/getAccessToken" ? (200, "{\"token\":\"T1\"}")
                : path == "/product/loadCallUs" ? (200, "[{\"department\":\"Claims\",\"phone\":\"0100\"}]")
                : (401, "unauthorised");

            using (var server = new TestServer(answer))
            {
                ApplicationContext.AppRefreshToken = "R1";
                Mvx.IoCProvider.RegisterSingleton<ISecurityClient>(new SecurityClient());
                Mvx.IoCProvider.RegisterSingleton<IAccessTokenManager>(new MockAccessTokenManager());
                SessionConfiguration.SetSessionUrl(new SessionConfigModel { Url = server.Url, ApiKey = "K", Environment = "Test" });
                var client = new ProductClient();

                var found = await client.LoadCallUs(1);
                Assert.True(found.DidSucceed);
                Assert.Equal("200", found.StatusCode);
                Assert.Equal("0100", found.Entity[0].Phone);
                // Checks that the token fetched from /security/getAccessToken is the one sent with
                // the product call.
                Assert.Equal("Bearer T1", server.LastAuthorization);

                // This path falls through to 401, so a refusal must come back as DidSucceed false,
                // status "401" and the body in ResponseMessage, not as an exception.
                var refused = await client.LoadProductLitratures(1);
                Assert.False(refused.DidSucceed);
                Assert.Equal("401", refused.StatusCode);
                Assert.Contains("unauthorised", refused.ResponseMessage);

                var bytes = await client.DownloadProductLitrature(null);
                Assert.False(bytes.DidSucceed);
            }

            // The server is disposed and nothing listens on this port, so the connection fails;
            // the client must keep the HttpRequestException in RaisedException instead of throwing
            // it.
            SessionConfiguration.SetSessionUrl(new SessionConfigModel { Url = $"http://127.0.0.1:{TestServer.FreePort()}/", ApiKey = "K" });
            var unreachable = await new ProductClient().LoadCallUs(1);
            Assert.False(unreachable.DidSucceed);
            Assert.IsType<HttpRequestException>(unreachable.RaisedException);
        }

        [Fact]
        public void Context_is_saved_and_loaded_back_and_reset()
        {
            ApplicationContext.UserName = "member1";
            ApplicationContext.Pin = "1234";
            ApplicationContext.CustomerId = 7;
            ApplicationContext.IsTermsAndConditionsAccepted = true;

            // Initialize with a new helper reloads from storage, so these asserts pass only if
            // each setter stored its value; AllowNotifications was never set and still reads true.
            ApplicationContext.Initialize(new ApplicationContextSecureStorageHelper());
            Assert.Equal("member1", ApplicationContext.UserName);
            Assert.Equal("1234", ApplicationContext.Pin);
            Assert.Equal(7, ApplicationContext.CustomerId);
            Assert.True(ApplicationContext.IsTermsAndConditionsAccepted);
            Assert.True(ApplicationContext.AllowNotifications);

            // After the reset and a reload, Pin reads "", the terms flag null, and the user logged
            // out.
            ApplicationContext.ResetContext();
            ApplicationContext.Initialize(new ApplicationContextSecureStorageHelper());
            Assert.Equal("", ApplicationContext.Pin);
            Assert.Null(ApplicationContext.IsTermsAndConditionsAccepted);
            Assert.False(ApplicationContext.IsUserLoggedIn);
        }
    }
}
