/*
 * Builds links of the form subject/{SubjectId}/{slug} from the SubjectId parameter.
 */
using Microsoft.AspNetCore.Components;

namespace Telbezo.Server.Shared;

public partial class SubjectHeader
{
    [Parameter]
    public Guid SubjectId { get; set; }

    private string GetHRef(string slug) => $"subject/{SubjectId}/{slug}";
}
