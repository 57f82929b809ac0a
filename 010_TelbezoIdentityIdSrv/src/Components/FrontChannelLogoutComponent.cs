/*
 * Renders the whole logout page as a plain document. When ReturnUrl is set, the head holds a
 * refresh meta that moves on after two seconds, and the body ends with a link to the same address.
 * Each entry of Uris becomes a hidden iframe that the browser loads while the page is shown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Identity.IdSrv.Components;

/// <summary>
/// After logout: loads each client's front-channel logout URI in a hidden frame, then goes on to
/// the return URL.
/// </summary>
public class FrontChannelLogoutComponent : ComponentBase
{
    [Parameter] public string[] Uris { get; set; } = [];

    [Parameter] public string ReturnUrl { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<!DOCTYPE html>\n");
        builder.OpenElement(1, "html");
        builder.OpenElement(2, "head");
        builder.AddMarkupContent(3, "<title>Abmeldung</title>");
        // With an empty ReturnUrl neither the refresh nor the link is written, so the page stays
        // where it is.
        if (!string.IsNullOrEmpty(ReturnUrl))
        {
            builder.OpenElement(4, "meta");
            builder.AddAttribute(5, "http-equiv", "refresh");
            builder.AddAttribute(6, "content", $"2;url={ReturnUrl}");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.OpenElement(7, "body");
        builder.AddMarkupContent(8, "<p>Sie wurden abgemeldet.</p>");
        // Every iframe reuses sequence numbers 9 to 11, as Blazor expects for frames written in a
        // loop; an empty Uris writes no frame.
        foreach (var uri in Uris)
        {
            builder.OpenElement(9, "iframe");
            builder.AddAttribute(10, "src", uri);
            builder.AddAttribute(11, "style", "display:none");
            builder.CloseElement();
        }
        if (!string.IsNullOrEmpty(ReturnUrl))
        {
            builder.OpenElement(12, "a");
            builder.AddAttribute(13, "href", ReturnUrl);
            builder.AddContent(14, "Weiter");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
