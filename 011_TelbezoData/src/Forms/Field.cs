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
}
