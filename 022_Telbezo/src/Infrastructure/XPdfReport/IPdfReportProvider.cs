/*
 * Generic contract whose parameterless Resolve asynchronously produces a value of T.
 */
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.XPdfReport
{
    public interface IPdfReportProvider<T>
    {
        Task<T> Resolve();
    }
}
