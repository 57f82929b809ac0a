/*
 * Turns a signing subject's tokens into short Markdown summaries, one per Keyword, and lays them
 * out in a grid of MarkdownComponent cells. When parameters are set, qualifying tokens are
 * filtered, sorted by Keyword and then by newest Date, and grouped by Keyword. Each group becomes
 * a bold heading followed by one bullet line per token. A bullet holds the date, then the SignCode
 * text, the resolved DataCollection text and a short Note. The Texts list is rebuilt only when
 * SigningSubject is non-null, and a group is kept only if some token in it added data text or a
 * short note.
 */
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Poco.RazorComponents.Components;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SigningSubjectTokenNotes : ComponentBase
{
    /// <summary>
    /// Matches optional whitespace, then "- ", then any line breaks. This turns list-style data
    /// text into a comma-separated line, so "a\n- b" becomes "a, b".
    /// </summary>
    private static readonly Regex _replace = new("\\s*- (\\n|\\r)*");

    [Parameter]
    public SigningSubject? SigningSubject { get; set; }

    [Parameter]
    public bool WithColumns { get; set; } = true;

    public List<string> Texts { get; } = new();

    protected override Task OnParametersSetAsync()
    {
        if (SigningSubject != null)
        {
            Texts.Clear();
            DataCollectionOfToken2StringFormater dc = new();
            string[] ignoreDC = ["LP", "MK", "AG", "Span", "Spans"];

            // A token qualifies if it has a non-empty Note under 50 characters, or a
            // DataCollection with at least one key outside ignoreDC.
            bool go(TToken token)
            {
                if (!string.IsNullOrEmpty(token.Note) && token.Note.Length < 50)
                {
                    return true;
                }

                if (token.DataCollection != null
                    && token.DataCollection.Where(y => !ignoreDC.Contains(y.Key)).Any())
                {
                    return true;
                }

                return false;
            }


            // GroupBy keeps the sorted order, so groups come in Keyword order and the tokens
            // inside each group run from newest to oldest.
            foreach (IGrouping<string, TToken> ig
                     in from x in SigningSubject.Tokens
                         where x != null
                         where !x.Deleted
                         where go(x)
                         where x.SignCode != SignCode.Pause
                         orderby x.Keyword, x.Date descending
                         group x by x.Keyword)
            {
                // This flag is per group, not per token. It stays true once any token in the group
                // has contributed data text or a short note.
                bool added = false;
                StringBuilder sb = new();
                sb.AppendLine($"**{ig.Key}**");
                foreach (TToken token in ig)
                {
                    sb.Append($"- *{token.Date.ToDateTime():dd.MM.yyyy}:* ");
                    List<string?> list = new();

                    if (token.SignCode != SignCode.Frei)
                    {
                        list.Add(new SignCode2StringConverter().Convert(token.SignCode));
                    }

                    if (token.DataCollection != null)
                    {
                        string? str = dc.Resolve(token);
                        if (!string.IsNullOrEmpty(str))
                        {
                            added = true;
                            // A leading "- " leaves a leading ", " after the replace, which is cut
                            // off next. For example, "- x" becomes ", x" and then "x".
                            str = _replace.Replace(str, ", ");
                            if (str.StartsWith(", "))
                            {
                                str = str.Substring(2);
                            }

                            list.Add(str);
                        }
                    }

                    if (!string.IsNullOrEmpty(token.Note))
                    {
                        if (token.Note.Length < 50)
                        {
                            added = true;
                            list.Add(token.Note);
                        }
                        else if (added)
                        {
                            list.Add("...");
                        }
                    }

                    // Drops null or empty parts, such as an empty SignCode text, so the join never
                    // produces stray ", " separators.
                    list.RemoveAll(x => string.IsNullOrEmpty(x));
                    if (list.Count > 0)
                    {
                        sb.Append(string.Join(", ", list));
                    }

                    // Each token ends its line even when no parts remain, leaving only the date
                    // bullet.
                    sb.AppendLine();
                }

                if (added)
                {
                    Texts.Add(sb.ToString());
                }
            }
        }

        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        // With WithColumns set, the grid always applies and grows to 3 columns on xl screens.
        // Without it, the grid starts at md and drops its columns on xl.
        __builder.AddAttribute(1, "class", "w-full " + (WithColumns 
            ? "grid grid-cols-1 md:grid-cols-2 xl:grid-cols-3 gap-1"
            : "md:grid md:grid-cols-2 xl:grid-cols-none md:gap-1") + " mb-1");
        foreach (string text in Texts)
        {
            __builder.OpenElement(2, "div");
            __builder.OpenComponent<MarkdownComponent>(3);
            __builder.AddComponentParameter(4, "Content", (object) text);
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }
        
}
