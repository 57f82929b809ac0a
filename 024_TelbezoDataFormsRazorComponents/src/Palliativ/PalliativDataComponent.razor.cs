using Telbezo.Data.Forms.Palliativ;

namespace Telbezo.Data.Forms.RazorComponents.Palliativ;

public partial class PalliativDataComponent : TdFormComponentBase<PalliativDataViewModel>;
