/*
 * Extension methods that read a question form and its entries. They decide whether a form counts
 * as empty, render each field as a Markdown field with its diff operations, split entry lists into
 * titled sections, and total scores over nested entry groups. Field order comes from
 * OrderedFieldIds, which yields the question set's field ids first and then any answered keys the
 * set no longer defines, so orphaned answers are still rendered and still checked for emptiness.
 */
using Telbezo.Data.Poco;

namespace Telbezo.Data.Forms.Questions;

public static class QuestionFormExtensions
{
	/// <summary>
	/// A form with no fields counts as empty. Information-type questions are skipped. Answers whose
	/// question is gone (Question null) are still checked, because IsInformation returns false for
	/// null.
	/// </summary>
	public static bool IsEmptyCore(this IQuestionForm form)
	{
		return OrderedFieldIds(form).Select(k => new QuestionEntry(form, k)).Where(x => !QuestionKinds.IsInformation(x.Question)).All(x => x.IsEmpty());
	}

	public static System.Collections.Generic.IEnumerable<Field2> GetDiffFieldsCore(this IQuestionForm form, bool withDiffs)
	{
		return OrderedFieldIds(form).Select(k =>
		{
			var entry = new QuestionEntry(form, k);
			// With withDiffs false every field gets an empty diff array; otherwise it gets only
			// the form's diff operations whose Field equals this id.
			var diffs = withDiffs ? form.DiffOperations.Where(d => d.Field == k).ToArray() : System.Array.Empty<FormFieldDiffOperation>();
			return GetMarkdownField(entry, k, diffs);
		});
	}

	private static FieldMD GetMarkdownField(QuestionEntry entry, int k, FormFieldDiffOperation[] diffs)
	{
		if (entry.Question is null)
		{
			// An answer with no matching question keeps its id and display text, under a label
			// saying it is no longer part of the question definition.
			return new FieldMD(k, $"Feld {k} (nicht mehr Teil der Fragendefinition)", entry.GetDisplayText(), string.Empty, true, false, diffs);
		}
		// Lists become Markdown bullet lines, e.g. text values a and b render as "- a", newline,
		// "- b". Int answers are mapped through GetDisplay, and any other value case renders as an
		// empty string.
		var answer = entry.Value.ValueCase switch
		{
			QuestionAnswer.ValueOneofCase.IntValue => entry.GetDisplay(entry.Value.IntValue),
			QuestionAnswer.ValueOneofCase.TextValue => entry.Value.TextValue,
			QuestionAnswer.ValueOneofCase.TextValues => "- " + string.Join(System.Environment.NewLine + "- ", entry.Value.TextValues.Values),
			QuestionAnswer.ValueOneofCase.IntValues => "- " + string.Join(System.Environment.NewLine + "- ", entry.Value.IntValues.Values.Select(entry.GetDisplay)),
			QuestionAnswer.ValueOneofCase.NotedStringValues => GetMradownNotedStringValue(entry),
			_ => string.Empty,
		};

		return new FieldMD(k, entry.Question.Text.Trim(), answer, diffs);
	}

	private static string GetMradownNotedStringValue(QuestionEntry entry)
	{
		var items = entry.Value.NotedStringValues.Values.ToList();
		// Builds a two-column Markdown table with blank headers and one row per item holding value
		// and note, where a null value or note becomes an empty cell.
		string result = "|   |   |" + System.Environment.NewLine + "|---|---|";
		var itemsText = items.Select(x => $"| {x.Value ?? string.Empty} | {x.Note ?? string.Empty} |");
		return result + System.Environment.NewLine + string.Join(System.Environment.NewLine, itemsText);
	}

	/// <summary>
	/// The first yield is always the untitled leading section, which is empty when the list starts
	/// with a region entry.
	/// </summary>
	public static System.Collections.Generic.IEnumerable<(string? Region, IQuestionEntry[] entries)> SplitIntoSections(this System.Collections.Generic.IEnumerable<IQuestionEntry> entries)
	{
		string? currentSectionTitle = null;
		var currentSection = new System.Collections.Generic.List<IQuestionEntry>();
		foreach (var entry in entries)
		{
			// A RegionText entry closes the current section and starts a new one titled with its
			// text; the region entry itself is put in no section.
			if (entry is QuestionEntry { Question.Type: QuestionType.RegionText})
			{
				yield return (currentSectionTitle, currentSection.ToArray());

				currentSectionTitle = ((QuestionEntry)entry).Question!.Text;
				currentSection = [];
			}
			else
			{
				currentSection.Add(entry);
			}
		}
		yield return (currentSectionTitle, currentSection.ToArray());
	}

	/// <summary>
	/// Groups are checked recursively through their entries; entries that are neither a group nor a
	/// QuestionEntry give false, or 0 in the score methods below.
	/// </summary>
	public static bool HasValue(this IQuestionEntry entry)
	{
		return entry switch
		{
			QuestionEntryGroup group => group.Entries.Any(HasValue),
			QuestionEntry question => !question.IsEmpty(),
			_ => false,
		};
	}

	public static bool HasAnyScore(this IQuestionEntry entry)
	{
		return entry switch
		{
			QuestionEntryGroup group => group.Entries.Any(HasAnyScore),
			QuestionEntry question => question.HasScore(),
			_ => false,
		};
	}

	public static int GetScoreSum(this IQuestionEntry entry)
	{
		return entry switch
		{
			QuestionEntryGroup group => group.Entries.Sum(GetScoreSum),
			QuestionEntry question => question.GetSelectedScore(),
			_ => 0,
		};
	}

	public static int GetMaxScore(this IQuestionEntry entry)
	{
		return entry switch
		{
			QuestionEntryGroup group => group.Entries.Sum(GetMaxScore),
			QuestionEntry question => MaxScoreOf(question.Question, question.Options),
			_ => 0,
		};
	}

	/// <summary>
	/// Questions with no definition, information questions and questions without Option objects
	/// score 0.
	/// </summary>
	private static int MaxScoreOf(Question? question, object[] options)
	{
		if (question is null || QuestionKinds.IsInformation(question))
		{
			return 0;
		}

		var scores = options.OfType<Option>().ToArray();
		if (scores.Length == 0)
		{
			return 0;
		}

		// A single-answer kind picks one option, so its maximum is the highest option score. A
		// multi-answer kind aggregates all option scores by the question's ScoringMode, e.g.
		// scores 1, 2, 3 give 6 under Sum and 3 otherwise. Missing scores count as 0.
		if (QuestionKinds.For(question.Type).Cardinality != Cardinality.Multi)
		{
			return scores.Max(o => o.Score ?? 0);
		}

		return question.ScoringMode.Aggregate(scores.Select(o => o.Score ?? 0));
	}

	private static IEnumerable<int> OrderedFieldIds(this IQuestionForm form)
	{
		foreach (var question in form.QuestionSet.Questions)
		{
			yield return question.FieldId;
		}

		foreach (var key in ((IQuestionAnswerSet)form).Entries.Keys)
		{
			if (form.QuestionSet.ByFieldId(key) is null)
				yield return key;
		}
	}

}
