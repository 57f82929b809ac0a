/*
 * Registers each supported question type with its cardinality, note flag, template key and entry
 * factory, and answers questions about types: whether a type is information-only, which kind it
 * has, which answer shape it takes and how several scores combine. Lookups go through a dictionary
 * built from the table, so For throws for any type missing from it.
 */
namespace Telbezo.Data.Forms.Questions;

public sealed record QuestionKind(
	QuestionType Type,
	Cardinality Cardinality,
	bool HasNote,
	string TemplateKey,
	Func<IQuestionAnswerSet, int, QuestionEntry> CreateEntry);

public static class QuestionKinds
{
	/// <summary>
	/// Multiselect types create QuestionMultiSelectEntry, the option-notes variant creates
	/// QuestionNotedMultiSelectEntry, and every other type creates a plain QuestionEntry.
	/// </summary>
	private static readonly IReadOnlyList<QuestionKind> _kinds =
	[
		new(QuestionType.Text,                    Cardinality.Single, false, "question.text",            (qaSet, key) => new QuestionEntry(qaSet, key)),
		new(QuestionType.WithNote,                Cardinality.Single, true,  "question.text",            (qaSet, key) => new QuestionEntry(qaSet, key)),
		new(QuestionType.Multiselect,             Cardinality.Multi,  false, "question.multiselect",     (qaSet, key) => new QuestionMultiSelectEntry(qaSet, key)),
		new(QuestionType.MultiselectWithNote,     Cardinality.Multi,  true,  "question.multiselect",     (qaSet, key) => new QuestionMultiSelectEntry(qaSet, key)),
		new(QuestionType.MultiselectWithOptionNotes, Cardinality.Multi, false, "question.multiselect.notedoptions", (qaSet, key) => new QuestionNotedMultiSelectEntry(qaSet, key)),
		new(QuestionType.RegionText,              Cardinality.Single, false, "question.regiontext",      (qaSet, key) => new QuestionEntry(qaSet, key)),
		new(QuestionType.AddOtherForm,            Cardinality.Single, false, "question.addotherform",    (qaSet, key) => new QuestionEntry(qaSet, key)),
	];

	/// <summary>
	/// ToDictionary throws if two rows share a type, which would make initialization of this class
	/// fail.
	/// </summary>
	private static readonly IReadOnlyDictionary<QuestionType, QuestionKind> _byType =
		_kinds.ToDictionary(k => k.Type);

	/// <summary>
	/// These types carry no answer, so emptiness and maximum-score checks skip them.
	/// </summary>
	public static readonly IReadOnlyList<QuestionType> InformationTypes =
	[
		QuestionType.RegionText,
		QuestionType.AddOtherForm,
	];

	private static readonly System.Collections.Generic.HashSet<QuestionType> _informationTypes =
		new(InformationTypes);

	public static bool IsInformation(QuestionType type) => _informationTypes.Contains(type);

	/// <summary>
	/// A null question is not treated as information.
	/// </summary>
	public static bool IsInformation(Question question) => question is not null && IsInformation(question.Type);

	public static QuestionKind For(QuestionType type) =>
		_byType.TryGetValue(type, out var kind)
			? kind
			: throw new System.ArgumentOutOfRangeException(nameof(type), type, $"Kein QuestionKind fuer QuestionType.{type} definiert.");

	public static AnswerShape ShapeOf(Question question) => ShapeOf(question, question.Options is not null);

	/// <summary>
	/// The shape is int-based only when the first resolved option is an Option; null or empty
	/// options, or a first element of another type, give a text shape.
	/// </summary>
	public static AnswerShape ShapeOf(Question question, object[]? resolvedOptions) =>
		ShapeOf(question, resolvedOptions is [Option _, ..]);

	/// <summary>
	/// Aggregiert die Scores mehrerer ausgewählter Antworten nach Kumulations-Regel (<see cref="ScoringMode"/>).
	/// </summary>
	public static int Aggregate(this ScoringMode mode, IEnumerable<int> scores) => mode switch
	{
		ScoringMode.Sum => scores.Sum(),
		_ => scores.DefaultIfEmpty(0).Max(),
	};

	/// <summary>
	/// Combines cardinality with whether answers are option-based, e.g. a Multiselect question with
	/// options gives IntList and a Text question without options gives Text.
	/// </summary>
	private static AnswerShape ShapeOf(Question question, bool isInt) =>
		For(question.Type).Cardinality switch
		{
			Cardinality.Single => isInt ? AnswerShape.Int : AnswerShape.Text,
			Cardinality.Multi  => isInt ? AnswerShape.IntList : AnswerShape.TextList,
			_ => throw new System.ArgumentOutOfRangeException(nameof(question)),
		};
}
