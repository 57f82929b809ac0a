/*
 * Renders the login page on the server and prepares the session state that the htmx endpoints and
 * LoginUser depend on. OnInitialized runs before rendering and fills the antiforgery token, the
 * configured tenant names and the selected tenant, which BuildRenderTree then reads. The page
 * holds hidden inputs for the token, return URL and client id. It has a tenant select that posts
 * to bravizo/logins and swaps the user list, and a container that posts the chosen user id to
 * bravizo/enterpassword on a userSelected event and replaces the whole panel.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Identity.IdSrv.Bravizo
{
    /// <summary>
    /// Open to anonymous users; client_id and ReturnUrl come from the query string of this route.
    /// </summary>
    [AllowAnonymous]
    [Route("/bravizo/Login")]
    public class Login : ComponentBase
    {
        [Inject]
        IConfiguration Configuration { get; set; }
        [Inject]
        IHttpContextAccessor HttpContextAccessor { get; set; }

		[Inject]
		IAntiforgery? antiforgery { get; set; }

		/// <summary>
		/// Stays null without an HttpContext or antiforgery service, in which case no token input
		/// is rendered.
		/// </summary>
		private AntiforgeryTokenSet? Token { get; set; }

        [SupplyParameterFromQuery(Name = "client_id")]
        public string ClientId { get; set; } = string.Empty;
        [SupplyParameterFromQuery]
        public string ReturnUrl { get; set; } = string.Empty;

        public string[] Tenants { get; set; } = [];
        private string SelectedTenant { get; set; } = string.Empty;

        protected override void OnInitialized()
        {
            // Without an HttpContext nothing is loaded or stored in session, so the page renders
            // an empty tenant list.
            var httpContext = this.HttpContextAccessor?.HttpContext;
			if (httpContext == null)
				return;

            // Also writes the antiforgery cookie to the response; the request token goes into the
            // hidden field rendered below.
            Token = antiforgery?.GetAndStoreTokens(httpContext);

			// This cookie is written by the bravizo/logins endpoint, so the tenant chosen last is
			// preselected.
			SelectedTenant = HttpContextAccessor?.HttpContext?.Request.Cookies[Constants.CookieTenant] ?? string.Empty;

			// Binds the Tenants section to a list of Tenant and keeps only the names, in
			// configured order; a missing section gives an empty array.
			Tenants = Configuration?.GetSection("Tenants")?
                                   .Get<List<Tenant>>()?
                                   .Select(x => x.Name)
                                   .ToArray() ?? [];

            // With at least one tenant, a cookie value not in the configured list is dropped; the
            // match ignores case.
            if (Tenants.Length > 0 && !string.IsNullOrEmpty(SelectedTenant) && !Tenants.Where(x => SelectedTenant.Equals(x, StringComparison.OrdinalIgnoreCase)).Any())
                SelectedTenant = string.Empty;

            // Example: with tenants A and B, a cookie of C is dropped above and A is chosen; a
            // cookie of b is kept as b, not rewritten to B.
            if (string.IsNullOrEmpty(SelectedTenant) && Tenants.Length > 0)
                SelectedTenant = Tenants[0];

			// Written even when empty; with no tenants configured the unchecked cookie value is
			// stored as is, and LoginUser rejects an empty tenant.
			httpContext.Session.SetString(Constants.SessionTenant, SelectedTenant);
		}

        /// <summary>
        /// Sequence numbers are constants per call site, as the renderer diffs by them:
        /// AddHiddenInput claims five numbers per call (9 to 13, 14 to 18, 20 to 24), and the
        /// option elements reuse 49 to 53 on every loop pass.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Anmeldung")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n\n\n");

            builder.OpenComponent<FluentDesignTheme>(4);
            builder.AddComponentParameter(5, "Mode", DesignThemeModes.Light);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\n\n");

            // hidden form values picked up by the htmx requests
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "style", "display:none");
            // Without a token only returnUrl and clientId are written, and the htmx posts carry no
            // token.
            if (Token != null)
                AddHiddenInput(builder, 9, Token.FormFieldName, Token.RequestToken);
            AddHiddenInput(builder, 14, "returnUrl", ReturnUrl);
            builder.AddMarkupContent(19, "\n    ");
            AddHiddenInput(builder, 20, "clientId", ClientId);
            builder.CloseElement();
            builder.AddMarkupContent(25, "\n\n");

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "h-screen bg-white");
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "flex flex-col justify-center items-center h-full p-5 h-dvh");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "border-3 border-base-300 rounded-xl shadow-lg bg-base-100 min-w-full sm:min-w-96 p-5");
            builder.AddMarkupContent(32, "<div class=\"text-2xl mb-2 w-full text-center\">Anmeldung</div>\n\n            ");

            builder.OpenElement(33, "div");
            // The enterpassword post swaps this div's outer HTML, so tenant select, user list and
            // login button are all replaced by the password component.
            builder.AddAttribute(34, "id", "enterpassword");
            builder.AddAttribute(35, "class", "flex flex-col ");

            // tenant selection
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "flex-none mb-2");
            builder.OpenElement(38, "form");
            builder.AddAttribute(39, "hx-post", "bravizo/logins");
            builder.AddAttribute(40, "hx-target", "#logins");
            // Posts on every input event of the select; its field Tenant binds to the tenant
            // parameter of Logins, and the response replaces the inner HTML of #logins.
            builder.AddAttribute(41, "hx-trigger", "input from:#tenant");
            builder.AddAttribute(42, "hx-swap", "innerHTML");
            // Picks the nearest preceding element with that name, the hidden token input, so it
            // depends on the antiforgery form field keeping this default name.
            builder.AddAttribute(43, "hx-include", "previous [name='__RequestVerificationToken']");
            builder.AddAttribute(44, "hx-indicator", ".htmx-indicator");
            builder.OpenElement(45, "select");
            builder.AddAttribute(46, "id", "tenant");
            builder.AddAttribute(47, "name", "Tenant");
            builder.AddAttribute(48, "class", "select select-borderd w-full");
            foreach (var tenant in Tenants)
            {
                // Only the option matching SelectedTenant ignoring case is marked; options have no
                // value attribute, so their text is what gets posted.
                if (tenant.Equals(SelectedTenant, StringComparison.OrdinalIgnoreCase))
                {
                    builder.OpenElement(49, "option");
                    builder.AddAttribute(50, "selected");
                    builder.AddContent(51, tenant);
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(52, "option");
                    builder.AddContent(53, tenant);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(54, "\n\n                ");

            // user list and login button
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "id", "hx-Enterpassword");
            builder.AddAttribute(57, "class", "flex-grow flex flex-col h-full");
            builder.AddAttribute(58, "hx-post", "bravizo/enterpassword");
            builder.AddAttribute(59, "hx-swap", "outerHTML");
            builder.AddAttribute(60, "hx-target", "#enterpassword");
            builder.AddAttribute(61, "hx-include", "previous [name='__RequestVerificationToken']");
            // Computed in the browser at request time: the value of the first selected option of
            // the element with id userId is sent as userId.
            builder.AddAttribute(62, "hx-vals", "js:{userId: document.getElementById('userId').selectedOptions[0].value}");
            // userSelected is a custom event name, so this post runs only when client script
            // dispatches that event.
            builder.AddAttribute(63, "hx-trigger", "userSelected");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "id", "logins");
            builder.AddAttribute(66, "class", "overflow-auto");
            // Initial render of the user list; later tenant changes replace the contents of
            // #logins through bravizo/logins.
            builder.OpenComponent<LoginsComponent>(67);
            builder.AddComponentParameter(68, "Tenant", SelectedTenant);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(69, "\n\n                    ");
            // Shown by htmx while the tenant request runs, since that form names .htmx-indicator.
            builder.AddMarkupContent(70, "<span class=\"htmx-indicator\">\n                        Die Abfrage wurde gestartet...\n                    </span>\n\n                    ");
            // Calls a client-side function and sends no request itself.
            builder.AddMarkupContent(71, "<button id=\"btnLogin\" hx-on:click=\"ShowEnterPassword()\" class=\"btn btn-primary flex-none\">Login</button>");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(72, "\n\n");

            builder.OpenElement(73, "script");
            builder.AddAttribute(74, "src", Assets["js/htmx.min.js"]);
            builder.CloseElement();
            builder.AddMarkupContent(75, "\n\n<script src=\"_content/Microsoft.FluentUI.AspNetCore.Components/Microsoft.FluentUI.AspNetCore.Components.lib.module.js\" type=\"module\" async></script>\n\n");
            builder.OpenElement(76, "script");
            builder.AddAttribute(77, "src", Assets["js/htmx-blazor.js"]);
            builder.AddAttribute(78, "defer");
            builder.CloseElement();
            builder.AddMarkupContent(79, "\n<script src=\"bravizo/Login.razor.js\"></script>");
        }

        private static void AddHiddenInput(RenderTreeBuilder builder, int sequence, string name, string? value)
        {
            builder.OpenElement(sequence, "input");
            builder.AddAttribute(sequence + 1, "name", name);
            builder.AddAttribute(sequence + 2, "type", "text");
            builder.AddAttribute(sequence + 3, "value", value);
            builder.AddAttribute(sequence + 4, "hidden");
            builder.CloseElement();
        }
    }
}
