/*
 * Renders an RNoteComponent2 for one subject text inside a CanExecuteComponent, so the note view
 * gets the command policy defined at the bottom of this class. The display parameters are
 * forwarded unchanged, while the policy is a fixed field rather than a parameter.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;

namespace Telbezo.Data.Poco.RazorComponents.Care
{
    public class RNoteFormsComponentPartial : ComponentBase
    {
        [Parameter]
        public Guid SubjectTextId { get; set; }
        [Parameter]
        public bool ShowName { get; set; }
        [Parameter]
        public bool ShowDiffs { get; set; } = true;
        // what Telbezo.Data.Views' rnoteformspartial/rnoteforms3partial pass (another version's names):
        // RNoteId is the subject text id; the task start/stop flags are taken but not shown here
        [Parameter]
        public Guid RNoteId { get => SubjectTextId; set => SubjectTextId = value; }
        [Parameter]
        public bool StartTask { get; set; }
        [Parameter]
        public bool StopTask { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Blazor diffs renders by these literal sequence numbers, so keep them constant and
            // unique when adding parameters.
            __builder.OpenComponent<CanExecuteComponent>(0);
            __builder.AddComponentParameter(1, "CanExecute", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(CanExecute));
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<RNoteComponent2>(3);
                __builder2.AddComponentParameter(4, "SubjectTextId", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(SubjectTextId));
                __builder2.AddComponentParameter(5, "ShowName", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowName));
                __builder2.AddComponentParameter(6, "ShowDiffs", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowDiffs));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Wound and pin commands are refused and unknown commands allowed; EditRNote needs an
        /// RNote whose To is after today minus seven days, so a note ending six days ago is
        /// editable, one ending seven days ago is not, and a non-RNote item is refused.
        /// </summary>
        private CanExecuteContainer CanExecute = CanExecuteContainer.Delegate((commandid, item) => commandid switch
        {
            "CreateWound" or "HideWound" or "ChangeWound" => false,
            "EditRNote" => (item as RNote) is RNote n && n.To > LocalDate.Today.AddDays(-7),
            "ChangePinRNote" => false,
            _ => true,
        }
        );
    }
}
