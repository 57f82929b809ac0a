/*
 * Builds a lookup from HKP LV codes to description texts, read once from the "## LVLP" section of
 * an embedded Markdown table. The constructor loads the table. Convert and Entries then read the
 * stored dictionary. LV_LPList reads the LP column of the same resource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Telbezo.Common;

namespace Telbezo.Data.LVCode.HKP
{
    public class LVDescriptionList
    {
        #region ... Singleton ...

        private static LVDescriptionList _instance;
        /// <summary>
        /// Created on first access and reused afterwards; the constructor is public, so each extra
        /// instance loads the resource again.
        /// </summary>
        public static LVDescriptionList Instance => _instance ?? (_instance = new LVDescriptionList());

        public LVDescriptionList()
        {
            // Load list
            Load();
        }

        #endregion ... Singleton ...

        #region ... Class Interface ...

        public string Convert(string lp)
        {
            // Null, empty or unknown codes give an empty string rather than null or an exception.
            return (!string.IsNullOrEmpty(lp) && Entries.TryGetValue(lp, out string description)) ? description : string.Empty;
        }

        #endregion ... Class Interface ...

        /// <summary>
        /// The data object entries.
        /// </summary>
        public IReadOnlyDictionary<string, string> Entries
        {
            // A new read-only view over the same dictionary is made on every call; if the resource
            // was empty, _dict is still null and this constructor throws ArgumentNullException.
            get { return new ReadOnlyDictionary<string, string>(_dict); }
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
                _dict = new Dictionary<string, string>();

                // Durchlaufen
                foreach (var record in records)
                {
                    // A missing "LV" column gives a null key, and Add throws on a null key or on a
                    // code listed twice.
                    var key = record.GetProperty("LV")?.ToString();
                    _dict.Add(key, System.Convert.ToString(record.GetProperty("Description")));
                }
            }
        }

        private IDictionary<string, string> _dict;
    }
}
