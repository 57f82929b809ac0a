/*
 * Loads key/name pairs from an embedded text resource once, in the static constructor, and builds
 * three read-only lookups from them. The first lookup holds every pair, the second drops pairs
 * whose name ends with an asterisk, and the third adds an empty entry. GetName maps a key to its
 * name through the full lookup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Telbezo.Data.Fensavio
{
    public class VersicherungenProvider
    {
        public static readonly Dictionary<string, string> List;
        public static readonly Dictionary<string, string> ListClean;
        public static readonly Dictionary<string, string> ListCleanWithEmpty;

        static VersicherungenProvider()
        {
            List = new Dictionary<string, string>();
            using var reader = new StreamReader(typeof(VersicherungenProvider).Assembly.GetManifestResourceStream("Telbezo.Data.Fensavio.Versicherungen.txt"));
            while (!reader.EndOfStream)
            {
                // Each line must contain at least one ';'; only the first two fields are used, and
                // a line without a separator throws here.
                var line = reader.ReadLine().Split(';');
                // Add throws on a repeated key, so the resource must list each key once.
                List.Add(line[0], line[1]);
            }

            ListClean = List
                .Where(x => !x.Value.EndsWith("*"))
                .ToDictionary(x => x.Key, x => x.Value);

            // The empty key maps to an empty name, giving lists built from this lookup a blank
            // choice.
            ListCleanWithEmpty = new Dictionary<string, string>(ListClean)
            {
                {"", "" }
            };
        }

        public static string GetName(string versicherung)
        {

            var result = versicherung;
            // Null, empty or unknown keys fall through, so GetName("X") returns "X" when "X" is
            // missing.
            if (!string.IsNullOrEmpty(versicherung) && List.TryGetValue(versicherung, out var name))
            {
                result = name;
            }

            return result;
        }
    }
}
