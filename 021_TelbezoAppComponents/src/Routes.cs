/*
 * Root router component. On initialization it reads client details from the request and an
 * optional warning query parameter. It then renders a Router over this assembly inside cascading
 * authentication state. Matched routes render through AuthorizeRouteView with MainLayout, and a
 * denied route shows a NotAuthorized note and the ChooseLogin component. Unmatched URLs show a
 * message inside MainLayout.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Telbezo.AppComponents.Pages;
using Telbezo.AppComponents.Services;
using Telbezo.AppComponents.Shared;

namespace Telbezo.AppComponents
{
    public class Routes : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IHttpContextAccessor HttpContextAccessor { get; set; }

        public bool CanLogin { get; private set;}
        public bool IsEarlyAndroid { get; private set; }
        public string OS { get; set; }
        public string UAFamily { get; set; }

        public string Warning { get; set; }
        protected override Task OnInitializedAsync()
        {
            // GetClientInfo returns null without a User-Agent header; the client details are then
            // left unset. HttpContext is only there while rendering inside an HTTP request.
            var clientInfo = HttpContextAccessor.HttpContext.Request.GetClientInfo();
            // Without client info, CanLogin and IsEarlyAndroid stay false and OS and UAFamily stay
            // null.
            if(clientInfo != null)
            {
                CanLogin = clientInfo.CanLogin();
                IsEarlyAndroid = clientInfo.IsEarlyAndroid();
                // For example, OS Android with major 9 gives "Android 9", and a null major leaves
                // a trailing space.
                OS = $"{clientInfo.OS} {clientInfo.OS_Major}";
                UAFamily = clientInfo.UserAgentFamily;
            }
            Warning = string.Empty;
            if(!string.IsNullOrEmpty(NavigationManager.Uri))
            {
                var uri = new Uri(NavigationManager.Uri);
                // Uri.Query keeps its leading question mark, which ParseQuery accepts.
                if(!string.IsNullOrEmpty(uri.Query))
                {
                    var qs = QueryHelpers.ParseQuery(uri.Query);
                    if(qs.TryGetValue("warning", out var warning))
                    {
                        // ParseQuery already URL-decodes, so ?warning=a%26amp%3Bb yields a&amp;b,
                        // and HtmlDecode turns that into a&b. Repeated warning parameters are
                        // joined with commas when converted to string.
                        Warning = HttpUtility.HtmlDecode(warning);
                    }
                }
            }
            return Task.CompletedTask;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // CascadingAuthenticationState passes the authentication state down, so
            // AuthorizeRouteView and the AuthorizeView in pages can check it.
            builder.OpenComponent<CascadingAuthenticationState>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(authState =>
            {
                authState.OpenComponent<Router>(2);
                // Only routable components in the assembly of App are found.
                authState.AddComponentParameter(3, "AppAssembly", typeof(App).Assembly);
                authState.AddAttribute(4, "Found", (RenderFragment<RouteData>)(routeData => found =>
                {
                    found.OpenComponent<AuthorizeRouteView>(5);
                    found.AddComponentParameter(6, "RouteData", routeData);
                    found.AddComponentParameter(7, "DefaultLayout", typeof(MainLayout));
                    // Rendered instead of the page when the route requires authorization the user
                    // lacks.
                    found.AddAttribute(8, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorized =>
                    {
                        notAuthorized.AddMarkupContent(9, "<p>NotAuthorized</p>\n");
                        notAuthorized.OpenComponent<ChooseLogin>(10);
                        notAuthorized.CloseComponent();
                    }));
                    found.CloseComponent();
                }));
                authState.AddAttribute(11, "NotFound", (RenderFragment)(notFound =>
                {
                    // LayoutView wraps the message in MainLayout, the same layout found pages get
                    // through DefaultLayout.
                    notFound.OpenComponent<LayoutView>(12);
                    notFound.AddComponentParameter(13, "Layout", typeof(MainLayout));
                    notFound.AddAttribute(14, "ChildContent", (RenderFragment)(layout =>
                    {
                        layout.AddMarkupContent(15, "<p>Sorry, there's nothing at this address.</p>");
                    }));
                    notFound.CloseComponent();
                }));
                authState.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
