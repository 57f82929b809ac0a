/*
 * Renders the confirmation step for sending one order. On initialization it loads the order for
 * the route Id through the command/query engine. The render then shows either PageError with the
 * failure text, or the recipient, the order's entries and three actions. An order whose SentAt is
 * set is redirected to its view route instead of being shown here. Sending is an htmx POST to
 * SendMediOrder that carries the hidden orderId and antiforgery-token inputs emitted at the top of
 * the markup, and its response is not swapped into the page.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Serilog;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Components.Layout;

namespace Telbezo.Medi.Components.Pages;

[Authorize(Policy = "cookieblazorauth")]
[Layout(typeof(OrderLayout))]
[Route("/orders/{id:int}/send")]
public class MediOrderSendPage : ComponentBase
{
    private const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Tokens are fetched on every render, and only when an HttpContext exists. Without one,
        // tokens is null and the hidden token input below gets null for its name and value.
        var tokens = contextAccessor.HttpContext != null ? antiforgery.GetAndStoreTokens(contextAccessor.HttpContext) : null;

        // PageErrorMessage is set only by OnInitializedAsync. When it is non-empty nothing else is
        // rendered, so the hidden inputs and buttons never appear for a failed load.
        if (!string.IsNullOrEmpty(PageErrorMessage))
        {
            builder.OpenComponent<PageError>(0);
            builder.AddComponentParameter(1, "Message", PageErrorMessage);
            builder.CloseComponent();
            return;
        }

        // Both hidden inputs must come before the send button, because its hx-include uses the
        // 'previous' selector, which searches backwards from the button for an element with the
        // matching name.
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

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "data-toast", ErrorMessage);
        builder.AddAttribute(15, "hidden");
        builder.CloseElement();

        builder.AddMarkupContent(16, "<div class=\"text-xl font-semibold mb-3\">Rezeptanforderung senden</div>");

        builder.OpenElement(17, "div");
        builder.AddMarkupContent(18, "Empfänger der Rezeptanforderung: ");
        builder.AddContent(19, ArztName);
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "id", "orders");
        builder.AddAttribute(22, "class", "my-2");
        builder.OpenComponent<MediOrderEntriesComponent>(23);
        builder.AddComponentParameter(24, "MediOrderEntries", MediOrderEntries);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "flex flex-col");
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "flex flex-row gap-2");
        builder.AddMarkupContent(29, "<button class=\"btn btn-primary\" hx-post=\"SendMediOrder\" hx-include=\"previous [name='orderId'],previous [name='__RequestVerificationToken']\" hx-swap=\"none\">\r\n                senden\r\n            </button>\r\n\r\n            ");

        // These links are relative URLs built from the same route Id, leading to the order's view
        // route and to the order itself.
        builder.OpenElement(30, "a");
        builder.AddAttribute(31, "href", $"./orders/{Id}/view");
        builder.AddAttribute(32, "class", "btn btn-secondary");
        builder.AddContent(33, "ansehen");
        builder.CloseElement();
        builder.AddMarkupContent(34, "\r\n\r\n            ");

        builder.OpenElement(35, "a");
        builder.AddAttribute(36, "href", $"./orders/{Id}");
        builder.AddAttribute(37, "class", "btn");
        builder.AddMarkupContent(38, "ändern");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    [Parameter]
    public int Id { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var result = await cmdQryEngine.QueryAsync(new MediOrderQuery { Id = Id });
        // This covers two failures: a result of another type, and a typed result whose IsSuccess
        // is false. In both cases an empty ErrorMessage falls back to GenericError, so the page
        // never renders a blank PageError.
        if (result is not MediOrderQueryResult query || !result.IsSuccess)
        {
            Log.Information("MediOrderQuery {id}: {error}", Id, result.ErrorMessage);
            PageErrorMessage = string.IsNullOrEmpty(result.ErrorMessage) ? GenericError : result.ErrorMessage;
            return;
        }

        // A non-null SentAt sends the user to the view route. The method returns before
        // MediOrderEntries and ArztName are filled, so their empty defaults stay in place for any
        // render that happens before the navigation completes.
        if (query.SentAt != null)
        {
            navigationManager.NavigateTo($"./orders/{Id}/view", forceLoad: false, replace: false);
            return;
        }

        // The collection expression copies query.Infos into a new array, so later changes to that
        // array do not affect the query result's collection.
        MediOrderEntries = [.. query.Infos];
        ArztName = query.ArztName;
    }

    [Inject]
    private NavigationManager navigationManager { get; set; } = default!;

    [Inject]
    private IHttpContextAccessor contextAccessor { get; set; } = default!;

    [Inject]
    private IAntiforgery antiforgery { get; set; } = default!;

    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; } = default!;

    /// <summary>
    /// Defaults to an empty array, so MediOrderEntriesComponent receives a non-null value on the
    /// redirect path and before initialization finishes.
    /// </summary>
    private MediOrderEntry[] MediOrderEntries { get; set; } = [];

    private string ErrorMessage { get; set; } = string.Empty;

    private string PageErrorMessage { get; set; } = string.Empty;

    private string ArztName { get; set; } = string.Empty;

    [Inject]
    private TdSettings TdSettings { get; set; } = new();

}
