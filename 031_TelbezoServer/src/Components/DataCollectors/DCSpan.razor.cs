using Telbezo.Common;

namespace Telbezo.Server.Components.DataCollectors
{
    public partial class DCSpan
    {
    }
}
