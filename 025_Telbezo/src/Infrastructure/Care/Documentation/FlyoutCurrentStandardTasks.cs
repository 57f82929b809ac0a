/*
 * Holds a standard-task id as the screen's current value while the flyout is visible, and follows
 * a lazily created source of the current standard task. Showing the flyout links it to that
 * source: it copies the current value, registers the action command under a private key, and
 * listens for gestures and current-value changes. Hiding clears the value, undoes the command and
 * gesture links, and keeps the change listener. A gesture runs the action with the current id.
 * GetStandardTask queries the full record for that id. Dispose removes the remaining
 * subscriptions.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Common.UI;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.Standards;
using Telbezo.Utils;

namespace Telbezo.Infrastructure.Care.Documentation
{
    public class FlyoutCurrentStandardTasks
        : ScreenOfCurrent<Uid>
        , IDisposable
    {
        private readonly System.Lazy<ICurrent<Uid>> _currentStandardTask;
        /// <summary>
        /// Identifies this instance to the source when the action command is registered and later
        /// removed.
        /// </summary>
        private readonly Guid _me = GuidHelper.New();

        private readonly ICmdQryEngine _queryEngine;
        private bool _isVisible;
        private bool _isListeningToCurrentChanged;
        private bool _isListeningToGesture;
        private ActionCommandBase<Uid> _action;

        public FlyoutCurrentStandardTasks(ICmdQryEngine quryEngine, System.Lazy<ICurrent<Uid>> currentStandardTask)
        {
            _currentStandardTask = currentStandardTask;
            this._queryEngine = quryEngine;
            // While the flyout is hidden this does nothing, so the actual subscription happens on
            // the first Show.
            ListenCurrentChanged();
        }

        public void SetAction(ActionCommandBase<Uid> action)
        {
            _action = action;
        }

        public ICurrent<Uid> CurrentStandardTask
        {
            get
            {
                // Null while hidden, so bindings see no source until the flyout is shown.
                return !_isVisible || _currentStandardTask == null ? null : _currentStandardTask.Value;
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    this.OnPropertyChanged();
                    if (_isVisible)
                    {
                        if (_currentStandardTask != null && !_isListeningToCurrentChanged)
                            ListenCurrentChanged();

                        // Copies the source's current id only when the lazy value already exists.
                        if (_currentStandardTask != null && _currentStandardTask.IsValueCreated)
                            this.Current = _currentStandardTask.Value.Current;

                        // SetAction must be called before showing, or no command is registered for
                        // this show.
                        if (_currentStandardTask?.Value is IAcceptActionCommand<Uid> x && _action != null)
                            x.SetCommand(this._me, _action);

                        if (_currentStandardTask?.Value is IHaveInputGestures<Uid> y && !_isListeningToGesture)
                        {
                            _isListeningToGesture = true;
                            y.OnGesture += OnGesture;
                        }
                    }
                    else
                    {
                        // Hiding clears Current but keeps the change subscription, so later source
                        // changes still set Current while hidden.
                        this.Current = null;

                        if (_currentStandardTask?.Value is IAcceptActionCommand<Uid> x && _action != null)
                            x.UnSetCommand(this._me);

                        if (_currentStandardTask?.Value is IHaveInputGestures<Uid> y && _isListeningToGesture)
                        {
                            y.OnGesture -= OnGesture;
                            _isListeningToGesture = false;
                        }
                    }
                    // Raised because the getter of CurrentStandardTask depends on visibility.
                    this.OnPropertyChanged(nameof(CurrentStandardTask));
                }
            }
        }

        #region Current
        public async Task<StdTask> GetStandardTask()
        {
            // With no current id, no query is sent.
            if (this.Current == null)
                return null;

            var loader = new FindStdTasks([this.Current]);
            return (await _queryEngine.QueryEx(loader)).FirstOrDefault();
        }
        #endregion

        #region Display
        #region Close
        public void Show()
        {
            IsVisible = true;
        }
        #endregion

        #region Escape
        public void Hide()
        {
            IsVisible = false;
        }
        #endregion
        #endregion

        #region Command 
        private void OnGesture(object sender, GestureInfo<Uid> e)
        {
            // Runs the action with whatever id is current when the gesture arrives; nothing
            // happens when no action was set.
            _action?.Execute(this.Current);
        }
        #endregion

        #region Observberatpr
        private void ListenCurrentChanged()
        {
            // All three conditions must hold, so repeated calls subscribe at most once.
            if (!_isListeningToCurrentChanged)
                if (_isVisible)
                    if (_currentStandardTask != null)
                    {
                        _isListeningToCurrentChanged = true;
                        _currentStandardTask.Value.CurrentChanged3 += Value_CurrentChanged3;
                    }
        }

        private void Value_CurrentChanged3(object sender, CurrentChanged2EventArgs<Uid> e)
        {
            // Takes the id the source switched to as this screen's Current.
            this.Current = e.ToEntity;
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            // Uses the flags to unsubscribe only handlers that were actually attached.
            if (_isListeningToCurrentChanged)
                _currentStandardTask.Value.CurrentChanged3 -= Value_CurrentChanged3;
            if (_isListeningToGesture)
                if (_currentStandardTask.Value is IHaveInputGestures<Uid> y)
                {
                    y.OnGesture -= OnGesture;
                    _isListeningToGesture = false;
                }
        }
        #endregion
    }
}
