namespace Telbezo.Data.Forms;

/// <summary>
/// One labelled value of a form or data object as shown in a report, with an optional unit.
/// </summary>
public class Field(string name, string value, string unit, bool isImportant = false, bool isSecondary = false)
{
    public string Name { get; } = name;

    public string Value { get; } = value ?? string.Empty;

    public string Unit { get; } = unit;

    public bool IsImportant { get; } = isImportant;

    public bool IsSecondary { get; } = isSecondary;

    public string ValueWithUnit => string.IsNullOrEmpty(Unit) ? Value : $"{Value} {Unit}";

    public virtual string GetHtml() => Fields.FieldHtml.Text(ValueWithUnit);
}

/// <summary>
/// A field of a form, with its field id and the changes made to it.
/// </summary>
public class Field2(int fieldId, string name, string value, string unit, bool isImportant, bool isSecondary, FormFieldDiffOperation[] diffs)
    : Field(name, value, unit, isImportant, isSecondary)
{
    public int FieldId { get; } = fieldId;

    public FormFieldDiffOperation[] Diffs { get; } = diffs ?? [];

    /// <summary>
    /// With diffs, the words inserted since the previous version are marked ins, removed text del.
    /// </summary>
    public override string GetHtml() => Diffs.Length > 0 ? Fields.FieldHtml.Diff(Value, Diffs) : base.GetHtml();
}

/// <summary>
/// A field whose value is markdown.
/// </summary>
public class FieldMD : Field2
{
    public FieldMD(string name, string value) : this(0, name, value, []) { }

    public FieldMD(int fieldId, string name, string value, FormFieldDiffOperation[] diffs)
        : this(fieldId, name, value, string.Empty, false, false, diffs) { }

    public FieldMD(int fieldId, string name, string value, string unit, bool isImportant, bool isSecondary, FormFieldDiffOperation[] diffs)
        : base(fieldId, name, value, unit, isImportant, isSecondary, diffs) { }

    public override string GetHtml() => Diffs.Length > 0 ? base.GetHtml() : Markdig.Markdown.ToHtml(Value, Telbezo.Infrastructure.Markdown.MarkdownToHtmlTransformer.GetPipeline());
}

public class GroupOfFields : IGroupOfFields
{
    public string Name { get; set; } = string.Empty;

    public List<Field> Fields { get; } = [];

    IEnumerable<Field> IGroupOfFields.Fields => Fields;
}
