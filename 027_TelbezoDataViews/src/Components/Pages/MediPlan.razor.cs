/*
 * Medication plan page for the subject in the subjectId query value, under BaseLayout. Each render
 * first emits a hidden input holding the antiforgery request token, then the title. When subjectId
 * is present, it adds an extra-large-width container in which a cascading DisableField2 flag of
 * true and a CanExecuteComponent using CanExecute wrap a MedicationComponent for that subject. The
 * script tag at the end is emitted whether or not a subject was given.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using Telbezo.Data.Poco.RazorComponents.Medi;
using Telbezo.Data.Views.Components.Layout;
using Telbezo.Data.Poco.RazorComponents;

namespace Telbezo.Data.Views.Components.Pages
{
    [Authorize]
    [Route("/mediplan")]
    [Layout(typeof(BaseLayout))]
    public class MediPlan : ComponentBase
    {
        /// <summary>
        /// Only BuildRenderTree reads this, on every render; without a subjectId, just the token
        /// input, title and script appear.
        /// </summary>
        [SupplyParameterFromQuery] Guid? subjectId { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // GetAndStoreTokens runs on each render that has an HttpContext; without one, tokens
            // is null and the input is written with null name and value.
            var tokens = contextAccessor?.HttpContext != null
                ? antiforgery?.GetAndStoreTokens(contextAccessor.HttpContext)
                : null;

            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "name", tokens?.FormFieldName);
            builder.AddAttribute(2, "type", "text");
            builder.AddAttribute(3, "value", tokens?.RequestToken);
            builder.AddAttribute(4, "hidden");
            builder.CloseElement();
            builder.AddMarkupContent(5, "\r\n\r\n\r\n");

            builder.OpenComponent<PageTitle>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(8, "Telbezo");
            }));
            builder.CloseComponent();

            if (subjectId.HasValue)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "max-w-(--breakpoint-xl)");

                // Descendants that ask for a cascading bool named DisableField2 receive true from
                // here.
                builder.OpenComponent<CascadingValue<bool>>(11);
                builder.AddComponentParameter(12, "Name", "DisableField2");
                builder.AddComponentParameter(13, "Value", true);
                builder.AddComponentParameter(14, "ChildContent", (RenderFragment)(cascadeBuilder =>
                {
                    cascadeBuilder.OpenComponent<CanExecuteComponent>(15);
                    cascadeBuilder.AddComponentParameter(16, "CanExecute", CanExecute);
                    cascadeBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.OpenComponent<MedicationComponent>(18);
                        childBuilder.AddComponentParameter(19, "SubjectId", subjectId);
                        childBuilder.CloseComponent();
                    }));
                    cascadeBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                builder.CloseElement();
            }

            // Outside the subjectId check, so the script is included even when no medication
            // component is rendered.
            builder.AddMarkupContent(20, "<script src=\"lib/htmx.min.js\" defer></script>");
        }

        /// <summary>
        /// antiforgery impl. attributes and dependency injection
        /// wie im blazor-book:
        /// https://github.com/dotnet/blazor-samples/blob/d5788f30e33c7503ed30a09aab91cade47d17786/8.0/BlazorWebAppOidc/BlazorWebAppOidc/Client/Pages/ExternalAuthenticationInjection.razor#L76
        /// https://github.com/dotnet/aspnetcore/blob/2bdb4a6d05c6064f41d1dad8d0d1d6c7a1aa2779/src/Mvc/Mvc.ViewFeatures/src/AntiforgeryApplicationModelConvention.cs#L116-L120
        /// </summary>
        [Inject]
        IAntiforgery? antiforgery { get; set; }

        [Inject]
        IHttpContextAccessor? contextAccessor { get; set; }

        /// <summary>
        /// Ignores the command id and returns true for every id. Dossier uses the same Delegate
        /// factory with a switch when some ids must be refused.
        /// </summary>
        CanExecuteContainer CanExecute { get; }
            = CanExecuteContainer.Delegate(commandid => true);
    }
}
