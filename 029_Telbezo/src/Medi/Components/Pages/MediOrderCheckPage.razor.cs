/*
 * Shows the goods-receipt check for a medication order that has already been sent.
 * OnInitializedAsync loads the order once and works out which medications are still open.
 * BuildRenderTree then renders either an error or, in order, a success toast holder, a header, and
 * one of two things: an htmx form for confirming receipt or a completion badge. When checks exist,
 * the status of every ordered item and the history of checks follow. The open set comes from the
 * missing list of the last check, or from every ordered medication while no check exists. The form
 * posts the antiforgery token, the order id, the still-ticked "received" boxes and one note per
 * medication.
 */
using Google.Protobuf.WellKnownTypes;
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
[Route("/orders/{Id:int}/check")]
[Layout(typeof(OrderLayout))]
public class MediOrderCheckPage : ComponentBase
{
    /// <summary>
    /// Fallback text for a failed query that carries no message of its own.
    /// </summary>
    private const string GenericError = "Es ist ein Fehler aufgetreten. Bitte versuchen Sie es erneut.";

    /// <summary>
    /// Order id taken from the route, which only matches integer values.
    /// </summary>
    [Parameter] public int Id { get; set; }

    [Inject] private IHttpContextAccessor contextAccessor { get; set; } = default!;
    [Inject] private IAntiforgery antiforgery { get; set; } = default!;
    [Inject] private ICmdQryEngine cmdQryEngine { get; set; } = default!;

    /// <summary>
    /// Query-string flag read once at initialization; only the exact value "1" fills
    /// SuccessMessage.
    /// </summary>
    [SupplyParameterFromQuery] private string Geprueft { get; set; } = string.Empty;

    /// <summary>
    /// Stays empty unless Geprueft is "1"; it is always written into the hidden toast holder, so an
    /// empty value means no toast content.
    /// </summary>
    private string SuccessMessage { get; set; } = string.Empty;
    /// <summary>
    /// Any non-empty value makes BuildRenderTree render only PageError and nothing else.
    /// </summary>
    private string PageErrorMessage { get; set; } = string.Empty;

    /// <summary>
    /// Keeps its fresh default unless the query succeeds and the order has a send time.
    /// </summary>
    private MediOrderQueryResult Order { get; set; } = new();

    // SeniorMedikamentId → note, for medications not yet received
    private Dictionary<int, string> Open { get; set; } = [];

    /// <summary>
    /// Sorts by senior name and then senior id before grouping by name, so groups come out
    /// alphabetically and entries inside a group keep id order. Because the key is the name alone,
    /// two seniors with the same name share one group. Example: entries (B,2), (A,5), (A,3) become
    /// groups A with ids 3 and 5, then B with id 2.
    /// </summary>
    private static IEnumerable<IGrouping<string, MediOrderEntry>> Grouped(IEnumerable<MediOrderEntry> entries) =>
        entries.OrderBy(x => x.SeniorName).ThenBy(x => x.SeniorId).GroupBy(x => x.SeniorName);

    /// <summary>
    /// Converts the protobuf timestamp to a UTC DateTime, then to the server's local time, and
    /// formats it as day.month.year with 24-hour time.
    /// </summary>
    private static string FormatDate(Timestamp timestamp) =>
        timestamp.ToDateTime().ToLocalTime().ToString("dd.MM.yyyy HH:mm");

    /// <summary>
    /// Runs before the first render that uses the data and sets exactly one outcome:
    /// PageErrorMessage, or Order and Open.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        IQueryResult result = await cmdQryEngine.QueryAsync(new MediOrderQuery { Id = Id });
        // Both the expected result type and IsSuccess are required; a successful result of another
        // type is treated as a failure too.
        if (result is not MediOrderQueryResult orderResult || !result.IsSuccess)
        {
            Log.Information("MediOrderQuery {id}: {error}", Id, result.ErrorMessage);
            // Prefers the query's own message and falls back to GenericError, so PageErrorMessage
            // is never left empty on this path.
            PageErrorMessage = string.IsNullOrEmpty(result.ErrorMessage) ? GenericError : result.ErrorMessage;
            return;
        }

        // An order without a send time cannot be checked yet, so the page stops before Order and
        // Open are set.
        if (orderResult.SentAt == null)
        {
            PageErrorMessage = "Die Rezeptanforderung wurde noch nicht versendet!";
            return;
        }

        Order = orderResult;

        // Only the last element of Checks defines the current state; earlier checks matter only
        // for the history list.
        MediOrderCheck? last = orderResult.Checks.LastOrDefault();
        // With a last check, Open holds its missing items with their notes. Without one, it holds
        // every distinct medication id from Infos with an empty note, and Distinct keeps
        // ToDictionary from failing on repeated ids. Example: Infos ids 7, 7, 9 and no checks give
        // {7:"", 9:""}; a last check missing only 9 with note "later" gives {9:"later"}; a last
        // check with no missing items gives an empty Open.
        Open = last is not null
            ? last.Missing.ToDictionary(x => x.SeniorMedikamentId, x => x.Note)
            : orderResult.Infos.Select(x => x.SeniorMedikamentId).Distinct()
                .ToDictionary(x => x, _ => string.Empty);

        if (Geprueft == "1")
        {
            SuccessMessage = "Der Wareneingang wurde gespeichert!";
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Tokens are fetched on every render and only when an HttpContext exists;
        // GetAndStoreTokens stores the cookie token on the response and returns the form token.
        // Without a context, tokens is null and both hidden-field attributes get null values.
        HttpContext? httpContext = contextAccessor.HttpContext;
        AntiforgeryTokenSet? tokens = httpContext != null ? antiforgery.GetAndStoreTokens(httpContext) : null;

        // An error replaces the whole page content, so no order data is read in that case.
        if (!string.IsNullOrEmpty(PageErrorMessage))
        {
            builder.OpenComponent<PageError>(0);
            builder.AddComponentParameter(1, "Message", PageErrorMessage);
            builder.CloseComponent();
            return;
        }

        // Hidden element that carries SuccessMessage and its level as data attributes for toast
        // display.
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "data-toast", SuccessMessage);
        builder.AddAttribute(4, "data-toast-level", "success");
        builder.AddAttribute(5, "hidden");
        builder.CloseElement();
        builder.AddMarkupContent(6, "<div class=\"text-xl font-semibold mb-3\">Wareneingang prüfen</div>");

        builder.OpenElement(7, "div");
        builder.AddContent(8, "Rezeptanforderung vom ");
        builder.AddContent(9, FormatDate(Order.SentAt));
        builder.AddContent(10, " bei ");
        builder.AddContent(11, Order.ArztName);
        builder.CloseElement();

        // The form appears only while at least one medication is still open; otherwise the else
        // branch shows the completion badge.
        if (Open.Count > 0)
        {
            builder.OpenElement(12, "form");
            builder.AddAttribute(13, "class", "my-2");
            // Posts the form through htmx to the relative CheckMediOrder endpoint, and with swap
            // set to none the response does not replace any page content.
            builder.AddAttribute(14, "hx-post", "CheckMediOrder");
            builder.AddAttribute(15, "hx-swap", "none");
            builder.AddAttribute(16, "hx-disable", "find button");

            builder.OpenElement(17, "input");
            builder.AddAttribute(18, "name", tokens?.FormFieldName);
            builder.AddAttribute(19, "type", "text");
            builder.AddAttribute(20, "value", tokens?.RequestToken);
            builder.AddAttribute(21, "hidden");
            builder.CloseElement();

            // Ties the posted check to this order.
            builder.OpenElement(23, "input");
            builder.AddAttribute(24, "name", "orderId");
            builder.AddAttribute(25, "type", "text");
            builder.AddAttribute(26, "value", Id);
            builder.AddAttribute(27, "hidden");
            builder.CloseElement();

            builder.AddMarkupContent(29, "<div class=\"text-sm mb-1\">Nicht eingegangene Medikamente abhaken und bei Bedarf eine Bemerkung erfassen.</div>");

            builder.OpenElement(30, "table");
            builder.AddAttribute(31, "class", "table table-xs table-fixed w-full");
            builder.AddMarkupContent(32, "<thead><tr><th class=\"w-16\">erhalten</th>\r\n                        <th class=\"w-1/3\">Klient / Medikament</th>\r\n                        <th>Bemerkung</th></tr></thead>");
            builder.OpenElement(33, "tbody");
            // Lists only medications that are still open, grouped by senior name, with a header
            // row spanning all three columns for each group.
            foreach (IGrouping<string, MediOrderEntry> group in Grouped(Order.Infos.Where(x => Open.ContainsKey(x.SeniorMedikamentId))))
            {
                builder.OpenElement(34, "tr");
                builder.OpenElement(35, "td");
                builder.AddAttribute(36, "colspan", "3");
                builder.AddAttribute(37, "class", "text-lg bg-orange-100");
                builder.AddContent(38, group.Key);
                builder.CloseElement();
                builder.CloseElement();

                foreach (MediOrderEntry entry in group)
                {
                    builder.OpenElement(39, "tr");

                    builder.OpenElement(40, "td");
                    builder.AddAttribute(41, "class", "align-top");
                    // Each box starts ticked and carries the medication id; the browser posts a
                    // "received" value only for boxes still ticked, so unticking one leaves its id
                    // out of the submission.
                    builder.OpenElement(42, "input");
                    builder.AddAttribute(43, "type", "checkbox");
                    builder.AddAttribute(44, "name", "received");
                    builder.AddAttribute(45, "value", entry.SeniorMedikamentId);
                    builder.AddAttribute(46, "checked");
                    builder.AddAttribute(47, "class", "checkbox checkbox-success");
                    builder.AddAttribute(48, "aria-label", entry.MediName + " erhalten");
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(50, "td");
                    builder.AddAttribute(51, "class", "wrap-break-word align-top");
                    builder.OpenElement(52, "div");
                    builder.AddAttribute(53, "class", "text-lg");
                    builder.AddContent(54, entry.MediName);
                    builder.CloseElement();
                    builder.OpenElement(56, "div");
                    builder.AddAttribute(57, "class", "text-sm text-base-content/70");
                    builder.AddContent(58, entry.Amount);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(60, "td");
                    builder.AddAttribute(61, "class", "align-top");
                    builder.OpenElement(62, "textarea");
                    // The field name embeds the medication id, so each note is posted separately
                    // per medication; maxlength limits input in the browser only.
                    builder.AddAttribute(63, "name", "note-" + entry.SeniorMedikamentId);
                    builder.AddAttribute(64, "rows", "1");
                    builder.AddAttribute(65, "maxlength", "1000");
                    builder.AddAttribute(66, "aria-label", "Bemerkung");
                    builder.AddAttribute(67, "class", "textarea textarea-bordered textarea-xs w-full resize-none overflow-hidden min-h-12! field-sizing-content");
                    // Prefills the note from the last check; the lookup always finds a key because
                    // the rows were filtered by Open.ContainsKey.
                    builder.AddContent(68, Open[entry.SeniorMedikamentId]);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "flex flex-row gap-2 mt-2");
            builder.AddMarkupContent(72, "<button type=\"submit\" class=\"btn btn-primary\">Eingang bestätigen</button>\r\n                ");
            builder.OpenElement(73, "a");
            // Relative link to the read-only view of the same order.
            builder.AddAttribute(74, "href", $"./orders/{Id}/view");
            builder.AddAttribute(75, "class", "btn btn-secondary");
            builder.AddContent(76, "ansehen");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
        else
        {
            // Reached when Open is empty, which also happens when Infos is empty and no check
            // exists.
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "my-2 flex flex-row gap-2 items-center");
            builder.AddMarkupContent(79, "<span class=\"badge badge-success\">vollständig eingegangen</span>\r\n            ");
            builder.OpenElement(80, "a");
            builder.AddAttribute(81, "href", $"./orders/{Id}/view");
            builder.AddAttribute(82, "class", "btn btn-sm btn-secondary");
            builder.AddContent(83, "ansehen");
            builder.CloseElement();
            builder.CloseElement();
        }

        // The item status and the check history are shown only after at least one check has been
        // recorded.
        if (Order.Checks.Count > 0)
        {
            builder.AddMarkupContent(84, "<div class=\"text-lg font-semibold mt-4 mb-1\">Rezeptanforderung</div>");
            builder.OpenElement(85, "table");
            builder.AddAttribute(86, "class", "table table-xs table-fixed w-full");
            builder.OpenElement(87, "tbody");
            // Covers all ordered items, not just open ones, and marks each against Open, that is,
            // against the last check.
            foreach (IGrouping<string, MediOrderEntry> group in Grouped(Order.Infos))
            {
                builder.OpenElement(88, "tr");
                builder.OpenElement(89, "td");
                builder.AddAttribute(90, "colspan", "2");
                builder.AddAttribute(91, "class", "text-lg bg-orange-100");
                builder.AddContent(92, group.Key);
                builder.CloseElement();
                builder.CloseElement();

                foreach (MediOrderEntry entry in group)
                {
                    builder.OpenElement(93, "tr");
                    builder.OpenElement(94, "td");
                    builder.AddAttribute(95, "class", "w-1/3 break-words");
                    builder.AddContent(96, entry.MediName);
                    builder.CloseElement();

                    builder.OpenElement(98, "td");
                    // A medication still in Open is shown as missing with its latest note; all
                    // others are shown as received.
                    if (Open.TryGetValue(entry.SeniorMedikamentId, out string? note))
                    {
                        builder.AddMarkupContent(99, "<span class=\"badge badge-warning\">fehlt</span> ");
                        builder.OpenElement(100, "span");
                        builder.AddContent(101, note);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddMarkupContent(102, "<span class=\"badge badge-success\">erhalten</span>");
                    }
                    builder.CloseElement();

                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(103, "<div class=\"text-lg font-semibold mt-4 mb-1\">Prüfungen</div>");
            builder.OpenElement(104, "ul");
            builder.AddAttribute(105, "class", "list bg-base-100");
            // Walks Checks backwards, so the last element, which also defines Open, is listed
            // first.
            foreach (MediOrderCheck check in Order.Checks.AsEnumerable().Reverse())
            {
                builder.OpenElement(106, "li");
                builder.AddAttribute(107, "class", "list-row block");

                builder.OpenElement(108, "div");
                builder.AddAttribute(109, "class", "font-semibold");
                builder.AddContent(110, FormatDate(check.Date));
                builder.AddMarkupContent(111, " – ");
                builder.AddContent(112, check.PflegerName);
                builder.CloseElement();

                // A check with no missing entries counts as everything received.
                if (check.Missing.Count == 0)
                {
                    builder.AddMarkupContent(113, "<div>alles erhalten</div>");
                }
                else
                {
                    builder.AddMarkupContent(114, "<div>fehlend:</div>\r\n                        ");
                    builder.OpenElement(115, "ul");
                    builder.AddAttribute(116, "class", "list-disc ml-6");
                    foreach (MediOrderCheckMissing missing in check.Missing)
                    {
                        // Finds the ordered entry for the senior and medication names by a linear
                        // search. If none matches, entry is null and both name parts render as
                        // empty content.
                        MediOrderEntry? entry = Order.Infos.FirstOrDefault(x => x.SeniorMedikamentId == missing.SeniorMedikamentId);
                        builder.OpenElement(117, "li");
                        builder.AddContent(118, entry?.SeniorName);
                        builder.AddContent(119, ": ");
                        builder.AddContent(120, entry?.MediName);
                        // The dash and note are added only for a non-empty note.
                        if (!string.IsNullOrEmpty(missing.Note))
                        {
                            builder.OpenElement(121, "span");
                            builder.AddAttribute(122, "class", "italic");
                            builder.AddMarkupContent(123, " – ");
                            builder.AddContent(124, missing.Note);
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
