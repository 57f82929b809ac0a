/*
 * Opens the requisition for one SeniorMedId. On initialization it first runs AddRequisitionCommand
 * for that id, and only after the command succeeds does it load the entry with RequisitionQuery.
 * Any failure along the way is logged and sets PageErrorMessage, and the whole page is then
 * replaced by PageError. On success the loaded RequisitionEntry is handed to RequisitionPartial
 * inside #requisition, after a hidden antiforgery-token input.
 */
using System;
using System.Text.Json;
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

namespace Telbezo.Medi.Components.Pages;

[Authorize(Policy = "cookieblazorauth")]
[Layout(typeof(RequisitionLayout))]
[Route("/requisitions/{SeniorMedId:int}")]
public class RequisitionPage : ComponentBase
{
    private const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    [Parameter]
    public int SeniorMedId { get; set; }

    [Inject]
    private IHttpContextAccessor contextAccessor { get; set; } = default!;

    [Inject]
    private IAntiforgery antiforgery { get; set; } = default!;

    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; } = default!;

    private string ErrorMessage { get; set; } = string.Empty;

    private string PageErrorMessage { get; set; } = string.Empty;

    /// <summary>
    /// Starts as an empty entry, so RequisitionPartial receives a non-null Entry until the query
    /// result replaces it.
    /// </summary>
    private RequisitionEntry Entry { get; set; } = new();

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

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "data-toast", ErrorMessage);
        builder.AddAttribute(9, "hidden");
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "id", "requisition");
        builder.AddAttribute(12, "class", "my-2");
        builder.OpenComponent<RequisitionPartial>(13);
        builder.AddComponentParameter(14, "Entry", Entry);
        builder.CloseComponent();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // The command runs in OnInitializedAsync, so every initialization of this component
        // executes it again before anything is read. A failed command stops the method before the
        // query runs.
        var addResult = await cmdQryEngine.ExecuteAsync(new AddRequisitionCommand { SeniorMedikamentId = SeniorMedId });
        if (!addResult.IsSuccess)
        {
            Log.Information("AddRequisitionCommand {id}: {error}", SeniorMedId, addResult.ErrorMessage);
            PageErrorMessage = string.IsNullOrEmpty(addResult.ErrorMessage) ? GenericError : addResult.ErrorMessage;
            return;
        }

        var result = await cmdQryEngine.QueryAsync(new RequisitionQuery { SeniorMedikamentId = SeniorMedId });
        // Only the result type is checked here. A result of the wrong type is logged at Error
        // level, and the user sees GenericError instead of the result's message.
        if (result is not RequisitionResult query)
        {
            Log.Error("RequisitionQuery lieferte kein RequisitionResult: {error}", result.ErrorMessage);
            PageErrorMessage = GenericError;
            return;
        }

        // An empty MediName counts as no medication for this id, even when a result came back. The
        // page then shows a specific message instead of rendering an empty partial.
        if (string.IsNullOrEmpty(query.Requisition.MediName))
        {
            Log.Information("RequisitionQuery {id}: Medikament unbekannt", SeniorMedId);
            PageErrorMessage = "Kein Medikament für diese Id gefunden!";
            return;
        }

        Entry = query.Requisition;
    }
}
