/*
 * Builds information providers keyed by Uid by passing a fixed key string to one of five delegates
 * supplied at construction. The delegates are stored unchanged, and each Of method invokes its
 * delegate again on every call. So whether repeated calls return one shared provider depends only
 * on the delegate.
 */
using Telbezo.Data.Adm;

namespace Telbezo.Data.InformationProvider;

public class InformationProviderFactory : IInformationProviderFactory
{
	/// <summary>
	/// Eleven Of methods share this delegate and differ only in the key they pass.
	/// </summary>
	private readonly System.Func<string,IInformationProvider<string, Uid>> _stringOfUid;
	private readonly System.Func<string, IInformationProvider<long, Uid>> _longOfUuid;
	private readonly System.Func<string, IInformationProvider<Address, Uid>> _addressOfUuid;
	/// <summary>
	/// Used with three keys: "groups", "groupClient" and "groupEmployee".
	/// </summary>
	private readonly System.Func<string, IInformationProvider<GroupInfo, Uid>> _groupInfoOfUuid;
	private readonly System.Func<string, IInformationProvider<LocalDate, Uid>> _localDateOfUuid;

	public InformationProviderFactory(
	System.Func<string, IInformationProvider<string, Uid>> stringOfUid,
	System.Func<string, IInformationProvider<long, Uid>> longOfUid,
	System.Func<string, IInformationProvider<Address, Uid>> addressOfUid,
	System.Func<string, IInformationProvider<GroupInfo, Uid>> groupInfoOfUid,
	System.Func<string, IInformationProvider<LocalDate, Uid>> localDateOfUid)
	{
		// Null delegates are accepted here. A null one only fails, with a NullReferenceException,
		// when an Of method that invokes it is called.
		_stringOfUid = stringOfUid;
		_longOfUuid = longOfUid;
		_addressOfUuid = addressOfUid;
		_groupInfoOfUuid = groupInfoOfUid;
		_localDateOfUuid = localDateOfUid;
	}


	/// <summary>
	/// Keys are passed exactly as written, so the delegate must recognise this spelling, including
	/// case.
	/// </summary>
	public IInformationProvider<string, Uid> OfInitial()
	{
		return _stringOfUid("initial");
	}

	public IInformationProvider<string, Uid> OfName()
	{
		return _stringOfUid("name");
	}
	public IInformationProvider<string,Uid> OfStandardReason()
	{
		return _stringOfUid("standardreason");
	}
	public IInformationProvider<string,Uid> OfStandardTask()
	{
		return _stringOfUid("standardtask");
	}
	public IInformationProvider<string, Uid> OfStandardReasonSystem()
	{
		return _stringOfUid("srs");
	}
	public IInformationProvider<string, Uid> OfStandard()
	{
		return _stringOfUid("standard");
	}
	public IInformationProvider<Address, Uid> OfAddress()
	{
		return _addressOfUuid("address");
	}
	public IInformationProvider<string, Uid> OfBranchName()
	{
		return _stringOfUid("branch");
	}

	public IInformationProvider<long, Uid> OfTenantType()
	{
		return _longOfUuid("tenanttype");
	}

	public IInformationProvider<long, Uid> OfSubjectAttribute()
	{
		return _longOfUuid("subjectAttribute");
	}
	/// <summary>
	/// Returns the unfiltered group provider; client and employee groups are requested under their
	/// own keys below.
	/// </summary>
	public IInformationProvider<GroupInfo, Uid> OfGroups() 
	{
		return _groupInfoOfUuid("groups");
	}

	public IInformationProvider<GroupInfo, Uid> OfClientGroups()
	{
		return _groupInfoOfUuid("groupClient");
	}
	public IInformationProvider<GroupInfo, Uid> OfEmployeeGroups()
	{
		return _groupInfoOfUuid("groupEmployee");
	}

	/// <summary>
	/// The only caller of the LocalDate delegate.
	/// </summary>
	public IInformationProvider<LocalDate, Uid> OfBirthdate()
	{
		return _localDateOfUuid("birthdate");
	}

	public IInformationProvider<string, Uid> OfBadge()
	{
		return _stringOfUid("badge");
	}

	public IInformationProvider<string, Uid> OfLabels()
	{
		return _stringOfUid("labels");
	}

	public IInformationProvider<string, Uid> OfSubjectTextInitials()
	{
		return _stringOfUid("allinitials");
	}

	public IInformationProvider<string, Uid> OfSsn()
	{
		// Like the other string kinds, only this key separates it from the rest.
		return _stringOfUid("ssn");
	}
}
