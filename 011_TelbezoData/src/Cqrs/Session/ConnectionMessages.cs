namespace Telbezo.Data.Cqrs.Session;

/// <summary>
/// Published when the connection to api2 is (again) usable.
/// </summary>
public sealed class Connected
{
}

/// <summary>
/// Published when a command or query failed for want of a connection to api2.
/// </summary>
public sealed class Disconnected
{
}

/// <summary>
/// Asks api2 whether it is reachable; answered with true.
/// </summary>
public sealed partial class CheckIsConnectedQuery : IQuery<bool>
{
}

/// <summary>
/// Never sent: the engine answers it at once with a connection failure, to switch a client to
/// disconnected.
/// </summary>
public sealed partial class SetDisconnectedQuery : IQuery
{
}
