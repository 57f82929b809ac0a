/*
 * Gives the Anleitung message an emptiness check and pairs it with a localization object. That
 * object holds the form's display name, the ordered list of wound care phases, and full and
 * abbreviated labels for each phase. The static Name reads through the single shared Localization
 * instance, so both expose the same text.
 */
using Google.Protobuf;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Data.Forms.A;

public partial class Anleitung : IMessage<Anleitung>
{
    public static string Name => Localization.Name;

    public static AnleitungLocalization Localization { get; } = new AnleitungLocalization();

    /// <summary>
    /// True when no Handlung has a non-empty Beschreibung, which includes an empty list;
    /// whitespace-only text counts as filled here.
    /// </summary>
    public bool IsEmpty()
    {
        return !Handlungen.Where(x => !string.IsNullOrEmpty(x.Beschreibung)).Any();
    }
}

public class AnleitungLocalization
{

    /// <summary>
    /// Nine wound phases in display order; Unspecified is left out.
    /// </summary>
    public static HandlungsPhase[] HandlungsPhasenWunde = [
        HandlungsPhase.WundeVorbereitung,
        HandlungsPhase.WundeNassphase,
        HandlungsPhase.WundeDebridement,
        HandlungsPhase.WundeTherapie,
        HandlungsPhase.WundeWundrandschutz,
        HandlungsPhase.WundeWundfueller,
        HandlungsPhase.WundeWundabdeckung,
        HandlungsPhase.WundeHautpflege,
        HandlungsPhase.WundeSonstiges];

    public string Name = "Anleitung";

    public Dictionary<HandlungsPhase, string> HandlungsPhase_Enum_X => HandlungsPhase_Enum;
    /// <summary>
    /// Both label tables build a new dictionary on every access, so edits to a returned instance
    /// are not kept; Unspecified maps to an empty string, and in the abbreviation table Sonstiges
    /// does too.
    /// </summary>
    public static Dictionary<HandlungsPhase, string> HandlungsPhase_Enum => new()
    {
        {HandlungsPhase.Unspecified, string.Empty},
        {HandlungsPhase.WundeVorbereitung, "Vorbereitung"},
        {HandlungsPhase.WundeNassphase, "Nassphase/Wundreinigung/Wunddesinfektion"},
        {HandlungsPhase.WundeDebridement, "Débridement"},
        {HandlungsPhase.WundeTherapie, "Therapie"},
        {HandlungsPhase.WundeWundrandschutz, "Wundrandschutz"},
        {HandlungsPhase.WundeWundfueller, "Wundfüller"},
        {HandlungsPhase.WundeWundabdeckung, "Wundabdeckung"},
        {HandlungsPhase.WundeHautpflege, "Hautpflege"},
        {HandlungsPhase.WundeSonstiges, "Sonstiges"}
    };
    public static Dictionary<HandlungsPhase, string> HandlungsPhaseAbk_Enum => new()
    {
        {HandlungsPhase.Unspecified, string.Empty},
        {HandlungsPhase.WundeVorbereitung, "VB"},
        {HandlungsPhase.WundeNassphase, "NP"},
        {HandlungsPhase.WundeDebridement, "Dé"},
        {HandlungsPhase.WundeTherapie, "Th"},
        {HandlungsPhase.WundeWundrandschutz, "WR"},
        {HandlungsPhase.WundeWundfueller, "WF"},
        {HandlungsPhase.WundeWundabdeckung, "WA"},
        {HandlungsPhase.WundeHautpflege, "HP"},
        {HandlungsPhase.WundeSonstiges, ""}
    };

}
