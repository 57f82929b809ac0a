/*
 * Creates a named flag; a null name becomes an empty string.
 */
namespace Telbezo.Data.DataObject.Withs;

public sealed partial class SubjectTextValueFlag
{
    public SubjectTextValueFlag(string name, int value) : this()
    {
        Name = name ?? string.Empty;
        Value = value;
    }
}
