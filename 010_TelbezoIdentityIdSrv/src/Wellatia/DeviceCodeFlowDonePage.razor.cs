/*
 * Serves an anonymous page at /wellatia/devicecodeflowdone whose only rendered output is a page
 * title of "Done". PageTitle sets the document title rather than body content.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Endpoints;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using OpenIddict.Client;

namespace Telbezo.Identity.IdSrv.Wellatia
{
    [AllowAnonymous]
    [Route("/wellatia/devicecodeflowdone")]
    public class DeviceCodeFlowDonePage : ComponentBase
    {
        [Inject]
        private OpenIddictClientService clientService { get; set; } = null!;

        [Inject]
        private IMemoryCache memoryCache { get; set; } = null!;

        [Inject]
        private IAntiforgery antiforgery { get; set; } = null!;

        [Inject]
        private IHttpContextAccessor httpContextAccessor { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The title text is a nested fragment with its own sequence number 2, kept distinct
            // from 0 and 1 on the outer frames. Sequence numbers must stay constant per call site
            // so the renderer can match frames across renders.
            RenderFragment titleContent = titleBuilder => titleBuilder.AddContent(2, "Done");

            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, nameof(PageTitle.ChildContent), titleContent);
            builder.CloseComponent();
        }
    }
}
