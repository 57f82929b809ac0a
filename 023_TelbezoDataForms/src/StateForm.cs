namespace Telbezo.Data.Forms;

/// <summary>
/// Fields of the forms that record one yes/no state (palliative, oncological): one field, none
/// while the state is not answered.
/// </summary>
public static class StateForm
{
    public static IEnumerable<Field2> GetFields(string name, bool? state, IEnumerable<FormFieldDiffOperation> diffs, bool withDiffs) =>
        state is null ? [] : [new Field2(1, name, state.Value ? "ja" : "nein", string.Empty, false, false,
            withDiffs ? [.. diffs.Where(d => d.Field == 1)] : [])];
}

/// <summary>
/// Makes the forms that start as a blank message (one subclass per form, so that form locators that
/// look for a factory of its own find it).
/// </summary>
public abstract class BlankFormFactory<T> : IFormFactory where T : IForm, new()
{
    public int FormType => new T().FormType;

    public IForm Create() => new T();
}
