using System;
using Telbezo.Data;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;

namespace Telbezo.Module.Care.Engagements;

/// <summary>
/// Copies address details onto the visible engagement entries, either the city or the street, never
/// both.
/// </summary>
public class FillInfoStrategy
{
	private readonly SubjectsOfEngagementsViewModel _subjectsOfEngagementsViewModel;
	private readonly ICmdQryEngine _cmdQryEngine;

	public FillInfoStrategy(SubjectsOfEngagementsViewModel subjectsOfEngagementsViewModel, ICmdQryEngine cmdQryEngine)
	{
		_subjectsOfEngagementsViewModel = subjectsOfEngagementsViewModel;
		_cmdQryEngine = cmdQryEngine;
	}

	public async Task FillCity()
	{
		await Fill((entry, address) =>
		{
			entry.City = address.City;
			entry.Street = string.Empty;    // Just to make sure street is empty
		});
	}

	public async Task FillStreet()
	{
		await Fill((entry, address) =>
		{
			entry.Street = address.Street;
			entry.City = string.Empty;      // Just to make sure city is empty
		});
	}

	private async Task Fill(Action<EngagementEntry, Address> action)
	{
		// Each client is requested once, even if they appear in several entries.
		var subjectIds = _subjectsOfEngagementsViewModel.Engagements.Entries.Select(x => x.SubjectId).Distinct().ToArray();

		var parameter = new DataObjectQueryPredicateParameterBuilder()
			.SetDataObjectInfo<Address>()
			.SetSubjectIds(subjectIds);
		var pageSizeParameter = new DataObjectQuery(parameter.Build());
		
		var query = await _cmdQryEngine.QueryAsync(pageSizeParameter);
		var addresses = pageSizeParameter.UnpackManyEx<Address>(query);

		foreach (var address in addresses)
		{
			// Every entry for each client is updated, so rows for the same client stay consistent.
			var entries = _subjectsOfEngagementsViewModel.Engagements.Entries
				.Where(x => x.SubjectId == address.SubjectId)
				.ToArray();

			// No entry matches when an address is returned for a client with no entry. Nothing is
			// updated then.
			foreach (var entry in entries)
				action(entry, address);
		}
	}
}
