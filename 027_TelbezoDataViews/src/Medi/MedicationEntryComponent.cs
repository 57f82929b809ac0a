using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;

namespace Telbezo.Data.Poco.RazorComponents.Medi;

/// <summary>
/// One medication entry: name, form, dosage (morning - noon - evening - night), period, with
/// buttons to change (medication/edit) and remove it (medication/delete). No entry renders nothing.
/// </summary>
public class MedicationEntryComponent : ComponentBase
{
    /// <summary>The antiforgery token field of the page, for hx-include.</summary>
    public const string Token = "[name='__RequestVerificationToken']";

    [Parameter] public MedicationEntry? Entry { get; set; }

    [Parameter] public Uid? MedicationId { get; set; }

    /// <summary>Marks the entry as just changed.</summary>
    [Parameter] public bool AddChangeFlag { get; set; }

    public static string Vals(Uid? medicationId, int? id = null) =>
        $"{{\"medicationid\": \"{medicationId.ToGuidString()}\"{(id.HasValue ? $", \"id\": {id}" : "")}}}";

    public static string Date(LocalDate? date) => date?.ToDateTimeEx()?.ToString("dd.MM.yyyy") ?? "";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Entry is null) return;

        var i2 = Entry.I2;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card card-sm bg-base-100 border border-gray-300");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "card-body");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "card-title");
        builder.AddContent(6, Entry.Name);
        if (AddChangeFlag) builder.AddMarkupContent(7, "<span class=\"badge badge-secondary\">geändert</span>");
        builder.CloseElement();
        builder.OpenElement(8, "div");
        builder.AddContent(9, string.Join(", ", new[] { Entry.Darreichungsform, Entry.ArtAnwendung }.Where(x => !string.IsNullOrEmpty(x))));
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddContent(11, i2 != null ? $"{i2.Mo} - {i2.Mi} - {i2.Ab} - {i2.Na} {i2.Interval} {i2.Instruction}" : $"{Entry.I1?.Instruction} {Entry.I1?.Interval}");
        builder.CloseElement();
        builder.OpenElement(12, "div");
        builder.AddContent(13, $"{Date(Entry.From)} – {Date(Entry.To)}");
        builder.CloseElement();
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "card-actions justify-end");
        Button(builder, 16, "medication/edit", "outerHTML", "ändern");
        Button(builder, 24, "medication/delete", "delete", "entfernen");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void Button(RenderTreeBuilder builder, int seq, string post, string swap, string text)
    {
        builder.OpenElement(seq, "button");
        builder.AddAttribute(seq + 1, "class", "btn btn-secondary btn-xs");
        builder.AddAttribute(seq + 2, "hx-post", post);
        builder.AddAttribute(seq + 3, "hx-vals", Vals(MedicationId, Entry!.Id));
        builder.AddAttribute(seq + 4, "hx-include", Token);
        builder.AddAttribute(seq + 5, "hx-target", "closest .card");
        builder.AddAttribute(seq + 6, "hx-swap", swap);
        builder.AddContent(seq + 7, text);
        builder.CloseElement();
    }
}
