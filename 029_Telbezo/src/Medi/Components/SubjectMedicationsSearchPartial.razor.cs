/*
 * Splits a subject medication's entries at the entry whose id equals SubjectMedicationId,
 * returning a copy with the same ids that holds either the entries through that one or those after
 * it.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Medi;
using Telbezo.Medi.Asp;


namespace Telbezo.Medi.Components
{
    public partial class SubjectMedicationsSearchPartial : ComponentBase
    {
        [Parameter]
        public int SubjectMedicationId { get; set; } = -1;
        [Parameter]
        public SubjectMedication? SubjectMedication { get; set; } 

        [Inject] private AspCodefinder? codeFinder { get; set; }

        public SubjectMedication? Split(bool isFirst)
        {
            // With no source medication, either half is an empty new medication.
            if (SubjectMedication == null) return new SubjectMedication();

            var result = new SubjectMedication
            {
                Id = SubjectMedication.Id,
                SubjectId = SubjectMedication.SubjectId,
            };

            var rootentry = SubjectMedication?.Entries.Where(x => x.Id == SubjectMedicationId).FirstOrDefault();

            // No match gives -1, so the first half is empty and the second holds every entry; a
            // match at position 2 puts entries 0–2 first.
            var index = rootentry != null ? SubjectMedication.Entries.IndexOf(rootentry) : -1;

            if (isFirst)
            {
                result.Entries.AddRange(SubjectMedication.Entries.Take(index + 1));
            }
            else
            {
                result.Entries.AddRange(SubjectMedication.Entries.Skip(index + 1));
            }
           
            return result;
        }
    }

}
