/*
 * Renders one card per ASP code. Each code is looked up in the injected AspListe, and the card
 * shows the entry's name, display text, optional pack size, holder, and its ingredient, dosage
 * form and route lines as a list. Every card has a button that posts the code to
 * SubjectMedicationsSetAspCode, together with the nearest preceding subject id, subject medication
 * id and antiforgery token, and htmx places the response inside that button. An empty code array
 * instead yields one "Keine Zuordnung" card that posts code 000, unless HideKeineZuordnung
 * suppresses it.
 */
using Microsoft.AspNetCore.Components;
using System.Linq;
using Telbezo.Data.Medi;

namespace Telbezo.Medi.Components
{
    public class AspEntriesCardsComponent : ComponentBase
    {
        /// <summary>
        /// Source of the entries matched against AspCodes; only its Entries list is read.
        /// </summary>
        [Inject]
        AspListe aspListe { get; set; } = null!;

        [Parameter]
        public bool HideKeineZuordnung { get; set; }

        /// <summary>
        /// The default holds one empty string, not an empty array, so its length is 1. Without a
        /// parameter the "Keine Zuordnung" card is therefore skipped, the loop skips the empty
        /// code, and nothing is rendered.
        /// </summary>
        [Parameter]
        public string[] AspCodes { get; set; } = { string.Empty };

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Only a truly empty array reaches this branch; with HideKeineZuordnung true and no
            // codes, the else loop runs over zero codes and renders nothing.
            if (AspCodes.Length == 0 && !HideKeineZuordnung)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "card w-96 bg-base-100 card-sm shadow-sm m-1");
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "card-body flex flex-rows");
                __builder.AddMarkupContent(4, "<h2 class=\"card-title\">Keine Zuordnung</h2>\r\n\r\n\r\n            ");
                __builder.OpenElement(5, "div");
                __builder.AddAttribute(6, "class", "relative justify-end card-actions");
                __builder.OpenElement(7, "button");
                __builder.AddAttribute(8, "class", "btn btn-xs btn-secondary absolute bottom-0");
                __builder.AddAttribute(9, "hx-post", "SubjectMedicationsSetAspCode");
                __builder.AddAttribute(10, "hx-vals", "{\"code\": \"000\"}");
                // "previous" makes htmx take the closest matching elements that come before this
                // button in the document, so the page must render those inputs ahead of the cards.
                __builder.AddAttribute(11, "hx-include", "previous [name='subjectid'],previous [name='subjectmedicationid'],previous [name='__RequestVerificationToken']");
                __builder.AddAttribute(12, "hx-swap", "innerHTML");
                __builder.AddMarkupContent(13, "\r\n                    Keine Zuordnung\r\n                ");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                foreach (string code in AspCodes)
                {
                    // Null or empty codes skip the lookup. A code without a matching entry also
                    // yields null and produces no card, and if several entries share a code, the
                    // first one is used.
                    var aspEntry = string.IsNullOrEmpty(code) ? null : aspListe.Entries.Where(x => x.Code == code).FirstOrDefault();
                    if (aspEntry != null)
                    {
                        __builder.OpenElement(14, "div");
                        __builder.AddAttribute(15, "class", "card w-96 bg-base-100 card-sm shadow-sm m-1");
                        __builder.OpenElement(16, "div");
                        __builder.AddAttribute(17, "class", "card-body flex flex-rows");
                        __builder.OpenElement(18, "h2");
                        __builder.AddAttribute(19, "class", "card-title");
                        __builder.AddContent(20, aspEntry.Bezeichnung);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(21, "\r\n\r\n                    ");
                        __builder.OpenElement(22, "div");
                        __builder.AddAttribute(23, "class", "text-right");
                        __builder.AddContent(24, aspEntry.Display);
                        __builder.CloseElement();
                        // The pack size line appears only when the value is non-empty.
                        if (aspEntry.Packungsgroesse.Length > 0)
                        {
                            __builder.OpenElement(25, "div");
                            __builder.AddAttribute(26, "class", "font-semibold");
                            __builder.AddMarkupContent(27, "Packungsgröße: ");
                            __builder.AddContent(28, aspEntry.Packungsgroesse);
                            __builder.CloseElement();
                        }
                        __builder.OpenElement(29, "div");
                        __builder.AddContent(30, aspEntry.Inhaber);
                        __builder.CloseElement();
                        __builder.AddMarkupContent(31, "\r\n                    ");
                        __builder.OpenElement(32, "div");
                        __builder.AddAttribute(33, "class", "grid grid-cols-2");
                        __builder.OpenElement(34, "ul");
                        __builder.AddAttribute(35, "class", "list-disc list-inside");
                        // Each multi-line field is split on Environment.NewLine into separate list
                        // items, and all three fields go into the same list. For example, "A" +
                        // NewLine + "B" gives two items, while an empty field still gives one
                        // empty item.
                        foreach (string item in aspEntry.ActiveIngredient.Split(Environment.NewLine))
                        {
                            __builder.OpenElement(36, "li");
                            __builder.AddContent(37, item);
                            __builder.CloseElement();
                        }
                        foreach (string item in aspEntry.MedikationDarreichungsform.Split(Environment.NewLine))
                        {
                            __builder.OpenElement(38, "li");
                            __builder.AddContent(39, item);
                            __builder.CloseElement();
                        }
                        foreach (string item in aspEntry.MedikationArtAnwendung.Split(Environment.NewLine))
                        {
                            __builder.OpenElement(40, "li");
                            __builder.AddContent(41, item);
                            __builder.CloseElement();
                        }
                        __builder.CloseElement();
                        __builder.AddMarkupContent(42, "\r\n                        ");
                        __builder.OpenElement(43, "div");
                        __builder.AddAttribute(44, "class", "relative justify-end card-actions");
                        __builder.OpenElement(45, "button");
                        __builder.AddAttribute(46, "class", "btn btn-xs btn-secondary absolute bottom-0");
                        __builder.AddAttribute(47, "hx-post", "SubjectMedicationsSetAspCode");
                        // The entry's code is written into the JSON text as is, so the posted code
                        // is aspEntry.Code.
                        __builder.AddAttribute(48, "hx-vals", "{\"code\": \"" + aspEntry.Code + "\"}");
                        __builder.AddAttribute(49, "hx-include", "previous [name='subjectid'],previous [name='subjectmedicationid'],previous [name='__RequestVerificationToken']");
                        // With no hx-target, htmx swaps into the element that made the request, so
                        // the response replaces the button's own content.
                        __builder.AddAttribute(50, "hx-swap", "innerHTML");
                        __builder.AddMarkupContent(51, "\r\n                                Zuordnen\r\n                            ");
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                }
            }
        }
    }
}
