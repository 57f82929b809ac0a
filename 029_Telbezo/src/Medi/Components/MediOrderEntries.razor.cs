/*
 * Renders medication order entries as a table grouped by client, writing a header row each time
 * the client changes. Each medication row has an amount input and a note textarea. On change, each
 * field posts its value to SetMediOrderAmount or SetMediOrderNote with the entry's OrderId,
 * SeniorMedikamentId and the antiforgery token, and the response is not inserted into the page. An
 * empty entry array shows an EmptyState message instead of the table.
 */
using Microsoft.AspNetCore.Components;
using System.Linq;
using Telbezo.Data.Medi.Cqrs;

namespace Telbezo.Medi.Components
{
    public class MediOrderEntriesComponent : ComponentBase
    {
        [Parameter]
        public MediOrderEntry[] MediOrderEntries { get; set; } = [];

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Holds the client of the last written row. Because it starts at 0, the first entry
            // gets a header unless its SeniorId is 0.
            var previousSeniorId = 0;

            if (MediOrderEntries.Length == 0)
            {
                __builder.OpenComponent<EmptyState>(0);
                __builder.AddComponentParameter(1, "Message", (object)"Diese Rezeptanforderung enthält keine Medikamente.");
                __builder.CloseComponent();
                // Returning here keeps the table and its column headers out of the output.
                return;
            }

            __builder.OpenElement(2, "table");
            __builder.AddAttribute(3, "class", "table table-xs table-fixed w-full");
            __builder.AddMarkupContent(4, "<thead><tr><th class=\"w-1/4\">Klient / Medikament</th>\r\n                <th class=\"w-1/6\">Menge</th>\r\n                <th class=\"w-7/12\">Bemerkung</th></tr></thead>\r\n        ");
            __builder.OpenElement(5, "tbody");

            // Sorting by name and then by id keeps each client's entries together, so the header
            // check only needs the previous row. Two clients with the same name still get separate
            // headers because their ids differ.
            foreach (var entry in MediOrderEntries.OrderBy(x => x.SeniorName).ThenBy(x => x.SeniorId))
            {
                if (previousSeniorId != entry.SeniorId)
                {
                    __builder.OpenElement(6, "tr");
                    __builder.OpenElement(7, "td");
                    __builder.AddAttribute(8, "colspan", "3");
                    __builder.AddAttribute(9, "class", "text-lg bg-orange-100");
                    __builder.AddContent(10, entry.SeniorName);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                // Set after the header check so the next entry is compared against this one.
                previousSeniorId = entry.SeniorId;

                __builder.OpenElement(11, "tr");
                __builder.OpenElement(12, "td");
                __builder.AddAttribute(13, "class", "w-1/4 break-words align-top");
                __builder.OpenElement(14, "div");
                __builder.AddAttribute(15, "class", "text-lg");
                __builder.AddContent(16, entry.MediName);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(17, "\r\n                    ");
                __builder.OpenElement(18, "td");
                __builder.AddAttribute(19, "class", "w-1/6 align-top");
                __builder.OpenElement(20, "input");
                __builder.AddAttribute(21, "name", "amount");
                __builder.AddAttribute(22, "value", entry.Amount);
                __builder.AddAttribute(23, "maxlength", "50");
                __builder.AddAttribute(24, "aria-label", "Menge");
                __builder.AddAttribute(25, "hx-post", "SetMediOrderAmount");
                __builder.AddAttribute(26, "hx-trigger", "change");
                // Both ids are sent as JSON values alongside the field's own name and value,
                // identifying which order line the new value belongs to.
                __builder.AddAttribute(27, "hx-vals", "{\"orderId\": \"" + entry.OrderId + "\", \"seniorMedikamentId\":\"" + entry.SeniorMedikamentId + "\"}");
                __builder.AddAttribute(28, "hx-include", "previous [name='__RequestVerificationToken']");
                // With swap none the server reply is discarded, and the request only stores the
                // value.
                __builder.AddAttribute(29, "hx-swap", "none");
                __builder.AddAttribute(30, "class", "input input-bordered input-xs w-full");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(31, "\r\n                    ");
                __builder.OpenElement(32, "td");
                __builder.AddAttribute(33, "class", "w-7/12 align-top");
                __builder.OpenElement(34, "textarea");
                __builder.AddAttribute(35, "name", "bemerkung");
                __builder.AddAttribute(36, "hx-post", "SetMediOrderNote");
                __builder.AddAttribute(37, "hx-trigger", "change");
                __builder.AddAttribute(38, "hx-vals", "{\"orderId\": \"" + entry.OrderId + "\", \"seniorMedikamentId\":\"" + entry.SeniorMedikamentId + "\"}");
                __builder.AddAttribute(39, "hx-include", "previous [name='__RequestVerificationToken']");
                __builder.AddAttribute(40, "hx-swap", "none");
                __builder.AddAttribute(41, "rows", "1");
                // field-sizing:content lets the one-row textarea grow with its text, with min-h-12
                // as its minimum height.
                __builder.AddAttribute(42, "class", "textarea textarea-bordered textarea-xs w-full resize-none overflow-hidden min-h-12! [field-sizing:content]");
                __builder.AddAttribute(43, "value", BindConverter.FormatValue(entry.Bemerkung));
                // The binder writes changed text back into entry.Bemerkung.
                // SetUpdatesAttributeName tells the renderer that this event updates the value
                // attribute, so its tracked value stays in step with the element.
                __builder.AddAttribute<Microsoft.AspNetCore.Components.ChangeEventArgs>(44, "onchange", EventCallback.Factory.CreateBinder(this, (string __value) => { entry.Bemerkung = __value; }, entry.Bemerkung));
                __builder.SetUpdatesAttributeName("value");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();

            }

            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
