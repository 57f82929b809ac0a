namespace Telbezo.Data.Cqrs.Care;

/// <summary>
/// The hand-written half of GetAspEntryQuery: the Asp-Liste entry of one code.
/// </summary>
public sealed partial class GetAspEntryQuery : IQuery<AspEntry>
{
}
