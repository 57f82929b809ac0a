/*
 * Shows the PDF of one order and offers its ZIP download, after checking on initialization that
 * the order query for the route Id succeeds. A failed query sets PageErrorMessage, and the render
 * then shows only PageError. Otherwise the page emits hidden antiforgery-token and orderId inputs.
 * It pushes a download link for ./orders/{Id}/zip into the section named navbar-actions, and fills
 * the remaining viewport height with an embed of ./orders/{Id}/pdf. The PDF and ZIP content are
 * fetched from those URLs, not produced by this component.
 */
using System;
using System.IO.Compression;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Http;
using Serilog;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Components.Layout;

namespace Telbezo.Medi.Components.Pages;

[Authorize(Policy = "cookieblazorauth")]
[Layout(typeof(OrderLayout))]
[Route("/orders/{id:int}/view")]
public class MediOrderViewPage : ComponentBase
{
    private const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    [Parameter]
    public int Id { get; set; }

    [Inject]
    private IHttpContextAccessor contextAccessor { get; set; } = default!;

    [Inject]
    private IAntiforgery antiforgery { get; set; } = default!;

    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; } = default!;

    private string PageErrorMessage { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The token is generated on every render, and only when an HttpContext exists. Otherwise
        // the hidden input gets null for its name and value.
        var tokens = contextAccessor.HttpContext != null ? antiforgery.GetAndStoreTokens(contextAccessor.HttpContext) : null;

        if (!string.IsNullOrEmpty(PageErrorMessage))
        {
            builder.OpenComponent<PageError>(0);
            builder.AddComponentParameter(1, "Message", PageErrorMessage);
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "name", tokens?.FormFieldName);
        builder.AddAttribute(4, "type", "text");
        builder.AddAttribute(5, "value", tokens?.RequestToken);
        builder.AddAttribute(6, "hidden");
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n    ");

        builder.OpenElement(8, "input");
        builder.AddAttribute(9, "name", "orderId");
        builder.AddAttribute(10, "type", "text");
        builder.AddAttribute(11, "value", Id);
        builder.AddAttribute(12, "hidden");
        builder.CloseElement();

        // SectionContent passes its ChildContent to a SectionOutlet named navbar-actions, so the
        // link appears wherever that outlet is rendered rather than inside this page's own markup.
        builder.OpenComponent<SectionContent>(13);
        builder.AddComponentParameter(14, "SectionName", "navbar-actions");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(actions =>
        {
            actions.OpenElement(16, "a");
            actions.AddAttribute(17, "href", $"./orders/{Id}/zip");
            actions.AddAttribute(18, "class", "btn btn-sm btn-secondary");
            // The bare download attribute asks the browser to save the response instead of
            // navigating to it.
            actions.AddAttribute(19, "download");
            actions.AddMarkupContent(20, "<svg xmlns=\"http://www.w3.org/2000/svg\" fill=\"none\" viewBox=\"0 0 24 24\" stroke-width=\"2\" stroke=\"currentColor\" class=\"w-4 h-4\" aria-hidden=\"true\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" d=\"M12 4v12m0 0 4-4m-4 4-4-4M4 20h16\"></path></svg>\r\n            PDFs herunterladen (ZIP)\r\n        ");
            actions.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenElement(21, "div");
        // The height is the dynamic viewport height minus the CSS variable --td-header. min-h-0 on
        // the embed lets the flex child shrink, so the viewer fills exactly the space that is
        // left.
        builder.AddAttribute(22, "class", "flex flex-col h-[calc(100dvh-var(--td-header))]");
        builder.OpenElement(23, "embed");
        builder.AddAttribute(24, "src", $"./orders/{Id}/pdf");
        builder.AddAttribute(25, "type", "application/pdf");
        builder.AddAttribute(26, "class", "flex-1 min-h-0 w-full");
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        var result = await cmdQryEngine.QueryAsync(new MediOrderQuery { Id = Id });
        // Only the result type and IsSuccess are checked. The returned data is not used, because
        // the embed loads the PDF separately.
        if (result is not MediOrderQueryResult || !result.IsSuccess)
        {
            Log.Information("MediOrderQuery {id}: {error}", Id, result.ErrorMessage);
            PageErrorMessage = string.IsNullOrEmpty(result.ErrorMessage) ? GenericError : result.ErrorMessage;
        }
    }
}
