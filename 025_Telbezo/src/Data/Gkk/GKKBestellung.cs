using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Linq;
using PropertyChanged;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Gkk;

/// <summary>
/// Pflegt die GKK-Bestellung als persistentes Datenobjekt inklusive Bearbeitung, Bereinigung und Löschregeln.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
[AddINotifyPropertyChangedInterface]
public sealed partial class GKKBestellung : IDataObject, IWithSubjectTextFlags, IWithDate_Write, IWithClean, IWithOwnerId, IDataObjectIsDeletable
{
    /// <summary>
    /// Die Typinformation des Datenobjekts.
    /// </summary>
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Subject, "GKKBestellung");

    /// <summary>
    /// Der Name des Texteintrags, unter dem Bestellstatus am Subjekt hinterlegt wird.
    /// </summary>
    public const string SubjectTextFlagName = "GKKBestellStatus";

    /// <summary>
    /// Das Bit 1 kennzeichnet die noch nicht erfolgte Übertragung der Bestellung.
    /// </summary>
    public const int FlagNichtÜbertragen = 1 << 0;

    /// <summary>
    /// Explicit implementation so the interface sees a non-nullable date.
    /// </summary>
    LocalDate IWithDate.Date
    {
        // A missing date is reported as LocalDate.MinValue, and a null written back clears the
        // date.
        get { return Date ?? LocalDate.MinValue; }
        set
        {
            Date = value != null ? new LocalDate(value) : null;
        }
    }

    /// <summary>
    /// Liefert die Statusinformation zum Bestellablauf als Subjekt-Flag.
    /// </summary>
    /// <returns>
    /// Eine Aufzählung mit dem berechneten Bestell-Flag.
    /// </returns>
    public IEnumerable<SubjectTextValueFlag> GetFlags()
    {
        var _GkkBestellStatus = 0;

        // Only the not-transmitted bit is derived; once UebertragenAm is set the flag value is 0.
        if (UebertragenAm == null) _GkkBestellStatus |= FlagNichtÜbertragen;

        yield return new SubjectTextValueFlag(SubjectTextFlagName, _GkkBestellStatus);
    }

    /// <summary>
    /// Bildet die GKK-spezifische Reaktion auf Änderung der Unfallkennzeichnung ab.
    /// </summary>
    public void OnUnfallChanged()
    {
        // Any value other than true, including null, clears the accident date; a newly set
        // accident keeps an existing date and only gets today when none is set.
        if (Unfall != true)
            UnfallVom = null;
        else if (UnfallVom == null)
            UnfallVom = new LocalDate(LocalDate.Today);
    }

    void IWithClean.Clean()
    {
        // Removes every entry with a quantity of zero or below, one at a time, re-searching the
        // list after each removal so the collection is never modified during an enumeration; an
        // empty list needs no pass.
        for (GKKBestellungEntry? SingleArtikel; (SingleArtikel = Artikel.FirstOrDefault(x => x.Menge <= 0)) != null;)
            Artikel.Remove(SingleArtikel);
    }

    /// <summary>
    /// Prüft, ob die Bestellung noch löschbar ist.
    /// </summary>
    /// <returns>
    /// <see langword="true"/>, wenn die Bestellung noch nicht übertragen wurde.
    /// </returns>
    public bool CanDelete() => UebertragenAm == null;
}
