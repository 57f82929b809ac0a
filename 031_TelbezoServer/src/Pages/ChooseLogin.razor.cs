/*
 * Renders an anonymous entry page that offers two ways to sign in, an optional warning, and a
 * small readout of the client's operating system and browser family. OnInitialized runs first. It
 * reads client details from the current HTTP request and the warning from the page's query string
 * into the three public properties. BuildRenderTree then writes those properties into fixed
 * markup. The two buttons carry no Blazor handlers; an inline script wires them to plain browser
 * navigation, so they work from the static markup alone.
 */
using System;
using System.Web;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Users;
using Telbezo.Server.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Telbezo.Common;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Server.Pages;

/// <summary>
/// Anonymous access lets users reach this page before they have signed in.
/// </summary>
[AllowAnonymous]
[Route("/ChooseLogin")]
public class ChooseLogin : ComponentBase
{

    [Inject]
    IHttpContextAccessor httpContextAccessor { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }
    public string OS { get; set; }
    public string UAFamily { get; set; }
    public string Warning { get; set; }

    protected override void OnInitialized()
    {
        // Client details come from the incoming HTTP request itself, not from component
        // parameters.
        var request = httpContextAccessor.HttpContext.Request;

        var clientinfo = request.GetClientInfo();
        
        // The null-conditional reads keep a missing client info from throwing; in that case both
        // parts concatenate as empty and OS becomes a single space. Example: OS "Android" with
        // OS_Major "7" gives "Android 7".
        OS = clientinfo?.OS + " " + clientinfo?.OS_Major; 
        UAFamily = clientinfo?.UserAgentFamily; 

        // Starts empty so the warning paragraph is left out unless the query supplies a value.
        Warning = string.Empty;

        if (!string.IsNullOrEmpty(NavigationManager.Uri))
        {
            Uri uri = new Uri(NavigationManager.Uri);
            if (!string.IsNullOrEmpty(uri.Query))
            {
                // ParseQuery skips the leading question mark and only the warning key is read; if
                // the key repeats, the values arrive joined by commas when StringValues converts
                // to string.
                Dictionary<string, StringValues> q = QueryHelpers.ParseQuery(uri.Query);
                if (q.TryGetValue("warning", out StringValues v))
                {
                    // The value is HTML-decoded here, and AddContent later renders it as text
                    // rather than markup. For example, "a &amp; b" shows as "a & b".
                    Warning = HttpUtility.HtmlDecode(v);
                }
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per call site so the renderer can diff frames; the
        // conditional paragraph keeps its own numbers 7 and 8 whether or not it is emitted.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "bg-gray-200 fixed inset-0");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "m-20 p-10 max-w-sm mx-auto bg-white rounded-lg shadow-sm ");
        builder.AddMarkupContent(4, "<div class=\"text-4xl text-gray-600 mb-8\">telbezo.mobil</div>\r\n        ");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "flex flex-col place-items-center");
        if (!string.IsNullOrEmpty(Warning))
        {
            builder.OpenElement(7, "p");
            builder.AddContent(8, Warning);
            builder.CloseElement();
        }
        // The ids login and loginLdf are what the script at the end attaches its click handlers
        // to.
        builder.AddMarkupContent(9,
            "<button id=\"login\" class=\"inline-flex items-center text-4xl px-6 py-3 border border-transparent leading-6 font-medium rounded-md text-white bg-blue-600 hover:bg-blue-500 focus:outline-hidden focus:border-blue-700 focus:shadow-outline-blue active:bg-blue-700 transition ease-in-out duration-150 w-48 h-24 m-5\">\r\n" +
            "                Login\r\n" +
            "            </button>\r\n\r\n\r\n            ");
        builder.AddMarkupContent(10,
            "<div class=\"flex flex-col place-items-center\"><button id=\"loginLdf\" class=\"inline-flex items-center px-6 py-3 border border-transparent leading-6 text-base rounded-md text-gray-300 bg-gray-600 hover:bg-gray-500 focus:outline-hidden focus:border-gray-700 focus:shadow-outline-gray active:bg-gray-700 transition ease-in-out duration-150 w-48 m-5\">\r\n" +
            "                    Login mit Code\r\n" +
            "                </button></div>");
        builder.CloseElement();

        builder.AddMarkupContent(11, "\r\n\r\n\r\n        ");
        builder.AddMarkupContent(12,
            "<div class=\"mt-20 text-center text-gray-400\"><a href=\"https://get.teamviewer.com/examplesupport\" class=\"hover:underline\" target=\"_blank\">\r\n" +
            "                Fernwartung jetzt starten\r\n" +
            "            </a></div>\r\n\r\n        ");

        // The OS and browser family strings computed in OnInitialized appear as small
        // right-aligned lines at the bottom of the card.
        builder.OpenElement(13, "p");
        builder.AddAttribute(14, "class", "text-gray-400 text-xs text-right mt-10");
        builder.AddContent(15, OS);
        builder.CloseElement();
        builder.AddMarkupContent(16, "\r\n        ");
        builder.OpenElement(17, "p");
        builder.AddAttribute(18, "class", "text-gray-400 text-xs text-right");
        builder.AddContent(19, UAFamily);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(20, "\r\n\r\n");
        // Handlers are attached after DOMContentLoaded so both button ids exist. Each click sets a
        // relative location, Login or LoginLdf, which resolves against the current page address.
        builder.AddMarkupContent(21,
            "<script>\r\n" +
            "    document.addEventListener(\"DOMContentLoaded\", function (event) {\r\n" +
            "\r\n" +
            "        document.getElementById(\"login\").onclick = () => {\r\n" +
            "            window.location.href=\"Login\"\r\n" +
            "        }\r\n" +
            "        document.getElementById(\"loginLdf\").onclick = () => {\r\n" +
            "            window.location.href=\"LoginLdf\"\r\n" +
            "        }\r\n" +
            "    });\r\n" +
            "\r\n" +
            "</script>");
    }
}
