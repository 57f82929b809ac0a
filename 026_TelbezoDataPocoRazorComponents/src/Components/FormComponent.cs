using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Poco.RazorComponents.Components;

/// <summary>
/// Renders a form view model with its component of Telbezo.Data.Forms.RazorComponents, found by the
/// naming rule RNoteFormsComponent uses (Telbezo.Data.Forms.X.FooViewModel shows as
/// Telbezo.Data.Forms.RazorComponents.X.FooComponent; forms with questions as QuestionFormComponent).
/// A form without a component renders nothing.
/// </summary>
public class FormComponent : ComponentBase
{
    [Parameter, EditorRequired] public IFormVM VM { get; set; } = null!;

    [Parameter] public FormContext? Context { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var type = VM?.GetType();
        var domain = type?.Namespace?.Replace("Telbezo.Data.Forms.", "");
        if (type is null || string.IsNullOrEmpty(domain) || domain == type.Namespace)
        {
            return;
        }

        var componentType = Type.GetType($"Telbezo.Data.Forms.RazorComponents.{domain}.{type.Name.Replace("ViewModel", "Component")}, Telbezo.Data.Forms.RazorComponents");
        if (componentType is null && VM is IFormVMWithQuestions)
        {
            componentType = Type.GetType("Telbezo.Data.Forms.RazorComponents.Questions.QuestionFormComponent, Telbezo.Data.Forms.RazorComponents");
        }
        if (componentType is null)
        {
            return;
        }

        builder.OpenComponent<DynamicComponent>(0);
        builder.AddComponentParameter(1, "Type", componentType);
        builder.AddComponentParameter(2, "Parameters", new Dictionary<string, object?> { ["VM"] = VM, ["Context"] = Context ?? VM.Context });
        builder.CloseComponent();
    }
}
