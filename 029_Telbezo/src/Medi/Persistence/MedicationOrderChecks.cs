using System.ComponentModel.DataAnnotations;

namespace Telbezo.Medi.Persistence;

/// <summary>
/// Abzeichnung einer Rezeptanforderung. Fehlbestände werden als Missing erfasst.
/// </summary>
public class MedicationOrderChecks
{
    [Key]
    public int Id { get; set; }

    /// <summary>Referenz auf die Bestellung (MedicationOrders).</summary>
    public int MedicationOrderId { get; set; }

    /// <summary>Referenz auf den Pfleger in Senior (tUSERS.ID).</summary>
    public int PflegerId { get; set; }

    /// <summary>Zeitpunkt der Abzeichnung.</summary>
    public DateTime Date { get; set; }

    /// <summary>Einträge 1:n — leer = vollständig geliefert.</summary>
    public List<MedicationOrderCheckMissing> Missing { get; set; } = [];
}

/// <summary>Fehlbestand zu einem Medikament der Abzeichnung.</summary>
public class MedicationOrderCheckMissing
{
    [Key]
    public int Id { get; set; }

    /// <summary>
    /// Foreign key to MedicationOrderChecks.Id, configured in AppDbContext.
    /// </summary>
    public int MedicationOrderCheckId { get; set; }

    /// <summary>Referenz auf das Medikament in Senior (tMEDIKAMENTE.ID).</summary>
    public int SeniorMedikamentId { get; set; }

    /// <summary>Optionale Notiz, z.B. warum das Medikament fehlt.</summary>
    public string? Note { get; set; }
}
