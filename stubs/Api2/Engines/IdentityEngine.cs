// Stand-in for api2: the identity messages (cqrs/identity) the web programs send.
using System.Buffers.Binary;
using System.Net;
using System.Net.Http.Headers;
using Google.Protobuf;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Identity.Models;
using Telbezo.Identity.Services;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// CheckPasswordQuery is handed on to the identity server (IdSrv:Issuer): its IdMngService
/// answers check_password for the user (the token's sub, as letters), asked with the user's own
/// bearer token; the service answers only users with the role IdentityManagerAdministrator, its
/// error for others is the answer's error. KickIdentity: the identity server offers nothing to
/// hand it on to, so it is answered with an error (031 UserInfoComponent does not look at it).
/// </summary>
public sealed class IdentityEngine(TenantDbContext context) : Engine(context)
{
    private static readonly HttpClient Http = new();

    public override Task<ICmdResult> ExecuteAsync(ICmd cmd) => cmd switch
    {
        KickIdentity => Task.FromResult<ICmdResult>(CommandResult.CreateError("KickIdentity: the identity server offers no way to take it")),
        _ => base.ExecuteAsync(cmd),
    };

    public override async Task<IQueryResult> QueryAsync(IQuery query)
    {
        if (query is not CheckPasswordQuery q) return await base.QueryAsync(query);

        // The request being answered (registered in Program: AddHttpContextAccessor).
        var http = new HttpContextAccessor().HttpContext ?? throw new InvalidOperationException("no request");
        var issuer = http.RequestServices.GetRequiredService<IConfiguration>()["IdSrv:Issuer"]!.TrimEnd('/');
        var sub = http.User.FindFirst("sub")?.Value ?? string.Empty;
        var request = new QueryRequest { CheckPassword = new CheckPasswordRequest { Id = int.TryParse(sub, out var id) ? Letters(id) : sub, Password = q.Password } };

        var body = new byte[5 + request.CalculateSize()];
        BinaryPrimitives.WriteUInt32BigEndian(body.AsSpan(1), (uint)(body.Length - 5));
        request.WriteTo(body.AsSpan(5));
        using var message = new HttpRequestMessage(HttpMethod.Post, issuer + "/Protos.IdMngService/Query")
        {
            Version = HttpVersion.Version20,
            VersionPolicy = HttpVersionPolicy.RequestVersionExact,
            Content = new ByteArrayContent(body),
        };
        message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/grpc");
        message.Headers.TryAddWithoutValidation("te", "trailers");
        message.Headers.Authorization = AuthenticationHeaderValue.Parse(http.Request.Headers.Authorization.ToString());
        using var response = await Http.SendAsync(message);
        var bytes = await response.Content.ReadAsByteArrayAsync();
        var status = response.TrailingHeaders.TryGetValues("grpc-status", out var s) ? s.First()
            : response.Headers.TryGetValues("grpc-status", out s) ? s.First() : "";
        if (!response.IsSuccessStatusCode || status != "0" || bytes.Length < 5)
            return MessageContainer.CreateError($"identity server: {(int)response.StatusCode} grpc-status {status}");

        var result = ResultContainer.Parser.ParseFrom(bytes.AsSpan(5));
        return result.ResultCase == ResultContainer.ResultOneofCase.CheckPasswordReply
            ? q.PackOne(result.CheckPasswordReply)
            : MessageContainer.CreateError("identity server: " + result.Error);
    }

    /// <summary>
    /// A user id as the identity server names its users outside its database (1 = "a", 27 = "aa"),
    /// as 018 DeviceIdStrategy.IntToLetters, which only the identity server builds.
    /// </summary>
    private static string Letters(int id)
    {
        var result = string.Empty;
        for (var v = id; v > 0; v = (v - 1) / 26) result = (char)('a' + (v - 1) % 26) + result;
        return result;
    }
}
