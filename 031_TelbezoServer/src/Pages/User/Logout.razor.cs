/*
 * Page at /user/logout, shown inside UserLayout, whose only content is UserInfoComponent. The
 * class performs no logout action of its own.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Server.Components;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.User;

[Authorize]

[Route("/user/logout")]
[Layout(typeof(UserLayout))]
public class Logout : ComponentBase {

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        __builder.OpenComponent<UserInfoComponent>(0);
        __builder.CloseComponent();
    }

}
