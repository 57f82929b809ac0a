using Google.Protobuf.Collections;

namespace Telbezo.Data.Forms;

/// <summary>
/// Fields of the forms that keep one text per item (Biography, Psychocheck): the items in the
/// order of their labels, then answers to items that are no longer listed.
/// </summary>
public static class TextEntriesForm
{
    public static IEnumerable<Field2> GetFields(MapField<int, string> entries, IReadOnlyDictionary<int, string> labels,
        IEnumerable<FormFieldDiffOperation> diffs, bool withDiffs)
    {
        var keys = labels.Keys.Where(entries.ContainsKey).Concat(entries.Keys.Where(k => !labels.ContainsKey(k)));
        return keys.Select(k => (Field2)new FieldMD(k, labels.GetValueOrDefault(k, $"Feld {k}"), entries[k],
            withDiffs ? [.. diffs.Where(d => d.Field == k)] : []));
    }
}
