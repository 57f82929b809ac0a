using Microsoft.AspNetCore.Components;
using Telbezo.Data.Medi;
using Telbezo.Medi.Asp;


namespace Telbezo.Medi.Components
{
    public partial class SubjectMedicationsComponents : ComponentBase
    {
    }
}
