/*
 * Lists prescription request summaries in a table and offers the filtering that produces them.
 * StatusOf derives each row's status from its sent and check state. Filter and the status column
 * both rely on that status and the StatusOptions table agreeing on the same four values. An empty
 * input shows an empty-state message that differs depending on whether a filter was applied.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Medi.Cqrs;

namespace Telbezo.Medi.Components;

/// <summary>
/// Table of prescription requests with their status; an open request links to its edit page, a
/// sent one to its view and, while goods are outstanding, to the arrival check.
/// </summary>
public class MediOrdersListComponent : ComponentBase
{
    /// <summary>
    /// Value is what StatusOf returns and what Filter's status argument is compared with; Label is
    /// the text shown. Every value StatusOf can return is listed here, so the lookup in the status
    /// column always finds one.
    /// </summary>
    public static readonly (string Value, string Label)[] StatusOptions =
    [
        ("open", "offen"),
        ("sent", "versendet"),
        ("missing", "unvollständig eingegangen"),
        ("complete", "vollständig eingegangen"),
    ];

    [Parameter]
    public MediOrderSummary[] Infos { get; set; } = [];

    /// <summary>True when there are requests at all, so an empty list means nothing matched the filter.</summary>
    [Parameter]
    public bool Filtered { get; set; }

    /// <summary>
    /// The checks run in order: not sent gives open, sent but not checked gives sent, checked with
    /// at least one missing item gives missing, otherwise complete. For example, SentAt and
    /// CheckedAt set with MissingCount 0 gives complete.
    /// </summary>
    public static string StatusOf(MediOrderSummary x) =>
        x.SentAt is null ? "open" : x.CheckedAt is null ? "sent" : x.MissingCount > 0 ? "missing" : "complete";

    /// <summary>
    /// Empty filters let everything pass; Arzt must equal the doctor shown, Suche is looked for in
    /// the medications and the carer, ignoring case.
    /// </summary>
    public static MediOrderSummary[] Filter(MediOrderSummary[] all, string? arzt, string? status, string? suche)
    {
        // Trimming makes " aspirin " match, and a search of only spaces becomes empty and lets
        // everything pass; arzt is not trimmed and must match exactly, case included.
        suche = suche?.Trim();
        // The three conditions are chained, so a request is kept only if it passes all of them.
        return all
            .Where(x => string.IsNullOrEmpty(arzt) || x.ArztInfo == arzt)
            .Where(x => string.IsNullOrEmpty(status) || StatusOf(x) == status)
            .Where(x => string.IsNullOrEmpty(suche)
                        || x.MediInfo.Contains(suche, StringComparison.OrdinalIgnoreCase)
                        || x.PflegerInfo.Contains(suche, StringComparison.OrdinalIgnoreCase))
            .ToArray();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Infos.Length == 0)
        {
            builder.OpenComponent<EmptyState>(0);
            // Filtered only chooses the message: nothing matched the filter, or there are no
            // requests yet.
            builder.AddComponentParameter(1, "Message", Filtered ? "Keine Rezeptanforderung passt zum Filter." : "Es gibt noch keine Rezeptanforderungen.");
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(2, "table");
        builder.AddAttribute(3, "class", "table table-xs w-full");
        builder.AddMarkupContent(4, "<thead><tr><th>Datum</th><th>Arzt</th><th>Pfleger</th><th>Medikamente</th><th>Status</th><th></th></tr></thead>");
        builder.OpenElement(5, "tbody");
        foreach (var x in Infos)
        {
            var status = StatusOf(x);
            builder.OpenElement(6, "tr");
            builder.OpenElement(7, "td");
            // The date is shown in local time; a request without a date leaves the cell empty.
            builder.AddContent(8, x.Date?.ToDateTime().ToLocalTime().ToString("dd.MM.yyyy HH:mm"));
            builder.CloseElement();
            builder.OpenElement(9, "td");
            builder.AddContent(10, x.ArztInfo);
            builder.CloseElement();
            builder.OpenElement(11, "td");
            builder.AddContent(12, x.PflegerInfo);
            builder.CloseElement();
            builder.OpenElement(13, "td");
            builder.AddAttribute(14, "class", "break-words");
            builder.AddContent(15, x.MediInfo);
            builder.CloseElement();
            builder.OpenElement(16, "td");
            builder.AddContent(17, StatusOptions.First(o => o.Value == status).Label);
            builder.CloseElement();
            builder.OpenElement(18, "td");
            builder.OpenElement(19, "a");
            builder.AddAttribute(20, "class", "btn btn-xs");
            // Only open requests link to the edit page; every other status goes to the read-only
            // view.
            builder.AddAttribute(21, "href", status == "open" ? $"./orders/{x.OrderId}" : $"./orders/{x.OrderId}/view");
            builder.AddContent(22, status == "open" ? "Bearbeiten" : "Ansehen");
            builder.CloseElement();
            // The arrival check is offered only while goods are outstanding, so complete requests
            // get no check link.
            if (status is "sent" or "missing")
            {
                builder.OpenElement(23, "a");
                builder.AddAttribute(24, "class", "btn btn-xs btn-primary ml-1");
                builder.AddAttribute(25, "href", $"./orders/{x.OrderId}/check");
                builder.AddContent(26, "Eingang prüfen");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
