namespace Telbezo.Data.Forms;

/// <summary>
/// One labelled value of a data object or form as the masterdata and form views show it.
/// </summary>
public class Field
{
    public Field(string name, string value, string unit, bool isHighlighted = false, bool isSensitive = false)
    {
        Name = name;
        Value = value ?? string.Empty;
        Unit = unit ?? string.Empty;
        IsHighlighted = isHighlighted;
        IsSensitive = isSensitive;
    }

    public string Name { get; }
    public string Value { get; }
    public string Unit { get; }
    public bool IsHighlighted { get; }
    public bool IsSensitive { get; }

    public string ValueWithUnit => string.IsNullOrEmpty(Unit) ? Value : $"{Value} {Unit}";
}

/// <summary>
/// A field of a form, with its field id and the changes made to it.
/// </summary>
public class Field2 : Field
{
    public Field2(int fieldId, string name, string value, string unit, bool isHighlighted, bool isSensitive, FormFieldDiffOperation[] diffs)
        : base(name, value, unit, isHighlighted, isSensitive)
    {
        FieldId = fieldId;
        Diffs = diffs ?? [];
    }

    public int FieldId { get; }
    public FormFieldDiffOperation[] Diffs { get; }
}

/// <summary>
/// A field whose value is markdown.
/// </summary>
public class FieldMD : Field2
{
    public FieldMD(string name, string value) : this(0, name, value, []) { }

    public FieldMD(int fieldId, string name, string value, FormFieldDiffOperation[] diffs)
        : this(fieldId, name, value, string.Empty, false, false, diffs) { }

    public FieldMD(int fieldId, string name, string value, string unit, bool isHighlighted, bool isSensitive, FormFieldDiffOperation[] diffs)
        : base(fieldId, name, value, unit, isHighlighted, isSensitive, diffs) { }
}

public class GroupOfFields : IGroupOfFields
{
    public string Name { get; set; } = string.Empty;
    public List<Field> Fields { get; } = [];

    IEnumerable<Field> IGroupOfFields.Fields => Fields;
}
