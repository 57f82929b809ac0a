/*
 * Scores a Braden form in its view model and keeps the summary text current while items are
 * answered.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Ratings;

/// <summary>
/// Sums the Braden items; a complete rating of RiskLimit points or less marks a pressure ulcer risk.
/// </summary>
public class BradenViewModel : QuestionFormViewModelBase<Braden>
{
    public const int RiskLimit = 18;

    /// <summary>
    /// Builds fresh entries over Data on each read, one per question, so Sum and IsComplete reflect
    /// the current answers; for example, all six items at 3 give 18, which counts as a risk.
    /// </summary>
    private IEnumerable<QuestionEntry> Items => BradenQuestions.QuestionSet.Questions.Select(q => new QuestionEntry(Data, q.FieldId));

    public int Sum => Items.Sum(e => e.GetSelectedScore());

    public bool IsComplete => Items.All(e => !e.IsValueEmpty());

    public bool HasRisk => IsComplete && Sum <= RiskLimit;

    public string SumDisplay => !IsComplete ? $"{Sum} Punkte (unvollständig)"
        : HasRisk ? $"{Sum} Punkte: Dekubitusrisiko" : $"{Sum} Punkte: kein erhöhtes Dekubitusrisiko";

    protected override async Task SetData(FormContext context, Braden data)
    {
        await base.SetData(context, data);
        foreach (var e in Entries.OfType<QuestionEntry>())
        {
            // When an answer changes, only SumDisplay is announced.
            e.PropertyChanged += (_, _) => RaisePropertyChanged(nameof(SumDisplay));
        }
    }
}
