/*
 * Supplies the German display texts for a two-part palliative care screening: a title, the two
 * section questions, the recommendation message, and a label per criterion. Criteria are keyed by
 * strings whose first letter names the section: "A-…" for life-limiting illnesses and "B-…" for
 * unmet care needs. The view model relies on that first letter to split the keys into its two
 * selectable lists and to route saved keys back to the right list. Descriptions carries a longer
 * explanatory text under the same keys as Items.
 */
using System.Collections.Generic;

namespace Telbezo.Data.Forms.Palliativ;

public class PCSToolLocalization
{
    public string Name => "P-CaRES";

    /// <summary>
    /// Question for section A; in the view model, section B becomes visible (IsBsVisible) as soon
    /// as any A criterion is selected.
    /// </summary>
    public string A_Name => "Hat der/die PatientIn eine lebenszeitverkürzende Krankheit?";

    public string B_Name => "Hat der/die PatientIn zwei oder mehrere unerfüllte Palliative Care Bedürfnisse?";

    /// <summary>
    /// Corresponds to the view model's PCIndicated flag, which is set when two or more B criteria
    /// are selected.
    /// </summary>
    public string PC_Indicated => "Palliative Care Konsil empfohlen!";

    /// <summary>
    /// A public field, so each instance owns its own dictionary. Every key must start with 'A' or
    /// 'B', because InitializeEdit keeps only keys with those first letters and drops any other key
    /// from both lists.
    /// </summary>
    public Dictionary<string, string> Items = new()
    {
        { "A-1", "Fortgeschrittene Demenz oder Erkrankung des ZNS" },
        { "A-2", "Fortgeschrittener Krebs" },
        { "A-3", "Endstadium Nierenkrankheit" },
        { "A-4", "Fortgeschrittene COPD" },
        { "A-5", "Fortgeschrittene Herzinsuffizienz" },
        { "A-6", "Endstadium Leberkrankheit" },
        { "A-7", "Septischer Schock" },
        { "A-8", "Einschätzung durch Arzt oder Betreuungsperson/en - hohe Chance auf beschleunigten Tod" },
        { "B-1", "häufige Arztbesuche" },
        { "B-2", "Unkontrollierte Symptome" },
        { "B-3", "Funktionelle Verschlechterung" },
        { "B-4", "Unsicherheiten bezüglich der Pflegeziele und/oder Sorge bei pflegenden Personen" },
        { "B-5", "Überraschungsfrage" }
    };

    /// <summary>
    /// Uses the same keys as Items; the view model's selection logic does not read these texts.
    /// </summary>
    public Dictionary<string, string> Descriptions = new()
    {
        { "A-1", "(z.B. einen oder mehrere Schlaganfälle, ALS, Parkinson): Hilfe für die hygienischen und Mobilitätsmaßnahmen ist notwendig (z.B. Aufstehen und Gehen, Toiletten usw.) und/oder der/die PatientIn ist nicht in der Lage sich verbal adäquat auszudrücken." },
        { "A-2", "Metastasen oder lokal fortschreitende Krankheiten" },
        { "A-3", "Dialysetherapie notwendig oder Creatinin > 6 mg/dl" },
        { "A-4", "durchgehenden Sauerstoffgebrauch (LTOT - Langzeit-Sauserstofftherapie) zu Hause oder chronische Dyspnoe im Ruhezustand." },
        { "A-5", "Chronische Dyspnoe, Brustschmerzen oder Erschöpfung nach minimaler Bewegung oder in Ruhezustand." },
        { "A-6", "wiederkehrender Aszites, GI-Blutung oder hepatische Encephalopathie" },
        { "A-7", "(z.B. Zeichen von Organversagen auf Grund einer Infektion): es braucht ICU Aufnahme und hat eine signifikate vorher bestehende komorbide Erkrankung." },
        { "A-8", "Beispiele Hüftfraktur > alter als 80; schwere Traumata bei älteren Personen (mehrfache Rippenbrüche, Gehirnblutungen), fortgeschrittenes AIDS, usw." },
        { "B-1", "2 oder mehrere Notfallaufnahmen oder Zuweisungen bzw. Aufnahmen im Krankenhaus innerhalb der letzen 6 Monate." },
        { "B-2", "Vorstellung auf Grund von nicht beherrschten, unbehandelten Symptomen: z.B. Schmerz, Dyspnoe, Depression, Müdigkeit / Erschöpfung, usw." },
        { "B-3", "z.B. Mobilitätsverlust, häufige Stürze, verminderte orale Nahrungsaufnahme, Hautläsionen, usw." },
        { "B-4", "Pflegende Person kann langfristige Bedürfnisse nicht erfüllen; Unsicherheiten betreffend der Ziele der Pflege." },
        { "B-5", "Sie wären nicht überrascht, wenn diese/r PatientIn innerhalb der nächsten 12 Monaten stirbt?" }
    };
}
