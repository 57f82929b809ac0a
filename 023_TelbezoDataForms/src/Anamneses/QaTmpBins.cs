/*
 * Contracts for question-based forms: answers in a protobuf map keyed by field id, the question
 * set they answer, and view models exposing both by region.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

public interface IFormVMWithQuestions : IFormVM
{
    IQuestionAnswerSet Data { get; }
    IEnumerable<QuestionRegion> Regions { get; }
}

public interface IQuestionAnswerSet
{
    Google.Protobuf.Collections.MapField<int, string> Entries { get; }
    QuestionSet QuestionSet { get; }
}


public interface IQuestionEntry
{
    Question Question { get; }
}
