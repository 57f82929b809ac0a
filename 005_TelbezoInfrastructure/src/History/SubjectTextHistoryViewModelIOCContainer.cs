using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Current;

namespace Telbezo.Infrastructure.History;

/// <summary>
/// Groups the dependencies of the history screen so the view model takes them as one constructor
/// argument.
/// </summary>
public class SubjectTextHistoryViewModelIOCContainer(ICurrentEntityMediator                      mediator,
                                                     IEnumerable<ISubjectTextHistoryDataProvider> historyDataProviders,
                                                     IInformationProviderFactory                  informationProviderFactory)
{
    public ICurrentEntityMediator                      CurrentMediator { get; } = mediator;
    public IEnumerable<ISubjectTextHistoryDataProvider> SubjectTextHistoryDataProviders { get; } = historyDataProviders;

    public IInformationProviderFactory InformationProviderFactory { get; } = informationProviderFactory;

    /// <summary>
    /// For one screen of its own: the mediator and the one history provider come from factories
    /// (a null mediator means no current subject is followed).
    /// </summary>
    public SubjectTextHistoryViewModelIOCContainer(Func<ICurrentEntityMediator>          mediator,
                                                   Func<ISubjectTextHistoryDataProvider> historyDataProvider,
                                                   IInformationProviderFactory           informationProviderFactory)
        : this(mediator(), [historyDataProvider()], informationProviderFactory)
    {
    }
}
