/*
 * Builds, for one subject and date, a list of branch-name and extension pairs sorted by branch
 * name. SetSubjectId clears Identification and Branches, fills Branches through SetBranches, and
 * returns the scope itself.
 */
using System.Collections.Generic;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

public class BranchesEmployeeScope
{
	public BranchesEmployeeScope( ICmdQryEngine cmdQryEngine,
		IInformationProviderFactory informationProviderFactory )
	{
		_cmdQryEngine = cmdQryEngine;
		_branchesProvider = informationProviderFactory.OfBranchName();

		Identification = string.Empty;
		Branches = new List<KeyValuePair<string, string>>();
	}

	public Uid SubjectId { get; private set; }

	public string Identification { get; private set; }

	public List<KeyValuePair<string, string>> Branches { get; private set; }

	public async Task<object> SetSubjectId( Uid subjectId, LocalDate date = default )
	{
		SubjectId = subjectId;
		// Identification is only ever reset to empty here.
		Identification = string.Empty;
		Branches = new List<KeyValuePair<string, string>>();

		await SetBranches( date );

		return this;
	}

	private async Task SetBranches( LocalDate date )
	{
		var doa = new DataObjectAccess( _cmdQryEngine );

		// The subject id is not checked for empty before this lookup.
		var ba = await doa.GetReadOnlyDataObjectBySubjectId<BranchAttribute>( SubjectId, date );
		if( ba is not null )
		{
			await _branchesProvider.Catch( ba.Entries.Select( x => x.BranchId ) );

			// Each pair has the provider's branch name as key and the entry's Extention as value,
			// and Catch has already been awaited over the same ids.
			Branches = ba.Entries.Select(x => new KeyValuePair<string, string>( _branchesProvider.GetSync( x.BranchId), x.Extention )).OrderBy( x => x.Key ).ToList();
		}
	}

	private ICmdQryEngine _cmdQryEngine;
	private readonly IInformationProvider<string, Uid> _branchesProvider;
}
