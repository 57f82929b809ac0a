// ReSharper disable ClassNeverInstantiated.Global

namespace Telbezo.Module.GKK;

/// <summary>
/// One article parsed from a line of the article list; GKKArtikelProvider fills every property from
/// named regex groups.
/// </summary>
public class GKKArtikel
{
    public string Gruppe { get; set; }

    public string Artikelnr { get; set; }

    public string Name { get; set; }

    public string Detail { get; set; }

    public string Inhalt { get; set; }

    public string Einheit { get; set; }
}
