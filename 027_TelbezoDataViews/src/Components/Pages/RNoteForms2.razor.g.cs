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
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/rnoteforms2")]
    [global::Microsoft.AspNetCore.Components.LayoutAttribute(typeof(global::Telbezo.Data.Views.Components.Layout.CanExecuteLayout))]
    public class RNoteForms2 : Microsoft.AspNetCore.Components.ComponentBase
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
            __builder.AddAttribute(11, "name", "subjectid");
            __builder.AddAttribute(12, "value", subjectId);
            __builder.AddAttribute(13, "hidden");
            __builder.CloseElement();
            __builder.AddMarkupContent(14, "\r\n        ");
            __builder.OpenElement(15, "div");
            __builder.AddAttribute(16, "class", "flex flex-row flex-wrap");

            foreach (var ft in All)
            {
                __builder.OpenElement(17, "div");
                __builder.AddAttribute(18, "class", "border border-gray-300 inline-block m-1 rounded-sm p-1");
                __builder.OpenElement(19, "input");
                __builder.AddAttribute(20, "type", "checkbox");
                __builder.AddAttribute(21, "name", $"ft{(int)ft}");
                __builder.AddAttribute(22, "checked", FormTypes.Contains((int)ft));
                __builder.AddAttribute(23, "class", "checkbox");
                __builder.AddAttribute(24, "onchange", "triggerRedirect()");
                __builder.CloseElement();
                __builder.AddMarkupContent(25, "\r\n\r\n                    ");
                __builder.OpenElement(26, "button");
                __builder.AddAttribute(27, "class", "btn btn-xs btn-secondary");
                __builder.AddAttribute(28, "onclick", "redirectFormType(" + ((int)ft).ToString() + ")");
                __builder.AddContent(29, formTypesToStringConverter.Convert(ft));
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();

            if (FormTypes.Length == 1)
            {
                __builder.OpenElement(30, "div");
                __builder.AddAttribute(31, "class", "flex flex-row");
                __builder.OpenElement(32, "div");
                __builder.AddAttribute(33, "class", "mr-2");
                __builder.AddContent(34, formTypesToStringConverter.Convert(FormTypes[0]));
                __builder.CloseElement();

                if (CanExecute.Invoke("CreateForm", new CanExecuteContainer.Subject2(subjectId)))
                {
                    __builder.OpenElement(35, "button");
                    __builder.AddAttribute(36, "class", "btn btn-primary btn-sm");
                    __builder.AddAttribute(37, "data-subjectid", subjectId);
                    __builder.AddAttribute(38, "data-formtype", FormTypes[0]);
                    __builder.AddAttribute(39, "#");
                    __builder.AddAttribute(40, "data-commandid", "CreateForm");
                    __builder.AddMarkupContent(41, "\r\n                            neue Bewertung\r\n                ");
                    __builder.CloseElement();
                }

                __builder.CloseElement();
            }

            if (Ids.Length != 0)
            {
                foreach (Uid x in Ids)
                {
                    __builder.OpenElement(42, "form");
                    __builder.AddAttribute(43, "hx-post", "rnoteformspartial");
                    __builder.AddAttribute(44, "class", "h-1/4 b-1/4");
                    __builder.AddAttribute(45, "hx-trigger", "intersect once,submit consume");
                    __builder.AddEventPreventDefaultAttribute(46, "onsubmit", true);
                    __builder.AddAttribute(47, "hx-swap", "outerHTML");
                    __builder.OpenElement(48, "input");
                    __builder.AddAttribute(49, "name", tokens?.FormFieldName);
                    __builder.AddAttribute(50, "type", "text");
                    __builder.AddAttribute(51, "value", tokens?.RequestToken);
                    __builder.AddAttribute(52, "hidden");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(53, "\r\n                ");
                    __builder.OpenElement(54, "input");
                    __builder.AddAttribute(55, "hidden");
                    __builder.AddAttribute(56, "name", "id");
                    __builder.AddAttribute(57, "value", x.ToGuidString());
                    __builder.AddAttribute(58, "type", "text");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                __builder.AddMarkupContent(59, "<div class=\"bg-info\">Keine weiteren Daten vorhanden</div>");
            }

            __builder.CloseElement();
            __builder.AddMarkupContent(60, "\r\n\r\n\r\n<script src=\"Components/Pages/RNoteForms2.razor.js\"></script>\r\n<script src=\"lib/htmx.min.js\" defer></script>");
        }

    [SupplyParameterFromQuery]
    private Guid? subjectId { get; set; }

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
        var uid = subjectId.ToUidEx();
        if (uid is not null)
        {
            if(FormTypes.Length == 0)
            {
                FormTypes = All.Select(x=>(int)x).ToArray();
            }

            var query = new GetSubjectTextIdsOfFormReferenceQuery { SubjectId = uid };
            if(FormTypes.Length == 1)
            {
                query.FormType = FormTypes[0]; 
            }
            else
            {  
                query.FormTypes = string.Join(",", FormTypes.Select(x=>$"{x}"));
            }

            Ids = await cmdQryEngine.QueryEx(query);
        }
    }
    }
}
#pragma warning restore 1591
