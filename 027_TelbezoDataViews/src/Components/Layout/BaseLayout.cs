/*
 * Three layouts pass the routed page body straight through. The first renders the body on its own.
 * The other two wrap it in a CanExecuteComponent whose CanExecute parameter is the fixed
 * AlwaysTrue or AlwaysFalse container, so a page chooses between them through its Layout
 * attribute.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Common.Session;
using Telbezo.Utils.Web;

namespace Telbezo.Data.Views.Components.Layout;

public class BaseLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.AddContent(0, Body);
    }
}

public class CanExecuteLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Telbezo.Data.Poco.RazorComponents.CanExecuteComponent>(0);
        // The container is a static member, not built per page, so every page under this layout
        // receives the same instance.
        __builder.AddComponentParameter(1, "CanExecute", Telbezo.Data.Poco.RazorComponents.CanExecuteContainer.AlwaysTrue);
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.AddContent(3, Body);
        }
        ));
        __builder.CloseComponent();
    }
}

public class CannotExecuteLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Telbezo.Data.Poco.RazorComponents.CanExecuteComponent>(0);
        // The wrapping is the same as in CanExecuteLayout; only the container passed in differs.
        __builder.AddComponentParameter(1, "CanExecute", Telbezo.Data.Poco.RazorComponents.CanExecuteContainer.AlwaysFalse);
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.AddContent(3, Body);
        }
        ));
        __builder.CloseComponent();
    }
}
