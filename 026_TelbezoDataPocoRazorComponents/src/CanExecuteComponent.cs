/*
 * Renders nothing of its own: only a CascadingValue holding CanExecute around ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Data.Poco.RazorComponents;

/// <summary>
/// Cascades CanExecute to its child content, where components take it as [CascadingParameter].
/// </summary>
public class CanExecuteComponent : ComponentBase
{
    /// <summary>
    /// Without a value the children get AlwaysFalse, so no command is offered.
    /// </summary>
    [Parameter] public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;

    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<CanExecuteContainer>>(0);
        builder.AddComponentParameter(1, "Value", CanExecute);
        builder.AddComponentParameter(2, "ChildContent", ChildContent);
        builder.CloseComponent();
    }
}
