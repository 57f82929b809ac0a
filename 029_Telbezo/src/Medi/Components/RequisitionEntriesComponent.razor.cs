/*
 * Renders medication requisitions as a table with one heading row per senior, or only an
 * EmptyState message when there are none. Inside the table, each entry's amount and note inputs
 * post changes through htmx as soon as they change. An optional delete button removes the entry
 * and replaces #requisitions with the server's response. Optional checkboxes share the form name
 * requisitionIds, and a select-all header box calls client-side toggleSelectAll and syncSelectAll.
 * The static Filter helper narrows entries by client name before they reach Entries. Sequence
 * numbers are fixed per call site and loop iterations reuse them, which Blazor's render-tree diff
 * expects.
 */
using System.Linq;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Utils;

namespace Telbezo.Medi.Components;

public class RequisitionEntriesComponent : ComponentBase
{
    /// <summary>
    /// Expected to be non-null: rendering reads Entries.Length before anything else.
    /// </summary>
    [Parameter]
    public RequisitionEntry[] Entries { get; set; } = Array.Empty<RequisitionEntry>();

    /// <summary>
    /// Adds a leading checkbox column to the header and to every entry row, but not to the
    /// per-senior heading rows.
    /// </summary>
    [Parameter]
    public bool ShowCheckbox { get; set; } = false;

    /// <summary>
    /// Adds a trailing cell with a remove button to each entry row.
    /// </summary>
    [Parameter]
    public bool ShowDeleteButton { get; set; } = true;

    /// <summary>
    /// Blank or whitespace-only values fall back to the built-in "Keine Medikamente bestellt."
    /// text.
    /// </summary>
    [Parameter]
    public string CustomNoEntriesMessage { get; set; } = string.Empty;

    /// <summary>
    /// Rendered as an h3 above the table only when not blank, and never shown in the empty case.
    /// </summary>
    [Parameter]
    public string TitleMessage { get; set; } = string.Empty;

    /// <summary>
    /// Initial checked state for the select-all box and for every row checkbox alike, so they all
    /// start the same.
    /// </summary>
    [Parameter]
    public bool IsChecked { get; set; } = false;

    /// <summary>
    /// Returns a new array of the entries whose SeniorName contains the trimmed klient, ignoring
    /// case. A null, empty or whitespace-only klient keeps every entry. For example, " ann "
    /// becomes "ann" and matches "Hannah" but not "Bert".
    /// </summary>
    public static Telbezo.Data.Medi.Cqrs.RequisitionEntry[] Filter(
        IEnumerable<Telbezo.Data.Medi.Cqrs.RequisitionEntry> entries,
        string klient
    )
    {
        // Trimming first makes whitespace-only input empty, so it matches every entry instead of
        // none.
        klient = klient?.Trim();
        return entries
            .Where(x =>
                string.IsNullOrEmpty(klient)
                || x.SeniorName.Contains(klient, StringComparison.OrdinalIgnoreCase)
            )
            .ToArray();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // With no entries, only the EmptyState component is emitted and the method returns early,
        // so neither the title nor the table appears.
        if (Entries.Length == 0)
        {
            __builder.OpenComponent<EmptyState>(0);

            __builder.AddComponentParameter(
                1,
                "Message",
                string.IsNullOrWhiteSpace(CustomNoEntriesMessage)
                    ? "Keine Medikamente bestellt."
                    : CustomNoEntriesMessage
            );

            __builder.CloseComponent();
            return;
        }

        // Title is optional and sits outside the table.
        if (!string.IsNullOrWhiteSpace(TitleMessage))
        {
            __builder.OpenElement(2, "h3");
            __builder.AddAttribute(3, "class", "text-lg font-bold");
            __builder.AddContent(4, TitleMessage);
            __builder.CloseElement();
        }

        // Haupt-Wrapper -->
        __builder.OpenElement(5, "table");
        __builder.AddAttribute(6, "class", "table table-xs table-fixed w-full");
        // Change events from the row checkboxes bubble up to the table, so one handler here
        // receives the table element for every checkbox.
        __builder.AddAttribute(7, "onchange", "syncSelectAll(this)");

        // Tabellen-Header -->
        __builder.OpenElement(8, "thead");
        __builder.OpenElement(9, "tr");

        // The header gets the select-all cell only in checkbox mode, which keeps the header
        // columns aligned with the rows.
        if (ShowCheckbox)
        {
            __builder.OpenElement(10, "th");
            __builder.AddAttribute(11, "class", "w-10");

            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "tooltip tooltip-right");
            __builder.AddAttribute(14, "data-tip", "Alle aus- oder abwählen");

            __builder.OpenElement(15, "input");
            __builder.AddAttribute(16, "type", "checkbox");
            __builder.AddAttribute(
                17,
                "class",
                "checkbox checkbox-sm checkbox-primary"
            );
            // Valueless attribute rendered as a bare marker on the select-all box.
            __builder.AddAttribute(18, "data-select-all");
            // Blazor emits checked only when IsChecked is true and omits it when false.
            __builder.AddAttribute(19, "checked", IsChecked);
            __builder.AddAttribute(20, "onchange", "toggleSelectAll(this)");
            __builder.CloseElement();

            __builder.CloseElement();
            __builder.CloseElement();
        }

        // Header cells are static markup. The last one is an empty heading that is rendered even
        // when ShowDeleteButton is false.
        __builder.AddMarkupContent(21, "<th class=\"w-1/4\">Klient / Medikament</th>\r\n            ");
        __builder.AddMarkupContent(22, "<th class=\"w-1/6\">Menge</th>\r\n            ");
        __builder.AddMarkupContent(23, "<th class=\"w-5/12\">Bemerkung</th>\r\n            <th class=\"w-1/6\"></th>");

        __builder.CloseElement(); // tr
        __builder.CloseElement(); // thead

        __builder.AddMarkupContent(24, "\r\n        ");

        // Tabellen-Body -->
        __builder.OpenElement(25, "tbody");

        // Groups by SeniorId and orders the groups by the first entry's SeniorName. Entries inside
        // a group keep their order from Entries. For example, ids 7 "Weber", 3 "Arndt", 7 "Weber"
        // give Arndt (one row), then Weber (two rows).
        var group = Entries.GroupBy(x => x.SeniorId).OrderBy(x => x.First().SeniorName);
        foreach (var entriesGroup in group)
        {
            // Senior title row -->
            __builder.OpenElement(26, "tr");
            __builder.AddAttribute(27, "class", "bg-orange-100");

            __builder.OpenElement(28, "td");
            // Spans five columns whichever optional columns are present, so the senior heading
            // runs across the whole row.
            __builder.AddAttribute(29, "colspan", "5");
            __builder.AddAttribute(30, "class", "text-lg");
            // The heading uses the first entry's name, so every entry with the same SeniorId is
            // shown under that one name.
            __builder.AddContent(31, entriesGroup.First().SeniorName);

            __builder.CloseElement(); // td
            __builder.CloseElement(); // tr

            foreach (var entry in entriesGroup)
            {
                // Entry -->
                __builder.OpenElement(32, "tr");
                if (ShowCheckbox)
                {
                    __builder.OpenElement(33, "td");
                    __builder.OpenElement(34, "input");
                    __builder.AddAttribute(35, "type", "checkbox");
                    // Each checkbox is named requisitionIds with the entry Id as its value, so a
                    // surrounding form submits every checked Id as a repeated requisitionIds
                    // value.
                    __builder.AddAttribute(36, "id", "reqCheck-" + entry.Id);
                    __builder.AddAttribute(37, "name", "requisitionIds");
                    __builder.AddAttribute(38, "value", entry.Id);
                    __builder.AddAttribute(39, "checked", IsChecked);
                    __builder.AddAttribute(40, "class", "checkbox checkbox-primary");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                // Linke Spalte: Medikament & Metadaten -->
                __builder.OpenElement(41, "td");
                __builder.AddAttribute(42, "class", "w-1/4 break-words align-top");

                __builder.OpenElement(43, "div");
                __builder.AddAttribute(44, "class", "text-lg");
                __builder.AddContent(45, entry.MediName);
                __builder.CloseElement();

                __builder.AddMarkupContent(46, "\r\n                        ");

                __builder.OpenElement(47, "div");
                __builder.AddAttribute(48, "class", "text-xs text-base-content/70");

                __builder.AddMarkupContent(49, "\r\n                            zuletzt geändert\r\n                            von ");
                __builder.AddContent(50, entry.PflegerName);
                __builder.AddContent(51, " am ");
                // The timestamp is converted to the server's local time zone and formatted as
                // day.month.year with a 24-hour clock.
                __builder.AddContent(52, entry.Date.ToDateTime().ToLocalTime().ToString("dd.MM.yyyy HH:mm"));
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.AddMarkupContent(53, "\r\n                    ");

                // Amount -->
                __builder.OpenElement(54, "td");
                __builder.AddAttribute(55, "class", "w-1/6 align-top");
                __builder.OpenElement(56, "input");
                __builder.AddAttribute(57, "name", "amount");
                // Each change posts this field's amount value to SetRequisitionAmount. With
                // hx-swap none, the response is never inserted into the page.
                __builder.AddAttribute(58, "value", entry.Amount);
                __builder.AddAttribute(59, "maxlength", "50");
                __builder.AddAttribute(60, "aria-label", "Menge");

                __builder.AddAttribute(61, "hx-post", "SetRequisitionAmount");
                __builder.AddAttribute(62, "hx-trigger", "change");
                // Requests are keyed by SeniorMedikamentId, not by the requisition's own Id.
                __builder.AddAttribute(63, "hx-vals", "{\"seniorMedikamentId\":\"" + entry.SeniorMedikamentId + "\"}");
                // The htmx "previous" selector picks the nearest preceding element named
                // __RequestVerificationToken and sends the anti-forgery token with the request.
                __builder.AddAttribute(64, "hx-include", "previous [name='__RequestVerificationToken']");
                __builder.AddAttribute(65, "hx-swap", "none");

                __builder.AddAttribute(66, "class", "input input-bordered input-xs w-full");
                __builder.CloseElement(); // input
                __builder.CloseElement(); // td

                __builder.AddMarkupContent(67, "\r\n                    ");

                // -------------------------------------------------
                // Bemerkung
                // -------------------------------------------------
                __builder.OpenElement(68, "td");
                __builder.AddAttribute(69, "class", "w-5/12 align-top");
                __builder.OpenElement(70, "textarea");

                __builder.AddAttribute(71, "name", "bemerkung");

                // Works like the amount input but posts the bemerkung field to SetRequisitionNote.
                __builder.AddAttribute(72, "hx-post", "SetRequisitionNote");
                __builder.AddAttribute(73, "hx-trigger", "change");
                __builder.AddAttribute(74, "hx-vals", "{\"seniorMedikamentId\":\"" + entry.SeniorMedikamentId + "\"}");
                __builder.AddAttribute(75, "hx-include", "previous [name='__RequestVerificationToken']");
                __builder.AddAttribute(76, "hx-swap", "none");

                // One row plus field-sizing:content lets the textarea grow with its text instead
                // of scrolling.
                __builder.AddAttribute(77, "rows", "1");
                __builder.AddAttribute(78, "class", "textarea textarea-bordered textarea-xs w-full resize-none overflow-hidden min-h-12! [field-sizing:content]");

                // Textarea-Inhalt klassisch als Content setzen
                __builder.AddContent(79, entry.Note);

                __builder.CloseElement(); // textarea
                __builder.CloseElement(); // td

                // -------------------------------------------------
                // Delete Button (optional)
                // -------------------------------------------------
                if (ShowDeleteButton)
                {
                    __builder.OpenElement(80, "td");
                    __builder.AddAttribute(81, "class", "w-1/6 align-top");

                    __builder.OpenElement(82, "button");
                    __builder.AddAttribute(83, "class", "btn btn-xs btn-error");
                    // Removal reuses SetRequisition with vorgemerkt false and also sends the
                    // #vormerk-klient field. The confirm dialog runs first.
                    __builder.AddAttribute(84, "hx-post", "SetRequisition");
                    __builder.AddAttribute(85, "hx-vals", "{\"seniorMedikamentId\":\"" + entry.SeniorMedikamentId + "\",\"vorgemerkt\":\"false\"}");
                    __builder.AddAttribute(86, "hx-include", "previous [name='__RequestVerificationToken'],#vormerk-klient");
                    __builder.AddAttribute(87, "hx-confirm", $"Bestellung für {entry.MediName} von {entry.SeniorName} wirklich entfernen?");
                    // The server's response replaces the contents of #requisitions, so this table
                    // is re-rendered from the server.
                    __builder.AddAttribute(88, "hx-target", "#requisitions");
                    __builder.AddAttribute(89, "hx-swap", "innerHTML");
                    // After a response with a status below 400, the matching
                    // req-{SeniorMedikamentId} checkbox is unchecked, if present, so the
                    // medication list agrees with the removal. With no response, the optional
                    // chain yields undefined, the comparison is false and nothing changes.
                    __builder.AddAttribute(90, "hx-on::after:request", $"if (event.detail.ctx.response?.status < 400) {{ const c = document.getElementById('req-{entry.SeniorMedikamentId}'); if (c) c.checked = false; }}");

                    __builder.AddMarkupContent(91, "\r\n                                Entfernen\r\n                            ");

                    __builder.CloseElement(); // button
                    __builder.CloseElement(); // td
                }

                // Close tr
                __builder.CloseElement();
            }
        }

        // Close tbody and Wrapper table
        __builder.CloseElement();
        // Closes the table; tbody was closed just above.
        __builder.CloseElement();
    }
}
