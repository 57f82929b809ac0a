/*
 * Loads an employee's name, address and master data for one subject id and an optional date
 * through DataObjectAccess, and derives the display name and the employment list rows from them.
 * SetSubjectId has to run before the properties or GetFields hold anything. GetFields then merges
 * the input fields of whichever address and master data were found.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes {
    using Name = Telbezo.Data.Adm.Name;
    public class EmployeeMasterdataScope
    {
        readonly ICmdQryEngine _cmdQryEngine;

        public EmployeeMasterdataScope(ICmdQryEngine cmdQryEngine)
        {
            _cmdQryEngine = cmdQryEngine;
        }

        public Uid SubjectId { get; private set; }
        public string Name { get; private set; }
        public Name NameDO { get; private set; }
        public Address Address { get; private set; }
        public EmployeeMasterData MasterData { get; private set; }
        public string AddressText { get; private set; }
        public EmploymentListEntry[] EmploymentListEntries { get; private set; }

        /// <summary>
        /// Runs the three loads one after another with the same id and date. A missing object
        /// leaves its property null, and Name stays null with it. Employment rows are built with
        /// gap rows between employments and without the "neuer Eintrag" placeholder.
        /// </summary>
        public async Task<object> SetSubjectId(Uid id, LocalDate date = null)
        {
            Name = null;
            NameDO = null;
            Address = null;
            AddressText = null;

            SubjectId = id;
            var dao = new DataObjectAccess(_cmdQryEngine);

            NameDO = await dao.GetReadOnlyDataObjectBySubjectId<Name>(SubjectId, date);
            Name = NameDO?.GetName();

            Address = await dao.GetReadOnlyDataObjectBySubjectId<Address>(SubjectId, date);

            MasterData = await dao.GetReadOnlyDataObjectBySubjectId<EmployeeMasterData>(SubjectId, date);
            EmploymentListEntries = EmploymentListEntry.Create(MasterData?.Employments, true, false);

            return this;
        }

        /// <summary>
        /// Gibt die Eingbabedelder des Masterdata Modells zurück
        /// </summary>
        public IEnumerable<Field> GetFields()
        {
            // With neither object loaded the result is empty. Union also drops fields that compare
            // equal across both sources.
            IEnumerable<Field> fields = [];

            if (Address != null) {
                fields = fields.Union(Address.GetFields());
            }

            if (MasterData != null) {
                fields = fields.Union(MasterData.GetFields());
            }

            return fields;
        }
    }
}
