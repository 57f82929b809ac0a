using Caliburn.Micro;
using Telbezo.Common;

namespace Telbezo.Infrastructure;

/// <summary>
/// Closes a screen the Caliburn way (IDeactivate with close), lets an IDeactivate2 release its
/// dependents and disposes what is disposable.
/// </summary>
public class CaliburnDeactivationStrategy : IDeactivationStrategy
{
    public async Task Deactivate(object instance)
    {
        try
        {
            if (instance is IDeactivate deactivate)
            {
                await deactivate.DeactivateAsync(true);
            }
            else if (instance is IDeactivate2 deactivate2)
            {
                deactivate2.Deactivate2();
            }

            (instance as IDisposable)?.Dispose();
        }
        catch (Exception e)
        {
            this.Log().Error(e);
        }
    }
}
