/*
 * Current-display repository for the left region. The base constructor reads Region, and because
 * it returns the constant MediatedCurrentRegion.Left, it is already valid during construction.
 */
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation;

public class CurrentLeftDisplayRepository : CurrentDisplayRepositoryBase
{
    #region Constructors

    public CurrentLeftDisplayRepository(ICurrentEntityMediator1 mediator, IDisplayRepository mainDisplayRepository)
        : base(mediator, mainDisplayRepository)
    {
    }

    #endregion

    #region Properties

    public override MediatedCurrentRegion Region => MediatedCurrentRegion.Left;

    #endregion
}
