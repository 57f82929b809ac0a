#pragma warning disable 1591
namespace Telbezo.Data.Views.Components.Pages
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Antiforgery;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Http;
    using Telbezo.Data.Cqrs;
    using Telbezo.Data.Cqrs.References;
    using Telbezo.Data.Forms;
    using Telbezo.Data.Poco.RazorComponents;

    [global::Microsoft.AspNetCore.OutputCaching.OutputCache(NoStore = true)]
    [global::Microsoft.AspNetCore.Authorization.AuthorizeAttribute]
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/rnoteforms3")]
    [global::Microsoft.AspNetCore.Components.LayoutAttribute(typeof(global::Telbezo.Data.Views.Components.Layout.CanExecuteLayout))]
    public class RNoteForms3 : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            var tokens = contextAccessor.HttpContext is not null ? antiforgery.GetAndStoreTokens(contextAccessor.HttpContext) : null;

            __builder.OpenElement(0, "input");
            __builder.AddAttribute(1, "name", tokens?.FormFieldName);
            __builder.AddAttribute(2, "type", "text");
            __builder.AddAttribute(3, "value", tokens?.RequestToken);
            __builder.AddAttribute(4, "hidden");
            __builder.CloseElement();
            __builder.AddMarkupContent(5, "\r\n");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "h-screen");
            __builder.OpenElement(8, "form");
            __builder.AddAttribute(9, "id", "form");
            __builder.OpenElement(10, "input");
            __builder.AddAttribute(11, "name", "branchid");
            __builder.AddAttribute(12, "value", branchid);
            __builder.AddAttribute(13, "hidden");
            __builder.CloseElement();
            __builder.AddMarkupContent(14, "\r\n        ");
            __builder.OpenElement(15, "input");
            __builder.AddAttribute(16, "name", "groupid");
            __builder.AddAttribute(17, "value", groupid);
            __builder.AddAttribute(18, "hidden");
            __builder.CloseElement();
            __builder.AddMarkupContent(19, "\r\n        ");
            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "class", "flex flex-row flex-wrap");

            foreach (var ft in All)
            {
                __builder.OpenElement(22, "div");
                __builder.AddAttribute(23, "class", "border border-gray-300 inline-block m-1 rounded-sm p-1");
                __builder.OpenElement(24, "input");
                __builder.AddAttribute(25, "type", "checkbox");
                __builder.AddAttribute(26, "name", $"ft{(int)ft}");
                __builder.AddAttribute(27, "checked", FormTypes.Contains((int)ft));
                __builder.AddAttribute(28, "class", "checkbox");
                __builder.AddAttribute(29, "onchange", "triggerRedirect()");
                __builder.CloseElement();
                __builder.AddMarkupContent(30, "\r\n\r\n                    ");
                __builder.OpenElement(31, "button");
                __builder.AddAttribute(32, "class", "btn btn-xs btn-secondary");
                __builder.AddAttribute(33, "onclick", "redirectFormType(" + ((int)ft).ToString() + ")");
                __builder.AddContent(34, formTypesToStringConverter.Convert(ft));
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();

            if (Ids is not null && Ids.Length != 0)
            {
                foreach (Uid x in Ids)
                {
                    __builder.OpenElement(35, "form");
                    __builder.AddAttribute(36, "hx-post", "rnoteforms3partial");
                    __builder.AddAttribute(37, "class", "h-1/4 b-1/4");
                    __builder.AddAttribute(38, "hx-trigger", "intersect once,submit consume");
                    __builder.AddEventPreventDefaultAttribute(39, "onsubmit", true);
                    __builder.AddAttribute(40, "hx-swap", "outerHTML");
                    __builder.OpenElement(41, "input");
                    __builder.AddAttribute(42, "name", tokens?.FormFieldName);
                    __builder.AddAttribute(43, "type", "text");
                    __builder.AddAttribute(44, "value", tokens?.RequestToken);
                    __builder.AddAttribute(45, "hidden");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(46, "\r\n                ");
                    __builder.OpenElement(47, "input");
                    __builder.AddAttribute(48, "hidden");
                    __builder.AddAttribute(49, "name", "id");
                    __builder.AddAttribute(50, "value", x.ToGuidString());
                    __builder.AddAttribute(51, "type", "text");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                __builder.AddMarkupContent(52, "<div class=\"bg-info\">Keine weiteren Daten vorhanden</div>");
            }

            __builder.CloseElement();
            __builder.AddMarkupContent(53, "\r\n\r\n\r\n<script src=\"Components/Pages/RNoteForms3.razor.js\"></script>\r\n<script src=\"lib/htmx.min.js\" defer></script>");
        }

    [SupplyParameterFromQuery]
    private Guid? branchid { get; set; }

    [SupplyParameterFromQuery]
    private Guid? groupid { get; set; }

    [SupplyParameterFromQuery( Name = "formType")]
    public int[] FormTypes { get; set; } = Array.Empty<int>();

    [Inject]
    private IAntiforgery antiforgery { get; set; }

    [Inject]
    private IHttpContextAccessor contextAccessor { get; set; }

    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; }

    private Uid[] Ids { get; set; } = Array.Empty<Uid>();

    private CanExecuteContainer CanExecute { get; } = CanExecuteContainer.Delegate( commandid =>
    {
        return commandid switch
        {
            "CreateForm" => true,
            _ => false
        };
    });

    private FormTypesToStringConverter formTypesToStringConverter = new();

    private FormTypes[] All = new FormTypes[]
    {
    global::Telbezo.Data.Forms.FormTypes.Almoseninfo,
    global::Telbezo.Data.Forms.FormTypes.Besondererbezug,
    global::Telbezo.Data.Forms.FormTypes.Line4Bundle5,
    global::Telbezo.Data.Forms.FormTypes.Line4Bundle6,
    global::Telbezo.Data.Forms.FormTypes.Arbeit,
    global::Telbezo.Data.Forms.FormTypes.Kurzausfahrt
    };

    protected override async Task OnInitializedAsync()
    {
        var query = new GetSubjectTextIdsOfFormForManyReferenceQuery();
        if(branchid.HasValue)
        {
            query.BranchId = branchid.ToUidEx();
        }
        else if(groupid.HasValue)
        {
            query.GroupId = groupid.ToUidEx();
        }
        query.FormTypes.AddRange(FormTypes);
        query.Order = SubjectTextOrder.InsertDate;
        Ids = await cmdQryEngine.QueryEx(query);
    }
    }
}
#pragma warning restore 1591
