/*
 * Dialog for entering a device login code. The constructor starts Init, which reads the
 * principal's endpoint, lowercases it, rewrites two host prefixes to "www" and exposes the result
 * as Url. Each change to Code is trimmed. When the code has a valid shape it is sent through
 * LoginWithDeviceCodeFlowStategy under the busy indicator. On success a confirmation message
 * appears and the dialog closes one second later.
 */
using Caliburn.Micro;
using System;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Login
{
    public class LoginWithDeviceFlowViewModel : Screen, IHideDialogTitle
    {
        private string? _endpoint;
        private readonly LoginWithDeviceCodeFlowStategy _lwdc;
        private readonly IIsBusyController _isBusyController;
        private readonly IAuthenticationContext _authenticationContext;

        public LoginWithDeviceFlowViewModel(LoginWithDeviceCodeFlowStategy lwdc, IAuthenticationContext authenticationContext, IIsBusyController isBusyController)
        {
            _lwdc = lwdc;
            _isBusyController = isBusyController;
            _authenticationContext = authenticationContext;
            Init();
        }

        private async Task Init()
        {
            // A null anywhere in the chain gives an empty endpoint, so the Replace calls below
            // never receive null.
            _endpoint = (await  _authenticationContext?.GetPrincipal())?.Endpoint?.ToLower() ?? string.Empty;
            _endpoint = _endpoint.Replace("canarya", "www");
            _endpoint = _endpoint.Replace("canaryb", "www");
            NotifyOfPropertyChange(nameof(Url));
            Message = string.Empty;
        }

        public string Url => _endpoint ?? "";

        private string _code;
        public string Code
        {
            get { return _code; }
            set
            {
                // Set returns true only when the trimmed value differs, so retyping the same code
                // or adding spaces does not send it again.
                if (Set(ref _code, value?.Trim() ?? string.Empty))
                    OnCodeChanged();
            }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set { Set(ref _message, value); }
        }


        public void Close(object dialogResult)
        {
            var host = DialogHostViewModel.GetCurrent(this);
            host?.TryClose();
        }

        public void Cancel()
        {
            Close(null);
        }

        private async Task OnCodeChanged()
        {
            var success = false;
            // Uses the same shape check as the strategy. For example, "123456" and "#A1B" qualify,
            // while "12345" is ignored, so a partly typed code is not sent.
            if (!string.IsNullOrEmpty(_code) && (_code.Length == 6 || _code.Length == 4 && _code.StartsWith('#')))
            {
                using (_isBusyController.Start())
                {
                    await Task.Delay(100);
                    success = await _lwdc.Login(_code);
                    if (success) Message = "Der Code wurde gesendet.";
                }
            }

            if (success)
            {
                // The one-second pause keeps the confirmation message visible before the dialog
                // closes.
                await Task.Delay(1000);
                Close(null);
            }
        }
    }
}
