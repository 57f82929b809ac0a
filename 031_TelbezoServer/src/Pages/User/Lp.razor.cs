/*
 * Page at /user/lp, shown inside UserLayout. It renders the "Leistungspunkte" heading followed by
 * UserLvReportComponent, which receives no parameters, so the report's content is decided by that
 * component alone.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Server.Components;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.User;

[Authorize]

[Route("/user/lp")]
[Layout(typeof(UserLayout))]
public class Lp : ComponentBase {

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.AddMarkupContent(0, "<div class=\"text-xl text-gray-700 my-2\">Leistungspunkte</div>\r\n\r\n");
        __builder.OpenComponent<UserLvReportComponent>(1);
        __builder.CloseComponent();
    }

}
