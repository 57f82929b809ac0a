using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace Telbezo.Data.Views.Components.Pages
{
    [AllowAnonymous]
    [Route("/Error")]
    public class Error : ComponentBase
    {
        [CascadingParameter]
        private HttpContext? HttpContext { get; set; }

        [Inject]
        private ILogger<Error> Logger { get; set; } = default!;

        private string? RequestId { get; set; }

        private bool ShowRequestId => !string.IsNullOrEmpty(RequestId);

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
__builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
__builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
__builder2.AddContent(2, "Fehler");
}
    ));
__builder.CloseComponent();
__builder.AddMarkupContent(3, "\r\n\r\n");
__builder.OpenElement(4, "div");
__builder.AddAttribute(5, "class", "px-4");
__builder.AddMarkupContent(6, "<div class=\"text-xl font-semibold mb-3\">Es ist ein Fehler aufgetreten</div>\r\n\r\n    ");
__builder.AddMarkupContent(7, "<p class=\"my-2\">\r\n        Die Anfrage konnte nicht verarbeitet werden. Bitte versuchen Sie es erneut.\r\n    </p>\r\n\r\n    ");
__builder.AddMarkupContent(8, "<p class=\"my-2\">\r\n        Falls der Fehler weiterhin auftritt, wenden Sie sich bitte an den Support und geben Sie die folgende Kennung an.\r\n    </p>");

            if (ShowRequestId)
            {
__builder.OpenElement(9, "p");
__builder.AddAttribute(10, "class", "my-2");
__builder.AddMarkupContent(11, "<strong>Fehlerkennung:</strong> ");
__builder.OpenElement(12, "code");
__builder.AddContent(13, RequestId);
__builder.CloseElement();
__builder.CloseElement();
            }

__builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            RequestId = Activity.Current?.Id ?? HttpContext?.TraceIdentifier;

            Logger.LogError("Fehlerseite aufgerufen, RequestId {requestId}", RequestId);
        }
    }
}
