using System;
using System.Linq;
using Telbezo.Data.Medi;

namespace Telbezo.Medi.Asp;

public class AspCodefinder
{
    private readonly AspListe list;

    public AspCodefinder(AspListe liste)
    {
        // Simplified once at construction so each Find call reuses the prepared list.
        list = AspListeSimplifier.Simplify(liste);
    }

    /// <summary>
    /// Returns the distinct codes of the entries whose Bezeichnung or Display matches the simplified bezeichnung (case-insensitive).
    /// </summary>
    /// <param name="bezeichnung">aus der DB</param>
    public string[] Find(string bezeichnung)
    {
        string trim(string b) => AspListeSimplifier.AllWhiteSpaces().Replace(b, "");

        var c = AspListeSimplifier.Simplify(bezeichnung, true);
        string bb = trim(c);
        // Only the description is stripped of whitespace here; entry names are compared as
        // Simplify left them, so an entry still containing spaces cannot match.
        return list.Entries
            .Where(x => string.Equals(x.Bezeichnung, bb, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(x.Display, bb, StringComparison.OrdinalIgnoreCase))
            .Select(x => x.Code)
            .Distinct()
            .ToArray();
    }
}
