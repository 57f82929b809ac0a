/*
 * Collects oxygen saturation as a nullable integer in a narrow number field with a percent label
 * beside it, inside a flex row. Each change is passed to OnInput.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Server.Components.DataCollectors;

public class DCOxygenSaturationComponent : DCIntBaseComponent
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex");
        builder.OpenComponent<FluentNumberField<int?>>(2);
        // Focus is requested only when IsFirst is true, so several collectors on one page do not
        // compete for it.
        builder.AddComponentParameter(3, "Autofocus", IsFirst);
        builder.AddComponentParameter(4, "Class", "w-20");
        builder.AddComponentParameter(5, "Value", Value);
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<int?>(this, OnInput));
        builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<int?>>)(() => Value));
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n    ");
        builder.AddMarkupContent(9, "<span>% Sauerstoffsättigung</span>");
        builder.CloseElement();
    }
}
