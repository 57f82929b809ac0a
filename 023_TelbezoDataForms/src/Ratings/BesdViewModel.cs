/*
 * Extends the generic question form for Besd data with a running total of the selected option
 * scores and a German display line for it.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Ratings;

public class BesdViewModel: QuestionFormViewModelBase<Besd>
{
    private static readonly Question[] ScoredQuestions = BesdQuestions.QuestionSet.Questions
        .Where(q => q.Options != null && q.Options.Any(o => o.Score.HasValue))
        .ToArray();

    private static readonly int[] ScoredFieldIds = ScoredQuestions.Select(q => q.FieldId).ToArray();

    /// <summary>
    /// Built from BesdQuestions, this is 5 scored questions × 2 = 10.
    /// </summary>
    private static readonly int MaxSum = ScoredQuestions.Sum(q => q.Options!.Max(o => o.Score ?? 0));

    public int Sum => ScoredFieldIds.Sum(id => new QuestionEntry(Data, id).GetSelectedScore());

    public string SumDisplay => $"{Sum} Punkte von maximal {MaxSum} möglichen Punkten.";

    protected override async Task SetData(FormContext context, Besd data)
    {
        await base.SetData(context, data);

        foreach (var q in Entries.OfType<QuestionEntry>().Where(e => ScoredFieldIds.Contains(e.Key)))
        {
            // Only SumDisplay is announced; Sum is recalculated on every read.
            q.PropertyChanged += (_, _) => RaisePropertyChanged(nameof(SumDisplay));
        }
    }
}
