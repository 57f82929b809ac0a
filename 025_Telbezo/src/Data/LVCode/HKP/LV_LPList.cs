/*
 * Maps HKP LV codes to short point values from the "LP" column of the shared embedded description
 * table, and scales a caller's quantity by that value. The constructor fills the dictionary
 * through Load, and Convert looks codes up through Entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Telbezo.Common;

namespace Telbezo.Data.LVCode.HKP
{
    public class LV_LPList
    {
        #region ... Singleton ...

        private static LV_LPList _instance;
        public static LV_LPList Instance => _instance ?? (_instance = new LV_LPList());

        public LV_LPList()
        {
            // Load list
            Load();
        }

        #endregion ... Singleton ...

        #region ... Class Interface ...

        public int? Convert(object value, string lp)
        {
            // Null is returned only when lp is null, empty or not in the table; a known code
            // always yields a number.
            int? result = null;
            if (!string.IsNullOrEmpty(lp) && Entries.TryGetValue(lp, out short lpValue))
            {
                // Numeric strings and ints are used as they are, true counts as 1, and anything
                // else, including null, unparsable strings and other numeric types, counts as 0.
                // Example: if the code maps to 3 and value is "4", the result is 12.
                int val = value switch
                {
                    string x when int.TryParse(x, out int n) => n,
                    bool x => x ? 1 : 0,
                    int x => x,
                    _ => 0,
                };

                // Resultat berechnen
                result = lpValue * val;
            }

            return result;
        }

        #endregion ... Class Interface ...

        /// <summary>
        /// The data object entries.
        /// </summary>
        public IReadOnlyDictionary<string, short> Entries
        {
            // A new wrapper is built on each call; with no resource content _dict stays null and
            // the constructor throws ArgumentNullException.
            get { return new ReadOnlyDictionary<string, short>(_dict); }
        }

        /// <summary>
        /// Lädt die Daten für Bezug auf die Taxpunkte aus einem Resource file.
        /// </summary>
        private void Load()
        {
            string content = EmbeddedResourceReader.Read(GetType().Assembly, "Telbezo.Data.LVCode.HKP.LV_LP_Description.txt");

            if (!string.IsNullOrEmpty(content))
            {
                // Noch den Abschnitt suchen
                var section = MarkdownScanner.GetSection(content, "## LVLP");

                // Die Daten rausholen
                var records = MarkdownScanner.GetDataFromMarkdownTable(section);

                // Die Dictionary
                _dict = new Dictionary<string, short>();

                // Durchlaufen
                foreach (var record in records)
                {
                    var key = record.GetProperty("LV")?.ToString();
                    // Convert.ToInt16 turns a null cell into 0 and throws on non-numeric text or
                    // values outside the short range. Add rejects null or repeated keys.
                    _dict.Add(key, System.Convert.ToInt16(record.GetProperty("LP")));
                }
            }
        }

        private IDictionary<string, short> _dict;
    }
}
