using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Forms.Fields;
using static System.Net.WebRequestMethods;

namespace Telbezo.Data.Forms;


public interface IFormWithDiff
{ 
    IList<FormFieldDiffOperation> DiffOperations { get; }

    IEnumerable<Field2> GetDiffFields(bool withDiffs);
}

/// <summary>
/// Zero is Unspecified and the numbers are serialized, so keep them fixed.
/// </summary>
public enum FormFieldDiffAction
{
    [Google.Protobuf.Reflection.OriginalName("FORM_FIELD_DIFF_ACTION_UNSPECIFIED")] Unspecified = 0,
    [Google.Protobuf.Reflection.OriginalName("EQUAL")] Equal = 1,
    [Google.Protobuf.Reflection.OriginalName("DELETE")] Delete = 2,
    [Google.Protobuf.Reflection.OriginalName("INSERT")] Insert = 3,
    [Google.Protobuf.Reflection.OriginalName("REPLACE_TEXT")] ReplaceText = 4,
    [Google.Protobuf.Reflection.OriginalName("REPLACE_VALUE")] ReplaceValue = 5,
    // Older names of the same numbers (TextUnDiffStrategy): None 0, Replace 4, Unknown 5.
    [Google.Protobuf.Reflection.OriginalName("FORM_FIELD_DIFF_ACTION_UNSPECIFIED", PreferredAlias = false)] None = Unspecified,
    [Google.Protobuf.Reflection.OriginalName("REPLACE_TEXT", PreferredAlias = false)] Replace = ReplaceText,
    [Google.Protobuf.Reflection.OriginalName("REPLACE_VALUE", PreferredAlias = false)] Unknown = ReplaceValue,
}

/// <summary>
/// Combines diffing with the obsolete IFormWithHtml; only Previous is settable here.
/// </summary>
public interface IFormWithVersion : IFormWithDiff, IFormWithHtml
{
    Uid Previous { get; set; }
    int Version { get; }
}
