using Telbezo.Data.Forms.Fields;

namespace Telbezo.Data.Forms;

/// <summary>
/// One labelled value of a form or data object as it is shown, with the unit of the value (may be
/// empty); highlighted fields are drawn with emphasis.
/// </summary>
public class Field(string name, string value, string unit = "", bool isHighlighted = false)
{
    public string Name { get; } = name;
    public string Value { get; } = value ?? string.Empty;
    public string Unit { get; } = unit ?? string.Empty;
    public bool IsHighlighted { get; } = isHighlighted;

    public string ValueWithUnit => Unit.Length == 0 ? Value : $"{Value} {Unit}";

    public virtual string GetHtml() => FieldHtml.Text(ValueWithUnit);
}

/// <summary>
/// A field of a versioned form: FieldId is its number in the form, Diffs the changes against the
/// previous version (empty when diffs are not shown).
/// </summary>
public class Field2(int fieldId, string name, string value, string unit = "", bool isHighlighted = false,
    FormFieldDiffOperation[]? diffs = null) : Field(name, value, unit, isHighlighted)
{
    public int FieldId { get; } = fieldId;
    public FormFieldDiffOperation[] Diffs { get; } = diffs ?? [];

    public override string GetHtml() => Diffs.Length > 0 ? FieldHtml.Diff(Value, Diffs) : base.GetHtml();
}

/// <summary>
/// A field whose value is Markdown (unless isMarkdown is false, then it is plain text).
/// </summary>
public class FieldMD : Field2
{
    public FieldMD(string name, string value) : this(0, name, value, []) { }

    public FieldMD(int fieldId, string name, string value, FormFieldDiffOperation[] diffs)
        : this(fieldId, name, value, string.Empty, false, true, diffs) { }

    public FieldMD(int fieldId, string name, string value, string unit, bool isHighlighted, bool isMarkdown,
        FormFieldDiffOperation[] diffs) : base(fieldId, name, value, unit, isHighlighted, diffs)
    {
        IsMarkdown = isMarkdown;
    }

    public bool IsMarkdown { get; }

    public override string GetHtml() => IsMarkdown && Diffs.Length == 0 ? Markdig.Markdown.ToHtml(Value) : base.GetHtml();
}
