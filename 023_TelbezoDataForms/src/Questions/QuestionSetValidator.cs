/*
 * Checks a QuestionSet against a fixed series of rules and collects each violation as a
 * QuestionSetError with a rule code, rather than stopping at the first one. Validate runs the
 * checks in order: identity rules for FieldIds, Ids and group Ids, then group references, option
 * shape and key uniqueness, and finally option behaviour on the options each question actually
 * uses, taken from the question or else from its group. EnsureValid wraps Validate and turns any
 * non-empty result into a single exception.
 */
namespace Telbezo.Data.Forms.Questions;

public static class QuestionSetValidator
{
  // Templates, die OptionTexts/Options tatsächlich zeichnen. So fallen Optionen auf
  // zustandslosen Typen (z. B. head.subject) auf, die das blockbasierte Rendering
  // stillschweigend verwirft (AP-QF-027-D besiegelt das am Modell).
  private static readonly HashSet<string> OptionRenderingTemplateKeys =
    ["question.text", "question.multiselect", "question.multiselect.notedoptions"];

  /// <summary>
  /// New in AP-QF-025-D: Prüfregeln eines QuestionSets — alle als QuestionSetError gemeldet.
  /// </summary>
  public static IReadOnlyList<QuestionSetError> Validate(QuestionSet set)
  {
    List<QuestionSetError> errors = [];

    // A null set yields exactly one error and returns early, because every later check
    // dereferences set.
    if (set == null)
    {
      errors.Add(new("SetNotNull", "QuestionSet ist null"));
      return errors;
    }

    // FieldId global eindeutig (Quelle für FormDefinition.Fields)
    foreach (var dup in set.Questions.GroupBy(q => q.FieldId).Where(g => g.Count() > 1))
      errors.Add(new("FieldIdUnique", $"FieldId {dup.Key} wird von {dup.Count()} Fragen verwendet: {string.Join(", ", dup.Select(q => q.Id))}"));

    // This is independent of the duplicate check above, so two questions with FieldId 0 produce
    // one FieldIdUnique error and two FieldIdPositive errors.
    foreach (var q in set.Questions.Where(q => q.FieldId <= 0))
      errors.Add(new("FieldIdPositive", $"Frage '{q.Id}' hat FieldId {q.FieldId}"));

    // Question.Id gesetzt und eindeutig
    foreach (var q in set.Questions.Where(q => string.IsNullOrWhiteSpace(q.Id)))
      errors.Add(new("QuestionIdUnique", $"Frage mit FieldId {q.FieldId} hat keine Id"));

    // Blank Ids are grouped here as well, so two questions with the same blank Id also get a
    // duplicate error on top of their missing-Id errors.
    foreach (var dup in set.Questions
                       .GroupBy(q => q.Id).Where(g => g.Count() > 1))
      errors.Add(new("QuestionIdUnique", $"Id '{dup.Key}' wird von {dup.Count()} Fragen verwendet"));

    // QuestionGroup-Ids eindeutig und aufgelöst
    foreach (var dup in set.QuestionGroups.GroupBy(x => x.Id).Where(g => g.Count() > 1))
      errors.Add(new("GroupIdUnique", $"QuestionGroup-Id '{dup.Key}' kommt {dup.Count()}x vor"));

    // Duplicate group Ids collapse in the set. A question with a null or empty QuestionGroup
    // counts as ungrouped and is not checked.
    var groupIds = set.QuestionGroups.Select(x => x.Id).ToHashSet();
    foreach (var q in set.Questions.Where(q => !string.IsNullOrEmpty(q.QuestionGroup) && !groupIds.Contains(q.QuestionGroup!)))
      errors.Add(new("GroupResolves", $"Frage '{q.Id}' verweist auf unbekannte QuestionGroup '{q.QuestionGroup}'"));

    // Options entweder als string[] oder als Option[] bei einem IHasOptions-Member (AP-DF-027)
    foreach (var q in set.Questions.Where(HasBothOptionKinds))
      errors.Add(new("OptionsExclusive", "Frage '" + q.Id + "' hat OptionTexts und Options"));
    // Groups are checked too, because a question without its own options inherits its group's
    // options.
    foreach (var g in set.QuestionGroups.Where(HasBothOptionKinds))
      errors.Add(new("OptionsExclusive", "QuestionGroup '" + g.Id + "' hat OptionTexts und Options"));

    foreach (var q in set.Questions.Where(q => string.IsNullOrWhiteSpace(q.Text)))
      errors.Add(new("TextNotEmpty", "Frage '" + q.Id + "' hat keinen Text"));

    // AP-QF-027-D: Optionen setzen einen Teilbaum voraus, den der Question-Block rendern kann
    foreach (var q in set.Questions.Where(q => (q.OptionTexts != null || q.Options != null) && !OptionRenderingTemplateKeys.Contains(QuestionKinds.For(q.Type).TemplateKey)))
      errors.Add(new("OptionsRenderable", $"Frage '{q.Id}' hat Optionen, aber Type {q.Type} (TemplateKey '{QuestionKinds.For(q.Type).TemplateKey}') kann sie nicht rendern"));

    // AP-QF-027-D: Optionen je Option (Exclusive/Persistent/NoteOnly) sind blockeigen
    foreach (var q in set.Questions.Where(q => q.OptionTexts != null || q.Options != null))
      ValidateOptionKeys("Frage '" + q.Id + "'", q.GetOptions(), errors);

    // Unlike questions, every group is passed here whether or not it declares options.
    foreach (var g in set.QuestionGroups)
      ValidateOptionKeys("QuestionGroup '" + g.Id + "'", g.GetOptions(), errors);

    // die je Frage wirksamen Optionen — OptionTexts/Options der Frage oder der QuestionGroup (FieldId-Darstellung 4)
    var groupsById = set.QuestionGroups
      .Where(x => x.Id != null)
      .GroupBy(x => x.Id!)
      .ToDictionary(x => x.Key, x => x.First());
    // Behaviour rules apply to the effective options. For example, a question with no options of
    // its own in group "g" is checked against g's Option entries.
    foreach (var q in set.Questions)
    {
      // OfType<Option> drops plain OptionTexts strings, so only Option[] entries reach the
      // behaviour checks.
      var options = ResolveOptions(q, groupsById).OfType<Option>().ToArray();
      if (options.Length > 0) ValidateOptionBehaviour(q, options, errors);
    }

    return errors;
  }

  /// <summary>
  /// The question's own options take precedence. A null QuestionGroup or an unresolved group gives
  /// an empty array. For duplicate group Ids, groupsById holds the first group.
  /// </summary>
  private static object[] ResolveOptions(Question q, IReadOnlyDictionary<string, QuestionGroup> groupsById) =>
    q.OptionTexts != null || q.Options != null ? q.GetOptions() :
    q.QuestionGroup != null && groupsById.TryGetValue(q.QuestionGroup, out var group) ? group.GetOptions() : [];

  private static void ValidateOptionKeys(string owner, object[] options, List<QuestionSetError> errors)
  {
    var items = options.ToSelectItems();

    foreach (var dup in items.GroupBy(x => x.Key).Where(g => g.Count() > 1))
      errors.Add(new("OptionKeyUnique", $"{owner}: Options-Schluessel '{dup.Key}' kommt {dup.Count()}x vor"));

    // Duplicate display texts count only when Option objects are present. Here dup.Key is the
    // shared text, because the grouping is by Value.
    if (options.OfType<Option>().Any())
      foreach (var dup in items.GroupBy(x => x.Value).Where(g => g.Count() > 1))
        errors.Add(new("OptionKeyUnique", $"{owner}: Options-Text '{dup.Key}' kommt {dup.Count()}x vor"));
  }

  private static void ValidateOptionBehaviour(Question q, Option[] options, List<QuestionSetError> errors)
  {
    var kind = QuestionKinds.For(q.Type);
    // Exclusive, Persistent and NoteOnly all need multi-select cardinality. On a single-choice
    // type, one NoteOnly option raises this error and also NoteOnlyRenderable below.
    if (kind.Cardinality != Cardinality.Multi && options.Any(HasRule))
      errors.Add(new("OptionRulesRenderable", $"Frage '{q.Id}' hat Optionen mit Auswahlregeln, aber Type {q.Type} erlaubt nur eine Auswahl"));

    var exclusives = options.Where(o => o.Exclusive).ToArray();
    // At most one exclusive option is allowed. Three exclusive options produce one error that
    // lists all three displays.
    if (exclusives.Length > 1)
      errors.Add(new("ExclusiveSingle", $"Frage '{q.Id}' hat {exclusives.Length} exklusive Optionen: {string.Join(", ", exclusives.Select(o => o.Display))}"));

    foreach (var o in options.Where(o => o.Exclusive && o.Persistent))
      errors.Add(new("ExclusiveNotPersistent", $"Frage '{q.Id}': Option '{o.Display}' ist gleichzeitig exklusiv und dauerhaft"));

    // Only the noted-options multiselect template draws a note per option.
    if (kind.TemplateKey != "question.multiselect.notedoptions")
      foreach (var o in options.Where(o => o.NoteOnly))
        errors.Add(new("NoteOnlyRenderable", $"Frage '{q.Id}': Option '{o.Display}' ist NoteOnly, aber Type {q.Type} hat keine Notizen je Option"));
  }

  private static bool HasRule(Option option) => option.Exclusive || option.Persistent || option.NoteOnly;

  public static void EnsureValid(QuestionSet set)
  {
    // Validate also handles null. The message then uses set?.Id, so the Id part is empty.
    var errors = Validate(set);
    if (errors.Count > 0)
      throw new InvalidOperationException(
        "QuestionSet '" + set?.Id + "' ist ungültig:" + Environment.NewLine +
        string.Join(Environment.NewLine, errors.Select(e => "  " + e)));
  }

  // SM-PORTPLAN-POSTMORTEM-RUNDE-68 (§4.2): keine Enumeration-Allokation je Frage/Gruppe
  private static bool HasBothOptionKinds(IHasOptions source) => source.OptionTexts != null && source.Options != null;
}
