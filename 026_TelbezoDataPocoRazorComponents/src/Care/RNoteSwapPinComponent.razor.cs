/*
 * Renders a small htmx form that toggles the pinned mark of a note, and provides the static
 * command sequence for that toggle. The form holds the note id, subject id and current pin state
 * as hidden inputs, matching SwapPin's first three parameters, and posts them to "SwapPinRNote".
 * The response replaces the whole form. SwapPin writes the inverted pin flag and then clears the
 * subject's signing cache, in that order.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Poco.RazorComponents.Care
{
    public class RNoteSwapPinComponent : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "inline-block");
            __builder.OpenElement(2, "form");
            __builder.AddAttribute(3, "hx-post", "SwapPinRNote");
            // A click anywhere inside the form or a submit fires the post; "consume" stops the
            // event from also triggering htmx requests on parent elements.
            __builder.AddAttribute(4, "hx-trigger", "click,submit consume");
            // Blocks the browser's native submit so only the htmx request is sent.
            __builder.AddEventPreventDefaultAttribute(5, "onsubmit", true);
            // Adds the nearest preceding antiforgery token field to the request, so that token
            // must be rendered before this form in the page.
            __builder.AddAttribute(6, "hx-include", "previous [name='__RequestVerificationToken']");
            __builder.AddAttribute(7, "hx-swap", "outerHTML");
            __builder.OpenElement(8, "input");
            __builder.AddAttribute(9, "hidden");
            __builder.AddAttribute(10, "name", "rnoteid");
            __builder.AddAttribute(11, "value", RNoteId);
            __builder.CloseElement();
            __builder.AddMarkupContent(12, "\r\n        ");
            __builder.OpenElement(13, "input");
            __builder.AddAttribute(14, "hidden");
            __builder.AddAttribute(15, "name", "subjectid");
            __builder.AddAttribute(16, "value", SubjectId);
            __builder.CloseElement();
            __builder.AddMarkupContent(17, "\r\n        ");
            __builder.OpenElement(18, "input");
            __builder.AddAttribute(19, "hidden");
            __builder.AddAttribute(20, "name", "ispinned");
            // Sends the current state, not the target state; SwapPin does the inversion.
            __builder.AddAttribute(21, "value", IsPinned ? "true" : "false");
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n\r\n        ");
            __builder.OpenElement(23, "button");
            // Type "button" keeps the button from submitting the form itself; the click still
            // reaches the form's hx-trigger.
            __builder.AddAttribute(24, "type", "button");
            __builder.AddAttribute(25, "title", (IsPinned ? "Markierung aufheben" : "Bericht markieren"));
            __builder.AddAttribute(26, "data-id", RNoteId);
            __builder.AddAttribute(27, "class", "btn btn-xs m-0.5 " + (IsPinned ? "bg-rnotepinned-light border border-rnotepinned" : "bg-rnotepinned"));
            __builder.OpenElement(28, "div");
            __builder.AddAttribute(29, "class", "pointer-events-none");
            __builder.OpenComponent<IconComponent>(30);
            // The icon shows the action a click will take: Pin while unpinned, PinOff while
            // pinned.
            Icon icon = !IsPinned ? new Icons.Regular.Size20.Pin() : new Icons.Regular.Size20.PinOff();
            __builder.AddComponentParameter(31, "Icon", icon);
            __builder.AddComponentParameter(32, "Size", 20);
            __builder.AddComponentParameter(33, "Color", IsPinned ? "brown" : "white");
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// Toggle pinned Flag in RNote, clear signing subject cache.
        /// </summary>
        /// <param name="rnoteId"></param>
        /// <param name="subjectId"></param>
        /// <param name="isPinned"></param>
        /// <param name="cmdQryEngine"></param>
        /// <returns></returns>
        public static async Task SwapPin(Uid rnoteId, Uid subjectId, bool isPinned, ICmdQryEngine cmdQryEngine)
        {
            // Flag des RNote umschalten.
            var cmd1 = new SetSubjectTextFlagCommand() {
                SubjectTextId = rnoteId,
            };

            // The flag is set to the opposite of the passed state: isPinned true gives 0 (unpin),
            // false gives 1 (pin).
            cmd1.Flags.Add(new SubjectTextValueFlag() {
                Name = SubjectTextFlagNames.PinnedRNote,
                Value = (!isPinned) ? 1 : 0
            });

            await cmdQryEngine.ExecuteAsync(cmd1);

            // Cache der Signierliste löschen
            var cmd2 = new ClearSigningSubjectCacheCommand() {
                SubjectId = subjectId 
            };
            // Runs only after the flag command completes; if that command throws, the cache is not
            // cleared.
            await cmdQryEngine.ExecuteAsync(cmd2);
        }

        [Parameter]
        public Guid RNoteId { get; set; }

        [Parameter]
        public Guid SubjectId { get; set; }

        [Parameter]
        public bool IsPinned { get; set; }
    }
}
