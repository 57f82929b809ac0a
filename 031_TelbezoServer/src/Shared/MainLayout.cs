using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Server.Shared;

/// <summary>
/// Default layout: the page header (home, search, user, notes, team) above the page.
/// </summary>
public class MainLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder) => PageLayout.Build<PageHeader>(builder, Body);
}
