using System.Security.Claims;
using System.Text.Json;
using Telbezo.Identity.Db;

namespace Telbezo.Identity.Services;

/// <summary>
/// Base of the identity data services: holds the context and writes the changelog.
/// </summary>
public abstract class DataServiceBase(TdIdentityDbContext dbContext)
{
    protected readonly TdIdentityDbContext dbContext = dbContext;

    /// <summary>
    /// Records the command for the changed user, with the caller's numeric "sub" as author, and
    /// saves every pending change of the context together with it.
    /// </summary>
    protected async Task Persist(object command, ClaimsPrincipal? principal, int userId)
    {
        var sub = principal?.Claims.Where(x => x.Type == "sub").Select(x => x.Value).FirstOrDefault();
        dbContext.Changelog.Add(new ChangelogEntry
        {
            Date = DateTime.Now,
            Type = command.GetType().Name,
            Data = JsonSerializer.Serialize(command, command.GetType()),
            ChangedById = int.TryParse(sub, out var id) ? id : null,
            UserId = userId,
        });
        await dbContext.SaveChangesAsync();
    }
}

public record LoginCheck(int Id, string? PasswordHash);
