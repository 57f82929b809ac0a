/*
 * Adapts the BESD rating to the shared question-form interfaces: emptiness, diff fields and
 * cloning go to the generic IsEmptyCore and GetDiffFieldsCore helpers and the generated Clone,
 * over BesdQuestions.QuestionSet.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Ratings;

/// <summary>
/// The BESD pain rating as a question form; its questions are BesdQuestions.
/// </summary>
public sealed partial class Besd : IQuestionForm
{
    string IFormWithHtml.Html { get; set; } = null!;

    public static string Name => "BESD";

    public static int FormType => (int)FormTypes.Besd;

    public string ObjectId => Name;

    /// <summary>
    /// ReasonId is always null for this form, while ObjectId is the fixed form name.
    /// </summary>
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

    QuestionSet IQuestionAnswerSet.QuestionSet => BesdQuestions.QuestionSet;
}
