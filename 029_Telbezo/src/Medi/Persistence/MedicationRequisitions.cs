using System.ComponentModel.DataAnnotations;

namespace Telbezo.Medi.Persistence;

/// <summary>
/// Rezeptanforderung VORMERK/ROUTINE in der TAbruf-Tabelle. OidGda + SentAt dienen als
/// Idempotenz-Schlüssel wie bei Rezeptbestellungen. Je Medikament höchstens eine
/// Anforderung (SeniorMedikamentId unique).
/// </summary>
public class MedicationRequisitions
{
    [Key]
    public int Id { get; set; }

    /// <summary>Zeitpunkt, zu dem die Anforderung erstellt wurde.</summary>
    public DateTime Date { get; set; }

    /// <summary>Referenz auf den Pfleger in Senior (tUSERS.ID).</summary>
    public int PflegerId { get; set; }

    /// <summary>OID der Krankenhaus-Senior-Tenant = OID der XML-Datei im Prozessordner.</summary>
    public string OidGda { get; set; } = string.Empty;

    /// <summary>Zeitpunkt der modeint-Versendung an rpcm. Null = offen/noch nicht gesendet.</summary>
    public DateTime? SentAt { get; set; }

    /// <summary>Referenz auf das Medikament in Senior (tMEDIKAMENTE.ID).</summary>
    public int SeniorMedikamentId { get; set; }

    /// <summary>Einzelbedarf ("1") oder vormerkbare Menge ("2" trimestral).</summary>
    public string? Amount { get; set; }

    /// <summary>Freitext-Notiz, wird als modeint:NOTE mitgesendet (z.B. RTF).</summary>
    public string? Note { get; set; }
}
