using Telbezo.Data.InformationProvider;
using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure.GKK;

namespace Telbezo.Module.GKK.Bestellung;

/// <summary>
/// The order dialog of the desktop client (shown by GKKBestellungEditView); the edit logic is the
/// base class's.
/// </summary>
public class GKKBestellungEditViewModel(GKKArtikelProvider articleProvider, ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
    : GKKBestellungEditViewModelBase(articleProvider, cmdQryEngine, informationProviderFactory);
