/*
 * Shows an employee's master data, which is held by an injected EmployeeMasterdataScope.
 * OnInitializedAsync points the scope at the subject and optional date through SetSubjectId.
 * HeaderModel then reads the scope's Name for the subtitle and adds an edit command when allowed.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Forms;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Administration;

public partial class EmployeeMasterdataComponent : ComponentBase
{
    [CascadingParameter]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
    private int longTextLimit { get; set; } = 200;

    [Parameter, EditorRequired]
    public Guid? SubjectId { get; set; } = null;

    [Parameter]
    public DateTime? Date { get; set; } = null;

    [Inject]
    private EmployeeMasterdataScope? EmployeeMasterData { get; set; } = null;


    private SectionHeaderScope HeaderModel()
    {
        // The subtitle falls back to an empty string when the scope was not injected or has no
        // Name.
        SectionHeaderScope scope = new( "Stammdaten", EmployeeMasterData?.Name ?? string.Empty, string.Empty);

        // Editing is offered only when no Date is given and CanExecute allows it for this subject.
        if (!Date.HasValue && CanExecute.Invoke("EditMasterdataEmployee", new CanExecuteContainer.Subject2(SubjectId)))
        {
            scope = scope.AddCommand(new SectionHeaderScope.Command("EditMasterdataEmployee", "ändern", ("subjectid", $"{SubjectId}")));
        }

        return scope;
    }
    protected override async Task OnInitializedAsync()
    {
        // If SubjectId is null the scope is left untouched.
        if (SubjectId.HasValue && EmployeeMasterData is not null)
        {
            Uid subjectId = SubjectId.ToUidEx();
            LocalDate affectiveDate = Date.ToLocalDateEx();

            await EmployeeMasterData.SetSubjectId(subjectId, affectiveDate);
        }
        await base.OnInitializedAsync();
    }
}
