/*
 * Contracts for mediating current objects by type and optional string key. They cover subscribing
 * with an owner or a callback, unsubscribing, and resolving currents and options. The extended
 * interface adds factory registration per region and tracking of subscriber counts.
 */
using System.Collections.ObjectModel;
using Telbezo.Data;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Current;
public interface ICurrentEntityMediator
{
  ICurrent<T> Subscribe<T>(Object master, String key = null);
  ICurrent<T> Subscribe<T>(Action<object> action, Object master = null, String key = null);
  void UnSubscribe<T>(Action<object> action, String key = null);
  void UnSubscribeAll(Object obj);
  ICurrent<T> ResolveCurrent<T>(String key = null);
  ICurrent ResolveCurrent(Type typeOfCurrent, String key = null);
  ICurrentOptions<T> GetOptions<T>(String key = null);
}
public interface ICurrentEntityMediator1 : ICurrentEntityMediator
{
  void RegisterFactory<T>(Func<ICurrent> factory, MediatedCurrentRegion region, String key = null,
                          Func<Boolean> predicate = null);
  void RegisterNrSubscriberChange<T>(Action<Int32> action, String key = null);
  void UnRegisterNrSubscriberChange<T>(Action<Int32> action, String key = null);
  Int32 GetNrSubscribers(Type type, String key = null);
  ReadOnlyObservableCollection<ICurrent> GetSubscribedCurrents(MediatedCurrentRegion region);
}
/// <summary>
/// Any is -1 with all bits set, so it includes Left, Top and every other flag; Default has the same
/// value as Left.
/// </summary>
[Flags]
public enum MediatedCurrentRegion
{
  Undefined = 0,
  Left = 0x1,
  Top = 0x2,
  Any = -1,
  Default = Left
}
