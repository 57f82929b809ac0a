namespace Telbezo.Infrastructure;

/// <summary>
/// The root view model of the desktop client (the shell window); the bootstrapper shows it at
/// start.
/// </summary>
public interface IShell
{
}
