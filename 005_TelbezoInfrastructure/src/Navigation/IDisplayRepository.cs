/*
 * A notifying collection of displays with two busy flags, events bracketing display changes, and
 * add (with an integer sort key) and remove. DisplayRepositoryKey holds the names repositories are
 * registered under, such as Main.
 */
using System.ComponentModel;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Navigation;
public interface IDisplayRepository : INotifyPropertyChanged
{
  IEnumerable<IDisplay> Displays { get; }
  bool IsDisplayBusy { get; }
  bool IsBusy { get; }
  event EventHandler<EventArgs> OnBeginDisplaysChanges;
  event EventHandler<EventArgs> OnEndDisplaysChanges;
  void AddDisplay(object diplay, int sort = 0);
  void RemoveDisplay(object diplay);
}
public static class DisplayRepositoryKey
{
  public const String Main = "displayRepository_main";
  public const String CurrentLeft = "displayRepository_currentLeft";
  public const String CurrentTop = "displayRepository_current2";
}
