/*
 * Resolves the current principal when the header initializes and turns its subject id into a uid.
 * Notes are shown only when that conversion succeeds, and only then is the new-notes strategy
 * asked whether any notes are new. The header then subscribes to navigation changes so that it
 * re-renders after each route change.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Server.Services;

namespace Telbezo.Server.Shared;

public partial class PageHeader
{
    [Inject]
    private IAuthenticationContext AuthenticationContext { get; set; } = default!;

    [Inject]
    private HasNewNotesStrategy NewNotesObserver { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    public bool HasNewNotes { get; private set; }

    public bool SeeNotes { get; private set; }

    protected override async Task OnInitializedAsync()
    {
        ITelbezoPrincipal identity = await AuthenticationContext.GetPrincipal();

        Uid? uid = identity.Identity.SubjectId.ToUidEx();
        // A subject id that does not convert gives null, which hides notes and skips the new-notes
        // query.
        SeeNotes = uid is not null;

        if (SeeNotes)
        {
            HasNewNotes = await NewNotesObserver.HasNewNotes(uid!);
        }

        NavigationManager.LocationChanged += NavigationManager_LocationChanged;
    }

    private void NavigationManager_LocationChanged(object? sender, LocationChangedEventArgs e)
    {
        // This only re-renders: HasNewNotes keeps the value computed at initialization.
        StateHasChanged();
    }
}
