/*
 * Stores the psychosocial check as numbered texts in Entries, labelled from one shared static
 * Localization; TextEntriesForm turns them into fields in label order, followed by any entries
 * whose number has no label, each with its diffs when requested.
 */
namespace Telbezo.Data.Forms.Psychochecks;

/// <summary>
/// The psychosocial check of a client: one text per item of Localization.ItemsA.
/// </summary>
public sealed partial class Psychocheck : IFormAsReference, IFormWithVersion
{
    public static PsychocheckLocalization Localization { get; } = new();

    public static string Name => Localization.Name;

    public static int FormType => (int)FormTypes.Psychocheck;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    public string Keyword => Name;

    public bool IsHidden => false;

    string IFormWithHtml.Html { get; set; } = null!;

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    /// <summary>
    /// Empty when every text is null or whitespace, which includes a check that has no entries at
    /// all.
    /// </summary>
    public bool IsEmpty() => Entries.Values.All(string.IsNullOrWhiteSpace);

    public IEnumerable<Field2> GetDiffFields(bool withDiffs) => TextEntriesForm.GetFields(Entries, Localization.ItemsA, DiffOperations, withDiffs);
}

public class PsychocheckLocalization
{
    public string Name => "Psychocheck";

    /// <summary>
    /// The keys are entry numbers; an entry whose key is missing from this table is still shown,
    /// labelled "Feld" followed by its number.
    /// </summary>
    public IReadOnlyDictionary<int, string> ItemsA { get; } = new Dictionary<int, string>
    {
        { 1, "Stimmung und Befinden" },
        { 2, "Antrieb und Interessen" },
        { 3, "Ängste und Sorgen" },
        { 4, "Schlaf" },
        { 5, "Orientierung und Gedächtnis" },
        { 6, "Verhalten" },
        { 7, "Soziale Kontakte" },
        { 8, "Belastung der Angehörigen" },
        { 9, "Vereinbarte Unterstützung" },
    };
}

public class PsychocheckViewModel : FormViewModelBase<Psychocheck>, IFormVMWithKeyword
{
    public string Keyword => Data.Keyword;
}
