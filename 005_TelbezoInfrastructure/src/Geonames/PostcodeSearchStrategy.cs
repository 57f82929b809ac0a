/*
 * Wraps CommonPostCodeSearchStrategy, removes duplicate lines, and returns the strings typed as
 * objects, so its signature fits SearchResultComboBoxBehavior.SearchResultStrategy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.Geonames
{
	public class PostcodeSearchStrategy
	{
		public async Task<IEnumerable<object>> Search(string? countryCode, string? search)
		{
			List<string> result = new List<string>();

			CommonPostCodeSearchStrategy commonCodesSS = new();
			result.AddRange(await commonCodesSS.Search(countryCode, search));

			return result.Distinct();
		}
	}
}
