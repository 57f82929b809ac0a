/*
 * Builds the model for a data-entry PDF report by turning raw report entries into a tree of
 * subject rows, weeks, days and single entries, stored in List. SetData reads the settings and
 * loads names, addresses and care allowances through the providers, running the loads
 * concurrently. It then filters by client city when asked, fills the counters and picks a grouping
 * by code, by client or employee, or by city or care allowance bucket. GetName and GetEntries read
 * only data that SetData has already loaded, so SetData must run before List, List1, HasEntries or
 * the counters are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Telbezo.Common.Extensions;
using Telbezo.Data.Adm;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs.LvReports;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;


namespace Telbezo.Data.Scopes
{
    public class DataEntriesReportScope
    {
        /// <summary>
        /// Both providers stay null when no factory is passed, because the constructor uses the
        /// null-conditional operator.
        /// </summary>
        private readonly IInformationProvider<string, Uid> _nameProvider;
        private readonly IInformationProvider<Address, Uid> _addressProvider;
        private readonly IDataObjectAccess _dataObjectAccess;

        /// <summary>
        /// Starts empty, so GetCa returns CareAllowance.None until LoadCareAllowances replaces the
        /// whole dictionary.
        /// </summary>
        private Dictionary<Uid, CareAllowanceEntry[]> _careAllowances;

        public DataEntriesReportScope(IInformationProviderFactory informationProviderFactory,
            IDataObjectAccess dataObjectAccess)
        {
            _dataObjectAccess = dataObjectAccess;
            _nameProvider = informationProviderFactory?.OfName();
            _addressProvider = informationProviderFactory?.OfAddress();
            _careAllowances = new Dictionary<Uid, CareAllowanceEntry[]>();
        }

        public bool ShowFensavio { get; set; }
        
        public bool ShowRebuild { get; set; }
        
        public DataEntryPdfReportSettings Settings { get; private set; }

        public Entry1[] List { get; private set; }
        
        /// <summary>
        /// In code-grouped detail mode, Group holds the converted code name; otherwise it is an
        /// empty string and every row falls into one group.
        /// </summary>
        public IEnumerable<IGrouping<string, Entry1>> List1 => List.GroupBy(x => x.Group);

        /// <summary>
        /// False both before SetData, when List is still null, and when the filtered result has no
        /// rows.
        /// </summary>
        public bool HasEntries => List is { Length: > 0 };

        public int Count { get; private set; }

        public int CountClientIds { get; private set; }
        
        public int CountEmployeeIds { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// Returns the scope itself as object, so the caller can hand it on directly as the report
        /// model.
        /// </summary>
        public async Task<object> SetData(DataEntryPdfReportSettings settings, IEnumerable<DataEntryReportEntry> entries, string title)
        {
            Settings = settings ?? new DataEntryPdfReportSettings();
            Title = title;
            
            var tasks = new List<Task>();

            // Addresses are needed to show the address or city, and to apply the city filter
            // below.
            if (Settings.ShowClientAddress || Settings.ShowClientCity)
            {
                tasks.Add(_addressProvider.Catch(entries.Select(x => x.ClientId).Distinct()));

                // The city filter runs only when address or city display is on, and it awaits the
                // loads queued so far because it reads addresses synchronously.
                if (!string.IsNullOrEmpty(Settings.FilterClientCity))
                {
                    await Task.WhenAll(tasks);
                    // Copying into a list keeps later enumerations from running the filter again,
                    // and entries whose client has no address or city are dropped.
                    var ls = new List<DataEntryReportEntry>();
                    ls.AddRange(entries.Where(x =>
                        _addressProvider.GetSync(x.ClientId)?.City?.StartsWith(Settings.FilterClientCity, StringComparison.InvariantCultureIgnoreCase) == true));
                    entries = ls;
                }
            }

            if (Settings.ShowClientCa || Settings.JustClientCa)
            {
                // Care allowances are loaded for each distinct client when they are shown or used
                // as the grouping key.
                tasks.Add(LoadCareAllowances(entries.Select(x => x.ClientId).Distinct().ToArray()));
            }

            // Clients and employees are loaded together, because row and detail labels can name
            // either role.
            tasks.Add(_nameProvider.Catch(entries.Select(x => x.ClientId).Union(entries.Select(x => x.EmployeeId)).Distinct().ToList()));

            await Task.WhenAll(tasks);
            
            // The counts use the filtered entries; for example, entries (client A, employee E)
            // twice and (B, B) once give Count 3, CountClientIds 1 (B is self-referenced) and
            // CountEmployeeIds 2.
            Count = entries.Count();
            CountClientIds = entries.Where(x => x.ClientId != x.EmployeeId).Select(x => x.ClientId).Distinct().Count();
            CountEmployeeIds = entries.Select(x => x.EmployeeId).Distinct().Count();

            if (Settings.GroupCode)
            {
                // Each code gets its own subtree when details, employee-first order or day or week
                // grouping is asked for; otherwise there is one flat row per code with its total
                // span and no children.
                if (Settings.Details || Settings.EmployeeFirst || Settings.GroupDay || Settings.GroupWeek)
                {
                    List = entries
                        .OrderBy(x => x.Name)
                        .GroupBy(x => x.Name)
                        .SelectMany(x => GetEntries(x, GetName, x.Key.ConvertKey2Name())).ToArray();
                }
                else
                {
                    List = entries
                        .OrderBy(x => x.Name)
                        .GroupBy(x => x.Name)
                        .Select(
                            x => new Entry1
                                 {
                                     Name = x.Key.ConvertKey2Name(),
                                     Group = string.Empty,
                                     Span = x.Sum(y => y.Span)
                                 }).ToArray();
                }
            }
            else
            {
                // Without code grouping, all entries form a single tree with an empty group label.
                List = GetEntries(entries, GetName, string.Empty).ToArray();
            }
            
            return this;
        }

        private async Task LoadCareAllowances(Uid[] subjectIds)
        {
            // Both date bounds are null, so all care allowance records of the given subjects are
            // requested.
            var list = await _dataObjectAccess.GetDataObjectRepository<FensavioStammdaten>()
                .GetDataObjects(subjectIds, (LocalDate?)null, (LocalDate?)null);

            // ToDictionary throws if the repository returns two records with the same SubjectId.
            _careAllowances = list.ToDictionary(x => x.SubjectId,
                x => x.CareAllowances.ToArray());
        }

        public string Span2Time(int span)
        {
            // Hours are not wrapped at 24: 1505 minutes gives TotalHours 25.08, printed as
            // "25h:05m".
            TimeSpan ts = TimeSpan.FromMinutes(span);
            return $"{Math.Floor(ts.TotalHours)}h:{ts.Minutes:D2}m";
        }

        public string Spans2Time(IEnumerable<dynamic> list)
        {
            // Each item is bound at runtime and must expose a Span that converts to int, such as
            // the Entry1 to Entry4 types.
            var total = list.Sum(x => (int)x.Span);
            return Span2Time(total);
        }
        
        public int Spans(IEnumerable<dynamic> list)
        {
            return list.Sum(x => (int) x.Span);
        }
        
        /// <summary>
        /// Takes the latest record dated on or before the date; records dated in January (level X)
        /// and March (level Y) give X for a date in February. When every record is later than the
        /// date, the result is default(CareAllowance).
        /// </summary>
        private CareAllowance GetCa(Uid id, LocalDate date)
        {
            if (!_careAllowances.TryGetValue(id, out var entries))
            {
                return CareAllowance.None;
            }
            
            return entries
                .OrderByDescending(x => x.Date)
                .Where(x => x.Date <= date)
                .Select(x => x.Value)
                .FirstOrDefault();
        }

        private string GetName(Uid id, SubjectAttribute attribute, LocalDate date)
        {
            // The Just modes return only the bucket label, so the row shows the care allowance or
            // the city in place of the name; care allowance is checked first.
            if (attribute == SubjectAttribute.Client && Settings.ShowClientCa && Settings.JustClientCa)
            {
                return $"{GetCa(id, date)}";
            }
            
            if (attribute == SubjectAttribute.Client && Settings.ShowClientCity && Settings.JustClientCity)
            {
                return _addressProvider.GetSync(id)?.City ?? string.Empty;
            }
            
            // With care allowance, address and city all on, the label becomes "City, CA, Name,
            // Street - Postcode City".
            var name = _nameProvider.GetSync(id);

            if (attribute == SubjectAttribute.Client && Settings.ShowClientCa)
            {
                name = $"{GetCa(id, date)}, {name}";
            }
            
            if (attribute == SubjectAttribute.Client && Settings.ShowClientAddress)
            {
                var address = _addressProvider.GetSync(id);
                if (!string.IsNullOrEmpty(address?.Street))
                {
                    name += ", " + address.Street;
                }

                if (!string.IsNullOrEmpty(address?.Postcode))
                {
                    // The postcode part is added only when a postcode exists, and the city follows
                    // it even when empty.
                    name = $"{name} - {address.Postcode} {address.City}";
                }
            }

            if (attribute == SubjectAttribute.Client && Settings.ShowClientCity)
            {
                var address = _addressProvider.GetSync(id);
                if (!string.IsNullOrEmpty(address?.City))
                {
                    name = address.City + ", " + name;
                }
            }

            return name;
        }

        private IEnumerable<Entry1> GetEntries(
            IEnumerable<DataEntryReportEntry> entries,
            Func<Uid, SubjectAttribute, LocalDate, string> getName,
            string group)
        {
            // Week numbers follow the current culture's calendar, week rule and first day of the
            // week, so week boundaries depend on the culture.
            var dfi = DateTimeFormatInfo.CurrentInfo;
            var cal = dfi.Calendar;

            // By default the top-level row is keyed by the employee or by the client.
            Func<DataEntryReportEntry, Uid> groupByFunc = e => Settings.EmployeeFirst ? e.EmployeeId : e.ClientId;

            if (Settings.ShowClientCity && Settings.JustClientCity)
            {
                // In city mode, each client maps to the first client id listed under its city, so
                // all clients of one city share one key, and GetName on that key returns the city.
                var cities = entries
                    .Select(x => new
                                 {
                                     x.ClientId,
                                     City = _addressProvider.GetSync(x.ClientId)?.City ?? string.Empty
                                 })
                    .GroupBy(x => x.City, x => x.ClientId, (key, g) => new
                    {
                        City = key,
                        List = g.ToArray()
                    }).ToDictionary(x => x.City, x => x.List);
                
                groupByFunc = e => cities.Where(x => x.Value.Contains(e.ClientId)).First().Value[0];
            }

            if (Settings.ShowClientCa && Settings.JustClientCa)
            {
                var ca = entries
                    .Select(x => new
                                 {
                                     x.ClientId,
                                     Ca = GetCa(x.ClientId, x.Date)
                                 })
                    .GroupBy(x => x.Ca, x => x.ClientId, (key, g) => new
                    {
                        Ca = key,
                        List = g.ToArray()
                    })
                    .ToDictionary(x => x.Ca, x => x.List);

                // This runs after the city mapping and overrides it when both Just modes are set.
                // Care allowance is taken per entry date, and each entry maps to the first client
                // listed for its own care allowance level.
                groupByFunc = e => ca[GetCa(e.ClientId, e.Date)][0];
            }

            // Materializing first means groupByFunc runs once per entry before the sort and
            // grouping.
            return entries
                .Select(x => new
                             {
                                 Group = groupByFunc(x),
                                 Ca = Settings.ShowClientCa && Settings.JustClientCa ? GetCa(x.ClientId, x.Date) : CareAllowance.None,
                                 Entry = x
                             })
                .ToArray()
                .OrderBy(x => x.Group)
                .GroupBy(x => new { x.Group, x.Ca })
                .Select(aa => new Entry1()
                              {
                                  IsHiglighted = !Settings.EmployeeFirst && aa.First().Entry.IsSelfReferenced,
                                  Group = group,
                                  Id = aa.Key.Group,
                                  Name = getName(aa.Key.Group, Settings.EmployeeFirst ? SubjectAttribute.Employee : SubjectAttribute.Client, aa.First().Entry.Date),
                                  Span = aa.Sum(aaa => aaa.Entry.Span),
                                  Children = aa
                                      .GroupBy(a => new
                                                    {
                                                        Year = a.Entry.Date.Year,
                                                        Week = cal.GetWeekOfYear(
                                                        a.Entry.Date.ToDateTime(),
                                                        dfi.CalendarWeekRule,
                                                        dfi.FirstDayOfWeek)
                                                    })
                                      .Select(e =>
                                          new Entry2
                                          {
                                              Year = e.Key.Year,
                                              Week = e.Key.Week,
                                              Span = e.Sum(f => f.Entry.Span),
                                              Children = e.GroupBy(g => g.Entry.Date)
                                                  .Select(h => new Entry3()
                                                  {
                                                      Date = h.Key,
                                                      Span = h.Sum(f => f.Entry.Span),
                                                      Children = h
                                                          .Select(i => new Entry4()
                                                          {
                                                              Code = i.Entry.Name.ConvertKey2Name(),
                                                              Span = i.Entry.Span,
                                                              Id = Settings.EmployeeFirst ? i.Entry.ClientId : i.Entry.EmployeeId,
                                                              Name = Settings.DetailsWithNames ? getName(Settings.EmployeeFirst ? i.Entry.ClientId : i.Entry.EmployeeId, Settings.EmployeeFirst ? SubjectAttribute.Client : SubjectAttribute.Employee, i.Entry.Date) : string.Empty,
                                                              Comment = i.Entry.Comment ?? string.Empty,
                                                              IsHiglighted = i.Entry.IsSelfReferenced
                                                          }).OrderBy(x => x.Name).ToArray()
                                                  }).ToArray()
                                          }).ToArray()
                              })
                .OrderBy(x => x.Name);
        }

        /// <summary>
        /// One source entry, seen from the other role than the top-level row.
        /// </summary>
        public class Entry4
        {
            public string Code { get; set; }

            public int Span { get; set; }

            /// <summary>
            /// The employee in client-first order, or the client in employee-first order.
            /// </summary>
            public Uid Id { get; set; }

            public string Name { get; set; }

            public string Comment { get; set; }
            
            public bool IsHiglighted { get; set; }
        }
        
        /// <summary>
        /// One day's entries under a week, with their summed span.
        /// </summary>
        public class Entry3
        {
            public int Span { get; set; }

            public LocalDate Date { get; set; }
            
            public Entry4[] Children { get; set; }
        }

        /// <summary>
        /// One culture week of a row, keyed by calendar year and week number.
        /// </summary>
        public class Entry2
        {
            public int Year { get; set; }
            
            public int Week { get; set; }

            public int Span { get; set; }
            
            public Entry3[] Children { get; set; }
        }

        /// <summary>
        /// One top-level report row with its total span.
        /// </summary>
        public class Entry1
        {
            public string Group { get; set; }

            /// <summary>
            /// The grouping key, which in city or care allowance mode is a representative client
            /// id, not necessarily the client shown.
            /// </summary>
            public Uid Id { get; set; }

            public string Name { get; set; }
            
            public bool IsHiglighted { get; set; }
            
            public int Span { get; set; }
            
            public Entry2[] Children { get; set; }
        }
    }
}
