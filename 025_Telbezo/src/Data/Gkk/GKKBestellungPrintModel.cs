
/*
 * Carries a GKKBestellung and its print fields, all publicly settable, with no logic of its own.
 */
namespace Telbezo.Data.Gkk;

public class GKKBestellungPrintModel
{
    /// <summary>
    /// The null! initializers only silence nullable warnings, so each such property stays null
    /// until a caller assigns it.
    /// </summary>
    public GKKBestellung Bestellung { get; set; } = null!;
    public string BestelltFür { get; set; } = null!;
    public string? VPNummer { get; set; }

    public string AusgestelltVon { get; set; } = null!;
    public string? OegkNumber { get; set; }
    public LocalDate AusgestelltAm { get; set; } = null!;

    public string? ÜbertragenVon { get; set; }

    public string? Adresse { get; set; }
    public string? Verein { get; set; }
}
