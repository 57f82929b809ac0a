namespace Telbezo.Data.InformationProvider;

/// <summary>
/// The groups of clients.
/// </summary>
public class GroupClientInfoProvider(IInformationProviderFactory informationProviderFactory)
    : GroupXXXInfoProviderBase(informationProviderFactory, SubjectAttribute.ClientGroup);

/// <summary>
/// The groups of employees.
/// </summary>
public class GroupEmployeeInfoProvider(IInformationProviderFactory informationProviderFactory)
    : GroupXXXInfoProviderBase(informationProviderFactory, SubjectAttribute.EmployeeGroup);
