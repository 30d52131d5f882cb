// How AuthService reads a token response, the JWT's claims (perm, imp_perm, scp) and its expiry.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Api.Authentication.Sdk;
using Api.Common.Sdk;
using Api.MISADEX.Sdk;
using Xunit;

namespace TalmeLix.Tests.Sdk
{
    /// <summary>
    /// Tokens are built locally with chosen claims and expiry, and HTTP goes to a FakeHandler, so
    /// every request AuthService sends can be checked in its log.
    /// </summary>
    public class AuthServiceTests
    {
        /// <summary>
        /// No signing credentials are given, so the token is unsigned, and these tests rely only on
        /// its claims and exp.
        /// </summary>
        private static string Jwt(DateTime expires, params (string Type, string Value)[] claims) =>
            new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: claims.Select(c => new Claim(c.Type, c.Value)), expires: expires));

        /// <summary>
        /// It lies far in the future so these tokens never count as expired, and it is in whole UTC
        /// seconds because a JWT exp keeps no fractions, so AccessTokenExpiry compares exactly.
        /// </summary>
        private static readonly DateTime Later = new DateTime(2099, 1, 2, 3, 4, 5, DateTimeKind.Utc);

        [Fact]
        public async Task LoginStoresTokensAndReadsPermissionsAndExpiry()
        {
            // One perm claim holds two comma-separated permissions and another holds one, and
            // Permissions splits and joins them in claim order.
            var access = Jwt(Later, ("perm", "shipments.read,invoices.read"), ("perm", "inventories.read"), ("scp", "impersonate"), ("uid", "u-42"));
            var handler = new FakeHandler(_ => FakeHandler.Json($"{{\"access_token\":\"{access}\",\"refresh_token\":\"r1\",\"token_type\":\"Bearer\"}}"));
            var auth = new AuthService(new HttpClient(handler));
            auth.Init("http://login.test", "srv", "cid", "secret");

            Assert.True(await auth.LoginAsync("user", "pw"));

            // The client id and secret from Init go as Basic authorization, the user's name and
            // password as form fields, and the server name srv sits in the token path.
            Assert.StartsWith("POST /oauth2/srv/v1/token [Basic Y2lkOnNlY3JldA==] grant_type=password&username=user&password=pw", handler.Log.Single());
            Assert.Equal((access, "r1", Later), (auth.AccessToken, auth.RefreshToken, auth.AccessTokenExpiry));
            Assert.Equal(new[] { "shipments.read", "invoices.read", "inventories.read" }, auth.Permissions);
            // HasPermissions ignores case and needs every name given, so one missing name makes it
            // false.
            Assert.True(auth.HasPermissions("Invoices.Read", "inventories.read"));
            Assert.False(auth.HasPermissions("documents.read"));
            Assert.True(auth.HasScope("impersonate"));
            Assert.Equal("u-42", auth.ExtractUserID(access));
        }

        [Fact]
        public void ImpersonationTokenSwapsPermissionsUntilCleared()
        {
            var auth = new AuthService(new HttpClient(new FakeHandler(_ => null)));
            // The fifth argument is an impersonation token, and while it is set its imp_perm
            // claims replace the access token's perm claims.
            auth.SetUser("user", "pw", Jwt(Later, ("perm", "shipments.read")), "r1", Jwt(Later, ("imp_perm", "invoices.read")));
            Assert.Equal(new[] { "invoices.read" }, auth.Permissions);
            Assert.Equal(Later, auth.ImpersonateTokenExpiry);

            // Calling SetUser again without that token drops the impersonation and brings back the
            // access token's permissions.
            auth.SetUser("user", "pw", auth.AccessToken, "r1");
            Assert.Equal(new[] { "shipments.read" }, auth.Permissions);
        }

        private static readonly string Fresh = Jwt(Later, ("perm", "invoices.read"));

        /// <summary>
        /// GETs invoice 7 holding the stored token, where the login host renews any token to Fresh
        /// and the API accepts only Fresh; gives the service and what was sent.
        /// </summary>
        private static async Task<(AuthService Auth, List<string> Log)> GetInvoiceHoldingAsync(string stored)
        {
            // Token requests under /oauth2 always get Fresh with refresh token r2, and any other
            // request gets 200 only when Fresh is the bearer, 401 otherwise.
            var handler = new FakeHandler(r => r.RequestUri.AbsolutePath.StartsWith("/oauth2")
                ? FakeHandler.Json($"{{\"access_token\":\"{Fresh}\",\"refresh_token\":\"r2\"}}")
                : FakeHandler.Json("{}", r.Headers.Authorization?.Parameter == Fresh ? HttpStatusCode.OK : HttpStatusCode.Unauthorized));
            var auth = new AuthService(new HttpClient(handler));
            auth.Init("http://login.test", "srv", "cid", "secret");
            auth.SetUser("user", "pw", stored, "r1");
            // BaseClient keeps its base URL in static state shared with the other tests.
            BaseClient.Init("http://api.test/");

            Assert.NotNull(await new InvoicesClient(new HttpClient(handler)).GetInvoiceAsync(auth.WithBearerTokenAsync, CancellationToken.None, 7));
            return (auth, handler.Log);
        }

        [Fact]
        public async Task ExpiredAccessTokenIsRefreshedBeforeTheBearerCall()
        {
            // The stored token expired a minute ago, so it is renewed with refresh token r1 before
            // the GET, two requests are logged, and r2 replaces r1.
            var (auth, log) = await GetInvoiceHoldingAsync(Jwt(DateTime.UtcNow.AddMinutes(-1), ("perm", "old")));

            Assert.Equal(2, log.Count);
            Assert.EndsWith("grant_type=refresh_token&refresh_token=r1", log[0]);
            Assert.Equal($"GET /v1/invoices/7 [Bearer {Fresh}]", log[1]);
            Assert.Equal("r2", auth.RefreshToken);
        }

        [Fact]
        public async Task ARefusedTokenIsRenewedAndTheRetryCarriesTheNewOne()
        {
            // The token is unexpired but refused: the first GET gets 401, the token is renewed,
            // and the retry is the third request.
            var (_, log) = await GetInvoiceHoldingAsync(Jwt(Later, ("perm", "refused")));

            Assert.Equal(3, log.Count);
            Assert.Equal($"GET /v1/invoices/7 [Bearer {Fresh}]", log[2]);
        }
    }
}
