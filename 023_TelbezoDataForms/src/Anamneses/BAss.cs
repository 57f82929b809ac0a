using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

/// <summary>
/// The nursing base assessment (BAss) as a question form; its questions are BAssQuestions, and ScoreHistory keeps the region scores of the versions it was continued from.
/// </summary>
public sealed partial class BAss : IQuestionForm
{
    string IFormWithHtml.Html { get; set; } = null!;

    public static string Name => "BAss";

    public static int FormType => (int)FormTypes.BAss;

    public string ObjectId => Name;

    public Uid ReasonId => null!;

    public bool IsHidden => false;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    Span IFormAsReference2.Span => Span.Unspecified;

    public string Keyword => Name;

    public bool IsEmpty() => this.IsEmptyCore();

    public IEnumerable<Field2> GetDiffFields(bool withDiffs) => this.GetDiffFieldsCore(withDiffs);

    IQuestionForm IQuestionForm.Clone() => Clone();

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    QuestionSet IQuestionAnswerSet.QuestionSet => BAssQuestions.QuestionSet;
}

public sealed partial class BAssScoreHistoryEntry
{
    /// <summary>
    /// The stored scores paired with the regions of set, in order; a region without a stored score
    /// is left out.
    /// </summary>
    public IReadOnlyList<RegionScore> ToRegionScores(QuestionSet set) =>
        [.. set.GetRegionMaxima().Zip(Scores, (region, score) => new RegionScore(region.Region, score, region.Max))];
}

/// <summary>
/// Starts a BAss from the last one: the copy records the template's region scores and date in its
/// ScoreHistory, so the chart can draw them as the earlier result.
/// </summary>
public sealed class BAssFactory : QuestionFormFactoryBase<BAss>
{
    public override int FormType => BAss.FormType;

    protected override void OnCreatedFromTemplate(BAss template, LocalDate? templateDate, BAss result)
    {
        result.ScoreHistory.Add(new BAssScoreHistoryEntry
        {
            Date = templateDate,
            Scores = { template.GetRegionScores().Select(x => x.Score) },
        });
    }
}

/// <summary>
/// The case severity (Fallschwere) of a BAss total: four levels that split the reachable total of
/// BAssQuestions into equal ranges, level 1 starting at 0 points.
/// </summary>
public static class BAssFallschwere
{
    public const int Levels = 4;

    private static readonly int Max = BAssQuestions.QuestionSet.GetRegionMaxima().Sum(x => x.Max);

    private static int From(int level) => (level - 1) * (Max + 1) / Levels;

    public static int LevelFor(int total) => Enumerable.Range(1, Levels).Last(level => total >= From(level));

    public static string RangeText(int level) => $"{From(level)}–{(level == Levels ? Max : From(level + 1) - 1)} Punkte";
}
