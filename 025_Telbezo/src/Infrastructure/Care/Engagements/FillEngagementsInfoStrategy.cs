/*
 * Adds subject-date info to engagement items by querying subjects in batches of 20, keeping the
 * next batch's query running while the previous batch's results are applied.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Common;

namespace Telbezo.Infrastructure.Care.Engagements
{
	public class FillEngagementsInfoStrategy
	{
		private EngagementsViewModelBase _viewModelBase;
		private Telbezo.Data.Cqrs.ICmdQryEngine _cmdQryEngine;

		public FillEngagementsInfoStrategy(EngagementsViewModelBase engagementsViewModelBase, Telbezo.Data.Cqrs.ICmdQryEngine cmdQryEngine)
		{
			_viewModelBase = engagementsViewModelBase;
			_cmdQryEngine = cmdQryEngine;
		}

		public async Task FillLp()
		{
			if (_viewModelBase.Dates.Length == 0)
				return;

			var subjectIds = _viewModelBase.Entries.Select(x => x.SubjectId).Distinct().ToArray();
			// With 45 subjects, three passes start queries for 20, 20 and 5 ids; a fourth pass
			// starts nothing, applies the last result, and ends the loop.
			var batch = 20;
			var skip = 0;
			Task<Telbezo.Data.Cqrs.Engagements.GetSubjectDateInfoQueryResult[]>? qryTask = null;
			do
			{
				var query = new Telbezo.Data.Cqrs.Engagements.GetSubjectDateInfoQuery()
				{
					From = _viewModelBase.Dates.Select(x => x.Entity).Min().Date.ToLocalDateEx(),
					To = DateTimeHelper.DayEndDate(_viewModelBase.Dates.Select(x => x.Entity).Max()).ToLocalDateEx()
				};
				query.SubjectIds.AddRange(subjectIds.Skip(skip).Take(batch));
				skip += batch;
				// queryTask is the query started in the previous pass; the new one is started
				// before it is awaited.
				var queryTask = qryTask;
				qryTask = query.SubjectIds.Any() ? _cmdQryEngine.QueryEx(query) : null;
				if (queryTask != null)
				{
					await queryTask;
					var result = queryTask.Result;
					foreach (var entry in result)
					{
						// Each result goes to the first entry with that subject and that entry's
						// first item on the same date; results without a match are dropped.
						var engagementEntry = _viewModelBase.Entries.Where(x => x.SubjectId == entry.SubjectId).FirstOrDefault();
						if (engagementEntry != null)
						{
							var date = entry.Date.Date.ToDateTime();
							var item = engagementEntry.Items.Where(x => x.Date.Date == date).FirstOrDefault();
							if (item != null)
							{
								item.AddInfo(entry.Info);
							}
						}
					}
				}
			}
			while (qryTask != null);
		}
	}
}
