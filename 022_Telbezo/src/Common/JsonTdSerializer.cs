/*
 * Wraps Json.NET with shared settings: ISO dates without an offset are read as local, and nulls
 * and default values are left out of the output.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Globalization;

namespace Telbezo.Common
{
    public static class JsonTdSerializer
    {
        public static T DeserializeObject<T>(string value)
        {
            if (value == null)
            {
                return default(T);
            }

            var settings = GetSetting();
            var retval = JsonConvert.DeserializeObject<T>(value, settings);

            return retval;
        }

        public static string SerializeObject(object value)
        {
            string retval = null;

            retval = JsonConvert.SerializeObject(value, Formatting.None, GetSetting());

            // A quoted DateTime with a six-character offset is 27 characters long. Example:
            // "2017-07-30T00:00:00+02:00" keeps its first 20 characters and the closing quote,
            // which drops +02:00.
            if (value is DateTime && retval.Length == 27)
            {
                // Format.Only: serialized Utc DateTime property in Json, e.g. "2017-07-30T00:00:00+02:00" => gedoppeltes Wissen
                retval = retval.Substring(0, 20) + retval.Substring(26);
            }

            return retval;
        }

        private static JsonSerializerSettings GetSetting()
        {
            var settings = new JsonSerializerSettings();
            var converter = new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeLocal };
            settings.Converters.Add(converter);
            settings.NullValueHandling = NullValueHandling.Ignore;
            // Members holding their default value are omitted when writing and set to their
            // default when reading, so false, 0 and 0.0 never appear in the output.
            settings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;    // f.A. Standard default false=0, 0.0, '\0' => Unterscheidung z.B. SaveIgnoreIfEmpty nötig

            return settings;
        }

        public static T DeserializeAnonymousType<T>(string value, T anonymousTypeObject)
        {
            if (value == null || anonymousTypeObject == null)
            {
                return default(T);
            }

            // Uses Json.NET's default settings, not those from GetSetting.
            var retval = JsonConvert.DeserializeAnonymousType(value, anonymousTypeObject);

            return retval;
        }
    }
}
