using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Read;
using Telbezo.Module.Data.CmdQueryEngine;
using Name = Telbezo.Data.Adm.Name;

namespace Telbezo.Tests;

public class Api2Tests
{
    private const string Issuer = "https://127.0.0.1:5010/idsrv2/";
    private static readonly Uid Client = Uid.Parse("7e1a0000-0000-4000-8000-0000000000c1");
    private static readonly Uid Employee = Uid.Parse("7e1a0000-0000-4000-8000-0000000000e1");

    /// <summary>
    /// The stand-in on a loopback port with the demo tenant, validating tokens with the public half
    /// of a signing certificate (IdSrv:SigningCertFile, as the identity server's SigningCertFile
    /// is laid out); the test signs its access token with that certificate as the identity server
    /// does (at+jwt, its issuer, sub and ltenant of the signed-in user).
    /// </summary>
    [Fact]
    public async Task Data_objects_go_through_the_clients_own_code_and_are_stored_as_versions()
    {
        var dir = Directory.CreateTempSubdirectory("api2test").FullName;
        using var rsa = RSA.Create(2048);
        using var cert = new CertificateRequest("CN=idsrv", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        Directory.CreateDirectory(Path.Combine(dir, "certs"));
        File.WriteAllText(Path.Combine(dir, "certs", "idsrv.cer"), cert.ExportCertificatePem());
        await using var app = await Api2.Program.Build([
            "--Hosting:Url=http://127.0.0.1:0", $"--IdSrv:Issuer={Issuer}", $"--IdSrv:SigningCertFile={Path.Combine(dir, "certs", "idsrv.cer")}",
            $"--Api2:DataFolder={dir}", "--Api2:Tenants:demo:DataFile=data/demo.json"]);
        await app.StartAsync();
        var http = new HttpClient { BaseAddress = new Uri(app.Urls.First() + "/api2/") };
        var client = new CmdQryHttpClient(http, NullLogger.Instance);

        Assert.Equal($"{CmdQryHttpClient.FailedConnectionError} Unauthorized", (await client.QueryAsync(new DataObjectChangedDateQuery())).ErrorMessage);

        var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = Issuer,
            TokenType = "at+jwt",
            Expires = DateTime.UtcNow.AddMinutes(5),
            Claims = new Dictionary<string, object> { ["sub"] = "1", ["ltenant"] = "demo" },
            SigningCredentials = new SigningCredentials(new X509SecurityKey(cert), SecurityAlgorithms.RsaSha256),
        });
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        // A query the programs never send has no engine.
        Assert.Equal("No engine", (await client.QueryAsync(new DataObjectChangedDateQuery())).ErrorMessage);

        // The demo client as the data file stored it, then changed by the signed-in employee.
        var access = new DataObjectAccess(client);
        var name = await access.GetReadOnlyDataObjectBySubjectId<Name>(Client);
        Assert.Equal("Gruber", name.Name1);
        name.Name1 = "Gruber-Hofer";
        Assert.Equal("", (await client.UpdateData(name)).ErrorMessage);
        Assert.True((await client.UpdateData(name)).IsSuccess);
        Assert.Equal("Gruber-Hofer", (await access.GetReadOnlyDataObjectById<Name>(name.Id)).Name1);
        var versions = ((SubjectText)await access.GetDataObjectHistoryRepository<Name>().GetDataObject(Client)).SubjectTextValues;
        Assert.Equal([0, 1], versions.Select(x => x.Nr));
        Assert.Equal(Employee, versions[1].EntryById);

        // All or nothing: a change without id fails the whole transaction.
        name.Name1 = "Lost";
        var failed = await client.ExecuteAsync(new DataObjectManipulationsTransactionCommand(
            DataObjectChangeCommand.Create(name), DataObjectChangeCommand.Create(new Address { SubjectId = Client })));
        Assert.False(failed.IsSuccess);
        Assert.Equal("Gruber-Hofer", (await access.GetReadOnlyDataObjectBySubjectId<Name>(Client)).Name1);
        await app.StopAsync();
    }
}
