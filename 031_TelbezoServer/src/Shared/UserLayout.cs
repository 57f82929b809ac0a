using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Server.Shared;

/// <summary>
/// Layout of the user pages (logout, LP): the user header above the page.
/// </summary>
public class UserLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder) => PageLayout.Build<UserHeader>(builder, Body);
}
