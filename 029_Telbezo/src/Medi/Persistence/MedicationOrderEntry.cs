using System.ComponentModel.DataAnnotations;

namespace Telbezo.Medi.Persistence;

/// <summary>
/// Eintrag in einer Medikamenten-Bestellung. Ein Kopf (MedicationOrders) kann mehrere
/// Einträge haben.
/// </summary>
public class MedicationOrderEntry
{
    [Key]
    public int Id { get; set; }

    /// <summary>Referenz auf die MedicationOrders (Bestellkopf).</summary>
    public int MedicationOrderId { get; set; }

    /// <summary>Referenz auf den Pfleger in Senior (tUSERS.ID).</summary>
    public int PflegerId { get; set; }

    /// <summary>Referenz auf das Medikament in Senior (tMEDIKAMENTE.ID).</summary>
    public int SeniorMedikamentId { get; set; }

    /// <summary>Freitext-Notiz.</summary>
    public string? Note { get; set; }

    /// <summary>Mengenangabe.</summary>
    public string? Amount { get; set; }
}
