/*
 * Resolve maps a string name to the matching IXReportCommand for execution.
 */
namespace Telbezo.Infrastructure.XReport
{
    public interface IXReportCommandProvider
    {
        IXReportCommand Resolve(string name);
    }
}
