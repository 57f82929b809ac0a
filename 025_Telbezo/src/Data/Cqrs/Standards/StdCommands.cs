/*
 * Adds constructors to the standards-catalogue commands; each one chains to the parameterless
 * constructor and then copies its arguments into the message fields.
 */
using Telbezo.Data.Standards;

namespace Telbezo.Data.Cqrs.Standards;

// Commands of the standards catalogue, as 008 StdMarkdownAnalyer builds them from the standards
// Markdown files.

public sealed partial class SetStdReason : ICmd
{
    public SetStdReason(StdReason reason) : this() => Reason = reason;
}

public sealed partial class DeleteStdReason : ICmd
{
    public DeleteStdReason(Uid id) : this() => Id = id;
}

public sealed partial class SetStdTaskLabels : ICmd
{
    /// <summary>
    /// Keyword and label are stored exactly as given, unlike the identity and label constructors,
    /// which replace null with an empty string.
    /// </summary>
    public SetStdTaskLabels(string keyword, string label) : this()
    {
        Keyword = keyword;
        Label = label;
    }
}

public sealed partial class SetStdTaskRanking : ICmd
{
    public SetStdTaskRanking(string keyword, int rank) : this()
    {
        Keyword = keyword;
        Rank = rank;
    }
}

public sealed partial class SetStdReasonRanking : ICmd
{
    public SetStdReasonRanking(string keyword, int rank) : this()
    {
        Keyword = keyword;
        Rank = rank;
    }
}
