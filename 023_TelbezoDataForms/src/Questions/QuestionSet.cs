/*
 * Holds one form's questions and question groups, and finds a question by its field id or a group
 * by its id through dictionaries built on the first lookup.
 */
namespace Telbezo.Data.Forms.Questions;

public record QuestionSet
{
    public string Id { get; init; } = string.Empty;
    public string Text { get; init; } = string.Empty;
    public bool IsScoringForm;
    public IReadOnlyList<Question> Questions { get; init; } = [];
    public IReadOnlyList<QuestionGroup> QuestionGroups { get; init; } = [];

    /// <summary>
    /// Each dictionary is built from the current property values on first use, so init-set
    /// Questions and QuestionGroups are included; a duplicate FieldId or group Id throws then.
    /// </summary>
    readonly Lazy<IReadOnlyDictionary<int, Question>> _byFieldId;
    readonly Lazy<IReadOnlyDictionary<string, QuestionGroup>> _groupsById;

    public QuestionSet()
    {
        _byFieldId = new(() => Questions.ToDictionary(q => q.FieldId));
        _groupsById = new(() => QuestionGroups.ToDictionary(g => g.Id));
    }

    /// <summary>
    /// A `with` copy runs this constructor before its init setters, so fresh Lazy instances keep a
    /// copy from reusing the original's cached lookups.
    /// </summary>
    protected QuestionSet(QuestionSet original)
    {
        _byFieldId = new(() => Questions.ToDictionary(q => q.FieldId));
        _groupsById = new(() => QuestionGroups.ToDictionary(g => g.Id));
        Id = original.Id;
        Text = original.Text;
        IsScoringForm = original.IsScoringForm;
        Questions = original.Questions;
        QuestionGroups = original.QuestionGroups;
    }

    public Question? ByFieldId(int fieldId) => _byFieldId.Value.TryGetValue(fieldId, out var q) ? q : null;

    /// <summary>
    /// A null id returns null without building the dictionary.
    /// </summary>
    public QuestionGroup? GroupById(string? id) => id is not null && _groupsById.Value.TryGetValue(id, out var g) ? g : null;
}

public record QuestionGroup(string Id, IReadOnlyList<string>? OptionTexts = null, IReadOnlyList<Option>? Options = null) : IHasOptions;
