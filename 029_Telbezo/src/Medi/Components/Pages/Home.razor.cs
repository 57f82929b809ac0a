/*
 * Renders a static landing page that anyone can open, with only a page title and a heading.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Buffers;
using System.IO.Compression;
using System.Security.Claims;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Components.Layout;
using Telbezo.Utils.Web;

namespace Telbezo.Medi.Components.Pages
{
    /// <summary>
    /// Anonymous access keeps the root page reachable without a login cookie.
    /// </summary>
    [AllowAnonymous]
    [Route("/")]
    [Layout(typeof(MediLayout))]
    public class Home : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
__builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
__builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
__builder2.AddContent(2, "Telbezo.Medi");
}
    ));
__builder.CloseComponent();
__builder.AddMarkupContent(3, "\r\n\r\n");
__builder.AddMarkupContent(4, "<div class=\"text-xl\">Telbezo.Medi</div>");

        }
    }
}
