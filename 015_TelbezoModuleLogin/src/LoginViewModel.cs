/*
 * Login screen that shows the identity address from the local settings and hosts a web-view login
 * view model in VM. ChangeIdentityAddress asks for a new address in a dialog, normalises it
 * through Uri and saves it. It then disposes the hosted view model and creates a new one.
 */
using Caliburn.Micro;
using System;
using System.Threading.Tasks;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;


namespace Telbezo.Module.Login;


public class LoginViewModel : Screen
{
    private readonly IDialogManager _dialogManager;
    private readonly Func<LoginWithWebViewViewModel> _LoginWithWebViewVMFactory;
    private string _identityAddress;
    private object _vm;

    public LoginViewModel(IDialogManager dialogManager, Func<LoginWithWebViewViewModel> LoginWithWebViewVMFactory)
    {
        _dialogManager = dialogManager;
        _LoginWithWebViewVMFactory = LoginWithWebViewVMFactory;
        var provider = new LocalSettingsProvider<LoginSettings>(LoginSettings.Id);
        var settings = provider.GetSettings();
        // The settings may be null, in which case IdentityAddress stays null.
        IdentityAddress = settings?.IdentityAddress;
        VM = _LoginWithWebViewVMFactory();
    }


    public object VM
    {
        get { return _vm; }
        private set
        {
            _vm = value;
            NotifyOfPropertyChange(()=>VM);
        }
    }

    public string IdentityAddress
    {
        get { return _identityAddress; }
        private set { this.SetProperty(ref _identityAddress, value, () => IdentityAddress); }
    }


    public async Task ChangeIdentityAddress()
    {
        var vm = new EnterIdentityAddressViewModel();
        var result = await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel);
        if (result == DialogResult.Ok)
        {
            string? address = null;
            try
            {
                address = new Uri(vm.Address!).ToString();
            }
            catch { }

            if (!string.IsNullOrEmpty(address))
            {
                IdentityAddress = address;
                var provider = new LocalSettingsProvider<LoginSettings>(LoginSettings.Id);
                provider.SetSettings(s => s.IdentityAddress, address);
            }
        }

        (VM as IDisposable)?.Dispose();
        // Setting VM to null raises a change notification before the new model is assigned. The
        // hosted model is replaced even when the dialog was cancelled or the address was rejected.
        VM = null;
        await Task.Delay(50);
        var provider2 = new LocalSettingsProvider<LoginSettings>(LoginSettings.Id);
        provider2.GetSettings();
        VM = _LoginWithWebViewVMFactory();
    }
}
