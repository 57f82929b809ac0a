namespace Telbezo.Medi.Helpers;

public static class NameHelper
{
    /// <summary>
    /// Splits a person's name into (first names, last name), dropping titles ending in '.':
    /// "Dr. med. Maria Anna Huber" gives ("Maria Anna", "Huber"), "Huber, Maria" gives ("Maria", "Huber"),
    /// a single word is the last name.
    /// </summary>
    public static (string, string) Split(string? name)
    {
        if (string.IsNullOrWhiteSpace(name)) return (string.Empty, string.Empty);
        var comma = name.IndexOf(',');
        if (comma >= 0) return (string.Join(' ', Words(name[(comma + 1)..])), string.Join(' ', Words(name[..comma])));
        var words = Words(name);
        return words.Length == 0 ? (string.Empty, string.Empty) : (string.Join(' ', words[..^1]), words[^1]);
    }

    private static string[] Words(string s) =>
        s.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Where(w => !w.EndsWith('.')).ToArray();
}
