using System.Collections.Immutable;
using Telbezo.Data.Care;

namespace Telbezo.Data.Forms;

/// <summary>
/// What a form is shown or edited for (note, reference, index ...), as named values. Each Add
/// gives a new context, so one context can be the start of several.
/// </summary>
public sealed class FormContext
{
    private readonly ImmutableDictionary<string, object> _values;

    private FormContext(ImmutableDictionary<string, object> values) => _values = values;

    public static FormContext Start { get; } = new(ImmutableDictionary<string, object>.Empty);

    /// <summary>
    /// The value under <paramref name="key"/>; default when it is missing or of another type.
    /// </summary>
    public T GetValue<T>(string key) => _values.TryGetValue(key, out var v) && v is T t ? t : default;

    public FormContext Add(string key, object value) => new(_values.SetItem(key, value));

    public FormContext AddRNote(RNote rnote) => Add("SubjectId", rnote.SubjectId).Add("SubjectTextId", rnote.Id).Add("Date", rnote.From)
        .Add("FormIndexTotal", rnote.Forms.Count);

    public FormContext AddFormIndex(int index) => Add("Key", index);

    public FormContext AddFormReference(FormReference reference) =>
        Add("SubjectTextId", reference.SubjectTextId).Add("Date", reference.DateFrom);

    public FormContext AddObjectId(string objectId) => Add("ObjectId", objectId);

    public FormContext AddReasonId(Uid reasonId) => Add("ReasonId", reasonId);

    public FormContext AddShowDiffs(bool showDiffs) => Add("ShowDiffs", showDiffs);

    /// <summary>
    /// The form is shown as of the report's own date, not as of today.
    /// </summary>
    public FormContext AsSpecificDate() => Add("SpecificDate", true);
}
