/*
 * Lists orders and filters them on the server. On initialization it loads all summaries and sorts
 * them newest first into AllInfos. It then narrows them with MediOrdersListComponent.Filter into
 * Infos, using the Arzt, Status and Suche values from the query string. The filter form is an htmx
 * form that requests this same route again with its fields as query parameters. For such partial
 * requests only the list component is rendered, and its output replaces the contents of
 * #orders-list. A full request renders the toasts, the filter form, the list and a link to the
 * new-order page.
 */
using System.Linq;
using System.Threading.Tasks;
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
[Layout(typeof(OrderLayout))]
[Route("/orders")]
public class MediOrdersPage : ComponentBase
{
    private const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    /// <summary>
    /// Bound from the query string. Only the exact value "1", as in /orders?Gesendet=1, turns on
    /// the success toast in OnInitializedAsync.
    /// </summary>
    [SupplyParameterFromQuery]
    private string Gesendet { get; set; } = string.Empty;

    /// <summary>
    /// Arzt, Status and Suche are bound from the query string. The filter form writes that query
    /// string through hx-get and hx-replace-url, so a reload keeps the current filter.
    /// </summary>
    [SupplyParameterFromQuery]
    private string Arzt { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    private string Status { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    private string Suche { get; set; } = string.Empty;

    [Inject]
    private IHttpContextAccessor contextAccessor { get; set; } = default!;

    [Inject]
    private IAntiforgery antiforgery { get; set; } = default!;

    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; } = default!;

    private MediOrderSummary[] AllInfos { get; set; } = [];

    private string ErrorMessage { get; set; } = string.Empty;

    private string SuccessMessage { get; set; } = string.Empty;

    private string PageErrorMessage { get; set; } = string.Empty;

    private MediOrderSummary[] Infos { get; set; } = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A load failure takes precedence over both full and partial rendering. An htmx filter
        // request that fails therefore gets the PageError markup swapped into #orders-list.
        if (!string.IsNullOrEmpty(PageErrorMessage))
        {
            builder.OpenComponent<PageError>(0);
            builder.AddComponentParameter(1, "Message", PageErrorMessage);
            builder.CloseComponent();
            return;
        }

        // Partial requests return only the list, without the form and toasts. This way, swapping
        // the response into #orders-list does not nest a second filter form inside the page.
        if (HtmxHelper.IsHtmxPartial(contextAccessor.HttpContext))
        {
            builder.OpenComponent<MediOrdersListComponent>(2);
            builder.AddComponentParameter(3, "Infos", Infos);
            // Filtered is true whenever AllInfos holds any order at all, whether or not a filter
            // value is set.
            builder.AddComponentParameter(4, "Filtered", AllInfos.Length != 0);
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "data-toast", ErrorMessage);
        builder.AddAttribute(7, "hidden");
        builder.CloseElement();
        builder.AddMarkupContent(8, "\r\n    ");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "data-toast", SuccessMessage);
        builder.AddAttribute(11, "data-toast-level", "success");
        builder.AddAttribute(12, "hidden");
        builder.CloseElement();

        builder.OpenElement(13, "form");
        builder.AddAttribute(14, "hx-get", "orders");
        builder.AddAttribute(15, "hx-replace-url", "true");
        // Typing sends a request 300 ms after the last input event. hx-sync this:replace aborts a
        // request that is still running when a newer one starts, so a slower older response cannot
        // overwrite a newer list.
        builder.AddAttribute(16, "hx-trigger", "input delay:300ms, submit");
        builder.AddAttribute(17, "hx-target", "#orders-list");
        builder.AddAttribute(18, "hx-swap", "innerHTML");
        builder.AddAttribute(19, "hx-sync", "this:replace");
        builder.AddAttribute(20, "class", "my-2 flex flex-row flex-wrap items-center gap-2");

        builder.OpenElement(21, "select");
        builder.AddAttribute(22, "name", "Arzt");
        builder.AddAttribute(23, "class", "select w-64 truncate");
        builder.AddAttribute(24, "aria-label", "Arzt");
        builder.OpenElement(25, "option");
        builder.AddAttribute(26, "value");
        builder.AddMarkupContent(27, "alle Ärzte");
        builder.CloseElement();

        // The doctor options come from AllInfos rather than Infos, so the dropdown keeps listing
        // every doctor after a filter narrows the list. Empty names are dropped, duplicates are
        // collapsed and the rest are sorted.
        var doctors = AllInfos
            .Select(x => x.ArztInfo)
            .Where(x => !string.IsNullOrEmpty(x))
            .Distinct()
            .Order();
        foreach (var doctor in doctors)
        {
            // These options have no value attribute, so the browser submits the option text as
            // Arzt, which is why selected compares that text with Arzt. A true bool renders a bare
            // selected attribute, and false omits it.
            builder.OpenElement(28, "option");
            builder.AddAttribute(29, "selected", doctor == Arzt);
            builder.AddContent(30, doctor);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(31, "\r\n\r\n        ");

        builder.OpenElement(32, "select");
        builder.AddAttribute(33, "name", "Status");
        builder.AddAttribute(34, "class", "select w-52");
        builder.AddAttribute(35, "aria-label", "Status");
        builder.OpenElement(36, "option");
        builder.AddAttribute(37, "value");
        builder.AddContent(38, "beliebiger Status");
        builder.CloseElement();

        // Sequence numbers 39 to 42 repeat on every pass through the loop. That is how Blazor
        // expects loop bodies to be numbered, so it can diff each option against the previous
        // render.
        foreach (var (value, label) in MediOrdersListComponent.StatusOptions)
        {
            builder.OpenElement(39, "option");
            builder.AddAttribute(40, "value", value);
            builder.AddAttribute(41, "selected", value == Status);
            builder.AddContent(42, label);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(43, "\r\n\r\n        ");

        builder.OpenElement(44, "input");
        builder.AddAttribute(45, "type", "search");
        builder.AddAttribute(46, "name", "Suche");
        builder.AddAttribute(47, "class", "input w-64");
        builder.AddAttribute(48, "placeholder", "Medikament / Pfleger");
        builder.AddAttribute(49, "aria-label", "Suche");
        builder.AddAttribute(50, "value", Suche);
        builder.CloseElement();
        builder.AddMarkupContent(51, "\r\n\r\n        ");
        // The reset link is a plain link to ./orders with no query string, so all three filter
        // values arrive empty.
        builder.AddMarkupContent(52, "<a href=\"./orders\" class=\"btn btn-ghost\">Filter zurücksetzen</a>");
        builder.CloseElement();

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "id", "orders-list");
        builder.OpenComponent<MediOrdersListComponent>(55);
        builder.AddComponentParameter(56, "Infos", Infos);
        builder.AddComponentParameter(57, "Filtered", AllInfos.Length != 0);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "mt-4");
        builder.OpenElement(60, "a");
        builder.AddAttribute(61, "class", "btn btn-primary");
        builder.AddAttribute(62, "href", "./orders/new-order");
        builder.AddContent(63, "Neue Rezeptanforderung");
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        if (Gesendet == "1")
        {
            SuccessMessage = "Die Rezeptanforderung wurde in die GNV-Outbox gestellt!";
        }

        var query = new MediOrdersQuery();
        var result = await cmdQryEngine.QueryAsync(query);
        if (result is not MediOrdersQueryResult list || !result.IsSuccess)
        {
            Log.Warning("MediOrdersQuery: {error}", result.ErrorMessage);
            // The query's own ErrorMessage is only logged; the user always sees GenericError here.
            PageErrorMessage = GenericError;
            return;
        }

        // Sorting happens once, newest Date first, and Filter receives the already sorted array.
        AllInfos = [.. list.Infos.OrderByDescending(x => x.Date)];

        Infos = MediOrdersListComponent.Filter(AllInfos, Arzt, Status, Suche);
    }
}
