/*
 * Adds the keys of each referenced standard task's data collection to the caller's per-task
 * dictionaries. All referenced standards are loaded in one query before merging, and the changes
 * land in the dictionaries the caller passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Common;
using Telbezo.Data.Care;
using Serilog;
namespace Telbezo.Infrastructure.Care.Documentation
{
	public class DataCollectorStandardsInitializer
	{
		private readonly Telbezo.Data.Cqrs.ICmdQryEngine _cmdQryEngine;

		public DataCollectorStandardsInitializer(Telbezo.Data.Cqrs.ICmdQryEngine cmdQryEngine)
		{
			_cmdQryEngine = cmdQryEngine;
		}

		public async Task Initialize(IEnumerable<(Uid StandardTaskId, IDictionary<string, string> LeistungenDokumentiert)> entries, bool setValue)
		{
			// Null or empty input returns before any query is sent.
			if (!entries?.Any() ?? true)
				return;

			var entriesCasted = entries.Where(x => x.StandardTaskId != null).ToArray();

			var standardTasks = await _cmdQryEngine.QueryEx(new Telbezo.Data.Cqrs.Standards.FindStdTasks(entriesCasted.Select(x => x.StandardTaskId).Distinct()));

			foreach (var (standardTaskId, leistungenDokumentiert) in entriesCasted)
			{
				// Entries whose task the query did not return are skipped.
				var standard = standardTasks.Where(x => x.Id == standardTaskId).Select(x => x.GetDataCollection()).FirstOrDefault();
				if (standard != null)
					ApplyStandard(leistungenDokumentiert, standard, setValue);
			}
		}

		private void ApplyStandard(IDictionary<string, string> dataCollection, IDictionary<string, string> standard, bool setValue)
		{
			foreach (var standardEntry in standard)
			{
				// Keys already present keep their value; new keys get the standard's value only
				// when setValue is true, otherwise an empty string.
				if (!dataCollection.ContainsKey(standardEntry.Key))
					dataCollection.Add(standardEntry.Key, setValue ? standardEntry.Value : string.Empty);
			}
		}
	}
}
