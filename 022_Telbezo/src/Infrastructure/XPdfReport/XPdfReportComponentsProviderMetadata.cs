/*
 * Unpacks a loosely typed metadata dictionary into typed provider properties in the constructor,
 * falling back to defaults for absent keys and logging a debug message when no permission is set.
 */
using Telbezo.Common;

namespace Telbezo.Infrastructure.XPdfReport;

public class XPdfReportComponentsProviderMetadata
{
    public XPdfReportComponentsProviderMetadata(IDictionary<string, object> metadata)
    {
        // A present key whose value has a different type throws InvalidCastException from the
        // direct cast.
        this.Domains = metadata.TryGetValue("Domains", out var domains) ? (string[])domains : Array.Empty<string>();
        this.Sort = metadata.TryGetValue("Sort", out var sort) ? (int)sort : 0;
        this.Permission = metadata.TryGetValue("Permission", out var _perm) ? (Enum)_perm : null;
        this.NavScope = metadata.TryGetValue("NavScope", out var _navScope) ? (int)_navScope : -1;
        this.Name = metadata.TryGetValue("Name", out var _name) ? (string)_name : string.Empty;
        this.Group = metadata.TryGetValue("Group", out var _group) ? (string)_group : string.Empty;
        // Null means the Permission key was absent or held null.
        if (this.Permission == null)
            this.Log().Debug($"No Permission: {this.Name}");
    }

    public int NavScope { get; set; } = -1;
    public string[] Domains { get; set; }
    public int Sort { get; set; }
    public Enum Permission { get; set; }
    public string Name { get; set; }
    public string Group { get; set; }
}
