/*
 * Loads a client's read-only master data for one subject, optionally as of a given date, and turns
 * it into a section header and a field list for the component's markup. OnInitializedAsync fills
 * FensavioStammdaten, Address and Name through DataObjectAccess. HeaderModel and GetFields read
 * those three properties, so until loading finishes they treat them as absent.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Adm;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms;
using Telbezo.Data.Read;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Administration;
using Name = Telbezo.Data.Adm.Name;

public partial class ClientMasterdataComponent : ComponentBase
{
    [CascadingParameter]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
    private int longTextLimit { get; set; } = 200;

    [Parameter, EditorRequired]
    public Guid? SubjectId { get; set; } = null;

    [Parameter]
    public DateTime? Date { get; set; } = null;

    [Inject]
    private ICmdQryEngine? cmdQryEngine { get; set; }

    private FensavioStammdaten? FensavioStammdaten { get; set; } = null;


    private Address? Address { get; set; } = null;

    private Name? Name {get; set;} = null;

    private SectionHeaderScope HeaderModel()
    {
        // Null and empty parts are dropped by the Where below, so Title "Dr.", Name1 "Muster" and
        // a null Name2 join to "Dr. Muster"; with no Name the subtitle is empty.
        string?[] nameElements = Name != null? [ 
                Name.Title, 
                Name.Name1, 
                Name.Name2, 
                Name.NamePostfix,
            ] : [];
        SectionHeaderScope headerScope = new(
            "Stammdaten", 
            string.Join(" ", nameElements.Where(x => !string.IsNullOrEmpty(x))),
            string.Empty);

        // The edit command is offered only for current data, meaning no Date is set, and only when
        // the permission check passes for this subject.
        if (!Date.HasValue && CanExecute.Invoke("EditMasterdataClient", new CanExecuteContainer.Subject2(SubjectId)))
        {
            headerScope = headerScope.AddCommand(new SectionHeaderScope.Command("EditMasterdataClient", "ändern", ("subjectid", $"{SubjectId}")));
        }

        return headerScope;
    }

    protected override async Task OnInitializedAsync()
    {
        // Without a SubjectId or an injected engine all three objects stay null, so the header
        // keeps just its title and GetFields returns an empty list.
        if (SubjectId.HasValue && cmdQryEngine is not null)
        {
            Uid subjectId = SubjectId.ToUidEx();
            LocalDate date = Date.ToLocalDateEx();
            DataObjectAccess dao = new(cmdQryEngine);
            // The three loads are awaited one after another against the same DataObjectAccess,
            // subject and date.
            FensavioStammdaten = await dao.GetReadOnlyDataObjectBySubjectId<FensavioStammdaten>(subjectId, date);
            Address = await dao.GetReadOnlyDataObjectBySubjectId<Address>(subjectId, date);
            Name = await dao.GetReadOnlyDataObjectBySubjectId<Name>(subjectId, date);

        }
        await base.OnInitializedAsync();
    }

    public IEnumerable<Field> GetFields()
    {
        List<Field> fields = [];
        // Address fields come first, followed by the Fensavio fields, so the order of these blocks
        // sets the display order.
        if (Address is not null)
        {
            fields.AddRange(Address.GetFields());
        }
        if (FensavioStammdaten is not null)
        {
            fields.AddRange(FensavioStammdaten.GetFields(true));
        }
        // Empty notes are skipped; notes always come after the address and Fensavio fields.
        if (!string.IsNullOrEmpty(Name?.Notes))
        {
            fields.Add(new Field("Notizen", Name.Notes, string.Empty, false, true));
        }

        return fields;
    }
}
