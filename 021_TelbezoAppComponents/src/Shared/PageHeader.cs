/*
 * Sticky page header whose navigation renders only for authorized users. It links to home, search,
 * logout labelled with the user's name, an optional notes page, and team. On initialization it
 * loads the principal and converts its subject id with ToUidEx. The notes link shows only when
 * that yields a value, and HasNewNotesStrategy decides whether to highlight it. It also subscribes
 * to navigation changes, so the header re-renders and NavLink active classes follow the current
 * URL.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.AppComponents.Services;
using Telbezo.Common.Session;
using Telbezo.Data;

namespace Telbezo.AppComponents.Shared
{
    public class PageHeader : ComponentBase
    {
        [Inject]
        private IAuthenticationContext AuthenticationContext { get; set; }

        [Inject]
        private HasNewNotesStrategy NewNotesObserver { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        public bool HasNewNotes { get; private set; }
        public bool SeeNotes { get; private set; }
        /// <summary>
        /// Both flags are computed once here, and later re-renders from navigation reuse them
        /// rather than asking again for new notes.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {       

            var principal = await AuthenticationContext.GetPrincipal();
            var uid = principal.Identity.SubjectId.ToUidEx();
            // The notes link depends on ToUidEx returning non-null. A null result hides the link
            // and skips the new-notes query.
            SeeNotes = uid != null;
            if(SeeNotes)
            {
                HasNewNotes = await NewNotesObserver.HasNewNotes(uid);
            }

            // Subscribed after the awaits, so the handler is attached only once initialization has
            // loaded the notes state.
            NavigationManager.LocationChanged += NavigationManager_LocationChanged;
        }

        /// <summary>
        /// Requests a re-render so the nav links re-evaluate which one is active for the new
        /// location.
        /// </summary>
        private void NavigationManager_LocationChanged(object? sender, LocationChangedEventArgs e)
        {
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "header");
            builder.AddAttribute(1, "class", "bg-white sticky top-0 z-50");
            builder.OpenElement(2, "nav");
            builder.OpenComponent<AuthorizeView>(3);
            // AuthorizeView supplies the AuthenticationState as context. Unauthenticated users get
            // an empty nav element, since no NotAuthorized content is set.
            builder.AddAttribute(4, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                authorized.OpenElement(5, "div");
                authorized.AddAttribute(6, "class", "flex");

                authorized.OpenComponent<NavLink>(7);
                authorized.AddAttribute(8, "class", "btn-nav");
                authorized.AddAttribute(9, "href", "/app/");
                authorized.AddComponentParameter(10, "ActiveClass", "btn-active");
                // Match All makes Home active only on an exact /app/ URL. The other links use the
                // default prefix match, so /app/search/x keeps Search active.
                authorized.AddComponentParameter(11, "Match", NavLinkMatch.All);
                authorized.AddAttribute(12, "ChildContent", (RenderFragment)(link =>
                {
                    link.OpenComponent<FluentIcon<Microsoft.FluentUI.AspNetCore.Components.Icons.Regular.Size24.Home>>(13);
                    link.AddComponentParameter(14, "Color", (Color?)Color.Neutral);
                    link.CloseComponent();
                }));
                authorized.CloseComponent();

                authorized.OpenComponent<NavLink>(15);
                authorized.AddAttribute(16, "class", "btn-nav ml-px sm:ml-1");
                authorized.AddAttribute(17, "href", "/app/search/");
                authorized.AddComponentParameter(18, "ActiveClass", "btn-active");
                authorized.AddAttribute(19, "ChildContent", (RenderFragment)(link =>
                {
                    link.OpenComponent<FluentIcon<Microsoft.FluentUI.AspNetCore.Components.Icons.Regular.Size24.Search>>(20);
                    link.AddComponentParameter(21, "Color", (Color?)Color.Neutral);
                    link.CloseComponent();
                }));
                authorized.CloseComponent();

                authorized.OpenComponent<NavLink>(22);
                authorized.AddAttribute(23, "class", "btn-nav ml-px sm:ml-1");
                authorized.AddAttribute(24, "href", "/app/user/logout/");
                authorized.AddComponentParameter(25, "ActiveClass", "btn-active");
                authorized.AddAttribute(26, "ChildContent", (RenderFragment)(link =>
                {
                    // The logout link's text is the signed-in user's identity name.
                    link.AddContent(27, context.User.Identity.Name);
                }));
                authorized.CloseComponent();

                if (SeeNotes)
                {
                    // With new notes an extra token is appended to the class attribute; otherwise
                    // the string just ends with a space.
                    var classForNotes = "btn-nav ml-px sm:ml-1 " + (HasNewNotes ? "var(--highlight-bg)" : "");
                    authorized.OpenComponent<NavLink>(28);
                    authorized.AddAttribute(29, "class", classForNotes);
                    // This href is relative, so with the document base /app/ it resolves to
                    // /app/notes/.
                    authorized.AddAttribute(30, "href", "notes/");
                    authorized.AddComponentParameter(31, "ActiveClass", "btn-active");
                    authorized.AddAttribute(32, "ChildContent", (RenderFragment)(link =>
                    {
                        link.AddMarkupContent(33, "\n    Notizen\n");
                    }));
                    authorized.CloseComponent();
                }

                authorized.OpenComponent<NavLink>(34);
                authorized.AddAttribute(35, "class", "btn-nav ml-px sm:ml-1");
                // Resolves to /app/team/engagements/ through the same base href.
                authorized.AddAttribute(36, "href", "team/engagements/");
                authorized.AddComponentParameter(37, "ActiveClass", "btn-active");
                authorized.AddAttribute(38, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddMarkupContent(39, "\n    Team\n");
                }));
                authorized.CloseComponent();

                authorized.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
