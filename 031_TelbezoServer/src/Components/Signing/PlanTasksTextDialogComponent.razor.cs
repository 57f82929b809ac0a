/*
 * Dialog body that lists the edit view model's plan tasks grouped under their interval, each shown
 * as a clickable keyword. Clicking an entry passes it to SetAdditionalPlaned on the view model and
 * then closes the cascading dialog, so the dialog works as a one-shot picker.
 */
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Module.Care;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Net.Http;
using Telbezo.Data.Poco.RazorComponents;

namespace Telbezo.Server.Components.Signing
{
    public class PlanTasksTextDialogComponent : ComponentBase, IDialogContentComponent<SignStrategy>
    {
        [Parameter]
        public SignStrategy Content { get; set; }

        [CascadingParameter]
        public FluentDialog Dialog { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // GroupBy keeps keys in the order they first appear, so groups follow the
            // IntervalType-then-Interval sort and entries inside a group stay sorted by keyword.
            // Example: interval B with type 1 and interval A with type 2 put group B before group
            // A, even though A sorts first alphabetically.
            var groups = Content.EditViewModel.PlanTasksText
                .OrderBy(x => x.IntervalType)
                .ThenBy(x => x.Interval)
                .ThenBy(x => x.Definition.Keyword)
                .GroupBy(x => x.Interval);

            foreach (var group in groups)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "font-light");
                // The group key is the interval itself, and its text form becomes the heading
                // above the list.
                builder.AddContent(2, group.Key);
                builder.CloseElement();
                builder.AddMarkupContent(3, "\r\n    ");

                builder.OpenElement(4, "ul");
                builder.AddAttribute(5, "class", "list-disc list-outside ml-4");
                foreach (var entry in group)
                {
                    builder.OpenElement(6, "li");
                    builder.AddAttribute(7, "class", "cursor-pointer my-1");
                    // Each loop iteration gets its own entry variable, so every lambda captures
                    // the task of its own row and not the last one.
                    builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Add(entry)));
                    builder.OpenElement(9, "div");
                    builder.AddAttribute(10, "class", "bg-gray-200 border border-gray-400 rounded-sm p-1 text-lg");
                    builder.AddContent(11, entry.Definition.Keyword);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
        }

        private async Task Add(PTask entry)
        {
            // The dialog closes only after the view model call completes; if SetAdditionalPlaned
            // throws, CloseAsync is never reached and the dialog stays open.
            await Content.EditViewModel.SetAdditionalPlaned(entry);

            await Dialog.CloseAsync();
        }
    }
}
