/*
 * Drives the editing of an Anleitung form. It exposes the stored Handlungen as a list keyed by
 * HandlungsPhase, the wound phases to offer and, for each phase, a fixed catalogue of product and
 * method texts to choose from. Load fills the list after the base load and notifies bindings.
 * AfterEdit strips entries with blank descriptions before handing back to the base class.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Google.Protobuf;
using System.Linq;
using System;

namespace Telbezo.Data.Forms.A;

public class AnleitungViewModel : FormViewModelBase0<Anleitung>
{
    public Anleitung Anleitung => Data;

    private KeyedDescriptionList<Handlung, HandlungsPhase>? _handlungen;
    public KeyedDescriptionList<Handlung, HandlungsPhase>? Handlungen
    {
        // Assigned only in Load, so it stays null until the first load completes.
        get => _handlungen;
        private set => _handlungen = value;
    }

    /// <summary>
    /// Reuses the shared static array, so phases appear in the order defined there.
    /// </summary>
    public IEnumerable<HandlungsPhase> HandlungsPhasen => AnleitungLocalization.HandlungsPhasenWunde;

    /// <summary>
    /// Exposes the lookup as a delegate; each call runs GetBeschreibung anew.
    /// </summary>
    public Func<HandlungsPhase, string[]> BeschreibungenOfHandlungsPhaseProvider => GetBeschreibung;
    public string[] GetBeschreibung(HandlungsPhase phase)
    {
        // Returns a fresh array per call. Entries indented by three spaces follow an unindented
        // heading, for example 'mechanisch' then '   sterile Kompresse', so the spaces are part of
        // the text and must be kept. Vorbereitung, Hautpflege, Sonstiges and Unspecified fall to
        // the default arm and get an empty array.
        return phase switch
        {
            // Spülen, Waschen
            HandlungsPhase.WundeNassphase =>
            [
                "NaCl 0,9%",
                "Betaisadona® pur",
                "Octenisept®",
                "Octenilin® Wundspülung",
                "Ecolav® NaCl 0,9%",
                "Actimaris®",
                "Ringerlösung",
            ],
            HandlungsPhase.WundeDebridement =>
            [
                "mechanisch",
                "   sterile Kompresse",
                "autolytisch",
                "   Octenilin® Gel",
                "   Nu-Gel® Hydrogel",
                "   Actimaris® Gel",
                "enzymatisch",
                "   Iruxolum Mono",
                "biochirurgisch",
                "   Fliegenlarven"
            ],
            HandlungsPhase.WundeTherapie =>
            [
                "Kaltplasmatherapie",
                "Lasertherapie",
                "Unterdrucktherapie"
            ],

            // Abdeckung, Verband
            HandlungsPhase.WundeWundabdeckung =>
            [
                "PU-Schaumverband nicht klebend",
                "   Mepilex®",
                "   Mepilex® Lite",
                "   Mepilex® XT",
                "   Tielle®",
                "   Allevyn®",
                "   Allevyn® Heel-Ellbogen",
                "   Perma Foam®",
                "   Aquacel Foam non adhaesive®",
                "   Momosan® Verbandplatten",
                "PU-Schaumverband mit Haftrand",
                "   Mepilex Border®",
                "   Alevyn Gentle Border®",
                "   Allevyn® klebend",
                "   Allevyn adhaesive®",
                "Folie",
                "   Op Site®",
                "   Transparentverband",
                "Hydrokolloid",
                "   Varihesive®",
                "   Varihesive® extgradünn",
                "Absorber Mesorb®",
                "Superabsorber Zetuvit Plus®",
                "Op-Site Spray",
                "Wundverband Cosmopor®",
                "Kompresse",
                "   Saugkompresse",
                "   Mullkompresse",
                "   Metallwundkompresse",
                "   Folienkompresse",
                "   Zellstoffkompr. Mullauflage",
                "   Zellstoffkompr. Vliesauflage",
                "   Salbenkompresse INADINE®",
                "   Salbenkompresse ohne Antibiotika",
                "Fixation",
                "   Mefix® Fixiervlies",
                "   Mullbinde elastisch",
                "   Fixierbinde selbsthaftend",
                "   Trikotschlauchverband",
                "   Netzschlauchverband",
                "   Fingerling"
            ],

            HandlungsPhase.WundeWundrandschutz =>
            [
                "Sensi Care®",
                "dline® Zinc Creme",
            ],
            HandlungsPhase.WundeWundfueller =>
            [
                "Hydrofaser",
                "   Aquacel® Extra",
                "   Urgoclean®",
                "   Durafiber®",
                "Hydrofaser mit Silber",
                "   Aquacel® AG + Extra",
                "Alginat",
                "   Suprasorb A®",
                "   Nuderm® Kompresse",
                "   Kaltostat® Tamponade",
                "   Kaltostat® Kompresse",
                "   Silvercell® Tamponade",
                "Silberverband",
                "   Acticoat flex®",
                "Promogran Prothease®",
                "Vliwaktiv Aktivkohle",
                "Medihoney",
                "in die Wunde direkt",
                "Cutimed Sorbact® Kompresse",
                "Cutimed Sorbact® Tamponade",
                "Aktivkohle Vliwaktiv®",
                "Superabsorber",
                "   RespSorb® Super",
                "   Sorbion®",
                "   Zetuvit Plus®",
                "Distanzgitter",
                "   Adaptic®",
                "   Sorbion plus®",
                "   Momosan®",
                "   Urgotül®",
                "Momosan® Kompressen",
                "Salbenkompresse INADINE®",
                "Salbenkompresse ohne Antibiotika"
            ],
            _ => []
        };
    }

    protected override async Task Load()
    {
        // Awaited first so that the list below is built from whatever Data the base load leaves.
        await base.Load();
        // A null Data yields an empty list instead of a null reference.
        Handlungen = new(Data?.Handlungen ?? []);
        // Signals a change of Anleitung so bindings to it re-read the freshly loaded data.
        RaisePropertyChanged(nameof(Anleitung));
    }

    public override void AfterEdit()
    {
        // Removes every Handlung whose Description is null, empty or only whitespace; ToArray
        // takes a snapshot first so removals do not alter the sequence being filtered while it is
        // walked.
        foreach (var x in Data.Handlungen.Where(x => string.IsNullOrEmpty(x.Description?.Trim())).ToArray())
        {
            Data.Handlungen.Remove(x);
        }
        // Cleanup runs before the base AfterEdit, so the base sees the pruned list.
        base.AfterEdit();
    }

    /// <summary>
    /// Hides the base member and forwards the Anleitung unchanged to it.
    /// </summary>
    public new void SetData(Anleitung anleitung)
    {
        base.SetData(anleitung);
    }
}
