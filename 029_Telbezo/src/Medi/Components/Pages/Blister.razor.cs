/*
 * Lists each person from MediQuery with their first matching medication block, using the same
 * initialization as the Asp page: SetAspCodeAutoCommand first, then the query, once per instance.
 * A command failure is logged, and a generic message is placed in a hidden toast div. Unlike Asp,
 * the name row has no query button, so the hidden antiforgery input serves only the htmx elements
 * inside SubjectMedicationsComponents.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Antiforgery;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Medi.Components.Layout;

namespace Telbezo.Medi.Components.Pages;

[Authorize(Policy = "cookieblazorauth")]
[Route("/blister")]
[Layout(typeof(MediLayout))]
public class Blister : ComponentBase
{
    /// <summary>
    /// Shown instead of the command's own error text, which is only logged.
    /// </summary>
    private const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    [Inject] IHttpContextAccessor contextAccessor { get; set; } = default!;

    [Inject] IAntiforgery antiforgery { get; set; } = default!;

    [Inject] ICmdQryEngine cmdQryEngine { get; set; } = default!;

    private string ErrorMessage { get; set; } = string.Empty;

    private Telbezo.Data.Name[] Entries { get; set; } = [];

    /// <summary>
    /// Stays empty when the query fails or returns another result type.
    /// </summary>
    private SubjectMedication[] MediEntries { get; set; } = [];

    /// <summary>
    /// Set before any await, so the command and the query run only once on this instance.
    /// </summary>
    private bool isInitialized = false;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Without an HttpContext, tokens is null and the hidden input has no usable name or value.
        var tokens = contextAccessor.HttpContext != null
            ? antiforgery.GetAndStoreTokens(contextAccessor.HttpContext)
            : null;

__builder.OpenElement(0, "input");
__builder.AddAttribute(1, "name", tokens?.FormFieldName);
__builder.AddAttribute(2, "type", "text");
__builder.AddAttribute(3, "value", tokens?.RequestToken);
__builder.AddAttribute(4, "hidden");
__builder.CloseElement();
__builder.AddMarkupContent(5, "\r\n\r\n");
__builder.OpenElement(6, "div");
// Non-empty only when SetAspCodeAutoCommand failed.
__builder.AddAttribute(7, "data-toast", (string?)(
                                // send error message on server to result in error toast
            ErrorMessage
    ));
__builder.AddAttribute(8, "hidden");
__builder.CloseElement();

        foreach (var entry in Entries)
        {

__builder.OpenElement(9, "div");
__builder.AddAttribute(10, "class", "text-lg bg-orange-100");

__builder.AddContent(11, 
                    entry.Name1 + " " + entry.Name2
                );
__builder.CloseElement();

            // The first record whose SubjectId matches is used, and any further records for the
            // same subject are ignored.
            var medi = MediEntries
                .Where(x => x.SubjectId == entry.SubjectId)
                .FirstOrDefault();

            if (medi != null)
            {

__builder.OpenElement(12, "div");
__builder.AddAttribute(13, "id", (string?)(
"sm" + medi.SubjectId.ToGuidString()
    ));
// Descendant htmx elements inherit "#sm<guid>" as their target, so their responses replace only
// this subject's wrapper.
__builder.AddAttribute(14, "hx-target:inherited", (string?)(
"#sm" + medi.SubjectId.ToGuidString()
    ));

__builder.OpenComponent<SubjectMedicationsComponents>(15);
__builder.AddComponentParameter(16, "SubjectMedication", medi);
// Both flags are passed as true, which makes the child component's parameters identical to those
// the Asp page passes.
__builder.AddComponentParameter(17, "ShowBlister", true);
__builder.AddComponentParameter(18, "ShowAsp", true);
__builder.CloseComponent();
__builder.CloseElement();

            }
        }

    }

    protected override async Task OnInitializedAsync()
    {
        if (!isInitialized) 
        {
            isInitialized = true;

            var command = new SetAspCodeAutoCommand();
            // The query below runs whether or not this command succeeds.
            var cres = await cmdQryEngine.ExecuteAsync(command);
            if (!cres.IsSuccess)
            {
                Serilog.Log.Information("SetAspCodeAutoCommand: {error}", cres.ErrorMessage);
                ErrorMessage = GenericError;
            }

            var query = new MediQuery() { UseHostId = true };
            var qres = await cmdQryEngine.QueryAsync(query);
            if (qres.IsSuccess)
            {
                if (qres is MediQueryResult mres)
                {
                    Entries = mres.Names.ToArray();
                    MediEntries = mres.Medications.ToArray();
                }
            }
        }
    }
}
