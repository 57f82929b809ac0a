/*
 * Current-display repository for the top region. Region is the constant MediatedCurrentRegion.Top,
 * so the base constructor can read it safely during construction.
 */
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation;

public class CurrentTopDisplayRepository : CurrentDisplayRepositoryBase
{
    #region Constructors

    public CurrentTopDisplayRepository(ICurrentEntityMediator1 mediator, IDisplayRepository mainDisplayRepository)
        : base(mediator, mainDisplayRepository)
    {
    }

    #endregion

    #region Properties

    public override MediatedCurrentRegion Region => MediatedCurrentRegion.Top;

    #endregion
}
