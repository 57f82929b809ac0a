using System.Collections.ObjectModel;
using Telbezo.Common;

namespace Telbezo.Data.LVCode.MKKP;

/// <summary>
/// Maps the MKKP service codes to their descriptions, read once from the embedded table
/// (section "## LVLP", columns LV and Description), as the VALMETRA list does.
/// </summary>
public class LVDescriptionList
{
    private readonly Dictionary<string, string> _dict = new();

    public LVDescriptionList()
    {
        var content = EmbeddedResourceReader.Read(GetType().Assembly, "Telbezo.Data.LVCode.MKKP.LV_Description.txt");
        if (string.IsNullOrEmpty(content))
            return;
        var section = MarkdownScanner.GetSection(content, "## LVLP");
        foreach (var record in MarkdownScanner.GetDataFromMarkdownTable(section, [typeof(string), typeof(string)]))
            _dict[record.GetProperty("LV")?.ToString() ?? string.Empty] = Convert.ToString(record.GetProperty("Description")) ?? string.Empty;
    }

    public IReadOnlyDictionary<string, string> Entries => new ReadOnlyDictionary<string, string>(_dict);
}
