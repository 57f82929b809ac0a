/*
 * Subscribes to a display repository's end-of-changes event and on each one runs OnDisplayChanged,
 * which by default invokes an optional callback with the repository. Subclasses may override
 * OnDisplayChanged instead of passing a callback. Deactivate2 unsubscribes and clears both
 * references, and a second call does nothing.
 */
using System;

namespace Telbezo.Infrastructure.Navigation
{
    /// <summary>
    /// Base for repository observer.
    /// </summary>
    public class DisplayRepositoryObserver : IDeactivate2
    {
        private Action<IDisplayRepository> _action;

        /// <summary>
        /// Instanziieren.
        /// </summary>
        public DisplayRepositoryObserver(IDisplayRepository repository, Action<IDisplayRepository> action)
        {
            this.DisplayRepository = repository;
            this._action = action;
            // A null repository throws here, since the subscription dereferences it.
            this.DisplayRepository.OnEndDisplaysChanges += repository_OnEndDisplaysChanges;
        }

        /// <summary>
        /// Repository.
        /// </summary>
        protected IDisplayRepository DisplayRepository { get; private set; }

        /// <summary>
        /// Deaktivierung.
        /// </summary>
        public void Deactivate2()
        {
            if (this.DisplayRepository != null)
            {
                this.DisplayRepository.OnEndDisplaysChanges -= repository_OnEndDisplaysChanges;
                this.DisplayRepository = null;
                this._action = null;
            }
        }

        private void repository_OnEndDisplaysChanges(object sender, EventArgs e)
        {
            this.OnDisplayChanged();
        }

        /// <summary>
        /// Display hat sich geaendert.
        /// </summary>
        protected virtual void OnDisplayChanged()
        {
            // Null when no callback was given or after Deactivate2.
            if (this._action != null)
            {
                this._action(this.DisplayRepository);
            }
        }
    }
}
