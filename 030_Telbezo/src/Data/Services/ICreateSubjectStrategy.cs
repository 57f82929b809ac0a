/*
 * Declares an async operation, with dialog and commit flags, that yields a Uid.
 */
using System.Threading.Tasks;

namespace Telbezo.Data.Services
{
    public interface ICreateSubjectStrategy 
    {
        Task<Uid> Create(bool showDialog, bool commit);
    }
}
