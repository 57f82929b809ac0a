/*
 * Blazor page where an authenticated user signs off care documentation entries for one subject on
 * one day. On initialization it picks the day and has SignStrategy prepare its edit view model for
 * that subject and date. On each parameter set it loads the subject's name and badge. Commit looks
 * through all entries for documentation messages whose data collections carry the keys LP, AG, PD
 * and MK, in that order, and opens a modal dialog for the first match of each key. Cancelling any
 * dialog stops before SignStrategy.Commit; after a commit, Back moves from the signing route to
 * the matching doku route.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Module.Care;
using Telbezo.Server.Components.Signing;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Subject;

[Authorize]
[Route("/Subject/{subjectId:guid}/signing/{diff:int?}")]
[Layout(typeof(EmptyLayout))]
public partial class Signing : ComponentBase
{
    [Parameter] public Guid SubjectId { get; set; }
    public string Name { get; set; } = null!;
    public string Badge { get; set; } = null!;

    /// <summary>
    /// Day offset taken from the optional route segment; null means today.
    /// </summary>
    [Parameter] public int? Diff { get; set; }
    [Inject] private ISystemClock SystemClock { get; set; } = null!;
    [Inject] private SignStrategy SignStrategy { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] public Data.InformationProvider.IInformationProviderFactory InformationProviderFactory { get; set; } = null!;

    [Inject] private IDialogService DialogService { get; set; }

    public SignCode SignCode { get; set; } = SignCode.Done;
    private SignCode2StringConverter SignCode2StringConverter { get; init; } = new();

    public DateTime From { get; set; }


    /// <summary>
    /// True while at least one to-do entry still has SignCode Unknown, not counting standard-task
    /// and sidebar-toggle containers.
    /// </summary>
    private bool ShowButtons =>
        SignStrategy.EditViewModel.EntriesToDo.Where(x => x.Container.SignCode == SignCode.Unknown).Where(x =>
            x.Container is not FromStandardTasksMessageContainer and not ToggleSideBarMessageContainer).Any();


    protected override async Task OnInitializedAsync()
    {
        // Start of the local day plus Diff days; for example, Diff = -1 gives midnight yesterday
        // and a missing Diff gives midnight today.
        From = SystemClock.LocalNow.Date.AddDays(Diff ?? default);

        await SignStrategy.Prepare(SubjectId.ToUidEx(), From.ToLocalDateEx());
    }

    protected override async Task OnParametersSetAsync()
    {
        // Runs on every parameter set, so the name and badge are loaded again when SubjectId
        // changes.
        Name = await InformationProviderFactory?.OfName().GetAsync(SubjectId.ToUidEx())!;
        Badge = await InformationProviderFactory?.OfBadge().GetAsync(SubjectId.ToUidEx())!;
    }

    protected async Task Commit()
    {
        // One parameter object serves every dialog below; only Title is reassigned, before the AG
        // and PD dialogs.
        var parameters = new DialogParameters
        {
            Title = "Leistungspunkte",
            PrimaryAction = "Ok",
            PrimaryActionEnabled = true,
            SecondaryAction = "Zurück",
            SecondaryActionEnabled = true,
            TrapFocus = true,
            Modal = true,
            PreventScroll = true
        };

        // Union joins done and to-do entries without duplicates, and FirstOrDefault keeps only the
        // first message with an LP key. Its data collection and date are passed to the dialog as
        // one tuple.
        var documentationMessageWithDataCollectionLp = SignStrategy.EditViewModel.EntriesDone
            .Union(SignStrategy.EditViewModel.EntriesToDo)
            .SelectMany(x => x.Container.GetDocumentationMessages())
            .OfType<IDocumentationMessageWithDataCollection>()
            .Where(x => x.DataCollection.Any(a => a.Key == "LP")).FirstOrDefault();

        if (documentationMessageWithDataCollectionLp is not null)
        {
            var dialog = await DialogService.ShowDialogAsync<SigningHkpComponent>(
                (documentationMessageWithDataCollectionLp.DataCollection,
                    documentationMessageWithDataCollectionLp.GetDate()), parameters);

            var result = await dialog.Result;

            // Only an explicit cancel stops the flow; a null result or a confirmed one moves on to
            // the next check.
            if (result?.Cancelled == true)
            {
                // Returns before SignStrategy.Commit, so nothing is committed and the page stays
                // open.
                return;
            }
        }

        var documentationMessageWithDataCollectionValmetra = SignStrategy.EditViewModel.EntriesDone
            .Union(SignStrategy.EditViewModel.EntriesToDo)
            .SelectMany(x => x.Container.GetDocumentationMessages())
            .OfType<IDocumentationMessageWithDataCollection>()
            .Where(x => x.DataCollection.Any(a => a.Key == "AG")).FirstOrDefault();

        if (documentationMessageWithDataCollectionValmetra is not null)
        {
            parameters.Title = "VALMETRA-Einsatz";
            var dialog = await DialogService.ShowDialogAsync<SigningValmetraComponent>(
                (documentationMessageWithDataCollectionValmetra.DataCollection,
                    documentationMessageWithDataCollectionValmetra.GetDate()), parameters);

            var result = await dialog.Result;

            if (result?.Cancelled == true)
            {
                return;
            }
        }

        var documentationMessageCollectionPds = SignStrategy.EditViewModel.EntriesDone
            .Union(SignStrategy.EditViewModel.EntriesToDo)
            .SelectMany(x => x.Container.GetDocumentationMessages())
            .OfType<IDocumentationMessageWithDataCollection>()
            .Where(x => x.DataCollection.Any(a => a.Key == "PD")).FirstOrDefault();


        if (documentationMessageCollectionPds is not null)
        {
            parameters.Title = "PDS-Einsatz";
            var dialog =
                await DialogService.ShowDialogAsync<SigningPdsComponent>(
                    (documentationMessageCollectionPds.DataCollection, documentationMessageCollectionPds.GetDate()),
                    parameters);

            var result = await dialog.Result;
            if (result?.Cancelled == true)
            {
                return;
            }
        }

        var documentationMessageMk = SignStrategy.EditViewModel.EntriesDone
            .Union(SignStrategy.EditViewModel.EntriesToDo)
            .SelectMany(x => x.Container.GetDocumentationMessages())
            .OfType<IDocumentationMessageWithDataCollection>()
            .Where(x => x.DataCollection.Any(a => a.Key == "MK")).FirstOrDefault();

        if (documentationMessageMk is not null)
        {
            var dialog =
                await DialogService.ShowDialogAsync<SigningMkkpComponent>(
                    (documentationMessageMk.DataCollection, documentationMessageMk.GetDate()), parameters);
            var result = await dialog.Result;
            if (result?.Cancelled == true)
            {
                return;
            }
        }

        // Reached only when no key matched or every dialog that was shown was confirmed.
        await SignStrategy.Commit();

        // Navigates away only after the commit has finished awaiting.
        Back();
    }

    protected void Back()
    {
        // Works on the base-relative path, for example "Subject/abc/signing/2".
        var url = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
        // "Subject/abc/signing/2" becomes "Subject/abc/doku/2", which keeps the day offset.
        var newURL = url.Replace("/signing/", "/doku/", StringComparison.OrdinalIgnoreCase);
        if (newURL == url)
        {
            // Covers a path with no offset: "Subject/abc/signing" does not contain "/signing/", so
            // it becomes "Subject/abc/doku" here.
            newURL = url.Replace("/signing", "/doku", StringComparison.OrdinalIgnoreCase);
            if (newURL == url)
            {
                // If neither pattern is found, the empty path sends the user to the app's base
                // URI.
                newURL = "";
            }
        }

        NavigationManager.NavigateTo(newURL);
    }
}
