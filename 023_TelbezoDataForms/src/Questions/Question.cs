namespace Telbezo.Data.Forms.Questions;

/// <summary>
/// FieldId must be unique within a QuestionSet, which indexes questions by it.
/// </summary>
public record Question(
    string Id, 
    int FieldId, 
    QuestionType Type = QuestionType.Text,
    string Text = "",
    string? Note = null,
    string? QuestionGroup = null,
    IReadOnlyList<string>? OptionTexts = null,
    IReadOnlyList<Option>? Options = null,
    string? TemplateKey = null,
    FormTypes? OtherFormTargetType = null,
    ScoringMode ScoringMode = ScoringMode.Maximum
) : IHasOptions
{
    /// <summary>
    /// The named-argument form the question sets call: responseOptions are option texts,
    /// questionGroupId and derivesScoreFromGroup name the group whose options the question takes,
    /// formType is the form an AddOtherForm question adds. The NNN set names Id, FieldId, Text and
    /// Note externalId, order, questionText and explanation (questionPlaceholder is a Note as well).
    /// </summary>
    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public Question(string id = "", int fieldId = 0, QuestionType type = QuestionType.Text, string text = "", string? note = null,
        IReadOnlyList<Option>? options = null, ScoringMode scoringMode = ScoringMode.Maximum, string? questionGroupId = null,
        string? derivesScoreFromGroup = null, IReadOnlyList<string>? responseOptions = null, FormTypes? formType = null,
        string? questionPlaceholder = null, string? externalId = null, int? order = null, string? questionText = null,
        string? explanation = null)
        : this(externalId ?? id, order ?? fieldId, type, questionText ?? text, explanation ?? questionPlaceholder ?? note,
            questionGroupId ?? derivesScoreFromGroup, responseOptions, options, null, formType, scoringMode)
    {
    }

    /// <summary>
    /// Options given as texts (NotfallQuestions); they become OptionTexts.
    /// </summary>
    public Question(string id, int fieldId, QuestionType type, string text, string? note = null, IReadOnlyList<string>? options = null)
        : this(id, fieldId, type, text, note, null, options)
    {
    }
}
