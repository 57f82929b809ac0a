//--------------------------------------------------------------------------
// ReSharper disable UnusedMemberInSuper.Global
namespace Telbezo.Infrastructure.Navigation;
/// <summary>
/// Decorations of a display repository; the module registers one for the main repository.
/// </summary>
public interface IDisplayRepositoryDecorations
{
  IEnumerable<IScreenDecoration> Decorations { get; }
}
