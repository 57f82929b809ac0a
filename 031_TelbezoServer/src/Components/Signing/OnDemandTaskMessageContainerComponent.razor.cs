/*
 * Renders an on-demand task entry as an icon button next to a clickable text block. The text block
 * shows the container's keyword and, when there is one, the task definition's note as markdown.
 * Both the button and the text block send clicks to Action, which marks the container done through
 * the sign strategy's edit view model.
 */
using Telbezo.Data.Poco.RazorComponents;
using Microsoft.FluentUI.AspNetCore.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using Telbezo.Data.Care;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Module.Care;

namespace Telbezo.Server.Components.Signing
{
    public class OnDemandTaskMessageContainerComponent : ComponentBase
    {
        [Parameter]
        public OnDemandTaskMessageContainer Container { get; set; }

        [Parameter]
        public SignStrategy SignStrategy { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.OpenComponent<FluentButton>(1);
            // Creating the callback with this as receiver makes the component re-render once the
            // awaited Action has finished.
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Action));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(iconBuilder =>
            {
                iconBuilder.OpenComponent<FluentIcon<Icon>>(4);
                // The icon is fixed to the OnDemand cause with no sign code at size 24, so it
                // looks the same for every container.
                iconBuilder.AddComponentParameter(5, "Value", IconsTd.Create(Cause.OnDemand, SignCode.None, IconSize.Size24));
                iconBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n\r\n");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "style", "cursor:pointer");
            // The renderer also accepts a plain delegate as an event handler, so a click anywhere
            // in this block runs the same Action as the button.
            builder.AddAttribute(9, "onclick", new Func<Task>(Action));

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "leading-tight text-lg");
            builder.AddContent(12, Container.Keyword);
            builder.CloseElement();

            // The null-conditional chain skips the note section when the task, its definition or
            // the note is missing or empty. Inside the block the chain is dereferenced directly
            // because this check has already passed.
            if (!string.IsNullOrEmpty(Container.Task?.Definition?.Note))
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "text-xs break-words");
                builder.OpenComponent<MarkdownSection>(15);
                builder.AddComponentParameter(16, "Content", Container.Task.Definition.Note);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n\r\n<div class=\"flex flex-cols\"></div>");
        }

        private async Task Action()
        {
            await SignStrategy.EditViewModel.SetDoneOnDemand(Container);
        }
    }
}
