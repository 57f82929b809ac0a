/*
 * View model for the left region's current displays. All its behaviour comes from
 * CurrentViewModelBase working over the injected repository.
 */
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation;

public class CurrentLeftViewModel : CurrentViewModelBase
{
    #region Constructors

    public CurrentLeftViewModel(IDisplayRepository currentDisplayRepository)
        : base(currentDisplayRepository)
    {
    }

    #endregion
}
