/*
 * Drives a dialog in which the signed-in user sets a password and may change the username. The
 * constructor starts Init, which loads the subject's Identification and enables editing only when
 * its Identity is non-empty. Init then queries the current "username" claim. SetPassword reads and
 * clears the two password boxes of the view, validates the input and sends SetPasswordCommand. It
 * sends SetUsernameCommand only when the username was edited, then closes the dialog. While the
 * commands run, saving and cancelling are disabled; a failure enables both again and rethrows.
 */
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Data.Org;
using Telbezo.Data.Read;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Security.Identity;

/// <summary>
/// Setzt das Kennwort.
/// </summary>
public class SetPasswordViewModel : ScreenTD
{
    private readonly IUnitOfWorkManager _uowMgr;
    private readonly ICmdQryEngine _cmdQueryEngine;
	private readonly IAuthenticationContext _authenticationContext;

    /// <summary>
    /// Username as loaded by Init; SetPassword compares against it to decide whether
    /// SetUsernameCommand is needed.
    /// </summary>
    private string? _oldUserName;
    /// <summary>
    /// Starts true so the dialog can be closed even before loading finishes.
    /// </summary>
    private bool _canCancel = true;

    /// <summary>
    /// Creates a new <see cref="SetPasswordViewModel"/> instance.
    /// </summary>
    /// <param name="cmdQueryEngine">Command/Query-Engine.</param>
    /// <param name="uowManager">UnitOfWork-Manager.</param>
    /// <param name="authenticationContext">Angemeldeter Benutzer.</param>
    public SetPasswordViewModel(ICmdQryEngine cmdQueryEngine, IUnitOfWorkManager uowManager, IAuthenticationContext authenticationContext)
    {
        this._uowMgr = uowManager;
        this._cmdQueryEngine = cmdQueryEngine;
		this._authenticationContext = authenticationContext;
		// Init keeps running after the constructor returns; until it completes, Identity and
		// Username stay null and CanSetPassword stays false.
		this.Init();
    }

    private string? _identity;
    /// <summary>
    /// Identity.
    /// </summary>
    public string? Identity
    {
        get => _identity;
        // Set only by Init and used as the target of both commands.
        private set => SetProperty(ref _identity, value);
    }

    private string? _username;
    /// <summary>
    /// Username.
    /// </summary>
	public string? Username
    {
        get => _username;
        set => SetProperty(ref _username, value);
    }

    private string? _info;
    /// <summary>
    /// Hinweis.
    /// </summary>
	public string? Info
    {
        get => _info;
        private set => SetProperty(ref _info, value);
    }

    /// <summary>
    /// Stays false when no Identification is found or its Identity is empty.
    /// </summary>
    private bool _canSetPassword;
    /// <summary>
    /// Dürfen Werte gesetzt werden?
    /// </summary>
    public bool CanSetPassword
    {
        get => _canSetPassword;
        private set => SetProperty(ref _canSetPassword, value);
    }

    /// <summary>
    /// Darf abgebrochen werden?
    /// </summary>
    public bool CanCancel
    {
        get => _canCancel;
        private set => SetProperty(ref _canCancel, value);
    }

    private async Task Init()
    {
        // Marks the view busy until loading ends, including when an await throws.
        using (this.StatusWatch.SetBusy("init"))
        {
            ITelbezoPrincipal? principal = await this._authenticationContext.GetPrincipal();
            Identification? identification = await this._uowMgr.DoA.GetDataObjectRepository<Identification>().GetDataObject(principal.GetSubjectId());
            if (identification != null)
            {
                this.Identity = identification?.Identity ?? string.Empty;
                this.CanSetPassword = !string.IsNullOrEmpty(this.Identity);
                if (this.CanSetPassword)
                {
                    // Example: a stored claim "abc" becomes both _oldUserName and Username, so
                    // saving without editing sends no SetUsernameCommand.
                    var username = await this._cmdQueryEngine.QueryOneEx(new GetClaimQuery(identification?.Identity, "username"));
                    this._oldUserName = username;
                    this.Username = this._oldUserName;
                }
            }
        }
    }

    /// <summary>
    /// Setzt das Kennwort.
    /// </summary>
    public async Task SetPassword()
    {
        // Clears a message left over from an earlier attempt.
        Info = null;
        if (string.IsNullOrEmpty(Username))
        {
            Info = "Ein Benutzername muss angegeben werden!";
            return;
        }
        // Passwords are read from the view's password boxes, not from bound properties.
        var view = (SetPasswordView)this.GetView(null);
        string? pwd1 = view.pwd1.SecurePassword.ConvertToUnsecureString()?.Trim();
        string? pwd2 = view.pwd2.SecurePassword.ConvertToUnsecureString();
        // Both boxes are emptied before validation, so every attempt, including a rejected one,
        // requires entering them again.
        view.pwd1.Password = null;
        view.pwd2.Password = null;
        if (string.IsNullOrEmpty(pwd1))
        {
            Info = "Es muss ein Kennwort angegeben werden!";
            return;
        }
        // Only the first entry is trimmed, so entries differing only by surrounding whitespace are
        // reported as not matching.
        if (pwd1 != pwd2)
        {
            Info = "Kennwort und Bestätigung stimmen nicht überein!";
            return;
        }
        this.CanSetPassword = false;
        CanCancel = false;

        try
        {
            await this._cmdQueryEngine.ExecuteAsync(new SetPasswordCommand(this.Identity, pwd1));
            // If the password command succeeds and the username command throws, the password stays
            // set while the flags are restored.
            if (this._oldUserName != Username)
            {
                await this._cmdQueryEngine.ExecuteAsync(new SetUsernameCommand(this.Identity, Username));
            }
        }
        catch
        {
            this.CanSetPassword = true;
            CanCancel = true;
            throw;
        }
        // Reached only after all commands succeeded.
        DialogHostViewModel.GetCurrent(this).TryClose(DialogResult.OK);
    }

    /// <summary>
    /// Bricht ab und schließt den Dialog.
    /// </summary>
    public void Cancel()
    {
        // Closes with the same result as a successful save; SetPasswordStrategy does not read the
        // dialog result.
        DialogHostViewModel.GetCurrent(this).TryClose(DialogResult.OK);
    }

}
