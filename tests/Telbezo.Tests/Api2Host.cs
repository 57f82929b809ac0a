using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Telbezo.Module.Data.CmdQueryEngine;

namespace Telbezo.Tests;

/// <summary>
/// The api2 stand-in on a loopback port with the demo tenant, validating tokens with the public half
/// of a signing certificate (IdSrv:SigningCertFile, as the identity server's SigningCertFile is laid
/// out); the access token is signed with that certificate as the identity server does (at+jwt, its
/// issuer, sub and ltenant of the signed-in user 1, the demo employee). Telbezo.Common's
/// CmdQryHttpClient talks to it; signedIn false leaves the bearer token to the test.
/// </summary>
internal static class Api2Host
{
    private const string Issuer = "https://127.0.0.1:5010/idsrv2";

    public static async Task<(WebApplication App, CmdQryHttpClient Client, HttpClient Http, string Token)> Start(bool signedIn = true)
    {
        var dir = Directory.CreateTempSubdirectory("api2test").FullName;
        using var rsa = RSA.Create(2048);
        using var cert = new CertificateRequest("CN=idsrv", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        File.WriteAllText(Path.Combine(dir, "idsrv.cer"), cert.ExportCertificatePem());
        var app = await Api2.Program.Build([
            "--Hosting:Url=http://127.0.0.1:0", $"--IdSrv:Issuer={Issuer}", $"--IdSrv:SigningCertFile={Path.Combine(dir, "idsrv.cer")}",
            $"--Api2:DataFolder={dir}", "--Api2:Tenants:demo:DataFile=data/demo.json"]);
        await app.StartAsync();
        var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = Issuer,
            TokenType = "at+jwt",
            Expires = DateTime.UtcNow.AddMinutes(5),
            Claims = new Dictionary<string, object> { ["sub"] = "1", ["ltenant"] = "demo" },
            SigningCredentials = new SigningCredentials(new X509SecurityKey(cert), SecurityAlgorithms.RsaSha256),
        });
        var http = new HttpClient { BaseAddress = new Uri(app.Urls.First() + "/api2/") };
        if (signedIn) http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return (app, new CmdQryHttpClient(http, NullLogger.Instance), http, token);
    }
}
