/*
 * Contract for finding a single standard task from a keyword string.
 */
using System.Threading.Tasks;
using Telbezo.Data.Standards;

namespace Telbezo.Data.Services;

public interface IStandardTaskSearchService
{
    Task<StdTask> FindSingle(string keyword);
}
