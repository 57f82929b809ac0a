/*
 * Rewrites a NavigationManager's base URI to use https by swapping a leading http scheme, and
 * leaves other URIs unchanged.
 */
using System;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.StaticAssets;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authentication.Cookies;

namespace Telbezo.Medi
{
    public static class NavigationManagerExtensions
    {
        public static string GetHttpsBaseUri(this NavigationManager navigationManager)
        {
            // A null receiver yields an empty string rather than throwing.
            if (navigationManager is null)
            {
                return string.Empty;
            }

            if (navigationManager.BaseUri.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
            {
                    const string httpsProtocol = "https"; // Replace "http" with "https"
                    return httpsProtocol + navigationManager.BaseUri[4..];
                }

                return navigationManager.BaseUri;
            }

        }
    }
