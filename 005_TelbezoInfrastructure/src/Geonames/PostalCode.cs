/*
 * Data contract types for postal code results, mapped to the serialized fields countryCode,
 * postalCode, placeName and postalCodes. The setters are internal, so code in this assembly, such
 * as the embedded list loader, can fill entries. PostalCodeResults enumerates Items, which only
 * deserialization sets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Telbezo.Infrastructure.Geonames
{
	[DataContract]
	public class PostalCode
	{
		[DataMember(Name = "countryCode")]
		public string? CountryCode { get; internal set; }

		[DataMember(Name = "postalCode")]
		public string? Code { get; internal set; }

		[DataMember(Name = "placeName")]
		public string? Name { get; internal set; }
	}

	[DataContract]
	public sealed class PostalCodeResults : IEnumerable<PostalCode>
	{
		[DataMember(Name = "postalCodes")]
		internal List<PostalCode> Items { get; set; } = null!;

		public IEnumerator<PostalCode> GetEnumerator()
		{
			return (IEnumerator<PostalCode>) Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
