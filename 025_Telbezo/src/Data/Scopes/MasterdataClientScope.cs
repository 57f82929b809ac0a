/*
 * Loads a subject's master data for one date and exposes it for display. SetSubjectId clears
 * everything held, stores the id and date, then reads the Name, Address and FensavioStammdaten
 * data objects through DataObjectAccess. Where permitted, it also reads the Personen text of the
 * Personenstammblatt, and hands all of it to SetData. SetData can also be called directly with
 * objects that are already loaded. GetFields then merges the address and Fensavio fields into one
 * list.
 */
using System.Collections.Generic;

using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Adm;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

using Name = Telbezo.Data.Adm.Name;

public class MasterdataClientScope
{
    private readonly ICmdQryEngine         _cmdQryEngine;
    private readonly IContextPolicyClient? _policyClient;

    public MasterdataClientScope(ICmdQryEngine cmdQryEngine, IContextPolicyClient? policyClient)
    {
        this._cmdQryEngine = cmdQryEngine;
        _policyClient      = policyClient;
    }

    public Uid?           SubjectId          { get; private set; }
    public LocalDate?     Date               { get; private set; }
    public string?        Name               { get; private set; }
    public Name?          NameDO             { get; private set; }
    public Address?       Address            { get; private set; }
    public FensavioStammdaten? FensavioStammdaten { get; private set; }
    public string?        Personen           { get; private set; }

    /// <summary>
    /// Returns the scope itself. The reset runs first so that a previous subject's values never
    /// survive an empty id or a failed lookup. If no Name object exists for the subject on the
    /// date, nothing else is loaded and only SubjectId and Date are set.
    /// </summary>
    public async Task<object> SetSubjectId(Uid id, LocalDate date)
    {
        Name      = null;
        NameDO    = null;
        Address   = null;
        FensavioStammdaten = null;
        Personen  = null;
        SubjectId = id;
        Date      = date;
        if (!id.IsNullOrEmpty())
        {
            DataObjectAccess doa = new(this._cmdQryEngine);
            var name = await doa.GetReadOnlyDataObjectBySubjectId<Name>(id, Date);
            if (name == null)
            {
                return this;
            }
            var address = await doa.GetReadOnlyDataObjectBySubjectId<Address>(id, Date);
            var cs      = await doa.GetReadOnlyDataObjectBySubjectId<FensavioStammdaten>(id, Date);

            string? personen = null;
            // With no policy client there is no check and Personen is loaded; with a client it is
            // loaded only when SeeCare is granted.
            if (_policyClient == null || await _policyClient.HasPermission(Permissions.SeeCare))
            {
	            var data = await doa.GetReadOnlyDataObjectBySubjectId<Personenstammblatt>(id, Date);
	            personen = data?.Personen;
            }
            SetData(name, address, cs, personen);
        }
        return this;
    }

    /// <summary>
    /// SubjectId is taken from the name object, so it overrides the id passed to SetSubjectId; the
    /// display string Name comes from GetName.
    /// </summary>
    public void SetData(Name name, Address? address, FensavioStammdaten? cs, string? personen)
    {
        SubjectId = name.SubjectId;
        NameDO    = name;
        Address   = address;
        FensavioStammdaten = cs;
        Personen = personen;
        if (NameDO != null)
        {
            Name = NameDO.GetName();
        }
    }

    /// <summary>
    /// Address fields come before Fensavio fields; the list is empty when neither object is set.
    /// </summary>
    public IEnumerable<Field> GetFields()
    {
        var fields = new List<Field>();

        if (this.Address != null)
        {
            fields.AddRange(this.Address.GetFields());
        }
        if (this.FensavioStammdaten != null)
        {
	        fields.AddRange(this.FensavioStammdaten.GetFields(true));
        }
        return fields;
    }
}
