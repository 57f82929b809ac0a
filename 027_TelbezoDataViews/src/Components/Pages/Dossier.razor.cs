/*
 * Renders a dossier view from a Base64 query-string value. Initialization decodes Query into a
 * ClientDossierQuery, asks the injected scopes provider for the matching documentation scopes and
 * stores them in Scopes. Rendering then emits one ClusteredPackageComponent per scope inside a
 * CanExecuteComponent whose rules block the three wound commands. Every render also writes a
 * hidden input carrying an antiforgery request token. Because Scopes starts as an empty list, a
 * missing Query or provider yields a page with only the token field, the empty wrapper and the
 * script tag.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Data.Scopes.Care;
using Telbezo.Data.Views.Components.Layout;

namespace Telbezo.Data.Views.Components.Pages
{
    [Authorize]
    [Route("/dossier")]
    public class Dossier : ComponentBase
    {
        [SupplyParameterFromQuery]
        string Query { get; set; } = String.Empty;

        [Inject]
        public DocumentationListScopesProvider? DocumentationListScopesProvider { get; set; }

        List<DocumentationListScope> Scopes { get; set; } = new();

        /// <summary>
        /// Command ids are matched exactly: "HideWound" yields false, while any other id, including
        /// an empty string or "hidewound", falls to the default arm and yields true.
        /// </summary>
        CanExecuteContainer CanExecute { get; }
            = CanExecuteContainer.Delegate(commandid => commandid switch
            {
                "CreateWound" => false,
                "HideWound" => false,
                "ChangeWound" => false,
                _ => true
            });

        [Inject]
        IHttpContextAccessor? httpContextAccessor { get; set; }

        [Inject]
        private ILogger<Dossier>? Logger { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Tokens are generated and stored on the current request only when the accessor has an
            // HttpContext; otherwise tokens is null and the input below receives null for both
            // name and value.
            var tokens = contextAccessor?.HttpContext != null
                ? antiforgery?.GetAndStoreTokens(contextAccessor.HttpContext)
                : null;

            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "name", tokens?.FormFieldName);
            builder.AddAttribute(2, "type", "text");
            builder.AddAttribute(3, "value", tokens?.RequestToken);
            builder.AddAttribute(4, "hidden");
            builder.CloseElement();
            builder.AddMarkupContent(5, "\r\n\r\n");

            builder.OpenComponent<CanExecuteComponent>(6);
            builder.AddComponentParameter(7, "CanExecute", CanExecute);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(childBuilder =>
            {
                // Every iteration reuses sequence numbers 9 and 10, since RenderTreeBuilder
                // sequence numbers identify a source position for diffing, not an individual item.
                foreach (var scope in Scopes)
                {
                    childBuilder.OpenComponent<ClusteredPackageComponent>(9);
                    childBuilder.AddComponentParameter(10, "Packages", scope.ClusteredPackages);
                    childBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(11, "\r\n\r\n<script src=\"lib/htmx.min.js\" defer></script>");
        }

        protected override async Task OnInitializedAsync()
        {
            if (!String.IsNullOrEmpty(Query)
                && DocumentationListScopesProvider != null)
            {
                // Tenant falls back to an empty string when the user is not an ITelbezoPrincipal;
                // it is only logged here.
                var tenant = httpContextAccessor?.HttpContext?.User is not ITelbezoPrincipal principal ? "" :
                    principal.Tenant;
                Logger?.LogDebug("Dossier.OnInitializedAsync: {tenant}", tenant);

                // Convert.FromBase64String throws FormatException on malformed input, and nothing
                // here catches it, so a bad Query fails initialization.
                var query = ClientDossierQuery.Parser.ParseFrom(Convert.FromBase64String(Query));

                // The awaited result replaces the empty default list, and the render that follows
                // initialization shows one package component per returned scope.
                Scopes = await DocumentationListScopesProvider.GetScopes(query, false);
            }
        }

        /// <summary>
        /// antiforgery impl. attributes and dependency injection
        /// wie im blazor-book:
        /// https://github.com/dotnet/blazor-samples/blob/d5788f30e33c7503ed30a09aab91cade47d17786/8.0/BlazorWebAppOidc/BlazorWebAppOidc/Client/Pages/ExternalAuthenticationInjection.razor#L76
        /// https://github.com/dotnet/aspnetcore/blob/2bdb4a6d05c6064f41d1dad8d0d1d6c7a1aa2779/src/Mvc/Mvc.ViewFeatures/src/AntiforgeryApplicationModelConvention.cs#L116-L120
        /// </summary>
        [Inject]
        IAntiforgery? antiforgery { get; set; }

        /// <summary>
        /// Separate from httpContextAccessor above: this accessor feeds token generation during
        /// rendering, while the other only supplies the tenant for the debug log.
        /// </summary>
        [Inject]
        IHttpContextAccessor? contextAccessor { get; set; }
    }
}
