/*
 * Reports the data object types known to the data layer, yielding each one lazily in a fixed
 * order.
 */
using Telbezo.Data.Adm;
using Telbezo.Data.Care;
using Telbezo.Data.Fensavio;
using Telbezo.Data.DataObject;
using Telbezo.Data.Gkk;
using Telbezo.Data.Kpv;
using Telbezo.Data.Notes;
using Telbezo.Data.Org;
using Telbezo.Data.Sewobe;

namespace Telbezo.Data
{
    public class DataObjectTypeRegistry : IDataObjectTypeRegistry
    {
        /// <summary>
        /// Each call starts a new iterator and yields the same thirty types in this order, with no
        /// duplicates. A type left out of this list is not reported by the registry.
        /// </summary>
        public IEnumerable<Type> Resolve()
        {
            yield return typeof(Branch);
            yield return typeof(BranchAttribute);
            yield return typeof(BranchGroup);
            yield return typeof(Groups);
            yield return typeof(Identification);
            yield return typeof(JournalEntry);
            yield return typeof(Name);
            yield return typeof(PlanReason);
            yield return typeof(PlanTasks);
            yield return typeof(Tenant);
            yield return typeof(PlanTasksGroups);
            yield return typeof(Address);
            yield return typeof(Absences);
            yield return typeof(EmployeeMasterData);
            yield return typeof(Personenstammblatt);
            yield return typeof(FensavioStammdaten);
            yield return typeof(SettingsLeistungFrom);
            yield return typeof(SettingsLeistungFrom40);
            yield return typeof(GKKSettings);
            yield return typeof(GKKBestellung);
            yield return typeof(RNote);
            yield return typeof(Vmgr);
            yield return typeof(Contributions);
            yield return typeof(ContributionsSettings);
            yield return typeof(VodamepReportLog);
            yield return typeof(VodamepReportData);
            yield return typeof(LogBook);
            yield return typeof(Note);
            yield return typeof(NoteComment);
            yield return typeof(Medication);
        }
    }
}
