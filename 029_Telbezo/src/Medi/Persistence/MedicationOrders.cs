using System.ComponentModel.DataAnnotations;

namespace Telbezo.Medi.Persistence;

/// <summary>
/// Kopf einer Medikamenten-Bestellung in der Trigger-Tabelle. Einträge liegen in
/// MedicationOrderEntry. OidGda + SentAt dienen als Idempotenz-Schlüssel für die
/// modeint-Bestellung an rpcm: eine (oid, gda)-Kombination wird genau einmal
/// versendet, Folgebestellungen derselben Station bekommen eine neue gda.
/// </summary>
public class MedicationOrders
{
    [Key]
    public int Id { get; set; }

    /// <summary>Zeitpunkt, zu dem die Bestellung erstellt wurde.</summary>
    public DateTime Date { get; set; }

    /// <summary>Referenz auf den Pfleger in Senior (tUSERS.ID).</summary>
    public int PflegerId { get; set; }

    /// <summary>OID der Krankenhaus-Senior-Tenant = OID der XML-Datei im Prozessordner.</summary>
    public string OidGda { get; set; } = string.Empty;

    /// <summary>Zeitpunkt der modeint-Versendung an rpcm. Null = offen/noch nicht gesendet.</summary>
    public DateTime? SentAt { get; set; }

    /// <summary>Freitext-Notiz, wird als modeint:NOTE mitgesendet (z.B. RTF).</summary>
    public string? Note { get; set; }

    /// <summary>Nav-Property: Einträge (aktuelles Medikament + beliebige in-warteschlangen Folgebestellungen desselben Pflegers).</summary>
    public List<MedicationOrderEntry> Medications { get; set; } = [];
}
