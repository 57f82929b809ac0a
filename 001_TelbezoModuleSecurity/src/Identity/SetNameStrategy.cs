/*
 * Checks that the name carried by the signed-in identity matches the name stored for the subject,
 * and shuts the application down if it does not. A mismatch counts only when a stored name exists
 * and differs ignoring case. The user is then asked to confirm the identity's name. On Yes, if
 * that name fits Name12Pattern, its two groups are written into the subject's Name data object and
 * committed. Otherwise the application shuts down.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Data.UnitOfWork;
using System.Security.Principal;
using Telbezo.Common.Session;
using System.Windows;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Common;
using Telbezo.Data.Org;
using Telbezo.Data.InformationProvider;
using Name = Telbezo.Data.Adm.Name;

namespace Telbezo.Module.Security.Identity;

/// <summary>
/// Prüft und setzt ggf. den Namen.
/// </summary>
public class SetNameStrategy
{
    private readonly IAuthenticationContext _authenticationContext;
    private readonly IDialogManager _dialogManager;
    private readonly IInformationProvider<string, Uid>? _subjectNameProvider;
    /// <summary>
    /// Value is read only inside the Yes branch, so the unit of work manager is created only when a
    /// name is actually written.
    /// </summary>
    private readonly Lazy<IUnitOfWorkManager> _uoWManager;

    /// <summary>
    /// Setzt den Namen, wenn erlaubt und nötig.
    /// </summary>
    /// <param name="authenticationContext">Angemeldeter Benutzer.</param>
    /// <param name="dialogManager">Dialog-Manager.</param>
    /// <param name="informationProviderFactory">InformationProvider-Factory.</param>
    /// <param name="uoWManager">UnitOrWork-Manager. <br/>
    /// ACHTUNG: uoWManager erst spät beziehen, wenn DataTenat/Uid vorhanden sind!
    /// </param>
    public SetNameStrategy(IAuthenticationContext authenticationContext, IDialogManager dialogManager, IInformationProviderFactory informationProviderFactory, Lazy<IUnitOfWorkManager> uoWManager)
    {
        _authenticationContext = authenticationContext;
        _dialogManager = dialogManager;
        // A null factory leaves the provider null.
        _subjectNameProvider = informationProviderFactory?.OfName();
        _uoWManager = uoWManager;
    }

    /// <summary>
    /// Prüft und setzt ggf. den Namen.
    /// </summary>
    public async Task CheckAsync()
    {
        if (_authenticationContext == null)
        {
            return;
        }
        ITelbezoPrincipal? principal = await _authenticationContext.GetPrincipal();
        if (principal?.Identity == null)
        {
            return;
        }
        // Set once a mismatch is found and cleared only after a successful commit, so answering No
        // or a name that fails the pattern both end in shutdown.
        bool exit = false;
        var subjectId = principal.GetSubjectId();
        var nameFromIdentity = principal.Identity.Name;
        var nameFromDataObject = await _subjectNameProvider.GetAsync(subjectId);
        // Example: identity "abc" and stored "ABC" are equal here, so no dialog appears; an empty
        // or null stored name skips the check entirely.
        if (!string.IsNullOrEmpty(nameFromDataObject) && !string.Equals(nameFromIdentity, nameFromDataObject, StringComparison.InvariantCultureIgnoreCase))
        {
            this.Log().Info($"SetNameStrategy");
            exit = true;
            var answer = await _dialogManager.ShowMessageAsync($"Ist Ihr Name '{nameFromIdentity}'?", DialogResults.YesNo);
            if (answer == DialogResult.Yes)
            {
                // A name that does not match the pattern leaves exit true and leads to shutdown.
                var match = Name.Name12Pattern.Match(nameFromIdentity);
                if (match.Success)
                {
                    var uow = _uoWManager.Value.GetUoW();
                    var nameDo = await uow.DoE.GetDataObjectRepository<Name>().GetDataObject(subjectId);
                    nameDo.Name1 = match.Groups[Name.Name1PatternGroup].Value;
                    nameDo.Name2 = match.Groups[Name.Name2PatternGroup].Value;
                    // If the commit throws, the exception leaves CheckAsync before the exit check,
                    // so no shutdown happens on that path.
                    await uow.DoE.CommitAsync();
                    exit = false;
                    this.Log().Info($"SetNameStrategy: Change Name");
                }
            }
        }
        if (exit)
        {
            this.Log().Warn($"SetNameStrategy: Shutdown");
            // Invoke runs Shutdown on the application's dispatcher thread, whatever thread the
            // preceding awaits resumed on.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Application.Current.Shutdown();
            });
        }
    }

}
