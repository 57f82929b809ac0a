/*
 * Builds a POST form aimed at "logout" that carries the antiforgery request token in a hidden
 * field and keeps a reference to that form. After rendering it calls the JavaScript function
 * window.jsfunction.submit with the reference, so the logout request is posted without the user
 * clicking the button.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Http;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Telbezo.Server.Pages;

[Authorize]

[Route("/logoutApp")]
public class LogoutApp : ComponentBase {

    [Inject] IHttpContextAccessor contextAccessor { get; set; }
    [Inject] IAntiforgery antiforgery { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }


    ElementReference form;

    protected override void BuildRenderTree(RenderTreeBuilder __builder) {
        // HttpContext is null when no HTTP request is active. The token is then null and the
        // hidden input gets no usable value. GetAndStoreTokens also stores the matching cookie
        // token on the response.
        var antiforgeryToken = contextAccessor.HttpContext is null ? null 
            : antiforgery.GetAndStoreTokens(contextAccessor.HttpContext);
        __builder.AddMarkupContent(0, "<div class=\"text-xl\">Logout</div>\r\n\r\n");
        __builder.OpenElement(1, "form");
        __builder.AddAttribute(2, "action", "logout");
        __builder.AddAttribute(3, "method", "post");
        // The reference is assigned during rendering, so it is set by the time OnAfterRenderAsync
        // passes it to JavaScript.
        __builder.AddElementReferenceCapture(4, 
            __value => {
                form = __value;
            });
        __builder.AddMarkupContent(5, "<button type=\"submit\" class=\"inline-flex items-center px-2 py-2 my-2 rounded-r-md border border-gray-300 bg-white text-sm leading-5 font-medium text-gray-800 hover:text-gray-400 focus:z-10 focus:outline-hidden focus:border-blue-300 focus:shadow-outline-blue active:bg-gray-100 active:text-gray-800 transition ease-in-out duration-150\"><svg class=\"w-6 h-6\" fill=\"none\" stroke=\"currentColor\" viewBox=\"0 0 24 24\" xmlns=\"http://www.w3.org/2000/svg\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M17 16l4-4m0 0l-4-4m4 4H7m6 4v1a3 3 0 01-3 3H6a3 3 0 01-3-3V7a3 3 0 013-3h4a3 3 0 013 3v1\"></path></svg>\r\n        Abmelden\r\n    </button>\r\n\r\n    ");
        __builder.OpenElement(6, "input");
        // "__RequestVerificationToken" is the default form field name that ASP.NET Core
        // antiforgery validation reads from posted forms.
        __builder.AddAttribute(7, "name", "__RequestVerificationToken");
        __builder.AddAttribute(8, "type", "hidden");
        __builder.AddAttribute(9, "value", antiforgeryToken?.RequestToken);
        __builder.CloseElement();
        __builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender) {
        // firstRender is not checked, so every render of this component triggers the submit call
        // again.
        await JSRuntime.InvokeVoidAsync("window.jsfunction.submit", form);
    }

}
