/*
 * A busy-operation handle numbered from a static counter; disposing it only calls back with the
 * instance.
 */
namespace Telbezo.Infrastructure.Busy;
public class IsBusyDialog : IIsBusyDialog, IDisposable
{
  private static int _nr;
  private readonly Action<IsBusyDialog> _ondispose;
    public IsBusyDialog(Action<IsBusyDialog> ondispose)
    {
      _ondispose = ondispose;
      Nr = _nr++;
    }
  public int Nr { get; private set;}
  public string Message { get; set;}
  public void Dispose()
  {
    _ondispose(this);
  }
}
