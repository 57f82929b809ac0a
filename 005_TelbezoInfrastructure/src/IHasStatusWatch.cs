/*
 * Exposes an IStatusWatch, which has a notifying IsBusy flag and two SetBusy overloads: one taking
 * a task, one returning an IDisposable.
 */
using System.ComponentModel;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure;
public interface IHasStatusWatch
{
  IStatusWatch StatusWatch { get; }
}
public interface IStatusWatch : INotifyPropertyChanged
{
  bool IsBusy { get; }
  Task SetBusy(Task task, String comment = null);
  IDisposable SetBusy(string name = null);
}
