/*
 * Turns the Content markdown into HTML and writes it as raw markup, building a fresh Markdig
 * pipeline on every conversion. Raw HTML in the input is disabled, single line breaks become hard
 * breaks, emoji shortcodes are expanded and the custom Tailwind extension is added.
 */
using Markdig;
using Markdig.Extensions.ListExtras;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Infrastructure.Markdown;

namespace Telbezo.Data.Poco.RazorComponents.Components;

public class MarkdownComponent : ComponentBase
{
    [Parameter]
    public string Content { get; set; }

    /// <summary>
    /// Recomputed on each access, so each render parses the markdown again.
    /// </summary>
    public MarkupString HtmlContent => ConvertToMarkupString(Content);

    private static MarkupString ConvertToMarkupString(string value)
    {
        if (!string.IsNullOrWhiteSpace(value))
        {
            MarkdownPipelineBuilder pipelineBuilder = new MarkdownPipelineBuilder()
                .ConfigureNewLine(System.Environment.NewLine)
                .UseAdvancedExtensions()
                .UseSoftlineBreakAsHardlineBreak()
                .UseEmojiAndSmiley()
                .DisableHtml()
                .Use<TailwindExtension>();
            // UseAdvancedExtensions adds the list-extras extension, and removing it afterwards
            // keeps only the standard bullet and numbered lists.
            _ = pipelineBuilder.Extensions.TryRemove<ListExtraExtension>();
            MarkdownPipeline markdownPipeline = pipelineBuilder.Build();
            return new MarkupString(Markdig.Markdown.ToHtml(value, markdownPipeline));
        }
        // Null or whitespace content yields a default MarkupString, so nothing is rendered.
        return default;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.AddContent(0, HtmlContent);
    }


}
