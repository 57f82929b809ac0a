/*
 * Screen holding a message box's text. Start sets Message, which raises a change notification, and
 * returns the same instance so it chains onto construction.
 */
using Caliburn.Micro;

namespace Telbezo.Infrastructure.Dialog
{
    public class MessageBoxViewModel : Screen
    {

        private string _message;

        public string Message
        {
            get => _message;
            private set
            {
                _message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        public MessageBoxViewModel Start(string message)
        {
            Message = message;
            return this;
        }
    }
}
