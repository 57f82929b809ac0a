/*
 * Declares a factory of information providers, one method per kind of data. Every returned
 * IInformationProvider has Uid as its second type argument. The first type argument is the value
 * kind: Address, string for names, initials, badges, labels, SSNs and standards, GroupInfo for
 * all, client or employee groups, LocalDate for birth dates, and long for tenant type and subject
 * attribute.
 */
using System.Collections.Generic;
using Telbezo.Data.Adm;

namespace Telbezo.Data.InformationProvider;

/// <summary>
/// A query shape that pairs a Name with a sequence of Uid values.
/// </summary>
public interface IInfoQuery
{
    string Name { get; }
    IEnumerable<Uid> Ids { get; }
}

public interface IInformationProviderFactory
{
    IInformationProvider<Address, Uid> OfAddress();
    IInformationProvider<string, Uid> OfInitial();
    IInformationProvider<string, Uid> OfName();
    IInformationProvider<string, Uid> OfStandardReason();
    IInformationProvider<string, Uid> OfStandardTask();
    IInformationProvider<string, Uid> OfBranchName();
    IInformationProvider<GroupInfo, Uid> OfGroups();
    IInformationProvider<GroupInfo, Uid> OfClientGroups();
    IInformationProvider<GroupInfo, Uid> OfEmployeeGroups();
    IInformationProvider<LocalDate, Uid> OfBirthdate();
    IInformationProvider<string, Uid> OfBadge();
    IInformationProvider<string, Uid> OfLabels();
    IInformationProvider<string, Uid> OfSubjectTextInitials();
    /// <summary>
    /// Returns long rather than the TenantType enum.
    /// </summary>
    IInformationProvider<long, Uid> OfTenantType();
    IInformationProvider<long, Uid> OfSubjectAttribute();
    IInformationProvider<string, Uid> OfSsn();
    IInformationProvider<string, Uid> OfStandardReasonSystem();
    /// <summary>
    /// The titles of the standards, under the key "standard" the desktop client registers.
    /// </summary>
    IInformationProvider<string, Uid> OfStandard();
}
