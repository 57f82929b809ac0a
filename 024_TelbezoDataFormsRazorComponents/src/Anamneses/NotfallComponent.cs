#pragma warning disable 1591

namespace Telbezo.Data.Forms.RazorComponents.Anamneses
{
    #region Using Directives
#nullable restore

    using System = global::System;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.RenderTree;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Authorization;
    #nullable restore
    using Telbezo.Data.Forms.Anamneses;
    using Telbezo.Data.Poco.RazorComponents;
    using Telbezo.Data;

    #line default
    #endregion

    public class NotfallComponent : Telbezo.Data.Forms.RazorComponents.TdFormComponentBase<NotfallViewModel>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Reads the ShowDiffs flag from the context and passes it to GetDiffFields. Each returned
        /// field whose Value holds text becomes one FieldComponent child, with the field object
        /// handed over as that child's parameter.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            global::System.Boolean showAll = VM.Context.GetValue<global::System.Boolean>("ShowDiffs");
            foreach (var f in VM.Data.GetDiffFields(showAll))
            {
                // A null or empty Value skips the field, so no blank FieldComponent is rendered.
                if (!string.IsNullOrEmpty(f.Value))
                {
                    // Both sequence numbers are constants because they name source positions, not
                    // loop iterations.
                    __builder.OpenComponent<FieldComponent>(0);
                    __builder.AddComponentParameter(1, nameof(Field), f);
                    __builder.CloseComponent();
                }
            }
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
