//-----------------------------------------------------------------------
namespace Telbezo.Infrastructure.Current;
/// <summary>
/// A disposable current that can also enumerate a set of other currents.
/// </summary>
public interface ICurrentAggregator : ICurrent, IDisposable
{
  IEnumerable<ICurrent> GetCurrents();
}
