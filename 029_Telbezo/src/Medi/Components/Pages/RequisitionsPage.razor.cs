/*
 * Page at /requisitions, limited to the cookieblazorauth policy, that shows medication
 * requisitions and a filterable client medication list in two radio tabs. OnInitializedAsync loads
 * the requisitions sorted by date, the stations and the medication list. BuildRenderTree then
 * chooses one of three outputs: an error panel, a bare fragment for htmx partial requests, or the
 * full tabbed page. The partial path lets the search box and the medication filter replace only
 * their own region, reading the same query-string properties as the full page.
 */
using Google.Protobuf.WellKnownTypes;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Components.Layout;
using Telbezo.Medi.Helpers;
using static Telbezo.Medi.Components.SubjectMedicationListComponent;

namespace Telbezo.Medi.Components.Pages;

[Authorize(Policy = "cookieblazorauth")]
[Microsoft.AspNetCore.Components.Layout(typeof(RequisitionLayout))]
[Route("/requisitions")]
public class RequisitionsPage: ComponentBase
{
    /// <summary>
    /// The Tab value that selects the medications tab; any other value, including empty, means the
    /// requisition list.
    /// </summary>
    const string MedisTab = "medis";

    const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    /// <summary>
    /// Passed to the entries component only while VormerkKlient is not blank; with a blank filter
    /// an empty string is passed instead.
    /// </summary>
    const string NoEntriesForClient = "Keine Bestellungen für diesen Klienten.";

    const string StickyTabClass = "tab sticky z-200 bg-base-100 top-[calc(var(--td-header)+var(--td-pad))]";

    bool isInitialized = false;

    [Inject]
    IHttpContextAccessor contextAccessor { get; set; } = null!;

    [Inject]
    IAntiforgery antiforgery { get; set; } = null!;

    [Inject]
    ICmdQryEngine cmdQryEngine { get; set; } = null!;

    [SupplyParameterFromQuery]
    string Tab { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string Station { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string Arzt { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string Bezeichnung { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    string Klient { get; set; } = string.Empty;

    /// <summary>
    /// Text from the requisition search box. htmx sends it as vormerkKlient, which binds here
    /// because query names match case-insensitively.
    /// </summary>
    [SupplyParameterFromQuery]
    string VormerkKlient { get; set; } = string.Empty;

    /// <summary>
    /// Set when the station query fails. The page still renders and carries the text in a hidden
    /// data-toast attribute, which is empty otherwise.
    /// </summary>
    string ErrorMessage { get; set; } = string.Empty;

    /// <summary>
    /// Set when the requisition query fails; when it is not empty, BuildRenderTree renders only
    /// PageError.
    /// </summary>
    string PageErrorMessage { get; set; } = string.Empty;

    RequisitionEntry[] Infos { get; set; } = [];

    string[] Stationen { get; set; } = [];

    SubjectMedicationListComponent.Data List { get; set; } = new();

    protected override async Task OnInitializedAsync()
    {
        if (isInitialized) return;
        isInitialized = true;

        var result = await cmdQryEngine.QueryAsync(new RequisitionsQuery());
        if (result is not RequisitionsResult r || !result.IsSuccess)
        {
            Serilog.Log.Warning("RequisitionsQuery: {error}", result.ErrorMessage);
            PageErrorMessage = GenericError;
            return;
        }

        // Sorted oldest first by Date; both tab components receive this same array.
        Infos = r.Requisitions
                .OrderBy(x => x.Date)
                .ToArray();

        var stationsResult = await cmdQryEngine.QueryAsync(new StationsQuery());
        if (stationsResult is not StationsQueryResult stations || !stationsResult.IsSuccess)
        {
            Serilog.Log.Warning("StationsQuery: {error}", stationsResult.ErrorMessage);
            // Unlike the first query, this failure does not block the page. Infos is already set,
            // so the list tab works and only the medication tab lacks stations and list data.
            ErrorMessage = GenericError;
            return;
        }

        Stationen = stations.Stations.ToArray();
        List = await Load(cmdQryEngine, 0, Station, Arzt, Bezeichnung, Klient);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Tokens are fetched only when an HttpContext exists. GetAndStoreTokens also stores the
        // cookie token on the response, and the request token is written only in the full page.
        var tokens = contextAccessor.HttpContext is { } ctx ? antiforgery.GetAndStoreTokens(ctx) : null;

        if (!string.IsNullOrEmpty(PageErrorMessage))
        {
            __builder.OpenComponent<PageError>(0);
            __builder.AddComponentParameter(1, "Message", PageErrorMessage);
            __builder.CloseComponent();
            return;
        }

        // Partial requests get only the fragment for the region they replace, without the token
        // input, tabs or search box.
        if (contextAccessor.HttpContext.IsHtmxPartial())
        {
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "data-toast", ErrorMessage);
            __builder.AddAttribute(4, "hidden");
            __builder.CloseElement();

            // Example: the medication filter's form sends Tab=medis through the hidden field added
            // below and gets the medication list. The search box sends only vormerkKlient, so Tab
            // is empty and the filtered entries render.
            if (Tab == MedisTab)
            {
                __builder.OpenComponent<RequisitionMedicationsComponent>(5);
                __builder.AddComponentParameter(6, "List", List);
                __builder.AddComponentParameter(7, "Requisitions", Infos);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<RequisitionEntriesComponent>(8);
                __builder.AddComponentParameter(9, "Entries", RequisitionEntriesComponent.Filter(Infos, VormerkKlient));
                __builder.AddComponentParameter(10, "CustomNoEntriesMessage",
                    string.IsNullOrWhiteSpace(VormerkKlient) ? string.Empty : NoEntriesForClient);
                __builder.CloseComponent();
            }

            return;
        }

        // Antiforgery token for htmx requests
        __builder.OpenElement(11, "input");
        // Without an HttpContext, tokens is null, so name and value are null, and Blazor leaves
        // null-valued attributes off the element.
        __builder.AddAttribute(12, "name", tokens?.FormFieldName);
        __builder.AddAttribute(13, "type", "text");
        __builder.AddAttribute(14, "value", tokens?.RequestToken);
        __builder.AddAttribute(15, "hidden");
        __builder.CloseElement();

        __builder.OpenElement(16, "div");
        __builder.AddAttribute(17, "data-toast", ErrorMessage);
        __builder.AddAttribute(18, "hidden");
        __builder.CloseElement();

        __builder.OpenElement(19, "div");
        __builder.AddAttribute(20, "class", "tabs tabs-lift");
        __builder.AddMarkupContent(21,
            "<div class=\"sticky w-full bg-base-100 z-100 top-[var(--td-header)] h-[var(--td-pad)]\">" +
            "<div class=\"w-full bg-base-100 h-[calc(var(--td-filter)-var(--td-header))]\"></div></div>\r\n\r\n        ");

        // Tab: requisition list
        __builder.OpenElement(22, "input");
        __builder.AddAttribute(23, "type", "radio");
        __builder.AddAttribute(24, "name", "reqtabs");
        __builder.AddAttribute(25, "class", StickyTabClass);
        __builder.AddAttribute(26, "aria-label", "Bestellliste");
        // Blazor omits checked when the value is false, so exactly one of the two reqtabs radios
        // starts checked: this one, unless Tab is "medis".
        __builder.AddAttribute(27, "checked", Tab != MedisTab);
        __builder.CloseElement();
        __builder.AddMarkupContent(28, "\r\n        ");

        __builder.OpenElement(29, "div");
        __builder.AddAttribute(30, "class", "tab-content border-base-300 p-2");

        __builder.OpenElement(31, "div");
        __builder.AddAttribute(32, "class", "sticky top-[var(--td-filter)] z-100 bg-base-100 py-2");
        // Typing triggers a GET to requisitions after 300 ms without further input. hx-sync
        // this:replace aborts a request from this input that is still running. hx-replace-url
        // keeps vormerkKlient in the address bar, so a reload renders the same filtered list.
        __builder.OpenElement(33, "input");
        __builder.AddAttribute(34, "type", "search");
        __builder.AddAttribute(35, "id", "vormerk-klient");
        __builder.AddAttribute(36, "name", "vormerkKlient");
        __builder.AddAttribute(37, "class", "input w-64");
        __builder.AddAttribute(38, "placeholder", "Klient");
        __builder.AddAttribute(39, "aria-label", "Klient");
        __builder.AddAttribute(40, "value", VormerkKlient);
        __builder.AddAttribute(41, "hx-get", "requisitions");
        __builder.AddAttribute(42, "hx-replace-url", "true");
        __builder.AddAttribute(43, "hx-trigger", "input delay:300ms");
        __builder.AddAttribute(44, "hx-target", "#requisitions");
        __builder.AddAttribute(45, "hx-swap", "innerHTML");
        __builder.AddAttribute(46, "hx-sync", "this:replace");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(47, "\r\n                ");

        __builder.OpenElement(48, "div");
        // Only the inner HTML is swapped, so this wrapper and its id survive every search.
        __builder.AddAttribute(49, "id", "requisitions");
        __builder.OpenComponent<RequisitionEntriesComponent>(50);
        __builder.AddComponentParameter(51, "Entries", RequisitionEntriesComponent.Filter(Infos, VormerkKlient));
        __builder.AddComponentParameter(52, "CustomNoEntriesMessage",
            string.IsNullOrWhiteSpace(VormerkKlient) ? string.Empty : NoEntriesForClient);
        __builder.CloseComponent();
        __builder.CloseElement();

        __builder.CloseElement();
        __builder.AddMarkupContent(53, "\r\n\r\n        ");

        // Tab: client medications
        __builder.OpenElement(54, "input");
        __builder.AddAttribute(55, "type", "radio");
        __builder.AddAttribute(56, "name", "reqtabs");
        __builder.AddAttribute(57, "class", StickyTabClass);
        __builder.AddAttribute(58, "aria-label", "Klienten Medikamente");
        // A full load with ?Tab=medis opens this tab directly.
        __builder.AddAttribute(59, "checked", Tab == MedisTab);
        __builder.CloseElement();
        __builder.AddMarkupContent(60, "\r\n        ");

        __builder.OpenElement(61, "div");
        __builder.AddAttribute(62, "class", "tab-content border-base-300 p-2 bg-base-100");
        __builder.OpenComponent<SubjectMedicationComponent>(63);
        __builder.AddComponentParameter(64, "Stationen", Stationen);
        __builder.AddComponentParameter(65, "TopClass", "top-[var(--td-filter)]");
        __builder.AddComponentParameter(66, "HxGet", "requisitions");
        __builder.AddAttribute(67, "ListContent", (RenderFragment)(listBuilder =>
        {
            listBuilder.OpenComponent<RequisitionMedicationsComponent>(68);
            listBuilder.AddComponentParameter(69, "List", List);
            listBuilder.AddComponentParameter(70, "Requisitions", Infos);
            listBuilder.CloseComponent();
        }));
        // Whichever form this fragment lands in submits Tab=medis, which the partial branch uses
        // to return RequisitionMedicationsComponent instead of the entries.
        __builder.AddAttribute(71, "AdditionalFromContent", (RenderFragment)(formBuilder =>
        {
            formBuilder.OpenElement(72, "input");
            formBuilder.AddAttribute(73, "type", "hidden");
            formBuilder.AddAttribute(74, "name", "Tab");
            formBuilder.AddAttribute(75, "value", MedisTab);
            formBuilder.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();

        __builder.CloseElement();
    }
}
