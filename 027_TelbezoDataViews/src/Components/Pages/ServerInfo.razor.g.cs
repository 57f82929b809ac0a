#pragma warning disable 1591
namespace Telbezo.Data.Views.Components.Pages
{
    using System.Text;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Telbezo.Data.Cqrs;
    using Telbezo.Data.Cqrs.Server;
    using Telbezo.Common.Session;

    [global::Microsoft.AspNetCore.Authorization.AuthorizeAttribute]
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/serverinfo")]
    [global::Microsoft.AspNetCore.Components.LayoutAttribute(typeof(global::Telbezo.Data.Views.Components.Layout.CanExecuteLayout))]
    public class ServerInfo : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(2, "Telbezo");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\r\n\r\n\r\n");
            __builder.OpenComponent<global::Telbezo.Data.Poco.RazorComponents.Components.MarkdownComponent>(4);
            __builder.AddComponentParameter(5, "Content", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Info));
            __builder.CloseComponent();
        }

    [Inject]
    private Telbezo.Common.Session.IAuthenticationContext authContext { get; set; }

    [Inject]
    private ICmdQryEngine cmdQueryEngine { get; set; }

    private string Info { get; set; } = "...";

    protected override async Task OnInitializedAsync()
    {
        var cmd = new ServerInfoQuery();
        var msg = await cmdQueryEngine.QueryOneEx(cmd);
        var principal = await authContext.GetPrincipal();

        var builder = new StringBuilder(msg);

        if(principal is not null)
        {
            builder.AppendLine("# Views");
            builder.AppendLine("## Features");
            foreach(var f in principal.Features)
            {
                builder.AppendLine($"- {f}");
            }
            builder.AppendLine("## Permissions");
            builder.AppendLine($"- {principal.GetPermission<Telbezo.Common.Session.Permissions>()}");
        }

        Info = builder.ToString();
        StateHasChanged();
    }
    }
}
#pragma warning restore 1591
