using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Telbezo.Infrastructure.Navigation
{
    /// <summary>
    /// A collection which holds a collection of screens/displayes. This collection
    /// will be used inside the app to access the displayed screens.
    /// </summary>
    /// It will also actively propagate the busy status of the
    /// displayes to the user.
    public class DisplayRepositoryBase : NotifyPropertyChangedBase2, IDisplayRepository
    {
        /// <summary>
        /// The displayes screens.
        /// </summary>
        private readonly ObservableCollection<IDisplay> _displays = new ObservableCollection<IDisplay>();
        /// <summary>
        /// Holds the sort key for every displayed instance. AddDisplay reads it for each display
        /// already in the list, so every display must have an entry here.
        /// </summary>
        private readonly Dictionary<object, int> _sort = new Dictionary<object, int>();
        private readonly PausableNotifyCollectionChanged<IDisplay> _displaysP;
        private readonly bool _autoActivationAndDeactivation;
        private readonly StatusWatchesCollection _statusWatchCollection;

        /// <summary>
        /// Create instance.
        /// </summary>
        public DisplayRepositoryBase(bool autoActivationAndDeactivation = false)
        {
            // While paused, the wrapper holds back change notifications. Its begin and end pause
            // events are forwarded as one begin/end pair.
            _displaysP = new PausableNotifyCollectionChanged<IDisplay>(_displays);
            _displaysP.OnBeginPause += this._displaysP_OnBeginPause;
            _displaysP.OnEndPause += this._displaysP_OnEndPause;
            _autoActivationAndDeactivation = autoActivationAndDeactivation;
            _statusWatchCollection = new StatusWatchesCollection();
            _statusWatchCollection.PropertyChanged += this._statusWatchCollection_PropertyChanged;
            if (_autoActivationAndDeactivation)
            {
                // Activation and deactivation follow the paused view of the list, not the raw
                // collection.
                var @new = new ActivationDeactivationStrategyForCollection(_displaysP);
                AddDependent(@new);
            }
        }

        /// <summary>
        /// Sendet vor Aenderung der Liste der Displays.
        /// </summary>
        public event System.EventHandler<System.EventArgs> OnBeginDisplaysChanges;

        /// <summary>
        /// Sendet nach Aenderung der Liste der Displays.
        /// </summary>
        public event System.EventHandler<System.EventArgs> OnEndDisplaysChanges;
        
        /// <summary>
        /// Gets the displays in this region.
        /// </summary>
        /// <value>The displays.</value>
        public IEnumerable<IDisplay> Displays => _displaysP;
        
        /// <summary>
        /// Liefert ob ein Display busy ist.
        /// </summary>
        public bool IsDisplayBusy => _statusWatchCollection.IsBusy;

        /// <summary>
        /// Liefert ob dieses Repository pausiert ist.
        /// </summary>
        public bool IsBusy => _displaysP.IsPaused;

        /// <summary>
        /// Startet pausen der Display Liste.
        /// </summary>
        public void StartPause()
        {
            _displaysP.StartPause();
            // IsBusy mirrors the pause state, so bindings must be told after each switch.
            ReportPropertyChanged(() => this.IsBusy);
        }

        /// <summary>
        /// Beendet pausen der Display Liste.
        /// </summary>
        public void StopPause()
        {
            _displaysP.StopPause();
            ReportPropertyChanged(() => this.IsBusy);
        }

        /// <summary>
        /// Adds the display.
        /// </summary>
        /// <param name="display">The display.</param>
        public void AddDisplay(object display, int sort = 0)
        {
            // A null display is ignored and raises no events.
            if (display != null)
            {
                // The busy watch is registered before insertion, so IsDisplayBusy already covers
                // the new display.
                AddWatchOfVM(display);

                // The loop runs up to Count inclusive, so an empty list or a largest key appends
                // at the end. Because the test is strictly greater, equal keys keep insertion
                // order: with keys [0, 5], adding 5 goes to index 2.
                for (var i = 0; i <= _displays.Count; i++)
                {
                    if (i == this._displays.Count || _sort[_displays[i].Instance] > sort)
                    {
                        // Per-change begin/end events are raised only when not paused; a pause
                        // sends one pair for the whole batch.
                        if (!_displaysP.IsPaused) ReportBeginDisplayChanges();
                        _displays.Insert(i, new DisplayBase(display, this._autoActivationAndDeactivation));
                        break;
                    }
                }

                // Adding the same display object twice makes this add throw, because the key
                // already exists, after the display has been inserted.
                _sort.Add(display, sort);

                if (!_displaysP.IsPaused) ReportEndDisplayChanges();
            }
        }

        /// <summary>
        /// Removes the display.
        /// </summary>
        /// <param name="display">The display.</param>
        public void RemoveDisplay(object display)
        {
            // The watch is removed even if the display is not in the list.
            RemoveWatchOfVM(display);
            // Only the first display whose instance equals the argument is removed.
            var mainDisplay = _displays.Where(x => display.Equals(x.Instance)).FirstOrDefault();

            if (mainDisplay != null)
            {
                if (!_displaysP.IsPaused)
                {
                    ReportBeginDisplayChanges();
                }

                _displays.Remove(mainDisplay);

                if (_sort.ContainsKey(display))
                {
                    _sort.Remove(display);
                }

                if (!_displaysP.IsPaused)
                {
                    ReportEndDisplayChanges();
                }
            }
        }

        /// <summary>
        /// Report
        /// </summary>
        private void ReportEndDisplayChanges()
        {
            OnEndDisplaysChanges?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Report
        /// </summary>
        private void ReportBeginDisplayChanges()
        {
            OnBeginDisplaysChanges?.Invoke(this, new System.EventArgs());
        }

        private void _displaysP_OnEndPause(object sender, System.EventArgs e)
        {
            this.ReportEndDisplayChanges();
        }

        private void _displaysP_OnBeginPause(object sender, System.EventArgs e)
        {
            this.ReportBeginDisplayChanges();
        }

        private void AddWatchOfVM(object vm)
        {
            if (vm is IHasStatusWatch withIsBusy)
            {
                this._statusWatchCollection.AddStatusWatch(withIsBusy.StatusWatch);
            }
        }
        
        private void RemoveWatchOfVM(object vm)
        {
            if (vm is IHasStatusWatch withIsBusy)
            {
                this._statusWatchCollection.RemoveStatusWatch(withIsBusy.StatusWatch);
            }
        }

        private void _statusWatchCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any status change of the watched displays is reported as a change of IsDisplayBusy.
            this.ReportPropertyChanged(() => this.IsDisplayBusy);
        }
    }
}
