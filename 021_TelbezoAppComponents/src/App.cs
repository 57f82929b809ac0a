/*
 * Renders the full HTML document shell for the Blazor app. The head holds the base path, the
 * stylesheets, the icons and meta tags that depend on the client. The body holds a hidden
 * reconnect dialog, the Routes component, an error banner and the scripts. The request's
 * User-Agent is read through the injected HTTP context accessor and parsed by GetClientInfo, and
 * an iOS result switches in a larger block of Apple web-app tags and touch icons. Page-specific
 * head content goes in through HeadOutlet, and all routing and page content is left to Routes.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;

namespace Telbezo.AppComponents
{
    public class App : ComponentBase
    {
        /// <summary>
        /// HttpContext is read during BuildRenderTree, so rendering this component depends on an
        /// active HTTP request.
        /// </summary>
        [Inject]
        private IHttpContextAccessor contextAccessor { get; set; }

        /// <summary>
        /// Sequence numbers are fixed per call site and never reused, because the renderer's diff
        /// matches old and new frames by them. Keep them unique when adding elements.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<!DOCTYPE html>\n");
            builder.OpenElement(1, "html");
            builder.AddAttribute(2, "lang", "de");
            builder.OpenElement(3, "head");
            // The base href of /app/ makes every relative URL here resolve under /app/. That
            // covers telbezo.svg, manifest.json and the icons/ paths, and also relative links
            // rendered by components such as PageHeader.
            builder.AddMarkupContent(4, """
                <meta charset="utf-8">
                <meta http-equiv="Content-Language" content="de">
                <meta name="color-scheme" content="light only">

                <title>telbezo.WebApp</title>
                <base href="/app/" />

                """);
            builder.OpenElement(5, "link");
            builder.AddAttribute(6, "rel", "stylesheet");
            // Assets maps the logical asset path to the URL the static asset pipeline serves,
            // which may carry a fingerprint, instead of a hard-coded path.
            builder.AddAttribute(7, "href", Assets["css/site.css"]);
            builder.CloseElement();
            builder.OpenElement(8, "link");
            builder.AddAttribute(9, "rel", "stylesheet");
            builder.AddAttribute(10, "href", Assets["Telbezo.Server.styles.css"]);
            builder.CloseElement();

            // GetClientInfo returns null without a User-Agent header; such a request gets the
            // generic tags below.
            var clientInfo = contextAccessor.HttpContext.Request.GetClientInfo();

            builder.AddMarkupContent(11, """

                <link rel="shortcut icon" type="image/svg+xml" href="telbezo.svg">
                """);

            // The OS family is compared ignoring case, so a parsed family of iOS matches. Android,
            // desktop systems and a null client all take the else branch.
            if(string.Equals("ios", clientInfo?.OS, StringComparison.OrdinalIgnoreCase))
            {
                // Apple web-app meta tags, a status bar colour, the viewport and touch icons in
                // three sizes. The manifest link appears in both branches.
                builder.AddMarkupContent(12, """
                    <link rel="manifest" href="manifest.json">
                    <meta name="apple-mobile-web-app-capable" content="yes">
                    <meta name="application-name" content="telbezo">
                    <meta name="apple-mobile-web-app-title" content="telbezo">
                    <meta name="theme-color" content="#03173d">
                    <meta name="msapplication-navbutton-color" content="#03173d">
                    <meta name="apple-mobile-web-app-status-bar-style" content="black-translucent">
                    <meta name="msapplication-starturl" content="/">
                    <meta name="viewport" content="width=device-width, initial-scale=1">
                    <link rel="icon" sizes="512x512" href="icons/icon-512x512.png">
                    <link rel="icon" sizes="192x192" href="icons/icon-192x192.png">
                    <link rel="icon" sizes="144x144" href="icons/icon-144x144.png">
                    <link rel="apple-touch-icon" sizes="512x512" href="icons/icon-512x512.png" />
                    <link rel="apple-touch-icon" sizes="192x192" href="icons/icon-192x192.png" />
                    <link rel="apple-touch-icon" sizes="144x144" href="icons/icon-144x144.png" />
                    """);
            }
            else
            {
                // The generic branch has only the mobile web-app flag, the viewport and the
                // manifest link. Its sequence number differs from the iOS branch, so the diff
                // treats the two blocks as separate frames.
                builder.AddMarkupContent(13, """
                    <meta name="mobile-web-app-capable" content="yes">
                    <meta name="viewport" content="width=device-width, initial-scale=1.0">
                    <link href="manifest.json" rel="manifest">
                    """);
            }

            // HeadOutlet must sit inside head, because it renders the HeadContent and PageTitle
            // output of the active page there.
            builder.OpenComponent<HeadOutlet>(14);
            builder.CloseComponent();
            // Closes head. Open and Close calls must stay balanced.
            builder.CloseElement();

            builder.AddMarkupContent(15, "\n");
            builder.OpenElement(16, "body");
            // Blazor's reconnection UI finds the element with id components-reconnect-modal and
            // toggles its components-reconnect-* classes while the circuit drops and reconnects.
            // The markup starts hidden. Its reload button calls window.jsfunction.reloadPage,
            // which has to exist on the page.
            builder.AddMarkupContent(17, """
                <div id="components-reconnect-modal" class="components-reconnect-hide">
                    <div class="show failed rejected">
                        <div class="fixed z-10 inset-0 overflow-y-auto">
                            <div class="flex justify-center min-h-screen pt-4 px-4 pb-20 text-center sm:block sm:p-0">
                                <div class="fixed inset-0 transition-opacity" aria-hidden="true">
                                    <div class="absolute inset-0 bg-gray-500 opacity-75"></div>
                                </div>

                                <span class="hidden sm:inline-block sm:align-middle sm:h-screen" aria-hidden="true">&#8203;</span>

                                <div class="inline-block align-bottom bg-white rounded-lg px-4 pt-5 pb-4 text-left overflow-hidden shadow-xl transform transition-all sm:my-8 sm:align-middle sm:max-w-lg sm:w-full sm:p-6" role="dialog" aria-modal="true" aria-labelledby="modal-headline">
                                    <div class="sm:flex sm:items-start">
                                        <div class="mx-auto shrink-0 flex justify-center items-center h-16 w-16 rounded-full bg-gray-100 sm:mx-0">
                                            <svg class="h-12 w-12 text-gray-600" xmlns="http://www.w3.org/2000/svg" fill="none" viewBox="0 0 24 24" stroke="currentColor" aria-hidden="true">
                                                <path stroke-linecap="round" stroke-linejoin="round" stroke-width="2" d="M12 9v2m0 4h.01m-6.938 4h13.856c1.54 0 2.502-1.667 1.732-3L13.732 4c-.77-1.333-2.694-1.333-3.464 0L3.34 16c-.77 1.333.192 3 1.732 3z"></path>
                                            </svg>
                                        </div>
                                        <div class="mt-3 text-center sm:mt-0 sm:ml-4 sm:text-left">
                                            <h3 class="text-lg leading-6 font-medium text-gray-900" id="modal-headline">
                                                Verbindung
                                            </h3>
                                            <div class="mt-2">
                                                <p class="text-sm text-gray-800">
                                                    Die Verbindung wurde leider unterbrochen. Es wird versucht, die Verbindung wieder aufzubauen...
                                                </p>
                                            </div>
                                        </div>
                                    </div>
                                    <div class="mt-5 sm:mt-4 sm:flex sm:flex-row-reverse">
                                        <button type="button" onclick="window.jsfunction.reloadPage()" class="w-full inline-flex justify-center rounded-md border border-transparent shadow-xs px-4 py-2 bg-gray-700 text-base font-medium text-white hover:bg-gray-700 focus:outline-hidden focus:ring-2 focus:ring-offset-2 focus:ring-gray-500 sm:ml-3 sm:w-auto sm:text-sm">
                                            Neu laden
                                        </button>
                                    </div>
                                </div>
                            </div>
                        </div>
                    </div>
                </div>

                """);

            // Routing and authorization live in Routes, rendered inside body after the reconnect
            // dialog.
            builder.OpenComponent<Routes>(18);
            builder.CloseComponent();

            // Blazor reveals blazor-error-ui after an unhandled error. Deferred scripts run after
            // parsing in document order: blazor.web.js, then htmx, then the htmx bridge. app.js
            // has no defer, so it runs as soon as it is parsed, before them.
            builder.AddMarkupContent(19, """


                <div id="blazor-error-ui">
                    <environment include="Staging,Production">
                        An error has occurred. This application may no longer respond until reloaded.
                    </environment>
                    <environment include="Development">
                        An unhandled exception has occurred. See browser dev tools for details.
                    </environment>
                    <a href="" class="reload">Reload</a>
                    <a class="dismiss">🗙</a>
                </div>

                <script defer src="_framework/blazor.web.js"></script>
                <script defer src="lib/htmx.min.js"></script>
                <script defer src="js/htmx-blazor.js"></script>
                <script src="app.js"></script>
                """);
            // Closes body, then html.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
