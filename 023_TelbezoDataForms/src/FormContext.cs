using System.Collections.Immutable;
using Telbezo.Data.Care;

namespace Telbezo.Data.Forms;

/// <summary>
/// The settings a form view model is shown with, as named values. Each Add returns a new context,
/// so one context can be the start of several (one per form of a report). A missing value, or one
/// of another type, reads as default.
/// </summary>
public sealed class FormContext
{
    private readonly ImmutableDictionary<string, object?> _values;

    private FormContext(ImmutableDictionary<string, object?> values) => _values = values;

    public static FormContext Start { get; } = new(ImmutableDictionary<string, object?>.Empty);

    public FormContext Add(string key, object? value) => new(_values.SetItem(key, value));

    public T GetValue<T>(string key) => _values.TryGetValue(key, out var value) && value is T t ? t : default!;

    public FormContext AddShowDiffs(bool showDiffs) => Add("ShowDiffs", showDiffs);

    public FormContext AddFormIndex(int key) => Add("Key", key);

    public FormContext AddObjectId(string objectId) => Add("ObjectId", objectId);

    public FormContext AddReasonId(Uid reasonId) => Add("ReasonId", reasonId);

    /// <summary>
    /// The form is shown as of the report's own date, not as of today.
    /// </summary>
    public FormContext AsSpecificDate() => Add("SpecificDate", true);

    public FormContext AddRNote(RNote rnote) => Add("SubjectTextId", rnote.Id).Add("SubjectId", rnote.SubjectId)
        .Add("Date", rnote.From).Add("FormIndexTotal", rnote.Forms.Count);

    public FormContext AddFormReference(FormReference reference) => Add("SubjectTextId", reference.SubjectTextId)
        .Add("Date", reference.DateFrom);
}
