namespace Telbezo.Common.Session;

/// <summary>
/// Answers whether the signed-in user holds a permission.
/// </summary>
public interface IContextPolicyClient
{
    /// <summary>
    /// True when every flag of the permission is granted; false when nobody is signed in.
    /// </summary>
    Task<bool> HasPermission(Enum permission);
}
