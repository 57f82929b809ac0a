#pragma warning disable 1591
namespace Telbezo.Data.Views.Components.Pages
{
    using System;
    using Microsoft.AspNetCore.Components;

    [global::Microsoft.AspNetCore.Authorization.AuthorizeAttribute]
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/wounds")]
    [global::Microsoft.AspNetCore.Components.LayoutAttribute(typeof(global::Telbezo.Data.Views.Components.Layout.CanExecuteLayout))]
    public class Wounds : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(2, "Telbezo");
            }
            ));
            __builder.CloseComponent();

            if (subjectId.HasValue)
            {
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "max-w-(--breakpoint-md)");
                __builder.OpenComponent<global::Telbezo.Data.Forms.RazorComponents.Wunde.WundenComponent>(5);
                __builder.AddComponentParameter(6, "SubjectId", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Guid>>(subjectId));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
        }

    [SupplyParameterFromQuery]
    private Guid? subjectId { get; set; }
    }
}
#pragma warning restore 1591
