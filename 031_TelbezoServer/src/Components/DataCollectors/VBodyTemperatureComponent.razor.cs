namespace Telbezo.Server.Components.DataCollectors
{
    public partial class VBodyTemperatureComponent
    {
    }
}
