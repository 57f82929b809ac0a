/*
 * Edits a medication order that has not been sent yet. OnInitializedAsync loads the station list,
 * then loads the order data through MediOrderMedicationsComponent.Load, filtered by the Station,
 * Arzt, Bezeichnung and Klient query values. An order that has already been sent is redirected to
 * its view page. BuildRenderTree renders one of three shapes: an error page; only a toast holder
 * and the medication list when HtmxHelper reports an htmx partial request; or the full page. The
 * full page has hidden token and order-id fields, the SubjectMedicationComponent wrapping the
 * list, a link to the send step and all entries of the order.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Serilog;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Components.Layout;
using Telbezo.Medi.Helpers;

namespace Telbezo.Medi.Components.Pages;

[Authorize(Policy = "cookieblazorauth")]
[Route("/orders/{Id:int}")]
[Layout(typeof(OrderLayout))]
public class MediOrderPage : ComponentBase
{
    /// <summary>
    /// Fallback shown when no specific error text is available.
    /// </summary>
    private const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    [Parameter] public int Id { get; set; }

    [Inject] private NavigationManager navigationManager { get; set; } = default!;
    [Inject] private IHttpContextAccessor contextAccessor { get; set; } = default!;
    [Inject] private IAntiforgery antiforgery { get; set; } = default!;
    [Inject] private ICmdQryEngine cmdQryEngine { get; set; } = default!;

    /// <summary>
    /// Filter values from the query string, passed unchanged to Load on every initialization,
    /// including htmx partial requests.
    /// </summary>
    [SupplyParameterFromQuery] private string Station { get; set; } = string.Empty;
    [SupplyParameterFromQuery] private string Arzt { get; set; } = string.Empty;

    [SupplyParameterFromQuery] private string Bezeichnung { get; set; } = string.Empty;

    [SupplyParameterFromQuery] private string Klient { get; set; } = string.Empty;

    /// <summary>
    /// Non-fatal error shown only as a toast, while PageErrorMessage replaces the whole page.
    /// </summary>
    private string ErrorMessage { get; set; } = string.Empty;
    private string PageErrorMessage { get; set; } = string.Empty;

    private string[] Stationen { get; set; } = [];

    private MediOrderMedicationsComponent.Data Model { get; set; } = new();

    private string ArztName { get; set; } = string.Empty;

    protected override async Task OnInitializedAsync()
    {
        // Stations are loaded first; a failure stops initialization before the order is loaded and
        // shows only the generic text, while the query's own message goes to the log.
        IQueryResult result = await cmdQryEngine.QueryAsync(new StationsQuery());
        if (result is not StationsQueryResult stationsResult || !result.IsSuccess)
        {
            Log.Warning("StationsQuery: {error}", result.ErrorMessage);
            PageErrorMessage = GenericError;
            return;
        }

        Stationen = stationsResult.Stations.ToArray();

        // Loads the order and its filtered medication data in one call and returns it as the model
        // shared by the list components.
        Model = await MediOrderMedicationsComponent.Load(cmdQryEngine, Id, Station, Arzt, Bezeichnung, Klient);

        // A missing order is fatal; Load's own error text is preferred when it has one.
        if (Model.Order == null)
        {
            PageErrorMessage = string.IsNullOrEmpty(Model.OrderError) ? GenericError : Model.OrderError;
            return;
        }

        // A sent order can no longer be edited here. For an htmx partial the HX-Redirect response
        // header makes the htmx client navigate, while a normal request navigates through
        // NavigationManager.
        if (Model.Order.SentAt != null)
        {
            if (HtmxHelper.IsHtmxPartial(contextAccessor.HttpContext))
                contextAccessor.HttpContext!.Response.Headers["HX-Redirect"] = $"./orders/{Id}/view";
            else
                navigationManager.NavigateTo($"./orders/{Id}/view", forceLoad: false);
            return;
        }

        ArztName = Model.Order.ArztName;

        // Failed requisitions do not block the page; the list still renders and the generic text
        // appears as a toast.
        if (Model.RequisitionsFailed)
            ErrorMessage = GenericError;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        HttpContext? httpContext = contextAccessor.HttpContext;
        AntiforgeryTokenSet? tokens = httpContext != null ? antiforgery.GetAndStoreTokens(httpContext) : null;

        if (!string.IsNullOrEmpty(PageErrorMessage))
        {
            builder.OpenComponent<PageError>(0);
            builder.AddComponentParameter(1, "Message", PageErrorMessage);
            builder.CloseComponent();
            return;
        }

        // A partial response contains only the toast holder and the refreshed list, leaving the
        // filters, hidden fields and entries list of the full page untouched.
        if (HtmxHelper.IsHtmxPartial(contextAccessor.HttpContext))
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "data-toast", ErrorMessage);
            builder.AddAttribute(4, "hidden");
            builder.CloseElement();
            builder.OpenComponent<MediOrderMedicationsComponent>(6);
            builder.AddComponentParameter(7, "Model", Model);
            builder.CloseComponent();
            return;
        }

        // Page-level hidden fields with the antiforgery form token and the order id.
        builder.OpenElement(8, "input");
        builder.AddAttribute(9, "name", tokens?.FormFieldName);
        builder.AddAttribute(10, "type", "text");
        builder.AddAttribute(11, "value", tokens?.RequestToken);
        builder.AddAttribute(12, "hidden");
        builder.CloseElement();

        builder.OpenElement(14, "input");
        builder.AddAttribute(15, "name", "orderId");
        builder.AddAttribute(16, "type", "text");
        builder.AddAttribute(17, "value", Id);
        builder.AddAttribute(18, "hidden");
        builder.CloseElement();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "data-toast", ErrorMessage);
        builder.AddAttribute(21, "hidden");
        builder.CloseElement();

        // Hands the stations and an HxGet target of orders/{Id} to the filter component, together
        // with the list to render inside it and the content to place after its form.
        builder.OpenComponent<SubjectMedicationComponent>(22);
        builder.AddComponentParameter(23, "Stationen", Stationen);
        builder.AddComponentParameter(24, "HxGet", $"orders/{Id}");
        builder.AddAttribute(25, "ListContent", (RenderFragment)(list =>
        {
            list.OpenComponent<MediOrderMedicationsComponent>(26);
            list.AddComponentParameter(27, "Model", Model);
            list.CloseComponent();
        }));
        builder.AddAttribute(28, "AdditionalContentAfterForm", (RenderFragment)(after =>
        {
            after.OpenElement(29, "a");
            // Relative link to the send step for this order.
            after.AddAttribute(30, "href", $"./orders/{Id}/send");
            after.AddAttribute(31, "class", "btn btn-primary");
            after.AddContent(32, "weiter");
            after.CloseElement();

            // The recipient block appears only when the order has a doctor name.
            if (!string.IsNullOrEmpty(ArztName))
            {
                after.OpenElement(33, "div");
                after.AddAttribute(34, "class", "text-sm leading-tight");
                after.AddMarkupContent(35, "<div>Empfänger der Rezeptanforderung:</div>\r\n                    ");
                after.OpenElement(36, "div");
                after.AddAttribute(37, "class", "font-semibold");
                after.AddContent(38, ArztName);
                after.CloseElement();
                after.CloseElement();
            }
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(39, "<div class=\"text-base font-semibold mt-6 mb-2\">Alle Medikamente der Rezeptanforderung</div>");
        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "id", "orders");
        builder.AddAttribute(42, "class", "my-2");
        // Shows every entry of the order below the filtered list.
        builder.OpenComponent<MediOrderEntriesComponent>(43);
        builder.AddComponentParameter(44, "MediOrderEntries", Model.MediOrderEntries);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
