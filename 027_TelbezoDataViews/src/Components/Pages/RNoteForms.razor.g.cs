#pragma warning disable 1591
namespace Telbezo.Data.Views.Components.Pages
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Antiforgery;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Http;
    using Telbezo.Data.Cqrs;
    using Telbezo.Data.Cqrs.References;

    [global::Microsoft.AspNetCore.Authorization.AuthorizeAttribute]
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/rnoteforms")]
    [global::Microsoft.AspNetCore.Components.LayoutAttribute(typeof(global::Telbezo.Data.Views.Components.Layout.CanExecuteLayout))]
    public class RNoteForms : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            var tokens = contextAccessor.HttpContext is not null ? antiforgery.GetAndStoreTokens(contextAccessor.HttpContext) : null;

            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "h-screen");

            foreach (Uid i in Ids)
            {
                __builder.OpenElement(2, "form");
                __builder.AddAttribute(3, "hx-post", "rnoteformspartial");
                __builder.AddAttribute(4, "class", "h-1/4 b-1/4");
                __builder.AddAttribute(5, "hx-trigger", "revealed,submit consume");
                __builder.AddEventPreventDefaultAttribute(6, "onsubmit", true);
                __builder.AddAttribute(7, "hx-swap", "outerHTML");
                __builder.OpenElement(8, "input");
                __builder.AddAttribute(9, "name", tokens?.FormFieldName);
                __builder.AddAttribute(10, "type", "text");
                __builder.AddAttribute(11, "value", tokens?.RequestToken);
                __builder.AddAttribute(12, "hidden");
                __builder.CloseElement();
                __builder.AddMarkupContent(13, "\r\n            ");
                __builder.OpenElement(14, "input");
                __builder.AddAttribute(15, "hidden");
                __builder.AddAttribute(16, "name", "id");
                __builder.AddAttribute(17, "value", i.ToGuidString());
                __builder.AddAttribute(18, "type", "text");
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.AddMarkupContent(19, "\r\n\r\n<script src=\"lib/htmx.min.js\" defer></script>");
        }

    [SupplyParameterFromQuery]
    private Guid? subjectId { get; set; }

    [SupplyParameterFromQuery]
    private int formType { get; set; }

    [Inject]
    private IAntiforgery antiforgery { get; set; }

    [Inject]
    private IHttpContextAccessor contextAccessor { get; set; }

    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; }

    private Uid[] Ids { get; set; } = Array.Empty<Uid>();

    protected override async Task OnInitializedAsync()
    {
        var uid = subjectId.ToUidEx();
        if (uid is not null)
        {
            Ids = await cmdQryEngine.QueryEx(new GetSubjectTextIdsOfFormReferenceQuery { SubjectId = uid, FormType = formType });
        }
    }
    }
}
#pragma warning restore 1591
