#pragma warning disable 1591
namespace Telbezo.Data.Views.Components.Pages
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Telbezo.Data.Cqrs;
    using Telbezo.Data.Cqrs.Labels;

    [global::Microsoft.AspNetCore.Authorization.AuthorizeAttribute]
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/StandardTasks")]
    public class StandardTasks : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<h1 class=\"text-lg sm:text-xl\">Maßnahmenkatalog</h1>");

            foreach (var grp in Entries.OrderBy(x=>x.Value).GroupBy(x=>x.Value.Substring(0,1)))
            {
                __builder.OpenElement(1, "p");
                __builder.AddContent(2, grp.Key);
                __builder.CloseElement();
                __builder.AddMarkupContent(3, "\r\n    ");
                __builder.OpenElement(4, "ul");
                __builder.AddAttribute(5, "class", "list-disc list-outside ml-6");

                foreach (var x in grp)
                {
                    __builder.OpenElement(6, "li");
                    __builder.AddContent(7, x.Value);
                    __builder.CloseElement();
                }

                __builder.CloseElement();
            }
        }

    [Inject]
    ICmdQryEngine cmdQryEngine { get; set; }

    private bool isInitialized;
    
    protected override async Task OnInitializedAsync()
    {
        if (cmdQryEngine is null)
        {
            return;
        }

        if (isInitialized)
        {
            return;
        }
        isInitialized= true;

        var query = new Telbezo.Data.Cqrs.Labels.FindEntriesQuery(LabelType.Taetigkeit, (string)null, (Uid)null, 999);
        Entries = await cmdQryEngine.QueryEx(query);
        
    }

    IdWithText[] Entries { get; set; } = Array.Empty<IdWithText>();
    }
}
#pragma warning restore 1591
