using Telbezo.Data.Forms.Palliativ;

namespace Telbezo.Data.Forms.RazorComponents.Palliativ;

public partial class PaediatricPalliativDataComponent : TdFormComponentBase<PaediatricPalliativDataViewModel>
{
}
