// ReSharper disable UnusedMemberInSuper.Global
namespace Telbezo.Infrastructure;
public interface IModule
{
  /// <summary>
  /// Called once at startup for async setup.
  /// </summary>
  Task InitializeAsync();
}
