using System.Net;

namespace Telbezo.Data.Forms.Fields;

/// <summary>
/// HTML of field values: text is encoded with line breaks kept; a diff marks the words inserted
/// since the previous version with ins and the removed text with del.
/// </summary>
public static class FieldHtml
{
    public static string Text(string text) => WebUtility.HtmlEncode(text ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "<br>");

    public static string Diff(string newText, IEnumerable<FormFieldDiffOperation> operations)
    {
        var words = TextDiff.WordSplitter.SplitWords(newText);
        string New(FormFieldDiffOperation o) => Text(string.Concat(words.Take(o.EndInNew).Skip(o.StartInNew)));
        return string.Concat(operations.Select(o => o.Action switch
        {
            FormFieldDiffAction.Equal => New(o),
            FormFieldDiffAction.Insert => $"<ins>{New(o)}</ins>",
            FormFieldDiffAction.Delete => $"<del>{Text(o.OldText)}</del>",
            FormFieldDiffAction.ReplaceText or FormFieldDiffAction.ReplaceValue => $"<del>{Text(o.OldText)}</del><ins>{New(o)}</ins>",
            _ => string.Empty,
        }));
    }
}
