/*
 * A native-app page that shows signing data for one subject around a chosen day.
 * OnInitializedAsync works out the day from the clock and the optional route offset, then loads
 * the subject with its tasks, tokens, notes and absences. BuildRenderTree passes that data to
 * three child components inside a width-limited container.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Server.Shared;

namespace Telbezo.Server.NativeAppPages.Subject;

[Authorize]
[Route("/nativeApp/Subject/{subjectId:guid}/doku/{diff:int?}")]
[Layout(typeof(NativePageLayout))]
public class Doku : ComponentBase
{
    [Parameter]
    public Guid SubjectId { get; set; }

    [Parameter]
    public int? Diff { get; set; }

    [Inject]
    private ISystemClock SystemClock { get; set; } = null!;

    [Inject]
    private ISigningSubjectRepository SigningSubjectRepository { get; set; } = null!;

    public SigningSubject? signingSubject { get; set; }

    public DateTime Date { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Diff moves the local date by whole days; without it the page shows today.
        Date = SystemClock.LocalNow.Date.AddDays(Diff ?? 0);
        // Loads from ten days before Date up to the end of the following day. Example: with Diff
        // -2, data runs from twelve days ago through the end of yesterday.
        var dr = new DateRange(Date.AddDays(-10), DateTimeHelper.DayEndDate(Date.AddDays(1)));
        signingSubject = await SigningSubjectRepository.GetAsync(SubjectId.ToUidEx(), dr, conf =>
        {
            conf.PTasks = true;
            conf.Tokens = true;
            conf.RNotes = true;
            conf.Absences = true;
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AntiforgeryToken>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "max-w-(--breakpoint-lg)");

        builder.OpenComponent<SigningDataComponent>(3);
        builder.AddComponentParameter(4, "SigningSubject", signingSubject);
        // Range(-1, 3) yields -1, 0 and 1, so the data component gets three whole-day ranges: the
        // day before Date, Date itself and the day after.
        builder.AddComponentParameter(5, "Ranges", Enumerable.Range(-1, 3).Select(x => DateRange.WholeDay(Date.AddDays(x).ToLocalDateEx())).ToArray());
        builder.CloseComponent();

        builder.OpenComponent<SigningCommandComponent>(7);
        builder.AddComponentParameter(8, "Diff", Diff ?? 0);
        // This is null when no subject was loaded, because the id comes from the loaded options
        // rather than from the route.
        builder.AddComponentParameter(9, "SubjectId", signingSubject?.Options.SubjectId?.ToGuid());
        builder.AddComponentParameter(10, "IsMonthMode", false);
        builder.AddComponentParameter(11, "HideDouble", true);
        builder.CloseComponent();

        builder.OpenComponent<SigningSubjectDossier>(12);
        builder.AddComponentParameter(13, "SigningSubject", signingSubject);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
