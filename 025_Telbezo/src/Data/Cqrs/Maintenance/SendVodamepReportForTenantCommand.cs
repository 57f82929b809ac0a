using Telbezo.Data.Cqrs;
using Telbezo.Data.Fensavio;

namespace Telbezo.Data.Cqrs.Maintenance;
public partial class SendVodamepReportForTenantCommand : ICmd
{
}
