using Caliburn.Micro;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure
{
    /// <summary>
    /// Dient als "Wrapper" um beim Schließen eines ViewModels eine bestimmte Methode(z. B Benutzer abmelden), 
    /// ohne dass beim ViewModel selbst, 
    /// nach abmeldung auch der ganz normale Deactivate-Mechanimus angeworfen wird
    /// </summary>
    public class ExecuteOnDeactivateWrapper : IDeactivate
    {
        private Action<bool> _action;

        public ExecuteOnDeactivateWrapper(Action<bool> action)
        {
            _action = action;
        }

        public event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
        public event AsyncEventHandler<DeactivationEventArgs> Deactivated;

        /// <summary>
        /// The action runs at most once: it is cleared after the first call, so later deactivations
        /// only raise the events.
        /// </summary>
        public async Task DeactivateAsync(bool close, CancellationToken cancellationToken = default)
        {
            // AttemptingDeactivation is raised before the action runs, and Deactivated is awaited
            // after it, with the close flag passed through.
            this.AttemptingDeactivation?.Invoke(this, new DeactivationEventArgs());
            if (_action != null)
            {
                _action.Invoke(close);
                _action = null;
            }
            if (Deactivated != null)
            {
                await Deactivated(this, new DeactivationEventArgs { WasClosed = close });
            }
        }
    }
}
