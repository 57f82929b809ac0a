/*
 * Data contract types for country results, with member names mapped to the serialized fields
 * countryCode, countryName and geonames. CountryResults enumerates its Items list, which only
 * deserialization sets, so enumerating an instance where it is unset throws.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Telbezo.Infrastructure.Geonames
{
	[DataContract]
	public class Country
	{
		[DataMember(Name = "countryCode")]
		public string? Code { get; internal set; }

		[DataMember(Name = "countryName")]
		public string? Name { get; internal set; }
	}

	[DataContract]
	public sealed class CountryResults : IEnumerable<Country>
	{
		[DataMember(Name = "geonames")]
		internal List<Country> Items { get; set; } = null!;

		public IEnumerator<Country> GetEnumerator()
		{
			return (IEnumerator<Country>) Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
