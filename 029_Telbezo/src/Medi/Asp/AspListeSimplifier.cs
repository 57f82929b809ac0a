using System.Text.RegularExpressions;
using Telbezo.Data.Cqrs.Care;

namespace Telbezo.Medi.Asp;

/// <summary>
/// Brings medication names from the care database and from the Asp-Liste into one comparable
/// form: trademark signs and dashes dropped, commas and slashes as spaces, whitespace collapsed.
/// </summary>
public static partial class AspListeSimplifier
{
    [GeneratedRegex(@"\s+")]
    public static partial Regex AllWhiteSpaces();

    [GeneratedRegex(@"[®™©]|(?<=\s)-+(?=\s)|^-+|-+$")]
    private static partial Regex Noise();

    [GeneratedRegex(@"[,;/]")]
    private static partial Regex Separators();

    /// <summary>
    /// "Pantoloc® 40 mg - Filmtabletten" gives "Pantoloc 40 mg Filmtabletten", or
    /// "Pantoloc40mgFilmtabletten" with removeWhiteSpaces.
    /// </summary>
    public static string Simplify(string? text, bool removeWhiteSpaces = false)
    {
        var s = Separators().Replace(Noise().Replace(text ?? string.Empty, " "), " ");
        return AllWhiteSpaces().Replace(s, removeWhiteSpaces ? string.Empty : " ").Trim();
    }

    /// <summary>
    /// A copy of the list whose Bezeichnung and Display are simplified without whitespace, for
    /// matching; the list passed in is left as it is.
    /// </summary>
    public static AspListe Simplify(AspListe liste)
    {
        var result = new AspListe();
        result.Entries.AddRange(liste.Entries.Select(x =>
        {
            var e = x.Clone();
            e.Bezeichnung = Simplify(x.Bezeichnung, true);
            e.Display = Simplify(x.Display, true);
            return e;
        }));
        return result;
    }
}
