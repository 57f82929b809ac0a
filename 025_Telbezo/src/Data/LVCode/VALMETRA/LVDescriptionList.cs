/*
 * Loads VALMETRA LV code descriptions from the "## LVLP" section of its own embedded Markdown
 * resource into a dictionary, which LVCodeAnalyser uses to recognise valid codes. Loading happens
 * in the constructor, and Entries only exposes what was read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Telbezo.Common;

namespace Telbezo.Data.LVCode.VALMETRA
{
    public class LVDescriptionList
    {
        #region ... Singleton ...

        private static LVDescriptionList _instance;
        /// <summary>
        /// Created lazily on first use and then shared; a separately constructed instance reads the
        /// resource again.
        /// </summary>
        public static LVDescriptionList Instance => _instance ?? (_instance = new LVDescriptionList());

        public LVDescriptionList()
        {
            // Load list
            Load();
        }

        #endregion ... Singleton ...

        /// <summary>
        /// The data object entries.
        /// </summary>
        public IReadOnlyDictionary<string, string> Entries
        {
            // Each call wraps the same dictionary in a fresh read-only view, so no caller can
            // change it; with an empty resource _dict is null and the wrapper throws
            // ArgumentNullException.
            get { return new ReadOnlyDictionary<string, string>(_dict); }
        }

        /// <summary>
        /// Lädt die Daten für Bezug auf die Taxpunkte aus einem Resource file.
        /// </summary>
        private void Load()
        {
            string content = EmbeddedResourceReader.Read(GetType().Assembly, "Telbezo.Data.LVCode.VALMETRA.LV_Description.txt");

            if (!string.IsNullOrEmpty(content))
            {
                // Noch den Abschnitt suchen
                var section = MarkdownScanner.GetSection(content, "## LVLP");

                // Die Daten rausholen
                var records = MarkdownScanner.GetDataFromMarkdownTable(section, [typeof(string), typeof(string)]);

                // Die Dictionary
                _dict = new Dictionary<string, string>();

                // Durchlaufen
                foreach (var record in records)
                {
                    // A missing "LV" cell gives a null key, and Add throws for that or for a
                    // repeated code, stopping the load.
                    var key = record.GetProperty("LV")?.ToString();
                    _dict.Add(key, Convert.ToString(record.GetProperty("Description")));
                }
            }
        }

        private IDictionary<string, string> _dict;
    }
}
