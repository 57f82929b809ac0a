/*
 * Emergency-plan form that uses its name as object ID and keyword, reports form type 12 and a
 * hospital-stay span, and answers with the shared NotfallQuestions set.
 */
using System.Collections.Generic;
using Telbezo.Data.Forms;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

public sealed partial class Notfall : IQuestionForm
{
    string IFormWithHtml.Html { get; set; } = null!;

    public static string Name => "Notfall";
    /// <summary>
    /// Same value as FormTypes.Notfall; IForm.FormType returns this static value.
    /// </summary>
    public static int FormType => 12;

    public string ObjectId => Name;

    public Uid ReasonId => null!;

    public bool IsHidden => false;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    Span IFormAsReference2.Span => Span.WhileHospitalStay;

    public string Keyword => Name;

    /// <summary>
    /// Emptiness and diff fields are computed by shared core helpers.
    /// </summary>
    public bool IsEmpty() => this.IsEmptyCore();

    public IEnumerable<Field2> GetDiffFields(bool withDiffs) => this.GetDiffFieldsCore(withDiffs);

    IQuestionForm IQuestionForm.Clone() => Clone();

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    QuestionSet IQuestionAnswerSet.QuestionSet => NotfallQuestions.QuestionSet;
}
