namespace Telbezo.Common.Configuration;

/// <summary>
/// Placed in the Autofac container builder's properties under "AppMetadata"; modules read it to
/// register only what the hosting program needs.
/// </summary>
public class AppMetadata
{
    /// <summary>
    /// The WPF desktop client.
    /// </summary>
    public bool IsWpf { get; init; }

    /// <summary>
    /// A program that sends commands and queries to api2 rather than serving them.
    /// </summary>
    public bool IsClient { get; init; }

    public static AppMetadata ForBlazor() => new() { IsClient = true };

    public static AppMetadata ForWpf() => new() { IsClient = true, IsWpf = true };
}
