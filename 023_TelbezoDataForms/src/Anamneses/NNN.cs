/*
 * Binds the NNN nursing assessment to the shared question-form interfaces. Its name, form type and
 * question set are static and the same for every instance, and the interface members forward to
 * them or to shared helpers.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

/// <summary>
/// The nursing assessment (NNN) as a question form; its questions are
/// NNNQuestions, and Localization names each question by its number.
/// </summary>
public sealed partial class NNN : IQuestionForm
{
    string IFormWithHtml.Html { get; set; } = null!;

    public static string Name => "NNN";

    /// <summary>
    /// Created once and shared by all NNN instances.
    /// </summary>
    public static NNNLocalization Localization { get; } = new();

    public static int FormType => (int)FormTypes.NNN;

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

    QuestionSet IQuestionAnswerSet.QuestionSet => NNNQuestions.QuestionSet;
}

public class NNNLocalization
{
    /// <summary>
    /// Built once from the question set; ToDictionary throws if two questions share a FieldId.
    /// </summary>
    public IReadOnlyDictionary<int, string> ItemsA { get; } = NNNQuestions.QuestionSet.Questions.ToDictionary(q => q.FieldId, q => q.Text);
}

/// <summary>
/// Adds nothing to the generic question-form view model.
/// </summary>
public class NNNViewModel : QuestionFormViewModelBase<NNN>;
