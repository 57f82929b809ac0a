/*
 * Stores one JSON-serialized settings object of type T for each settings ID, in a per-user file
 * under local application data. GetPath works out that file name and caches it on first use. When
 * the file does not exist yet, GetPath first moves a file of the same name over from an older
 * telbezo folder. GetSettings reads and deserializes the file and falls back to a new T.
 * SetSettings<V> reloads the file, sets one property and writes the whole object back, logging
 * certain access and I/O errors instead of throwing them.
 */
using Telbezo.Common;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Telbezo.Infrastructure {
    /// <summary>
    /// Liest / schreibt token / authentifikatoren auf den Arbeitsplätzen
    /// </summary>
    public class LocalSettingsProvider<T> where T : class, new() {
        private readonly string _settingsID;
        /// <summary>
        /// Filled and cached by GetPath, so the lookup of older files runs at most once per
        /// instance.
        /// </summary>
        private string _path;

        public LocalSettingsProvider(string settingsID) {
            _settingsID = settingsID;
        }

        public T GetSettings() {
            T settings = null;
            string path = GetPath();
            // A missing file, empty text or JSON that fails to deserialize all lead to a fresh new
            // T(), so callers never receive null.
            if (File.Exists(path)) {
                var txt = File.ReadAllText(path);
                if (!string.IsNullOrEmpty(txt)) {
                    try {
                        settings = JsonConvert.DeserializeObject<T>(txt);
                    }
                    catch { }
                }
            }
            if (settings == null) {
                settings = new T();
            }
            return settings;
        }

        /// <summary>
        /// Read-modify-write on the file. The expression must be a direct property access such as s
        /// =&gt; s.Token; a field access or a conversion in the body makes the casts throw
        /// InvalidCastException.
        /// </summary>
        public void SetSettings<V>(Expression<Func<T, V>> expression, V value) {
            var settings = GetSettings();
            ((PropertyInfo)((MemberExpression)expression.Body).Member).SetValue(settings, value);
            SetSettings(settings);
        }

        private void SetSettings(T settings) {
            string path = GetPath();
            // Only UnauthorizedAccessException is caught here; IOException is handled in the
            // static overload, and any other exception propagates to the caller.
            try {
                SetSettings(settings, path);
            }
            catch (UnauthorizedAccessException) {
                this.Log().Warn("SetSettings auf " + path + " ist fehlgeschlagen!");
            }
        }

        private static void SetSettings(T settings, string path) {
            string json = JsonConvert.SerializeObject(settings);
            if (!Directory.Exists(path)) {
                // default-owner ist der user, müsste aber noch schreibrechte bekommen.
                new FileInfo(path).Directory.Create();
            }
            // An IOException while writing is logged and not rethrown, so the call returns
            // normally even when nothing was saved.
            try {
                File.WriteAllText(path, json);
            }
            catch (IOException) {
                typeof(LocalSettingsProvider<>).Log().Warn("SetSettings auf " + path + " ist fehlgeschlagen!");
            }
        }

        private string GetPath() {
            if (string.IsNullOrEmpty(_path)) {
                _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "telbezo_settings", _settingsID + ".json");
                // Runs only when the current file is missing: it creates the telbezo_settings
                // folder and then looks for a file with the same name in older locations.
                if (!File.Exists(_path)) {
                    // Ersteinrichtung - bisherige Datei übernehmen
                    if (!Directory.Exists(Path.GetDirectoryName(_path))) {
                        Directory.CreateDirectory(Path.GetDirectoryName(_path));
                    }
                    // In bisherigem Anwendungsverzeichnis nachsehen
                    string pathOld = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "telbezo", _settingsID + ".json");
                    // The older locations are tried in order: local, then common, then roaming
                    // application data. The first file that exists is taken.
                    if (!File.Exists(pathOld)) {
                        pathOld = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "telbezo", _settingsID + ".json");
                    }
                    if (!File.Exists(pathOld)) {
                        pathOld = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "telbezo", _settingsID + ".json");
                    }
                    // Bisherige Datei kopieren und löschen
                    if (File.Exists(pathOld)) {
                        // Copy and delete are guarded separately, so a failed delete leaves the
                        // old file in place next to the copy, with only a warning logged.
                        try {
                            File.Copy(pathOld, _path);
                        }
                        catch {
                            this.Log().Warn("Ehemalige Settingsdatei konnte nicht übernommen werden.");
                        }
                        try {
                            File.Delete(pathOld);
                        }
                        catch {
                            this.Log().Warn("Ehemalige Settingsdatei konnte nicht gelöscht werden.");
                        }
                    }
                }
            }
            return _path;
        }
    }
}
