/*
 * Answers postal code lookups from a list embedded in the assembly, which the static constructor
 * loads once. Search returns "code name" strings, matching code prefixes when the input starts
 * with digits and name prefixes, ignoring case, otherwise. Only the country codes A and AT, or no
 * country code, get results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Telbezo.Common.Configuration;

namespace Telbezo.Infrastructure.Geonames
{
	public class CommonPostCodeSearchStrategy
	{
		static readonly PostalCode[] _commonCodes;

		/// <summary>
		/// Each resource line splits at its first space: "1234 Sample Town" gives Code "1234" and
		/// Name "Sample Town". Lines without a space are skipped, and every entry gets country code
		/// A.
		/// </summary>
		static CommonPostCodeSearchStrategy()
		{
			List<PostalCode> pcList = new();
			using(StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Telbezo.Infrastructure.Geonames.CommonPostCodes.txt"))) {
				while (!sr.EndOfStream) {
					var line = sr.ReadLine();
					var separatorPosition = line?.IndexOf(' ') ?? -1;
					if(separatorPosition >= 0) {
						pcList.Add(
							new() {
								Code = line!.Substring(0, separatorPosition),
								Name = line.Substring(separatorPosition + 1),
								CountryCode = "A"
							}
						);
					}
				}
			}

			_commonCodes = pcList.ToArray();
		}

		public Task<IEnumerable<string>> Search(string countryCode, string search)
		{
			// This strategy only works for Austria.
			if(!String.IsNullOrEmpty(countryCode) && !String.Equals(countryCode, "A", StringComparison.CurrentCultureIgnoreCase) && !String.Equals(countryCode, "AT", StringComparison.CurrentCultureIgnoreCase)) {
				return Task.FromResult<IEnumerable<string>>(Array.Empty<string>());
			}

			List<string> result = new List<string>();

			string code = "";
			string name = "";
			if(search == null) {
				return Task.FromResult<IEnumerable<string>>(Array.Empty<string>());
			}
			// Only the leading digits count, so "12xy" searches codes that start with "12". An
			// empty search fails the match, and since every name starts with the empty string, it
			// returns all entries.
			Match match = Regex.Match(search, @"^\d+");
			if(match.Success) {
				code = match.Value;
				result.AddRange(_commonCodes.Where(x => x.Code.StartsWith(code)).Select(x => $"{x.Code} {x.Name}"));
			} else {
				name = search!;
				result.AddRange(_commonCodes.Where(x => x.Name.StartsWith(name, StringComparison.CurrentCultureIgnoreCase)).Select(x => $"{x.Code} {x.Name}"));
			}

			return Task.FromResult<IEnumerable<string>>(result);
		}
	}
}
