using Telbezo.Data.Care;

namespace Telbezo.Data.Scopes.Care;

/// <summary>
/// The hand-written half of TokenEntry: one signed task in the documentation list.
/// </summary>
public sealed partial class TokenEntry
{
    public TokenEntry(SignCode signCode, string keyword, string note) : this()
    {
        SignCode = signCode;
        Keyword = keyword ?? string.Empty;
        Note = note ?? string.Empty;
    }
}
