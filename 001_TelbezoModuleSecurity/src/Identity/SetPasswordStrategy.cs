using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Security.Identity;

/// <summary>
/// Prüft und setzt den Benutzernamen.
/// </summary>
public class SetPasswordStrategy
{
    private readonly IAuthenticationContext _authenticationContext;
    private readonly IDialogManager _dialogManager;
    private readonly Func<SetPasswordViewModel> _viewModelFactory;

    /// <summary>
    /// Creates a new <see cref="SetPasswordStrategy"/> instance.
    /// </summary>
    /// <param name="authenticationContext">Angemeldete Person.</param>
    /// <param name="dialogManager">Dialog-Manger.</param>
    /// <param name="viewModelFactory">Factory für ViewModel.</param>
    public SetPasswordStrategy(IAuthenticationContext authenticationContext, IDialogManager dialogManager, Func<SetPasswordViewModel> viewModelFactory)
    {
        _authenticationContext = authenticationContext;
        _dialogManager = dialogManager;
        _viewModelFactory = viewModelFactory;
    }

    /// <summary>
    /// Prüft und setzt ggf. den Benutzernamen.
    /// </summary>
    public async Task CheckAsync()
    {
        var principal = await _authenticationContext.GetPrincipal();
        // A missing principal or feature list is treated as having nothing to do.
        if (principal?.Features == null)
        {
            return;
        }
        // The check is case-sensitive and matches only the exact text "setpassword".
        if (principal.Features.Contains("setpassword"))
        {
            var frame = _viewModelFactory();
            // An empty result list means the dialog shows no standard buttons, so it is closed by
            // the view model.
            await _dialogManager.ShowDialogAsync(frame, Array.Empty<DialogResult>(), "Kennwort setzen");
        }
    }

}
