/*
 * Renders the Content parameter as HTML, produced from Markdown by Markdig with its advanced
 * extensions turned on.
 */
using Markdig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Server.Components;

public class MarkdownSection : ComponentBase
{
    [Parameter]
    public string? Content { get; set; }

    public MarkupString HtmlContent => ConvertToMarkupString(Content);

    /// <summary>
    /// A new pipeline is built on every call; null or whitespace input gives the default
    /// MarkupString instead of HTML.
    /// </summary>
    private static MarkupString ConvertToMarkupString(string? value)
    {
        if (!string.IsNullOrWhiteSpace(value))
        {
            var pipeline = new MarkdownPipelineBuilder().UseAdvancedExtensions().Build();
            var result = Markdown.ToHtml(value, pipeline);
            return new MarkupString(result);
        }

        return default;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, HtmlContent);
    }
}
