/*
 * Renders a fixed login-page fragment: a full-width primary button labelled for logging in with a
 * code, followed by a script tag that loads a companion JavaScript file from the wellatia path.
 * The whole fragment is emitted as one raw markup block, so nothing in it is bound to component
 * state or events.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Endpoints;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using Telbezo.Identity.Login;

namespace Telbezo.Identity.IdSrv.Wellatia
{
    public class DeviceCodeFlowComponent : ComponentBase
    {
        [Inject]
        private LoginManager loginManager { get; set; } = null!;

        [Inject]
        private IAntiforgery antiforgery { get; set; } = null!;

        [Inject]
        private IHttpContextAccessor httpContextAccessor { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            const string markup =
                "<button id=\"devicecode\" class=\"btn btn-primary btn-soft mt-3 w-full\">\n    Login mit Code\n</button>\n\n" +
                "<script src=\"wellatia/DeviceCodeFlowComponent.razor.js\"></script>";
            // Sequence number 0 is the only frame emitted, and the string is inserted as raw
            // markup rather than HTML-encoded text.
            builder.AddMarkupContent(0, markup);
        }
    }
}
