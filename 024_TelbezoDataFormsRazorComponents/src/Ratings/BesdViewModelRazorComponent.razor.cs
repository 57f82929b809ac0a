/*
 * Reuses the shared question form for this rating's questions and adds the computed sum below it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Questions;
using Telbezo.Data.Forms.Ratings;
using Telbezo.Data.Forms.RazorComponents.Questions;
using Telbezo.Data.Poco;

namespace Telbezo.Data.Forms.RazorComponents.Ratings;
public class BesdComponent : TdFormComponentBase<BesdViewModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Passes its own VM and Context on unchanged, so the question form reads ShowDiffs from
        // this same context.
        __builder.OpenComponent<QuestionFormComponent>(0);
        __builder.AddComponentParameter(1, "VM", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telbezo.Data.Forms.Questions.IFormVMWithQuestions>((Telbezo.Data.Forms.Questions.IFormVMWithQuestions?)(VM)));
        __builder.AddComponentParameter(2, "Context", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<FormContext>(Context));
        __builder.CloseComponent();
        // The type test also works as a null guard: when VM is null only the question form
        // renders, without a sum line.
        if (VM is BesdViewModel BesdVM)
        {
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "font-medium");
            __builder.AddContent(5, BesdVM.SumDisplay);
            __builder.CloseElement();
        }

    }

}
