/*
 * Shows a person record sheet, with its data held by an injected PersonenstammblattScope.
 * OnInitializedAsync loads that scope for the subject and optional date, and HeaderModel builds a
 * header with a fixed title.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Forms;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Administration;
public partial class PersonenstammblattComponent : ComponentBase
{
    [CascadingParameter]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
    private int longTextLimit { get; set; } = 200;

    [Parameter, EditorRequired]
    public Guid? SubjectId { get; set; } = null;

    [Parameter]
    public DateTime? Date { get; set; } = null;

    [Inject]
    private PersonenstammblattScope Scope { get; set; }
        = default!;


    protected override async Task OnInitializedAsync()
    {
        // The scope is only loaded when a SubjectId is given.
        if (SubjectId.HasValue && Scope is not null)
        {
            Uid subjectId = SubjectId.ToUidEx();
            LocalDate affectiveDate = Date.ToLocalDateEx();

            await Scope.SetSubjectId(subjectId, affectiveDate);
        }
        await base.OnInitializedAsync();
    }

    private SectionHeaderScope HeaderModel()
    {
        SectionHeaderScope scope = new("Personenstammblatt", string.Empty, string.Empty);

        // Unlike the other master data components, this check ignores Date, so the edit command
        // can appear for a past date too.
        if (CanExecute.Invoke("EditPersonenstammblatt", new CanExecuteContainer.Subject2(SubjectId)))
        {
            scope = scope.AddCommand(new SectionHeaderScope.Command("EditPersonenstammblatt", "ändern", ("subjectid", $"{SubjectId}")));
        }

        return scope;
    }
}
