namespace Telbezo.Medi;

/// <summary>
/// Reads a login token of the form "{guid}^{database}" as built by the launch page.
/// </summary>
public static class GuidWithDatabaseParser
{
    public static bool Parse(string? value, out Guid guid, out string database)
    {
        guid = Guid.Empty;
        database = string.Empty;
        var parts = value?.Split('^') ?? [];
        if (parts.Length != 2 || string.IsNullOrWhiteSpace(parts[1]) || !Guid.TryParse(parts[0], out guid))
            return false;
        database = parts[1].Trim();
        return true;
    }
}
