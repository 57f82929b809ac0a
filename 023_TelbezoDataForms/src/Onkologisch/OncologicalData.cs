/*
 * Records whether the client has an oncological disease as a form; StateForm receives the state as
 * a nullable yes/no and builds at most one field with this form's diffs, while the factory only
 * creates it blank and the view model only adds the keyword.
 */
namespace Telbezo.Data.Forms.Onkologisch;

/// <summary>
/// Whether the client has an oncological disease.
/// </summary>
public sealed partial class OncologicalData : IFormAsReference, IFormWithDiff
{
    public static string Name => "Onkologisch";

    public static int FormType => (int)FormTypes.OncologicalData;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    public string Keyword => Name;

    public bool IsHidden => false;

    public bool IsEmpty() => State == OncologicalState.Undefined;

    IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;

    /// <summary>
    /// Undefined is passed as null, which yields no field.
    /// </summary>
    public IEnumerable<Field2> GetDiffFields(bool withDiffs) => StateForm.GetFields(Name,
        State == OncologicalState.Undefined ? null : State == OncologicalState.IsOncological, DiffOperations, withDiffs);
}

public class OncologicalDataFactory : BlankFormFactory<OncologicalData>;

public class OncologicalDataViewModel : FormViewModelBase<OncologicalData>, IFormVMWithKeyword
{
    public string Keyword => Data.Keyword;
}
