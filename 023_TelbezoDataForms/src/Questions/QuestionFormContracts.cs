/*
 * Sets the contracts for question-based forms: such a form is a protobuf message that also serves
 * as an answer set, with int-keyed QuestionAnswer entries read against a QuestionSet, and it can
 * clone itself and carry a version. The enums name answer shapes, scoring, cardinality and
 * question kinds.
 */
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Collections;
namespace Telbezo.Data.Forms.Questions;
public interface IQuestionForm : IForm, IMessage, IFormAsReference2, IFormAsReference, IFormWithVersion, IFormWithDiff, IFormWithHtml, IQuestionAnswerSet
{
int Version { get; set; }
IQuestionForm Clone();
}
public enum AnswerShape { Text, Int, TextList, IntList, NotedTextList }
public enum ScoringMode { Maximum, Sum }
public enum Cardinality { Single, Multi }
public enum QuestionType
{
/// <summary>
/// Headline has the same value as RegionText, so the two compare equal and a switch can hold a case
/// for only one of them.
/// </summary>
Text, WithNote, Multiselect, MultiselectWithNote, MultiselectWithOptionNotes, RegionText, AddOtherForm,
/// <summary>
/// The name the question form component gives a region title.
/// </summary>
Headline = RegionText
}
public interface IHasOptions
{
IReadOnlyList<string> OptionTexts { get; }
IReadOnlyList<Option> Options { get; }
}
public interface IQuestionAnswerSet
{
MapField<int, QuestionAnswer> Entries { get; }
QuestionSet QuestionSet { get; }
}
public interface IQuestionEntry
{
Question Question { get; }
}
public interface IFormVMWithQuestions : IFormVM
{
IQuestionAnswerSet Data { get; }
IEnumerable<IQuestionEntry> Entries { get; }
}
