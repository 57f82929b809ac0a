/*
 * Renders a fixed page at /loginerror that needs no sign-in, sets the browser title and shows a
 * German message saying the session is invalid or expired and the application should be restarted.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telbezo.Medi.Components.Pages;

[AllowAnonymous]
[Route("/loginerror")]
public class LoginError : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Anmeldung fehlgeschlagen")));
        builder.CloseComponent();

        builder.AddMarkupContent(3,
            "<div class=\"px-4\"><div class=\"text-xl font-semibold mb-3\">Anmeldung fehlgeschlagen</div>\r\n\r\n    <p class=\"my-2\">\r\n        Ihre Sitzung ist ungültig oder abgelaufen. Bitte starten Sie die Anwendung neu.\r\n    </p></div>");
    }
}
