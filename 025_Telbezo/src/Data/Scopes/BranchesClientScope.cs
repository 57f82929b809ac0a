/*
 * Loads, for one subject and date, the sorted names of the branches the subject is assigned to and
 * the names of its groups that are valid on that date. SetSubjectId resets both lists, reads the
 * branch-attribute and groups records, and returns the scope itself.
 */
using System.Collections.Generic;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

public class BranchesClientScope
{
	public BranchesClientScope(ICmdQryEngine cmdQryEngine, 
		IInformationProviderFactory informationProviderFactory)
	{
		_cmdQryEngine = cmdQryEngine;
		_branchNameProvider = informationProviderFactory.OfBranchName();
		_groupInfoProvider = informationProviderFactory.OfGroups();

		Branches = new List<string>();
		Groups = new List<string>();
	}

	public Uid SubjectId { get; private set; }

	public List<string> Branches { get; private set; }

	public List<string> Groups { get; private set; }

	public LocalDate Date { get; private set; }

	public async Task<object> SetSubjectId( Uid subjectId, LocalDate date = default )
	{
		SubjectId = subjectId;
		Date = date;

		// Fresh lists on every call mean an empty subject id or missing records give empty lists,
		// never the previous subject's data.
		Branches = new List<string>();
		Groups = new List<string>();

		if( !subjectId.IsNullOrEmpty() )
		{
			var doa = new DataObjectAccess( _cmdQryEngine );

			var ba = await doa.GetReadOnlyDataObjectBySubjectId<BranchAttribute>( SubjectId, Date );
			if( ba is not null )
			{
				// Catch is awaited over the same ids before any GetSync call on them.
				await _branchNameProvider.Catch( ba.Entries.Select(x => x.BranchId));

				Branches = ba.Entries.Select( x => _branchNameProvider.GetSync( x.BranchId) ).OrderBy(x => x).ToList();
			}

			var b = await doa.GetReadOnlyDataObjectBySubjectId<Groups>( SubjectId, Date );
			if( b is not null )
			{
				// Null bounds are open and set bounds are inclusive: an entry from 1 March to 31
				// March matches both 1 March and 31 March, and an entry with no To matches every
				// date from 1 March on.
				GroupsEntry[] entries = b.Entries.Where( x => ( x.From == null || x.From <= date ) && ( x.To == null || date <= x.To ) ).ToArray();
				if( entries.Length != 0 )
				{
					await _groupInfoProvider.Catch( entries.Select(x => x.GroupId));

					// Ids for which the provider returns null are dropped, and group order follows
					// the entries without sorting.
					Groups = entries.Select( x => _groupInfoProvider.GetSync( x.GroupId ) )
						.Where( x => x is not null)
						.Select(x => x.Name)
						.ToList();
				}
			}
		}

		return this;
	}

	private ICmdQryEngine _cmdQryEngine;
	private readonly IInformationProvider<string, Uid> _branchNameProvider;
	private readonly IInformationProvider<GroupInfo, Uid> _groupInfoProvider;
}
