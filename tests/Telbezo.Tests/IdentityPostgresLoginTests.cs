/*
 * Builds the identity server's services on a PostgreSQL database made for this run, migrates it,
 * and seeds a deployment, a tenant and a password user. It then signs in through LoginManager and
 * reads the session ticket back from the idsrv Set-Cookie header. With that principal it calls
 * UserService, as an anonymous and as a signed-in caller, and checks and resets the password
 * through IIdentityDataService. The database gets a random name and is dropped in the finally
 * block.
 */
using Grpc.Core;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Telbezo.Identity;
using Telbezo.Identity.Db;
using Telbezo.Identity.IdMng.Api.Services;
using IdRequest = Telbezo.Identity.IdMng.Models.Protos.IdRequest;
using DbMigrator = Telbezo.Identity.IdSrv.DbMigrator;
using Program = Telbezo.Identity.IdSrv.Program;
using Telbezo.Identity.Login;
using Telbezo.Identity.SecondFactor;

namespace Telbezo.Tests;

public class IdentityPostgresLoginTests
{
    [Fact]
    public async Task A_password_user_signs_in_against_the_identity_database_on_PostgreSQL()
    {
        // .ci/run starts a PostgreSQL server and passes its connection string (without database)
        var server = Environment.GetEnvironmentVariable("TELBEZO_TEST_POSTGRES");
        // The test fails rather than skips when the variable is missing.
        Assert.False(string.IsNullOrEmpty(server), "TELBEZO_TEST_POSTGRES is not set: .ci/run starts PostgreSQL and sets it");

        // the identity server's container as ProgramBase.Run builds it, on PostgreSQL
        var builder = WebApplication.CreateBuilder();
        builder.Configuration.AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["IdentityDbProvider"] = "PostgreSQL",
            ["ConnectionStrings:td13identity"] = $"{server};Database=td13identity_{Guid.NewGuid():N}",
            ["PersistKeysToFileSystem"] = Path.Combine(Path.GetTempPath(), "telbezo-tests"),
        });
        // The identity server's own ConfigureServices builds the container, so the test uses the
        // registrations the server runs with.
        new Program().ConfigureServices(builder.Services, builder.Configuration);
        using var app = builder.Build();
        using var scope = app.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<TdIdentityDbContext>();
        new DbMigrator(db, NullLogger<DbMigrator>.Instance).ApplyMigrations();
        try
        {
            // The tenant refers to this deployment by its Id "local"; the endpoint claim of the
            // sign-in is expected to be this url.
            db.Deployments.Add(new Deployment { Id = "local", Endpoint = "http://127.0.0.1:5040" });
            // Only a hash of "geheim" is stored.
            var user = new User { UserName = "anna", GivenName = "Anna", FamilyName = "Berg", PasswordHash = PasswordHash.CreateHash("geheim") };
            user.Tenants.Add(new UserTenant { Tenant = new Tenant { Name = "demo", Deployment = "local" } });
            db.Users.Add(user);
            await db.SaveChangesAsync();

            var login = scope.ServiceProvider.GetRequiredService<LoginManager>();
            var http = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
            // The user is stored as "anna" and signs in as "Anna". A wrong password gives a
            // FailedLoginResult with its message, and the right one succeeds.
            var wrong = await login.TryToSignIn(http, "td13app", new LoginData("Anna", "falsch", "td13app", new ClientInfo()));
            Assert.Equal("Anmeldung fehlgeschlagen. (Benutzername oder Kennwort falsch)", Assert.IsType<FailedLoginResult>(wrong).Message);
            Assert.IsType<SucceededLoginResult>(await login.TryToSignIn(http, "td13app", new LoginData("Anna", "geheim", "td13app", new ClientInfo())));

            // the "Cookies" session that the authorization endpoint reads
            var cookie = http.Response.Headers.SetCookie.Single(x => x!.StartsWith("idsrv="))!.Split(';')[0]["idsrv=".Length..];
            var options = app.Services.GetRequiredService<IOptionsMonitor<CookieAuthenticationOptions>>().Get(CookieAuthenticationDefaults.AuthenticationScheme);
            // The Cookies scheme's own TicketDataFormat unprotects the ticket. It carries the
            // tenant name, the deployment's endpoint and "pwd" as the sign-in method.
            var principal = options.TicketDataFormat.Unprotect(cookie)!.Principal;
            Assert.Equal(("demo", "http://127.0.0.1:5040", "pwd"),
                (principal.FindFirst("ltenant")?.Value, principal.FindFirst("endpoint")?.Value, principal.FindFirst("amr")?.Value));

            // the Users service (users and tenants) answers a signed-in caller only
            var users = ActivatorUtilities.CreateInstance<UserService>(scope.ServiceProvider);
            // An empty HttpContext has no signed-in user, so GetUser and DeleteTenant throw with
            // StatusCode.Unauthenticated. The same call with the cookie's principal returns the
            // user.
            var anonymous = new GrpcCall(new DefaultHttpContext());
            Assert.Equal(StatusCode.Unauthenticated, (await Assert.ThrowsAsync<RpcException>(() => users.GetUser(new IdRequest { Id = user.Id }, anonymous))).StatusCode);
            Assert.Equal(StatusCode.Unauthenticated, (await Assert.ThrowsAsync<RpcException>(() => users.DeleteTenant(new IdRequest { Id = user.Tenants.Single().TenantId }, anonymous))).StatusCode);
            Assert.Equal("anna", (await users.GetUser(new IdRequest { Id = user.Id }, new GrpcCall(new DefaultHttpContext { User = principal }))).User.UserName);

            // the password check (031's "Identität bestätigen"): after a reset, the user's identifier is no password
            var identity = scope.ServiceProvider.GetRequiredService<Telbezo.Identity.Interfaces.IIdentityDataService>();
            // The data service takes the user as the letters User.IntToLetters makes of the
            // numeric id.
            var id = User.IntToLetters(user.Id);
            Assert.True(await identity.CheckPassword(new Telbezo.Identity.Models.CheckPasswordRequest { Id = id, Password = "geheim" }));
            await identity.ResetUserPassword(new Telbezo.Identity.Models.IdRequest { Id = id }, principal);
            // After ResetUserPassword, the user's letters identifier is not accepted as the
            // password.
            Assert.False(await identity.CheckPassword(new Telbezo.Identity.Models.CheckPasswordRequest { Id = id, Password = id }));
        }
        finally
        {
            // Drops this run's database whether the assertions passed or not.
            db.Database.EnsureDeleted();
        }
    }

    /// <summary>A gRPC call as Grpc.AspNetCore hands it to a service: GetHttpContext() reads it from UserState.</summary>
    private sealed class GrpcCall : ServerCallContext
    {
        /// <summary>
        /// Every other member returns an empty or fixed value. CreatePropagationTokenCore throws,
        /// so a service that propagated the call would fail here.
        /// </summary>
        public GrpcCall(HttpContext http) => UserState["__HttpContext"] = http;
        protected override string MethodCore => string.Empty;
        protected override string HostCore => string.Empty;
        protected override string PeerCore => string.Empty;
        protected override DateTime DeadlineCore => DateTime.MaxValue;
        protected override Metadata RequestHeadersCore => [];
        protected override CancellationToken CancellationTokenCore => CancellationToken.None;
        protected override Metadata ResponseTrailersCore => [];
        protected override Status StatusCore { get; set; }
        protected override WriteOptions? WriteOptionsCore { get; set; }
        protected override AuthContext AuthContextCore => new(null, []);
        protected override ContextPropagationToken CreatePropagationTokenCore(ContextPropagationOptions? options) => throw new NotSupportedException();
        protected override Task WriteResponseHeadersAsyncCore(Metadata responseHeaders) => Task.CompletedTask;
    }
}
