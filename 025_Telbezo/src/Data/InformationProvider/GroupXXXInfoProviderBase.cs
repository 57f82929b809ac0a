using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;

namespace Telbezo.Data.InformationProvider;

/// <summary>
/// Durch die ObjektID wird nicht zwischen verschiedenen Arten von Gruppen unterschieden. Diese Klasse ist die Basis für die Unterklassen für die Gruppen der Klienten und Mitarbeiter.
/// </summary>
public abstract class GroupXXXInfoProviderBase : IInformationProvider<GroupInfo, Uid>, IInformationProviderSet<GroupInfo, Uid>, IInformationProviderAll<GroupInfo, Uid>
{
	private readonly IInformationProvider<GroupInfo, Uid> _groupInfoProvider;
	private readonly SubjectAttribute _subjectAttribute;

	protected GroupXXXInfoProviderBase(IInformationProviderFactory informationProviderFactory, SubjectAttribute subjectAttribute)
	{
		_subjectAttribute = subjectAttribute;
		_groupInfoProvider = informationProviderFactory?.OfGroups();
	}

	/// <summary>
	/// Only GetAll filters by subject kind; GetAsync, Set, ContainsKey and Catch pass straight to
	/// the shared group provider, so they also reach groups of the other kind.
	/// </summary>
	public Task<GroupInfo> GetAsync(Uid id)
	{
		return _groupInfoProvider.GetAsync(id);
	}

	public void Set(Uid id, GroupInfo information)
	{
		_groupInfoProvider.Set(id, information);
	}

	/// <summary>
	/// Filtert die Gruppen gemäß dem ctor-Parameter _subjectAttribute.
	/// </summary>
	public async Task<IEnumerable<KeyValuePair<Uid, GroupInfo>>> GetAll()
	{
		// Copied to a local so the lambda captures the value rather than this.
		SubjectAttribute sa = _subjectAttribute;
		IEnumerable<KeyValuePair<Uid, GroupInfo>> result = (await _groupInfoProvider.GetAll()).Where((x) => x.Value.SubjectAttribute.Contains(sa));

		return result;
	}

	public bool ContainsKey(Uid id)
	{
		// Works only when the shared provider also supports lookups over all keys; otherwise this
		// throws.
		if (_groupInfoProvider is IInformationProviderAll<GroupInfo, Uid> groups)
		{
			return groups.ContainsKey(id);
		}
		throw new System.NotImplementedException($"{nameof(GroupXXXInfoProviderBase)}.{nameof(ContainsKey)}");
	}

	public Task Catch(IEnumerable<Uid> ids)
	{
		return _groupInfoProvider.Catch(ids);
	}
}
