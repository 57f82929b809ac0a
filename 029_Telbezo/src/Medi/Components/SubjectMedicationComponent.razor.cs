/*
 * Renders a sticky filter bar (station select plus client, doctor and name text inputs) whose
 * values are pre-filled from the query string. Below it sits the #subject-medications container,
 * which holds either ListContent or a SubjectMedicationListComponent. With HxGet null, the form is
 * a plain GET form that each field's onchange submits. With HxGet set, htmx sends the GET instead:
 * on input after a 300 ms pause or on submit, aborting any request still running, swapping the
 * container's contents and updating the browser URL.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data;
using Telbezo.Data.Medi;
using Telbezo.Utils;

namespace Telbezo.Medi.Components;

public class SubjectMedicationComponent : ComponentBase
{
    /// <summary>
    /// Bound from the query-string parameter of the same name and echoed back as the selected
    /// station.
    /// </summary>
    [SupplyParameterFromQuery]
    private string Station { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    private string Arzt { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    private string Bezeichnung { get; set; } = string.Empty;

    [SupplyParameterFromQuery]
    private string Klient { get; set; } = string.Empty;

    [Parameter]
    public string[] Stationen { get; set; } = Array.Empty<string>();

    [Parameter]
    public Name[] Entries { get; set; } = Array.Empty<Name>();

    [Parameter]
    public Dictionary<Uid, string> Arztnamen { get; set; } = new();

    [Parameter]
    public SubjectMedication[] MediEntries { get; set; } = Array.Empty<SubjectMedication>();

    /// <summary>
    /// Passed to the default list only, so it has no effect when ListContent is supplied.
    /// </summary>
    [Parameter]
    public RenderFragment<SubjectMedicationEntry> FirstCol { get; set; }

    [Parameter]
    public RenderFragment AdditionalContentAfterForm { get; set; }

    [Parameter]
    public RenderFragment AdditionalFromContent { get; set; }

    /// <summary>
    /// Null selects plain-form mode; any value becomes the URL that htmx requests.
    /// </summary>
    [Parameter]
    public string HxGet { get; set; }

    /// <summary>
    /// When set, this replaces the default medication list inside #subject-medications.
    /// </summary>
    [Parameter]
    public RenderFragment ListContent { get; set; }

    /// <summary>
    /// Tailwind class for the bar's sticky top offset.
    /// </summary>
    [Parameter]
    public string TopClass { get; set; } = "top-[var(--td-header)]";

    /// <summary>
    /// Yields the form-submit script only in plain-form mode. In htmx mode it is null, and Blazor
    /// omits attributes whose value is null.
    /// </summary>
    private string Submit => HxGet is null ? "this.form.submit()" : null;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(
            1,
            "class",
            "flex flex-row items-center gap-2 sticky " + TopClass + " z-100 bg-base-100"
        );

        __builder.OpenElement(2, "form");
        __builder.AddAttribute(3, "method", "get");
        // A bare action attribute makes the GET submit to the current URL.
        __builder.AddAttribute(4, "action");
        __builder.AddAttribute(5, "class", "my-2 min-w-32 flex flex-row items-center gap-2");

        __builder.AddAttribute(6, "hx-get", HxGet);
        // Every hx-* attribute is null in plain-form mode and is therefore not rendered at all.
        __builder.AddAttribute(7, "hx-trigger", HxGet == null ? null : "input delay:300ms, submit");
        __builder.AddAttribute(8, "hx-target", HxGet == null ? null : "#subject-medications");
        __builder.AddAttribute(9, "hx-swap", HxGet == null ? null : "innerHTML");
        // this:replace aborts an in-flight request from this form when a new one starts.
        __builder.AddAttribute(10, "hx-sync", HxGet == null ? null : "this:replace");
        // Replaces the address bar URL with the request URL, so the query string keeps reflecting
        // the filters.
        __builder.AddAttribute(11, "hx-replace-url", HxGet == null ? null : "true");

        __builder.OpenElement(12, "select");
        __builder.AddAttribute(13, "name", "Station");
        __builder.AddAttribute(14, "class", "select");
        __builder.AddAttribute(15, "onchange", Submit);

        // With no station selected, a disabled placeholder is shown as selected. Otherwise an
        // empty option lets the user clear the station, which submits an empty Station.
        if (string.IsNullOrEmpty(Station))
        {
            __builder.OpenElement(16, "option");
            __builder.AddAttribute(17, "disabled");
            __builder.AddAttribute(18, "selected");
            __builder.AddMarkupContent(19, "Station wählen");
            __builder.CloseElement();
        }
        else
        {
            __builder.OpenElement(20, "option");
            __builder.CloseElement();
        }

        foreach (var item in Stationen)
        {
            // Exact, case-sensitive match against the query value.
            var selected = item.Equals(Station);

            __builder.OpenElement(21, "option");
            __builder.AddAttribute(22, "selected", selected);
            __builder.AddContent(23, item);
            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.AddMarkupContent(24, "\r\n\r\n        ");

        __builder.OpenElement(25, "input");
        __builder.AddAttribute(26, "type", "text");
        __builder.AddAttribute(27, "name", "Klient");
        __builder.AddAttribute(28, "class", "input");
        __builder.AddAttribute(29, "placeholder", "Klient");
        __builder.AddAttribute(30, "value", Klient);
        __builder.AddAttribute(31, "onchange", Submit);
        __builder.CloseElement();
        __builder.AddMarkupContent(32, "\r\n\r\n        ");

        __builder.OpenElement(33, "input");
        __builder.AddAttribute(34, "type", "text");
        __builder.AddAttribute(35, "name", "Arzt");
        __builder.AddAttribute(36, "class", "input");
        __builder.AddAttribute(37, "placeholder", "Arzt Nachname");
        __builder.AddAttribute(38, "value", Arzt);
        __builder.AddAttribute(39, "onchange", Submit);
        __builder.CloseElement();
        __builder.AddMarkupContent(40, "\r\n\r\n        ");

        __builder.OpenElement(41, "input");
        __builder.AddAttribute(42, "type", "text");
        __builder.AddAttribute(43, "name", "Bezeichnung");
        __builder.AddAttribute(44, "class", "input");
        __builder.AddAttribute(45, "placeholder", "Bezeichnung");
        __builder.AddAttribute(46, "value", Bezeichnung);
        __builder.AddAttribute(47, "onchange", Submit);
        __builder.CloseElement();

        // Extra content placed inside the form, so its fields are sent along with the filters.
        if (AdditionalFromContent != null)
        {
            __builder.AddContent(48, AdditionalFromContent);
        }

        __builder.CloseElement(); // form

        // Extra content placed after the form but still inside the sticky bar, so it is not
        // submitted with the form.
        if (AdditionalContentAfterForm != null)
        {
            __builder.AddContent(49, AdditionalContentAfterForm);
        }

        __builder.CloseElement(); // outer div
        __builder.AddMarkupContent(50, "\r\n\r\n");

        __builder.OpenElement(51, "div");
        // This id is the hx-target of the htmx requests, so only this container's contents are
        // swapped.
        __builder.AddAttribute(52, "id", "subject-medications");
        if (ListContent != null)
        {
            __builder.AddContent(53, ListContent);
        }
        else
        {
            __builder.OpenComponent<SubjectMedicationListComponent>(54);
            __builder.AddComponentParameter(55, "Entries", Entries);
            __builder.AddComponentParameter(56, "MediEntries", MediEntries);
            __builder.AddComponentParameter(57, "Arztnamen", Arztnamen);
            __builder.AddComponentParameter(58, "FirstCol", FirstCol);

            __builder.CloseComponent();
        }

        __builder.CloseElement(); // div#subject-medications
    }
}
