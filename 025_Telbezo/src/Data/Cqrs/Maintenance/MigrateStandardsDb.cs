using Telbezo.Data.Cqrs;

namespace Telbezo.Data.Cqrs.Maintenance;
public partial class MigrateStandardsDb : ICmd
{
}
