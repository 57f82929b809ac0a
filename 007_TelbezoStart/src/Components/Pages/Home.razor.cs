/*
 * Serves the start page where a visitor enters their code and is sent on to the matching subdomain
 * host. OnInitialized runs first on every request. A signed-in user whose ltenant claim maps to a
 * subdomain is redirected straight to its launch page. A GET tries the form value, the first host
 * label and the tdsd cookie, then builds hints. A POST narrows the hints to keys matching the
 * entered code. BuildRenderTree picks a one-button form, a select or a text field from the hint
 * count, and Submit, the handler both forms post to, redirects or clears the code.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using System;
using System.Linq;
using System.Net.Http;

namespace Telbezo.Start.Components.Pages
{
    [Route("/start")]
    [AllowAnonymous]
    public class Home : ComponentBase
    {
        [Inject] NavigationManager navigationManager { get; set; } = default!;
        /// <summary>
        /// Lookup of codes and subdomain names shared by all three methods, used as a dictionary
        /// (Keys, Values, TryGetValue) plus its own TryGetSubdomain and GetKeys.
        /// </summary>
        [Inject] Subdomains subdomains { get; set; } = default!;
        [Inject] IHttpContextAccessor contextAccessor { get; set; } = default!;
        /// <summary>
        /// Bound from the posted field named subdomain; on a POST, OnInitialized may replace it
        /// with the single matching key before Submit reads it.
        /// </summary>
        [SupplyParameterFromForm] string Subdomain { get; set; } = string.Empty;
        [SupplyParameterFromQuery] string Message { get; set; } = string.Empty;
        /// <summary>
        /// The count drives the markup: exactly one gives a one-button form, more gives a select,
        /// none gives a text input; it starts empty so a request that sets nothing gets the text
        /// input.
        /// </summary>
        string[] Hints { get; set; } = [];
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals per source position so the renderer can diff;
            // the loop below reuses 40 and 41 for every option, which is expected.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "bg-white");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "px-6 py-24 sm:px-6 sm:py-32 lg:px-8");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "mx-auto max-w-2xl text-center");
            builder.AddMarkupContent(6, "<h2 class=\"text-4xl font-semibold tracking-tight text-balance text-gray-900 sm:text-5xl\">Telbezo</h2>");
            // Only a GET can reach this with one hint, because the POST path empties Hints when
            // exactly one key matches; a lookup yielding a single hint shows just the button with
            // that code prefilled.
            if (Hints.Length == 1)
            {
                builder.OpenElement(7, "form");
                builder.AddAttribute(8, "method", "post");
                builder.AddAttribute(9, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, Submit));
                // Names the form handler so a static POST is dispatched to Submit; the other
                // branch uses the same name, so both forms end in the same handler.
                builder.AddNamedEvent("onsubmit", "Home");
                builder.OpenComponent<AntiforgeryToken>(10);
                builder.CloseComponent();
                builder.AddMarkupContent(11, "\r\n                    ");
                builder.OpenElement(12, "input");
                builder.AddAttribute(13, "type", "text");
                builder.AddAttribute(14, "id", "subdomain");
                builder.AddAttribute(15, "name", "subdomain");
                builder.AddAttribute(16, "value", Hints.First());
                builder.AddAttribute(17, "hidden");
                builder.CloseElement();
                builder.AddMarkupContent(18, "\r\n                    ");
                builder.AddMarkupContent(19, "<div class=\"flex sm:flex-row flex-col items-center justify-center\"><input type=\"submit\" class=\"btn m-3 btn-primary btn-xl sm:flex-none\" value=\"Anmelden\"></div>");
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(20, "<p class=\"mx-auto mt-6 max-w-xl text-lg/8 text-pretty text-gray-600\">Geben Sie den Code Ihrer Einrichtung an, um sich anzumelden.</p>\r\n                ");
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "mt-5 flex items-center justify-center gap-x-6");
                builder.OpenElement(23, "form");
                builder.AddAttribute(24, "method", "post");
                builder.AddAttribute(25, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, Submit));
                builder.AddAttribute(26, "class", "w-full max-w-sm");
                builder.AddNamedEvent("onsubmit", "Home");
                builder.OpenComponent<AntiforgeryToken>(27);
                builder.CloseComponent();
                builder.AddMarkupContent(28, "\r\n                        ");
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "flex sm:flex-row flex-col items-center justify-center");
                if (Hints.Length != 0)
                {
                    builder.OpenElement(31, "select");
                    builder.AddAttribute(32, "class", "select m-1 open grow");
                    builder.AddAttribute(33, "name", "subdomain");
                    builder.AddAttribute(34, "id", "subdomain");
                    builder.OpenElement(35, "option");
                    // The empty first option lets the select submit an empty code, which Submit
                    // turns into a cleared field.
                    builder.AddAttribute(36, "value");
                    builder.CloseElement();
                    // After a POST with several matching keys, the entered code is shown selected
                    // above the candidates.
                    if (!string.IsNullOrEmpty(Subdomain))
                    {
                        builder.OpenElement(37, "option");
                        builder.AddAttribute(38, "selected");
                        builder.AddContent(39, Subdomain);
                        builder.CloseElement();
                    }
                    foreach (var hint in Hints)
                    {
                        builder.OpenElement(40, "option");
                        builder.AddContent(41, hint);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(42, "input");
                    builder.AddAttribute(43, "type", "text");
                    builder.AddAttribute(44, "id", "subdomain");
                    builder.AddAttribute(45, "name", "subdomain");
                    builder.AddAttribute(46, "value", Subdomain);
                    builder.AddAttribute(47, "class", "input m-1");
                    builder.AddAttribute(48, "autofocus");
                    builder.AddAttribute(49, "autocomplete", "off");
                    builder.CloseElement();
                }
                builder.AddMarkupContent(50, "<input type=\"submit\" class=\"btn m-1 btn-primary sm:flex-none\" value=\"Anmelden\">");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            // Message comes from the query string and is added as text content, not markup.
            if (!string.IsNullOrEmpty(Message))
            {
                builder.OpenElement(51, "div");
                builder.AddAttribute(52, "class", "alert-info");
                builder.AddContent(53, Message);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        protected override void OnInitialized()
        {
            // A signed-in user skips the form on any method when the ltenant claim is present and
            // maps to a subdomain.
            if (contextAccessor.HttpContext?.User.Identity?.IsAuthenticated ?? false)
            {
                var tenant = contextAccessor.HttpContext?.User.Claims.Where(x => x.Type == "ltenant").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
                if (!string.IsNullOrEmpty(tenant))
                {
                    var domain = subdomains.TryGetSubdomain(tenant, out var subdomain) ? subdomain : string.Empty;
                    if (!string.IsNullOrEmpty(domain))
                    {
                        navigationManager.NavigateTo($"https://{domain}.telbezo.app/start/launch", forceLoad: false);
                        return;
                    }
                }
            }
            if (contextAccessor.HttpContext?.Request.Method == HttpMethod.Get.Method)
            {
                // If the current value maps to a different name, ignoring case, the visitor is
                // sent to that host's root instead of staying here.
                if (subdomains.TryGetSubdomain(Subdomain, out var sub) && !sub.Equals(Subdomain, StringComparison.OrdinalIgnoreCase))
                {
                    navigationManager.NavigateTo($"https://{sub}.telbezo.app", forceLoad: false);
                    return;
                }
                if (string.IsNullOrEmpty(Subdomain))
                {
                    // The first host label is tried as a code, e.g. "abc.telbezo.app" gives
                    // "abc".
                    var thost = contextAccessor.HttpContext?.Request.Host.Host.Split('.').FirstOrDefault() ?? string.Empty;
                    if (subdomains.TryGetSubdomain(thost, out var sub2))
                        Subdomain = sub2;
                }
                if (string.IsNullOrEmpty(Subdomain))
                {
                    // The cookie is read only when neither the form nor the host gave a code, and
                    // it leads to the host root, not the launch path used after login or submit.
                    var cookie = contextAccessor.HttpContext?.Request.Cookies.TryGetValue("tdsd", out var tdsd) ?? false ? tdsd : string.Empty;
                    if (!string.IsNullOrEmpty(cookie) && subdomains.TryGetSubdomain(cookie, out var sub3))
                    {
                        navigationManager.NavigateTo($"https://{sub3}.telbezo.app", forceLoad: false);
                        return;
                    }
                }
                // Keys of two characters or fewer are dropped, the rest joined with all values and
                // deduplicated by SubdomainComparer; keys ab and abc with values abc and xyz give
                // hints abc and xyz.
                Hints = [.. subdomains.Keys.Where(x => x.Length > 2).Union(subdomains.Values).Distinct(SubdomainComparer.Instance)];
                // More than ten hints fall back to the free-text input rather than a long select.
                if (Hints.Length > 10)
                    Hints = [];
            }
            if (contextAccessor.HttpContext?.Request.Method == HttpMethod.Post.Method)
                if (!string.IsNullOrEmpty(Subdomain))
                {
                    // Several matches leave a select to choose from; a single match becomes the
                    // code and Hints is emptied, so if Submit then fails to resolve it the text
                    // input is shown; no match also gives the text input.
                    Hints = [.. subdomains.GetKeys(Subdomain).Distinct(SubdomainComparer.Instance)];
                    if (Hints.Length == 1)
                    {
                        Subdomain = Hints[0];
                        Hints = [];
                    }
                }
        }
        /// <summary>
        /// Runs after OnInitialized on a POST. A code found as a key goes to its mapped value's
        /// launch page; a code equal to some value, ignoring case, is used as the host itself.
        /// </summary>
        void Submit()
        {
            if (!string.IsNullOrEmpty(Subdomain))
            {
                if (subdomains.TryGetValue(Subdomain, out var subdomain))
                {
                    navigationManager.NavigateTo($"https://{subdomain}.telbezo.app/start/launch", forceLoad: false);
                    return;
                }
                if (subdomains.Where(x => Subdomain.Equals(x.Value, StringComparison.OrdinalIgnoreCase)).Any())
                {
                    navigationManager.NavigateTo($"https://{Subdomain}.telbezo.app/start/launch", forceLoad: false);
                    return;
                }
            }
            // Reached for an empty or unresolved code; clearing it re-renders the form without the
            // rejected value.
            Subdomain = string.Empty;
        }
    }
}
