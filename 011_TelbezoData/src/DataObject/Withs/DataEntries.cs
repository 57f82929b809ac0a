/*
 * Contracts for objects that expose a feed date per uid, or data entries made of a code and a
 * value.
 */
using System.Security.Cryptography.X509Certificates;

namespace Telbezo.Data.DataObject.Withs
{
	public interface IWithAtFeed
	{
		IDictionary<Uid, LocalDate> GetAtFeed();
	}

	public interface IWithDataEntries
	{
		IEnumerable<IDataEntry> GetData();
	}

	public interface IDataEntry
	{
		string Code { get; }

		string Value { get; }
	}
}
