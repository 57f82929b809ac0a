/*
 * Caches a read-only map from user id to a display name, loaded from the database on the first
 * lookup. The name is the family name, a space, then the given name. Loading runs once under an
 * async lock. The context is then dropped, so later calls only read the cache.
 */
using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;

namespace Telbezo.Identity.Legacy;

public class UserIdAndNames(Telbezo.Identity.Model.TdIdentityDbContext? context) {
    private IDictionary<int, string>? _users;
    private Telbezo.Identity.Model.TdIdentityDbContext? _context = context;
    private readonly AsyncLock _asyncLock = new();

    public async Task<int?> GetUserId(string name) {
        if (_users is null)
            await LoadAll();

        // Names match case-insensitively under the current culture. With duplicate names, the
        // first entry enumerated wins. No match yields null.
        return _users!
            .Where(x => string.Equals(x.Value, name, StringComparison.CurrentCultureIgnoreCase))
            .Select(x => (int?)x.Key)
            .FirstOrDefault();
    }

    public async Task<bool> ExistsUser(int? userId) {
        if (_users is null)
            await LoadAll();

        // A null id returns false even after the cache has loaded.
        return userId.HasValue && _users!.ContainsKey(userId.Value);
    }

    private async Task LoadAll() {
        using (await _asyncLock.LockAsync()) {
            // Checking _users again inside the lock stops concurrent first callers from loading
            // twice.
            if (_users is null && _context is not null) {
                var users = await _context.Users.Select(x => new { x.Id, Name = string.Format("{0} {1}", x.FamilyName, x.GivenName) }).ToDictionaryAsync(x => x.Id, x => x.Name);
                _users = new ReadOnlyDictionary<int, string>(users);
                _context = null;
            }
        }
    }
}
