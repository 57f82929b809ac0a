/*
 * Lays out a question set in a grid, in question order. Headlines always appear as headings, while
 * every other question shows its field only when a field with the same FieldId exists and has a
 * non-empty value.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Questions;
using Telbezo.Data.Poco.RazorComponents;

namespace Telbezo.Data.Forms.RazorComponents.Questions;

public class QuestionFormComponent : TdFormComponentBase<IFormVMWithQuestions>
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        var showDiffs = VM.Context.GetValue<bool>("ShowDiffs");
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "md-grid");
        // VM.Data is cast to IFormWithDiff, so data that does not implement it throws here; fields
        // are keyed by FieldId, and ToDictionary throws if two fields share one.
        var fields = ((IFormWithDiff)(object)VM.Data).GetDiffFields(showDiffs).ToDictionary(x => x.FieldId);
        foreach (var question in VM.Data.QuestionSet.Questions)
        {
            // Headlines render even when none of the questions after them show a field.
            if (question.Type == QuestionType.Headline)
            {
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "text-base font-medium pt-2 pb-1");
                __builder.AddContent(4, question.Text);
                __builder.CloseElement();
            }
            else
            {
                if ((fields.TryGetValue(question.FieldId, out var field)) && !string.IsNullOrEmpty(field.Value))
                {
                    __builder.OpenComponent<FieldComponent>(5);
                    __builder.AddComponentParameter(6, "Field", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Field>((Field?)(field)));
                    __builder.CloseComponent();
                }
            }
        }

        __builder.CloseElement();
    }
}
