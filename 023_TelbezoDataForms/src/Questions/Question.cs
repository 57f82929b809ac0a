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
) : IHasOptions;
