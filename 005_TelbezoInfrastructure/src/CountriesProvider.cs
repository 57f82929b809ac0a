using System;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Infrastructure
{
    /// <summary>
    /// The countries an address can name: ISO code and German name, Austria first.
    /// </summary>
    public static class CountriesProvider
    {
        public static IReadOnlyList<KeyValuePair<string, string>> List { get; } = new KeyValuePair<string, string>[]
        {
            new("AT", "Österreich"), new("DE", "Deutschland"), new("CH", "Schweiz"), new("LI", "Liechtenstein"),
            new("IT", "Italien"), new("SI", "Slowenien"), new("HR", "Kroatien"), new("HU", "Ungarn"),
            new("SK", "Slowakei"), new("CZ", "Tschechien"), new("PL", "Polen"), new("RO", "Rumänien"),
        };

        /// <summary>
        /// The name of the country with this code (ignoring case); null when unknown.
        /// </summary>
        public static string GetCountryName(string code) =>
            List.FirstOrDefault(x => string.Equals(x.Key, code, StringComparison.OrdinalIgnoreCase)).Value;

        /// <summary>
        /// The code of the country with this name (ignoring case); null when unknown or empty.
        /// </summary>
        public static string GetCountryCode(string name) =>
            List.FirstOrDefault(x => string.Equals(x.Value, name, StringComparison.CurrentCultureIgnoreCase)).Key;
    }
}
