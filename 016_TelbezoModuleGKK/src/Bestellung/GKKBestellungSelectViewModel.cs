using System.Collections.Generic;
using Telbezo.Data.Gkk;

namespace Telbezo.Module.GKK.Bestellung;

/// <summary>
/// Picks the earlier order whose recipient data a new order takes over.
/// </summary>
public class GKKBestellungSelectViewModel(IEnumerable<GKKBestellung> bestellungen) : GKKBestellungSelectViewModelBase(bestellungen);
