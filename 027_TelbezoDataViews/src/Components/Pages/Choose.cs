/*
 * Shows a single heading whose text depends on the mode query value and tells the user what to
 * pick next.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Data.Views.Components.Pages;

[Authorize]
[Route("/choose")]
public class Choose : ComponentBase
{
    [SupplyParameterFromQuery]
    private string Mode { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "h1");
        __builder.AddAttribute(1, "class", "text-xl m-10 sm:text-2xl text-gray-600");
        // The cast to MarkupString makes the text render as raw HTML, which the reportsclient case
        // needs in order to emit a real button carrying a data-commandid attribute.
        __builder.AddContent(2, (MarkupString) GetMessage());
        __builder.CloseElement();
    }

    private string GetMessage()
    {
        // Any other mode, including the empty default, falls back to the same text as client.
        return Mode switch
        {
            "criteria" => "Wählen Sie die Kriterien!",
            "client" => "Wählen Sie einen Klienten!",
            "reportsclient" => "<button class=\"btn btn-primary btn-lg\" data-commandid=\"ViewReports\">Berichte meiner Klientinnen</button><p>(die gestern, heute oder in den kommenden Tagen von mir betreut werden.)</p>",
            _ => "Wählen Sie einen Klienten!"
        };
    }
}
