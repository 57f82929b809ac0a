/*
 * Builds a layered work report from LvReportEntry records. SetData preloads names, addresses and
 * care-allowance histories for the ids involved, optionally filters by client city, counts entries
 * and ids, and then groups the entries through GetEntries into subject, week, day and single-entry
 * levels, optionally split into medical and other. GetName builds labels from the preloaded
 * caches, so it works only after SetData's awaits finish. The LP helpers sum and format LP values,
 * which are counted in five-minute units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Adm;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs.LvReports;
using Telbezo.Data.Cqrs.Uids;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

public class LVReportScope
{
	/// <summary>
	/// Data access used only by LoadCareAllowances to fetch FensavioStammdaten by subject id.
	/// </summary>
	IDataObjectAccess chw;
	private readonly IInformationProvider<string, Uid> _nameProvider;
	private readonly IInformationProvider<Address, Uid> _addressProvider;
	/// <summary>
	/// Starts empty so that GetCa returns CareAllowance.None for every id until LoadCareAllowances
	/// replaces it.
	/// </summary>
	private Dictionary<Uid, CareAllowanceEntry[]> _careAllowances;

	public LVReportScope(IInformationProviderFactory? informationProviderFactory, IDataObjectAccess dataObjectAccess)
	{
		chw = dataObjectAccess;
		_nameProvider = informationProviderFactory?.OfName()!;
		_addressProvider = informationProviderFactory?.OfAddress()!;
		_careAllowances = [];
	}

	public Entry1[]? List { get; private set; }
	/// <summary>
	/// Counts distinct subject ids, because one id can appear once per group (medical and other)
	/// and once per care-allowance level.
	/// </summary>
	public int ListDistinctCount => List?.Select(x => x.Id).Distinct().Count() ?? 0;
	public int Count { get; private set; }
	public int CountClientIds { get; private set; }
	public int CountEmployeeIds { get; private set; }
	/// <summary>
	/// Works only after SetData has set List; while List is null, GroupBy throws.
	/// </summary>
	public IEnumerable<IGrouping<string, Entry1>> List1 => List!.GroupBy(x => x.Group);
	public bool HasEntries => List?.Length > 0;
	public LvReportSettings? Settings { get; private set; }
	public string? Title { get; private set; }

	/// <summary>
	/// Returns this once the report is built, or null when entries is null. Settings must be
	/// non-null whenever entries is given.
	/// </summary>
	public async Task<object?> SetData(LvReportEntry[]? entries, LvReportSettings? settings, string? title)
	{
		Settings = settings;
		Title = title;

		if (entries == null)
			return null;

		var tasks = new List<Task>();

		if (settings!.ShowClientAddress || settings.ShowClientCity)
		{
			tasks.Add(_addressProvider.Catch(entries.Select(x => x.ClientId).Distinct()));

			// The filter reads cached addresses, so the address preload must finish first. The
			// task stays in the list, and awaiting it again later does no harm.
			if (!string.IsNullOrEmpty(Settings!.FilterClientCity))
			{
				await Task.WhenAll(tasks);
				// Keeps only clients whose city starts with the filter, ignoring case, so "ber"
				// matches "Berlin". Clients with no address or city are dropped.
				entries = entries.Where(x => _addressProvider.GetSync(x.ClientId)?.City?.StartsWith(Settings.FilterClientCity, StringComparison.InvariantCultureIgnoreCase) == true).ToArray();
			}
		}

		if (Settings!.ShowClientCa || settings.JustClientCa)
		{
			tasks.Add(LoadCareAllowances(entries.Select(x => x.ClientId).Distinct().ToArray()));
		}

		// Names are cached for both sides, because depending on EmployeeFirst either side can head
		// a group or appear in the details.
		tasks.Add(_nameProvider.Catch([.. entries.Select(x => x.ClientId).Union(entries.Select(x => x.EmployeeId)).Distinct()]));

		await Task.WhenAll(tasks);

		Count = entries.Length;
		// Entries where the client is also the employee are left out of the client count.
		CountClientIds = entries.Where(x => x.ClientId != x.EmployeeId).Select(x => x.ClientId).Distinct().Count();
		CountEmployeeIds = entries.Select(x => x.EmployeeId).Distinct().Count();

		if (settings.GroupMed)
		{
			List = GetEntries(entries.Where(IsMed), GetName, "medizinisch").Union(GetEntries(entries.Where(x => !IsMed(x)), GetName, "andere")).ToArray();
		}
		else
		{
			List = GetEntries(entries, GetName, string.Empty).ToArray();
		}

		return this;
	}

	private async Task LoadCareAllowances(Uid[] subjectIds)
	{
		FensavioStammdaten[] list = await chw.GetDataObjectRepository<FensavioStammdaten>().GetDataObjects(subjectIds);
		_careAllowances = list.ToDictionary(x => x.SubjectId, x => x.CareAllowances.ToArray());
	}

	private CareAllowance GetCa(Uid id, LocalDate date)
	{
		if (!_careAllowances.TryGetValue(id, out var list))
			return CareAllowance.None;

		// Picks the newest record dated on or before the given date. If every record is later, it
		// falls back to the type's default value.
		return list.OrderByDescending(x => x.Date).Where(x => x.Date <= date).Select(x => x.Value).FirstOrDefault();
	}

	/// <summary>
	/// Only the Subject attribute gets decorations. In the full form, a client "X" with care
	/// allowance A, street S and city C becomes "C, A, X, S".
	/// </summary>
	private string GetName(Uid id, SubjectAttribute attribute, LocalDate date)
	{
		if ((attribute == SubjectAttribute.Subject) && Settings!.ShowClientCa && Settings.JustClientCa)
		{
			return $"{GetCa(id, date)}";
		}

		if ((attribute == SubjectAttribute.Subject) && Settings!.ShowClientCity && Settings.JustClientCity)
		{
			return _addressProvider.GetSync(id)?.City ?? string.Empty;
		}

		string name = _nameProvider.GetSync(id);

		if ((attribute == SubjectAttribute.Subject) && Settings!.ShowClientCa)
		{
			name = $"{GetCa(id, date)}, {name}";
		}

		if ((attribute == SubjectAttribute.Subject) && Settings!.ShowClientAddress)
		{
			var address = _addressProvider.GetSync(id);
			if (!string.IsNullOrEmpty(address?.Street))
				name = $"{name}, {address.Street}";
		}

		if ((attribute == SubjectAttribute.Subject) && Settings!.ShowClientCity)
		{
			var address = _addressProvider.GetSync(id);
			if (!string.IsNullOrEmpty(address?.City))
				name = $"{address.City}, {name}";
		}

		return name;
	}

	/// <summary>
	/// Codes starting with 06 to 10 count as medical: "07.." gives 7 and qualifies, "11.." does
	/// not. Codes with fewer than two characters, or with a non-numeric start, throw.
	/// </summary>
	private bool IsMed(LvReportEntry entry)
	{
		var code = int.Parse(entry.Code[..2]);
		return code >= 6 && code <= 10;
	}

	private IEnumerable<Entry1> GetEntries(IEnumerable<LvReportEntry> entries, Func<Uid, SubjectAttribute, LocalDate, string> getName, string group)
	{
		var dfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
		var cal = dfi.Calendar;

		// By default an entry belongs to its employee when EmployeeFirst is set and to its client
		// otherwise.
		Func<LvReportEntry, Uid> groupByFunc = e => Settings!.EmployeeFirst ? e.EmployeeId : e.ClientId;

		if (Settings!.ShowClientCity && Settings.JustClientCity)
		{
			// Lists the client ids per city. Each entry then maps to the first id listed for its
			// city, so one group holds the whole city, and GetName prints that city for the shared
			// id.
			var cities = entries.Select(x => new { x.ClientId, City = _addressProvider.GetSync(x.ClientId)?.City ?? string.Empty }).GroupBy(x => x.City).ToDictionary(x => x.Key, x => x.Select(y => y.ClientId).ToArray());
			groupByFunc = e => cities.Where(x => x.Value.Contains(e.ClientId)).First().Value[0];
		}

		if (Settings.ShowClientCa && Settings.JustClientCa)
		{
			var ca = entries.Select(x => new { x.ClientId, Ca = GetCa(x.ClientId, x.Date) }).GroupBy(x => x.Ca).ToDictionary(x => x.Key, x => x.Select(y => y.ClientId).ToArray());
			// Same scheme as the city grouping, with the level taken per entry date: each entry
			// maps to the first client id listed for its own care-allowance level.
			groupByFunc = e => ca[GetCa(e.ClientId, e.Date)][0];
		}

		// ToArray runs groupByFunc once per entry. Ca is part of the key because one client id can
		// be the first id listed for two levels, and this keeps those levels apart. The final sort
		// by Name is stable, so equal names keep the id order. The group label uses the date of
		// the group's first entry.
		var e1 = entries
			.Select(x => new { Entry = x, Id = groupByFunc(x), Ca = Settings.ShowClientCa && Settings.JustClientCa ? GetCa(x.ClientId, x.Date) : CareAllowance.None })
			.ToArray()
			.OrderBy(x => x.Id)
			.GroupBy(x => new { x.Id, x.Ca })
			.Select(aa => new Entry1
			{
				Group = group,
				Id = aa.Key.Id,
				Name = getName(aa.Key.Id, Settings.EmployeeFirst ? SubjectAttribute.Employee : SubjectAttribute.Subject, aa.First().Entry.Date),
				LP = aa.Sum(aaa => aaa.Entry.Lp),
				Count = aa.Count(),
				Children = aa.GroupBy(a => new { a.Entry.Date.Year, Week = cal.GetWeekOfYear(a.Entry.Date.ToDateTime(), dfi.CalendarWeekRule, dfi.FirstDayOfWeek) }).Select(e => new Entry2
				{
					Year = e.Key.Year,
					Week = e.Key.Week,
					LP = e.Sum(f => f.Entry.Lp),
					Children = e.GroupBy(g => g.Entry.Date).Select(h => new Entry3
					{
						Date = h.Key,
						LP = h.Sum(f => f.Entry.Lp),
						Children = h.Select(i => new Entry4
						{
							Code = i.Entry.Code,
							LP = i.Entry.Lp,
							Id = Settings.EmployeeFirst ? i.Entry.ClientId : i.Entry.EmployeeId,
							Name = this.Settings.DetailsWithNames ? getName(Settings.EmployeeFirst || Settings.JustClientCity ? i.Entry.ClientId : i.Entry.EmployeeId, Settings.EmployeeFirst ? SubjectAttribute.Subject : SubjectAttribute.Employee, i.Entry.Date) : string.Empty
						}).OrderBy(x => x.Name).ToArray()
					}).ToArray()
				}).ToArray()
			})
			.OrderBy(x => x.Name);

		return e1;
	}

	/// <summary>
	/// One LP equals five minutes: 14 gives 70 minutes, shown as "1h:10m". Hours are floored, so 30
	/// gives "2h:30m".
	/// </summary>
	public string LP2Time(int lp)
	{
		var ts = TimeSpan.FromMinutes(lp * 5);
		return $"{Math.Floor(ts.TotalHours)}h:{ts.Minutes:D2}m";
	}

	/// <summary>
	/// Items are bound at runtime, so each needs an LP member that converts to int.
	/// </summary>
	public string LP2Time(IEnumerable<dynamic> list)
	{
		return LP2Time(list.Sum(x => (int)x.LP));
	}

	public int LP(IEnumerable<dynamic> list)
	{
		return list.Sum(x => (int)x.LP);
	}

	public int LinqCount(IEnumerable<dynamic> list)
	{
		return list.Count();
	}

	public int LinqSum(IEnumerable<int> list)
	{
		return list.Sum();
	}

	/// <summary>
	/// A single report entry inside a day, showing the counterpart id (the client when
	/// EmployeeFirst is set, otherwise the employee). Name is filled only when DetailsWithNames is
	/// set.
	/// </summary>
	public class Entry4
	{
		public string Code { get; set; } = null!;
		public int LP { get; set; }
		public Uid Id { get; set; }
		public string Name { get; set; } = null!;
	}

	/// <summary>
	/// All entries of one date, with their LP total.
	/// </summary>
	public class Entry3
	{
		public int LP { get; set; }
		public LocalDate Date { get; set; }

		public Entry4[] Children { get; set; } = null!;
	}

	/// <summary>
	/// One calendar week under the current culture's week rules. Year is the date's calendar year,
	/// not a week-based year.
	/// </summary>
	public class Entry2
	{
		public int Year { get; set; }
		public int Week { get; set; }
		public int LP { get; set; }

		public Entry3[] Children { get; set; } = null!;
	}

	/// <summary>
	/// Top-level row for one subject, city or care-allowance level, holding its LP total and entry
	/// count.
	/// </summary>
	public class Entry1
	{
		public string Group { get; set; } = null!;
		public Uid Id { get; set; }
		public string Name { get; set; } = null!;
		public int LP { get; set; }
		public int Count { get; set; }

		public Entry2[] Children { get; set; } = null!;
	}
}
