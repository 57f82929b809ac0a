/*
 * Routes a lookup of a named value for a subject to the first repository, in the order supplied,
 * whose IsResponsible accepts the name.
 */
namespace Telbezo.Data.SubjectValue
{
    public class SubjectValueFacade
    {
        private readonly List<ISubjectValueRepository> _repositories;

        public SubjectValueFacade(IEnumerable<ISubjectValueRepository> repositories)
        {
            // The sequence is enumerated once here, so later changes to it are not seen.
            _repositories = repositories.ToList();
        }

        public async Task<object?> GetValueAsync(Uid subjectId, string name)
        {
            object? result = null;
            var repository = GetRepository(name);
            // When no repository is responsible, the lookup returns null without calling any
            // repository.
            if (repository != null)
            {
                result = await repository.GetValueAsync(subjectId, name);
            }

            return result;
        }

        private ISubjectValueRepository? GetRepository(string name)
        {
            return _repositories.FirstOrDefault(x => x.IsResponsible(name));
        }
    }
}
