/*
 * Lets a screen expose a sequence of screen decorations.
 */
namespace Telbezo.Infrastructure;
public interface IHasDecorations
{
  IEnumerable<IScreenDecoration> Decorations { get; }
}
