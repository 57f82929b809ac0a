/*
 * Maps device-flow return URLs to a stub authorization request so the device-flow pages count as
 * valid return targets. Both validation and parsing go through the same two static patterns, and
 * null input is treated as an empty string.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IdentityServer4.Models;
using IdentityServer4.Services;

namespace Telbezo.Identity.IdSrv.Config;

public class DeviceFlowReturnUrlParser : IReturnUrlParser
{
    /// <summary>
    /// Prefix match only: zero or more "/word" segments, then "/device". Nothing after it is
    /// checked, so "/account/device?code=x" matches.
    /// </summary>
    private static Regex DeviceFlowUrlPattern = new Regex(@"^(\/\w+)*\/device\\?", RegexOptions.IgnoreCase);
    private static Regex LocalDeviceFlowUrlPattern = new Regex(@"^(\/\w+)*\/ldf\\?", RegexOptions.IgnoreCase);

    public bool IsValidReturnUrl(string returnUrl)
    {
        return IsDeviceFlowReturnUrl(returnUrl) || IsLocalDeviceFlowReturnUrl(returnUrl);
    }

    public Task<AuthorizationRequest> ParseAsync(string returnUrl)
    {
        AuthorizationRequest authorizationRequest = null;
        if (IsDeviceFlowReturnUrl(returnUrl))
        {
            authorizationRequest = new AuthorizationRequest
            {
                Client = new Client
                {
                    ClientId = "td13device"
                }
            };
        }

        // This check runs second and overwrites the first result. A URL such as "/device/ldf"
        // matches both patterns and ends up with client "ldf".
        if (IsLocalDeviceFlowReturnUrl(returnUrl))
        {
            authorizationRequest = new AuthorizationRequest
            {
                Client = new Client
                {
                    ClientId = "ldf"
                }
            };
        }

        // When neither pattern matches, the task's result is null.
        return Task.FromResult(authorizationRequest);
    }

    private bool IsDeviceFlowReturnUrl(string returnUrl)
    {
        // A null URL becomes an empty string, which fails the match instead of throwing.
        return DeviceFlowUrlPattern.IsMatch(returnUrl ?? String.Empty);
    }

    private bool IsLocalDeviceFlowReturnUrl(string returnUrl)
    {
        return LocalDeviceFlowUrlPattern.IsMatch(returnUrl ?? String.Empty);
    }
}
