using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Server.Shared;

/// <summary>
/// Layout of the team pages: the page header above the page.
/// </summary>
public class TeamLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder) => PageLayout.Build<PageHeader>(builder, Body);
}
