/*
 * Defines the client biography form as free-text entries keyed by item number.
 * BiographyLocalization supplies both the form's name and the captions used when building diff
 * fields.
 */
namespace Telbezo.Data.Forms.Biographies;

/// <summary>
/// The biography of a client: one text per item of Localization.ItemsA.
/// </summary>
public sealed partial class Biography : IFormAsReference, IFormWithVersion
{
    public static BiographyLocalization Localization { get; } = new();

    /// <summary>
    /// Because Keyword returns Name, "Biografie" serves as both.
    /// </summary>
    public static string Name => Localization.Name;

    public static int FormType => (int)FormTypes.Biography;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    public string Keyword => Name;

    public bool IsHidden => false;

    string IFormWithHtml.Html { get; set; } = null!;

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    /// <summary>
    /// Whitespace-only texts count as empty, and a biography with no entries at all is empty too.
    /// </summary>
    public bool IsEmpty() => Entries.Values.All(string.IsNullOrWhiteSpace);

    /// <summary>
    /// Entry keys are matched by number against ItemsA, which provides the captions.
    /// </summary>
    public IEnumerable<Field2> GetDiffFields(bool withDiffs) => TextEntriesForm.GetFields(Entries, Localization.ItemsA, DiffOperations, withDiffs);
}

public class BiographyLocalization
{
    public string Name => "Biografie";

    public IReadOnlyDictionary<int, string> ItemsA { get; } = new Dictionary<int, string>
    {
        { 1, "Herkunft und Familie" },
        { 2, "Kindheit und Jugend" },
        { 3, "Schule, Ausbildung und Beruf" },
        { 4, "Partnerschaft und Kinder" },
        { 5, "Wohnorte und Wohnsituation" },
        { 6, "Hobbys, Interessen und Vorlieben" },
        { 7, "Abneigungen und Ängste" },
        { 8, "Gewohnheiten und Tagesablauf" },
        { 9, "Glaube und Religion" },
        { 10, "Wichtige Lebensereignisse und Bezugspersonen" },
    };
}

public class BiographyViewModel : FormViewModelBase<Biography>, IFormVMWithKeyword
{
    /// <summary>
    /// Forwards the form's keyword, which is its name.
    /// </summary>
    public string Keyword => Data.Keyword;
}
