namespace Telbezo.Data.SubjectValue;

/// <summary>
/// Supplies named values of a subject (e.g. a client's insurance number); SubjectValueFacade asks
/// the first repository responsible for the name.
/// </summary>
public interface ISubjectValueRepository
{
    bool IsResponsible(string name);

    Task<object?> GetValueAsync(Uid subjectId, string name);
}
