using Telbezo.Common;

namespace Telbezo.AppComponents.Components.DataCollectors;

public partial class DCOxygenSaturationComponent : DCIntBaseComponent {
}
