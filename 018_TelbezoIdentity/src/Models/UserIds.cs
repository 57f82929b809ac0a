namespace Telbezo.Identity.Models;

/// <summary>
/// Ids of users not yet created: GetNextUserId hands out the next id with the suffix "new".
/// </summary>
public static class UserIds
{
    public const string NewSuffix = "new";

    extension(User)
    {
        public static bool IsNew(string? id) => id?.EndsWith(NewSuffix) == true;

        public static string FromNew(string id) => IsNew(id) ? id[..^NewSuffix.Length] : id;
    }
}
