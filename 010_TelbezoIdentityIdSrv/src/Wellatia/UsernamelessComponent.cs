using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Identity.Login;

namespace Telbezo.Identity.IdSrv.Wellatia;

/// <summary>
/// Sign-in with a discoverable security key (no user name): the assertion options (base64 JSON)
/// for the page script (wellatia/Sf.razor.js, as on the second-factor page), whose answer is
/// posted to wellatia/loginfido2 as FidoResponse.
/// </summary>
public class UsernamelessComponent : ComponentBase
{
    [Inject] private LoginManager loginManager { get; set; } = null!;

    private string AssertionOptions { get; set; } = string.Empty;

    protected override void OnInitialized()
    {
        AssertionOptions = Convert.ToBase64String(Encoding.UTF8.GetBytes(loginManager.StartUsernamelessAuthentication()));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<button id=\"startUsernameless\" class=\"btn btn-primary btn-soft mb-3 w-full\">Anmeldung mit Passkey</button>\n");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "hidden");
        builder.OpenElement(3, "p");
        builder.AddAttribute(4, "id", "assertionOptionsUsernameless");
        builder.AddContent(5, AssertionOptions);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(6,
            "\n<form id=\"UsernamelessResponse\" method=\"post\" hx-post=\"wellatia/loginfido2\" hx-include=\"[name='__RequestVerificationToken'], [name='returnUrl'], [name='clientId']\" hidden>" +
            "<input name=\"FidoResponse\" id=\"UsernamelessFidoResponse\" type=\"hidden\" /></form>\n" +
            "<script src=\"wellatia/Sf.razor.js\"></script>");
    }
}
