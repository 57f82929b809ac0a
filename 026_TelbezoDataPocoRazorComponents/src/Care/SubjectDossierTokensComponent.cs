/*
 * Renders a subject's token history as blocks. Each outer group becomes a full-width div, and each
 * keyed package inside it becomes a bordered card listing its entries, with the package date and
 * owner initial pinned to the card's top-right corner. Entries with a sign code other than Note
 * are struck through and preceded by a small heading whenever the code changes. Note entries
 * appear in medium weight, and any non-empty entry note is rendered as Markdown.
 */
using Telbezo.Data.Care;
using Telbezo.Data.Poco.RazorComponents.Components;
using Telbezo.Data.Scopes.Care;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SubjectDossierTokensComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // One converter instance is reused for every heading in this render.
        SignCode2StringConverter s2sc = new();
        foreach (var group in Tokens)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "w-full");
            // Reset per outer group but carried across the cards within it, so a card whose first
            // entry repeats the previous card's code gets no heading.
            var lastSignCode = SignCode.Note;
            foreach (var tokenGroup in group)
            {
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "w-full relative px-1 border border-gray-300 break-inside-avoid bg-token-50 mb-1");
                foreach (TokenEntry st in tokenGroup.Value)
                {
                    // Headings appear only on code changes. For example, codes A, A, Note, A give
                    // a heading before the first A, none before the second, none for the Note, and
                    // one again before the last A, because the Note entry reset the tracker.
                    if (st.SignCode != lastSignCode && st.SignCode != SignCode.Note)
                    {
                        __builder.OpenElement(4, "p");
                        __builder.AddAttribute(5, "class", "text-xs");
                        __builder.AddContent(6, s2sc.Convert(st.SignCode));
                        __builder.CloseElement();
                    }
                    lastSignCode = st.SignCode;
                    if (st.SignCode != SignCode.Note)
                    {
                        __builder.OpenElement(7, "p");
                        __builder.AddAttribute(8, "class", "line-through");
                        __builder.AddContent(9, st.Keyword);
                        __builder.CloseElement();

                    }
                    else
                    {
                        __builder.OpenElement(10, "p");
                        __builder.AddAttribute(11, "class", "font-medium");
                        __builder.AddContent(12, st.Keyword);
                        __builder.CloseElement();
                    }
                    if (!string.IsNullOrEmpty(st.Note))
                    {
                        __builder.OpenElement(13, "div");
                        __builder.AddAttribute(14, "class", "text-sm");
                        __builder.OpenComponent<MarkdownComponent>(15);
                        __builder.AddComponentParameter(16, "Content", st.Note);
                        __builder.CloseComponent();
                        __builder.CloseElement();
                    }
                }
                __builder.OpenElement(17, "p");
                __builder.AddAttribute(18, "class", "bg-token-100 text-gray-600 absolute top-0 right-0 pl-1");
                __builder.AddContent(19, tokenGroup.Key.Date.ToString("dd.MM.yyyy"));
                __builder.AddContent(20, ", ");
                __builder.AddContent(21, tokenGroup.Key.OwnerInitial);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
    [Parameter]
    public IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>>[] Tokens { get; set; } = Array.Empty<IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>>>();
}
