/*
 * Rebuilds the earlier version of a text from its current version and the diff operations between
 * the two. The current text is split into words once, and then each operation appends its share of
 * the old text to a single StringBuilder. Equal ranges are copied from the current words by index,
 * deleted or replaced text comes from the operation's OldText, and inserted text is dropped
 * because it was not in the old text. Operations must arrive in document order, because their
 * outputs are joined in the order they are processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Telbezo.Data.Forms.TextDiff;

namespace Telbezo.Data.Forms;

public class TextUnDiffStrategy
{
    public static string GetOldText(string newText, IEnumerable<FormFieldDiffOperation> operations)
    {
        var sb = new StringBuilder();

        var newWords = WordSplitter.SplitWords(newText);
        // each operation will be performed 
        foreach (var operation in operations)
        {
            PerformOldTextOperation(sb, operation, newWords);
        }

        return sb.ToString();
    }

    private static void PerformOldTextOperation(StringBuilder sb, FormFieldDiffOperation operation, string[] newWords)
    {
        switch (operation.Action)
        {
            case FormFieldDiffAction.None:
                break;

            case FormFieldDiffAction.Equal:
                ProcessEqualOldTextOperation(sb, operation, newWords);
                break;

            case FormFieldDiffAction.Delete:
                ProcessDeleteOldTextOperation(sb, operation);
                break;

            case FormFieldDiffAction.Insert:
                ProcessInsertOldTextOperation(sb, operation, newWords);
                break;

            // Unknown is handled like Replace, so any OldText it carries is restored.
            case FormFieldDiffAction.Unknown:
            case FormFieldDiffAction.Replace:
                ProcessReplaceOldTextOperation(sb, operation, newWords);
                break;
        }
    }

    private static void ProcessReplaceOldTextOperation(StringBuilder sb, FormFieldDiffOperation operation, string[] newWords)
    {
        // Replace is same as a Delete followed by Insert
        ProcessDeleteOldTextOperation(sb, operation);
        ProcessInsertOldTextOperation(sb, operation, newWords);
    }

    private static void ProcessDeleteOldTextOperation(StringBuilder sb, FormFieldDiffOperation operation)
    {
        if (!String.IsNullOrEmpty(operation.OldText))
        {
            sb.Append(operation.OldText);
        }
    }

    /// <summary>
    /// Appends nothing, because words inserted into the new text have no counterpart in the old
    /// text.
    /// </summary>
    private static void ProcessInsertOldTextOperation(StringBuilder sb, FormFieldDiffOperation operation, string[] newWords)
    {
    }


    private static void ProcessEqualOldTextOperation(StringBuilder sb, FormFieldDiffOperation operation, string[] newWords)
    {
        // get all the equal items
        var equalWords = newWords.Where((s, pos) => pos >= operation.StartInNew && pos < operation.EndInNew).ToArray();
        if (equalWords.Length > 0)
        {
            sb.Append(string.Join("", equalWords));
        }
    }
}
