/*
 * Blazor component logic that takes a subject medication as a parameter and has a code finder
 * injected.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Medi;
using Telbezo.Medi.Asp;


namespace Telbezo.Medi.Components
{
    public partial class SubjectMedicationsPartial : ComponentBase
    {
        [Inject] private AspCodefinder? codeFinder { get; set; } = default!;

        [Parameter]
        public SubjectMedication? SubjectMedication { get; set; }
    }
}
