/*
 * Renders the dialog shown while the Blazor connection to the server is lost, with status text and
 * retry or resume buttons. The dialog is followed by the two scripts that handle it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Server.Shared;

public class ReconnectModal : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Every paragraph and button starts hidden. Once the dialog carries one of the reconnect
        // state classes (show, retrying, failed or rejected), the matching prefixed variant
        // reveals the corresponding message: connection interrupted, retrying, connection failed,
        // or session expired. The spinner stops animating and fades in the failed and rejected
        // states. The retry button appears only on failure and the resume-session button only on
        // rejection. Both scripts come after the dialog, so the element already exists in the page
        // when they execute.
        builder.AddMarkupContent(0,
            "<dialog id=\"components-reconnect-modal\" aria-live=\"assertive\" aria-atomic=\"true\" class=\"rounded-xl p-8 shadow-xl w-80 text-center\r\n" +
            "           backdrop:bg-black/50\r\n" +
            "           fixed top-1/2 left-1/2 -translate-x-1/2 -translate-y-1/2\">" +
            "<svg class=\"mx-auto mb-4 size-8 animate-spin text-blue-500\r\n" +
            "                components-reconnect-failed:opacity-30\r\n" +
            "                components-reconnect-failed:animate-none\r\n" +
            "                components-reconnect-rejected:opacity-30\r\n" +
            "                components-reconnect-rejected:animate-none\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\" stroke-linecap=\"round\">" +
            "<path d=\"M12 2a10 10 0 1 0 10 10\"></path></svg>\r\n" +
            "\r\n" +
            "    \r\n" +
            "    <p class=\"hidden components-reconnect-show:block text-sm text-zinc-500\">\r\n" +
            "        Verbindung unterbrochen…\r\n" +
            "    </p>\r\n" +
            "    <p class=\"hidden components-reconnect-retrying:block text-sm text-zinc-500\">\r\n" +
            "        Erneuter Verbindungsversuch…\r\n" +
            "    </p>\r\n" +
            "    <p class=\"hidden components-reconnect-failed:block text-sm text-zinc-500\">\r\n" +
            "        Verbindung fehlgeschlagen.\r\n" +
            "    </p>\r\n" +
            "    <p class=\"hidden components-reconnect-rejected:block text-sm text-zinc-500\">\r\n" +
            "        Sitzung abgelaufen.\r\n" +
            "    </p>\r\n" +
            "\r\n" +
            "    \r\n" +
            "    <button id=\"components-reconnect-button\" class=\"hidden components-reconnect-failed:inline-block mt-4 px-4 py-2\r\n" +
            "                   rounded-lg text-sm bg-blue-500 text-white hover:bg-blue-600\">\r\n" +
            "        Erneut versuchen\r\n" +
            "    </button>\r\n" +
            "\r\n" +
            "    <button id=\"components-resume-button\" class=\"hidden components-reconnect-rejected:inline-block mt-4 px-4 py-2\r\n" +
            "                   rounded-lg text-sm bg-blue-500 text-white hover:bg-blue-600\">\r\n" +
            "        Sitzung fortsetzen\r\n" +
            "    </button></dialog>\r\n" +
            "\r\n" +
            "<script src=\"_content/Telbezo.AppComponents/Components/Layout/ReconnectModal.razor.js\"></script>\r\n" +
            "\r\n" +
            "\r\n" +
            "<script src=\"./shared/ReconnectModal.razor.js\"></script>");
    }
}
