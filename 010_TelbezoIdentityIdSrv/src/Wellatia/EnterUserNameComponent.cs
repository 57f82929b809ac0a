using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Identity.IdSrv.Wellatia;

/// <summary>
/// User name, password and (for users of several tenants) the tenant, posted to
/// wellatia/loginuser with the page's hidden token, return URL and client id.
/// </summary>
public class EnterUserNameComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0,
            "<form hx-post=\"wellatia/loginuser\" hx-include=\"[name='__RequestVerificationToken'], [name='returnUrl'], [name='clientId']\">\n" +
            "    <input name=\"username\" type=\"text\" placeholder=\"Benutzername\" class=\"input input-neutral bg-white my-1 w-full\" autocomplete=\"username\" autofocus />\n" +
            "    <input name=\"password\" type=\"password\" placeholder=\"Kennwort\" class=\"input input-neutral bg-white my-1 w-full\" autocomplete=\"current-password\" />\n" +
            "    <input name=\"tenant\" type=\"text\" placeholder=\"Mandant (optional)\" class=\"input input-neutral bg-white my-1 w-full\" />\n" +
            "    <input type=\"submit\" class=\"btn btn-primary mt-2 w-full\" value=\"Anmelden\" />\n" +
            "</form>");
    }
}
