using System.Reflection;
using Google.Protobuf.Reflection;
using Telbezo.Data.Forms.A;

namespace Telbezo.Data.Forms.Wunde;

/// <summary>
/// The wound documentation of one wound (ObjectId): its partial wounds (Wunden, keyed by number),
/// the treatment (Anleitung) and, once closed, the closing report. Changed holds the day each
/// partial wound was last assessed.
/// </summary>
public sealed partial class Wundbeschreibungen : IFormAsReference2, IFormWithVersion
{
    public static string Name => "Wunde";

    public static int FormType => (int)FormTypes.Wundbeschreibungen;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    /// <summary>
    /// The keyword of the first partial wound that has one.
    /// </summary>
    public string Keyword => Wunden.OrderBy(x => x.Key).Select(x => x.Value.Keyword).FirstOrDefault(x => x != Name) ?? Name;

    /// <summary>
    /// Hidden once every partial wound is closed.
    /// </summary>
    public bool IsHidden => Wunden.Count > 0 && Wunden.Values.All(x => x.IsHidden);

    Span IFormAsReference2.Span => Span.Unspecified;

    public bool IsEmpty() => Wunden.Count == 0 && string.IsNullOrEmpty(Abschlussbericht);

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    /// <summary>
    /// The shared fields: one per treatment step (field id = its phase).
    /// </summary>
    public IEnumerable<Field2> GetFields(bool withDiffs) =>
        (Anleitung?.Handlungen ?? []).Where(x => !string.IsNullOrEmpty(x.Beschreibung)).Select(x => new Field2((int)x.Phase,
            AnleitungLocalization.HandlungsPhase_Enum[x.Phase], x.Beschreibung, string.Empty, false, false,
            withDiffs ? [.. DiffOperations.Where(d => d.Field == (int)x.Phase)] : []));

    public IEnumerable<Field2> GetDiffFields(bool withDiffs) =>
        Wunden.OrderBy(x => x.Key).SelectMany(x => x.Value.GetFields()).Concat(GetFields(withDiffs))
            .Concat(string.IsNullOrEmpty(Abschlussbericht) ? [] : [new FieldMD("Abschlussbericht", Abschlussbericht)]);
}

/// <summary>
/// One partial wound as assessed on a day.
/// </summary>
public sealed partial class Wundbeschreibung
{
    public bool IsHidden => IsHiddenAt != null || IsHiddenOld;

    public string Keyword => Wundart == Wundarten.Unspecified ? Wundbeschreibungen.Name
        : string.IsNullOrEmpty(Lokalisation?.Name) ? Label(Wundart) : $"{Label(Wundart)}, {Lokalisation.Name}";

    /// <summary>
    /// The assessment as fields, in the order of the form; empty answers are left out.
    /// </summary>
    public IEnumerable<Field2> GetFields()
    {
        var fields = new List<Field2>();
        void Add(string name, string value, string unit = "")
        {
            if (!string.IsNullOrWhiteSpace(value)) fields.Add(new Field2(0, name, value, unit, false, false, []));
        }
        string Join(params string[] parts) => string.Join(", ", parts.Where(x => !string.IsNullOrWhiteSpace(x)));
        string Number(double value) => value == 0 ? string.Empty : value.ToString("0.#");

        Add("Wundart", Join(Wundart == Wundarten.Unspecified ? string.Empty : Label(Wundart), WundartSpezifikation, WundartKlassifikation));
        Add("Lokalisation", Lokalisation?.Name);
        Add("seit", Seit?.ToDateTimeEx2().ToString("dd.MM.yyyy"));
        Add("Länge", Number(Laenge), "cm");
        Add("Breite", Number(Breite), "cm");
        Add("Tiefe", Number(TiefeCm), "cm");
        Add("Fläche", Number(Flaeche), "cm²");
        Add("Wundschmerz", Join(Wundschmerz == 0 ? string.Empty : $"{Wundschmerz}", WundschmerzBeschreibung));
        Add("Wundursachen", Join([.. Wundursachen.Select(Label)]));
        Add("Wundursache", WundursacheSpezifikation);
        Add("Wundstadien", string.Join(Environment.NewLine, Wundstadien.Select(x =>
            Join(Label(x.Verortung), Label(x.Stadium), Label(x.Beschaffenheit), x.Beschreibung))));
        Add("Wundrand", Join([.. WundrandArten.Select(Label)]));
        Add("Wundumgebung", Join([.. WundumgebungsArten.Select(Label)]));
        Add("Exsudation", string.Join(Environment.NewLine, Exsudationen.Select(x =>
            Join(Label(x.Menge), Label(x.Beschaffenheit), Label(x.Farbe)))));
        Add("Infektionszeichen", Join([.. WundinfektionsZeichen.Select(Label)]));
        return fields;
    }

    /// <summary>
    /// The tree holds no texts for the wound enums: the words of the value's proto name without
    /// its prefix (W_ULCUS_CRURIS: Ulcus Cruris); unspecified values give an empty text.
    /// </summary>
    internal static string Label<T>(T value) where T : struct, Enum
    {
        if (Convert.ToInt32(value) == 0) return string.Empty;
        var name = typeof(T).GetField(value.ToString())?.GetCustomAttribute<OriginalNameAttribute>()?.Name ?? value.ToString();
        return string.Join(" ", name.Split('_').Skip(1).Where(x => x.Length > 0).Select(x => x[..1] + x[1..].ToLowerInvariant()));
    }
}

/// <summary>
/// Makes wound documentations: a new one with its first partial wound, or the next version of an
/// earlier one (the copy keeps the assessments but not the photos, which belong to the earlier note).
/// </summary>
public class WundbeschreibungenFactory : IFormByTemplateFactory, IFormWithReferenceFactory
{
    public bool IsSingle => false;

    public int FormType => Wundbeschreibungen.FormType;

    public IForm Create() => Create(null, null);

    /// <summary>
    /// Without an objectId the wound gets a new one.
    /// </summary>
    public IForm Create(Uid reasonId, string objectId = null)
    {
        var form = new Wundbeschreibungen
        {
            ReasonId = reasonId,
            ObjectId = string.IsNullOrEmpty(objectId) ? Guid.NewGuid().ToString() : objectId,
            Date = LocalDate.Today,
        };
        form.Wunden.Add(1, new Wundbeschreibung { Seit = LocalDate.Today });
        return form;
    }

    /// <summary>
    /// A template that is not a Wundbeschreibungen gives a new wound.
    /// </summary>
    public IForm Create(IForm template)
    {
        if (template is not Wundbeschreibungen earlier) return Create();
        var form = earlier.Clone();
        form.Version++;
        form.Date = LocalDate.Today;
        form.Html = string.Empty;
        form.DiffOperations.Clear();
        foreach (var wunde in form.Wunden.Values)
        {
            wunde.Image = null;
            wunde.DiffOperations.Clear();
        }
        return form;
    }
}
