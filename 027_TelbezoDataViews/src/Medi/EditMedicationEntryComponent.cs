/*
 * Renders one medication entry as an htmx form whose named inputs, together with the medication
 * id, the entry id and the page's antiforgery field, are posted on save. The form is its own swap
 * target. Stored entries also get a remove button that posts the same ids and takes the form off
 * the page. The private Input helper writes each labelled field.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;

namespace Telbezo.Data.Poco.RazorComponents.Medi;

/// <summary>
/// The form for one entry's dosage (mo, mi, ab, na, interval, instruction) and period (from, to);
/// it posts to medication/set, which answers the changed entry in its place, and a stored entry can be
/// removed (medication/delete). A new entry has id -1.
/// </summary>
public class EditMedicationEntryComponent : ComponentBase
{
    [Parameter] public MedicationEntry? Entry { get; set; }

    [Parameter] public Uid? MedicationId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Without an entry nothing is rendered, not even an empty form.
        if (Entry is null) return;

        // I2 may be missing; every dosage field then gets a null value and shows empty.
        var i2 = Entry.I2;
        builder.OpenElement(0, "form");
        builder.AddAttribute(1, "class", "card card-sm bg-base-100 border border-gray-600");
        builder.AddAttribute(2, "hx-post", "medication/set");
        // Vals adds medicationid and the entry id to the posted fields, and the Token selector
        // pulls the page's antiforgery field into the same post.
        builder.AddAttribute(3, "hx-vals", MedicationComponent.Vals(MedicationId, Entry.Id));
        builder.AddAttribute(4, "hx-include", MedicationComponent.Token);
        // With no hx-target the form itself is replaced by the answer.
        builder.AddAttribute(5, "hx-swap", "outerHTML");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "card-body");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "card-title");
        builder.AddContent(10, Entry.Name);
        builder.CloseElement();
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "flex flex-row flex-wrap gap-1");
        Input(builder, "mo", "Morgen", i2?.Mo);
        Input(builder, "mi", "Mittag", i2?.Mi);
        Input(builder, "ab", "Abend", i2?.Ab);
        Input(builder, "na", "Nacht", i2?.Na);
        Input(builder, "interval", "Intervall", i2?.Interval);
        Input(builder, "instruction", "Anweisung", i2?.Instruction);
        // Date inputs take their value as yyyy-MM-dd, so any time of day is left out.
        Input(builder, "from", "von", Entry.From?.ToDateTimeEx()?.ToString("yyyy-MM-dd"), "date");
        Input(builder, "to", "bis", Entry.To?.ToDateTimeEx()?.ToString("yyyy-MM-dd"), "date");
        builder.CloseElement();
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "card-actions justify-end");
        // Only stored entries (id 0 or more) can be removed; a new one with id -1 can only be
        // saved.
        if (Entry.Id >= 0)
        {
            builder.OpenElement(15, "button");
            builder.AddAttribute(16, "class", "btn btn-secondary btn-sm");
            // type="button" keeps a click here from submitting the form to medication/set.
            builder.AddAttribute(17, "type", "button");
            builder.AddAttribute(18, "hx-post", "medication/delete");
            builder.AddAttribute(19, "hx-vals", MedicationComponent.Vals(MedicationId, Entry.Id));
            // Input uses sequence numbers 20 to 26, so the button's numbers continue at 27 rather
            // than reuse them.
            builder.AddAttribute(27, "hx-include", MedicationComponent.Token);
            builder.AddAttribute(28, "hx-target", "closest form");
            // The delete swap removes the surrounding form from the page once the post answers
            // successfully.
            builder.AddAttribute(29, "hx-swap", "delete");
            builder.AddContent(30, "entfernen");
            builder.CloseElement();
        }
        builder.AddMarkupContent(31, "<button class=\"btn btn-primary btn-sm\" type=\"submit\">speichern</button>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Each call writes a label holding its caption and an input whose name is the field the post
    /// sends; it uses the same sequence numbers 20 to 26 on every call.
    /// </summary>
    private static void Input(RenderTreeBuilder builder, string name, string label, string? value, string type = "text")
    {
        builder.OpenElement(20, "label");
        builder.AddAttribute(21, "class", "input input-sm");
        builder.AddContent(22, label);
        builder.OpenElement(23, "input");
        builder.AddAttribute(24, "type", type);
        builder.AddAttribute(25, "name", name);
        builder.AddAttribute(26, "value", value);
        builder.CloseElement();
        builder.CloseElement();
    }
}
