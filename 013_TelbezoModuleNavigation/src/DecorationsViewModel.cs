/*
 * Screen that exposes a display repository's decorations to the "Decoration" view. The container
 * injects the main repository's decorations.
 */
using Caliburn.Micro;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation;

public class DecorationsViewModel : Screen
{
    #region Constructors

    public DecorationsViewModel(IDisplayRepositoryDecorations decorationsObserver)
    {
        DecorationsObserver = decorationsObserver;
    }

    #endregion

    #region Properties

    public IDisplayRepositoryDecorations DecorationsObserver { get; }

    #endregion
}
