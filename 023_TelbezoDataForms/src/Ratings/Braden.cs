/*
 * Adapts the Braden scale to the question-form interfaces; emptiness and diff fields come from the
 * generic helpers, and the questions come from BradenQuestions.QuestionSet.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Ratings;

/// <summary>
/// The Braden scale (pressure ulcer risk) as a question form; its questions are BradenQuestions.
/// </summary>
public sealed partial class Braden : IQuestionForm
{
    string IFormWithHtml.Html { get; set; } = null!;

    public static string Name => "Braden";

    public static int FormType => (int)FormTypes.Braden;

    public string ObjectId => Name;

    public Uid ReasonId => null!;

    public bool IsHidden => false;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    Span IFormAsReference2.Span => Span.Day;

    public string Keyword => Name;

    public bool IsEmpty() => this.IsEmptyCore();

    public IEnumerable<Field2> GetDiffFields(bool withDiffs) => this.GetDiffFieldsCore(withDiffs);

    IQuestionForm IQuestionForm.Clone() => Clone();

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    /// <summary>
    /// The set whose questions and options this form answers; BradenViewModel sums over the same
    /// set, so both must stay in step.
    /// </summary>
    QuestionSet IQuestionAnswerSet.QuestionSet => BradenQuestions.QuestionSet;
}
