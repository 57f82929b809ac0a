/*
 * Asks a signed-in user to re-enter their password once a fixed interval has passed since their
 * login or their last confirmed check, and logs them out if they do not. On first render it reads
 * the last check time from the distributed cache under a per-subject key and compares it with the
 * login time and the current time. It then either prompts, quietly moves the stored time forward,
 * or does nothing. ConfirmPassword shows EnterPasswordDialog and checks each entry with
 * CheckPasswordQuery, and EnterPasswordDialogData carries the name and attempt number in and the
 * typed password back out.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Infrastructure;

namespace Telbezo.Server.Components;

public class AskUserForAuthenticationComponent : ComponentBase
{
    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private IAuthenticationContext AuthenticationContext { get; set; } = null!;

    [Inject]
    private IDistributedCache Cache { get; set; } = null!;
    
    [Inject]
    private ICmdQryEngine CmdQryEngine { get; set; } = null!;

    [Inject]
    private ILogoutStrategy LogoutStrategy { get; set; } = null!;

    /// <summary>
    /// Hours after which the password must be confirmed again; half of this is the point at which
    /// the stored timestamp is refreshed without asking.
    /// </summary>
    private const int CheckIntervalHours = 10;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The check runs only on the first render, so later re-renders never prompt again.
        if (firstRender)
        {
            var principal = await AuthenticationContext.GetPrincipal();
            if (principal.Identity.IsAuthenticated)
            {
                var key = GetKey(principal);
                var bytes = Cache.Get(key);
                // With no cache entry the login time counts as the last check; otherwise the eight
                // cached bytes are turned back into a DateTime.
                var checkedAt = bytes != null ? DateTime.FromBinary(BitConverter.ToInt64(bytes, 0)) : principal.LoginAt;
                // A check recorded before the current login is ignored, so a fresh login restarts
                // the interval.
                if (checkedAt < principal.LoginAt)
                {
                    checkedAt = principal.LoginAt;
                }

                var timeSpan = TimeSpan.FromHours(CheckIntervalHours);
                if (DateTime.Now.Subtract(checkedAt) > timeSpan)
                {
                    var result = await ConfirmPassword();
                    if (result)
                    {
                        Cache.Set(key, BitConverter.GetBytes(DateTime.Now.Ticks));
                    }
                    else
                    {
                        // A cancelled dialog, an empty password or three wrong passwords ends the
                        // session here.
                        LogoutStrategy.Logout();
                    }
                }
                else if (DateTime.Now.Subtract(checkedAt) > timeSpan / 2)
                {
                    // Past half the interval but not the whole of it, the timestamp moves forward
                    // without a prompt. Example: login at 08:00 and a render at 13:30 stores
                    // 13:30, so a prompt is needed only after 23:30 instead of after 18:00.
                    Cache.Set(key, BitConverter.GetBytes(DateTime.Now.Ticks));
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as one entry passes CheckPasswordQuery. A cancel, a result without data
    /// or an empty password returns false at once, and a wrong password reopens the dialog with the
    /// next attempt number, from 1 up to 3.
    /// </summary>
    private async Task<bool> ConfirmPassword()
    {
        var principal = await AuthenticationContext.GetPrincipal();
        var c = 0;
        while (c < 3)
        {
            c++;
            var parameters = new DialogParameters()
                             {
                                 Title = "Identität bestätigen", PrimaryAction = "Ok", SecondaryAction = "Neu anmelden",
                                 TrapFocus = true, Modal = true, PreventScroll = true,
                             };
            var dialog = await DialogService.ShowDialogAsync<EnterPasswordDialog>(new EnterPasswordDialogData
                                                                                  {
                                                                                      Name = principal.Identity.Name,
                                                                                      Retry = c
                                                                                  }, parameters);
            var result = await dialog.Result;
            if (result.Cancelled)
            {
                return false;
            }

            if (result.Data is EnterPasswordDialogData data && !string.IsNullOrEmpty(data.Password))
            {
                var qry = new CheckPasswordQuery { Password = data.Password };
                if (await CmdQryEngine.QueryOneEx(qry))
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    private string GetKey(ITelbezoPrincipal principal)
    {
        return "auf" + principal.GetSubjectId().ToGuidString();
    }
}

public class EnterPasswordDialogData
{
    public string Name { get; set; }
    public int Retry { get; set; }
    public string Password { get; set; } = String.Empty;
}
