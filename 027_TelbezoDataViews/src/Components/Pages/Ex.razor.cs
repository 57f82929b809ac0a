/*
 * Page driven by the mode query value. OnInitializedAsync picks one of three paths, and
 * BuildRenderTree shows three links that reload this route with mode set to view, api or actor,
 * followed by the current mode text. "view" throws an Exception directly in the component, "api"
 * sends a RaiseExceptionCommand through the injected engine, and "actor" runs a
 * GetSigningSubjectCrashTestQuery through it. Any other value does nothing beyond rendering.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telbezo.Data.Views.Components.Layout;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Cqrs.Server;

namespace Telbezo.Data.Views.Components.Pages
{
    [Authorize]
    [Route("/ex")]
    [Layout(typeof(CanExecuteLayout))]
    public class Ex : ComponentBase
    {
        [SupplyParameterFromQuery]
        public string mode { get; set; } = string.Empty;

        string result = string.Empty;

        [Inject]
        ICmdQryEngine engine { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(2, "Telbezo");
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(3, "\r\n\r\n\r\n\r\n");
            builder.AddMarkupContent(4, "<a class=\"btn btn-lg\" href=\"./ex?mode=view\">Error View</a>\r\n");
            builder.AddMarkupContent(5, "<a class=\"btn btn-lg\" href=\"./ex?mode=api\">Error Api</a>\r\n");
            builder.AddMarkupContent(6, "<a class=\"btn btn-lg\" href=\"./ex?mode=actor\">Error Actor</a>\r\n\r\n");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "text-2xl");
            builder.AddContent(9, mode);
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            switch (mode)
            {
                case "view":
                    // Thrown before any await, so initialization fails synchronously for this
                    // mode.
                    throw new Exception("ErrorView");
                case "api":
                    result = "exectue...";
                    await engine.ExecuteAsync(new RaiseExceptionCommand());
                    result = "done";
                    break;
                case "actor":
                    result = "query...";
                    await engine.QueryAsync(new GetSigningSubjectCrashTestQuery());
                    result = "done";
                    break;
                default:
                    break;
            }
        }
    }
}
