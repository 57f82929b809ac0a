/*
 * Asynchronous contract that takes a Uid and returns a Task to await.
 */
using Telbezo.Data;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.Documents
{
    public interface IDocumentsViewer
    {
        Task ViewFromSubjectTextId(Uid id);
    }
}
