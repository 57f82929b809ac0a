using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;

namespace Telbezo.Data.Poco.RazorComponents.Medi;

/// <summary>
/// The medication record of one subject: its entries, each changeable through the medication
/// endpoints (htmx posts to medication/...), and a button that opens the search for a new entry.
/// The page holds the antiforgery token the posts include.
/// </summary>
public class MedicationComponent : ComponentBase
{
    /// <summary>The antiforgery token field of the page, for hx-include.</summary>
    public const string Token = "[name='__RequestVerificationToken']";

    public static string Vals(Uid? medicationId, int? id = null) =>
        $"{{\"medicationid\": \"{medicationId.ToGuidString()}\"{(id.HasValue ? $", \"id\": {id}" : "")}}}";

    [Parameter] public Guid? SubjectId { get; set; }

    [Inject] private ICmdQryEngine Engine { get; set; } = null!;

    private Medication? medication;

    protected override async Task OnParametersSetAsync()
    {
        medication = SubjectId.HasValue ? await Engine.QueryDataOne<Medication>(SubjectId.ToUidEx()) : null;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (medication is null)
        {
            builder.AddMarkupContent(0, "<p>Keine Medikation vorhanden</p>");
            return;
        }

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "flex flex-col gap-1");
        builder.OpenElement(13, "table");
        builder.AddAttribute(14, "class", "table table-sm");
        builder.OpenElement(15, "tbody");
        foreach (var entry in medication.Entries)
        {
            builder.OpenComponent<MedicationEntryComponent>(3);
            builder.AddComponentParameter(4, nameof(MedicationEntryComponent.Entry), entry);
            builder.AddComponentParameter(5, nameof(MedicationEntryComponent.MedicationId), medication.Id);
            builder.AddComponentParameter(16, nameof(MedicationEntryComponent.CanEdit), true);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "class", "btn btn-primary btn-sm");
        builder.AddAttribute(8, "hx-post", "medication/add");
        builder.AddAttribute(9, "hx-vals", Vals(medication.Id));
        builder.AddAttribute(10, "hx-include", Token);
        builder.AddAttribute(11, "hx-swap", "beforebegin");
        builder.AddContent(12, "Medikament hinzufügen");
        builder.CloseElement();
        builder.CloseElement();
    }
}
