/*
 * Adds versioning and word-level diffs to forms. A versioned form exposes its fields through
 * GetDiffFields and keeps a list of diff operations. ApplyDiff rebuilds that list by comparing
 * each field's text with the same field in the previous version: it splits both texts into words
 * and runs a longest-common-subsequence diff. For each field, the operations record in order the
 * equal runs and the deletions, insertions and replacements, with positions counted in words of
 * the new text.
 */
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Forms.Fields;
using static System.Net.WebRequestMethods;

namespace Telbezo.Data.Forms;


public interface IFormWithDiff
{ 
    IList<FormFieldDiffOperation> DiffOperations { get; }

    IEnumerable<Field2> GetDiffFields(bool withDiffs);
}

/// <summary>
/// Each alias shares its number with a preferred member, so a switch can use only one of the two
/// names for each value.
/// </summary>
public enum FormFieldDiffAction
{
    [Google.Protobuf.Reflection.OriginalName("FORM_FIELD_DIFF_ACTION_UNSPECIFIED")] Unspecified = 0,
    [Google.Protobuf.Reflection.OriginalName("EQUAL")] Equal = 1,
    [Google.Protobuf.Reflection.OriginalName("DELETE")] Delete = 2,
    [Google.Protobuf.Reflection.OriginalName("INSERT")] Insert = 3,
    [Google.Protobuf.Reflection.OriginalName("REPLACE_TEXT")] ReplaceText = 4,
    [Google.Protobuf.Reflection.OriginalName("REPLACE_VALUE")] ReplaceValue = 5,
    // Older names of the same numbers (TextUnDiffStrategy): None 0, Replace 4, Unknown 5.
    [Google.Protobuf.Reflection.OriginalName("FORM_FIELD_DIFF_ACTION_UNSPECIFIED", PreferredAlias = false)] None = Unspecified,
    [Google.Protobuf.Reflection.OriginalName("REPLACE_TEXT", PreferredAlias = false)] Replace = ReplaceText,
    [Google.Protobuf.Reflection.OriginalName("REPLACE_VALUE", PreferredAlias = false)] Unknown = ReplaceValue,
}

public interface IFormWithVersion : IFormWithDiff, IFormWithHtml
{
    Uid Previous { get; set; }
    int Version { get; }
}

public static class FormWithVersionExtensions
{
    /// <summary>
    /// Sets the form's diff operations against the previous version, field by field (FieldId) and
    /// word by word (TextDiff.WordSplitter): for each field the operations from which
    /// TextUnDiffStrategy.GetOldText gives the previous text back. Unchanged fields get none; with
    /// no previous version the form holds no operations.
    /// </summary>
    public static void ApplyDiff(this IFormWithVersion form, IFormWithVersion? previous)
    {
        form.DiffOperations.Clear();
        if (previous is null) return;
        // Maps each field to its old text. For a duplicate FieldId the first value wins, and a
        // null value becomes empty text.
        var oldValues = previous.GetDiffFields(false).GroupBy(x => x.FieldId).ToDictionary(x => x.Key, x => x.First().Value ?? string.Empty);
        foreach (var field in form.GetDiffFields(false))
        {
            // A field that is new in this version is compared against empty text.
            var oldText = oldValues.GetValueOrDefault(field.FieldId, string.Empty);
            // Only fields whose text changed get operations. A field that exists only in the
            // previous version produces none, since only the new form's fields are iterated.
            if (oldText != (field.Value ?? string.Empty))
                foreach (var op in DiffWords(TextDiff.WordSplitter.SplitWords(oldText), TextDiff.WordSplitter.SplitWords(field.Value)))
                {
                    op.Field = field.FieldId;
                    form.DiffOperations.Add(op);
                }
        }
    }

    // Longest common subsequence of the words; the runs between matches become Delete, Insert or
    // Replace (old words as OldText, new words as StartInNew..EndInNew).
    private static IEnumerable<FormFieldDiffOperation> DiffWords(string[] oldWords, string[] newWords)
    {
        // lcs[i, j] is the LCS length of the old suffix starting at word i and the new suffix
        // starting at word j. The extra last row and column stay zero as the empty-suffix base.
        var lcs = new int[oldWords.Length + 1, newWords.Length + 1];
        for (var i = oldWords.Length - 1; i >= 0; i--)
            for (var j = newWords.Length - 1; j >= 0; j--)
                lcs[i, j] = oldWords[i] == newWords[j] ? lcs[i + 1, j + 1] + 1 : Math.Max(lcs[i + 1, j], lcs[i, j + 1]);

        // o and n walk the old and new words. Each outer pass emits at most one Equal run and then
        // at most one change.
        int o = 0, n = 0;
        while (o < oldWords.Length || n < newWords.Length)
        {
            int o0 = o, n0 = n;
            // Matching words advance both indexes, and the run becomes an Equal operation over the
            // new-word range n0 up to n, end exclusive.
            while (o < oldWords.Length && n < newWords.Length && oldWords[o] == newWords[n]) { o++; n++; }
            if (n > n0) yield return new FormFieldDiffOperation { Action = FormFieldDiffAction.Equal, StartInNew = n0, EndInNew = n };

            o0 = o; n0 = n;
            while (o < oldWords.Length || n < newWords.Length)
            {
                if (o < oldWords.Length && n < newWords.Length && oldWords[o] == newWords[n]) break;
                // On a mismatch, skip the new word if that keeps at least as long a common
                // subsequence as skipping the old one; ties step n. Example: old [a,b], new [c,b].
                // Both options give 1, so n moves to 1. Then lcs[0,2]=0 < lcs[1,1]=1, so o moves
                // to 1. The result is ReplaceText "a" over 0..1, then Equal 1..2.
                if (n < newWords.Length && (o == oldWords.Length || lcs[o, n + 1] >= lcs[o + 1, n])) n++;
                else o++;
            }
            // OldText joins the skipped old words with no separator added.
            var oldText = string.Concat(oldWords[o0..o]);
            // If both sides were skipped, the result is ReplaceText. Only old words gives Delete,
            // an empty range at n0. Only new words gives Insert.
            if (o > o0 && n > n0) yield return new FormFieldDiffOperation { Action = FormFieldDiffAction.ReplaceText, OldText = oldText, StartInNew = n0, EndInNew = n };
            else if (o > o0) yield return new FormFieldDiffOperation { Action = FormFieldDiffAction.Delete, OldText = oldText, StartInNew = n0, EndInNew = n0 };
            else if (n > n0) yield return new FormFieldDiffOperation { Action = FormFieldDiffAction.Insert, StartInNew = n0, EndInNew = n };
        }
    }
}
