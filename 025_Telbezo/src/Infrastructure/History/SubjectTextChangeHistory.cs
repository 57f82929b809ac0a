using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Infrastructure.History;

/// <summary>
/// A named provider of subject-text change history. It reports which SubjectAttribute it handles,
/// loads changes for a Uid asynchronously, and lists its scope kinds; the second variant adds a
/// query string.
/// </summary>
public interface ISubjectTextHistoryDataProvider
{
    string Name { get; }

    object OptionsViewModel { get; }

    bool IsEnabled(SubjectAttribute attribute);

    Task<ObservableCollection<SubjectTextHistoryChangeInfo>> GetHistoryChangInfos(Uid id);

    string[] GetScopeKinds();
}

public interface ISubjectTextHistoryDataProvider2 : ISubjectTextHistoryDataProvider
{
    string GetAdditionalQueryString();
}
