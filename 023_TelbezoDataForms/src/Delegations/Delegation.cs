namespace Telbezo.Data.Forms.Delegations;

/// <summary>
/// The delegation of care tasks (PTasks) from From to To; without tasks nothing is delegated.
/// </summary>
public sealed partial class Delegation : IFormAsReference
{
    public static string Name => "Delegation";

    public static int FormType => (int)FormTypes.Delegation;

    int IForm.FormType => FormType;

    string IForm.Name => Name;

    public string Keyword => Name;

    public bool IsHidden => false;

    public bool IsEmpty() => PTasks.Count == 0;
}

public class DelegationFactory : BlankFormFactory<Delegation>;

/// <summary>
/// The PDF of one delegation (004 ShowDelegationCommand shows it in the report viewer).
/// </summary>
public sealed partial class DelegationPdfQuery : Telbezo.Data.Cqrs.IPdfQuery;
