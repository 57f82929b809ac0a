/*
 * Asynchronous command contract that receives its named string arguments as a dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.XReport
{
    public interface IXReportCommand
    {
        Task ExecuteAsync(Dictionary<string, string> args);
    }
}
