using System.Collections.ObjectModel;
using Telbezo.Common;

namespace Telbezo.Data.LVCode.MKKP;

/// <summary>
/// Maps the MKKP service codes ("1" to "9") to descriptions, read from the "## LVLP" section of
/// its embedded table like the HKP and VALMETRA lists; without the table it holds no entries.
/// </summary>
public class LVDescriptionList
{
    private readonly Dictionary<string, string> _dict = new();

    public LVDescriptionList()
    {
        string content = EmbeddedResourceReader.Read(GetType().Assembly, "Telbezo.Data.LVCode.MKKP.LV_Description.txt");
        if (string.IsNullOrEmpty(content)) return;
        foreach (var record in MarkdownScanner.GetDataFromMarkdownTable(MarkdownScanner.GetSection(content, "## LVLP"), [typeof(string), typeof(string)]))
            _dict.Add(record.GetProperty("LV")?.ToString()!, Convert.ToString(record.GetProperty("Description"))!);
    }

    public IReadOnlyDictionary<string, string> Entries => new ReadOnlyDictionary<string, string>(_dict);
}
