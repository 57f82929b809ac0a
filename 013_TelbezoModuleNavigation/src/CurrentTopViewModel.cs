/*
 * View model for the top region's current displays. All its behaviour comes from
 * CurrentViewModelBase working over the injected repository.
 */
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation;

public class CurrentTopViewModel : CurrentViewModelBase
{
    #region Constructors

    public CurrentTopViewModel(IDisplayRepository currentDisplayRepository)
        : base(currentDisplayRepository)
    {
    }

    #endregion
}
