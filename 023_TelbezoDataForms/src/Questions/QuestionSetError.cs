/*
 * A question set validation error pairing a rule with detail, printed as "Rule: Detail".
 */
namespace Telbezo.Data.Forms.Questions;

public sealed record QuestionSetError(string Rule, string Detail)
{
	public override string ToString() => $"{Rule}: {Detail}";
}
