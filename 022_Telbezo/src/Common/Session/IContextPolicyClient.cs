namespace Telbezo.Common.Session
{
    /// <summary>
    /// Asks the policy of the signed-in user's context whether a permission (e.g. a Permissions
    /// value) is granted.
    /// </summary>
    public interface IContextPolicyClient
    {
        Task<bool> HasPermission(Enum permission);
    }
}
