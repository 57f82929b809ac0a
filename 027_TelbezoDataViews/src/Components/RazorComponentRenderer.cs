using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Telbezo.Data.Views.Components;

/// <summary>
/// Renders a component with the given parameters to an HTML string on the renderer's dispatcher.
/// </summary>
public class RazorComponentRenderer(HtmlRenderer htmlRenderer)
{
    public Task<string> RenderComponent<T>(Dictionary<string, object> parameters) where T : IComponent =>
        htmlRenderer.Dispatcher.InvokeAsync(async () =>
            (await htmlRenderer.RenderComponentAsync<T>(ParameterView.FromDictionary(parameters!))).ToHtmlString());
}
