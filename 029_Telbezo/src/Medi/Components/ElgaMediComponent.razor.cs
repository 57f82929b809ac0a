using Microsoft.AspNetCore.Components;

namespace Telbezo.Medi.Components
{
    /// <summary>
    /// Dialog showing an electronic medication record. Content is treated as a complete HTML
    /// document.
    /// </summary>
    public class ElgaMediComponent : ComponentBase
    {
        [Parameter]
        public string Content { get; set; } = string.Empty; // html content

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "dialog");
            __builder.AddAttribute(1, "class", "modal modal-middle");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "modal-box w-11/12 max-w-6xl");
            __builder.OpenElement(4, "iframe");
            // srcdoc puts the markup in its own iframe document, and sandbox gives it an opaque
            // origin (scripts may run, but without access to the host page), so its styles and
            // scripts stay apart from the host page.
            __builder.AddAttribute(5, "srcdoc", Content);
            __builder.AddAttribute(6, "sandbox", "allow-scripts");
            __builder.AddAttribute(7, "class", "w-full h-[500px] border-0");
            __builder.CloseElement();
            __builder.AddMarkupContent(8, "\r\n\r\n        ");
            // method="dialog" forms close the dialog without a request. The backdrop form lets a
            // click outside the box close it too.
            __builder.AddMarkupContent(9, "<div class=\"modal-action\"><form method=\"dialog\"><button class=\"btn\">Schließen</button></form></div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n    ");
            __builder.AddMarkupContent(11, "<form method=\"dialog\" class=\"modal-backdrop\"><button>Schließen</button></form>");
            __builder.CloseElement();
        }
    }
}
