using Telbezo.Data.Forms;

namespace Telbezo.Data.Poco.RazorComponents;

/// <summary>
/// Splits fields, in their order, into consecutive parts of (nearly) equal length; the first parts
/// take the one extra field each: 5 fields in 2 parts give 3 and 2.
/// </summary>
public class FieldsSplittingStrategy
{
    public IEnumerable<List<Field>> Split(IEnumerable<Field> fields, int parts)
    {
        var list = fields.ToList();
        parts = Math.Max(1, parts);
        int start = 0;
        for (int i = 0; i < parts && start < list.Count; i++)
        {
            int count = (list.Count - start + parts - i - 1) / (parts - i);
            yield return list.GetRange(start, count);
            start += count;
        }
    }
}
