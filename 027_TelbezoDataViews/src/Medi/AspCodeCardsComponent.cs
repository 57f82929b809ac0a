using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Cqrs.Care;

namespace Telbezo.Data.Poco.RazorComponents.Medi;

/// <summary>
/// A card per Asp code (name, display, holder) with a button that takes it as a new entry
/// (medication/addaspcode, with the medicationid of the search before it). Codes not in the list
/// get no card; an empty list says so unless HideNotFound is set.
/// </summary>
public class AspCodeCardsComponent : ComponentBase
{
    [Parameter] public bool HideNotFound { get; set; }

    [Parameter] public string[] AspCodes { get; set; } = [];

    [Inject] private AspListe AspListe { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (AspCodes.Length == 0 && !HideNotFound)
        {
            builder.AddMarkupContent(0, "<p>Kein Medikament gefunden</p>");
        }

        foreach (var code in AspCodes)
        {
            var entry = AspListe.Entries.FirstOrDefault(x => x.Code == code);
            if (entry is null) continue;

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "card w-96 bg-base-100 card-sm shadow-sm m-1");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "card-body");
            builder.OpenElement(5, "h2");
            builder.AddAttribute(6, "class", "card-title");
            builder.AddContent(7, entry.Bezeichnung);
            builder.CloseElement();
            builder.OpenElement(8, "div");
            builder.AddContent(9, entry.Display);
            builder.CloseElement();
            builder.OpenElement(10, "div");
            builder.AddContent(11, entry.Inhaber);
            builder.CloseElement();
            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "class", "btn btn-xs btn-secondary");
            builder.AddAttribute(14, "hx-post", "medication/addaspcode");
            builder.AddAttribute(15, "hx-vals", System.Text.Json.JsonSerializer.Serialize(new { code }));
            builder.AddAttribute(16, "hx-include", $"previous [name='medicationid'],{MedicationComponent.Token}");
            builder.AddAttribute(17, "hx-target", "closest .aspcodes");
            builder.AddAttribute(18, "hx-swap", "outerHTML");
            builder.AddContent(19, "hinzufügen");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
