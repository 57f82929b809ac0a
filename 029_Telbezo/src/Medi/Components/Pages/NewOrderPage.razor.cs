/*
 * Builds the form for creating a new order. The recipient select lists TdSettings.Gdas, using each
 * entry's Oid as the value and its Name as the text. Choosing a recipient sends an htmx POST to
 * GetRequisitionsForGda with the selected gda and the antiforgery token, and renders the response
 * into the #requisitions container. The create button then posts the chosen gda, the token and the
 * fields inside #requisitions to CreateMediOrder. That response is not swapped into the page.
 */
using System.Linq;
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
using Telbezo.Medi.Helpers;

namespace Telbezo.Medi.Components.Pages;

[Authorize(Policy = "cookieblazorauth")]
[Layout(typeof(OrderLayout))]
[Route("/orders/new-order")]
public class NewOrderPage : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The token is generated on every render, and only when an HttpContext exists. Otherwise
        // the hidden input gets null for its name and value.
        var tokens = contextAccessor.HttpContext != null ? antiforgery.GetAndStoreTokens(contextAccessor.HttpContext) : null;

        // The token input is rendered first because both htmx requests below locate it with a
        // 'previous' selector.
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "name", tokens?.FormFieldName);
        builder.AddAttribute(2, "type", "text");
        builder.AddAttribute(3, "value", tokens?.RequestToken);
        builder.AddAttribute(4, "hidden");
        builder.CloseElement();
        builder.AddMarkupContent(5, "\r\n\r\n");
        builder.AddMarkupContent(6, "<div class=\"mt-2 text-xl font-semibold mb-3\">Neue Rezeptanforderung erstellen</div>\r\n\r\n");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "flex flex-col");
        builder.AddMarkupContent(9, "<label class=\"label\" for=\"gda\">Arzt Empfänger wählen</label>\r\n    ");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "flex flex-row items-center gap-2");

        builder.OpenElement(12, "select");
        builder.AddAttribute(13, "id", "gda");
        builder.AddAttribute(14, "name", "gda");
        builder.AddAttribute(15, "class", "select my-2");
        builder.AddAttribute(16, "hx-post", "GetRequisitionsForGda");
        builder.AddAttribute(17, "hx-include", "previous [name='__RequestVerificationToken']");
        builder.AddAttribute(18, "hx-trigger", "change");
        builder.AddAttribute(19, "hx-target", "#requisitions");
        builder.AddAttribute(20, "hx-indicator", ".requisitions-indicator");
        // The inline handler enables createOrderBtn only when the select has a non-empty value.
        // Because the placeholder option is disabled and initially selected, and the button starts
        // disabled, no order can be created before a recipient is chosen.
        builder.AddAttribute(21, "onchange", "document.getElementById('createOrderBtn').disabled = !this.value");

        builder.OpenElement(22, "option");
        builder.AddAttribute(23, "disabled");
        builder.AddAttribute(24, "selected");
        builder.AddMarkupContent(25, "Bitte wählen");
        builder.CloseElement();

        // Sorted by Item2 and then by Item1 of the tuple that NameHelper.Split returns for each
        // Name. Split runs twice per entry, once for each key selector.
        var gdas = TdSettings.Gdas
            .OrderBy(x => NameHelper.Split(x.Name).Item2)
            .ThenBy(x => NameHelper.Split(x.Name).Item1);
        foreach (var gda in gdas)
        {
            builder.OpenElement(26, "option");
            // The posted gda field carries the Oid, while the user sees the Name.
            builder.AddAttribute(27, "value", gda.Oid);
            builder.AddContent(28, gda.Name);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddMarkupContent(29, "\r\n        <span class=\"requisitions-indicator htmx-indicator loading loading-spinner loading-sm\"></span>");
        builder.CloseElement();

        // #requisitions starts empty and is filled by the GetRequisitionsForGda response. Because
        // the create request includes this container, it carries whatever form fields that
        // response placed there.
        builder.AddMarkupContent(30, "\r\n\r\n    <div id=\"requisitions\"></div>\r\n    \r\n    ");
        builder.AddMarkupContent(31, "<div class=\"flex flex-row gap-2 mt-2 mb-4\"><button id=\"createOrderBtn\" class=\"btn btn-primary\" hx-post=\"CreateMediOrder\" hx-include=\"previous [name='gda'], previous [name='__RequestVerificationToken'], #requisitions\" hx-indicator=\"#spinner\" hx-disable=\"this\" hx-swap=\"none\" disabled>\r\n            Rezeptanforderung erstellen\r\n        </button></div>");
        // Closes the outer flex-col div, so the markup blocks above it render inside that
        // container.
        builder.CloseElement();
    }

    [Inject]
    private IHttpContextAccessor contextAccessor { get; set; } = default!;

    [Inject]
    private IAntiforgery antiforgery { get; set; } = default!;

    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; } = default!;

    [Inject]
    private TdSettings TdSettings { get; set; } = new();

}
