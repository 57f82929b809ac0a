/*
 * Splits requisition groups into the one whose Realm Oid matches SelectedGda and all the others.
 * With no groups it shows an empty-state message. If no group matches, every group is listed as a
 * collapsed section. Otherwise the matching group comes first, expanded and checked, and the rest
 * sit inside a details element labelled with their count.
 */
using Microsoft.AspNetCore.Components;
using System.Linq;
using Telbezo.Data.Medi.Cqrs;

namespace Telbezo.Medi.Components
{
    public class DocsRequisitionsComponent : ComponentBase
    {
        [Parameter]
        public required IGrouping<Realm, RequisitionEntry>[] Groups { get; set; }

        [Parameter]
        public required Realm SelectedGda { get; set; }

        /// <summary>
        /// Computed on every access rather than cached, and read up to three times per render.
        /// Groups are compared by Oid, so if several groups share the selected Oid, the first one
        /// is taken.
        /// </summary>
        private IGrouping<Realm, RequisitionEntry>? Primary =>
            Groups.FirstOrDefault(x => x.Key.Oid == SelectedGda.Oid);

        /// <summary>
        /// Also re-evaluated on each access, building a new array each time. When Primary is null
        /// it holds every group, which is why the no-match branch can loop over Others.
        /// </summary>
        private IGrouping<Realm, RequisitionEntry>[] Others =>
            Groups.Where(x => x.Key.Oid != SelectedGda.Oid).ToArray();

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (Groups.Length == 0)
            {
                __builder.OpenComponent<EmptyState>(0);
                __builder.AddComponentParameter(1, "Message", (object)"Keine Medikamente bestellt.");
                __builder.CloseComponent();
            }
            else if (Primary == null)
            {
                // No data for the selected doc, show all without special treatment
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "flex flex-col gap-2");
                foreach (var group in Others)
                {
                    __builder.OpenComponent<DocRequisitionSection>(4);
                    __builder.AddComponentParameter(5, "Group", group);
                    __builder.AddComponentParameter(6, "Title", (object)("Bestellungen mit Bezug zu " + group.Key.Name));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(7, "div");
                __builder.AddAttribute(8, "class", "flex flex-col gap-2");
                __builder.OpenComponent<DocRequisitionSection>(9);
                __builder.AddComponentParameter(10, "Group", Primary);
                __builder.AddComponentParameter(11, "Title", (object)("Bestellungen mit Bezug zu " + Primary.Key.Name));
                // Only the selected doctor's section starts expanded with its entries checked; the
                // other sections keep Open and IsChecked at false.
                __builder.AddComponentParameter(12, "Open", (object)true);
                __builder.AddComponentParameter(13, "IsChecked", (object)true);
                __builder.CloseComponent();

                if (Others.Length > 0)
                {
                    __builder.OpenElement(14, "details");
                    __builder.AddAttribute(15, "class", "collapse collapse-arrow");
                    __builder.OpenElement(16, "summary");
                    __builder.AddAttribute(17, "class", "collapse-title text-sm text-base-content/70 min-h-0 py-2");
                    __builder.AddMarkupContent(18, "Weitere Ärzte (");
                    // Example: five groups, one of them matching SelectedGda, gives "Weitere Ärzte
                    // (4)".
                    __builder.AddContent(19, Others.Length);
                    __builder.AddContent(20, ")");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(21, "\r\n                ");
                    __builder.OpenElement(22, "div");
                    __builder.AddAttribute(23, "class", "collapse-content flex flex-col gap-2");
                    foreach (var group in Others)
                    {
                        __builder.OpenComponent<DocRequisitionSection>(24);
                        __builder.AddComponentParameter(25, "Group", group);
                        __builder.AddComponentParameter(26, "Title", (object)("Bestellungen mit Bezug zu " + group.Key.Name));
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                __builder.CloseElement();
            }
        }
    }
}
