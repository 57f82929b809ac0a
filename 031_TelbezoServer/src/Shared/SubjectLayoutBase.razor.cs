/*
 * Each time parameters are set, clears the name and subject id and then reads a subjectId route
 * value from the body's AuthorizeRouteView. When that id is non-empty, the name and badge are
 * loaded through providers from the injected factory.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Server.Shared;

public class SubjectLayoutBase : LayoutComponentBase
{
    [Inject]
    public IInformationProviderFactory InformationProviderFactory { get; set; }

    public Guid SubjectId { get; set; }

    public string Name { get; set; }

    public string Badge { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        Name = string.Empty;
        SubjectId = Guid.Empty;

        object? id = null;

        // Only a body whose delegate target is an AuthorizeRouteView supplies route values;
        // otherwise SubjectId stays empty and no lookup runs.
        if (Body.Target is AuthorizeRouteView authorizeView)
        {
            if (authorizeView.RouteData.RouteValues.TryGetValue("subjectId", out id))
            {
                // A null route value maps to Guid.Empty, which also skips the lookups.
                SubjectId = (Guid)(id ?? Guid.Empty);
            }
        }

        if (SubjectId != Guid.Empty)
        {
            // The placeholder can render while the awaited name lookup is still pending.
            Name = "...";

            Name = await InformationProviderFactory?.OfName().GetAsync(SubjectId.ToUidEx());

            Badge = await InformationProviderFactory?.OfBadge().GetAsync(SubjectId.ToUidEx());
        }
    }
}
