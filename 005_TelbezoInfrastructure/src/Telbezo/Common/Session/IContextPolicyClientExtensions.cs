/*
 * Filters a set of permissions down to those the client grants, returning an empty array for a
 * null input.
 */
namespace Telbezo.Common.Session
{
    public static class IContextPolicyClientExtensions
    {
        #region Methods (1) 

        // Public Methods (1) 

        public static async Task<Enum[]> GetPermissions(this IContextPolicyClient client, IEnumerable<Enum> permissions)
        {
            if (permissions == null)
            {
                return new Enum[0];
            }

            // Nulls and duplicates are dropped first, keeping first-seen order. For [A, null, B,
            // A] with B denied, checks run for A and B only and the result is [A].
            var result = permissions.Where(x => x != null).Distinct().ToList();
            var hasPermissions = result.Select(x => new { Permission = x, HasPermission = client.HasPermission(x) }).ToArray();
            // All checks are started before any is awaited, so they run concurrently.
            await Task.WhenAll(hasPermissions.Select(x => x.HasPermission));

            foreach (var perm in hasPermissions.Where(x => !x.HasPermission.Result))
            {
                result.Remove(perm.Permission);
            }

            return result.ToArray();
        }

        #endregion Methods 
    }
}
