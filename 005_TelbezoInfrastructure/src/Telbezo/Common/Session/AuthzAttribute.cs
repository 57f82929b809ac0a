namespace Telbezo.Common.Session;

/// <summary>
/// Names the permission a component needs; the container checks it whenever the component is
/// resolved (AuthzContainerBuilderExtensions.CheckAuthz).
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class AuthzAttribute(Permissions permission) : Attribute
{
    public Permissions Permission { get; } = permission;
}
