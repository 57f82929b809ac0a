/*
 * Reuses SubjectMedicationListComponent with the given list data and fills its first column with
 * one checkbox per medication. A box starts checked when any requisition's SeniorMedikamentId
 * equals that medication's Id. Toggling a box posts SetRequisition through htmx with the new
 * checked state and replaces #requisitions with the server's response.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data;
using Telbezo.Data.Medi;
using Telbezo.Data.Medi.Cqrs;
using Telbezo.Utils;

namespace Telbezo.Medi.Components;

public class RequisitionMedicationsComponent : ComponentBase
{
    /// <summary>
    /// Only Entries, MediEntries and Arztnamen are read from this and forwarded.
    /// </summary>
    [Parameter]
    public SubjectMedicationListComponent.Data List { get; set; } = new();

    [Parameter]
    public RequisitionEntry[] Requisitions { get; set; } = Array.Empty<RequisitionEntry>();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<SubjectMedicationListComponent>(0);

        __builder.AddComponentParameter(1, "Entries", List.Entries);
        __builder.AddComponentParameter(2, "MediEntries", List.MediEntries);
        __builder.AddComponentParameter(3, "Arztnamen", List.Arztnamen);

        __builder.AddAttribute(
            4,
            "FirstCol",
            (RenderFragment<SubjectMedicationEntry>)(context => builder2 =>
            {
                // Linear scan of Requisitions for every row, so cost grows with rows times
                // requisitions.
                var requisition = Requisitions.Any(x => x.SeniorMedikamentId == context.Id);

                builder2.OpenElement(5, "input");
                builder2.AddAttribute(6, "type", "checkbox");
                // The id req-{Id} is what the entries table's remove button looks up to uncheck
                // this box after a successful removal.
                builder2.AddAttribute(7, "id", "req-" + context.Id);
                builder2.AddAttribute(8, "class", "checkbox checkbox-success");
                builder2.AddAttribute(9, "checked", requisition);
                builder2.AddAttribute(10, "hx-post", "SetRequisition");
                builder2.AddAttribute(
                    11,
                    "hx-include",
                    "previous [name='__RequestVerificationToken'],#vormerk-klient"
                );
                // The js: prefix makes htmx evaluate the object when the request is sent, so
                // vorgemerkt carries the checkbox's new state, true or false.
                builder2.AddAttribute(
                    12,
                    "hx-vals",
                    "js:{\"vorgemerkt\": event.target.checked, \"seniorMedikamentId\":\"" + context.Id + "\"}"
                );
                builder2.AddAttribute(13, "hx-trigger", "change");
                builder2.AddAttribute(14, "hx-target", "#requisitions");
                builder2.AddAttribute(15, "hx-swap", "innerHTML");
                builder2.AddAttribute(16, "hx-disable", "this");
                builder2.CloseElement();
            }
            )
        );

        __builder.CloseComponent();
    }
}
