using System.IO;
using System.Linq;
using Markdig;
using Markdig.Extensions.AutoIdentifiers;
using Markdig.Extensions.CustomContainers;
using Markdig.Extensions.Yaml;
using Markdig.Renderers;
using Markdig.Renderers.Html;
using Markdig.Renderers.Normalize;
using Markdig.Syntax;

namespace Telbezo.Infrastructure.Markdown;

public class MarkdownToHtmlTransformer
{
    /// <summary>
    /// A new pipeline is built on every call; TdImgExtension comes before TailwindExtension, and
    /// TargetBlankExtension is not part of it.
    /// </summary>
    public static MarkdownPipeline GetPipeline()
    {
        return new MarkdownPipelineBuilder()
            .ConfigureNewLine(Environment.NewLine)
            .UseAdvancedExtensions()
            .UseSoftlineBreakAsHardlineBreak()
            .UseEmojiAndSmiley()
            .Use<TdImgExtension>()
            .Use<TailwindExtension>()
            .Build();
    }

    public string Transform(string md)
    {
        var writer = new StringWriter();
        var renderer = new HtmlRenderer(writer);

        // Bauen pro Render ein neues Pipeline-Objekt, da das Pipeline-Objekt nicht ganz leer zu sein scheint.
        // Es muss u.U. initialiert sein. Es scheint, dass die Markdig-Extensions sich zwischen unabhängigen
        // Renderings im toten Winkel einklinken und die sich danach in diesem Objekt "gemerkt" werden.
        // Genauer verstehen wollen/müssen wir diesen Code nicht.
        var pipeline = GetPipeline();

        // The renderer must be set up with the pipeline before rendering so that the extension
        // renderers, such as the YAML one and the td-img rewrite, are attached.
        pipeline.Setup(renderer);

        var document = Markdig.Parsers.MarkdownParser.Parse(md, pipeline);

        renderer.Render(document);
        writer.Flush();
        return writer.ToString();
    }
}

public class TailwindExtension : IMarkdownExtension
{
    public void Setup(MarkdownPipelineBuilder pipeline)
    {
        // Removing before adding keeps the handler registered once, even if Setup runs more than
        // once on the same builder.
        pipeline.DocumentProcessed -= PipelineOnDocumentProcessed;
        pipeline.DocumentProcessed += PipelineOnDocumentProcessed;
    }

    public void Setup(MarkdownPipeline pipeline, IMarkdownRenderer renderer)
    {
    }

    // Anhängen des class-Attributes
    static void PipelineOnDocumentProcessed(MarkdownDocument document)
    {
        // Element types without a class are collected, but the joined names are discarded;
        // collecting them has no effect on the output.
        var unknownElements = new List<Type>();

        foreach (var element in document.Descendants())
        {
            switch (element)
            {
                // Paragraphs are left out deliberately so that they stay unstyled rather than
                // counting as unknown.
                case Markdig.Extensions.Tables.Table table:
                    table.GetAttributes().AddClass("table md-table");
                    break;
                case ParagraphBlock:
                    break;
                case HeadingBlock headingBlock:
                    headingBlock.GetAttributes().AddClass(headingBlock.Level == 1
                        ? "text-xl font-medium"
                        : "text-l  font-medium");
                    break;
                case ListBlock listBlock:
                    listBlock.GetAttributes().AddClass(listBlock.IsOrdered
                        ? "list-decimal list-outside ml-6"
                        : "list-disc list-outside ml-6");
                    break;
                default:
                    unknownElements.Add(element?.GetType());
                    break;
            }
        }

        if (unknownElements.Any())
        {
            _ = string.Join(", ", unknownElements.Distinct().Select(x => x.Name));
        }
    }
}

public class TargetBlankExtension : IMarkdownExtension
{
    public void Setup(MarkdownPipelineBuilder pipeline)
    {
    }

    public void Setup(MarkdownPipeline pipeline, IMarkdownRenderer renderer)
    {
        if (renderer is HtmlRenderer htmlRenderer)
        {
            // Add an attribute to all links
            var linkRenderer = htmlRenderer.ObjectRenderers.FindExact<Markdig.Renderers.Html.Inlines.LinkInlineRenderer>();
            if (linkRenderer != null)
            {
                // Always returns false, so the normal link renderer still writes the link; it only
                // adds the attributes first.
                linkRenderer.TryWriters.Add(TryLinkInlineRenderer);
            }
        }
    }

    private bool TryLinkInlineRenderer(HtmlRenderer renderer, Markdig.Syntax.Inlines.LinkInline link)
    {
        if (!link.IsImage)
        {
            var attribs = link.GetAttributes();
            // Existing target or rel attributes are kept; only missing ones are added.
            attribs.AddPropertyIfNotExist("target", "_blank");
            attribs.AddPropertyIfNotExist("rel", "noopener noreferrer");
        }

        return false;
    }
}

public class TdImgExtension : IMarkdownExtension
{
    public void Setup(MarkdownPipelineBuilder pipeline)
    {
    }

    public void Setup(MarkdownPipeline pipeline, IMarkdownRenderer renderer)
    {
        // https://github.com/xoofx/markdig/blob/master/src/Markdig.Tests/TestRendererMarkdownDocument.cs
        // https://github.com/xoofx/markdig/issues/157
        // https://github.com/xoofx/markdig/blob/master/src/Markdig.Tests/TestRenderer.cs

        // der Renderer für Yaml-Header scheint auf Grund irgend eine Magie im Dunkel vor der Bühne zu sein. 
        // Wenn der Renderer durch andere Renderer ersetzt wird (z.B. hier auf TdImgExtension) dann wird im Flow von Markdig der Yaml-Renderer,
        // als scheint die Markdig-Magie vergessen. Scheinbar ist kann die Reihenfolge im Array nicht verändert werden.
        // https://github.com/xoofx/markdig/issues/179
        // https://github.com/xoofx/markdig/blob/master/src/Markdig.Tests/TestRendererMarkdownDocument.cs#L175

        if (!renderer.ObjectRenderers.Contains<YamlFrontMatterHtmlRenderer>())
            renderer.ObjectRenderers
                .InsertBefore<Markdig.Renderers.Html.CodeBlockRenderer>(new YamlFrontMatterHtmlRenderer());

        renderer.ObjectWriteBefore += (_, e) =>
        {
            if (e is Markdig.Syntax.Inlines.LinkInline linkInline)
            {
                if (linkInline.Url.StartsWith("td-img"))
                {
                    linkInline.Url =
                        linkInline.Url.Replace("td-img://", "../images/");
                }
            }
        };
    }
}
