/*
 * Turns a Contributions record into display-ready groups: contributions are put into one group per
 * tenant, and each group holds sorted Entry rows with subject and debtor names and addresses.
 * SetData is the only method that fills state. It loads subject names, queries subject addresses,
 * runs one account query per tenant, and then places each contribution before it sets Entries and
 * Range. Until SetData has completed, Entries is null and the three sum properties return 0.
 * Entry.CompareTo both orders rows inside a tenant and decides, through SortedSet, which rows
 * merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Kpv;
using Telbezo.Data.Cqrs.Vmgr;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Kpv;


namespace Telbezo.Data.Scopes;

public class ContributionsScope
{
    public ContributionsScope(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
    {
        _cmdQryEngine = cmdQryEngine;
        _namesProvider = informationProviderFactory?.OfName();
    }

    public DateRange Range { get; private set; }

    /// <summary>
    /// Counts merged Entry rows across all tenants, not single contributions, since one Entry can
    /// hold several contributions in C.
    /// </summary>
    public float SumCount => Entries?.Sum(x => x.Entries.Count) ?? 0;
    public float SumQuantity => Entries?.Sum(x => x.SumQuantity) ?? 0;
    public float Total => Entries?.Sum(x => x.Total) ?? 0;

    public List<TenantEntry> Entries { get; private set; }

    public async Task<object> SetData(Contributions contributions)
    {
        // A nonzero ObsoletePrice overwrites every contribution's price before any total is
        // computed; at 0 each contribution keeps its own price.
        if (contributions.ObsoletePrice != 0)
            foreach (var contributionEntry in contributions.Entries)
                contributionEntry.Price = contributions.ObsoletePrice;

        var subjectIds = contributions.Entries.Select(x => x.SubjectId).Distinct().ToArray();

        // Names for all distinct subjects are requested in one call, before the loop below reads
        // them one at a time with GetSync.
        await _namesProvider.Catch(subjectIds);

        var parameterAddresses = new DataObjectQueryPredicateParameterBuilder()
            .SetDataObjectInfo<Telbezo.Data.Adm.Address>()
            .SetSubjectIds(subjectIds).Build();

        var addresses = await _cmdQryEngine.QueryEx<Telbezo.Data.Adm.Address>(new DataObjectQuery(parameterAddresses));

        // Only contributions with a non-empty debtor other than IgnoreDebitorId2 create tenant
        // groups. Each group keeps its tenant's distinct debtor ids as parsed ints, so a
        // non-numeric id makes int.Parse throw. The OrderBy sets the order of the groups in
        // Entries.
        var tenants =
            contributions.Entries.Where(x => !string.IsNullOrEmpty(x.DebitorId)
                                             && x.DebitorId != Contributions.Constants.IgnoreDebitorId2)
                .Select(x => new
                {
                    x.Tenant,
                    x.DebitorId
                })
                .OrderBy(x => x.Tenant)
                .GroupBy(x => x.Tenant)
                .Select(x => new { x.Key, Ids = x.Distinct().Select(xx => int.Parse(xx.DebitorId)).ToArray() }).ToArray();

        var list = new List<TenantEntry>();
        List<(string, Account[])> accounts = [];
        // Accounts are fetched with one query per tenant, each awaited in turn, and kept as
        // tenant/array pairs for the debtor-name lookup below.
        foreach (var tenant in tenants)
        {
            var tenantEntry = new TenantEntry()
            {
                Tenant = tenant.Key
            };

            list.Add(tenantEntry);

            var query = new AccountQuery() { Tenant = tenant.Key };
            query.AccountIds.AddRange(tenant.Ids);

            var queryTask = _cmdQryEngine.QueryEx(query);
            await queryTask;
            accounts.Add((tenant.Key, queryTask.Result));
        }

        // Contributions with the same tenant, debtor and subject are merged into one Entry. In the
        // empty-tenant group, entries that compare equal are merged as well.
        foreach (var entry in contributions.Entries)
        {
            // A tenant gets no group here if none of its contributions has a usable debtor; those
            // contributions fall through to the empty-tenant group further down.
            var tenantEntry = list.Where(x => x.Tenant == entry.Tenant).FirstOrDefault();
            if (tenantEntry != null)
            {
                var temsEntry = tenantEntry.Entries.Where(x => x.DebitorId == entry.DebitorId && x.SubjectId == entry.SubjectId).FirstOrDefault();
                if (temsEntry != null)
                {
                    temsEntry.C.Add(entry);
                    continue;
                }
            }

            var itemsEntry = new Entry()
            {
                DebitorId = entry.DebitorId,
                SubjectId = entry.SubjectId,
                NameTelbezo = _namesProvider.GetSync(entry.SubjectId),
            };

            itemsEntry.C.Add(entry);

            Account? name;

            // An empty debtor id leaves both debtor fields empty, which CompareTo and
            // ShowBothAddresses test for.
            if (!string.IsNullOrEmpty(entry.DebitorId))
            {
                if (entry.DebitorId == Contributions.Constants.IgnoreDebitorId2)
                {
                    itemsEntry.NameDebitor = "- - -";
                    itemsEntry.AddressDebitor = "wird nicht verrechnet";
                }
                else
                {
                    // Finds the tenant's account array, then the account whose id equals the
                    // parsed debtor id; with no match the debtor becomes unbekannt, which
                    // CompareTo sorts before known debtors.
                    name = accounts.Where(x => x.Item1 == entry.Tenant).Select(x => x.Item2).FirstOrDefault()?.Where(x => x.AccountId == int.Parse(entry.DebitorId)).FirstOrDefault();
                    if (name != null)
                    {
                        itemsEntry.NameDebitor = name.Name;
                        itemsEntry.AddressDebitor = $"{name.Street}, {name.Postcode} {name.City}";
                    }
                    else
                    {
                        itemsEntry.NameDebitor = "unbekannt";
                    }
                }
            }

            var address = addresses.Where(x => x.SubjectId == entry.SubjectId).FirstOrDefault();
            if (address != null)
                itemsEntry.AddressTelbezo = $"{address.Street}, {address.Postcode} {address.City}";

            if (tenantEntry == null)
            {
                // The empty-tenant group is created the first time it is needed and inserted at
                // index 0, so it comes before every named tenant.
                tenantEntry = list.Where(x => x.Tenant == string.Empty).FirstOrDefault();
                if (tenantEntry == null)
                {
                    tenantEntry = new TenantEntry()
                    {
                        Tenant = string.Empty
                    };
                    list.Insert(0, tenantEntry);
                }
            }

            // Add returns false when CompareTo finds an equal Entry already in the set; that Entry
            // then takes the contribution, so the contribution is not lost.
            if (tenantEntry != null && !tenantEntry.Entries.Add(itemsEntry) && tenantEntry.Entries.TryGetValue(itemsEntry, out var sameEntry))
                sameEntry.C.Add(entry);
        }

        Entries = list;

        Range = new DateRange(contributions.From, contributions.To);

        return this;
    }

    public class TenantEntry
    {
        public string Tenant { set; get; }
        public float SumQuantity => Entries?.SelectMany(x => x.C).Select(x => x.Quantity).Sum() ?? 0;
        /// <summary>
        /// Each contribution adds Quantity * Price * (100 - Discount) / 100; for quantity 2, price
        /// 10 and discount 25 that is 2 * 10 * 75 / 100 = 15.
        /// </summary>
        public float Total => Entries?.SelectMany(x => x.C).Select(x => (x.Quantity * x.Price * (100 - x.Discount)) / 100).Sum() ?? 0;

        /// <summary>
        /// Kept in Entry.CompareTo order; two rows that compare equal cannot both be stored.
        /// </summary>
        public SortedSet<Entry> Entries { get; } = new();
    }

    public class Entry : IComparable<Entry>
    {
        /// <summary>
        /// SetData adds at least one contribution to each Entry it creates, so the Average in
        /// Discount always has input.
        /// </summary>
        public List<ContributionEntry> C { get; } = new();
        public string DebitorId { set; get; } = string.Empty;
        public string NameTelbezo { set; get; } = string.Empty;
        public string NameDebitor { set; get; } = string.Empty;
        public string AddressTelbezo { set; get; } = string.Empty;
        public string AddressDebitor { set; get; } = string.Empty;

        public float Quantity => C.Select(x => x.Quantity).Sum();
        public double Discount => C.Select(x => x.Discount).Average();
        /// <summary>
        /// Gives the row's discounted total, computed per contribution as in TenantEntry.Total, not
        /// a unit price.
        /// </summary>
        public double Price => C.Select(x => x.Price * x.Quantity * (100 - x.Discount) / 100).Sum();
        public string Text => string.Join(Environment.NewLine, C.Select(x => x.Text));
        public Uid SubjectId { get; set; }
        /// <summary>
        /// True only when a debtor address exists and differs from the subject address.
        /// </summary>
        public bool ShowBothAddresses => !string.Equals(AddressTelbezo, AddressDebitor) && !string.IsNullOrEmpty(AddressDebitor);
        #region IComparable<Entry>
        /// <summary>
        /// Sort order puts entries without a debtor first, then ignored debtors, then unknown
        /// debtors. After that, entries sort by subject name, then by subject id and finally by
        /// debtor id.
        /// </summary>
        public int CompareTo(Entry? other)
        {
            // Booleans order false before true. If this row has an empty debtor and the other does
            // not, false.CompareTo(true) gives -1, so this row sorts first; the next two checks
            // use the same rule.
            var o0 = string.IsNullOrEmpty(other.DebitorId).CompareTo(string.IsNullOrEmpty(DebitorId));
            if (o0 != 0)
                return o0;

            var o1 = (DebitorId != Contributions.Constants.IgnoreDebitorId2).CompareTo(other.DebitorId != Contributions.Constants.IgnoreDebitorId2);

            if (o1 != 0)
                return o1;

            var o2 = (NameDebitor != "unbekannt").CompareTo(other.NameDebitor != "unbekannt");

            if (o2 != 0)
                return o2;

            var o3 = ((NameTelbezo ?? string.Empty)).CompareTo(other.NameTelbezo ?? string.Empty);

            if (o3 != 0)
                return o3;

            // Subject ids are compared as Guids, so rows for different subjects with the same name
            // still differ here.
            var o4 = SubjectId.ToGuid().CompareTo(other.SubjectId.ToGuid());

            if (o4 != 0)
                return o4;

            // The ordinal debtor-id comparison is the last tie-break; only rows equal here count
            // as duplicates in the SortedSet.
            return string.CompareOrdinal(DebitorId, other.DebitorId);
        }
        #endregion
    }

    private ICmdQryEngine _cmdQryEngine;
    private readonly IInformationProvider<string, Uid>? _namesProvider;
}
