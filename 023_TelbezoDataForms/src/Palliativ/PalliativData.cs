/*
 * Records whether a client, or in a separate form a child, is cared for palliatively; both forms
 * use PalliativeState, count Undefined as empty and pass StateForm a nullable yes/no, so an
 * unanswered state yields no field and IsPalliative yields "ja". Each form has its own blank
 * factory and a view model that only adds the keyword.
 */
namespace Telbezo.Data.Forms.Palliativ;

/// <summary>
/// Whether the client is cared for palliatively.
/// </summary>
public sealed partial class PalliativData : IFormAsReference, IFormWithDiff
{
    public static string Name => "Palliativ";

    public static int FormType => (int)FormTypes.PalliativData;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    public string Keyword => Name;

    public bool IsHidden => false;

    public bool IsEmpty() => State == PalliativeState.Undefined;

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    /// <summary>
    /// Any state other than Undefined and IsPalliative becomes false and is shown as "nein".
    /// </summary>
    public IEnumerable<Field2> GetDiffFields(bool withDiffs) => StateForm.GetFields(Name,
        State == PalliativeState.Undefined ? null : State == PalliativeState.IsPalliative, DiffOperations, withDiffs);
}

/// <summary>
/// Whether the child is cared for palliatively.
/// </summary>
public sealed partial class PaediatricPalliativData : IFormAsReference, IFormWithDiff
{
    /// <summary>
    /// The name doubles as the field label and the keyword, so the paediatric form appears under
    /// its own name even though its fields mirror PalliativData.
    /// </summary>
    public static string Name => "Pädiatrisch palliativ";

    public static int FormType => (int)FormTypes.PaediatricPalliativData;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    public string Keyword => Name;

    public bool IsHidden => false;

    public bool IsEmpty() => State == PalliativeState.Undefined;

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    public IEnumerable<Field2> GetDiffFields(bool withDiffs) => StateForm.GetFields(Name,
        State == PalliativeState.Undefined ? null : State == PalliativeState.IsPalliative, DiffOperations, withDiffs);
}

public class PalliativDataFactory : BlankFormFactory<PalliativData>;

public class PaediatricPalliativDataFactory : BlankFormFactory<PaediatricPalliativData>;

public class PalliativDataViewModel : FormViewModelBase<PalliativData>, IFormVMWithKeyword
{
    public string Keyword => Data.Keyword;
}

public class PaediatricPalliativDataViewModel : FormViewModelBase<PaediatricPalliativData>, IFormVMWithKeyword
{
    public string Keyword => Data.Keyword;
}
