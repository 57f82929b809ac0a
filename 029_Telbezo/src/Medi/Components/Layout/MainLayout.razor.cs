/*
 * Root layout around every section layout. It renders the routed Body inside a main element and
 * follows it with page-wide hosts addressed by id: a modal host, a loading overlay, a shared
 * confirmation dialog and a toast container. These come after Body in the same main element, so
 * each exists once per page whichever section is shown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Medi.Components.Layout
{
    public class MainLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "relative flex flex-col");

            __builder.OpenElement(2, "main");
            __builder.AddAttribute(3, "class", "flex-1");
            __builder.AddContent(4, Body);

            // Host for dialogs loaded via htmx; opens the dialog after the swap and clears it on close
            __builder.AddMarkupContent(5,
                "\r\n\r\n        <div id=\"modal-host\" hx-on::after:swap=\"\r\n    const d=this.querySelector('dialog');\r\n    if (d) {\r\n    d.showModal();\r\n    d.addEventListener('close', ()=>\r\n    { this.innerHTML = ''; });\r\n    }\"></div>\r\n\r\n        ");

            // The overlay carries the htmx-indicator class, which htmx keeps invisible until a
            // request marks it active. It covers the whole viewport, and pointer-events-none keeps
            // it from catching clicks.
            __builder.AddMarkupContent(6,
                "<div id=\"spinner\" class=\"htmx-indicator pointer-events-none fixed inset-0 z-400 grid place-items-center bg-black/40\"><span class=\"loading loading-spinner loading-lg text-white\"></span></div>\r\n\r\n        ");

            // Both forms use method="dialog", so either button closes the dialog without a submit.
            // The clicked button's value, "cancel" or "ok", becomes the dialog's returnValue, and
            // the backdrop button also closes it.
            __builder.AddMarkupContent(7,
                "<dialog id=\"confirm-dialog\" class=\"modal\"><div class=\"modal-box\"><p id=\"confirm-dialog-text\" class=\"my-2 text-lg\"></p>\r\n" +
                "                <form method=\"dialog\" class=\"modal-action\"><button class=\"btn btn-ghost\" value=\"cancel\">Abbrechen</button>\r\n" +
                "                    <button class=\"btn btn-primary\" value=\"ok\">Bestätigen</button></form></div>\r\n" +
                "            <form method=\"dialog\" class=\"modal-backdrop\"><button>Abbrechen</button></form></dialog>\r\n\r\n" +
                "        <div id=\"toast-host\" class=\"toast z-500\" data-permanent></div>");

            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
