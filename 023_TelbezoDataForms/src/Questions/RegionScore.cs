namespace Telbezo.Data.Forms.Questions;

/// <summary>
/// New in AP-SM-014-D: Score & Absolutbemessung je Abschnitt (Region) —
/// die Datenquelle der <see cref="Results"/>-Region diagram/eval_score_region (AP-QF-007).
/// </summary>
public sealed record RegionScore(string Region, int Score, int Max)
{
  // Percent als Member, Schreibweise PascalCase (AP-SM-014-D)
  public double Percent => Max > 0 ? 100.0 * Score / Max : 0;
}

/// <summary>
/// Sections without a Region are left out entirely, so their scores are not included in any
/// RegionScore.
/// </summary>
public static class RegionScoreExtensions
{
  /// <summary>
  /// New in AP-SM-014-D / -SR-002c: je Abschnitt (→ <see cref="QuestionFormExtensions.SplitIntoSections"/>;
  /// die dortigen Zuordnungsregeln: Region, Marker; das Score-/MaxScore-Verhalten je Question-Typ —
  /// nichtkritisch — s. Mehrfachuntersuchung §2.5): Score = Summe der
  /// FormField-Werte (Question.ScoreSum), Max = Summe der MaxScore. Verschachtelte Blöcke tragen
  /// Score/Max wie alle Fragen.
  /// AP-SR-002p: die Reihenfolge = Erscheinungsfolge in der Vermittlung (s.
  /// <see cref="QuestionSetExtensions.GetQuestionEntries"/>).
  /// </summary>
  public static IReadOnlyList<RegionScore> GetRegionScores(this IQuestionAnswerSet qaSet) => [.. QuestionFormExtensions.SplitIntoSections(qaSet.GetQuestionEntries())
    .Where(s => s.Region != null)
    .Select(s => new RegionScore(s.Region!, s.entries.Sum(e => e.GetScoreSum()), s.entries.Sum(e => e.GetMaxScore())))];

  /// <summary>
  /// New in AP-RJ-004 (std79.md §2.5): GetRegionScores über ein leeres Antwortblatt je QuestionSet
  /// (die Syntax-Entität bewahrt Absolutbemessung und Regionenfolge) —
  /// für die Auswertungsabbildung (ExaResults.ScoreString), decoding-frei in Open.
  /// </summary>
  public static IReadOnlyList<(string Region, int Max)> GetRegionMaxima(this QuestionSet set) =>
    [.. GetRegionScores(new UnansweredSet(set)).Select(x => (x.Region, x.Max))];

  // ein QuestionSet ohne Antworten (alle Werte null → GetScoreSum/GetMaxScore je Typ)
  private sealed class UnansweredSet : IQuestionAnswerSet
  {
    /// <summary>
    /// The empty answer map means every score is computed for unanswered questions. Only Max is
    /// used by GetRegionMaxima, and it keeps the section order of the answered case.
    /// </summary>
    public UnansweredSet(QuestionSet set) { QuestionSet = set; Entries = new(); }
    public Google.Protobuf.Collections.MapField<int, QuestionAnswer> Entries { get; }
    public QuestionSet QuestionSet { get; }
  }
}
