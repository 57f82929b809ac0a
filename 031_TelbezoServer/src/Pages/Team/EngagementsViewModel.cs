/*
 * Provides the team engagements view model by reusing EngagementsViewModelBase with its services
 * and a settings view model fixed to a one-day span.
 */
using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Care.Engagements;

namespace Telbezo.Server.Pages.Team
{
    /// <summary>
    /// The primary-constructor parameters pass straight to the base, and the settings object is
    /// built inline from the same three services, so each instance gets its own.
    /// </summary>
    public class EngagementsViewModel(
        IInformationProviderFactory informationProviderFactory,
        IAuthenticationContext authenticationContext,
        ICmdQryEngine cmdQryEngine,
        ITimingContextProvider timingContextProvider) :
        EngagementsViewModelBase(informationProviderFactory, authenticationContext, cmdQryEngine,
            new EngagementsSettingsViewModelBase(informationProviderFactory, authenticationContext, cmdQryEngine)
            {
                Days = 1
            },
            timingContextProvider)
    { }
}
