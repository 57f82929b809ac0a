/*
 * DistributedCacheTicketStore is backed by an in-process MemoryDistributedCache. StoreAsync must
 * return a key prefixed "AuthSessionStore-". RetrieveAsync must rebuild the ticket with its
 * claims, and after RemoveAsync the same key must yield null.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Telbezo.Server;
using Xunit;

public class ServerTests
{
    [Fact]
    public async Task CookieTicketLivesInTheCacheUnderASessionKey()
    {
        // MemoryDistributedCache keeps entries in process, so the test needs no external cache
        // server.
        var store = new DistributedCacheTicketStore(new MemoryDistributedCache(Options.Create(new MemoryDistributedCacheOptions())),
            NullLogger<DistributedCacheTicketStore>.Instance);
        var principal = new ClaimsPrincipal(new ClaimsIdentity([new Claim("sub", "u1")], "Cookies"));

        var key = await store.StoreAsync(new AuthenticationTicket(principal, "Cookies"));

        Assert.StartsWith("AuthSessionStore-", key);
        // The "sub" claim must survive the store and reload of the ticket.
        Assert.Equal("u1", (await store.RetrieveAsync(key))!.Principal.FindFirst("sub")!.Value);
        await store.RemoveAsync(key);
        Assert.Null(await store.RetrieveAsync(key));
    }
}
